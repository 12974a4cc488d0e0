// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>Creates CAM setups.</summary>
    public partial class UFSetup
    {
        public void Create(Tag part, string template) { var p = NXOpen.Utilities.NXObjectManager.Get(part) as Part; if (p != null) p.CreateCamSetup(template); }
    }
}
