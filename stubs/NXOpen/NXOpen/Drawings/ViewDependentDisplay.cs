// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>The objects erased from one drafting view.</summary>
    public partial class ViewDependentDisplay : TaggedObject
    {
        internal readonly System.Collections.Generic.List<DisplayableObject> erased = new System.Collections.Generic.List<DisplayableObject>();
        public DisplayableObject[] GetErasedObjects() { return erased.ToArray(); }
        public void Erase(DisplayableObject[] objects) { if (objects != null) erased.AddRange(objects); }
    }
}
