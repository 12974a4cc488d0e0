// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>The part a new base view shows.</summary>
    public partial class ViewStyleBaseBuilder : TaggedObject
    {
        public Part Part { get; set; }

        public string PartName { get; set; }
    }
}
