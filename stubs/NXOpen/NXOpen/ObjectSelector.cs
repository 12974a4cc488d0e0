// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>A translator's choice of objects: the whole part or the objects in SelectionComp.</summary>
    public partial class ObjectSelector : TaggedObject
    {
        public enum Scope { EntirePart, SelectedObjects, VisibleObjects }

        public Scope SelectionScope { get; set; } = Scope.EntirePart;

        public SelectNXObjectList SelectionComp { get; } = new SelectNXObjectList();
    }
}
