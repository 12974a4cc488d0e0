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

        /// <summary>The objects the rules chose, each once, in rule order.</summary>
        public TaggedObject[] GetObjects()
        {
            var objects = new List<TaggedObject>();
            foreach (SelectionIntentRule rule in rules)
                foreach (TaggedObject obj in rule.Objects)
                    if (!objects.Contains(obj)) objects.Add(obj);
            return objects.ToArray();
        }
    }
}
