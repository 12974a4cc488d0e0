/*
 * Wraps a PartSymmetryCheckPointPart for an NX dialog and passes user actions on to it. The
 * constructor copies the part's tolerances and pin names into editable properties, and
 * UpdateTolerance writes the tolerances back. ManualAddDatumPlanePoint and ManualAddDatumSidePoint
 * find the workpiece face under a picked point, convert the point to WCS coordinates, derive a
 * direction label from the point and the face normal, and hand all three to the part. ShowCheckPin
 * and HideCheckPin share ShowCheckPin_current, so the pin last shown here is hidden before another
 * is shown. The validation methods show an NX warning and return false when the part's own check
 * fails.
 */
using System;
using System.Collections.Generic;
using NXOpen;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;

namespace ValvaNia.PartCheckPoint
{
    public class PartSymmetryCheckPointData
    {
        /// <summary>
        /// 模仁当前的数据
        /// </summary>
        public PartSymmetryCheckPointPart CheckPart { get; set; }
        /// <summary>
        /// 工件三维显示
        /// </summary>
        public PartCheckPointTrayPreview TrayPreview { get; set; }
        /// <summary>
        /// 最大加工余量
        /// </summary>
        public double ToleranceMax { get; set; }
        /// <summary>
        /// 最大精加工余量
        /// </summary>
        public double ToleranceMin { get; set; }
        /// <summary>
        /// 所有测针名称
        /// </summary>
        public List<string> CheckPinNames { get; set; }
        public bool IsSavePmiPoint { get; set; }
        /// <summary>
        /// Reaches CheckPart only inside CheckData, and only after the datum point check passes.
        /// </summary>
        public bool UpLoad { get; set; }
        /// <summary>
        /// The pin that ShowCheckPin last made visible, kept so HideCheckPin can hide it; null when
        /// no pin is shown.
        /// </summary>
        private CheckPinData ShowCheckPin_current { get; set; }
        /// <summary>
        /// Values are copied once here, so later edits to ToleranceMax and ToleranceMin do not
        /// affect CheckPart until UpdateTolerance is called.
        /// </summary>
        public PartSymmetryCheckPointData(PartSymmetryCheckPointPart partSymmetryCheckPart)
        {
            UpLoad = false;
            CheckPart = partSymmetryCheckPart;
            TrayPreview = new PartCheckPointTrayPreview(partSymmetryCheckPart);
            ToleranceMax = CheckPart.UpperTolerance;
            ToleranceMin = CheckPart.LowerTolerance;
            CheckPinNames = CheckPart.AllCheckPinNames;
        }
        /// <summary>
        /// On failure the message comes from CheckPart.PromptInfoation, which the part's check is
        /// expected to fill.
        /// </summary>
        public bool CheckSymmetryFaceData()
        {
            var prompt = CheckPart.CheckSymmetryFaceData();
            if (!prompt)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, CheckPart.PromptInfoation);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 切换检查测针
        /// </summary>
        public void ChangePin()
        {
            CheckPart.SetCurPinGroup();
        }
        /// <summary>
        /// 修改公差之后
        /// </summary>
        public void UpdateTolerance()
        {
            CheckPart.UpperTolerance = ToleranceMax;
            CheckPart.LowerTolerance = ToleranceMin;
        }
        /// <summary>
        /// 点击查看之后
        /// </summary>
        /// <param name="pointData"></param>
        public void ShowCheckPin(ViewCheckPoint pointData)
        {
            if (pointData == null || pointData.CheckPin == null)
            {
                return;
            }
            // The previous pin is hidden before the interference test, so an interference abort
            // leaves no pin visible and ShowCheckPin_current null.
            HideCheckPin();
            // When this reports interference, a warning is shown and the pin is neither moved nor
            // shown.
            var prompt = CheckPart.CheckInterference(pointData,pointData.CheckPin, (decimal)pointData.RetreatDistance);
         
            if (prompt)
            {//检测干涉
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, ToolsRes.Current_measurement_point_interference);
                return;
            }
        
