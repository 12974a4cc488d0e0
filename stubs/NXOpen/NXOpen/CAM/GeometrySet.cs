// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>One set of geometry: the objects chosen for it.</summary>
    public partial class GeometrySet : TaggedObject
    {
        public ScCollector ScCollector { get; set; } = new ScCollector();
        /// <summary>The objects the set's rules chose.</summary>
        public TaggedObject[] GetItems() { return ScCollector.GetObjects(); }
    }
}
