// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        /// <summary>An expression set: the expression (value in the given unit) plus a collector for its objects.</summary>
        public ExpressionCollectorSet CreateExpressionCollectorSet(ScCollector collector, string value, string unitType, int index)
        {
            ExpressionCollectorSet set = new ExpressionCollectorSet { OwningPart = this, Collector = collector };
            set.ItemValue = Expressions.CreateExpression("Number", "p" + (uint)set.Tag + "=" + value);
            return set;
        }
    }
}
