// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.GeometricUtilities
{
    /// <summary>The variable-angle points of a draft (none unless added).</summary>
    public partial class DraftVariableAngleData : TaggedObject
    {
        private readonly List<DraftPointData> points = new List<DraftPointData>();

        public DraftPointData[] GetDraftPoints() { return points.ToArray(); }
    }
}
