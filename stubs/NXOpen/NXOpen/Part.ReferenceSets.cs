// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    public partial class Part
    {
        internal readonly List<ReferenceSet> referenceSets = new List<ReferenceSet>();

        public ReferenceSet[] GetAllReferenceSets() { return referenceSets.ToArray(); }

        public ReferenceSet CreateReferenceSet()
        {
            ReferenceSet set = new ReferenceSet { OwningPart = this };
            referenceSets.Add(set);
            return set;
        }
    }
}
