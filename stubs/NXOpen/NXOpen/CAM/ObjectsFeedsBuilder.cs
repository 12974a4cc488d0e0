// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.CAM
{
    /// <summary>Edits the feeds and speeds of several objects at once.</summary>
    public partial class ObjectsFeedsBuilder : Builder
    {
        internal ObjectsFeedsBuilder(FeedsBuilder feeds) { FeedsBuilder = feeds; }

        public FeedsBuilder FeedsBuilder { get; }

        public override NXObject Commit() { FeedsBuilder.Commit(); return null; }
    }
}
