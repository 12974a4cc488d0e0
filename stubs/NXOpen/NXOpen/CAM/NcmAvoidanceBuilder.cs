// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.CAM
{
    /// <summary>A from or go-home point of an operation's avoidance moves.</summary>
    public partial class NcmAvoidanceBuilder : TaggedObject
    {
        public Direction ToolAxis { get; set; }
    }
}
