/*
 * Runs the conversion of another electrode's attributes inside NX. A type dialog comes first and
 * offers two paths. If it returns a conversion config, that config is applied at once. Otherwise
 * it returns an attribute type, which is copied onto the shared data object that the main
 * conversion dialog edits. The main dialog is shown again until the conversion succeeds or the
 * user cancels, and any exception is shown in an NX message box. On every path through the try,
 * the finally block closes the progress display, disposes the dialog and restores the part state
 * captured at the start.
 */
namespace ValvaNia.ElectrodeBase
{
    using System;
    using ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor;
    using GalnoZo;
    using NXOpen;
    using ValvaNia.PublicForm;
    using ValvaNia.Utils;

    public class FromOtherElectrode
    {
        public static void Main()
        {
            // Captured before any dialog opens so that the finally block has a state to go back
            // to, including after the early returns below.
            OriginalPartStaus originalPartStaus = new OriginalPartStaus();
            OtherElectrodeAttributeToLanrelorDialog dialog = new OtherElectrodeAttributeToLanrelorDialog();
            try
            {
                // The same data instance is given to the dialog and read by the loop, so the type
                // checked after each OK is whatever the dialog left on it.
                var data = new OtherElectrodeAttributeToLanrelorData();
                data.OriginalPartState = originalPartStaus;
                dialog.Data = data;

                OtherElectrodeAttributeTypeDialog dialogs = new OtherElectrodeAttributeTypeDialog();
                if (dialogs.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Create) == NXOpen.Selection.Response.Ok)
                {
                    //当用户选择配置转换，则忽视其他任何操作，直接执行配置转换
                    if(dialogs.SelectedAttributeConvertConfig != null)
                    {
                        ElectrodeCustomAttributeConvert.Convert(dialogs.SelectedAttributeConvertConfig);
                        // Returning here still runs the finally block, so the part state is
                        // restored after a config conversion as well.
                        return;
                    }
                    else
                    {
                        data.OtherAttributeTypeToLanrelor = dialogs.OtherAttributeTypeToLanrelor;
                    }
                }
                else return;
                // Reached only when the type dialog returned OK without a config; the chosen type
                // is also copied into the analysis initialisation object before AddSelectBody
                // runs.
                data.AnalysisElectrodeDataInitrial.OtherAttributeTypeToLanrelor = dialogs.OtherAttributeTypeToLanrelor;
                data.AddSelectBody();

                // Reopens the conversion dialog until ToConvert succeeds or the user cancels.
                // Leaving the type at None, or a failed conversion, keeps the loop going.
                while (true)
                {
                    if (dialog.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Create) == NXOpen.Selection.Response.Ok)
                    {
                        if (data.OtherAttributeTypeToLanrelor == OtherAttributeTypeToLanrelorEnum.None)
                        {
                            NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, OtherElectrodeAttributeToLanrelorRes.Please_select_the_attribute_type);
                        }
                        else if (data.ToConvert())
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message joins the exception text and its stack trace; the finally block
                // still runs afterwards.
                NXOpen.UI.GetUI().NXMessageBox.Show("From other electrode", NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            finally
            {
                ProgressManager.Close();
                dialog?.Dispose();
                originalPartStaus?.ToOrigianlState();
            }
        }
    }
}
