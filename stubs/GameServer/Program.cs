// Stand-in for the game's server and asset host: answers the client's API calls and asset downloads on 127.0.0.1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using Mono.Data.Sqlite;

// An API call the server refuses: answered as {"failed":code}.
class Failed : Exception
{
	public readonly int Code;
	public Failed(int code) { Code = code; }
}

// One API call: its form fields and the user they were checked against.
class Req
{
	public readonly Dictionary<string, string> Form;
	public long User;
	public Req(Dictionary<string, string> form) { Form = form; }
	public string Str(string key) { string v; return Form.TryGetValue(key, out v) ? v : null; }
	public long Int(string key) { long v; long.TryParse(Str(key), out v); return v; }
	// A field holding a JSON object.
	public Dictionary<string, object> Obj(string key) { return Str(key) == null ? null : Server.Json.DeserializeObject(Str(key)) as Dictionary<string, object>; }
	// A field holding a JSON list of objects (a single object counts as a list of one; absent = empty).
	public List<Dictionary<string, object>> List(string key)
	{
		object v = Str(key) == null ? null : Server.Json.DeserializeObject(Str(key));
		if (v is Dictionary<string, object>) return new List<Dictionary<string, object>> { (Dictionary<string, object>)v };
		return (v as object[] ?? new object[0]).OfType<Dictionary<string, object>>().ToList();
	}
}

static partial class Server
{
	public static readonly JavaScriptSerializer Json = new JavaScriptSerializer();
	public static readonly Random Rng = new Random();
	static readonly Dictionary<string, Func<Req, IList>> Api = new Dictionary<string, Func<Req, IList>>();
	static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
	static SqliteConnection db;
	static DateTime masterTime;
	static char[] ivDelta;

