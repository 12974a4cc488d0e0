/*
 * Entry points for the two commands. Each checks that a work part exists, opens ReplaceFlatDialog
 * with fresh ReplaceFlatData set to its mode, shows it in create mode and disposes it afterwards.
 */
using NXOpen;
using NXOpen.BlockStyler;
using System;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 替换平面的入口类
    /// </summary>
    public class ReplaceFlatManage
    {
        /// <summary>
        /// 替换平面
        /// </summary>
        public static void ReplaceFlat()
        {
            if (!Utils.PubTools.CheckWorkPrtExist())
            {
                return;
            }

            ReplaceFlatDialog dialog = null;

            try
            {
                dialog = new ReplaceFlatDialog();
                // Data is assigned before Show because dialogShown_cb builds the helper from it.
                dialog.Data = new ReplaceFlatData
                {
                    EnumReplaceType = ReplaceFlatData.ReplaceType.ReplaceFlat
                };
                var response = dialog.Show(BlockDialog.DialogMode.Create);
                if (response == Selection.Response.Ok)
                {
                }
            }
            catch (Exception ex)
            {
                // Errors are shown with the exception message only, and the finally block still
                // disposes the dialog.
                UI.GetUI().NXMessageBox.Show(ReplaceFlatRes.error, NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                if (dialog != null)
                {
                    // Dispose runs whether Show returned normally or threw.
                    dialog.Dispose();
                    dialog = null;
                }
            }
        }

        /// <summary>
        /// 避让
        /// </summary>
        public static void AvoidingBottomHole()
        {
            if (!Utils.PubTools.CheckWorkPrtExist())
            {
                return;
            }

            ReplaceFlatDialog dialog = null;
            try
            {
                dialog = new ReplaceFlatDialog();
                // Same flow as ReplaceFlat; only the replace type differs, and that type also
                // makes the dialog show the depth field.
                dialog.Data = new ReplaceFlatData
                {
                    EnumReplaceType = ReplaceFlatData.ReplaceType.AvoidingBottomHole
                };
                var response = dialog.Show(BlockDialog.DialogMode.Create);
                if (response == Selection.Response.Ok)
                {
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ReplaceFlatRes.error, NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                if (dialog != null)
                {
                    // As above, the dialog is disposed on both the normal path and the error path.
                    dialog.Dispose();
                    dialog = null;
                }
            }
        }
    }
}
