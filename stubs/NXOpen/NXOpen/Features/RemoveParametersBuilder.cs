// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Removes the feature parameters of the objects; the stand-in keeps no parameters, so Commit changes nothing.</summary>
    public partial class RemoveParametersBuilder : Builder
    {
        public SelectNXObjectList Objects { get; } = new SelectNXObjectList();
    }
}
