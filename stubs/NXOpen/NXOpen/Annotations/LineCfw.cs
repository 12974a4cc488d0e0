// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Colour, font and width of an annotation line.</summary>
    public partial class LineCfw
    {
        public LineCfw(int color, DisplayableObject.ObjectFont font, LineWidth width) { Color = color; Font = font; Width = width; }

        public int Color { get; set; }

        public DisplayableObject.ObjectFont Font { get; set; }

        public LineWidth Width { get; set; }
    }
}
