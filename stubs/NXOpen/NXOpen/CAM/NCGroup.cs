// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.CAM
{
    /// <summary>A group of the CAM setup (program, tool, geometry or method group); holds its members in order.</summary>
    public partial class NCGroup : CAMObject
    {
        internal readonly List<CAMObject> members = new List<CAMObject>();

        /// <summary>The view this group belongs to.</summary>
        internal CAMSetup.View GroupView { get; set; }

        public string TypeName { get; internal set; } = string.Empty;
        public string SubtypeName { get; internal set; } = string.Empty;

        /// <summary>The direct members of the group, in order.</summary>
        public CAMObject[] GetMembers() { return members.ToArray(); }

        /// <summary>The parent group in the group's own view (null at a root).</summary>
        public NCGroup GetParent() { return GetParent(GroupView); }
    }
}
