// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class CurveCollector
    {
        /// <summary>Whether picking one curve also takes the curves connected to it.</summary>
        public bool InferredCurveSelection { get { return properties.GetLogical("InferredCurveSelection"); } set { properties.SetLogical("InferredCurveSelection", value); } }
    }
}
