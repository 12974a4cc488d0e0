// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>A collector of objects chosen by selection intent rules; keeps its rules.</summary>
    public partial class ScCollector : NXObject
    {
        private readonly List<SelectionIntentRule> rules = new List<SelectionIntentRule>();

        public void ReplaceRules(SelectionIntentRule[] newRules, bool createRuleForCurve)
        {
            rules.Clear();
            if (newRules != null) rules.AddRange(newRules);
        }

        public void GetRules(out SelectionIntentRule[] currentRules) { currentRules = rules.ToArray(); }
    }
}
