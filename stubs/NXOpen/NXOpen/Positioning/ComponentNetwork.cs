// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Positioning
{
    public partial class ComponentNetwork : Network
    {
        public enum ArrangementsMode { Existing, Geometry }

        public ArrangementsMode NetworkArrangementsMode { get; set; }

        public bool MoveObjectsState { get; set; }

        public NXObject[] MovingGroup { get; private set; } = new NXObject[0];

        public void SetMovingGroup(NXObject[] objects) { MovingGroup = objects; }

        public void RemoveAllConstraints() { }

        public void BeginDrag() { }

        public void DragByTransform(Vector3d translation, Matrix3x3 rotation) { }

        public void EndDrag() { }
    }
}
