// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>The model view a base view shows.</summary>
    public partial class SelectModelViewBuilder : TaggedObject
    {
        public ModelingView SelectedView { get; set; }
    }
}
