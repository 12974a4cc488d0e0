/*
 * Provides two command entry points that each make the displayed part the work part and record its
 * WCS. Each then loops: the user selects a solid (top rib) or a face (side rib), data is built
 * from it and an edit dialog is shown, until the selection comes back empty. A selection that
 * yields no data is asked for again. A dialog exception is shown in an error box without ending
 * the loop. After the loop the recorded WCS is put back; the side command also restores it after
 * every dialog, since CreateBox moves the WCS to the side's frame.
 */
using ValvaNia.ET.RibStrengthenTop;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Windows.Forms;

namespace ValvaNia.ET.RibStrengthenSide
{
    public class RibStrengthenManage
    {
        public static void RibStrengthenTop()
        {
            // Without a work part the command does nothing.
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }
            Part displayPrt = Session.GetSession().Parts.Display;
            Part workPrt = Session.GetSession().Parts.Work;
            // When another part is the work part, the displayed part is made the work part, so the
            // WCS reads and edits below act on it.
            if (displayPrt.Tag != workPrt.Tag)
            {
                PubTools.SetWorkPart(displayPrt);
                workPrt = displayPrt;
            }
            #region 记录带切换过的工作坐标系
            // Recorded here and restored after the loop, because work done through the dialog can
            // leave the WCS moved.
            NXOpen.Point3d temporaryPoint3d = workPrt.WCS.Origin;
            NXOpen.Matrix3x3 temporaryMatrix3X3 = workPrt.WCS.CoordinateSystem.Orientation.Element;
            #endregion

            while (true)
            {
                NXOpen.Tag bodyTag = SelectObjtctTools.SelectSolid(RibStrengthenSideRes.Select_Solid, RibStrengthenSideRes.Select_Solid, SelectObjtctTools.ExcludeNonSelectEnum.Electrode);
                // An empty selection is the only way out of the loop.
                if (bodyTag == NXOpen.Tag.Null)
                {
                    break;
                }
                RibStrengthenSideData Data = RibStrengthenSideData.GetData(bodyTag);
                // No data for the picked solid, so the user is asked to select again.
                if (Data == null)
                {
                    continue;
                }

                RibStrengthenTopDialog theDialog = null;
                try
                {
                    theDialog = new RibStrengthenTopDialog();
                    theDialog.Data = Data;
                    NXOpen.Selection.Response response = theDialog.Show(BlockDialog.DialogMode.Edit);
                    // Every response is handled alike, and the loop then goes on to the next
                    // selection.
                    switch (response)
                    {
                        case NXOpen.Selection.Response.Cancel:
                            break;
                        case NXOpen.Selection.Response.Back:
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are reported with the full exception text, and the loop continues.
                    NXOpen.UI.GetUI().NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                }
                finally
                {
                    // The dialog is disposed whether it closed normally or threw.
                    if (theDialog != null)
                    {
                        theDialog.Dispose();
                        theDialog = null;
                    }
                }
            }
            workPrt.WCS.SetOriginAndMatrix(temporaryPoint3d, temporaryMatrix3X3);
        }
        public static void RibStrengthenSide()
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }
            Part displayPrt = Session.GetSession().Parts.Display;
            Part workPrt = Session.GetSession().Parts.Work;
            if (displayPrt.Tag != workPrt.Tag)
            {
                PubTools.SetWorkPart(displayPrt);
                workPrt = displayPrt;
            }
            #region 记录带切换过的工作坐标系
            NXOpen.Point3d temporaryPoint3d = workPrt.WCS.Origin;
            NXOpen.Matrix3x3 temporaryMatrix3X3 = workPrt.WCS.CoordinateSystem.Orientation.Element;
            #endregion

            while (true)
            {
                // Here a face is picked rather than a solid, and GetSideData builds the side data
                // from it.
                NXOpen.Tag bodyTag = SelectObjtctTools.SelectObject(RibStrengthenSideRes.Select_Face, RibStrengthenSideRes.Select_Face, SelectObjtctTools.SelectTypeEnum.Face);
                if (bodyTag == NXOpen.Tag.Null)
                {
                    break;
                }

                RibStrengthenSideData Data = RibStrengthenSideData.GetSideData(bodyTag);
                if (Data == null)
                {
                    continue;
                }

                RibStrengthenSideDialog theDialog = null;
                try
                {
                    theDialog = new RibStrengthenSideDialog();
                    theDialog.Data = Data;
                    NXOpen.Selection.Response response = theDialog.Show(BlockDialog.DialogMode.Edit);
                    switch (response)
                    {
                        case NXOpen.Selection.Response.Cancel:
                            break;
                        case NXOpen.Selection.Response.Back:
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                }
                finally
                {
                    if (theDialog != null)
                    {
                        theDialog.Dispose();
                        theDialog = null;
                    }
                    #region 恢复工作坐标系
                    // Restored after each dialog, not only at the end, so the next face selection
                    // starts in the original WCS. CreateBox leaves the WCS at the side's frame.
                    workPrt.WCS.SetOriginAndMatrix(temporaryPoint3d, temporaryMatrix3X3);
                    #endregion
                }
            }
            workPrt.WCS.SetOriginAndMatrix(temporaryPoint3d, temporaryMatrix3X3);
        }
    }
}
