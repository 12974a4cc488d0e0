// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>A section: the rules that pick its curves.</summary>
    public partial class Section : DisplayableObject
    {
        public enum Mode { Create, CreateWithSection }

        internal readonly List<SelectionIntentRule> rules = new List<SelectionIntentRule>();

        public double DistanceTolerance { get; set; }

        public double ChainingTolerance { get; set; }

        public void AddToSection(SelectionIntentRule[] rules, NXObject seed, NXObject startConnector, NXObject endConnector, Point3d helpPoint, Mode mode, bool chainWithinFeature)
        {
            this.rules.AddRange(rules);
        }
    }
}
