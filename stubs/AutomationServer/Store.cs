// Replacement for the automation server (not the real server): only the routes the add-in calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AutomationServer
{
    /// <summary>
    /// The server's records: one JSON array per table in the data folder (&lt;Table&gt;.json),
    /// read on first use and written back after every change; uploaded files under Files/.
    /// Tables that only the plant fills (El_SystemConfig, El_CheckResult) are read from there too.
    /// </summary>
    public class Store
    {
        private readonly Dictionary<string, JArray> tables = new Dictionary<string, JArray>(StringComparer.OrdinalIgnoreCase);

        public string Dir { get; }
        public string FilesDir => Path.Combine(Dir, "Files");

        public Store(string dir)
        {
            Dir = Path.GetFullPath(dir);
            Directory.CreateDirectory(Dir);
        }

        public JArray Table(string name)
        {
            if (!tables.TryGetValue(name, out JArray table))
            {
                string file = Path.Combine(Dir, name + ".json");
                table = File.Exists(file) ? (JArray)Parse(File.ReadAllText(file)) : new JArray();
                tables[name] = table;
            }
            return table;
        }

        public IEnumerable<JObject> Rows(string name) => Table(name).OfType<JObject>();

        public void Save(string name)
        {
            string file = Path.Combine(Dir, name + ".json");
            File.WriteAllText(file + ".tmp", Table(name).ToString(Formatting.Indented));
            if (File.Exists(file)) File.Delete(file);
            File.Move(file + ".tmp", file);
        }

        /// <summary>Adds a row with the next integer Id of its table.</summary>
        public JObject Insert(string name, JObject row)
        {
            var table = Table(name);
            row["Id"] = table.OfType<JObject>().Select(r => (int?)Num(r, "Id") ?? 0).DefaultIfEmpty(0).Max() + 1;
            table.Add(row);
            return row;
        }

        /// <summary>Next number of a series: prefix + yyyyMMdd + 4 digits, kept in Counters.json.</summary>
        public string NextNumber(string prefix)
        {
            string key = prefix + DateTime.Now.ToString("yyyyMMdd");
            var counter = Rows("Counters").FirstOrDefault(r => Text(r, "Key") == key);
            if (counter == null) Table("Counters").Add(counter = new JObject { ["Key"] = key, ["Value"] = 0 });
            int value = (int)counter["Value"] + 1;
            counter["Value"] = value;
            Save("Counters");
            return key + value.ToString("0000");
        }

        /// <summary>JSON with date-like text kept as text, so strings come back as they were sent.</summary>
        public static JToken Parse(string json) =>
            JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });

        public static DateTime? Date(JToken row, string name)
        {
            var value = (row as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);
            if (value == null || value.Type == JTokenType.Null) return null;
            if (value.Type == JTokenType.Date) return (DateTime)value;
            return DateTime.TryParse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out DateTime d) ? d : (DateTime?)null;
        }

        /// <summary>A field as text, the name matched ignoring case; null when absent or null.</summary>
        public static string Text(JToken row, string name)
        {
            var value = (row as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);
            return value == null || value.Type == JTokenType.Null ? null : value.ToString();
        }

        public static decimal Num(JToken row, string name)
        {
            decimal.TryParse(Text(row, name), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal n);
            return n;
        }

        public static bool Flag(JToken row, string name) => string.Equals(Text(row, name), "true", StringComparison.OrdinalIgnoreCase);

        /// <summary>Ids compare trimmed and ignoring case, as the client compares them.</summary>
        public static bool Same(string a, string b) =>
            string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>Copies the given fields over a stored row, nulls included; lists are replaced.</summary>
        public static void Merge(JObject stored, JObject changes) =>
            stored.Merge(changes, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Merge });

        /// <summary>
        /// A folder under Files/ for a relative path given by the client (a related id may hold
        /// "\" or "/"); ".." and rooted parts are refused so files stay inside the data folder.
        /// </summary>
        public string FileFolder(params string[] parts)
        {
            string path = FilesDir;
            foreach (var part in parts)
            {
                foreach (var segment in (part ?? "").Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string s = segment.Replace(":", "");
                    if (s == "." || s == ".." || s.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                        throw new ApiError(400, "Path not allowed: " + part);
                    if (s.Length > 0) path = Path.Combine(path, s);
                }
            }
            return path;
        }

        public static string SafeName(string name)
        {
            string file = Path.GetFileName((name ?? "").Replace('\\', '/'));
            if (string.IsNullOrWhiteSpace(file) || file == "..") throw new ApiError(400, "File name missing");
            return file;
        }
    }
}
