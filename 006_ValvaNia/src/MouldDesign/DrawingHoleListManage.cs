/*
 * Builds a hole table on a drawing from a face the user picks in the Drafting application. Main
 * checks the work part and application module, takes the face, and resolves the part that owns it.
 * It then collects that part's hole faces into a PartHoleListData and passes it to HoleListSelect.
 * HoleListSelect runs the hole-selection dialog, then SelectView picks a view with one ordinate
 * origin dimension and derives the table origin, and CreateHoleList runs the table dialog and
 * draws it. The WCS, the work part and an undo mark are set up first, then restored or removed at
 * the end.
 */
using PelvaLio;
using ValvaNia.Base;
using ValvaNia.Properties;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Windows.Forms;
using NXOpen.Utilities;

namespace ValvaNia.MouldDesign
{
    public static class DrawingHoleListManage
    {
        //程序从这里开始
        public static void Main()
        {
            NXOpen.Session theSession = NXOpen.Session.GetSession();
            NXOpen.UF.UFSession theUFSession = NXOpen.UF.UFSession.GetUFSession();
            NXOpen.Part displayPart = theSession.Parts.Display;
            NXOpen.Part workPart = theSession.Parts.Work;
            if (workPart == null)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(PartDrawingRes.Hole_List, NXOpen.NXMessageBox.DialogType.Warning,
                    PartDrawingRes.Please_Open_A_File);
                return;
            }
            else if (displayPart != null && displayPart.Tag != workPart.Tag)
                ValvaNia.Utils.PubTools.SetDisPlay(displayPart);
            int currAppModuleType; theUFSession.UF.AskApplicationModule(out currAppModuleType);
            if (currAppModuleType != 1)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(PartDrawingRes.Hole_List, NXOpen.NXMessageBox.DialogType.Warning,
                    PartDrawingRes.Please_Switch_To_Drafting);
                return;
            }
            // The part and its WCS are captured here because ResolveHolePart can switch the work
            // part and GetPieceWcsPoint moves the WCS. The finally block puts both back.
            NXOpen.Part prt = workPart;
            NXOpen.Point3d p0 = prt.WCS.CoordinateSystem.Origin;
            NXOpen.Matrix3x3 m0 = prt.WCS.CoordinateSystem.Orientation.Element;
            theUFSession.Draw.SetDisplayState(1);
            NXOpen.Tag selObjTag = Utils.SelectObjtctTools.SelectObject(PartDrawingRes.Select_Reference_Face,
                PartDrawingRes.Select_Reference_Face, Utils.SelectObjtctTools.SelectTypeEnum.Face);
            if (selObjTag == NXOpen.Tag.Null)
            {
                theUFSession.Draw.SetDisplayState(2);
                return;
            }
            // The mark lets a cancel or an exception roll back everything created after it. It is
            // deleted on every path once the outcome is known.
            NXOpen.Session.UndoMarkId markId1 = theSession.SetUndoMark(NXOpen.Session.MarkVisibility.Invisible, PartDrawingRes.Hole_List);
            try
            {
                // Null here means there was no face, no body or a failed load. The command ends,
                // but the finally block still restores the WCS and the work part.
                Part holePart = ResolveHolePart(selObjTag);
                if (holePart == null)
                    return;
                var data = new PartHoleListData
                {
                    ButtomFace = selObjTag
                };
                // Fills AllHoleFaces, which PartDrawSelectHoleDialog.filter_cb checks every picked
                // face against.
                data.GetAllHoleFace();
                bool isCanceled;
                bool isDrawn = DrawingHoleListManage.HoleListSelect(data, out isCanceled);
                // canceled covers a non-Ok selection dialog, a failed view pick and a closed table
                // dialog, and each of these undoes to the mark. A drawn table keeps its changes
                // under the renamed mark. Errors from the undo itself are ignored.
                if (isCanceled)
                {
                    try { theSession.UndoToMark(markId1, PartDrawingRes.Drawing_Cancelled); } catch (Exception) { }
                }
                else if (isDrawn)
                {
                    theSession.SetUndoMarkName(markId1, PartDrawingRes.Hole_List);
                }
            }
            catch (Exception ex)
            {
                try { theSession.UndoToMark(markId1, PartDrawingRes.Drawing_Cancelled); } catch (Exception) { }
                NXOpen.UI.GetUI().NXMessageBox.Show(PartDrawingRes.Hole_List, NXOpen.NXMessageBox.DialogType.Error,
                    PartDrawingRes.Create_Hole_List + ex);
            }
            finally
            {
                // Each cleanup step runs even if an earlier one fails, because mark deletion
                // swallows its own errors. The original part becomes work and display part again
                // only if ResolveHolePart switched away from it.
                try { theSession.DeleteUndoMark(markId1, null); } catch (Exception) { }
                prt.WCS.SetOriginAndMatrix(p0, m0);
                if (!ReferenceEquals(theSession.Parts.Work, prt))
                {
                    ValvaNia.Utils.PubTools.SetWorkPart(prt);
                    ValvaNia.Utils.PubTools.SetDisPlay(prt);
                }
            }
        }

        /// <summary>
        /// 零件切换后，退出前更新数据时，还是原来的零件
        /// </summary>
        private static Part ResolveHolePart(Tag faceTag)
        {
            Face face = NXOpen.Session.GetSession().GetObjectManager().GetTaggedObject(faceTag) as Face;
            if (face == null)
                return null;

            Body body = face.GetBody();
            Part holePart = body == null ? null : body.OwningPart as Part;
            if (holePart == null)
                return null;

            Session session = NXOpen.Session.GetSession();
            Part originalWorkPart = session.Parts.Work;
            bool isSamePart = originalWorkPart != null
                && (ReferenceEquals(holePart, originalWorkPart)
                    || (!string.IsNullOrWhiteSpace(holePart.FullPath)
                        && string.Equals(holePart.FullPath, originalWorkPart.FullPath, StringComparison.OrdinalIgnoreCase)));
            if (isSamePart)
                return originalWorkPart;

            if (!holePart.IsFullyLoaded)
            {
                try
                {
                    PartLoadStatus loadStatus = holePart.LoadFully();
                    loadStatus?.Dispose();
                }
                catch (Exception ex)
                {
                    // A failed load is reported with its message and stack trace, then returns
                    // null, so the work part is never switched.
                    NXOpen.UI.GetUI().NXMessageBox.Show(PartDrawingRes.Hole_List, NXOpen.NXMessageBox.DialogType.Error,
                        PartDrawingRes.Load_Component_Part_Failed + ex.Message + ex.StackTrace);
                    return null;
                }
            }

            ValvaNia.Utils.PubTools.SetWorkPart(holePart);
            if (originalWorkPart != null
                && originalWorkPart.ComponentAssembly != null
                && originalWorkPart.ComponentAssembly.RootComponent != null)
                ValvaNia.Utils.PubTools.SetDisPlay(originalWorkPart);
            return holePart;
        }

        #region 孔表和孔位方法
        /// <summary>
        /// 孔表选择UI
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal static bool HoleListSelect(PartHoleListData data,out bool canceled)
        {
            NXOpen.UF.UFSession theUFSession = NXOpen.UF.UFSession.GetUFSession();
            canceled = false;
            bool isFromManage = data.EditDataState;
            if (!isFromManage)
            {
                theUFSession.Draw.SetDisplayState(1);
                data.SetFactTranint(true);
            }
            PartDrawSelectHoleDialog dlg = null;
            try
            {
                dlg = new PartDrawSelectHoleDialog
                {
                    Data = data
                };
                var ress = dlg.Show();
                if (ress != NXOpen.Selection.Response.Ok)
                {
                    canceled = !isFromManage;
                    return false;
                }

                if (isFromManage)
                    return false;

                theUFSession.Draw.SetDisplayState(2);
                if (!SelectView(data))
                {
                    canceled = true;
                    return false;
                }
                if (!CreateHoleList(data))
                {
                    canceled = true;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // An exception returns false without setting canceled, so Main neither undoes nor
                // renames the mark.
                NXOpen.UI.GetUI().NXMessageBox.Show(PartDrawingRes.Select_Hole, NXOpen.NXMessageBox.DialogType.Error,
                    PartDrawingRes.Select_Hole + ex);
                return false;
            }
            finally
            {
                // Only the first mode restores the transient flag and display state. The dialog is
                // disposed in both modes.
                if (!isFromManage)
                {
                    data.SetFactTranint(false);
                    theUFSession.Draw.SetDisplayState(2);
                }
                dlg?.Dispose();
            }
        }
        /// <summary>
        /// 选择视图并获得孔位原点数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static bool SelectView(PartHoleListData data)
        {
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            NXOpen.Point3d p0 = workPart.WCS.Origin;
            NXOpen.Matrix3x3 m0 = workPart.WCS.CoordinateSystem.Orientation.Element;
            NXOpen.Drawings.BaseViewBuilder baseViewBuilder1 = null;
            NXOpen.Drawings.ProjectedViewBuilder projectedViewBuilder1 = null;
            NXOpen.Point3d anchPoint = new NXOpen.Point3d(0, 0, 0);
            NXOpen.NXObject placementObject = null;
            NXOpen.View placementView = null;
            NXOpen.Point3d anchPoint3d = new NXOpen.Point3d(0, 0, 0);
            try
            {
                // When OrdinateDim is already set, no view is asked for and the stored BaseV and
                // Box are reused.
                while (data.OrdinateDim == null)
                {
                    NXOpen.Tag selObjTag = Utils.SelectObjtctTools.SelectObject(PartDrawingRes.Select_Main_View,
                        PartDrawingRes.Select_Main_View, Utils.SelectObjtctTools.SelectTypeEnum.View);
                    if (selObjTag == NXOpen.Tag.Null)
                        return false;
                    data.BaseV = NXOpen.Session.GetSession().GetObjectManager().GetTaggedObject(selObjTag) as NXOpen.Drawings.DraftingView;
                    if (data.BaseV == null)
                        continue;
                    anchPoint = GetPieceWcsPoint(data);
                    if (Math.Round(data.Box.WcsWidth, 2) > Math.Round(data.Box.WcsLength, 2))
                        data.IsYComp = true;     //Y方向

                    int dimensionCount = 0;
                    foreach (NXOpen.NXObject item in workPart.Dimensions)
                    {
                        if (!(item is NXOpen.Annotations.OrdinateOriginDimension originDimension))
                            continue;      //如果这个尺寸不是基准尺寸

                        NXOpen.Annotations.Associativity asso = originDimension.GetAssociativity(1);
                        if (asso.ObjectView == null)
                            continue;    //如果没有关联视图

                        if (asso.ObjectView.Tag != data.BaseV.Tag)
                            continue;  //如果关联视图不是选择的这个视图

                        dimensionCount++;
                        data.OrdinateDim = originDimension;

                    }
                    if (dimensionCount > 1)
                    {
                        data.OrdinateDim = null;
                        NXOpen.UI.GetUI().NXMessageBox.Show(PartDrawingRes.Error, NXOpen.NXMessageBox.DialogType.Error, PartDrawingRes.Only_One_Ordinate_Origin);
                        return false;
                    }
                    if (data.OrdinateDim == null)
                    {
                        DialogResult result = MessageBox.Show(PartDrawingRes.View_Has_No_Ordinate_Origin, PartDrawingRes.Hole_List, MessageBoxButtons.YesNo);
                        if (result == DialogResult.No)
                            return false;
                        // BaseV and OrdinateDim are both null again, so the loop asks for a new
                        // view.
                        data.BaseV = null;

                    }
                }

                // A projected view's placement and scale come from its own builder; a base view
                // builder given no base view would describe a new view.
                if (data.BaseV is NXOpen.Drawings.ProjectedView projectedView)
                {
                    projectedViewBuilder1 = workPart.DraftingViews.CreateProjectedViewBuilder(projectedView);
                    projectedViewBuilder1.Placement.Placement.GetValue(ref placementObject, ref placementView, ref anchPoint3d);
                    data.Scale = projectedViewBuilder1.Style.ViewStyleGeneral.Scale.Numerator / projectedViewBuilder1.Style.ViewStyleGeneral.Scale.Denominator;
                }
                else
                {
                    baseViewBuilder1 = workPart.DraftingViews.CreateBaseViewBuilder(data.BaseV as NXOpen.Drawings.BaseView);
                    baseViewBuilder1.Placement.Placement.GetValue(ref placementObject, ref placementView, ref anchPoint3d);
                    data.Scale = baseViewBuilder1.Scale.Numerator / baseViewBuilder1.Scale.Denominator;              //图纸比例
                }

                // Offsets the placement point by the box point plus the view origin, scaled to
                // sheet units. For example, placement X 100, box X 10, view origin X 5 and scale 2
                // give 130.
                anchPoint3d.X += (anchPoint.X + data.BaseV.Origin.X) * data.Scale;
                anchPoint3d.Y += (anchPoint.Y + data.BaseV.Origin.Y) * data.Scale;


                double[] wcsPoint = Utils.CalcTools.GetWCSPoint(new double[] { data.BaseV.AbsoluteOrigin.X, data.BaseV.AbsoluteOrigin.Y, data.BaseV.AbsoluteOrigin.Z });//视图原点转工作坐标
                // The WCS view-origin term cancels out, leaving box X plus the dimension's sheet
                // offset from the anchor, converted back by the scale. For example, box X 50,
                // annotation X 120, anchor X 100 and scale 0.5 give 50 + 20/0.5 = 90. Y follows
                // the same rule.
                wcsPoint[0] = wcsPoint[0] - (wcsPoint[0] - anchPoint.X) + (data.OrdinateDim.AnnotationOrigin.X - anchPoint3d.X) / data.Scale;
                wcsPoint[1] = wcsPoint[1] - (wcsPoint[1] - anchPoint.Y) + (data.OrdinateDim.AnnotationOrigin.Y - anchPoint3d.Y) / data.Scale;

                var absPoint = Utils.CalcTools.GetAbsPoint(wcsPoint);
                data.BaseVP3 = anchPoint3d;
                data.OrdDimAbsP3 = new NXOpen.Point3d(absPoint[0], absPoint[1], absPoint[2]);
                return true;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(PartDrawingRes.Error, NXOpen.NXMessageBox.DialogType.Error,
                    PartDrawingRes.Select_View + ex.Message + ex.StackTrace);
                return false;
            }
            finally
            {
                // Runs whether or not a view was resolved, and undoes the WCS change made by
                // GetPieceWcsPoint.
                baseViewBuilder1?.Destroy();
                projectedViewBuilder1?.Destroy();
                workPart.WCS.SetOriginAndMatrix(p0, m0);
            }
        }

        /// <summary>
        /// 得到零件最大Z结果
        /// </summary>
        private static NXOpen.Point3d GetPieceWcsPoint(PartHoleListData data)
        {
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            //用视图角度矩阵，设置坐标系
            workPart.WCS.SetOriginAndMatrix(new NXOpen.Point3d(0, 0, 0), data.BaseV.Matrix);
            NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();

            //计算
            var faceTag = data.ButtomFace;
            var face = ufs.GetObjectManager().GetTaggedObject(faceTag) as NXOpen.Face;

            // 校验获取的底面是否可用
            if (face == null)
                return new NXOpen.Point3d(0, 0, 0);

            var body1 = face.GetBody();
            // 获取零件的边界盒坐标
            data.Box = new Utils.Data.DetailedBox(body1.Tag, Tag.Null);

            //获取图纸原点工作坐标
            double[] ptAbs = new double[] { data.Box.WcsMinX + (data.Box.WcsLength / 2),
                data.Box.WcsMinY + (data.Box.WcsWidth / 2) ,
                data.Box.WcsMaxZ
            };

            return new NXOpen.Point3d(ptAbs[0], ptAbs[1], ptAbs[2]);
        }
        /// <summary>
        /// 创建孔表
        /// </summary>
        private static bool CreateHoleList(PartHoleListData data)
        {
            data.EditDataState = true;
            PartHoleListDialog dlg = null;
            try
            {
                dlg = new PartHoleListDialog
                {
                    Data = data,
                };

                var ress = dlg.Show();
                if (ress != NXOpen.Selection.Response.Ok)
                    return false;

                dlg.Calc.DrawTable();
                return true;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(PartDrawingRes.Create_Hole_List, NXOpen.NXMessageBox.DialogType.Error,
                    PartDrawingRes.Create_Hole_List + ex);
                return false;
            }
            finally
            {
                dlg?.Dispose();
            }
        }
        #endregion
    }
}
