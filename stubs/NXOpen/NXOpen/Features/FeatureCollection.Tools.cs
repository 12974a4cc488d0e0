// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class FeatureCollection
    {
        public SplitBodyBuilder CreateSplitBodyBuilderUsingCollector(SplitBody splitBody) { return new SplitBodyBuilder(owner); }

        public ProjectCurveBuilder CreateProjectCurveBuilder(Feature projectCurve) { return new ProjectCurveBuilder(owner); }

        public AssociativeLineBuilder CreateAssociativeLineBuilder(Line line) { return new AssociativeLineBuilder(line); }
    }
}
