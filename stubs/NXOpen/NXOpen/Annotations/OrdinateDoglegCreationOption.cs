// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public enum OrdinateDoglegCreationOption { No, Yes, UserDefinedLocation, Up, Down, CreateMinTravel }
}
