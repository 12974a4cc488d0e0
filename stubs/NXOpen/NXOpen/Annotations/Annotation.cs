// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>An annotation on a drawing or in the model: where it sits and, for a drafting
    /// view, which view it belongs to.</summary>
    public partial class Annotation : DisplayableObject
    {
        public enum DisplayOption { Normal, HideIfNull }

        /// <summary>How an annotation's origin is tied to a view or geometry.</summary>
        public struct AssociativeOriginData
        {
            public AssociativeOriginType OriginType;
            public View View;
            public View ViewOfGeometry;
            public Point PointOnGeometry;
            public Annotation VertAnnotation;
            public Annotation HorizAnnotation;
            public Annotation AlignedAnnotation;
            public Point3d PointOnAlignedAnnotation;
            public Point3d InferredPoint;
        }

        public Point3d AnnotationOrigin { get; set; }

        public View View { get; set; }

        public AssociativeOriginData AssociativeOrigin { get; set; }

        public string[] GetText() { return text.ToArray(); }

        public void SetText(string[] lines) { text.Clear(); if (lines != null) text.AddRange(lines); }

        internal readonly System.Collections.Generic.List<string> text = new System.Collections.Generic.List<string>();
    }
}
