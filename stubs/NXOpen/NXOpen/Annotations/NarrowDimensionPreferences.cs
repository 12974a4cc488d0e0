// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public partial class NarrowDimensionPreferences : TaggedObject
    {
        public NarrowDisplayOption DimensionDisplayOption { get; set; }

        internal NarrowDimensionPreferences Clone() { return (NarrowDimensionPreferences)MemberwiseClone(); }

        public void Dispose() { }
    }
}
