// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class FontCollection
    {
        /// <summary>The name of the font at the index AddFont gave.</summary>
        public string GetFontName(int fontIndex)
        {
            if (fontIndex < 1 || fontIndex > fonts.Count) throw new NXException("Invalid font index " + fontIndex, 3520016);
            return fonts[fontIndex - 1];
        }
    }
}
