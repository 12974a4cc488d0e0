// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class SelectBody : TaggedObject
    {
        public Body Value { get; set; }
    }
}
