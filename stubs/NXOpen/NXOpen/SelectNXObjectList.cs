// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>A builder's list of selected objects.</summary>
    public partial class SelectNXObjectList : TaggedObject
    {
        private readonly List<NXObject> objects = new List<NXObject>();

        public bool Add(NXObject[] objs) { objects.AddRange(objs); return true; }

        public bool Add(NXObject obj) { objects.Add(obj); return true; }

        public NXObject[] GetArray() { return objects.ToArray(); }

        public int Size { get { return objects.Count; } }
    }
}
