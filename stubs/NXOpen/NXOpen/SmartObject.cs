// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class SmartObject : DisplayableObject
    {
        public enum UpdateOption { DontUpdate, WithinModeling, AfterModeling, AfterParentBody, Mixed }

        public enum VisibilityOption { Visible, Invisible }

        public VisibilityOption Visibility { get; private set; }
        /// <summary>When the object updates; objects made in a session update within modeling.</summary>
        public UpdateOption Update { get; set; } = UpdateOption.WithinModeling;

        public void RemoveParameters() { }

        public void SetVisibility(VisibilityOption visibility) { Visibility = visibility; }
    }
}
