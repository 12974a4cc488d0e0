using System.Collections.Generic;
using GalnoZo.Config;

namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// What the part-assembly command works on: the mould number, the component tree whose root
    /// is the work part, the chosen assembly template, and the run's counters and messages.
    /// </summary>
    public class PartAssemblyData
    {
        public string MouldId { get; set; }

        public PartComponent RootComponent { get; set; }

        public PartAssemblyTemplate AutoAssemblyTemplate { get; set; }

        /// <summary>Build the tree from the template's automatic assembly rules (by layer).</summary>
        public bool IsAutoAssembly { get; set; }

        /// <summary>Components created (or reused) in this run.</summary>
        public int ComponentCount { get; set; }

        /// <summary>Lines shown in the listing window when the run ends.</summary>
        public List<string> InfoStrs { get; set; } = new List<string>();
    }
}
