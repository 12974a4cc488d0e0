// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Makes or edits a text feature (the curves of a string in a font, in a plane);
    /// Commit makes the feature, which keeps the string, font and frame (no curves are drawn).</summary>
    public partial class TextBuilder : FeatureBuilder
    {
        public enum ScriptOptions { Western, Chinese, Latin, None }

        private readonly Text edited;

        internal TextBuilder(BasePart owner, Text edited) : base(owner) { this.edited = edited; }

        public Plane SectionPlane { get; set; }
        public ScriptOptions Script { get; set; }
        public string TextString { get; set; } = string.Empty;
        public string FontName { get; private set; } = string.Empty;
        public GeometricUtilities.RectangularFrameBuilder PlanarFrame { get; } = new GeometricUtilities.RectangularFrameBuilder();
        public GeometricUtilities.FrameOnPathBuilder FrameOnPath { get; } = new GeometricUtilities.FrameOnPathBuilder();

        public void SelectFont(string fontName, ScriptOptions script) { FontName = fontName ?? string.Empty; Script = script; }

        protected override Feature MakeFeature()
        {
            Text text = edited ?? new Text { OwningPart = owner, FeatureType = "TEXT" };
            if (edited == null || TextString != string.Empty) text.TextString = TextString;
            if (edited == null || FontName != string.Empty) text.FontName = FontName;
            text.Origin = PlanarFrame.AnchorLocator.Point;
            text.Height = PlanarFrame.Height.Value;
            if (owner is Part part)
            {
                Matrix3x3 m = part.WCS.CoordinateSystem.Orientation.Element;
                text.XAxis = new[] { m.Xx, m.Xy, m.Xz };
                text.YAxis = new[] { m.Yx, m.Yy, m.Yz };
            }
            return text;
        }
    }
}
