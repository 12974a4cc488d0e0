// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.Features
{
    public partial class Feature
    {
        /// <summary>The curves the feature made (a projected curve's lines).</summary>
        internal readonly List<NXObject> curves = new List<NXObject>();

        /// <summary>Makes the feature's body again from the expressions it was given (null for
        /// features that keep no such link); UFModl.Update runs it, as the host updates the model.</summary>
        internal System.Action Remake;

        /// <summary>The objects the feature made (its bodies and curves in the stand-in).</summary>
        public NXObject[] GetEntities() { return GetBodies().Concat(curves).ToArray(); }
    }
}
