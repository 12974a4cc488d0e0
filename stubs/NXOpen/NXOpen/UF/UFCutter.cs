// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>Creates tools outside any group.</summary>
    public partial class UFCutter
    {
        /// <summary>One section of a tool holder.</summary>
        public struct HolderSection
        {
            public double length;
        }

        /// <summary>The tool's holder sections (a tool of the stand-in holds none).</summary>
        public void AskHolderData(Tag tool, out int sectionCount, out HolderSection[] sections) { sectionCount = 0; sections = new HolderSection[0]; }

        public void Create(string template, string subtype, out Tag tool) { Part work = Session.GetSession().Parts.Work; NXOpen.CAM.CAMSetup setup = work.CAMSetup ?? work.CreateCamSetup(template); tool = setup.CAMGroupCollection.CreateTool(null, template, subtype, NXOpen.CAM.NCGroupCollection.UseDefaultName.True, subtype).Tag; }
    }
}
