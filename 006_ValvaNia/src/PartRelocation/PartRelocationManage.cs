/*
 * Starts the part relocation flow. The user picks solid bodies, and their boxes and the current
 * WCS are captured in a PartRelocationData. The dialog is then shown with that data and a helper
 * built on it. The relocation move runs only when the dialog returns Ok. A static field holds the
 * open dialog, so a second call returns at once while one is active, and finally clears that field
 * on every exit path.
 */
using NXOpen;
using NXOpen.UF;
using System.Collections.Generic;
using ValvaNia.Utils;
using System.Linq;
using ValvaNia.Utils.Data;

namespace ValvaNia.PartRelocation
{
    public class PartRelocationManage
    {

        /// <summary>
        /// This is non-null from just before body selection until the finally block, and IsShowDia
        /// reports exactly that.
        /// </summary>
        private static PartRelocationDialog RelocationDialog;
        /// <summary>
        /// 外部调用，判读当前是否展示了窗体
        /// </summary>
        /// <returns></returns>
        public static bool IsShowDia() => RelocationDialog != null;

        public static void PartRelocation()
        {
            if (RelocationDialog != null)
            {
                return;
            }
            if (Session.GetSession().Parts.Work == null)
            {
                return;
            }
            // The field is assigned before GetData, so the guard and IsShowDia treat the flow as
            // active during body selection too.
            RelocationDialog = new PartRelocationDialog();
            try
            {
                PartRelocationData data = GetData();
                if (data == null)
                {
                    // Cancelling the body selection ends up here, and the finally block still
                    // disposes the dialog and clears the field.
                    return;
                }
                // The dialog and the helper share one data instance, so choices made in the dialog
                // are seen by MoveRelocation.
                PartRelocationHelper relocationHelper = new PartRelocationHelper(data);
                RelocationDialog.Data = data;
                RelocationDialog.RelocationHel = relocationHelper;
                if (RelocationDialog.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit) == Selection.Response.Ok)
                {
                    relocationHelper.MoveRelocation();

                }

            }
            catch (System.Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ValvaNia.partrelocation.PartRelocationRes.Error, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            finally
            {
                RelocationDialog.Dispose();
                RelocationDialog = null;
            }
        }

        private static PartRelocationData GetData()
        {

            PartRelocationData data = new PartRelocationData();

            Tag[] objs = SelectObjtctTools.SelectObjects(ValvaNia.partrelocation.PartRelocationRes.Select_Solid, ValvaNia.partrelocation.PartRelocationRes.Select, SelectObjtctTools.SelectTypeEnum.Body);
            // If nothing is selected, the method returns null and no dialog is shown.
            if (objs == null || objs.Length < 1)
            {
                return null;
            }
            data.BodyTags.AddRange(objs);
            ResetRelocationData(data);
            return data;

        }
        /// <summary>
        /// 重新通过当前WCS扩充数据
        /// </summary>
        /// <param name="d"></param>
        public static void ResetRelocationData(PartRelocationData d)
        {
            // Each body box is computed against the current WCS and then merged into Allbox.
            var wcsTag = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;
            List<DetailedBox> boxes = new List<DetailedBox>();
            foreach (var item in d.BodyTags)
            {
                boxes.Add(new DetailedBox(item, wcsTag));
            }
            d.Allbox = ValvaNia.Utils.CalcTools.MergerDetailedBox(boxes.ToArray());
            // A body box chosen earlier is rebuilt against the current WCS; otherwise the box
            // falls back to the merged box.
            if (d.box != null && d.box.Tag != Tag.Null)
            {
                d.box = new DetailedBox(d.box.Tag, wcsTag);
            }
            else
            {
                d.box = d.Allbox;
            }
            // m3 and m3x3 both take the current orientation, the dialog flips m3x3, and
            // SelectMainBody restores the WCS from m3.
            d.m3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            d.m3x3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            d.p3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin;
        }
    }
}
