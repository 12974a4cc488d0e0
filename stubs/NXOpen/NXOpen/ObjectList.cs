// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Base of the host's builder lists.</summary>
    public partial class ObjectList : TaggedObject
    {
        public enum DeleteOption { Delete, NoDelete }
    }
}