	static void Main(string[] args)
	{
		int port = int.Parse(args[0]);
		string dataDir = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "GameServer-" + port);
		string dir = AppDomain.CurrentDomain.BaseDirectory, master = Path.Combine(dir, "master.sql");
		Directory.CreateDirectory(dataDir);
		db = new SqliteConnection("Data Source=" + Path.Combine(dataDir, "server.db"));
		db.Open();
		Exec(File.ReadAllText(args.Length > 2 ? args[2] : Path.Combine(dir, "girls.db.sql")));
		Exec(File.ReadAllText(master));
		masterTime = File.GetLastWriteTime(master);
		// AESCrypt encrypts with the request IV and decrypts with the response IV (the client's side). In CBC an IV
		// only touches the first block, so the server runs the same two functions the other way round by flipping
		// the first 32 bytes with (request IV ^ response IV), learned here from one round trip.
		ivDelta = AESCrypt.DecryptRJ256(AESCrypt.EncryptRJ256(new string('0', 64))).Take(32).Select(c => (char)(c ^ '0')).ToArray();
		RegisterUser();
		RegisterCharacter();
		RegisterStage();
		RegisterFriend();
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("listening on 127.0.0.1:" + port);
		while (true) {
			TcpClient client = listener.AcceptTcpClient();
			new Thread(() => Serve(client)) { IsBackground = true }.Start();
		}
	}

	// One HTTP/1.1 exchange; requests come in proxy form (absolute URI) or origin form with a Host header.
	static void Serve(TcpClient client)
	{
		using (client)
		using (NetworkStream s = client.GetStream()) {
			try {
				string[] start = ReadLine(s).Split(' ');
				var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				for (string h; (h = ReadLine(s)) != "";) {
					int colon = h.IndexOf(':');
					headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
				}
				string v;
				if (headers.TryGetValue("Expect", out v) && v.Equals("100-continue", StringComparison.OrdinalIgnoreCase)) {
					Write(s, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
				}
				byte[] body = new byte[headers.TryGetValue("Content-Length", out v) ? int.Parse(v) : 0];
				for (int got = 0, n; got < body.Length; got += n) {
					if ((n = s.Read(body, got, body.Length - got)) == 0) throw new EndOfStreamException();
				}
				Uri uri = start[1].StartsWith("http", StringComparison.OrdinalIgnoreCase) ? new Uri(start[1]) : new Uri("http://" + headers["Host"] + start[1]);
				string path = Uri.UnescapeDataString(uri.AbsolutePath);
				var form = ParseForm(uri.Query.TrimStart('?'));
				foreach (var kv in ParseForm(Encoding.UTF8.GetString(body))) form[kv.Key] = kv.Value;

				int status = 200;
				string type = "application/json";
				byte[] answer;
				int api = path.IndexOf("/public/", StringComparison.Ordinal);
				if (api >= 0) {
					bool crypt = form.ContainsKey("ggg_param");
					if (crypt) form = ParseForm(Flip(AESCrypt.DecryptRJ256(form["ggg_param"])));
					string json = Answer(path.Substring(api + 8).Trim('/'), new Req(form));
					if (json == null) status = 404;
					answer = Encoding.UTF8.GetBytes(json == null ? "no such call" : crypt ? AESCrypt.EncryptRJ256(Flip(json.PadRight(32))) : json);
				} else if (path.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) {
					type = "image/png";
					answer = Png;
				} else if (path.EndsWith("/DownLoad.php", StringComparison.OrdinalIgnoreCase)) {
					type = "application/octet-stream";
					answer = form.TryGetValue("path", out v) ? Asset(v.Trim('/')) : null;
					if (answer == null) status = 404;
				} else {
					status = 404;
					answer = Encoding.UTF8.GetBytes("not found");
				}
				Console.WriteLine(start[0] + " " + uri.Host + path + " " + status);
				Respond(s, status, type, answer ?? Encoding.UTF8.GetBytes("not found"));
			} catch (Exception e) {
				Console.WriteLine("ERROR: " + e);
				try { Respond(s, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (IOException) { }
			}
		}
	}

	static void Respond(Stream s, int status, string type, byte[] body)
	{
		Write(s, Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Internal Server Error")
			+ "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
		Write(s, body);
	}

	// The JSON answer of an API call (null when the server has no such call).
	static string Answer(string action, Req r)
	{
		Func<Req, IList> handler;
		if (!Api.TryGetValue(action, out handler)) return null;
		object body;
		lock (db) {
			using (SqliteTransaction t = db.BeginTransaction()) {
				try {
					Check(action, r);
					body = new Dictionary<string, object> { { "result", handler(r) } };
					t.Commit();
				} catch (Failed f) {
					body = new Dictionary<string, object> { { "failed", f.Code } };
				}
			}
		}
		var ascii = new StringBuilder();
		foreach (char c in Json.Serialize(body)) {
			if (c < 0x80) ascii.Append(c); else ascii.Append("\\u").Append(((int)c).ToString("x4"));
		}
		return ascii.ToString();
	}

	// Maintenance (998), required app version (999) and the caller's id/uuid (600), as the server settings say.
	static void Check(string action, Req r)
	{
		if ((string)Scalar("SELECT value FROM server_settings WHERE name = 'maintenance'") == "1") throw new Failed(998);
		Version have, need;
		if (Version.TryParse(r.Str("app_version") ?? "", out have) && Version.TryParse((string)Scalar("SELECT value FROM server_settings WHERE name = 'min_app_version'"), out need)
			&& have < need) throw new Failed(999);
		if (action == "login/create-user" || (action == "user-mobile-change/upd-user-data" && r.Str("id") == null)) return;
		r.User = r.Int("id");
		if (Scalar("SELECT id FROM t_users WHERE id = ? AND uuid = ?", r.User, r.Str("uuid")) == null) throw new Failed(600);
	}

	// The asset host (DownLoad.php?path=...): "<Type>/<id>" lists that folder's files as a JSON array (empty for a folder
	// it does not have); "<Type>/<id>/<name>" is the file, a placeholder bundle that the stand-in engine turns into a
	// blank Sprite or GameObject of that name.
	static byte[] Asset(string path)
	{
		lock (db) {
			if (path.Split('/').Length == 2) {
				return Encoding.UTF8.GetBytes(Json.Serialize(Rows("SELECT name FROM m_asset_files WHERE folder = ? ORDER BY name", path)
					.Select(f => ((Dictionary<string, object>)f)["name"])));
			}
			int cut = path.LastIndexOf('/');
			object kind = Scalar("SELECT kind FROM m_asset_files WHERE folder = ? AND name = ?", path.Substring(0, Math.Max(cut, 0)), path.Substring(cut + 1));
			return kind == null ? null : Encoding.UTF8.GetBytes("UnityPlaceholderBundle " + kind + " " + path.Substring(cut + 1));
		}
	}

	static string Flip(string s)
	{
		char[] c = s.ToCharArray();
		for (int i = 0; i < ivDelta.Length; i++) c[i] ^= ivDelta[i];
		return new string(c);
	}

	static Dictionary<string, string> ParseForm(string text)
	{
		var form = new Dictionary<string, string>();
		foreach (string pair in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)) {
			int eq = pair.IndexOf('=');
			string key = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
			form[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
		}
		return form;
	}

	static string ReadLine(Stream s)
	{
		var line = new StringBuilder();
		for (int b; (b = s.ReadByte()) != '\n';) {
			if (b < 0) throw new EndOfStreamException();
			if (b != '\r') line.Append((char)b);
		}
		return line.ToString();
	}

	static void Write(Stream s, byte[] bytes) { s.Write(bytes, 0, bytes.Length); }

	#region database
	static readonly Dictionary<string, HashSet<string>> columns = new Dictionary<string, HashSet<string>>();

	static SqliteCommand Command(string sql, object[] args)
	{
		var c = new SqliteCommand(sql, db);
		foreach (object a in args) c.Parameters.Add(new SqliteParameter { Value = a ?? DBNull.Value });
		return c;
	}

	public static int Exec(string sql, params object[] args)
	{
		using (SqliteCommand c = Command(sql, args)) return c.ExecuteNonQuery();
	}

	public static object Scalar(string sql, params object[] args)
	{
		using (SqliteCommand c = Command(sql, args)) {
			object v = c.ExecuteScalar();
			return v is DBNull ? null : v;
		}
	}

	// Result rows as column -> value, every value as a string (numbers too, as the real server sent them) or null.
	public static List<object> Rows(string sql, params object[] args)
	{
		var rows = new List<object>();
		using (SqliteCommand c = Command(sql, args))
		using (SqliteDataReader r = c.ExecuteReader()) {
			while (r.Read()) {
				var row = new Dictionary<string, object>();
				for (int i = 0; i < r.FieldCount; i++) {
					row[r.GetName(i)] = r.IsDBNull(i) ? null : Convert.ToString(r.GetValue(i), CultureInfo.InvariantCulture);
				}
				rows.Add(row);
			}
		}
		return rows;
	}

	public static Dictionary<string, object> Row(string table, long id)
	{
		return (Dictionary<string, object>)Rows("SELECT * FROM " + table + " WHERE id = ?", id)[0];
	}

	// One entry of a table-list answer: {"table":name,"data":rows}.
	public static Dictionary<string, object> Table(string table, IList rows)
	{
		return new Dictionary<string, object> { { "table", table }, { "data", rows } };
	}

	public static long ToLong(object v) { return v == null ? 0 : Convert.ToInt64(v, CultureInfo.InvariantCulture); }

	public static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

	// Id of the user's row whose column equals value; 0 if there is none.
	public static long Find(string table, long user, string column, object value)
	{
		return ToLong(Scalar("SELECT id FROM " + table + " WHERE user_id = ? AND " + column + " = ? ORDER BY id LIMIT 1", user, value));
	}

	// Writes the given fields that are columns of the table (not id, user_id or the times) into row id, or into a
	// new row of the user when id is 0; returns the whole row.
	public static Dictionary<string, object> Save(string table, long user, IDictionary<string, object> fields, long id = 0)
	{
		HashSet<string> have;
		if (!columns.TryGetValue(table, out have)) {
			columns[table] = have = new HashSet<string>(Rows("PRAGMA table_info(" + table + ")").Select(c => (string)((Dictionary<string, object>)c)["name"]));
		}
		var names = fields.Keys.Where(k => have.Contains(k) && k != "id" && k != "user_id" && k != "created" && k != "modified").ToList();
		var values = names.Select(k => fields[k]).ToList();
		string now = Now();
		if (id == 0) {
			foreach (var extra in new[] { new { name = "user_id", value = (object)user }, new { name = "created", value = (object)now }, new { name = "modified", value = (object)now } }) {
				if (have.Contains(extra.name)) { names.Add(extra.name); values.Add(extra.value); }
			}
			Exec("INSERT INTO " + table + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", names.Select(n => "?")) + ")", values.ToArray());
			id = ToLong(Scalar("SELECT last_insert_rowid()"));
		} else {
			if (have.Contains("modified")) { names.Add("modified"); values.Add(now); }
			values.Add(id);
			if (names.Count > 0) Exec("UPDATE " + table + " SET " + string.Join(", ", names.Select(n => n + " = ?")) + " WHERE id = ?", values.ToArray());
		}
		return Row(table, id);
	}

	// Saves each listed row: into the user's row with the same key column value if there is one, else as a new row.
	public static List<object> SaveAll(string table, long user, IEnumerable<Dictionary<string, object>> rows, string key)
	{
		var saved = new List<object>();
		foreach (var f in rows) {
			saved.Add(Save(table, user, f, f.ContainsKey(key) ? Find(table, user, key, f[key]) : 0));
		}
		return saved;
	}
	#endregion
}
