/*
 * Runs negative-tool creation. It first checks for an open work part and requires application
 * module 16, otherwise it shows the Switch_to_Manufacturing prompt. It then loads
 * CreateNegativeToolData and gives that object to both the dialog and the helper. The dialog is
 * shown again until the helper's MainCreate succeeds or the user cancels. Afterwards the operation
 * navigator is switched to Method view, refreshed, and put back in its earlier view.
 */
using PelvaLio;
using GalnoZo;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;

namespace ValvaNia.CreateCamTools
{
    public class CreateNegativeToolManage
    {
        public static void CreateTools()
        {
            if (!PubTools.CheckWorkPrtExist()) return;//打开零件文件
            // The 16 is only a start value, and AskApplicationModule overwrites it.
            int application = 16;
            UFSession.GetUFSession().UF.AskApplicationModule(out application);
            if (application != 16)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, CreateNegativeToolRes.Switch_to_Manufacturing);
                return;
            }
            CreateNegativeToolDialog myDialog = null;
            try
            {
                CreateNegativeToolData data = new CreateNegativeToolData();
                if (!data.Initdata()) return;

                myDialog = new CreateNegativeToolDialog();
                myDialog.Data = data;

                CreateNegativeToolHelper helper = new CreateNegativeToolHelper(data);
                //刀具创建
                do
                {
                    // Cancel ends the loop. Otherwise MainCreate runs, and a false result shows
                    // the dialog again with the same data.
                    Selection.Response response = myDialog.Show(BlockDialog.DialogMode.Edit);
                    if (response == Selection.Response.Cancel) break;
                } while (!helper.MainCreate());
            }
            catch
            {
            }
            finally
            {
                // The dialog is disposed after a cancel, a success, a caught exception, or the
                // early return when Initdata fails.
                if (myDialog != null) myDialog.Dispose();
            }

            UFSession theUFSession = UFSession.GetUFSession();
            // The refresh runs after a cancel, a success or a caught exception. It does not run
            // when Initdata fails, because that return leaves the method.
            theUFSession.UiOnt.AskView(out UFUiOnt.TreeMode anOntTreeMode);
            theUFSession.UiOnt.SwitchView(UFUiOnt.TreeMode.Method);
            theUFSession.UiOnt.Refresh();
            theUFSession.UiOnt.SwitchView(anOntTreeMode);

        }
    }
}
