// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The boundary sets of a boundary.</summary>
    public partial class BoundarySetList : TaggedObject
    {
        internal readonly List<BoundarySet> items = new List<BoundarySet>();
        public void Append(BoundarySet item) { items.Add(item); }
        public void Clear() { items.Clear(); }
        public BoundarySet[] GetContents() { return items.ToArray(); }
        public BoundarySet FindItem(int index) { return items[index]; }
        public int FindIndex(BoundarySet item) { return items.IndexOf(item); }
        public void Erase(int index, ObjectList.DeleteOption option) { items.RemoveAt(index); }
        public int Length { get { return items.Count; } }
    }
}
