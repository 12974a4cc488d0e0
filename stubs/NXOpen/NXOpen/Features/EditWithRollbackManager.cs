// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Edits a feature with the model rolled back to it (nothing is rolled back here).</summary>
    public partial class EditWithRollbackManager : TaggedObject
    {
        internal EditWithRollbackManager(Feature feature) { Feature = feature; }
        public Feature Feature { get; }
        public void UpdateFeature(bool suppress) { }
        public void Stop() { }
        public void Destroy() { }
    }
}
