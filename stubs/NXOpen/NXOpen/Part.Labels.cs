// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private LabelCollection labels;

        public LabelCollection Labels { get { return labels ?? (labels = new LabelCollection(this)); } }
    }
}
