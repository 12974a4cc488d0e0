// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>All views of a part; the work view is the modelling work view.</summary>
    public partial class ViewCollection : TaggedObjectCollection
    {
        private readonly Part owner;

        internal ViewCollection(Part owner) { this.owner = owner; }

        public View WorkView { get { return owner.ModelingViews.WorkView; } }
    }
}
