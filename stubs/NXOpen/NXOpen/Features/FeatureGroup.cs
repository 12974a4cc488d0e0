// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.Features
{
    /// <summary>A named group of features.</summary>
    public partial class FeatureGroup : Feature
    {
        internal readonly List<Feature> Members = new List<Feature>();

        public void GetMembers(out Feature[] members) { members = Members.ToArray(); }
    }
}
