// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class LayoutCollection : TaggedObjectCollection
    {
        public Layout Current { get; } = new Layout { Name = "L1" };
    }
}
