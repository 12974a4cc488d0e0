/*
 * Runs an interactive conversion of another electrode's attributes. It first records the part
 * state and asks for an attribute type in a small dialog. Any answer other than OK ends the run.
 * Next it prompts for bodies and shows the main block dialog again and again until a conversion
 * succeeds or the dialog is closed by other than OK. Errors are reported in a message box. The
 * finally block always closes the progress display, disposes the dialog and restores the recorded
 * part state.
 */
using GalnoZo;
using ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using System;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// FromOtherElectrode
    /// </summary>
    public class FromOtherElectrode
    {
        public static void Main()
        {
            // Captured before anything else so that the finally block can restore the part
            // whichever way the method exits, including the early return on cancel.
            OriginalPartStaus originalPartState = new OriginalPartStaus();
            // Created outside the try so the finally block can dispose it.
            OtherElectrodeAttributeToLanrelorDialog blockDialog = new OtherElectrodeAttributeToLanrelorDialog();
            try
            {
                OtherElectrodeAttributeToLanrelorData data = new OtherElectrodeAttributeToLanrelorData();
                data.OriginalPartState = originalPartState;
                blockDialog.Data = data;
                OtherElectrodeAttributeTypeDialog otherElectrodeAttributeTypeDialog = new OtherElectrodeAttributeTypeDialog();
                // Only an OK response carries the chosen type into data; any other response
                // returns at once, though finally still runs.
                if (otherElectrodeAttributeTypeDialog.Show(BlockDialog.DialogMode.Create) == NXOpen.Selection.Response.Ok)
                {
                    data.OtherAttributeTypeToLanrelor = otherElectrodeAttributeTypeDialog.OtherAttributeTypeToLanrelor;
                }
                else
                {
                    return;
                }

                // The analysis data gets the same type, so both objects agree before any
                // conversion is tried.
                data.AnalysisElectrodeDataInitrial.OtherAttributeTypeToLanrelor = otherElectrodeAttributeTypeDialog.OtherAttributeTypeToLanrelor;
                // 弹出框提示选则实体
                data.AddSelectBody();
                // 运行
                while (true)
                {
                    // Loop rules: OK with type Other shows a prompt and re-shows the dialog; OK
                    // with a failed conversion re-shows it; any other response ends the loop.
                    NXOpen.Selection.Response dialogResult = blockDialog.Show(BlockDialog.DialogMode.Create);
                    if (dialogResult == NXOpen.Selection.Response.Ok)
                    {
                        if (data.OtherAttributeTypeToLanrelor == OtherAttributeTypeToLanrelorEnum.Other)
                        {
                            UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, OtherElectrodeAttributeToLanrelorRes.Please_select_the_attribute_type);
                            continue;
                        }
                        else
                        {
                            // A false result keeps the dialog up for another attempt instead of
                            // ending the command.
                            if (data.ToConvert())
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (System.Exception es)
            {
                // The exception is shown and not rethrown, so the command ends quietly after
                // cleanup.
                UI.GetUI().NXMessageBox.Show("From other electrode", NXMessageBox.DialogType.Error, es.Message);
            }
            finally
            {
                ValvaNia.PublicForm.ProgressManager.Close();
                blockDialog?.Dispose();
                originalPartState?.ToOrigianlState();
            }
        }
    }
}
