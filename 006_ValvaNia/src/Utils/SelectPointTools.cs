/*
 * Collects 3D points from the user through NX UF UI calls. PickPoint and PointSubfunction each
 * lock UI access, open a point dialog, and return the coordinates on the accepted response, or
 * null otherwise; they show exceptions in an NX message box. SelectPointPreview chains two picks:
 * the first point comes from PickPoint, and the second from a screen-position dialog whose motion
 * callback redraws a temporary line or WCS-aligned rectangle between the first point and the
 * cursor. BoxPoint carries the resulting pair back to the caller.
 */
using NXOpen;
using NXOpen.UF;
using System;

namespace ValvaNia.Utils
{
    public static class SelectPointTools
    {
        #region ++++++++++++++++++ 获取点 ++++++++++++++++++

        /// <summary>
        ///     选择点
        /// </summary>
        public static Double[] PickPoint(string Msn)
        {
            // The prompt shown comes from the ToolsRes.Select_Point resource.
            var theUfs = UFSession.GetUFSession();

            try
            {
                double[] point = new double[3];
                // The lock is taken inside try and released in finally, so it is released on every
                // exit path.
                theUfs.Ui.LockUgAccess(1);
                int resp = theUfs.Ui.PickPoint(ToolsRes.Select_Point, point);
                // Only response code 5 returns the filled array. Any other response, or an
                // exception reported in the message box, falls through to null.
                if (resp == 5)
                    return point;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Error", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                theUfs.Ui.UnlockUgAccess(1);
            }

            return null;
        }


        /// <summary>
        /// Delegates to a new SelectPointClass on each call and returns its result unchanged.
        /// </summary>
        public static Double[] SpecifyScreenPositionPoint(string Msg)
        {
            var _spp = new SelectPointClass();
            return _spp.SpecifyScreenPosition(Msg);
        }

        #endregion

        #region ++++++++++++++++++ 4-选择点子功能 ++++++++++++++++++

        /// <summary>
        ///     指点子功能。
        /// </summary>
        public static Double[] PointSubfunction(string msn)
        {
            var ufs = UFSession.GetUFSession();
            try
            {
                ufs.Ui.LockUgAccess(1);

                var point = new double[3];
                var filterType = new int[2] { 14, 0 };
                // msn is the prompt, filterType is passed as given, and point is filled in place
                // by the call.
                var res = ufs.Ui.PointSubfunction(msn, filterType, 0, point);

                // Same convention as PickPoint: response 5 returns the point, and everything else,
                // including a caught exception, returns null after unlocking.
                if (res == 5)
                {
                    return point;
                }
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("PointSubfunction", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                ufs.Ui.UnlockUgAccess(1);
            }

            return null;
        }
        #endregion

        #region 预览点的显示

        /// <summary>
        ///     预览选择的两个点
        /// </summary>
        public class BoxPoint
        {   
            /// <summary>
            /// The preview maps both points from root (absolute) coordinates into the WCS, so the
            /// points are treated as absolute.
            /// </summary>
            public double[] Point1 { get; set; }
            public double[] Point2 { get; set; }
        }

        /// <summary>
        /// 任意两点预览（线或长方形）
        /// </summary>
        public class SelectPointPreview
        {
            /// <summary>
            /// Fixed first point, set once by PickPointPreview.
            /// </summary>
            double[] pointSelect1;
            /// <summary>
            /// Moves with the cursor through UpdateScreenPos while the second dialog is open, then
            /// is replaced by the point that dialog returns.
            /// </summary>
            double[] pointSelect2;
            /// <summary>
            /// point3 and point4 hold pointSelect1 and pointSelect2 in WCS coordinates.
            /// CalcWcsPoint recomputes them on every motion event.
            /// </summary>
            double[] point3 = new double[3];
            double[] point4 = new double[3];
            NXOpen.UF.UFSession theUFSession;

            /// <summary>
            /// 预览类型选择
            /// </summary>
            public PreviewType PreviewTypeEnum { get; set; } = PreviewType.OnlyLine;
            public SelectPointPreview(PreviewType PreviewType)
            {
                theUFSession = NXOpen.UF.UFSession.GetUFSession();
                PreviewTypeEnum = PreviewType;
            }

            /// <summary>
            /// 根据选择的预览类型 回显 线或者长方形
            /// </summary>
            /// <returns></returns>
            public BoxPoint PickPointPreview()
            {
                BoxPoint previewPoint=new BoxPoint();
                // The first point is taken with the static PickPoint, without any preview.
                pointSelect1 = PickPoint(ToolsRes.First_point);//选择第一个点
                // A cancelled first pick returns null before the second dialog opens.
                if (pointSelect1 == null || pointSelect1.Length == 0) return null;

                // While this call runs, UpdateScreenPos keeps overwriting pointSelect2, so the
                // preview follows the cursor.
                pointSelect2 = updatePoint(ToolsRes.Second_point);//预览到选择第二个点
                // A cancelled second pick also yields null instead of a half-filled BoxPoint.
                if (pointSelect2 == null || pointSelect2.Length == 0) return null;

                previewPoint.Point1 = pointSelect1;
                previewPoint.Point2 = pointSelect2;
                return previewPoint;
            }

            /// <summary>
            ///     选择动态点
            /// </summary>
            /// <param name="message"></param>
            /// <returns></returns>
            private double[] updatePoint(string message)
            {
                // The motion callback is bound to this instance, so it reads and writes the
                // preview fields above.
                var _func = new NXOpen.UF.UFUi.MotionFnT(UpdateScreenPos);
                var _resp = 0;
                Tag _targetView;
                var _targetWorkPoint = new double[3];
                theUFSession.Ui.LockUgAccess(1);
                try
                {
                    // Blocks until the user confirms or cancels, then fills _targetWorkPoint and
                    // _resp.
                    theUFSession.Ui.SpecifyScreenPosition(message, _func, IntPtr.Zero, _targetWorkPoint, out _targetView, out _resp);
                }
                catch (Exception ex)
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show("Error", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                }

                finally
                {
                    theUFSession.Ui.UnlockUgAccess(1);
                }

                // Refreshing after the dialog closes erases the last temporary preview lines.
                theUFSession.Disp.Refresh();

                // Only response 1 returns the point. An exception leaves _resp at 0, so it also
                // returns null.
                if (_resp != 1) { return null; }

                else
                    return _targetWorkPoint;
            }

            private void UpdateScreenPos(double[] screenPoint, ref UFUi.MotionCbData _temp, IntPtr _temp2)
            {
                // The cursor position becomes the current second point before each redraw.
                pointSelect2 = screenPoint;
                UpdateTempDisplayElements();
            }
            private void UpdateTempDisplayElements()
            {
                // If the WCS mapping fails, the frame is skipped and nothing is drawn.
                if (!CalcWcsPoint()) return;
                // Refreshing first erases the lines of the previous frame, so only the current
                // preview stays on screen.
                theUFSession.Disp.Refresh();
                UFObj.DispProps _temp = new UFObj.DispProps();
                switch(PreviewTypeEnum)
                {
                    case PreviewType.OnlyLine:
                        // The line joins the two absolute points directly and needs no WCS
                        // mapping.
                        theUFSession.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.UseActiveMinus, pointSelect1, pointSelect2, ref _temp);
                        break;
                    case PreviewType.Rectangle:

                        // The rectangle is built from the WCS corners and each edge is mapped back
                        // to absolute before drawing. Example: point3=(0,0,0) and point4=(10,5,0)
                        // give the edges (0,0,0)-(0,5,0), (0,0,0)-(10,0,0), (10,0,0)-(10,5,0) and
                        // (0,5,0)-(10,5,0).
                        double[] para1 = { point3[0], point3[1], point3[2] };
                        double[] para2 = { point3[0], point4[1], point4[2] };
                        double[] point1 = new double[3];
                        double[] point2 = new double[3];
                        theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, para1, UFConstants.UF_CSYS_ROOT_COORDS, point1);
                        theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, para2, UFConstants.UF_CSYS_ROOT_COORDS, point2);
                        theUFSession.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.UseActiveMinus, point1, point2, ref _temp);

