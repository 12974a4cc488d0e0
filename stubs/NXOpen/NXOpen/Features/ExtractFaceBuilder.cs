// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class ExtractFaceBuilder : TaggedObject
    {
        public enum FaceOptionType { SingleFace, AdjacentFaces, FaceChain, BodyFaces, SolidBody }

        public enum ParentPartType { WorkPart, OtherPart }

        public bool Associative { get; set; }

        public bool CopyThreads { get; set; }

        public FaceOptionType FaceOption { get; set; }

        public bool FixAtCurrentTimestamp { get; set; }

        public bool HideOriginal { get; set; }

        public bool InheritDisplayProperties { get; set; }

        public bool MakePositionIndependent { get; set; }

        public ParentPartType ParentPart { get; set; }

        public SelectObjectList BodyToExtract { get; } = new SelectObjectList();
    }
}
