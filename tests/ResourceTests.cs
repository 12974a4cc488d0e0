using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Reads the parts' sources as built (each project's src/**/*.cs less its Compile Remove list,
    /// its .resx files by LogicalName) and checks the resource classes against their .resx: every
    /// key a resource class reads for a member that other code uses has an entry, and every string
    /// that code passes to string.Format has a placeholder for each argument, and every one given to
    /// a file window as its Filter is a filter; every form finds the entries its designer code
    /// applies and reads.
    /// </summary>
    public class ResourceTests
    {
        /// <summary>
        /// Group 1 is a static member whose body reaches ResourceManager.GetString or GetObject
        /// with a literal key. Group 2 is that key, which may be split as "a" + "b". The lazy
        /// [^;]*? stops at the first semicolon, so the call must be in the member's first
        /// statement.
        /// </summary>
        private static readonly Regex Member = new Regex(@"static\s+[\w.\[\]]+\s+(\w+)\s*(?:=>|\{)[^;]*?ResourceManager\.Get(?:String|Object)\((""[^""]*""(?:\s*\+\s*""[^""]*"")*)", RegexOptions.Singleline);

        private static string RepoRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(typeof(ResourceTests).Assembly.Location));
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "MtIms.sln"))) dir = dir.Parent;
            return dir.FullName;
        }

        /// <summary>The compiled sources (path, text) and the string entries of each embedded .resx by logical name.</summary>
        private static void ReadParts(out List<KeyValuePair<string, string>> sources, out Dictionary<string, Dictionary<string, string>> resx)
        {
            sources = new List<KeyValuePair<string, string>>();
            resx = new Dictionary<string, Dictionary<string, string>>();
            string root = RepoRoot();
            // Only projects in top-level folders whose names start with "00" are read.
            foreach (string project in Directory.GetDirectories(root, "00*").SelectMany(d => Directory.GetFiles(d, "*.csproj")))
            {
                string dir = Path.GetDirectoryName(project);
                XDocument doc = XDocument.Load(project);
                // Remove paths are made absolute and compared literally, so a wildcard Remove
                // excludes nothing here.
                HashSet<string> removed = new HashSet<string>(doc.Descendants("Compile").Select(e => (string)e.Attribute("Remove")).Where(r => r != null)
                    .Select(r => Path.GetFullPath(Path.Combine(dir, r))));
                // The key is the LogicalName without ".resources", which is the name a
                // ResourceManager is given. GroupBy keeps the first of duplicate entry names so
                // that ToDictionary does not throw.
                foreach (XElement e in doc.Descendants("EmbeddedResource").Where(e => ((string)e.Attribute("Include")).EndsWith(".resx")))
                    resx[((string)e.Attribute("LogicalName")).Replace(".resources", "")] = XDocument.Load(Path.Combine(dir, (string)e.Attribute("Include"))).Root
                        .Elements("data").GroupBy(d => (string)d.Attribute("name")).ToDictionary(g => g.Key, g => (string)g.First().Element("value"));
                foreach (string file in Directory.GetFiles(Path.Combine(dir, "src"), "*.cs", SearchOption.AllDirectories))
                    if (!removed.Contains(Path.GetFullPath(file))) sources.Add(new KeyValuePair<string, string>(file.Substring(root.Length + 1), File.ReadAllText(file)));
            }
        }

        [Fact]
        public void DesignerKeysHaveEntriesFormatStringsTheirPlaceholdersAndFileFiltersTheirPairs()
        {
            List<KeyValuePair<string, string>> sources;
            Dictionary<string, Dictionary<string, string>> resx;
            ReadParts(out sources, out resx);
            string all = string.Join("\n", sources.Select(s => s.Value));
            List<string> faults = new List<string>();
            // Resource class name -> (member -> key) and its entries.
            Dictionary<string, Dictionary<string, string>> values = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, Dictionary<string, string>> keys = new Dictionary<string, Dictionary<string, string>>();
            foreach (KeyValuePair<string, string> source in sources)
            {
                // This is the generated resource class pattern: ResourceManager("Ns.Name",
                // typeof(Cls)). Files without it, or whose .resx is not embedded, are skipped.
                Match manager = Regex.Match(source.Value, @"ResourceManager\(""([\w.]+)"",\s*typeof\((\w+)\)");
                if (!manager.Success || !resx.ContainsKey(manager.Groups[1].Value)) continue;
                string cls = manager.Groups[2].Value;
                values[cls] = resx[manager.Groups[1].Value];
                keys[cls] = new Dictionary<string, string>();
                foreach (Match m in Member.Matches(source.Value))
                {
                    // Split literals are joined into one key, e.g. "Ab" + "c" becomes Abc.
                    string key = Regex.Replace(m.Groups[2].Value, @"""\s*\+\s*""", "").Trim('"');
                    keys[cls][m.Groups[1].Value] = key;
                    // A member nothing else reads needs no entry.
                    if (!values[cls].ContainsKey(key) && Regex.IsMatch(all, @"\b" + cls + @"\." + m.Groups[1].Value + @"\b"))
                        faults.Add(source.Key + ": no entry " + key);
                }
            }
            foreach (KeyValuePair<string, string> source in sources)
                foreach (Match m in Regex.Matches(source.Value, @"string\.Format\(\s*(\w+)\.(\w+)\s*,"))
                {
                    string key, value;
                    // Unknown classes, members or entries are skipped here; the first loop reports
                    // missing entries.
                    if (!keys.ContainsKey(m.Groups[1].Value) || !keys[m.Groups[1].Value].TryGetValue(m.Groups[2].Value, out key)
                        || !values[m.Groups[1].Value].TryGetValue(key, out value)) continue;
                    // The count starts after the comma following the format member, so only the
                    // values are counted: string.Format(R.Msg, a, b) gives 2.
                    int arguments = CountArguments(source.Value, m.Index + m.Length);
                    // The needed count is the highest index plus one: "{0} of {2}" gives 3, and no
                    // placeholder gives 0. The lookbehind skips an escaped "{{".
                    int placeholders = Regex.Matches(value ?? "", @"(?<!\{)\{(\d+)[^}]*\}").Cast<Match>().Select(p => int.Parse(p.Groups[1].Value) + 1).DefaultIfEmpty(0).Max();
                    // More placeholders than arguments is not reported; only fewer is.
                    if (placeholders < arguments)
                        faults.Add(source.Key + ": " + m.Groups[1].Value + "." + m.Groups[2].Value + " has " + placeholders + " placeholders for " + arguments + " arguments");
                }
            // A resource given to a file window as its Filter is pairs of description|pattern.
            foreach (KeyValuePair<string, string> source in sources)
                foreach (Match m in Regex.Matches(source.Value, @"\bFilter\s*=\s*(\w+)\.(\w+)"))
                {
                    string key, value;
                    if (!keys.ContainsKey(m.Groups[1].Value) || !keys[m.Groups[1].Value].TryGetValue(m.Groups[2].Value, out key)
                        || !values[m.Groups[1].Value].TryGetValue(key, out value)) continue;
                    string[] parts = (value ?? "").Split('|');
                    // "Text|*.txt|All|*.*" splits into 4 non-empty parts and passes. An odd count
                    // or a blank part fails.
                    if (parts.Length % 2 != 0 || parts.Any(p => p.Trim().Length == 0))
                        faults.Add(source.Key + ": " + m.Groups[1].Value + "." + m.Groups[2].Value + " is no file filter: " + value);
                }
            // All faults go into one message, so a single run lists every problem.
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }

        [Fact]
        public void FormsFindTheirResources()
        {
            List<KeyValuePair<string, string>> sources;
            Dictionary<string, Dictionary<string, string>> resx;
            ReadParts(out sources, out resx);
            List<string> faults = new List<string>();
            foreach (KeyValuePair<string, string> source in sources)
            {
                Match manager = Regex.Match(source.Value, @"ComponentResourceManager\(typeof\((\w+)\)\)");
                if (!manager.Success) continue;
                // The form's .resx is expected under the first namespace in the file plus the form
                // class name.
                string name = Regex.Match(source.Value, @"namespace\s+([\w.]+)").Groups[1].Value + "." + manager.Groups[1].Value;
                Dictionary<string, string> entries;
                if (!resx.TryGetValue(name, out entries)) { faults.Add(source.Key + ": no " + name + ".resx"); continue; }
                foreach (Match m in Regex.Matches(source.Value, @"resources\.ApplyResources\([^,]+,\s*""([^""]+)""\)"))
                    if (!entries.Keys.Any(k => k.StartsWith(m.Groups[1].Value + "."))) faults.Add(source.Key + ": nothing for " + m.Groups[1].Value);
                foreach (Match m in Regex.Matches(source.Value, @"resources\.GetObject\(""([^""]+)""\)"))
                    if (!entries.ContainsKey(m.Groups[1].Value)) faults.Add(source.Key + ": no entry " + m.Groups[1].Value);
            }
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }

        /// <summary>The arguments left from position start to the call's closing parenthesis.</summary>
        private static int CountArguments(string text, int start)
        {
            // Depth starts at 1 because the call's opening parenthesis is already behind start.
            // Count starts at 1 because an argument follows the comma already consumed.
            int depth = 1, count = 1;
            for (int i = start; i < text.Length && depth > 0; i++)
            {
                char c = text[i];
                // String and char literals are skipped so that their commas and brackets are not
                // counted. A backslash skips the escaped character.
                if (c == '"') { for (i++; i < text.Length && text[i] != '"'; i++) if (text[i] == '\\') i++; }
                else if (c == '\'') { for (i++; i < text.Length && text[i] != '\''; i++) if (text[i] == '\\') i++; }
                else if ("([{".IndexOf(c) >= 0) depth++;
                else if (")]}".IndexOf(c) >= 0) depth--;
                else if (c == ',' && depth == 1) count++;
            }
            return count;
        }
    }
}
