// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>An unparameterised body feature.</summary>
    public partial class Brep : BodyFeature
    {
    }
}
