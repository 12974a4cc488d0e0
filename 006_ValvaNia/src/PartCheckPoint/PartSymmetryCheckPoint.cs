/*
 * Runs a two-stage interactive workflow that places symmetry check points on an NX part.
 * MainSymmetry passes the displayed part to PartSymmetryManner. That method builds a
 * PartSymmetryCheckPointPart from the configured default template, analyzes it, loads saved
 * points, then shows a first dialog again and again until the symmetry faces pass validation.
 * CreatePartSymmetryCheckPoint then repeats a second dialog until the datum point data passes,
 * saves the points to file and releases the part and tray body. PartSymmetryCheckPointData is the
 * state both dialogs share: it holds the part, tray preview and tolerances, and turns picked
 * points into faces and direction names for manual check points.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValvaNia.PartCheckPoint;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;

namespace ValvaNia.PartCheckPoint
{
    public class PartSymmetryCheckPoint
    {
        /// <summary>
        /// 入口函数
        /// </summary>
        public static void MainSymmetry()
        {
            // With no work part present the command ends here and nothing is built or shown.
            if (!PubTools.CheckWorkPrtExist()) { return; }
            Part part = Session.GetSession().Parts.Display;
            // Runs with an empty stylus name and the manual flag false; the RunResult returned is
            // not used by this entry point.
            PartSymmetryManner(part, string.Empty, false);
        }

        /// <summary>
        /// 零件打点
        /// </summary>
        public static GalnoZo.RunResult PartSymmetryManner(Part part, string probeStylus, bool manual_Check_Point)
        {
            PartSymmetryCheckPointPart checkPart = null;
            PartSymmetryCheckPointData data = null;
            PartSymmetryMannerDialog dialog = null;
            try
            {
                // A missing default template returns code -1 before anything is created, so the
                // finally block has nothing to dispose.
                if (GalnoZo.Config.ConfigData.Config.DefaultPartCheckPointTemplateConfig == null)
                {
                    return new GalnoZo.RunResult(-1, PartCheckPointRes.Please_set_the_part_dotting_configuration);
                }

                checkPart = new PartSymmetryCheckPointPart(part);
                // The part gets the result of Clone rather than the shared default template
                // object, before the template is switched by check type.
                checkPart.PartCheckPointConfig = (GalnoZo.Config.PartCheckPointTemplate)GalnoZo.Config.ConfigData.Config.DefaultPartCheckPointTemplateConfig.Clone();
                // 按照类型刷新下设置
                checkPart.SwitchPartCheckPointTemplate(checkPart.OrderConfig.PartCheckType);
                checkPart.MainProbeStylus = probeStylus;
                // Empty when nothing is selected or the first selected object is not a CAM program
                // group.
                checkPart.ProgramGroupName = GetSelectedProgramGroupName();
                // Analyze runs before saved points are loaded from file, and IsLoadDataFinish is
                // read only after both calls.
                checkPart.Analyze();
                checkPart.OpenCheckPointFromFile();
                if (!checkPart.IsLoadDataFinish)
                {
                    // The journal identifier is joined directly to the first warning, and the
                    // remaining warnings follow on their own lines.
                    string msg = part.JournalIdentifier + string.Join(Environment.NewLine, checkPart.WarningInfos);
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, msg);
                    return new GalnoZo.RunResult(-1, msg);
                }

                // Building the data object also creates the tray preview and stores it back on
                // checkPart.TrayPreview.
                data = new PartSymmetryCheckPointData(checkPart);
                dialog = new PartSymmetryMannerDialog();//创建对话框
                dialog.Data = data;
                // Pressing Ok with data that fails the symmetry check shows the dialog again;
                // CheckSymmetryFaceData has already shown its own prompt by then.
                while (true)
                {
                    //对话框是否点击确认按钮
                    if (dialog.Show(BlockDialog.DialogMode.Create) == Selection.Response.Ok)
                    {
                        if (data.CheckSymmetryFaceData())
                        {
                            break;
                        }
                    }
                    else
                    {
                        // On cancel the part and the tray body are released here, because the cleanup in
                        // CreatePartSymmetryCheckPoint never runs on this path.
                        data.CheckPart.Destroy();
                        // Cancel returns a default RunResult once the part and tray body are
                        // released.
                        data.TrayPreview.DelTrayBodyTag();
                        return new GalnoZo.RunResult();
                    }
                }
            }
            catch (Exception ex)
            {
                //对话框显示错误
                NXOpen.UI.GetUI().NXMessageBox.Show("ElectordeCheckPoint CheckPoint", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                // Returns code -1 with the message and stack trace that were just shown to the
                // user.
                return new GalnoZo.RunResult(-1, ex.Message + ex.StackTrace);
            }
            finally
            {
                // Runs on every exit, including the break, so the first dialog is disposed before
                // the second stage starts.
                dialog?.Dispose();
            }

            // Reached only through the break in the loop, so data has been built and passed its
            // symmetry check.
            return CreatePartSymmetryCheckPoint(data);
        }

        // 选中的程序组名字
        private static string GetSelectedProgramGroupName()
        {
            // Any failure while reading the selection is swallowed and the method returns an empty
            // name.
            try
            {
                int selectedCount = NXOpen.UI.GetUI().SelectionManager.GetNumSelectedObjects();
                if (selectedCount > 0)
                {
                    // Only the first selected object is looked at; any further selections are
                    // ignored.
                    TaggedObject curSelectObj = NXOpen.UI.GetUI().SelectionManager.GetSelectedTaggedObject(0);
                    // 是程序组
                    if (curSelectObj is NXOpen.CAM.NCGroup)
                    {
                        NXOpen.CAM.NCGroup program = (NXOpen.CAM.NCGroup)curSelectObj;
                        return program.Name;
                    }
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// 生成零件打点程序
        /// </summary>
        private static GalnoZo.RunResult CreatePartSymmetryCheckPoint(PartSymmetryCheckPointData data)
        {
            PartSymmetryCheckPointDialog dialog = null;
            try
            {
                // Datum face attributes are saved and workpieces and special-shape marks are set
                // up before the second dialog first opens.
                data.CheckPart.SaveDatumFaceAttribute();
                data.CheckPart.InitSelectWorkpieces();
                data.CheckPart.UISingleCheckPoint();//更新异型标记

                dialog = new PartSymmetryCheckPointDialog();//创建对话框
                dialog.Data = data;
                while (true)
                {
                    //对话框是否点击确认按钮
                    if (dialog.Show(BlockDialog.DialogMode.Create) == Selection.Response.Ok)
                    {
                        // CheckData validates the datum points and copies tolerances and the
                        // upload flag onto the part, so the file is written only after it passes.
                        if (dialog.Data.CheckData())
                        {
                            data.CheckPart.SaveCheckPointToFile();
                            break;
                        }
                    }
                    else
                    {
                        // Cancel skips saving and returns a default RunResult; the finally block
                        // still releases the part and tray body.
                        return new GalnoZo.RunResult();
                    }
                }
            }
            catch (Exception ex)
            {
                //对话框显示错误
                NXOpen.UI.GetUI().NXMessageBox.Show("ElectordeCheckPoint CheckPoint", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return new GalnoZo.RunResult(-1, ex.Message + ex.StackTrace);
            }
            finally
            {
                // Runs on Ok, cancel and exception alike: the dialog is disposed, the part
                // destroyed and the tray body deleted.
                dialog?.Dispose();
                data?.CheckPart.Destroy();
                data?.TrayPreview.DelTrayBodyTag();
            }

            // Success is code 1, with the part's warnings joined by new lines as the message.
            return new GalnoZo.RunResult(1, string.Join(Environment.NewLine, data.CheckPart.WarningInfos));
        }
    }

    /// <summary>
    /// 检查点数据
    /// </summary>
    public class PartSymmetryCheckPointData
    {

        /// <summary>
        /// 初始化数据
        /// </summary>
        public PartSymmetryCheckPointData(PartSymmetryCheckPointPart partSymmetryCheckPart)
        {
            // The tray preview is linked both ways, and tolerances and pin names are read from the
            // part once here. Later edits to ToleranceMax or ToleranceMin reach the part only
            // through UpdateTolerance or CheckData.
            CheckPart = partSymmetryCheckPart;
            TrayPreview = new PartCheckPointTrayPreview(partSymmetryCheckPart);
            CheckPart.TrayPreview = TrayPreview;
            ToleranceMax = CheckPart.UpperTolerance;
            ToleranceMin = CheckPart.LowerTolerance;
            CheckPinNames = CheckPart.AllCheckPinNames;
        }

        /// <summary>
        /// 零件检查类
        /// </summary>
        public PartSymmetryCheckPointPart CheckPart { get; set; }

        /// <summary>
        /// Tray预演
        /// </summary>
        public PartCheckPointTrayPreview TrayPreview { get; set; }


        /// <summary>
        /// 公差范围-最大
        /// </summary>
        public double ToleranceMax { get; set; }

        /// <summary>
        /// 公差范围-最小
        /// </summary>
        public double ToleranceMin { get; set; }

        // 测针列表
        public List<string> CheckPinNames { get; set; }

        /// <summary>
        /// 选择Mpms文件
        /// </summary>
        public bool UpLoad { get; set; } = false;

        /// <summary>
        /// 是否保存PMI打点
        /// </summary>
        public bool IsSavePmiPoint { get; set; }


        /// <summary>
        /// 检查壁对称
        /// </summary>
        public bool CheckSymmetryFaceData()
        {
            // On failure the part's PromptInfoation text is shown and false keeps the first dialog
            // open.
            if (!CheckPart.CheckSymmetryFaceData())
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, CheckPart.PromptInfoation);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 更改测针类型刷新测针信息
        /// </summary>
        public void ChangePin()
        {
            // Refreshes the part's current pin group after the pin type changes in the dialog.
            CheckPart.SetCurPinGroup();
        }

        /// <summary>
        /// 更新公差 
        /// </summary>
        public void UpdateTolerance()
        {
            // Pushes the dialog's tolerance values onto the part.
            CheckPart.UpperTolerance = ToleranceMax;
            CheckPart.LowerTolerance = ToleranceMin;
        }

        /// <summary>
        /// 当前显示的测针
        /// </summary>
        Entity.CheckPinData CurShowCheckPin { get; set; }

        /// <summary>
        /// 显示测针
        /// </summary>
        /// <param name="pointData"></param>
        public void ShowCheckPin(Entity.ViewCheckPoint pointData)
        {
            // A null point or pin returns before HideCheckPin, so any pin already shown stays
            // visible.
            if (pointData == null || pointData.CheckPin == null) { return; }
            HideCheckPin();
            // The retreat distance is cast to decimal for the interference test. Only a pin free
            // of interference is moved, shown and tracked; otherwise the prompt appears and, since
            // the earlier pin was hidden above, no pin is shown.
            if (!CheckPart.CheckInterference(pointData, pointData.CheckPin, (decimal)pointData.RetreatDistance))
            {
                CheckPart.MoveCheckPin(pointData, pointData.CheckPin);
                pointData.CheckPin.Show();
                CurShowCheckPin = pointData.CheckPin;
            }
            else
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, ToolsRes.Current_measurement_point_interference);
            }
        }

        /// <summary>
        /// 隐藏测针
        /// </summary>
        public void HideCheckPin()
        {
            if (CurShowCheckPin != null)
            {
                // Hides the tracked pin and clears the reference, so calling this twice is
                // harmless.
                CurShowCheckPin.Hide();
            }
            CurShowCheckPin = null;
        }

        #region 手动添加检查点



        /// <summary>
        /// 手动添加检查点 检查方向：工件坐标系Z向
        /// </summary>
        /// <param name="point">检测点</param>
        public Entity.ViewCheckPoint ManualAddDatumPlanePoint(NXOpen.Point point)
        {
            // Sets the check-point WCS for the current workpiece with the flag false; the cavity
            // path passes true.
            CheckPart.SetCheckPointWcs(CheckPart.CurWorkpieceData, false);
            // Searches the workpiece's datum plane faces first and falls back to all faces; no
            // face near the point returns null.
            NXOpen.Face face = GetPointFace(point, CheckPart.CurWorkpieceData.DatumPlaneTags);
            if (face == null) { return null; }
            FaceData fd = new FaceData(face.Tag);
            double[] absPoint = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            // The point is converted after SetCheckPointWcs above has run for the current
            // workpiece.
            double[] wcsPoint = CalcTools.GetWCSPoint(absPoint);

            // The Z normal is rounded to 3 decimals: -0.8 gives "-Z", 0.6 gives "Z", and 0.0004
            // rounds to 0, which also gives "Z".
            double normalZ = Math.Round(fd.Direction[2], 3);
            string directionName = normalZ > 0 ? "Z" : (normalZ < 0 ? "-Z" : "Z");
            return CheckPart.AddPointToDatumPlane(wcsPoint, fd, directionName, false);
        }

        /// <summary>
        /// 手动添加基准侧面
        /// </summary>
        public Entity.ViewCheckPoint ManualAddDatumSidePoint(NXOpen.Point point)
        {
            CheckPart.SetCheckPointWcs(CheckPart.CurWorkpieceData, false);
            // Same lookup as the datum plane case, but the datum side faces are tried first.
            NXOpen.Face face = GetPointFace(point, CheckPart.CurWorkpieceData.DatumSideTags);
            if (face == null) { return null; }
            FaceData fd = new FaceData(face.Tag);
            double[] absPoint = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            double[] wcsPoint = CalcTools.GetWCSPoint(absPoint);
            // Oblique face normals give an empty direction name here.
            string faceName = GetDriectionName(wcsPoint, fd);
            return CheckPart.AddPointToDatumFace(wcsPoint, fd, faceName, false);
        }

        /// <summary>
        /// The normal is rounded to 5 decimals. An exact ±Z normal returns "Z" or "-Z". Otherwise a
        /// branch is chosen by the larger of |x| and |y| of the WCS point. Inside either branch a
        /// ±X or ±Y normal maps straight to its axis name, so (0,-1,0) gives "-Y" wherever the
        /// point lies. Only the rounded Z==1 test uses the sign of the point's coordinate.
        /// </summary>
        private string GetDriectionName(double[] wcsp, FaceData faceData)
        {
            double dirZ = Math.Round(faceData.Direction[2], 5);
            double dirX = Math.Round(faceData.Direction[0], 5);
            double dirY = Math.Round(faceData.Direction[1], 5);

            // 法向与Z轴平行时返回Z或-Z
            if (Math.Abs(dirZ) == 1 && dirX == 0 && dirY == 0)
            {
                return dirZ > 0 ? "Z" : "-Z";
            }

            // 以坐标绝对值大的方向取侧面
            if (Math.Abs(wcsp[0]) > Math.Abs(wcsp[1]))
            {
                if (Math.Round(faceData.Direction[2], 5) == 1)
                {
                    if (wcsp[0] > 0)
                    {
                        return "X";
                    }
                    else
                    {
                        return "-X";
                    }
                }
                else if (Math.Round(faceData.Direction[1], 5) == 1)
                {
                    return "Y";
                }
                else if (Math.Round(faceData.Direction[1], 5) == -1)
                {
                    return "-Y";
                }
                else if (Math.Round(faceData.Direction[0], 5) == 1)
                {
                    return "X";
                }
                else if (Math.Round(faceData.Direction[0], 5) == -1)
                {
                    return "-X";
                }
            }
            else
            {
                if (Math.Round(faceData.Direction[2], 5) == 1)
                {
                    if (wcsp[1] > 0)
                    {
                        return "Y";
                    }
                    else
                    {
                        return "-Y";
                    }
                }
                else if (Math.Round(faceData.Direction[1], 5) == 1)
                {
                    return "Y";
                }
                else if (Math.Round(faceData.Direction[1], 5) == -1)
                {
                    return "-Y";
                }
                else if (Math.Round(faceData.Direction[0], 5) == 1)
                {
                    return "X";
                }
                else if (Math.Round(faceData.Direction[0], 5) == -1)
                {
                    return "-X";
                }
            }

            // Returned for any normal not aligned with a single axis, for example (0.7071, 0.7071,
            // 0).
            return "";
        }

        /// <summary>
        /// 寻找点所在的面，优先在指定的面中取最近的面
        /// </summary>
        private NXOpen.Face GetPointFace(NXOpen.Point point, List<NXOpen.Tag> preferredTags = null)
        {
            // A preferred face is accepted only if the nearest one lies within 0.1 of the point.
            // With a preferred face at 0.05 that face is returned; at 0.2 the search falls back to
            // all faces.
            if (preferredTags != null && preferredTags.Count > 0)
            {
                Face nearestFace = null;
                double nearestDistance = double.MaxValue;
                foreach (Tag tag in preferredTags)
                {
                    // Tags that do not resolve to a Face are skipped, so they never win the
                    // distance comparison.
                    Face face = NXObjectManager.Get(tag) as Face;
                    if (face == null) { continue; }
                    double dist = CalcTools.GetDist(face.Tag, point.Tag);
                    if (dist < nearestDistance)
                    {
                        nearestDistance = dist;
                        nearestFace = face;
                    }
                }
                if (nearestFace != null && nearestDistance <= 0.1)
                {
                    return nearestFace;
                }
            }
            // The fallback returns the first face in AllFaces order within 0.01, not necessarily
            // the nearest face.
            foreach (Face face in CheckPart.CurWorkpieceData.AllFaces)
            {
                if (CalcTools.GetDist(face.Tag, point.Tag) <= 0.01)
                {
                    return face;
                }
            }
            return null;
        }

        /// <summary>
        /// 手动创建检查点 选择cavity侧面
        /// </summary>
        public Entity.ViewCheckPoint ManualAddCavityFacePoint(NXOpen.Point point)
        {
            // Cavity points set the WCS with the flag true and search all workpiece faces with no
            // preferred list.
            CheckPart.SetCheckPointWcs(CheckPart.CurWorkpieceData, true);
            NXOpen.Face face = GetPointFace(point);
            if (face == null) { return null; }
            FaceData fd = new FaceData(face.Tag);
            if (fd.FaceType != FaceTypeEnum.BoundedPlane)
            {
                fd.WcsDirection = FaceTool.GetFaceWcsDir(face.Tag);
            }
            double[] absPoint = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            double[] wcsPoint = CalcTools.GetWCSPoint(absPoint);

            // A Direction object is created in the work part from the face at the picked point,
            // and its vector becomes the face's WcsDirection.
            Direction nor_dir = Session.GetSession().Parts.Work.Directions.CreateDirection(face, point, Sense.Forward, SmartObject.UpdateOption.AfterModeling);
            double[] nor_dir_arr = new double[] { nor_dir.Vector.X, nor_dir.Vector.Y, nor_dir.Vector.Z };
            fd.WcsDirection = nor_dir_arr;

            string faceName;
            // A Z component above 0.7 gives "Z"; otherwise the larger horizontal component
            // decides. (0.2,-0.9,0.3) gives "-Y". No "-Z" exists here: (0.1,0,-0.99) gives "X".
            if (nor_dir_arr[2] > 0.7)
            {
                faceName = "Z";
            }
            else
            {
                if (Math.Abs(nor_dir_arr[0]) > Math.Abs(nor_dir_arr[1]))
                {
                    faceName = nor_dir_arr[0] > 0 ? "X" : "-X";
                }
                else
                {
                    faceName = nor_dir_arr[1] > 0 ? "Y" : "-Y";
                }
            }
            return CheckPart.AddPointToCavityFace(wcsPoint, fd, faceName);
        }

        /// <summary>
        /// 删除检查点
        /// </summary>
        /// <param name="viewCheckPoint"></param>
        public void DelPoint(Entity.ViewCheckPoint viewCheckPoint)
        {
            // Passes the point on to the part to remove.
            CheckPart.DelPoint(viewCheckPoint);
        }

        /// <summary>
        /// 判断当前是否是已经存在的基准面
        /// </summary>
        public bool DatumPlaneExist(NXOpen.Tag tag)
        {
            // True only if the tag is among the current workpiece's datum plane faces.
            if (CheckPart.CurWorkpieceData.DatumPlaneTags.Contains(tag))
            {
                return true;
            }
            return false;
        }

        public bool DatumSideExist(NXOpen.Tag tag)
        {
            // True only if the tag is among the current workpiece's datum side faces.
            if (CheckPart.CurWorkpieceData.DatumSideTags.Contains(tag))
            {
                return true;
            }
            return false;
        }

        public bool PointTagExist(NXOpen.Tag tag)
        {
            // Checks the tag against the point tags the part holds.
            return CheckPart.PointTags.Contains(tag);
        }
        #endregion

        /// <summary>
        /// If the datum check fails the prompt is shown, nothing is copied and false keeps the
        /// second dialog open. On success tolerances and the upload flag are written to the part,
        /// and the caller then saves to file.
        /// </summary>
        public bool CheckData()
        {
            if (!CheckPart.CheckDatumPointData())
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, CheckPart.PromptInfoation);
                return false;
            }
            CheckPart.UpperTolerance = this.ToleranceMax;
            CheckPart.LowerTolerance = this.ToleranceMin;
            CheckPart.UpLoad = this.UpLoad;
            return true;
        }
    }

    /// <summary>
    /// Pairs an order name with a layer number, both held as strings.
    /// </summary>
    public class PartCheckDataOrder
    {
        public string OrderName { get; set; }
        public string LayerNumber { get; set; }
        public PartCheckDataOrder(string orderName, string layerNumber)
        {
            OrderName = orderName;
            LayerNumber = layerNumber;
        }
    }

    /// <summary>
    /// 坐标系参照数据
    /// </summary>
    public class CoordinateReferenceData
    {
        /// <summary>
        /// 临时原点的方向
        /// </summary>
        public NXOpen.Matrix3x3 TempOriginM3 { get; set; }

        /// <summary>
        /// 临时原点
        /// </summary>
        public NXOpen.Point3d TempOrigin { get; set; }

        /// <summary>
        /// 原始的坐标系点 临时原点未创建时值为（0，0，0）
        /// </summary>
        public NXOpen.Point3d OriginalCoordinate { get; set; }
    }
}
