// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class ExtractFaceBuilder
    {
        public enum ExtractType { Face, FaceRegion, Body }

        /// <summary>The part the extract feature is made in (set by FeatureCollection.CreateExtractFaceBuilder).</summary>
        internal BasePart Owner { get; set; }

        public ExtractType Type { get; set; }

        public bool DeleteHoles { get; set; }

        public SelectObjectList ObjectToExtract { get; } = new SelectObjectList();

        /// <summary>Makes the extract feature with the (sheet) body it copies the faces into.</summary>
        public NXObject Commit() { return FeatureCollection.NewFeature(Owner ?? Session.GetSession().Parts.Work, "EXTRACT_BODY", true); }

        public void Destroy() { }
    }
}
