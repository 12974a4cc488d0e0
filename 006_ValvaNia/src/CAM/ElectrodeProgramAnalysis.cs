/*
 * Classifies the faces of one electrode body and returns them grouped in an ElectrodeProgramData.
 * Analysis sorts each face by the Z part of its WCS normal into vertical, top, shallow, steep and
 * floor sets, coloring them in the part. It then picks a datum plane among the top faces and
 * derives the rest from it: faces above it, its outer and inner edge loops, flow-cut steps, the
 * datum region reached by walking face adjacency from the floor, datum steep and side faces, a
 * chamfer and convex or concave tops. The steps share one result object and depend on the lists
 * that earlier steps fill.
 */
using ValvaNia.CAM.Compare;
using ValvaNia.CAM.Data;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    public class ElectrodeProgramAnalysis
    {
        /// <summary>
        /// When this is null, Analysis returns null without creating a result or coloring anything.
        /// </summary>
        private readonly Body electrodeBody;
        private readonly UFSession ufSession = UFSession.GetUFSession();
        /// <summary>
        /// Every Analysis call replaces this, and each private step reads or writes it, so no step
        /// can run before Analysis creates it.
        /// </summary>
        private ValvaNia.CAM.Data.ElectrodeProgramData electrodeProgramData;

        /// <summary>
        /// The color indices are read from the default program template when the instance is built;
        /// as public fields they can be changed before Analysis applies them.
        /// </summary>
        public int COLOR_TOP_FACE = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.TopFaceColor;
        public int COLOR_STEEP_FACE = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.SteepFaceColor;
        public int COLOR_SHALLOW_FACE = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ShallowFaceColor;
        public int COLOR_VERTICAL_FACE = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.VerticalFaceColor;
        public int COLOR_BOTTOM_FACE = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.BottomFaceColor;
        public int COLOR_DATUM_FACE = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.DatumFaceColor;
        public int COLOR_DATUM_SIDE = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.DatumSideColor;

        /// <summary>
        /// Holds the cosine of the configured steep/shallow angle rather than the angle, so it can
        /// be compared directly with the Z part of a unit normal; for example, 60 degrees gives
        /// 0.5.
        /// </summary>
        private double steepShallowAngle = Math.Cos(GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.SteepShallowAngle * Math.PI / 180.0);

        /// <summary>
        /// Only stores the body; no NX query runs until Analysis.
        /// </summary>
        public ElectrodeProgramAnalysis(Body electrodeBody)
        {
            this.electrodeBody = electrodeBody;
        }

        /// <summary>
        /// The order matters: the datum needs the sorted top faces, the flow-cut and convex tests
        /// need DirectionTopFaces_NonDatum, and the datum steep and chamfer passes need DatumFaces.
        /// The datum is colored last, which replaces the top-face color it got during
        /// classification.
        /// </summary>
        public ElectrodeProgramData Analysis()
        {
            if (electrodeBody == null)
                return null;

            // 初始化数据容器
            electrodeProgramData = new ElectrodeProgramData();
            electrodeProgramData.ElectrodeBody = electrodeBody;

            // 获取并分类面
            CollectAndClassifyFaces();

            // 处理特殊面：基准面、顶面
            SortAndIdentifySpecialFaces();

            // 获取垂直面
            GetVerticalFace();
            GetFacesAboveDatum();

            // 创建边界框
            CreateBoundingBox();
            // Must follow CreateBoundingBox; if the box were missing, the boundary method would
            // return an empty list.
            electrodeProgramData.TopRoughTags = SetTopBountary(electrodeProgramData.detailedBox);

            // 处理边缘
            ProcessEdges();

            // 检测过切面
            DetectFlowCutFaces();

            //获取基准面
            GetDatumFaces();

            //获取基准陡面
            GetDatumSteepFaces();

            // 获取基准倒角面
            GetDatumChamfer();

            //获取凹凸面
            GetConvexAndConcave();

            //修改基准面颜色
            if (electrodeProgramData.DatumPlan != null)
                ufSession.Obj.SetColor(electrodeProgramData.DatumPlan.NxTag, COLOR_DATUM_FACE);

            return electrodeProgramData;
        }

        #region 面收集和分类

        private void CollectAndClassifyFaces()
        {
            // 获取电极体的面
            Face[] faces = electrodeBody.GetFaces();
            // With no faces every list stays empty, and the later steps find no datum, floor or
            // top faces to work on.
            if (faces == null || faces.Length == 0)
                return;

            // 遍历所有面并分类
            foreach (Face face in faces)
            {
                var camFace = new CamFace(face);

                // 添加到全部面列表
                electrodeProgramData.AllCamFaces.Add(camFace);

                // 分类当前面
                ClassifySingleFace(camFace);
            }
        }

        /// <summary>
        /// Worked example with a 60 degree template angle, so the threshold is 0.5: a normal Z of 1
        /// is a top face, 0.8 is shallow, 0.3 is steep, 0.0005 is vertical and any negative Z is
        /// the floor.
        /// </summary>
        private void ClassifySingleFace(CamFace camFace)
        {
            // 计算面法向量（除边界平面外）
            if (camFace.FaceType != Utils.Data.FaceTypeEnum.BoundedPlane)
            {
                // Bounded-plane faces skip this calculation, so their WcsDirection is not set
                // here.
                camFace.dir = CalcTools.GetFaceVector(camFace.Face);
                camFace.DirToWcsDirection();
            }

            // 分类到柱面
            if (camFace.Face.SolidFaceType == Face.FaceType.Cylindrical)
            {
                // Cylinder membership does not depend on the direction test below, so a
                // cylindrical face is also sorted by its direction.
                electrodeProgramData.CylindricalFace.Add(camFace);
            }

            // 根据Z分量分类
            if (Math.Abs(camFace.WcsDirection[2]) <= 0.001)
            {
                // 垂直面
                ufSession.Obj.SetColor(camFace.NxTag, COLOR_VERTICAL_FACE);
                // A |Z| up to 0.001 lands here, as in the flow-cut test below; a face tilted more
                // goes to the up or down branch.
                electrodeProgramData.VerticalFace.Add(camFace);
            }
            else if (camFace.WcsDirection[2] > 0)
            {
                // 向上的面
                if (camFace.WcsDirection[2] > steepShallowAngle)
                {
                    // 平缓或水平面
                    if (camFace.WcsDirection[2] == 1)
                    {
                        // Only a Z component of exactly 1 makes a top face; an upward face tilted
                        // even slightly, but less than the threshold angle, goes to NonSteepFaces.
                        electrodeProgramData.DirectionTopFaces.Add(camFace);
                        ufSession.Obj.SetColor(camFace.NxTag, COLOR_TOP_FACE);
                    }
                    else
                    {
                        ufSession.Obj.SetColor(camFace.NxTag, COLOR_SHALLOW_FACE);
                        electrodeProgramData.NonSteepFaces.Add(camFace);
                    }
                }
                else
                {
                    // 陡峭面
                    ufSession.Obj.SetColor(camFace.NxTag, COLOR_STEEP_FACE);
                    // These are upward faces whose Z component is at or below the cosine, meaning
                    // they are tilted at least the configured angle away from +Z.
                    electrodeProgramData.SteepFaces.Add(camFace);
                }
            }
            else if (camFace.WcsDirection[2] < 0)
            {
                // 向下的面（底面）
                electrodeProgramData.FloorPlan = camFace;
                // This is overwritten for each downward face, so when there are several, the last
                // one returned by GetFaces remains FloorPlan.
                ufSession.Obj.SetColor(camFace.NxTag, COLOR_BOTTOM_FACE);
            }
        }

        #endregion

        #region 排序和特殊面识别

        /// <summary>
        /// Chooses DatumPlan, TopFace and DatumZLevel from DirectionTopFaces. With no top faces all
        /// three are cleared and DirectionTopFaces_NonDatum is empty, so most later steps do
        /// nothing.
        /// </summary>
        private void SortAndIdentifySpecialFaces()
        {
            // 按中心点位置排序
            var locationComparer = new CamFaceLocationComparer(
                GalnoZo.SortTypeEnum.Desc,
                GalnoZo.SortAxisTypeEnum.Z
            );

            // The fallback below takes index 0 of this descending-Z order.
            electrodeProgramData.DirectionTopFaces.Sort(locationComparer);

            // 识别基准面 - 优先查找带有"DatumPlan"属性的面
            var datumFaces = new List<CamFace>();
            foreach (var face in electrodeProgramData.DirectionTopFaces)
            {
                var attrValue = PropertyTool.GetAttribute(face.Face, "DatumPlan");
                // An attribute value of either "DatumPlan" or "1" marks a face as a datum
                // candidate.
                if (attrValue != null &&
                    (attrValue.ToString() == "DatumPlan" || attrValue.ToString() == "1"))
                {
                    datumFaces.Add(face);
                }
            }

            // 从带有基准属性的面中获取最低的一个
            if (datumFaces.Count >= 1)
            {
                // Among the marked faces the lowest center Z wins, and only the first after
                // ordering is kept, so several marked faces do no harm.
                electrodeProgramData.DatumPlan = datumFaces
                    .OrderBy(f => f.GetCenterZ())
                    .First();
            }
            // 如果没有，则使用方向顶面集合中最高的一个
            else if (electrodeProgramData.DirectionTopFaces.Count >= 1)
            {
                electrodeProgramData.DatumPlan = electrodeProgramData.DirectionTopFaces[0];
            }
            else
            {
                electrodeProgramData.DatumPlan = null;
            }

            // 设置基准Z平面 & 获取除基准面外最高的顶面
            if (electrodeProgramData.DatumPlan != null)
            {
                // The reference comparison removes only the chosen datum object from this copy;
                // DirectionTopFaces itself still contains it.
                electrodeProgramData.DirectionTopFaces_NonDatum =
                    electrodeProgramData.DirectionTopFaces
                    .Where(x => x != electrodeProgramData.DatumPlan)
                    .ToList();
                // TopFace is ranked by bounding-box center Z from GetFaceCenter, while datum
                // selection used CamFace.GetCenterZ.
                if (electrodeProgramData.DirectionTopFaces_NonDatum.Any())
                {
                    // 选择最高的一个顶面
                    electrodeProgramData.TopFace = electrodeProgramData.DirectionTopFaces_NonDatum
                        .OrderByDescending(f => GetFaceCenter(f.Face).Z)
                        .First();
                }
                else
                {
                    electrodeProgramData.TopFace = null;
                }

                // For a flat horizontal datum the box center Z equals the face height, so this is
                // the datum's Z level.
                electrodeProgramData.DatumZLevel =
                    GetFaceCenter(electrodeProgramData.DatumPlan.Face).Z;
            }
            else
            {
                electrodeProgramData.DirectionTopFaces_NonDatum = new List<CamFace>();
                electrodeProgramData.TopFace = null;
                // No step in this class reads DatumZLevel without a datum, since
                // GetDatumSteepFaces returns early when DatumPlan is null.
                electrodeProgramData.DatumZLevel = 0;
            }
        }

        #endregion

        #region 垂直面处理

        private void GetVerticalFace()
        {
            // 过滤基准平面Z坐标以下的垂直面
            if (electrodeProgramData.DatumPlan == null)
                return;
            // The test is strict, so a wall centered exactly at the datum height stays. Example:
            // with the datum at Z 20, a wall centered at 12 is removed and one centered at 25
            // stays.
            electrodeProgramData.VerticalFace.RemoveAll(camFace =>
                camFace.GetCenterZ() < electrodeProgramData.DatumPlan.GetCenterZ()
            );
        }

        private void GetFacesAboveDatum()
        {
            if (electrodeProgramData.DatumPlan == null)
                return;
            // Also strict, so the datum itself and any faces centered at its height are left out.
            electrodeProgramData.FacesAboveDatum = electrodeProgramData.AllCamFaces
                 .Where(camFace => camFace.GetCenterZ() > electrodeProgramData.DatumPlan.GetCenterZ())
                 .ToList();
        }

        /// <summary>
        /// The box is read straight away by SetTopBountary in Analysis.
        /// </summary>
        private void CreateBoundingBox()
        {
            // 创建详细包围盒
            electrodeProgramData.detailedBox = new DetailedBox(
                electrodeBody.Tag,
                Tag.Null
            );
        }

        /// <summary>
        /// Uses the midpoint of the face's axis-aligned bounding box, not an area centroid, so for
        /// a curved face the point may lie off the face.
        /// </summary>
        public Point3d GetFaceCenter(Face face)
        {
            // 获取面的坐标中心 
            double[] box = new double[6];
            // The UF bounding box returns the X, Y and Z minimums followed by the X, Y and Z
            // maximums, hence the index pairs 0/3, 1/4 and 2/5. Example: Z from 10 to 20 gives a
            // center Z of 15.
            ufSession.Modl.AskBoundingBox(face.Tag, box);
            double centerX = (box[0] + box[3]) / 2;
            double centerY = (box[1] + box[4]) / 2;
            double centerZ = (box[2] + box[5]) / 2;
            return new Point3d(centerX, centerY, centerZ);
        }

        /// <summary>
        /// The datum edges are grouped into loops, while the floor edges are kept as one flat list.
        /// </summary>
        private void ProcessEdges()
        {
            // 处理基准面边缘
            ProcessDatumPlanEdges();

            // 处理底面边缘
            ProcessFloorPlanEdges();
        }

        private void ProcessDatumPlanEdges()
        {
            if (electrodeProgramData.DatumPlan == null)
            {
                return;
            }
            // 获取基准面的边
            var datumEdges = electrodeProgramData.DatumPlan.Face.GetEdges().ToList();
            var datumEdgeList = new List<CamEdge>();
            foreach (var e in datumEdges)
            {
                CamEdge camEdge = new CamEdge(e);
                datumEdgeList.Add(camEdge);
            }
            // 分组并分类边
            GroupAndSeparateEdges(datumEdgeList);
        }
        /// <summary>
        /// Splits the datum edges into connected chains and treats the chain with the largest
        /// bounds area as the outer boundary; each other chain becomes an inner loop. Example: for
        /// a 100 by 80 outline with a 20 by 20 hole, the outline's bounds are larger, so the hole's
        /// edges go to InsideDatumEdges.
        /// </summary>
        private void GroupAndSeparateEdges(List<CamEdge> camEdges)
        {
            // Clearing first stops a repeated call from stacking new groups on top of earlier
            // results.
            electrodeProgramData.DatumEdgeGroups.Clear();
            electrodeProgramData.ExternalDatumEdges.Clear();
            electrodeProgramData.InsideDatumEdges.Clear();

            // 2. 逐个边构建组
            foreach (var camEdge in camEdges)
            {
                // BuildEdgeGroup skips marked edges, so flags left over from an earlier pass would
                // hide edges from grouping.
                camEdge.IsGrouped = false;
            }
            foreach (var camEdge in camEdges)
            {
                // An edge already pulled into an earlier chain does not start a new one, so each
                // edge ends up in exactly one group.
                if (camEdge.IsGrouped)
                    continue;

                // 创建新组，从当前边开始构建
                var edgeGroup = new List<CamEdge>();
                BuildEdgeGroup(camEdge, edgeGroup, camEdges);
                electrodeProgramData.DatumEdgeGroups.Add(edgeGroup);
            }

            // This can only happen when the datum face has no edges.
            if (electrodeProgramData.DatumEdgeGroups.Count == 0)
                return;

            // 3. 计算每组的边界框
            var groupBounds = new List<GroupBounds>();
            for (int i = 0; i < electrodeProgramData.DatumEdgeGroups.Count; i++)
            {
                var bounds = CalculateGroupBounds(electrodeProgramData.DatumEdgeGroups[i]);
                bounds.Index = i;
                groupBounds.Add(bounds);
            }

            // 4. 找到面积最大的组（外边界）
            double maxArea = double.MinValue;
            // It starts at 0, and the strict comparison below keeps the first group when two areas
            // tie.
            int maxAreaIndex = 0;
            for (int i = 0; i < groupBounds.Count; i++)
            {
                if (groupBounds[i].Area > maxArea)
                {
                    maxArea = groupBounds[i].Area;
                    maxAreaIndex = i;
                }
            }

            // 5. 分类边组
            // 将面积最大组的边添加到外边界列表
            electrodeProgramData.ExternalDatumEdges.AddRange(electrodeProgramData.DatumEdgeGroups[maxAreaIndex]);

            // 其他组作为内边界
            for (int i = 0; i < electrodeProgramData.DatumEdgeGroups.Count; i++)
            {
                if (i != maxAreaIndex)
                {
                    // Inner groups stay as separate lists, while the outer group's edges are
                    // flattened into ExternalDatumEdges.
                    electrodeProgramData.InsideDatumEdges.Add(
                        electrodeProgramData.DatumEdgeGroups[i]);
                }
            }
        }

        /// <summary>
        /// Grows a chain forward from the current edge's Point2. The first ungrouped edge whose
        /// start or end touches that point is added, reversed if needed, and the search continues
        /// from it. Recursion depth equals the chain length. The chain ends when no free edge
        /// touches the end, as when a closed loop comes back to its first edge, which is already
        /// grouped.
        /// </summary>
        private void BuildEdgeGroup(CamEdge currentEdge, List<CamEdge> edgeGroup, List<CamEdge> allEdges)
        {
            // 将当前边添加到组中
            edgeGroup.Add(currentEdge);
            // Marking the edge before the search stops it from matching itself or being picked up
            // again.
            currentEdge.IsGrouped = true;

            // 查找连接到当前边的未分组边
            double[] currentPoint = currentEdge.Point2;

            foreach (var camEdge in allEdges)
            {
                if (camEdge.IsGrouped)
                    continue;

                // 检查边的起点是否匹配当前边的终点
                if (CamEdge.IsPointEqual(camEdge.Point1, currentPoint))
                {
                    BuildEdgeGroup(camEdge, edgeGroup, allEdges);
                    // Only one continuation is followed per edge; the return ends the scan at the
                    // first match.
                    return;
                }
                // 检查边的终点是否匹配当前边的终点（需要翻转边）
                else if (CamEdge.IsPointEqual(camEdge.Point2, currentPoint))
                {
                    // After reversing, the edge's Point2 is its free end, which the next recursive
                    // search continues from.
                    camEdge.Reverse();
                    BuildEdgeGroup(camEdge, edgeGroup, allEdges);
                    return;
                }
            }
        }

        /// <summary>
        /// 计算边组的边界框
        /// </summary>
        private GroupBounds CalculateGroupBounds(List<CamEdge> group)
        {
            var bounds = new GroupBounds();

            foreach (var edge in group)
            {
                // Only the two end points of each edge feed the bounds.
                bounds.Update(edge.Point1);
                bounds.Update(edge.Point2);
            }

            return bounds;
        }

        private void ProcessFloorPlanEdges()
        {
            if (electrodeProgramData.FloorPlan == null)
            {
                return;
            }
            var floorEdges = electrodeProgramData.FloorPlan.Face.GetEdges().ToList();
            // Cleared so the list holds only this floor's edges.
            electrodeProgramData.ExternalFloorEdges.Clear();
            foreach (var e in floorEdges)
            {
                CamEdge camEdge = new CamEdge(e);
                electrodeProgramData.ExternalFloorEdges.Add(camEdge);
            }
        }

        #endregion

        #region 过切面检测

        /// <summary>
        /// Flags non-datum top faces that meet a vertical face rising above them, where a wall
        /// stands beside a lower flat. The flat goes into both FlowCutFaces and FlowCutFacesFlat;
        /// the wall goes only into FlowCutFaces.
        /// </summary>
        private void DetectFlowCutFaces()
        {
            // 避免同一个对象重复添加
            var added = new HashSet<Tag>();
            // 遍历非基准顶面，检查相邻的垂直面是否高于该面
            foreach (var camFace in electrodeProgramData.DirectionTopFaces_NonDatum)
            {
                ufSession.Modl.AskAdjacFaces(camFace.NxTag, out Tag[] adjFaceTag);
                foreach (var adjTag in adjFaceTag)
                {
                    // Each neighbor tag is matched to its CamFace by a linear search over all
                    // faces, and tags not found there are skipped.
                    var adjacentFace = electrodeProgramData.AllCamFaces.FirstOrDefault(f => f.NxTag == adjTag);
                    if (adjacentFace == null)
                        continue;
                    // 仅保留垂直面
                    if (Math.Abs(adjacentFace.WcsDirection[2]) > 0.001) continue;
                    // Only neighbours with |Z| up to 0.001 reach here, the same test as in
                    // classification.
                    if (IsHorizontalFaceBelowVerticalFace(camFace, adjacentFace))
                    {
                        // The shared set keeps a flat that borders several walls, or a wall that
                        // borders several flats, from being added twice.
                        if (added.Add(camFace.NxTag))
                        {
                            electrodeProgramData.FlowCutFaces.Add(camFace);
                            electrodeProgramData.FlowCutFacesFlat.Add(camFace);
                        }

                        if (added.Add(adjTag))
                        {
                            electrodeProgramData.FlowCutFaces.Add(adjacentFace);
                        }
                    }
                }
            }
        }


        private bool IsHorizontalFaceBelowVerticalFace(CamFace horizontalFace, CamFace verticalFace)
        {
            var horizontalZ = GetFaceCenter(horizontalFace.Face).Z;
            var verticalZ = GetFaceCenter(verticalFace.Face).Z;
            // Compares bounding-box centers. Example: a flat at Z 10 beside a wall spanning 10 to
            // 30 (center 20) gives 10 - 20 < 0 and is flagged; a wall spanning 0 to 10 (center 5)
            // is not.
            return horizontalZ - verticalZ < 0;
        }

        #endregion
        #region 基准面提取
        private void GetDatumFaces()
        {
            // Seeding the datum into selectList stops the fill there, so the result is every face
            // reachable from the floor without crossing the datum, plus both seeds.
            var selectList = new List<Tag>();
            var askList = new List<Tag>();
            // Both faces are required, because the walk starts at the floor and stops at the
            // datum.
            if (electrodeProgramData.DatumPlan == null || electrodeProgramData.FloorPlan == null)
                return;
            selectList.Add(electrodeProgramData.DatumPlan.NxTag);
            selectList.Add(electrodeProgramData.FloorPlan.NxTag);
            GetDatumFace(electrodeProgramData.FloorPlan.NxTag, selectList, askList, electrodeProgramData.DatumPlan.NxTag);
            foreach (var tag in selectList)
            {
                // The seeds come first in the result, followed by the faces in the order the walk
                // found them.
                var camFace = electrodeProgramData.AllCamFaces.FirstOrDefault(f => f.NxTag == tag);
                electrodeProgramData.DatumFaces.Add(camFace);
            }
        }

        private void GetDatumFace(Tag face, List<Tag> selectList, List<Tag> askList, Tag datumPlanTag)
        {
            ufSession.Modl.AskAdjacFaces(face, out Tag[] adjFaceTag);
            // Recording the face before its neighbors are visited stops it from being expanded
            // twice, so the recursion ends even though adjacency loops back on itself.
            askList.Add(face);
            foreach (var tag in adjFaceTag)
            {
                // A neighbor that is already selected, including the seeded datum, is not visited
                // again.
                if (!selectList.Contains(tag))
                {
                    selectList.Add(tag);
                    if (!tag.Equals(datumPlanTag) && !askList.Contains(tag))
                    {
                        GetDatumFace(tag, selectList, askList, datumPlanTag);
                    }
                }
            }
        }
        /// <summary>
        /// Must run after GetDatumFaces. It considers only neighbors of the datum that are also in
        /// DatumFaces and whose GetCenterZ is not above DatumZLevel.
        /// </summary>
        private void GetDatumSteepFaces()
        {
            if (electrodeProgramData.DatumPlan == null)
                return;
            ufSession.Modl.AskAdjacFaces(electrodeProgramData.DatumPlan.NxTag, out Tag[] adjFaceTag);
            foreach (var adjTag in adjFaceTag)
            {
                var camFace = electrodeProgramData.DatumFaces.FirstOrDefault(f => f.NxTag == adjTag);
                if (camFace == null || camFace.GetCenterZ() > electrodeProgramData.DatumZLevel)
                {
                    continue;
                }
                // Tilted faces go to DatumSteep and a |Z| up to 0.001 is a side wall.
                if (Math.Abs(camFace.WcsDirection[2]) > 0.001 && Math.Abs(camFace.WcsDirection[2]) < 1)
                {
                    // A neighbor whose Z part is exactly 1 or -1 fits neither branch and is left
                    // out.
                    electrodeProgramData.DatumSteep.Add(camFace);
                }
                else if (Math.Abs(camFace.WcsDirection[2]) <= 0.001)
                {
                    ufSession.Obj.SetColor(camFace.NxTag, COLOR_DATUM_SIDE);
                    electrodeProgramData.DatumSide.Add(camFace);
                }
            }
        }

        /// <summary>
        /// Looks for a datum-region face whose normal lies about 45 degrees between X and Y: the X
        /// and Y parts must each round to 0.7 or -0.7 at one decimal, roughly 0.65 to 0.75 in size.
        /// Example: (0.707, -0.707, 0) matches and (1, 0, 0) does not. With several matches, the
        /// last one in DatumFaces is kept.
        /// </summary>
        private void GetDatumChamfer()
        {
            foreach (var camface in electrodeProgramData.DatumFaces)
            {
                if (Math.Abs(Math.Round(camface.WcsDirection[0], 1)) == 0.7 && Math.Abs(Math.Round(camface.WcsDirection[1], 1)) == 0.7)
                {
                    electrodeProgramData.DatumChamfer = camface;
                }
            }
        }

        /// <summary>
        /// A top face whose neighbors are all at or below it, with at least one lower, is convex,
        /// like a raised flat. A face with any higher neighbor, or with none lower, is concave.
        /// Neighbors at equal center Z count as neither. Example: a flat at 20 with walls centered
        /// at 10 is convex; a pocket floor at 5 with walls centered at 10 is concave.
        /// </summary>
        private void GetConvexAndConcave()
        {
            foreach (var camFace in electrodeProgramData.DirectionTopFaces_NonDatum)
            {
                ufSession.Modl.AskAdjacFaces(camFace.NxTag, out Tag[] adjFaceTag);
                bool hasHigher = false;
                bool hasLower = false;

                foreach (var adjTag in adjFaceTag)
                {
                    var adjacentFace = electrodeProgramData.AllCamFaces.FirstOrDefault(f => f.NxTag == adjTag);
                    if (adjacentFace == null)
                        continue;

                    if (adjacentFace.GetCenterZ() > camFace.GetCenterZ())
                    {
                        hasHigher = true;
                    }
                    else if (adjacentFace.GetCenterZ() < camFace.GetCenterZ())
                    {
                        hasLower = true;
                    }
                    // 提前退出优化
                    if (hasHigher && hasLower)
                        break;
                }

                if (hasLower && !hasHigher)
                {
                    electrodeProgramData.Convex.Add(camFace);
                }
                else
                {
                    electrodeProgramData.Concave.Add(camFace);
                }
            }
        }

        #endregion

        /// <summary>
        /// Draws a closed rectangle of four lines around the body's WCS XY extents, 5 units outside
        /// them and 3 above the box's MaxZ, and returns the line tags, which Analysis stores as
        /// TopRoughTags. Example: WcsMinX -10, WcsMaxX 10 and MaxZ 25 give X from -15 to 15 at Z
        /// 28.
        /// </summary>
        public List<Tag> SetTopBountary(DetailedBox detailedBox)
        {
            var lineTags = new List<Tag>();
            if (detailedBox == null)
                return lineTags;

            double buffer = 5.0; // 边界缓冲
            double zHeight = detailedBox.MaxZ + 3; // 避免穿透

            // 计算顶部矩形边界
            double minX = detailedBox.WcsMinX - buffer;
            double maxX = detailedBox.WcsMaxX + buffer;
            double minY = detailedBox.WcsMinY - buffer;
            double maxY = detailedBox.WcsMaxY + buffer;

            // 创建矩形四边线
            UFCurve.Line line;
            Tag lineTag;

            // 线1: 左下→右下
            line.start_point = new double[] { minX, minY, zHeight };
            line.end_point = new double[] { maxX, minY, zHeight };
            // Each line ends where the next one begins, so the four tags form a closed loop:
            // min/min, max/min, max/max, min/max and back.
            ufSession.Curve.CreateLine(ref line, out lineTag);
            lineTags.Add(lineTag);

            // 线2: 右下→右上
            line.start_point = new double[] { maxX, minY, zHeight };
            line.end_point = new double[] { maxX, maxY, zHeight };
            ufSession.Curve.CreateLine(ref line, out lineTag);
            lineTags.Add(lineTag);

            // 线3: 右上→左上
            line.start_point = new double[] { maxX, maxY, zHeight };
            line.end_point = new double[] { minX, maxY, zHeight };
            ufSession.Curve.CreateLine(ref line, out lineTag);
            lineTags.Add(lineTag);

            // 线4: 左上→左下
            line.start_point = new double[] { minX, maxY, zHeight };
            line.end_point = new double[] { minX, minY, zHeight };
            ufSession.Curve.CreateLine(ref line, out lineTag);
            lineTags.Add(lineTag);

            // 设置视觉样式
            foreach (var tag in lineTags)
            {
                ufSession.Obj.SetColor(tag, 123);
                ufSession.Obj.SetLayer(tag, 256);
                ufSession.Obj.SetBlankStatus(tag, 1);
            }
            return lineTags;
        }
    }
}
