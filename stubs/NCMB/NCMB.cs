// Stand-in for the NCMB (nifcloud mobile backend) SDK: the backend's classes are kept in ncmb.json in the data folder,
// so a ranking lasts between starts and can be seeded; queries really filter, sort and limit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace NCMB
{
    public class NCMBException : Exception
    {
        public NCMBException(string message) : base(message) { }
    }

    /// <summary>Stand-in settings: a test can make the backend refuse saves or queries.</summary>
    public static class NCMBStandIn
    {
        public static bool FailSaves { get; set; }
        public static bool FailQueries { get; set; }
        static NCMBStandIn() { PlayerLoop.Reset += () => FailSaves = FailQueries = false; }

        internal static string FilePath => Path.Combine(Application.persistentDataPath, "ncmb.json");

        internal static JsonObject Load() => File.Exists(FilePath) ? (JsonObject)JsonNode.Parse(File.ReadAllText(FilePath)) : new JsonObject();
        internal static void Store(JsonObject db) => File.WriteAllText(FilePath, db.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));

        internal static JsonArray Rows(JsonObject db, string className)
        {
            if (!(db[className] is JsonArray rows)) db[className] = rows = new JsonArray();
            return rows;
        }

        internal static object Value(JsonNode node)
        {
            if (node == null) return null;
            var v = node.AsValue();
            if (v.TryGetValue<bool>(out var b)) return b;
            if (v.TryGetValue<string>(out var s)) return s;
            var d = v.GetValue<double>();
            // Whole numbers come back as long and others as double, so a stored 42.0 reads as 42L
            // and 1.5 stays 1.5.
            return d == Math.Floor(d) && Math.Abs(d) < long.MaxValue ? (object)(long)d : d;
        }

        internal static bool Same(object a, object b)
        {
            if (a == null || b == null) return a == b;
            if (a is bool || b is bool || a is string || b is string) return a.Equals(b);
            // Numbers compare by value whatever their type, so WhereEqualTo with int 3 matches a
            // stored 3L. A bool or string matches only an equal value of its own type.
            return Convert.ToDouble(a) == Convert.ToDouble(b);
        }
    }

    public class NCMBObject
    {
        readonly Dictionary<string, object> _Fields = new Dictionary<string, object>();
        readonly Dictionary<string, long> _Increments = new Dictionary<string, long>();

        public string ClassName { get; }
        public string ObjectId { get; private set; }

        public NCMBObject(string className) { ClassName = className; }

        internal static NCMBObject From(string className, JsonObject row)
        {
            var o = new NCMBObject(className) { ObjectId = (string)row["objectId"] };
            foreach (var kv in row) if (kv.Key != "objectId") o._Fields[kv.Key] = NCMBStandIn.Value(kv.Value);
            return o;
        }

        public object this[string key]
        {
            get => _Fields.TryGetValue(key, out var v) ? v : null;
            set => _Fields[key] = value;
        }

        /// <summary>Added on the backend at save time, to whatever it holds then.</summary>
        public void Increment(string key, long amount)
        {
            _Increments[key] = (_Increments.TryGetValue(key, out var n) ? n : 0) + amount;
            _Fields[key] = Convert.ToInt64(this[key] ?? 0L) + amount;
        }

        public void SaveAsync() => SaveAsync(null);

        public void SaveAsync(NCMBCallback callback) => PlayerLoop.NextFrame(() =>
        {
            if (NCMBStandIn.FailSaves) { callback?.Invoke(new NCMBException("E500 save failed")); return; }
            var db = NCMBStandIn.Load();
            var rows = NCMBStandIn.Rows(db, ClassName);
            var row = ObjectId == null ? null : rows.OfType<JsonObject>().FirstOrDefault(r => (string)r["objectId"] == ObjectId);
            if (row == null)
            {
                ObjectId = Guid.NewGuid().ToString("N").Substring(0, 16);
                row = new JsonObject { ["objectId"] = ObjectId };
                rows.Add(row);
            }
            foreach (var kv in _Fields)
            {
                object v = kv.Value;
                // An incremented field is written as the stored value plus the pending sum, not
                // the local value. With 10 stored, an object that read 7 and called Increment by 5
                // saves 15.
                if (_Increments.TryGetValue(kv.Key, out var inc)) v = Convert.ToInt64(NCMBStandIn.Value(row[kv.Key]) ?? 0L) + inc;
                row[kv.Key] = v switch
                {
                    null => null,
                    string str => JsonValue.Create(str),
                    bool b => JsonValue.Create(b),
                    float or double => JsonValue.Create(Convert.ToDouble(v)),
                    _ => JsonValue.Create(Convert.ToInt64(v)),
                };
            }
            _Increments.Clear();
            NCMBStandIn.Store(db);
            callback?.Invoke(null);
        });
    }

    public class NCMBQuery<T> where T : NCMBObject
    {
        readonly string _ClassName;
        readonly List<(string key, object value)> _Equal = new List<(string, object)>();
        string _OrderDescending;

        public int Limit { get; set; } = 100;

        public NCMBQuery(string className) { _ClassName = className; }

        public NCMBQuery<T> WhereEqualTo(string key, object value) { _Equal.Add((key, value)); return this; }
        public NCMBQuery<T> OrderByDescending(string key) { _OrderDescending = key; return this; }

        List<T> Run()
        {
            var rows = NCMBStandIn.Rows(NCMBStandIn.Load(), _ClassName).OfType<JsonObject>()
                .Select(r => NCMBObject.From(_ClassName, r))
                .Where(o => _Equal.All(w => NCMBStandIn.Same(o[w.key], w.value)));
            if (_OrderDescending != null) rows = rows.OrderByDescending(o => Convert.ToDouble(o[_OrderDescending] ?? 0.0));
            return rows.Take(Limit).Cast<T>().ToList();
        }

        /// <summary>Answers at once.</summary>
        public void Find(NCMBQueryCallback<T> callback)
        {
            if (NCMBStandIn.FailQueries) callback(null, new NCMBException("E500 query failed"));
            else callback(Run(), null);
        }

        /// <summary>Answers on the next frame.</summary>
        public void FindAsync(NCMBQueryCallback<T> callback) => PlayerLoop.NextFrame(() => Find(callback));
    }
}
