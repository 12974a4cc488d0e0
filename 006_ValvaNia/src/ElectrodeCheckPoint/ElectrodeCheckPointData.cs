/*
 * Wraps an ElectordeCheckPointPart for the check-point editing UI. The constructor takes pin
 * names, config, craft type and tolerances from the part, and UpdateTolerance and UpdateCraftType
 * write edited values back. Each ManualAdd method matches a picked NX Point to a part face within
 * 0.01, builds FaceData and either a face direction or WCS coordinates with an axis label, then
 * lets the part create the ViewCheckPoint. ShowCheckPin and HideCheckPin use curCheckPin to keep
 * at most one check pin visible through this class. CheckData asks for the final confirmations and
 * validates the data before points are added and the upload flag is passed on.
 */
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeCheckPoint
{
    public class ElectrodeCheckPointData
    {
        public ElectordeCheckPointPart CheckPart { get; set; }

        public double ToleranceMax { get; set; }

        public double ToleranceMin { get; set; }

        public CheckPointCraftTypeEnum CheckCraftType { get; set; } = default(CheckPointCraftTypeEnum);

        /// <summary>
        /// 是否保存PMI点
        /// </summary>
        public bool IsSavePmiPoint { get; set; } = false;

        /// <summary>
        /// 公共配置
        /// </summary>
        public GalnoZo.Config.ElectrodeCheckPointTemplate CheckPointConfig { get; set; }

        /// <summary>
        /// Reaches the part only inside CheckData, after every check has passed.
        /// </summary>
        public bool UpLoad { get; set; } = false;

        public List<string> CheckPinNames { get; set; }

        /// <summary>
        /// 当前显示的量测块
        /// </summary>
        private CheckPinData curCheckPin { get; set; }

        /// <summary>
        /// The tolerances and craft type are read once here; later edits to these properties affect
        /// the part only when UpdateTolerance or UpdateCraftType is called.
        /// </summary>
        public ElectrodeCheckPointData(ElectordeCheckPointPart checkPart)
        {
            CheckPart = checkPart;
            CheckPinNames = CheckPart.AllCheckPinNames;
            CheckPointConfig = CheckPart.CheckPointConfig;
            CheckCraftType = CheckPart.CheckCraftType;
            ToleranceMax = CheckPart.UpperTolerance;
            ToleranceMin = CheckPart.LowerTolerance;
        }

        public void ShowCheckPin(ViewCheckPoint pointData)
        {
            // A null point or pin is ignored, and whatever pin is already shown stays visible.
            if (pointData == null || pointData.CheckPin == null)
                return;

            // The previous pin is hidden before the interference test, so when interference is
            // found no pin is left shown and curCheckPin is null.
            HideCheckPin();
            // RetreatDistance is converted to decimal for the part's interference check.
            bool result = CheckPart.CheckInterference(pointData, pointData.CheckPin, (decimal)pointData.RetreatDistance);
            if (result)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning,
                  ToolsRes.Current_measurement_point_interference);
                return;
            }
            // The pin is moved and shown only after it passes the interference check.
            CheckPart.MoveCheckPin(pointData, pointData.CheckPin);
            pointData.CheckPin.Show();
            curCheckPin = pointData.CheckPin;
        }

        /// <summary>
        /// 隐藏当前显示的量测块
        /// </summary>
        public void HideCheckPin()
        {
            if (curCheckPin != null)
                curCheckPin.Hide();

            curCheckPin = null;
        }

        /// <summary>
        /// 切换量测块
        /// </summary>
        public void ChangePin()
        {
            CheckPart.SetCurPinGroup();
        }

        public void UpdateTolerance()
        {
            // The same pair is written to the electrode attributes, to the part's own tolerance
            // fields and to every existing shape-face and reverse-side point, so all share one
            // range; points added after this call are not updated here.
            CheckPart.EleAttribute.Tolerance_Maximum = ToleranceMax;
            CheckPart.EleAttribute.Tolerance_Minimum = ToleranceMin;

            CheckPart.UpperTolerance = ToleranceMax;
            CheckPart.LowerTolerance = ToleranceMin;

            foreach (ViewCheckPoint point in CheckPart.ElectrodeShapePoints)
            {
                point.ToleranceMax = ToleranceMax;
                point.ToleranceMin = ToleranceMin;
            }

            foreach (ViewCheckPoint point in CheckPart.ElectrodeReverseSideCheckPoints)
            {

                point.ToleranceMax = ToleranceMax;
                point.ToleranceMin = ToleranceMin;
            }
        }

        public void UpdateCraftType()
        {
            // Only the craft type is written back; the tolerances need UpdateTolerance.
            CheckPart.CheckCraftType = CheckCraftType;
        }

        public ViewCheckPoint ManualAddShapeFacePoint(Point point)
        {
            /* 根据Point获取 Face */
            NXOpen.Face face = this.FindFaceByPoint(point);

            // No part face lies within 0.01 of the picked point, so callers get null and must
            // handle it.
            if (face == null)
            {
                return null;
            }

            /* 获取Point的XYZ坐标 */
            FaceData curShapeFace = new FaceData(face.Tag);
            double[] pickedPoint = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            // Shape-face points keep the raw picked coordinates and take their direction from the
            // face normal at that point, whereas the datum methods below convert the point to WCS
            // and derive an axis label.
            Direction direction = CheckPart.GetVector(face.Tag, point);
            return CheckPart.ManualAddShapeFacePoint(pickedPoint, curShapeFace, direction);
        }

        public ViewCheckPoint ManualAddShapeReverseSideFacePoint(Point point)
        {
            /* 根据Point获取 Face */
            NXOpen.Face face = this.FindFaceByPoint(point);

            if (face == null)
            {
                return null;
            }
            
            /* 获取Point的XYZ坐标 */
            FaceData curShapeFace = new FaceData(face.Tag);
            double[] pickedPoint = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            Direction direction = CheckPart.GetVector(face.Tag, point);
            // Same steps as ManualAddShapeFacePoint; only the part method that stores the point
            // differs.
            return CheckPart.ManualAddShapeReverseSideFacePoint(pickedPoint, curShapeFace, direction);
        }

        public ViewCheckPoint ManualAddDatumPlanePoint(Point point)
        {
            /* 根据Point获取 Face */
            NXOpen.Face face = this.FindFaceByPoint(point);

            if (face == null)
            {
                return null;
            }

            /* 获取Point的XYZ坐标 */
            FaceData curShapeFace = new FaceData(face.Tag);
            /* 按电极零件的WCS获取坐标 */
            double[] pickedPoint = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            // The axis is chosen from these WCS coordinates, so the result depends on the current
            // WCS.
            double[] electrodePoint = CalcTools.GetWCSPoint(pickedPoint);
            string axis = this.GetPointAxis(electrodePoint, curShapeFace);
            // Datum-plane points go to AddPointToDatumPlane, and datum-side points below go to
            // AddPointToDatumFace with the same arguments.
            return CheckPart.AddPointToDatumPlane(electrodePoint, curShapeFace, axis);
        }

        public ViewCheckPoint ManualAddDatumSidePoint(Point point)
        {
            /* 根据Point获取 Face */
            NXOpen.Face face = this.FindFaceByPoint(point);

            if (face == null)
            {
                return null;
            }
            
            /* 获取Point的XYZ坐标 */
            FaceData curShapeFace = new FaceData(face.Tag);
            /* 按电极零件的WCS获取坐标 */
            double[] pickedPoint = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            double[] electrodePoint = CalcTools.GetWCSPoint(pickedPoint);
            string axis = this.GetPointAxis(electrodePoint, curShapeFace);
            return CheckPart.AddPointToDatumFace(electrodePoint, curShapeFace, axis);
        }

        public ViewCheckPoint ManualAddDatumPlaneEDMZPoint(Point point)
        {
            /* 根据Point获取 Face */
            NXOpen.Face face = this.FindFaceByPoint(point);

            if (face == null)
            {
                return null;
            }
            
            /* 获取Point的XYZ坐标 */
            FaceData curShapeFace = new FaceData(face.Tag);
            /* 按电极零件的WCS获取坐标 */
            double[] pickedPoint = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            double[] electrodePoint = CalcTools.GetWCSPoint(pickedPoint);
            string axis = this.GetPointAxis(electrodePoint, curShapeFace);
            // Unlike the other datum methods, only the point and face are passed on.
            return CheckPart.AddEDMZPointToDatumPlane(electrodePoint, curShapeFace);
        }

        /// <summary>
        /// 根据坐标点方向和面方向获取坐标点方向
        /// </summary>
        /// <param name="wcsPoint"></param>
        /// <param name="curShapeFace"></param>
        /// <returns></returns>
        private string GetPointAxis(double[] wcsPoint, FaceData curShapeFace)
        {
            // The larger of |x| and |y| picks the X or Y branch, and a tie goes to the Y branch.
            // For example, WCS point (5, -2, 0) on a face with direction (0, 0, 1) rounds Z to 1,
            // and since x > 0 the result is "X". Point (1, -3, 0) on a face with direction (0, -1,
            // 0) takes the else branch and returns "-Y".
            if (Math.Abs(wcsPoint[0]) > Math.Abs(wcsPoint[1]))
            {
                /* 如果Z是1，那么XY是0 */
                if (Math.Round(curShapeFace.Direction[2], 5) == 1)
                {
                    if (wcsPoint[0] > 0)
                    {
                        return "X";
                    }
                    return "-X";
                }
                else if (Math.Round(curShapeFace.Direction[1], 5) == 1)
                {
                    return "Y";
                }
                else if (Math.Round(curShapeFace.Direction[1], 5) == -1)
                {
                    return "-Y";
                }
                else if (Math.Round(curShapeFace.Direction[0], 5) == 1)
                {
                    return "X";
                }
                else if (Math.Round(curShapeFace.Direction[0], 5) == -1)
                {
                    return "-X";
                }
            }
            else
            {
                /* 如果Z是1，那么XY是0 */
                if (Math.Round(curShapeFace.Direction[2], 5) == 1)
                {
                    if (wcsPoint[1] > 0)
                    {
                        return "Y";
                    }
                    return "-Y";
                }
                else if (Math.Round(curShapeFace.Direction[1], 5) == 1)
                {
                    return "Y";
                }
                else if (Math.Round(curShapeFace.Direction[1], 5) == -1)
                {
                    return "-Y";
                }
                else if (Math.Round(curShapeFace.Direction[0], 5) == 1)
                {
                    return "X";
                }
                else if (Math.Round(curShapeFace.Direction[0], 5) == -1)
                {
                    return "-X";
                }
            }
            // Any other direction, such as -Z or an inclined face with no component rounding to
            // ±1, yields an empty string.
            return "";
        }

        private Face FindFaceByPoint(NXOpen.Point point)
        {
            // Faces are tested in AllFaces order and the first one within 0.01 wins, so a point on
            // an edge shared by two faces maps to the earlier face.
            foreach (Face face in CheckPart.AllFaces)
            {
                if (CalcTools.GetDist(face.Tag, point.Tag) <= 0.01)
                {
                    return face;
                }
            }
            return null;
        }

        public void DelPoint(ViewCheckPoint viewCheckPoint)
        {
            CheckPart.DelPoint(viewCheckPoint);
        }

        public bool DatumPlaneExist(NXOpen.Tag tag)
        {
            // IsVectorZ decides which tag list counts: DatumPlaneTags when it is true,
            // DatumPlaneZTags otherwise.
            if (CheckPart.IsVectorZ)
            {
                if (CheckPart.DatumPlaneTags.Contains(tag))
                {
                    return true;
                }
            }
            else
            {
                if (CheckPart.DatumPlaneZTags.Contains(tag))
                {
                    return true;
                }
            }
            return false;
        }

        public bool DatumSideExist(NXOpen.Tag tag)
        {
            // Same rule for side faces: DatumFaceTags when IsVectorZ is true, DatumFaceXYTags
            // otherwise.
            if (CheckPart.IsVectorZ)
            {
                if (CheckPart.DatumFaceTags.Contains(tag))
                {
                    return true;
                }
            }
            else
            {
                if (CheckPart.DatumFaceXYTags.Contains(tag))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ShapeFaceExist(Face face1)
        {
            return CheckPart.ShapeFaces.Contains(face1);
        }

        public bool PointTagExist(Tag tag)
        {
            return CheckPart.PointTags.Contains(tag);
        }

        public void FaceColorToOriginal()
        {
            CheckPart.FaceColorToOriginal();
        }

        public bool CheckData()
        {

            // An empty shape-point list is allowed only if the user answers Yes; any other answer
            // stops validation.
            if (CheckPart.ElectrodeShapePoints.Count == 0)
            {
                if (UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Question,
                    ToolsRes.The_shape_surface_has_no_points_selected_Continue) != (int)NXMessageBox.Response.Yes)
                {
                    return false;
                }
            }

            // RoughFinePs is cleared only after the user answers Yes; on any other answer it is
            // kept, so the same question comes up on the next call.
            if (CheckPart.RoughFinePs.Count > 0)
            {
                if (UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Question,
                  ToolsRes.The_electrode_does_not_have_the_rough_and_fine_integrated_attribute_Do_you_want_to_continue) != (int)NXMessageBox.Response.Yes)
                {
                    return false;
                }
                else
                {
                    CheckPart.RoughFinePs.Clear();
                }
            }

            // CheckDatumPointData runs only when CheckDataSort succeeds, and the message shown is
            // whatever PromptInfoation the part has set.
            if (!CheckPart.CheckDataSort() || !CheckPart.CheckDatumPointData())
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning,
                 CheckPart.PromptInfoation);
                return false;
            }

            // Reached only after every confirmation and validation above has passed, so the part
            // is changed only for accepted data.
            CheckPart.WithoutFixtureAddShapeFacePoint();

            CheckPart.UpLoad = this.UpLoad;

            return true;
        }
    }
}
