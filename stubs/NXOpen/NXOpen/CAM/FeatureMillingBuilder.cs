// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.CAM
{
    /// <summary>Edits a feature-based milling operation.</summary>
    public partial class FeatureMillingBuilder : MillOperationBuilder
    {
        public StepoverBuilder BndStepover { get { return P<StepoverBuilder>("BndStepover"); } }
    }
}
