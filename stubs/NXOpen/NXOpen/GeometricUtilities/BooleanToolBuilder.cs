// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    public partial class BooleanToolBuilder : TaggedObject
    {
        public enum BooleanToolType { FacePlane, ExtrudeRevolve, NewPlane, FaceOrPlane = FacePlane }

        public BooleanToolType ToolOption { get; set; }

        public bool ReverseDirection { get; set; }

        public FacePlaneToolBuilder FacePlaneTool { get; } = new FacePlaneToolBuilder();

        public ExtrudeRevolveToolBuilder ExtrudeRevolveTool { get; } = new ExtrudeRevolveToolBuilder();
    }
}
