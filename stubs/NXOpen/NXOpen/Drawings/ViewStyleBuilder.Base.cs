// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class ViewStyleBuilder
    {
        public ViewStyleBaseBuilder ViewStyleBase { get; } = new ViewStyleBaseBuilder();

        public ViewStyleOrientationBuilder ViewStyleOrientation { get; } = new ViewStyleOrientationBuilder();

        public ViewStyleGeneralSettingsBuilder ViewStyleGeneral { get; } = new ViewStyleGeneralSettingsBuilder();
    }
}
