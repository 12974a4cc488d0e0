// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;

namespace NXOpen.CAM
{
    /// <summary>An object of the CAM setup (operation or group); knows its parent group in each view and keeps its parameters.</summary>
    public partial class CAMObject : NXObject
    {
        public enum Status { Complete, Repost, Regen, Approved }

        internal readonly Dictionary<CAMSetup.View, NCGroup> parents = new Dictionary<CAMSetup.View, NCGroup>();

        /// <summary>The parameter objects builders edit (cut levels, stepover, feeds ...), kept by name so they read back.</summary>
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>The setup that owns the object.</summary>
        internal CAMSetup Setup { get; set; }

        internal T Parameter<T>(string key) where T : new()
        {
            object value;
            if (!parameters.TryGetValue(key, out value)) { value = new T(); parameters[key] = value; }
            return (T)value;
        }

        /// <summary>The parent group in a view (null at a root or when not placed in that view).</summary>
        public NCGroup GetParent(CAMSetup.View view)
        {
            NCGroup parent;
            return parents.TryGetValue(view, out parent) ? parent : null;
        }
    }
}
