// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.CAM
{
    public partial class GeometrySetList
    {
        public void Erase(int index) { items.RemoveAt(index); }

        public void Erase(int index, ObjectList.DeleteOption option) { items.RemoveAt(index); }
    }
}
