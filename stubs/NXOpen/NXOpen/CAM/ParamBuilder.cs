// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Base of the CAM builders: edits the parameters of one CAM object; they are kept on the object, so they read back.</summary>
    public partial class ParamBuilder : Builder
    {
        internal CAMObject Target { get; set; }
        private readonly Dictionary<string, object> pending = new Dictionary<string, object>();
        internal T P<T>(string key) where T : new() { if (Target != null) return Target.Parameter<T>(key); object v; if (!pending.TryGetValue(key, out v)) { v = new T(); pending[key] = v; } return (T)v; }
        public override NXObject Commit() { if (Target != null) committedObject = Target; return committedObject; }
    }
}
