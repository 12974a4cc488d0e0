// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>A builder's list of expression sets.</summary>
    public partial class ExpressionCollectorSetList : ObjectList
    {
        private readonly List<ExpressionCollectorSet> items = new List<ExpressionCollectorSet>();

        public void Append(ExpressionCollectorSet item) { items.Add(item); }

        public void Clear(DeleteOption option) { items.Clear(); }

        public ExpressionCollectorSet[] GetContents() { return items.ToArray(); }

        public int Length { get { return items.Count; } }
    }
}
