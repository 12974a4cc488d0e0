// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.CAM
{
    /// <summary>The non-cutting moves of a planar operation.</summary>
    public partial class NcmPlanarBuilder : TaggedObject
    {
        public enum CutcomTypes { None, AllFinishPasses, FinalFinishPass }

        public CutcomTypes CutcomType { get; set; } = CutcomTypes.None;

        public bool CutcomOutputContactPoint { get; set; }

        public NcmPlanarEngRetBuilder EngageClosedAreaBuilder { get; } = new NcmPlanarEngRetBuilder();

        public NcmPlanarEngRetBuilder EngageOpenAreaBuilder { get; } = new NcmPlanarEngRetBuilder();

        public NcmPlanarEngRetBuilder EngageInitialClosedBuilder { get; } = new NcmPlanarEngRetBuilder();

        public NcmPlanarEngRetBuilder EngageInitialOpenBuilder { get; } = new NcmPlanarEngRetBuilder();

        public NcmPlanarEngRetBuilder RetractAreaBuilder { get; } = new NcmPlanarEngRetBuilder();

        public NcmPlanarEngRetBuilder RetractFinalBuilder { get; } = new NcmPlanarEngRetBuilder();

        public NcmAvoidanceBuilder TransferAvoidanceFromBuilder { get; } = new NcmAvoidanceBuilder();

        public NcmAvoidanceBuilder TransferAvoidanceGohomeBuilder { get; } = new NcmAvoidanceBuilder();

        public NcmClearanceBuilder ClearanceBuilder { get; } = new NcmClearanceBuilder();
    }
}
