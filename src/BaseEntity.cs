using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Base of every table record. A record is its public fields plus static string constants naming
/// the table (TABLE_NAME) and each column; column "m_guns_id" maps to field mGunsId, or to a field
/// carrying the column name itself (MStages.story_has_before).
/// </summary>
public class BaseEntity {
    public static string ID = "id";
    public static bool exceptionFlg;
    public static string errTable;
    public static string errLog;

    private const string DB_NAME = "girls.db";
    private const int YIELD_ROWS = 50;

    /// <summary>
    /// Rows of a server reply (one IDictionary each) to records. Numbers may come as strings.
    /// </summary>
    public static List<T> convertJsonToData<T>(IList rows) where T : BaseEntity, new() {
        List<T> list = new List<T>();
        foreach (object row in rows) {
            list.Add(toEntity<T>((IDictionary)row));
        }
        return list;
    }

    public static List<T> selectALL<T>() where T : BaseEntity, new() {
        SqliteDatabase db = new SqliteDatabase(DB_NAME);
        DataTable table = db.ExecuteQuery("SELECT * FROM " + tableName(typeof(T)));
        List<T> list = new List<T>();
        foreach (DataRow row in table.Rows) {
            list.Add(toEntity<T>(row));
        }
        return list;
    }

    /// <summary>
    /// REPLACE each record, keyed on id. Runs inside the transaction the caller opened on girls.db,
    /// if any; on failure it stops and leaves the rollback to the caller.
    /// </summary>
    public static IEnumerator replaceUpdate<T>(List<T> datas) where T : BaseEntity {
        exceptionFlg = false;
        IEnumerator e = writeRows(new SqliteDatabase(DB_NAME), datas, "REPLACE INTO ");
        while (e.MoveNext()) {
            yield return e.Current;
        }
    }

    /// <summary>
    /// Empties the table and inserts every record, on the caller's connection.
    /// </summary>
    public static IEnumerator deleteInsert<T>(SqliteDatabase sqlDB, List<T> datas) where T : BaseEntity {
        string table = tableName(typeof(T));
        if (!execute(sqlDB, table, "DELETE FROM " + table)) {
            yield break;
        }
        IEnumerator e = writeRows(sqlDB, datas, "INSERT INTO ");
        while (e.MoveNext()) {
            yield return e.Current;
        }
    }

    /// <summary>
    /// Merges changed master rows into girls.db in a transaction of its own.
    /// </summary>
    public static IEnumerator mstReplaceUpdate<T>(List<T> datas) where T : BaseEntity {
        exceptionFlg = false;
        SqliteDatabase db = new SqliteDatabase(DB_NAME);
        db.transactionStart();
        IEnumerator e = writeRows(db, datas, "REPLACE INTO ");
        while (e.MoveNext()) {
            yield return e.Current;
        }
        if (exceptionFlg) {
            db.transactionRollBack();
        } else {
            db.transactionCommit();
        }
    }

    private static IEnumerator writeRows<T>(SqliteDatabase db, List<T> datas, string verb) {
        Type type = typeof(T);
        string table = tableName(type);
        List<string> names = new List<string>();
        List<FieldInfo> fields = new List<FieldInfo>();
        columns(type, names, fields);
        string sql = verb + table + " (" + string.Join(",", names.ToArray()) + ") VALUES ("
            + string.Join(",", names.ConvertAll(n => "?").ToArray()) + ")";
        for (int i = 0; i < datas.Count; i++) {
            object[] args = new object[fields.Count];
            for (int j = 0; j < fields.Count; j++) {
                args[j] = fields[j].GetValue(datas[i]);
            }
            if (!execute(db, table, sql, args)) {
                yield break;
            }
            if ((i + 1) % YIELD_ROWS == 0) {
                yield return null;
            }
        }
    }

    private static bool execute(SqliteDatabase db, string table, string sql, params object[] args) {
        try {
            db.ExecuteNonQuery(sql, args);
            return true;
        } catch (Exception e) {
            exceptionFlg = true;
            errTable = table;
            errLog = e.ToString();
            return false;
        }
    }

    private static string tableName(Type type) {
        return (string)type.GetField("TABLE_NAME", BindingFlags.Public | BindingFlags.Static).GetValue(null);
    }

    /// <summary>
    /// id, then each column constant the record declares that has a field.
    /// </summary>
    private static void columns(Type type, List<string> names, List<FieldInfo> fields) {
        names.Add(ID);
        fields.Add(field(type, ID));
        foreach (FieldInfo c in type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)) {
            if (c.FieldType != typeof(string) || c.Name == "TABLE_NAME") {
                continue;
            }
            string column = (string)c.GetValue(null);
            FieldInfo f = field(type, column);
            if (column != ID && f != null) {
                names.Add(column);
                fields.Add(f);
            }
        }
    }

    private static FieldInfo field(Type type, string column) {
        string name = string.Empty;
        for (int i = 0; i < column.Length; i++) {
            if (column[i] == '_' && i + 1 < column.Length) {
                name += char.ToUpper(column[++i]);
            } else {
                name += column[i];
            }
        }
        BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
        return type.GetField(name, flags) ?? type.GetField(column, flags);
    }

    private static T toEntity<T>(IDictionary row) where T : BaseEntity, new() {
        T data = new T();
        foreach (DictionaryEntry pair in row) {
            FieldInfo f = field(typeof(T), (string)pair.Key);
            if (f != null) {
                f.SetValue(data, convert(pair.Value, f.FieldType));
            }
        }
        return data;
    }

    private static object convert(object value, Type type) {
        if (value == null || (value is string && (string)value == string.Empty && type != typeof(string))) {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        if (type == typeof(bool) && value is string) {
            string s = ((string)value).ToLower();
            return s == "1" || s == "true";
        }
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
