// Stand-in for UnityEngine: WWW (real HTTP through HttpWebRequest on a worker thread, honouring http_proxy; file:// read from disk) and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		volatile bool done;
		byte[] data;
		string err;
		AssetBundle bundle;
		HttpWebRequest request;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, "application/x-www-form-urlencoded") { }
		WWW(string url, byte[] postData, string contentType)
		{
			this.url = url;
			new Thread(() => Fetch(postData, contentType)) { IsBackground = true, Name = "WWW " + url }.Start();
		}

		// As Unity: an asset bundle download; there is no cache here, the URL is fetched every time.
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

		public string url { get; }
		public bool isDone => done;
		public string error => done ? err : null;
		public byte[] bytes => done ? data ?? new byte[0] : new byte[0];
		public string text {
			get {
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		// A new texture at each read (as Unity), sized from the PNG header of the bytes.
		public Texture2D texture {
			get {
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
		public AssetBundle assetBundle => !done || err != null ? null : bundle ?? (bundle = new AssetBundle(data));

		public void Dispose()
		{
			HttpWebRequest r = request;
			if (!done && r != null) r.Abort();
		}

		void Fetch(byte[] postData, string contentType)
		{
			try {
				var uri = new Uri(url);
				if (uri.IsFile) { data = File.ReadAllBytes(uri.LocalPath); return; }
				var req = (HttpWebRequest)WebRequest.Create(uri);
				req.Proxy = ProxyFor(uri);
				req.Timeout = Timeout.Infinite;
				req.KeepAlive = false;	// one connection a request, as the servers here close each one
				if (postData != null) {
					req.Method = "POST";
					req.ContentType = contentType;
					req.ContentLength = postData.Length;
				}
				request = req;
				if (postData != null) using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
				HttpWebResponse resp;
				try { resp = (HttpWebResponse)req.GetResponse(); }
				catch (WebException e) when (e.Response is HttpWebResponse r) { resp = r; }
				using (resp) {
					var body = new MemoryStream();
					using (Stream s = resp.GetResponseStream()) s.CopyTo(body);
					data = body.ToArray();
					int code = (int)resp.StatusCode;
					if (code < 200 || code > 299) err = code + " " + resp.StatusDescription;
				}
			} catch (Exception e) {
				err = e.Message;
			} finally {
				done = true;
			}
		}

		// The proxy named by http_proxy (as Mono does for WebRequest), never for the loopback host.
		static IWebProxy ProxyFor(Uri uri)
		{
			if (uri.IsLoopback) return null;
			string p = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
			if (string.IsNullOrEmpty(p)) return null;
			return new WebProxy(p.Contains("://") ? p : "http://" + p);
		}
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

		// application/x-www-form-urlencoded body in field order, escaped as Unity does.
		public byte[] data {
			get {
				var sb = new StringBuilder();
				foreach (var f in fields) {
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Escape(f.Key)).Append('=').Append(Escape(f.Value));
				}
				return Encoding.ASCII.GetBytes(sb.ToString());
			}
		}

		// Space as '+'; control bytes, non-ASCII bytes (UTF-8) and @&;:<>=?"'/\!#%+$,{}|^[]` as upper-case %XX.
		static string Escape(string s)
		{
			var sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s ?? "")) {
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || "@&;:<>=?\"'/\\!#%+$,{}|^[]`".IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("X2"));
				else sb.Append((char)b);
			}
			return sb.ToString();
		}
	}
}
