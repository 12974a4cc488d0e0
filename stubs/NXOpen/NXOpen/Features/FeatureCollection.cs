// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class FeatureCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal FeatureCollection(BasePart owner) { this.owner = owner; }

        public BasePart Owner { get { return owner; } }

        protected override System.Collections.IEnumerable Items { get { return ToArray(); } }

        public MoveObjectBuilder CreateMoveObjectBuilder(Feature moveObject) { return new MoveObjectBuilder(); }

        public DraftBuilder CreateDraftBuilder(Feature draft) { return new DraftBuilder(owner); }

        /// <summary>A builder that edits the datum plane feature given, or makes a new one when it is null.</summary>
        public DatumPlaneBuilder CreateDatumPlaneBuilder(Feature datumPlane) { return new DatumPlaneBuilder(owner, datumPlane); }
    }
}
