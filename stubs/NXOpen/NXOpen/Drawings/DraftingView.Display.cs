// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class DraftingView
    {
        private readonly System.Collections.Generic.List<NXObject> hiddenComponents = new System.Collections.Generic.List<NXObject>();

        public ViewStyle Style { get; } = new ViewStyle();

        public ViewDependentDisplay DependentDisplay { get; } = new ViewDependentDisplay();

        public bool IsExpanded { get; private set; }

        public NXObject[] GetHiddenComponents() { return hiddenComponents.ToArray(); }

        public void HideComponents(NXObject[] components) { if (components != null) hiddenComponents.AddRange(components); }

        public void Expand() { IsExpanded = true; }

        /// <summary>Applies the style changes (kept as set; nothing is redrawn).</summary>
        public void Commit() { }
    }
}
