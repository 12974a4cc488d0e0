// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.Features
{
    /// <summary>A feature of a part: the bodies it made (no geometry is computed).</summary>
    public partial class Feature : DisplayableObject
    {
        public enum BooleanType { Create, Unite, Subtract, Intersect }

        internal readonly List<Body> bodies = new List<Body>();

        public string FeatureType { get; internal set; } = string.Empty;

        public Body[] GetBodies() { return bodies.ToArray(); }
    }
}
