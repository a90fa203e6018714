// Stands in for the native sqlite3 "SqliteDatabase" plug-in (SqliteDatabase, SqliteDatabaseThread, SqliteException), handing on to Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Sql = Mono.Data.Sqlite;

public class SqliteException : Exception
{
	public SqliteException(string message) : base(message) { }
}

public class SqliteDatabase
{
	// An open transaction on a file; every SqliteDatabase on that file runs its statements inside it.
	class Transaction { public Sql.SqliteConnection conn; public int depth; }
	static readonly Dictionary<string, Transaction> transactions = new Dictionary<string, Transaction>();

	readonly string path;
	Transaction joined;

	public SqliteDatabase(string dbName) : this(dbName, false) { }

	public SqliteDatabase(string dbName, bool copyFlag)
	{
		path = Path.Combine(Application.persistentDataPath, dbName);
		if (copyFlag) CreateFromScript(path, Path.Combine(Application.streamingAssetsPath, dbName + ".sql"));
	}

	public DataTable ExecuteQuery(string query, params object[] args) { return Execute(query, args, true); }

	public void ExecuteNonQuery(string query, params object[] args) { Execute(query, args, false); }

	public void ExecuteNonQueryEx(string query, params object[] args) { Execute(query, args, false); }

	public void transactionStart()
	{
		lock (transactions)
		{
			if (joined != null) return;
			Transaction t;
			if (!transactions.TryGetValue(path, out t))
			{
				t = new Transaction { conn = Open(path) };
				try { Run(t.conn, "BEGIN", null, false); }
				catch { t.conn.Dispose(); throw; }
				transactions[path] = t;
			}
			t.depth++;
			joined = t;
		}
	}

	public void transactionCommit() { End("COMMIT"); }

	public void transactionRollBack() { End("ROLLBACK"); }

	void End(string sql)
	{
		lock (transactions)
		{
			Transaction t = joined, current;
			joined = null;
			if (t == null || !transactions.TryGetValue(path, out current) || current != t) return;
			if (sql == "COMMIT" && --t.depth > 0) return;
			transactions.Remove(path);
			try { Run(t.conn, sql, null, false); }
			finally { t.conn.Dispose(); }
		}
	}

	DataTable Execute(string sql, object[] args, bool query)
	{
		lock (transactions)
		{
			Transaction t;
			if (transactions.TryGetValue(path, out t)) return Run(t.conn, sql, args, query);
		}
		using (Sql.SqliteConnection c = Open(path)) return Run(c, sql, args, query);
	}

	internal static void CreateFromScript(string path, string script)
	{
		if (File.Exists(path) || !File.Exists(script)) return;
		using (Sql.SqliteConnection c = Open(path)) Run(c, File.ReadAllText(script), null, false);
	}

	internal static Sql.SqliteConnection Open(string path)
	{
		Sql.SqliteConnection c = new Sql.SqliteConnection("Data Source=" + path + ";Version=3");
		try { c.Open(); }
		catch (Sql.SqliteException e) { c.Dispose(); throw new SqliteException(e.Message); }
		return c;
	}

	// Runs sql with args bound in order to its '?' placeholders; a query returns its rows, INTEGER narrowed to int.
	internal static DataTable Run(Sql.SqliteConnection c, string sql, object[] args, bool query)
	{
		try
		{
			using (Sql.SqliteCommand cmd = c.CreateCommand())
			{
				cmd.CommandText = sql;
				if (args != null)
					foreach (object a in args) cmd.Parameters.Add(new Sql.SqliteParameter { Value = a is bool ? ((bool)a ? 1 : 0) : a ?? DBNull.Value });
				if (!query) { cmd.ExecuteNonQuery(); return null; }
				DataTable table = new DataTable();
				using (Sql.SqliteDataReader r = cmd.ExecuteReader())
				{
					object[] values = new object[r.FieldCount];
					for (int i = 0; i < r.FieldCount; i++) table.Columns.Add(r.GetName(i));
					while (r.Read())
					{
						for (int i = 0; i < values.Length; i++) values[i] = Value(r.GetValue(i));
						table.AddRow(values);
					}
				}
				return table;
			}
		}
		catch (Sql.SqliteException e) { throw new SqliteException(e.Message); }
	}

	static object Value(object v)
	{
		if (v is DBNull) return null;
		if (v is long) return unchecked((int)(long)v);
		if (v is bool) return (bool)v ? 1 : 0;
		if (v is short || v is byte || v is sbyte) return Convert.ToInt32(v);
		if (v is float || v is decimal) return Convert.ToDouble(v);
		return v;
	}
}

public class SqliteDatabaseThread
{
	public static string persistentDataPath;
	public static string streamingAssetsPath;
	static readonly object gate = new object();

	readonly string path;

	public SqliteDatabaseThread(string dbName, bool copyFlag)
	{
		path = Path.Combine(persistentDataPath, dbName);
		if (copyFlag) lock (gate) SqliteDatabase.CreateFromScript(path, Path.Combine(streamingAssetsPath, dbName + ".sql"));
	}

	public DataTable ExecuteQuery(string query)
	{
		lock (gate) using (var c = SqliteDatabase.Open(path)) return SqliteDatabase.Run(c, query, null, true);
	}

	public void ExecuteNonQuery(string query)
	{
		lock (gate) using (var c = SqliteDatabase.Open(path)) SqliteDatabase.Run(c, query, null, false);
	}
}
