/*
 * Keeps one workpiece's bodies, its chosen datum side faces, its datum planes and its check
 * points, and checks that they form a usable datum setup. AddDatumFace sorts picked faces into
 * four side lists (+Y back, -Y front, +X right, -X left) by their exact WCS normal, or switches to
 * a single cylinder datum. It also prunes the caller's selection list to what was accepted.
 * AddDatumPlans does the same for +Z datum planes, and CheckDatumFace validates the side
 * selection. CheckDatumPointData then numbers the check points and checks their counts per side
 * and per plane. DatumFaceCount, set during face selection, drives the center type, the validation
 * and the numbering scheme.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using PelvaLio;
using GalnoZo;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;
using RunResult = GalnoZo.RunResult;

#endregion

namespace  ValvaNia.PartCheckPoint
{
    /// <summary>
    /// 零件数据
    /// </summary>
    public class WorkpieceData
    {

        #region Tttribute

        public const string WorkpieceNumber = "Workpiece";

        /// <summary>
        ///     工件数据的名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     工件数据的编号
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        ///     工件数据的实体
        /// </summary>
        public Body WorkpieceBody { get; set; }

        /// <summary>
        ///     工件数据的实体
        /// </summary>
        public List<TaggedObject> WorkpieceObjects { get; set; }

        private DetailedBox BodyBox { get; set; }

        /// <summary>
        ///     圆柱基准面
        /// </summary>
        public FaceData CylinderDatumFace { get; set; }

        /// <summary>
        ///     参考检测点类型
        /// </summary>
        public CheckPointCenterTypeEnum CheckPointCenterType
        {
            get
            {
                // DatumFaceCount counts distinct side directions, so a second coplanar face on the
                // same side does not change the center type.
                switch (DatumFaceCount)
                {
                    case 2:
                        return CheckPointCenterTypeEnum.Two;
                    // With three sides, having both -X and +X means the missing side is a Y side,
                    // which gives XThree; otherwise YThree.
                    case 3:
                        if (DatumFacesLeft.Count > 0 && DatumFacesRight.Count > 0)
                            return CheckPointCenterTypeEnum.XThree;
                        return CheckPointCenterTypeEnum.YThree;
                    case 4:
                        return CheckPointCenterTypeEnum.Middle;
                    // Zero or one datum face, including the cylinder case, also yields Middle.
                    default:
                        return CheckPointCenterTypeEnum.Middle;
                }
            }
        }

        /// <summary>
        /// Side points get ids from 901 upward and plane points from 909 upward in
        /// CheckDatumPointData; cavity points are only held here.
        /// </summary>
        public List<ViewCheckPoint> DatumSideFacePoints { get; set; }
        public List<ViewCheckPoint> DatumPlanePoints { get; set; }
        public List<ViewCheckPoint> CavityFacePoints { get; set; }

        /// <summary>
        ///     原点
        /// </summary>
        public Point3d BaseOrigin { get; set; }

        public Point3d LegacyBaseOrigin { get; set; }

        /// <summary>
        ///     已选基准面标记（添加包含标记1、标记2，并应过滤删除附加曲面相关几何标记）
        /// </summary>
        public List<Tag> DelAttFaces { get; set; }

        /// <summary>
        ///     必要确认信息
        /// </summary>
        public string PromptInfoation { get; set; }

        /// <summary>
        /// Its OrderConfig.PartCheckType decides whether each side needs one check point (SCMM) or
        /// two.
        /// </summary>
        public PartSymmetryCheckPointPart ParentCheckPart { get; set; }

        /// <summary>
        ///     零件概要
        /// </summary>
        public List<Face> AllFaces { get; set; } = new List<Face>();

        #region 基准面

        /// <summary>
        ///     基准圆类型（|内圆|，|外圆|）
        /// </summary>
        public string BenchmarkType { get; set; } = string.Empty;

        /// <summary>
        ///     基准面标记
        /// </summary>
        public List<Tag> DatumPlaneTags { get; set; } = new List<Tag>();

        /// <summary>
        ///     基准边标记
        /// </summary>
        public List<Tag> DatumSideTags { get; set; } = new List<Tag>();

        /// <summary>
        ///     基准面的点集合
        /// </summary>
        public List<FaceData> DatumPlanes = new List<FaceData>();

        /// <summary>
        ///     基准侧面
        /// </summary>
        public List<FaceData> DatumFacesFront = new List<FaceData>();

        /// <summary>
        /// Back holds faces whose WCS normal is exactly +Y; each side list holds at most two faces,
        /// and the second must lie in the same plane as the first.
        /// </summary>
        public List<FaceData> DatumFacesBack = new List<FaceData>();
        /// <summary>
        /// Faces whose WCS normal is exactly -X.
        /// </summary>
        public List<FaceData> DatumFacesLeft = new List<FaceData>();
        /// <summary>
        /// Faces whose WCS normal is exactly +X.
        /// </summary>
        public List<FaceData> DatumFacesRight = new List<FaceData>();
        public DetailedBox DatumPlaneBox = null;


        /// <summary>
        /// Number of side lists that hold a face (0 to 4), or 1 when a cylinder datum is set; it is
        /// reset only by ClearDatumFace.
        /// </summary>
        private int DatumFaceCount = 0;

        #endregion

        #region 偏心

        /// <summary>
        ///     偏心腔内标记
        /// </summary>
        public List<Tag> CavityFaceTags { get; set; } = new List<Tag>();

        #endregion

        #region 自动生成

        /// <summary>
        ///     检测面标记
        /// </summary>
        public List<Tag> AutoCheckPointFaceTags { get; set; } = new List<Tag>();

        #endregion

        #endregion

        #region Function

        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="name">元素名称</param>
        public WorkpieceData(string name, int number, PartSymmetryCheckPointPart parentCheckPart)
        {
            // The point lists are created empty here so the sort and count checks can run before
            // any point is added.
            Name = name;
            Number = number;
            WorkpieceObjects = new List<TaggedObject>();
            DatumSideFacePoints = new List<ViewCheckPoint>();
            DatumPlanePoints = new List<ViewCheckPoint>();
            CavityFacePoints = new List<ViewCheckPoint>();
            ParentCheckPart = parentCheckPart;
        }

        /// <summary>
        /// Rebuilds AllFaces from scratch by treating each object in WorkpieceObjects as a Body, so
        /// repeated calls do not duplicate faces.
        /// </summary>
        public void ReadAllFaces()
        {
            AllFaces.Clear();
            foreach (var item in WorkpieceObjects)
            {
                var body = item as Body;
                AllFaces.AddRange(body.GetFaces());
            }
        }

        /// <summary>
        /// Rebuilds the side datum from the faces in facetaggs and trims facetaggs in place to the
        /// accepted faces. The return value is just IsSelFaceTagg passed through.
        /// </summary>
        public bool AddDatumFace(List<TaggedObject> facetaggs, bool IsSelFaceTagg)
        {
            // Faces being selected again are taken out of both tag lists first, so they are not
            // treated as deselected in the next loop.
            foreach (var item in facetaggs)
            {
                DatumSideTags.Remove(item.Tag);
                DelAttFaces.Remove(item.Tag);
            }

            // Previously chosen side faces that are no longer selected are recorded in DelAttFaces
            // once, before the side lists are wiped.
            foreach (var item in DatumSideTags)
                if (!DelAttFaces.Contains(item))
                    DelAttFaces.Add(item);
            // Classification always starts from empty lists, so the result depends only on the
            // current facetaggs.
            ClearDatumFace();
            var findCylinder = false;
            foreach (var item in facetaggs)
            {
                // Each face's WcsDirection and WcsPoint, read from FaceData, decide which side
                // list it joins.
                var faceData = new FaceData(item.Tag)
                {
                    UserTag = new DetailedBox(item.Tag, Tag.Null)
                };

                if (faceData.FaceType == FaceTypeEnum.Cylinder)
                {
                    // 如果找到圆柱面，清空之前的其他基准面数据
                    ClearDatumFace();

                    // 将圆柱面添加到基准面集合
                    DatumSideTags.Add(item.Tag);

                    // 设置圆柱基准面并更新基准面计数
                    CylinderDatumFace = faceData;
                    DatumFaceCount = 1;

                    // Passing the current BenchmarkType keeps a valid user choice; otherwise the
                    // circle type is detected from the face.
                    SetCylinderBenchmarkType(BenchmarkType);
                    findCylinder = true;
                    // Faces already sorted before the cylinder were discarded by ClearDatumFace,
                    // and faces after it are never looked at.
                    break;
                }

                // Normals are rounded to 3 decimals and must equal an axis exactly; for example
                // (0.7071, 0.7071, 0) matches no side and the face is later pruned.
                var x = Math.Round(faceData.WcsDirection[0], 3);
                var y = Math.Round(faceData.WcsDirection[1], 3);
                var z = Math.Round(faceData.WcsDirection[2], 3);

                // 获取是否为正确基准面
                var IsBaseFace = GetIsBaseFace();

                // Only a face whose normal is (0, ±1, 0) after rounding reaches the front/back
                // branch.
                if ((y == 1 || y == -1) && x == 0 && z == 0)
                {
                    if (y == 1)
                    {
                        // The first face of a direction increments DatumFaceCount; a later face on
                        // the same side never does.
                        if (DatumFacesBack.Count < 1)
                        {
                            DatumFacesBack.Add(faceData);
                            DatumFaceCount++;
                            DatumSideTags.Add(item.Tag);
                        }
                        else
                        {
                            // A second +Y face is accepted only if its WCS Y matches the first at
                            // 2 decimals, e.g. 50.004 and 49.996 both round to 50.00. A third face
                            // is always rejected.
                            if (DatumFacesBack.Count == 1)
                            {
                                var firstFacePoint = DatumFacesBack[0].WcsPoint;
                                if (Math.Round(firstFacePoint[1], 2) ==
                                    Math.Round(faceData.WcsPoint[1], 2))
                                {
                                    DatumFacesBack.Add(faceData);
                                    DatumSideTags.Add(item.Tag);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (DatumFacesFront.Count < 1)
                        {
                            DatumFacesFront.Add(faceData);
                            DatumFaceCount++;
                            DatumSideTags.Add(item.Tag);
                        }
                        else
                        {
                            if (DatumFacesFront.Count == 1)
                            {
                                var firstFacePoint = DatumFacesFront[0].WcsPoint;
                                if (Math.Round(firstFacePoint[1], 2) ==
                                    Math.Round(faceData.WcsPoint[1], 2))
                                {
                                    DatumFacesFront.Add(faceData);
                                    DatumSideTags.Add(item.Tag);
                                }
                            }
                        }
                    }
                }

                // Same rule for ±X normals, but coplanarity is judged by the WCS X coordinate.
                if ((x == 1 || x == -1) && y == 0 && z == 0)
                    if (x == 1)
                    {
                        if (DatumFacesRight.Count < 1)
                        {
                            DatumFacesRight.Add(faceData);
                            DatumFaceCount++;
                            DatumSideTags.Add(item.Tag);
                        }
                        else
                        {
                            if (DatumFacesRight.Count == 1)
                            {
                                var firstFacePoint = DatumFacesRight[0].WcsPoint;
                                if (Math.Round(firstFacePoint[0], 2) ==
                                    Math.Round(faceData.WcsPoint[0], 2))
                                {
                                    DatumFacesRight.Add(faceData);
                                    DatumSideTags.Add(item.Tag);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (DatumFacesLeft.Count < 1)
                        {
                            DatumFacesLeft.Add(faceData);
                            DatumFaceCount++;
                            DatumSideTags.Add(item.Tag);
                        }
                        else
                        {
                            if (DatumFacesLeft.Count == 1)
                            {
                                var firstFacePoint = DatumFacesLeft[0].WcsPoint;
                                if (Math.Round(firstFacePoint[0], 2) ==
                                    Math.Round(faceData.WcsPoint[0], 2))
                                {
                                    DatumFacesLeft.Add(faceData);
                                    DatumSideTags.Add(item.Tag);
                                }
                            }
                        }
                    }
            }

            // 只有当圆柱面被选中时，才将后续选择限制为仅圆柱
            if (findCylinder)
            {
                // 只允许选择圆柱面
                facetaggs.Clear();
                // After a cylinder is found, the caller's selection is reduced to that single
                // cylinder face.
                facetaggs.Add(NXObjectManager.Get(CylinderDatumFace.NxTag));
            }
            else
            {
                // Without a cylinder, any inner or outer circle type is dropped.
                BenchmarkType = string.Empty;
            }

            // Faces that did not land in a side list are collected first, because facetaggs cannot
            // be changed while it is being enumerated. They are then removed from it and marked in
            // DelAttFaces.
            var additionList = new List<TaggedObject>();
            foreach (var item in facetaggs)
                if (!DatumSideTags.Contains(item.Tag))
                    additionList.Add(item);
            foreach (var item in additionList)
            {
                if (!DelAttFaces.Contains(item.Tag))
                    DelAttFaces.Add(item.Tag);
                facetaggs.Remove(item);
            }

            // The result does not depend on whether any face was accepted.
            if (IsSelFaceTagg)
                return true;
            return false;
        }

        /// <summary>
        ///     判断圆类型（外圆返回"OuterCircle"，内圆返回"InnerCircle"）
        /// </summary>
        /// <param name="faceTag">面的Tag</param>
        /// <returns>圆类型</returns>
        private string DetermineCircleType(Tag faceTag)
        {
            try
            {
                var theUFSession = UFSession.GetUFSession();
                int type;
                var viewDir = new double[3];
                var centerPt = new double[3];
                var radius = new double[6];
                double cirRadius, pVecDirSign;
                int isConvex;

                // Only the last out value, isConvex, is used; the other buffers exist only because
                // the call needs them.
                theUFSession.Modl.AskFaceData(faceTag, out type, viewDir, centerPt, radius,
                    out cirRadius, out pVecDirSign, out isConvex);
                
                // Zero or positive counts as an outer circle and negative as an inner circle.
                return isConvex >= 0 ? "OuterCircle" : "InnerCircle";
            }
            catch (Exception)
            {
                return "OuterCircle"; // 默认返回外圆
            }
        }

        /// <summary>
        /// 设置圆柱面基准类型（内圆/外圆）
        /// </summary>
        /// <param name="benchmarkType">基准类型：|内圆|外圆</param>
        public void SetCylinderBenchmarkType(string benchmarkType)
        {
            // 如果没有圆柱基准面，清空基准类型
            if (CylinderDatumFace == null)
            {
                BenchmarkType = string.Empty;
            }
            else if (benchmarkType == "InnerCircle" ||
                     benchmarkType == "OuterCircle")
            {
                BenchmarkType = benchmarkType;
            }
            else
            {
                // An empty string or any unrecognised value triggers detection from the cylinder
                // face geometry.
                BenchmarkType = DetermineCircleType(CylinderDatumFace.NxTag);
            }
        }

        /// <summary>
        ///     检验零件已选基准面
        /// </summary>
        /// <returns></returns>
        public RunResult CheckDatumFace()
        {
            // Success paths return this fresh result untouched; failures set Result to -1 and a
            // message.
            var result = new RunResult();

            // 如果有圆柱基准面，必须选择圆柱面
            if (CylinderDatumFace != null)
            {
                // A cylinder datum is always accepted; this only makes sure BenchmarkType holds a
                // circle type.
                SetCylinderBenchmarkType(BenchmarkType);
                return result;
            }

            // 如果没有圆柱面但基准圆类型不为空，说明选择有误
            if (BenchmarkType == "InnerCircle" || BenchmarkType == "OuterCircle")
            {
                result.Result = -1;
                result.ResultInfo = PartCheckPointRes.circle_centering_requires_cylinder_datum;
                return result;
            }

            // 原有的基准边面检查逻辑（针对两个或更多基准面）
            if (DatumFaceCount == 2)
            {
                // Two sides pass only when one is an X side and one is a Y side; for example left
                // plus back passes, left plus right fails.
                if ((DatumFacesLeft.Count > 0 || DatumFacesRight.Count > 0) &&
                    (DatumFacesBack.Count > 0 || DatumFacesFront.Count > 0))
                    return result;
                result.Result = -1;
                result.ResultInfo = PartCheckPointRes.at_least_one_right_angle_edge_face;
                return result;
            }

            // Three or four sides always include both an X and a Y side, so no further check is
            // needed.
            if (DatumFaceCount > 2) return result;
            if (DatumFaceCount == 1)
            {
                result.Result = -1;
                result.ResultInfo = PartCheckPointRes.at_least_one_right_angle_edge_face;
                return result;
            }

            // Zero faces gets the same message as one face, with the workpiece name put in front.
            result.Result = -1;
            result.ResultInfo = Name + ": " + PartCheckPointRes.at_least_one_right_angle_edge_face;
            return result;
        }

        /// <summary>
        /// Rebuilds the datum planes from facetaggs and trims the list in place. Returns true when
        /// at least one plane was accepted; otherwise it clears the list.
        /// </summary>
        public bool AddDatumPlans(List<TaggedObject> facetaggs)
        {
            // Same deselection bookkeeping as AddDatumFace: reselected tags are removed, and
            // dropped plane tags go to DelAttFaces.
            foreach (var item in facetaggs)
            {
                DatumPlaneTags.Remove(item.Tag);
                DelAttFaces.Remove(item.Tag);
            }

            foreach (var item in DatumPlaneTags)
                if (!DelAttFaces.Contains(item))
                    DelAttFaces.Add(item);
            DatumPlanes.Clear();
            DatumPlaneTags.Clear();
            foreach (var item in facetaggs)
            {
                var faceData = new FaceData(item.Tag)
                {
                    UserTag = new DetailedBox(item.Tag, Tag.Null)
                };
                var x = Math.Round(faceData.WcsDirection[0], 3);
                var y = Math.Round(faceData.WcsDirection[1], 3);
                var z = Math.Round(faceData.WcsDirection[2], 3);
                // Only faces whose normal rounds to exactly (0, 0, 1) can be datum planes;
                // downward or tilted faces are ignored.
                if (x == 0 && y == 0 && z == 1)
                {
                    if (DatumPlanes.Count < 1)
                    {
                        DatumPlanes.Add(faceData);
                        DatumPlaneTags.Add(item.Tag);
                    }
                    else if (DatumPlanes.Count < 4)
                    {
                        // Up to four planes are kept, and each later one must share the first
                        // plane's WCS Z at 2 decimals.
                        var firstFacePoint = DatumPlanes[0].WcsPoint;
                        if (Math.Round(firstFacePoint[2], 2) ==
                            Math.Round(faceData.WcsPoint[2], 2))
                        {
                            DatumPlanes.Add(faceData);
                            DatumPlaneTags.Add(item.Tag);
                        }
                    }
                }
            }

            var additionList = new List<TaggedObject>();
            foreach (var item in facetaggs)
                if (!DatumPlaneTags.Contains(item.Tag))
                    additionList.Add(item);
            // Rejected plane faces are removed from the selection but, unlike side faces, are not
            // added to DelAttFaces.
            foreach (var item in additionList) facetaggs.Remove(item);
            if (DatumPlanes.Count > 0)
            {
                return true;
            }
            // With no usable plane, the whole selection is emptied.
            facetaggs.Clear();
            return false;
        }

        /// <summary>
        ///     判断已选基准面面否为是基准边
        /// </summary>
        /// <returns></returns>
        private bool GetIsBaseFace()
        {
            // True when any of the four side lists holds a face; the cylinder does not count.
            if (DatumFacesFront.Count > 0 || DatumFacesBack.Count > 0 ||
                DatumFacesLeft.Count > 0 || DatumFacesRight.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        ///     清空已选面集合
        /// </summary>
        private void ClearDatumFace()
        {
            // Also drops the cylinder datum and resets DatumFaceCount; DatumPlanes and
            // BenchmarkType are left as they are.
            DatumFacesFront.Clear();
            DatumFacesBack.Clear();
            DatumFacesLeft.Clear();
            DatumFacesRight.Clear();
            DatumSideTags.Clear();
            DatumFaceCount = 0;
            CylinderDatumFace = null;
        }

        /// <summary>
        ///     检验基准数据有效性
        /// </summary>
        /// <returns></returns>
        public bool CheckDatumPointData()
        {
            // 检查基准数据有效件
            if (BenchmarkType == "InnerCircle" || BenchmarkType == "OuterCircle")
            {
                // For circle centering, the per-side rules are skipped: exactly four side points
                // are required after sorting.
                DatumSideFacePoints.Sort(new CheckPointDirCompare());

                if (DatumSideFacePoints.Count != 4)
                {
                    PromptInfoation = Name + PartCheckPointRes.circle_centering_exactly_4_points;
                    return false;
                }

                // The four sorted points get ids 901 to 904.
                for (var i = 0; i < 4; i++)
                    DatumSideFacePoints[i].PointId = 901 + i;

                return true;
            }

            // Plane points are numbered first (909 upward), then side points are sorted before the
            // side-specific numbering renumbers them.
            DatumPlanePointsSort();
            DatumSideFacePoints.Sort(new CheckPointDirCompare());

            var checkPointCountLeft = 0;
            var checkPointCountRight = 0;
            var checkPointCountBack = 0;
            var checkPointCountFront = 0;
            var datumSidePointCount = 0;

            // 检查基准数据有效件
            var partCheckType = ParentCheckPart.OrderConfig.PartCheckType;
            // SCMM needs one point per datum side; every other check type needs two.
            int singleSideCheckPointCount;
            if (partCheckType == PartCheckTypeEnum.SCMM)
            {
                singleSideCheckPointCount = 1;
            }
            else
            {
                singleSideCheckPointCount = 2;
            }
            // Zero or one side face matches no case, so all counts stay 0, which fails the
            // per-side check below if a side face exists.
            switch (DatumFaceCount)
            {
                case 2:
                    BaseFacePointSort2(ref checkPointCountLeft, ref checkPointCountRight, ref checkPointCountBack,
                        ref checkPointCountFront);
                    if (partCheckType == PartCheckTypeEnum.SCMM)
                    {
                        datumSidePointCount = 2;
                    }
                    else
                    {
                        datumSidePointCount = 4;
                    }
                    break;

                case 3:
                    BaseFacePointSort3(ref checkPointCountLeft, ref checkPointCountRight, ref checkPointCountBack,
                        ref checkPointCountFront);
                    if (partCheckType == PartCheckTypeEnum.SCMM)
                    {
                        datumSidePointCount = 3;
                    }
                    else
                    {
                        datumSidePointCount = 6;
                    }
                    break;

                case 4:
                    BaseFacePointSort4(ref checkPointCountLeft, ref checkPointCountRight, ref checkPointCountBack,
                        ref checkPointCountFront);
                    if (partCheckType == PartCheckTypeEnum.SCMM)
                    {
                        datumSidePointCount = 4;
                    }
                    else
                    {
                        datumSidePointCount = 8;
                    }
                    break;
            }

            // Each side that has a datum face must have exactly the required number of points,
            // e.g. two -X points for a non-SCMM part.
            if (DatumFacesLeft.Count > 0 && checkPointCountLeft != singleSideCheckPointCount)
            {
                PromptInfoation = DatumSidePointCountMessage("-X", checkPointCountLeft, singleSideCheckPointCount);
                return false;
            }

            if (DatumFacesRight.Count > 0 && checkPointCountRight != singleSideCheckPointCount)
            {
                PromptInfoation = DatumSidePointCountMessage("+X", checkPointCountRight, singleSideCheckPointCount);
                return false;
            }

            if (DatumFacesBack.Count > 0 && checkPointCountBack != singleSideCheckPointCount)
            {
                PromptInfoation = DatumSidePointCountMessage("+Y", checkPointCountBack, singleSideCheckPointCount);
                return false;
            }

            if (DatumFacesFront.Count > 0 && checkPointCountFront != singleSideCheckPointCount)
            {
                PromptInfoation = DatumSidePointCountMessage("-Y", checkPointCountFront, singleSideCheckPointCount);
                return false;
            }

            // With one or two points per side, the total is sides × points per side; for example
            // three sides non-SCMM need 6.
            if (DatumSideFacePoints.Count < datumSidePointCount)
            {
                PromptInfoation =
                    Name + string.Format(ToolsRes.The_datum_side_requires_at_least_num_detection_points,
                        datumSidePointCount);
                return false;
            }

            // Non-SCMM parts with datum planes need exactly 4 plane points. SCMM parts need
            // exactly 1 plane point, whether or not planes were selected.
            if (DatumPlanes.Count > 0 && (DatumPlanePoints.Count < 4 || DatumPlanePoints.Count > 4) &&
                singleSideCheckPointCount == 2)
            {
                PromptInfoation =
                    Name + string.Format(ToolsRes.The_datum_plane_can_only_have_four_measurement_points, 4);
                return false;
            } else if (singleSideCheckPointCount == 1 && DatumPlanePoints.Count != 1) {
                PromptInfoation = Name + string.Format(ToolsRes.The_datum_plane_can_only_have_four_measurement_points, 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the side message from the resource text and appends the actual count in brackets,
        /// e.g. "(实际 3 个)".
        /// </summary>
        private string DatumSidePointCountMessage(string direction, int actualCount, int requiredCount)
        {
            return Name + string.Format(ToolsRes.The_direction_on_the_datum_side_can_only_have_measurement_point,
                       direction, requiredCount) + $"（实际 {actualCount} 个）";
        }

        /// <summary>
        ///     基准面点位置排序
        /// </summary>
        private void DatumPlanePointsSort()
        {
            // After sorting with EleDatumPlanePointCompare, ids run 909, 910, … in sorted order,
            // so four plane points use 909 to 912.
            DatumPlanePoints.Sort(new EleDatumPlanePointCompare());
            var i = 0;
            foreach (var item in DatumPlanePoints)
            {
                item.PointId = 909 + i;
                i++;
            }
        }

        /// <summary>
        ///     基准边点位置排序
        /// </summary>
        private void BaseFacePointSort4(ref int leftNum, ref int rightNum, ref int backNum, ref int frontNum)
        {
            // Each side has its own id block: -X 901+, +X 903+, -Y 905+, +Y 907+. With two points
            // per side this fills 901 to 908 just below the plane ids. The counters also give
            // CheckDatumPointData the per-side totals.
            foreach (var item in DatumSideFacePoints)
            {
                // Directions are rounded to 6 decimals and must equal ±1 exactly; a point in no
                // axis direction keeps its old id and is not counted.
                if (Math.Round(item.Direction[0], 6) == -1) // -X_左
                {
                    leftNum = leftNum + 1;
                    item.PointId = leftNum + 900;
                }

                if (Math.Round(item.Direction[0], 6) == 1) // +X_右
                {
                    rightNum = rightNum + 1;
                    item.PointId = rightNum + 2 + 900;
                }

                if (Math.Round(item.Direction[1], 6) == -1) // -Y_前
                {
                    frontNum = frontNum + 1;
                    item.PointId = frontNum + 4 + 900;
                }

                if (Math.Round(item.Direction[1], 6) == 1) // +Y_后
                {
                    backNum = backNum + 1;
                    item.PointId = backNum + 6 + 900;
                }
            }
        }

        private void BaseFacePointSort3(ref int leftNum, ref int rightNum, ref int backNum, ref int frontNum)
        {
            // Exactly one side list is empty when DatumFaceCount is 3, so only one of the four
            // loops runs. In each loop the first remaining side starts at 901, the next at 903 and
            // the last at 905.
            if (DatumFacesBack.Count < 1)
                foreach (var item in DatumSideFacePoints)
                {
                    if (Math.Round(item.Direction[1], 6) == -1) //-Y_前
                    {
                        frontNum = frontNum + 1;
                        item.PointId = frontNum + 900;
                    }

                    if (Math.Round(item.Direction[0], 6) == -1) // -X_左
                    {
                        leftNum = leftNum + 1;
                        item.PointId = leftNum + 2 + 900;
                    }

                    if (Math.Round(item.Direction[0], 6) == 1) //+X_右
                    {
                        rightNum = rightNum + 1;
                        item.PointId = rightNum + 4 + 900;
                    }
                }

            if (DatumFacesFront.Count < 1)
                foreach (var item in DatumSideFacePoints)
                {
                    if (Math.Round(item.Direction[1], 6) == 1) // +Y_后
                    {
                        backNum = backNum + 1;
                        item.PointId = backNum + 900;
                    }

                    if (Math.Round(item.Direction[0], 6) == -1) // -X_左
                    {
                        leftNum = leftNum + 1;
                        item.PointId = leftNum + 2 + 900;
                    }

                    if (Math.Round(item.Direction[0], 6) == 1) //+X_右
                    {
                        rightNum = rightNum + 1;
                        item.PointId = rightNum + 4 + 900;
                    }
                }

            // With -X missing, +X points take 901+, -Y points 903+ and +Y points 905+.
            if (DatumFacesLeft.Count < 1)
                foreach (var item in DatumSideFacePoints)
                {
                    if (Math.Round(item.Direction[0], 6) == 1) //+X_右
                    {
                        rightNum = rightNum + 1;
                        item.PointId = rightNum + 900;
                    }

                    if (Math.Round(item.Direction[1], 6) == -1) //-Y_前
                    {
                        frontNum = frontNum + 1;
                        item.PointId = frontNum + 2 + 900;
                    }

                    if (Math.Round(item.Direction[1], 6) == 1) // +Y_后
                    {
                        backNum = backNum + 1;
                        item.PointId = backNum + 4 + 900;
                    }
                }

            if (DatumFacesRight.Count < 1)
                foreach (var item in DatumSideFacePoints)
                {
                    if (Math.Round(item.Direction[0], 6) == -1) // -X_左
                    {
                        leftNum = leftNum + 1;
                        item.PointId = leftNum + 900;
                    }

                    if (Math.Round(item.Direction[1], 6) == -1) //-Y_前
                    {
                        frontNum = frontNum + 1;
                        item.PointId = frontNum + 2 + 900;
                    }

                    if (Math.Round(item.Direction[1], 6) == 1) //  +Y_后
                    {
                        backNum = backNum + 1;
                        item.PointId = backNum + 4 + 900;
                    }
                }
        }

        private void BaseFacePointSort2(ref int leftNum, ref int rightNum, ref int backNum, ref int frontNum)
        {
            // Two valid sides are always one X side and one Y side, so the X side starts at 901
            // and the Y side at 903. For example, left plus back with two points each gives
            // 901–902 and 903–904.
            foreach (var item in DatumSideFacePoints)
            {
                if (Math.Round(item.Direction[0], 6) == -1) // -X_左
                {
                    leftNum = leftNum + 1;
                    item.PointId = leftNum + 900;
                }

                if (Math.Round(item.Direction[0], 6) == 1) // +X_右
                {
                    rightNum = rightNum + 1;
                    item.PointId = rightNum + 900;
                }

                if (Math.Round(item.Direction[1], 6) == 1) // +Y_后
                {
                    backNum = backNum + 1;
                    item.PointId = backNum + 2 + 900;
                }

                if (Math.Round(item.Direction[1], 6) == -1) // -Y_前
                {
                    frontNum = frontNum + 1;
                    item.PointId = frontNum + 2 + 900;
                }
            }
        }

        #endregion
    }
}
