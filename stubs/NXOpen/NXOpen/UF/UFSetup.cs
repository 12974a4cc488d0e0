// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>Creates CAM setups.</summary>
    public partial class UFSetup
    {
        /// <summary>The work part's CAM setup (Tag.Null when it has none).</summary>
        public void AskSetup(out Tag setup) { Part work = Session.GetSession().Parts.Work; setup = work != null && work.CAMSetup != null ? work.CAMSetup.Tag : Tag.Null; }

        /// <summary>The root of the setup's program-order view.</summary>
        public void AskProgramRoot(Tag setup, out Tag root) { var s = NXOpen.Utilities.NXObjectManager.Get(setup) as NXOpen.CAM.CAMSetup; root = s != null ? s.GetRoot(NXOpen.CAM.CAMSetup.View.ProgramOrder).Tag : Tag.Null; }

        public void Create(Tag part, string template) { var p = NXOpen.Utilities.NXObjectManager.Get(part) as Part; if (p != null) p.CreateCamSetup(template); }
    }
}
