/*
 * Loads the holder library data, shows the dialog, and returns the chosen holder only when the
 * user answers Ok, otherwise null.
 */
namespace ValvaNia.CAM
{
    public class HolderLibrary
    {
        public static GalnoZo.CAM.Holder GetHolder()
        {
            HolderLibraryDialog dialog = new HolderLibraryDialog();
            dialog.Data.LoadData();
            NXOpen.Selection.Response res = dialog.Show();
            if (res == NXOpen.Selection.Response.Ok)
            {
                return dialog.Data.CurrentHolder;
            }
            return null;
        }
    }
}
