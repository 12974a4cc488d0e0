// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>A named set of a part's objects.</summary>
    public partial class ReferenceSet : DisplayableObject
    {
        private readonly List<NXObject> members = new List<NXObject>();

        public void AddObjectsToReferenceSet(NXObject[] objects)
        {
            foreach (NXObject o in objects) if (!members.Contains(o)) members.Add(o);
        }

        public void RemoveObjectsFromReferenceSet(NXObject[] objects)
        {
            foreach (NXObject o in objects) members.Remove(o);
        }

        public NXObject[] AskAllDirectMembers() { return members.ToArray(); }

        public NXObject[] AskMembersInReferenceSet() { return members.ToArray(); }
    }
}
