// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private ScRuleFactory scRuleFactory;
        private ScCollectorCollection scCollectors;
        private SectionCollection sections;
        private PlaneCollection planes;
        private AxisCollection axes;
        private AnalysisManager analysisManager;

        public ScRuleFactory ScRuleFactory { get { return scRuleFactory ?? (scRuleFactory = new ScRuleFactory()); } }

        public ScCollectorCollection ScCollectors { get { return scCollectors ?? (scCollectors = new ScCollectorCollection()); } }

        public SectionCollection Sections { get { return sections ?? (sections = new SectionCollection(this)); } }

        public PlaneCollection Planes { get { return planes ?? (planes = new PlaneCollection(this)); } }

        public AxisCollection Axes { get { return axes ?? (axes = new AxisCollection(this)); } }

        public AnalysisManager AnalysisManager { get { return analysisManager ?? (analysisManager = new AnalysisManager(this)); } }
    }
}
