using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// The stand-in game server (stubs/GameServer, built beside the tests) on a free loopback port with a fresh data
// folder (or an earlier start's); http_proxy points the game's WWW at it until disposed.
public sealed class Server : IDisposable
{
	public readonly int Port;
	public readonly string DataDir;
	readonly Process process;
	bool disposed;

	// A fresh data folder, or the given one of an earlier start.
	public Server(string dataDir = null)
	{
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "girls-server-" + Guid.NewGuid().ToString("N"));
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		Port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer", "GameServer.exe");
		process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port + " \"" + DataDir + "\"") {
			UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
		process.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.WriteLine("server: " + e.Data); };
		process.BeginErrorReadLine();
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("listening")) Console.WriteLine("server: " + line);
		if (line == null) throw new InvalidOperationException("GameServer did not start");
		new Thread(() => { while ((line = process.StandardOutput.ReadLine()) != null) lock (Output) Output.Add(line); }) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
	}

	// What the server printed after it started (its logs of app-log, tutorial-log ...).
	public readonly List<string> Output = new List<string>();

	// The server's own database (users and their t_* rows, master data).
	public string Db => Path.Combine(DataDir, "server.db");

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("http_proxy", null);
		if (disposed) return;
		disposed = true;
		if (!process.HasExited) process.Kill();
		process.WaitForExit();
		process.Dispose();
	}
}