            // The pin is moved to the point before Show, so it appears at the measuring position.
            CheckPart.MoveCheckPin(pointData, pointData.CheckPin);
            pointData.CheckPin.Show();
            ShowCheckPin_current = pointData.CheckPin;
        }
        /// <summary>
        /// 影藏测针
        /// </summary>
        public void HideCheckPin()
        {
            if (ShowCheckPin_current != null)
            {
                ShowCheckPin_current.Hide();
            }
            ShowCheckPin_current = null;

        }
        /// <summary>
        /// 手动添加 
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public ViewCheckPoint ManualAddDatumPlanePoint(Point point)
        {
            // Returns null when the picked point is not within 0.01 of any face of the current
            // workpiece.
            var face = GetFace(point);
            if (face == null)
            {
                return null;
            }
            var faceData = new FaceData(face.Tag);

            var arr = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            // Conversion to WCS comes before naming, so the direction label follows the WCS axes,
            // not absolute ones.
            var pData = CalcTools.GetWCSPoint(arr);
            var name = GetPointDirection(pData, faceData);

            // Same steps as ManualAddDatumSidePoint; only the target list on the part differs.
            return CheckPart.AddPointToDatumPlane(pData, faceData, name);
        }
        /// <summary>
        /// 手动添加 
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public ViewCheckPoint ManualAddDatumSidePoint(Point point)
        {
            var face = GetFace(point);
            if (face == null)
            {
                return null;
            }
            var faceData = new FaceData(face.Tag);

            var arr = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            var pData = CalcTools.GetWCSPoint(arr);
            var name = GetPointDirection(pData, faceData);

            return CheckPart.AddPointToDatumFace(pData, faceData, name);
        }
        /// <summary>
        /// 根据点的位置和面的法向返回方向名称
        /// </summary>
        /// <param name="point"></param>
        /// <param name="face"></param>
        /// <returns></returns>
        private string GetPointDirection(double[] point, FaceData face)
        {
            // Ties, where abs(x) equals abs(y), fall to the Y branch.
            if (Math.Abs(point[0]) > Math.Abs(point[1]))
            {
                // Components are rounded to 5 decimals before the equality test, so only normals
                // lying on an axis match.
                if (Math.Round(face.Direction[2], 5) == 1)
                {
                    return point[0] > 0 ? "X" : "-X";
                }
                if (Math.Round(face.Direction[1], 5) == 1)
                {
                    return "Y";
                }
                if (Math.Round(face.Direction[1], 5) == -1)
                {
                    return "-Y";
                }
                if (Math.Round(face.Direction[0], 5) == 1)
                {
                    return "X";
                }
                if (Math.Round(face.Direction[0], 5) == -1)
                {
                    return "-X";
                }
                return "";
            }
            else
            {
                // This branch differs from the one above only for a +Z normal, where it uses the
                // sign of y.
                if (Math.Round(face.Direction[2], 5) == 1)
                {
                    return point[1] > 0 ? "Y" : "-Y";
                }
                if (Math.Round(face.Direction[1], 5) == 1)
                {
                    return "Y";
                }
                if (Math.Round(face.Direction[1], 5) == -1)
                {
                    return "-Y";
                }
                if (Math.Round(face.Direction[0], 5) == 1)
                {
                    return "X";
                }
                if (Math.Round(face.Direction[0], 5) == -1)
                {
                    return "-X";
                }
                return "";
            }

        }
        /// <summary>
        /// 获取当前坐标所处的面
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private Face GetFace(Point point)
        {
            // The first face in AllFaces within 0.01 wins, so where faces meet, list order decides
            // the result.
            foreach (var face in CheckPart.CurWorkpieceData.AllFaces)
            {
                // The distance is measured between the face and the point object by their tags,
                // not from the copied coordinates.
                if (CalcTools.GetDist(face.Tag, point.Tag) <= 0.01)
                {
                    return face;
                }
            }
            return null;
        }
        /// <summary>
        /// 删除点
        /// </summary>
        /// <param name="viewCheckPoint"></param>
        public void DelPoint(ViewCheckPoint viewCheckPoint)
        {
            CheckPart.DelPoint(viewCheckPoint);
        }
        /// <summary>
        /// 获取当前对象是否是基准面
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public bool DatumPlaneExist(Tag tag)
        {
            // True only when the tag is in the current workpiece's datum plane list; used to tell
            // a picked object's role.
            if (CheckPart.CurWorkpieceData.DatumPlaneTags.Contains(tag))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取当前对象是否是基准侧面
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public bool DatumSideExist(Tag tag)
        {
            if (CheckPart.CurWorkpieceData.DatumSideTags.Contains(tag))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取当前对象是否是测量点
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public bool PointTagExist(Tag tag)
        {
            // Checks the part's measuring point tags, not the workpiece data used by the two datum
            // checks above.
            return CheckPart.PointTags.Contains(tag);
        }
        /// <summary>
        /// 检测是否有基准面点 基准侧面点
        /// </summary>
        public bool CheckData()
        {
            // The datum check runs before UpLoad is copied, so a failed check leaves the part's
            // previous upload flag unchanged.
            var prompt = CheckPart.CheckDatumPointData();
            if (!prompt)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, CheckPart.PromptInfoation);
                return false;
            }
            CheckPart.UpLoad = UpLoad;
            return true;
        }
    }

    /// <summary>
    /// //当点击查看的时候进行赋值操作
    /// </summary>
    public class PartCheckDataOrder
    {
        /// <summary>
        /// Plain holder: the constructor only stores the two strings as given, with no checks.
        /// </summary>
        public string OrderName { get; set; }
        public string LayerNumber { get; set; }
        /// <summary>
        /// 当点击查看的时候进行赋值操作
        /// </summary>
        public PartCheckDataOrder(string orderName, string layerNumber)
        {
            OrderName = orderName;
            LayerNumber = layerNumber;
        }
    }
    /// <summary>
    /// 操作数据
    /// </summary>
    public class CoordinateReferenceData
    {
        /// <summary>
        /// 世界工作坐标系的原始矩阵 保存退出时候使用
        /// </summary>
        public Matrix3x3 TempOriginM3 { get; set; }
        /// <summary>
        /// 世界工作坐标系的原始坐标系 保存退出时候使用
        /// </summary>
        public Point3d TempOrigin { get; set; }
        
        
        /// <summary>
        /// 世界坐标系原点
        /// </summary>
        public Point3d OriginalCoordinate { get; set; }
        public CoordinateReferenceData()
        {
        }
    }
   
}
