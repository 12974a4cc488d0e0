// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class PartLoadStatus : TaggedObject
    {
        public int NumberUnloadedParts { get { return 0; } }

        public void Dispose() { }
    }
}
