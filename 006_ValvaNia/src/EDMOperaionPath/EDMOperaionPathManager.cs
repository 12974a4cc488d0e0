/*
 * Entry point for the EDM path command. It checks that a work part is open and that an accepted
 * application module is active. It then shows the dialog in a loop and hands each confirmed input
 * to EDMOperaionPathHelper. A failed run lists its message and reopens the dialog, so the user can
 * correct the input. The dialog is disposed on every exit path.
 */
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;

namespace ValvaNia.EDMOperaionPath
{
    public class EDMOperaionPathManager
    {
        public EDMOperaionPathManager()
        {
        }

        public static void MainCreate()
        {
            if (Session.GetSession().Parts.Work == null)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, ToolsRes.Please_open_a_file);
                return;
            }

            int _nAppType;
            UFSession.GetUFSession().UF.AskApplicationModule(out _nAppType);
            // Only application module codes 16 and 40 are accepted; any other code shows the
            // prompt to switch module.
            if (_nAppType != 16 && _nAppType != 40)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, EDMOperaionPathRes.Please_switch_to_the_modeling_or_CAM_module);
                return;
            }

            EDMOperaionPathDialog dialog = new EDMOperaionPathDialog();
            try
            {
                // Responses other than Ok, Cancel and Back fall through and show the dialog again.
                while (true)
                {
                    var respone = dialog.Show();
                    if (respone == Selection.Response.Ok)
                    {
                        EDMOperaionPathHelper helper = new EDMOperaionPathHelper(dialog.Data);
                        var result = helper.CreateOperation();
                        // A failed result keeps the loop going, and a success ends it after one
                        // operation.
                        if (result.Result < 0)
                        {
                            PubTools.ShowListingWindow(result.ResultInfo);
                            continue;
                        }
                        break;
                    }
                    else if (respone == Selection.Response.Cancel || respone == Selection.Response.Back)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("EDMOperaionPathManager MainCreate", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                dialog.Dispose();
            }
        }
       
    }
}
