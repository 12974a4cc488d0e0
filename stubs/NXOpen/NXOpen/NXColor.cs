// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>A colour of the part's colour table, by its number.</summary>
    public partial class NXColor : TaggedObject
    {
        internal NXColor(int index) { Index = index; }

        public int Index { get; }
    }
}
