/*
 * Lets the user edit the discharge area of an electrode body through a dialog. The entry points
 * differ in how the body and its identical bodies are found and in how the part display is
 * handled. The parameterless entry prompts for a solid and points the WCS at the electrode's back
 * orientation, flipped 180 degrees about Y. It then calls HideOtherLayer for the body's layer,
 * collects the identical bodies and restores the part afterwards. Every overload ends in the
 * four-argument one. That overload shows the dialog and writes face attributes on OK. When an
 * attribute object was passed and the area changed, it also copies the new area back into that
 * object.
 */
namespace ValvaNia.ElectrodeBase
{
    using System;
    using System.Collections.Generic;
    using NXOpen;
    using NXOpen.Features;
    using DormeTia;
    using ValvaNia.Utils;

    public class MultiBodyWorkPosition
    {

        //入口
        public static void Main()
        {
            OriginalPartStaus OriginalState = new OriginalPartStaus();

            //电极目标体参数获取
            Tag bodyTag = SelectObjtctTools.SelectSolid(ToolsRes.Please_select_electrodes,
                ToolsRes.Please_select_electrodes, SelectObjtctTools.ExcludeNonSelectEnum.NonElectrode);
            if (bodyTag == Tag.Null)
            {
                //nothing to do
                return;
            }

            Body objBody = NXOpen.UF.UFSession.GetUFSession().GetObjectManager().GetTaggedObject(bodyTag) as Body;
            SetWcsToElectrode(objBody);
            OriginalState.HideOtherLayer(new int[] { objBody.Layer });

            List<Body> elecBodys = EditElectrodeEDMDirection.GetIdenticalBody(objBody);
            Main(objBody, elecBodys);
            // Restoring runs after the inner call returns; exceptions raised inside the dialog's
            // try are caught and shown there, so they still lead here.
            OriginalState.ToOrigianlState();
        }

        /// <summary>
        /// 在电极装配中修改指定电极放电区位置<br/>
        /// 非放电区在放电区直接映射<br/>
        /// 当前工作坐标系作为识别电极的顶部方向（Output（-Zt））
        /// </summary>
        /// <param name="electrodeBody"></param>
        public static void Main(Body electrodeBody)
        {
            OriginalPartStaus originalPart = new OriginalPartStaus();
            originalPart.HideOtherLayer(new int[] { electrodeBody.Layer });

            // An empty list is passed, so no identical bodies take part in this edit.
            Main(electrodeBody, new List<Body>());

            originalPart.ToOrigianlState();
        }

        public static void Main(Body electrodeBody, List<Body> multiBodyElectrodeBodys)
        {
            Main(electrodeBody, multiBodyElectrodeBodys, null);
        }

        public static void Main(Body electrodeBody, List<Body> multiBodyElectrodeBodys, MultiBodyElectrodeAttribute multiAttribute)
        { 
            // When multiAttribute is null, the data receives null as its starting discharge area,
            // and nothing is written back later.
            MultiBodyWorkPositionData data = new MultiBodyWorkPositionData(electrodeBody, multiAttribute?.Processing_Area_Multi);
            data.MultiBodyElectrodeBodys = multiBodyElectrodeBodys;

            MultiBodyWorkpiecePosDialog dialog = new MultiBodyWorkpiecePosDialog();
            try
            {
                dialog.Data = data;
                // Edit mode is used; face attributes are written only when the dialog returns OK.
                if (dialog.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit) == NXOpen.Selection.Response.Ok)
                {
                    data.SetFaceAttribute();

                    //多电极设置放电区时，回写放电区
                    if (multiAttribute != null && data.IsDischargeAreaChanged)
                    {
                        multiAttribute.Processing_Area_Multi = data.DischargeArea;
                    }
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("EditElectrodeEDMDirection", NXOpen.NXMessageBox.DialogType.Error,
                    ex.Message + ex.StackTrace);
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// 多电极阵列电极装配设置工作坐标系位置到反转180的位置
        /// 因为加工坐标系是反转180的，所以电极装配设置坐标系是反转180的
        /// </summary>
        /// <param name="electrodeBody"></param>
        private static void SetWcsToElectrode(Body electrodeBody)
        {
            Part workPart = Session.GetSession().Parts.Work;

            Point3d origenPoint = workPart.WCS.Origin;
            Matrix3x3 m3x3 = workPart.WCS.CoordinateSystem.Orientation.Element;
            // The orientation read from the WCS above is replaced by the electrode's back
            // orientation through the out parameter; only the WCS origin is kept.
            CalcTools.GetElectrodeBackM3x3(electrodeBody.Tag, out m3x3);
            m3x3 = CalcTools.GetYAxisRotate180(m3x3);

            workPart.WCS.SetOriginAndMatrix(origenPoint, m3x3);
        }
    }
}
