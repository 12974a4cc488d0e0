/*
 * Entry points for editing the work position of a multi-body electrode. The standalone Main asks
 * the user to pick an electrode solid, sets the WCS from the electrode, hides other layers and
 * collects identical bodies. It then passes on to the overload that shows the dialog. The
 * single-body overload does the same with an empty body list. The dialog is shown in Edit mode,
 * and face attributes are written only after OK.
 */
using ValvaNia.Utils;
using NXOpen;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 多型腔电极工位
    /// </summary>
    public class MultiBodyWorkPosition
    {
        /// <summary>
        /// 独立执行时调用
        /// </summary>
        public static void Main()
        {
            // Recorded before layers are hidden so that ToOrigianlState can bring them back at the
            // end.
            OriginalPartStaus originalPartState = new OriginalPartStaus();
            Tag pseleTag = SelectObjtctTools.SelectSolid(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, SelectObjtctTools.ExcludeNonSelectEnum.NonElectrode);
            // A cancelled selection returns before the part has been changed.
            if (pseleTag == NXOpen.Tag.Null)
            {
                return;
            }
            NXOpen.Body peleBody = NXOpen.Utilities.NXObjectManager.Get(pseleTag) as NXOpen.Body;
            SetWCS(peleBody);
            // Only the chosen electrode's layer stays visible while the dialog is open.
            originalPartState.HideOtherLayer(new int[] { peleBody.Layer });
            // Bodies identical to the chosen one are handed to the dialog together with it.
            List<Body> sames = EditElectrodeEDMDirection.GetIdenticalBody(peleBody);
            Main(peleBody, sames);
            // The three-argument overload catches errors from the dialog, so this line is also
            // reached after such an error.
            originalPartState.ToOrigianlState();
        }

        public static void Main(Body electrodeBody)
        {
            OriginalPartStaus originalPartState = new OriginalPartStaus();
            originalPartState.HideOtherLayer(new int[] { electrodeBody.Layer });
            // No identical bodies are looked up on this path, so the dialog works on the given
            // body alone.
            Main(electrodeBody, new List<Body>());
            originalPartState.ToOrigianlState();
        }
        public static void Main(Body electrodeBody, List<Body> multiBodyElectrodeBodys)
        {
            // The extra bodies are attached before the dialog receives the data.
            var data = new MultiBodyWorkPositionData(electrodeBody);
            data.MultiBodyElectrodeBodys = multiBodyElectrodeBodys;
            var frm = new MultiBodyWorkpiecePosDialog();
            try
            {
                frm.Data = data;
                // 显示
                if (frm.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit) == NXOpen.Selection.Response.Ok)
                {
                    //标记悬空面
                    data.SetFaceAttribute();
                }
            }
            catch (System.Exception e)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("EditElectrodeEDMDirection", NXOpen.NXMessageBox.DialogType.Error, e.Message);
            }
            finally
            {
                // Disposed in finally, so the dialog is released after OK, cancel or a caught
                // error.
                frm.Dispose();
            }
        }


        /// <summary>
        /// 设置坐标轴,电极方向与电极Z轴
        /// </summary>
        private static void SetWCS(Body electrodeBody)
        {
            // Keeps the current WCS origin and replaces only the orientation: the matrix from
            // GetElectrodeBackM3x3 is turned 180 degrees about Y, which reverses the electrode
            // direction.
            Part workPart = Session.GetSession().Parts.Work;
            Point3d originalOrigin = workPart.WCS.Origin;
            Matrix3x3 eleZDir = workPart.WCS.CoordinateSystem.Orientation.Element;
            CalcTools.GetElectrodeBackM3x3(electrodeBody.Tag, out eleZDir);

            // 电极反向
            eleZDir = CalcTools.GetYAxisRotate180(eleZDir);
            workPart.WCS.SetOriginAndMatrix(originalOrigin, eleZDir);
        }
    }
}
