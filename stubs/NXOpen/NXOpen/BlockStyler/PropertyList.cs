// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace NXOpen.BlockStyler
{
    /// <summary>A block's properties by name; the typed members of the blocks read and write the same store.
    /// WideValue is the same text as Value. A text (from the layout or an answer) is read as a list
    /// split at commas, a point or vector as "x,y,z".</summary>
    public partial class PropertyList : IDisposable
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal T Get<T>(string name)
        {
            object value;
            if (!values.TryGetValue(Key(name), out value) || value == null) return default(T);
            if (value is T) return (T)value;
            if (value is string text && typeof(T) == typeof(int[])) return (T)(object)System.Array.ConvertAll(text.Split(new[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries), v => int.Parse(v, CultureInfo.InvariantCulture));
            if (value is string list && typeof(T) == typeof(string[])) return (T)(object)System.Array.ConvertAll(list.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), v => v.Trim());
            if (value is string xyz && (typeof(T) == typeof(Point3d) || typeof(T) == typeof(Vector3d)))
            {
                double[] c = System.Array.ConvertAll(xyz.Split(','), v => double.Parse(v, NumberStyles.Float, CultureInfo.InvariantCulture));
                return typeof(T) == typeof(Point3d) ? (T)(object)new Point3d(c[0], c[1], c[2]) : (T)(object)new Vector3d(c[0], c[1], c[2]);
            }
            if (value is string flag && typeof(T) == typeof(bool)) return (T)(object)UIBlock.ParseBool(flag);
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        internal T Get<T>(string name, T fallback)
        {
            return values.ContainsKey(Key(name)) ? Get<T>(name) : fallback;
        }

        internal void Set(string name, object value) { values[Key(name)] = value; }

        private static string Key(string name) { return name == "WideValue" ? "Value" : name; }

        public string[] GetPropertyNames() { return new List<string>(values.Keys).ToArray(); }

        public string GetString(string name) { return Get<string>(name); }

        public void SetString(string name, string value) { Set(name, value); }

        public bool GetLogical(string name) { return Get<bool>(name); }

        public void SetLogical(string name, bool value) { Set(name, value); }

        public int GetInteger(string name) { return Get<int>(name); }

        public void SetInteger(string name, int value) { Set(name, value); }

        public double GetDouble(string name) { return Get<double>(name); }

        public void SetDouble(string name, double value) { Set(name, value); }

        public int GetEnum(string name) { return Get<int>(name); }

        public void SetEnum(string name, int value) { Set(name, value); }

        public string[] GetStrings(string name) { return Get<string[]>(name) ?? new string[0]; }

        public void SetStrings(string name, string[] value) { Set(name, value); }

        public TaggedObject[] GetTaggedObjectVector(string name) { return Get<TaggedObject[]>(name) ?? new TaggedObject[0]; }

        public void SetTaggedObjectVector(string name, TaggedObject[] value) { Set(name, value); }

        public Point3d GetPoint(string name) { return Get<Point3d>(name); }

        public void SetPoint(string name, Point3d value) { Set(name, value); }

        public Vector3d GetVector(string name) { return Get<Vector3d>(name); }

        public void SetVector(string name, Vector3d value) { Set(name, value); }

        public void Dispose() { }

        public int[] GetIntegerVector(string name) { return Get<int[]>(name) ?? new int[0]; }

        public void SetIntegerVector(string name, int[] value) { Set(name, value); }

        public double[] GetDoubleVector(string name) { return Get<double[]>(name) ?? new double[0]; }

        public void SetDoubleVector(string name, double[] value) { Set(name, value); }

        public void SetFile(string name, string value) { Set(name, value); }

        public string GetFile(string name) { return Get<string>(name); }

        /// <summary>The members of an enumeration property (of Value under "EnumMembers", as the layout
        /// gives them); its value is the index of the chosen member.</summary>
        public void SetEnumMembers(string name, string[] members) { Set(MembersKey(name), members ?? new string[0]); }

        public string[] GetEnumMembers(string name) { return Get<string[]>(MembersKey(name)) ?? new string[0]; }

        private static string MembersKey(string name) { return name == "Value" ? "EnumMembers" : name + "EnumMembers"; }

        /// <summary>The chosen member's text; empty when the index is outside the members.</summary>
        public string GetEnumAsString(string name)
        {
            string[] members = GetEnumMembers(name);
            int index = GetEnum(name);
            return index >= 0 && index < members.Length ? members[index] : string.Empty;
        }

        /// <summary>Chooses the member with that text; an unknown text changes nothing.</summary>
        public void SetEnumAsString(string name, string value)
        {
            int index = Array.IndexOf(GetEnumMembers(name), value);
            if (index >= 0) SetEnum(name, index);
        }
    }
}
