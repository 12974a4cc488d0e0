// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Every object of the host: gets a tag that NXObjectManager.Get finds.</summary>
    public partial class TaggedObject
    {
        public TaggedObject()
        {
            Tag = NXOpen.Utilities.NXObjectManager.Register(this);
        }

        public Tag Tag { get; }

        public override string ToString()
        {
            return GetType().Name + " " + (uint)Tag;
        }
    }
}
