// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The geometry sets of a geometry.</summary>
    public partial class GeometrySetList : TaggedObject
    {
        internal readonly List<GeometrySet> items = new List<GeometrySet>();
        public void Append(GeometrySet item) { items.Add(item); }
        public void Clear() { items.Clear(); }
        public GeometrySet[] GetContents() { return items.ToArray(); }
        public GeometrySet FindItem(int index) { return items[index]; }
        public int Length { get { return items.Count; } }
    }
}
