// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace NXOpen.BlockStyler
{
    /// <summary>
    /// The user's answers: the file named by NX_STUB_DIALOG_ANSWERS, read once. Lines "key = value"
    /// ('#' starts a comment) under "[Name]" section lines; each section is one answer (a showing of
    /// dialog Name, or a pick) and is used up when taken, in file order. Lines before the first
    /// section go with every section taken.
    /// </summary>
    internal static class Answers
    {
        private class Section
        {
            public string Name;
            public readonly List<KeyValuePair<string, string>> Lines = new List<KeyValuePair<string, string>>();
        }

        private static readonly object gate = new object();
        private static string readFrom;
        private static List<Section> sections = new List<Section>();
        private static List<KeyValuePair<string, string>> common = new List<KeyValuePair<string, string>>();

        /// <summary>Takes the first section left of that name (the first of any of the names, when
        /// several are given); null when none is left.</summary>
        internal static List<KeyValuePair<string, string>> Take(params string[] names)
        {
            lock (gate)
            {
                Load();
                Section found = sections.Find(s => Array.Exists(names, n => string.Equals(n, s.Name, StringComparison.OrdinalIgnoreCase)));
                if (found == null) return null;
                sections.Remove(found);
                List<KeyValuePair<string, string>> lines = new List<KeyValuePair<string, string>>(common);
                lines.AddRange(found.Lines);
                return lines;
            }
        }

        /// <summary>The value of a key in a section taken (null when it has none).</summary>
        internal static string Value(List<KeyValuePair<string, string>> lines, string key)
        {
            if (lines == null) return null;
            KeyValuePair<string, string> line = lines.FindLast(l => string.Equals(l.Key, key, StringComparison.OrdinalIgnoreCase));
            return line.Key != null ? line.Value : null;
        }

        /// <summary>Reads the file when the variable names another file than the one read.</summary>
        private static void Load()
        {
            string file = Environment.GetEnvironmentVariable(BlockDialog.AnswersVariable);
            if (file == readFrom) return;
            readFrom = file;
            sections = new List<Section>();
            common = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
            Section current = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new Section { Name = line.Substring(1, line.Length - 2).Trim() };
                    sections.Add(current);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                KeyValuePair<string, string> answer = new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
                (current != null ? current.Lines : common).Add(answer);
            }
        }
    }
}
