// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    public partial class SelectObjectList : TaggedObject
    {
        private readonly List<TaggedObject> objects = new List<TaggedObject>();

        public bool Add(TaggedObject obj) { objects.Add(obj); return true; }

        public bool Add(TaggedObject[] objs) { objects.AddRange(objs); return true; }

        public TaggedObject[] GetArray() { return objects.ToArray(); }
    }
}
