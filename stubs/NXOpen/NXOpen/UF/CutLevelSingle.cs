// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>One cut level: its Z, the depth per cut above it and the object it came from.</summary>
    public partial struct CutLevelSingle
    {
        public double z_level;
        public double local_cut_depth;
        public Tag entity_tag;
    }
}
