// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Tooling
{
    /// <summary>The host's electrode check: no geometry, so it finds nothing; Commit returns null.</summary>
    public partial class ElectrodeCheckingBuilder : Builder
    {
        public string WorkpieceNameFilter { get; set; }

        public string ElectrodeNameFilter { get; set; }

        public SelectNXObjectList Workpiece { get; } = new SelectNXObjectList();

        public SelectNXObjectList Electrode { get; } = new SelectNXObjectList();

        public bool SameParent { get; set; }

        public bool MapFaceColor { get; set; }

        public bool InterSolid { get; set; }

        public bool TouchArea { get; set; }

        public bool SaveResultsInPart { get; set; }
    }
}
