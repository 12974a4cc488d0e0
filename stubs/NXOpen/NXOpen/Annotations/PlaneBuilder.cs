// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>The plane an annotation lies in.</summary>
    public partial class PlaneBuilder : TaggedObject
    {
        public enum PlaneMethodType { XyPlane, XzPlane, YzPlane, ModelView, UserDefined }
        public PlaneMethodType PlaneMethod { get; set; }
        public Xform UserDefinedPlane { get; set; }
    }
}
