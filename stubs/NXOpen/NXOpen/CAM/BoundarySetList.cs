// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The boundaries of a boundary set.</summary>
    public partial class BoundarySetList : TaggedObject
    {
        internal readonly List<Boundary> items = new List<Boundary>();
        public void Append(Boundary item) { items.Add(item); }
        public void Clear() { items.Clear(); }
        public Boundary[] GetContents() { return items.ToArray(); }
        public Boundary FindItem(int index) { return items[index]; }
        public int Length { get { return items.Count; } }
    }
}
