// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>Where a view is placed: an object, a view and a point (sheet coordinates).</summary>
    public partial class ViewPlacementPoint : TaggedObject
    {
        private NXObject placementObject;
        private View placementView;
        private Point3d point;

        public bool HasValue { get; private set; }

        public void SetValue(TaggedObject selection, View view, Point3d point3d)
        {
            placementObject = selection as NXObject;
            placementView = view;
            point = point3d;
            HasValue = true;
        }

        public void GetValue(ref NXObject selection, ref View view, ref Point3d point3d)
        {
            selection = placementObject;
            view = placementView;
            point3d = point;
        }
    }
}
