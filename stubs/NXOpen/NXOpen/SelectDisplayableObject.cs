// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>One picked object with the view it was picked in and the pick point.</summary>
    public partial class SelectDisplayableObject : TaggedObject
    {
        public DisplayableObject Value { get; private set; }

        public View View { get; private set; }

        public Point3d Point { get; private set; }

        public void SetValue(DisplayableObject selection, View view, Point3d point) { Value = selection; View = view; Point = point; }
    }
}
