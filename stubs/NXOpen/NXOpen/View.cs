// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>A view of a part: orientation, scale and rendering style are kept (nothing is drawn).</summary>
    public partial class View : DisplayableObject
    {
        public enum Canned { Top = 1, Front, Right, Back, Bottom, Left, Isometric, Trimetric, Dimetric }

        public enum RenderingStyleType { ShadedWithEdges, Shaded, Wireframe, WireframeWithDimEdges, WireframeWithHiddenEdges, StudioSmooth, FaceAnalysis, PartiallyShaded, HiddenWireframe }

        public RenderingStyleType RenderingStyle { get; set; } = RenderingStyleType.ShadedWithEdges;

        public double Scale { get; private set; } = 1.0;

        public Point3d Origin { get; private set; }

        public Matrix3x3 Matrix { get; private set; } = new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 };

        public void SetScale(double scale) { Scale = scale; }

        public void SetRotationTranslationScale(Matrix3x3 matrix, Point3d translation, double scale)
        {
            Matrix = matrix;
            Origin = translation;
            Scale = scale;
        }

        public void Fit() { }

        public void Regenerate() { }

        public void UpdateDisplay() { }
    }
}
