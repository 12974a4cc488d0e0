// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>General settings of a drafting view's style.</summary>
    public partial class ViewStyleGeneralBuilder : TaggedObject
    {
        public Preferences.GeneralWireframeColorSourceOption WireframeColorSource { get; set; }
    }
}