                        double[] para3 = { point3[0], point3[1], point3[2] };
                        double[] para4 = { point4[0], point3[1], point3[2] };
                        double[] point3ss = new double[3];
                        double[] point4ss = new double[3];
                        theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, para3, UFConstants.UF_CSYS_ROOT_COORDS, point3ss);
                        theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, para4, UFConstants.UF_CSYS_ROOT_COORDS, point4ss);
                        theUFSession.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.UseActiveMinus, point3ss, point4ss, ref _temp);

                        double[] para5 = { point4[0], point3[1], point4[2] };
                        double[] para6 = { point4[0], point4[1], point4[2] };
                        double[] point5 = new double[3];
                        double[] point6 = new double[3];
                        theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, para5, UFConstants.UF_CSYS_ROOT_COORDS, point5);
                        theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, para6, UFConstants.UF_CSYS_ROOT_COORDS, point6);
                        theUFSession.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.UseActiveMinus, point5, point6, ref _temp);

                        double[] para7 = { point3[0], point4[1], point4[2] };
                        double[] para8 = { point4[0], point4[1], point4[2] };
                        double[] point7 = new double[3];
                        double[] point8 = new double[3];
                        theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, para7, UFConstants.UF_CSYS_ROOT_COORDS, point7);
                        theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, para8, UFConstants.UF_CSYS_ROOT_COORDS, point8);
                        theUFSession.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.UseActiveMinus, point7, point8, ref _temp);
                        break;
                }
            }

            /// <summary>
            /// Maps both points from absolute into WCS coordinates in point3 and point4. Any
            /// exception is shown with its full text and returns false, which skips drawing for
            /// that frame.
            /// </summary>
            private bool CalcWcsPoint()
            {
                try
                {
                    theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, pointSelect1, UFConstants.UF_CSYS_ROOT_WCS_COORDS, point3);

                    theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, pointSelect2, UFConstants.UF_CSYS_ROOT_WCS_COORDS, point4);

                }
                catch (Exception ex)
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show("CalcWcsPoint", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                    return false;
                }
                return true;

            }
        }

        /// <summary>
        /// 选择预览类型
        /// </summary>
        public enum PreviewType
        {
            OnlyLine,
            Rectangle
        }

        #endregion
    }


}
