// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>What a close left open: nothing, in the stand-in.</summary>
    public partial class PartCloseStatus : TaggedObject, System.IDisposable
    {
        public void Dispose() { }
    }
}
