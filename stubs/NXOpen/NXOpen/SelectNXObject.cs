// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>A builder's single selected object.</summary>
    public partial class SelectNXObject : TaggedObject
    {
        public TaggedObject Value { get; set; }
    }
}
