// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>The host's parameter editing dialogs for CAM objects.</summary>
    public partial class UFUiParam
    {
        /// <summary>Opens the object's parameter dialog; the stand-in closes it with OK (3) at once.</summary>
        public void EditObject(Tag obj, out int response) { response = UFConstants.UF_UI_OK; }
    }
}
