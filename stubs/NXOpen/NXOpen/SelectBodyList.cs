// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    public partial class SelectBodyList : TaggedObject
    {
        private readonly List<Body> bodies = new List<Body>();

        public bool Add(Body body) { bodies.Add(body); return true; }

        public Body[] GetArray() { return bodies.ToArray(); }
    }
}
