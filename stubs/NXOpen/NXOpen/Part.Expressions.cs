// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private ExpressionCollection expressions;

        public ExpressionCollection Expressions { get { return expressions ?? (expressions = new ExpressionCollection(this)); } }
    }
}
