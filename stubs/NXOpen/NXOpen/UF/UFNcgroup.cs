// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>Moves objects into CAM groups.</summary>
    public partial class UFNcgroup
    {
        public void AcceptMember(Tag group, Tag member) { var g = NXOpen.Utilities.NXObjectManager.Get(group) as NXOpen.CAM.NCGroup; var m = NXOpen.Utilities.NXObjectManager.Get(member) as NXOpen.CAM.CAMObject; if (g != null && m != null) NXOpen.CAM.CAMSetup.Place(g.GroupView, m, g, NXOpen.CAM.CAMSetup.Paste.Inside); }
    }
}
