// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class DisplayManager
    {
        public DisplayModification NewDisplayModification() { return new DisplayModification(); }

        public void BlankObjects(DisplayableObject[] objects)
        {
            foreach (DisplayableObject o in objects ?? new DisplayableObject[0]) o?.Blank();
        }

        public void UnblankObjects(DisplayableObject[] objects)
        {
            foreach (DisplayableObject o in objects ?? new DisplayableObject[0]) o?.Unblank();
        }
    }
}
