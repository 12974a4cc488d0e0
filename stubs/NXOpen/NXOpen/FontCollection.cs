// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>The part's font table: a font is added once and answers its index (1 is the default font).</summary>
    public partial class FontCollection : TaggedObjectCollection
    {
        public enum Type { Nx, Standard }

        private readonly List<string> fonts = new List<string> { "blockfont" };

        public int AddFont(string fontName, Type fontType)
        {
            int index = fonts.FindIndex(f => string.Equals(f, fontName, System.StringComparison.OrdinalIgnoreCase));
            if (index < 0) { fonts.Add(fontName); index = fonts.Count - 1; }
            return index + 1;
        }

        public int AddFont(string fontName) { return AddFont(fontName, Type.Nx); }
    }
}
