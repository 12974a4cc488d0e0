/*
 * Analyses one NX solid electrode body and builds an ElectrodeProgramData describing it for CAM
 * programming, colouring faces in the part as it classifies them. Analysis() is the only public
 * flow: it validates the body, classifies every face by the WCS Z component of its normal, and
 * picks a datum face and a floor face. From these it derives edge loops, side walls, flow-cut
 * faces, datum-connected faces, chamfer and convex/concave top faces. Each step reads lists that
 * earlier steps filled in the shared electrodeProgramData field, so the call order in Analysis
 * matters. Adjacency walks are capped by MaxTraversalNodeCount, and any failure returns null with
 * a reason in LastError.
 */
using GalnoZo.Config;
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
    /// <summary>
    /// Each Analysis call builds a fresh ElectrodeProgramData; every private step reads and writes
    /// that shared field, so the steps only work when run inside Analysis in its fixed order.
    /// </summary>
    public class ElectrodeProgramAnalysisV2
    {
        /// <summary>
        /// Set once by the constructor and may be null; the null check happens in Analysis, not
        /// here.
        /// </summary>
        private readonly Body electrodeBody;
        /// <summary>
        /// Result under construction for the current run; Fail sets it back to null so a partly
        /// filled object is not kept.
        /// </summary>
        private ElectrodeProgramData electrodeProgramData;

        /// <summary>
        /// Maximum number of faces/edges inspected in one traversal. This prevents the
        /// command from entering an endless loop if NX returns an unexpected adjacency graph.
        /// </summary>
        private const int MaxTraversalNodeCount = 100000;

        /// <summary>
        /// Tolerance for direction/steepness tests.
        /// </summary>
        private const double DirectionTolerance = 1e-6;

        /// <summary>
        /// Small height tolerance in millimetres.
        /// </summary>
        private const double HeightTolerance = 1e-3;

        /// <summary>
        /// Returns the first detailed diagnostic from the latest Analysis() execution.
        /// </summary>
        public string LastError { get; private set; }

        /// <summary>
        /// NX Open C session used for colours, layers, bounding boxes, face adjacency, WCS point
        /// mapping and line creation.
        /// </summary>
        private readonly UFSession ufSession = UFSession.GetUFSession();

        #region Face Color & Layer Constants
        /// <summary>
        /// The colour values are read from the config when the instance is created, so a later
        /// config change does not affect an existing instance; being public fields, callers can
        /// override them before calling Analysis.
        /// </summary>
        public int COLOR_TOP_FACE = ConfigData.Config.DefaultElectrodeProgramTemplate.TopFaceColor;
        public int COLOR_STEEP_FACE = ConfigData.Config.DefaultElectrodeProgramTemplate.SteepFaceColor;
        public int COLOR_SHALLOW_FACE = ConfigData.Config.DefaultElectrodeProgramTemplate.ShallowFaceColor;
        public int COLOR_VERTICAL_FACE = ConfigData.Config.DefaultElectrodeProgramTemplate.VerticalFaceColor;
        public int COLOR_BOTTOM_FACE = ConfigData.Config.DefaultElectrodeProgramTemplate.BottomFaceColor;
        public int COLOR_DATUM_FACE = ConfigData.Config.DefaultElectrodeProgramTemplate.DatumFaceColor;
        public int COLOR_DATUM_SIDE = ConfigData.Config.DefaultElectrodeProgramTemplate.DatumSideColor;
        /// <summary>
        /// Holds the cosine of the configured angle in degrees, not the angle itself, because it is
        /// compared directly with the normal's WCS Z component. For example, 45 degrees gives about
        /// 0.7071, so a face whose normal Z is 0.8 counts as shallow and one whose normal Z is 0.5
        /// counts as steep.
        /// </summary>
        private double steepShallowAngle = Math.Cos(ConfigData.Config.DefaultElectrodeProgramTemplate.SteepShallowAngle * Math.PI / 180);
        #endregion
        /// <summary>
        /// Only stores the body; all validation is deferred to Analysis so the failure reason can
        /// be reported through LastError.
        /// </summary>
        public ElectrodeProgramAnalysisV2(Body electrodeBody)
        {
            this.electrodeBody = electrodeBody;
        }

        /// <summary>
        /// 执行完整的电极分析流程.
        /// </summary>
        public ElectrodeProgramData Analysis()
        {
            // Clears the diagnostic from any earlier run so LastError only reflects this call.
            LastError = null;

            if (electrodeBody == null)
            {
                return Fail("电极实体为空，无法执行分析。");
            }

            Face[] faces;
            // IsSolidBody and GetFaces are NX calls that may throw; any exception here becomes a
            // failure message that includes the stack trace instead of escaping to the caller.
            try
            {
                if (!electrodeBody.IsSolidBody)
                {
                    return Fail("选中的电极对象不是实体体，无法执行电极分析。");
                }

                faces = electrodeBody.GetFaces();
            }
            catch (Exception ex)
            {
                return Fail("无法读取电极实体: " + ex.Message + ex.StackTrace);
            }

            if (faces == null || faces.Length == 0)
            {
                return Fail("电极实体不包含可分析的面。");
            }

            // A new data object per run keeps results of earlier analyses of this instance from
            // leaking into this one.
            electrodeProgramData = new ElectrodeProgramData();
            electrodeProgramData.ElectrodeBody = electrodeBody;

            try
            {
                // Classification must run first: it fills AllCamFaces, DirectionTopFaces and
                // FloorPlan, which the datum selection and every later step depend on.
                CollectAndClassifyFaces(faces);
                SortAndIdentifySpecialFaces();
                // DatumPlan stays null when no face was classified as an upward top face; later
                // steps dereference it without checks, so the run must stop here.
                if (electrodeProgramData.DatumPlan == null)
                {
                    return Fail("未找到有效的向上水平基准面，请检查电极几何体和当前 WCS。");
                }

                // FloorPlan is only set when at least one face has a negative WCS normal Z, as for
                // a body seen upside down relative to the WCS.
                if (electrodeProgramData.FloorPlan == null)
                {
                    return Fail("未找到有效的底面，请确认所选对象为封闭实体且当前 WCS 正确。");
                }

                // Order matters from here on: CreateBoundingBox must precede SetTopBountary,
                // ProcessEdges fills InsideDatumEdges for GetOuterElectrodeSideWalls, and
                // GetDatumFaces fills DatumFaces for GetDatumSteepFaces and GetDatumChamfer.
                GetVerticalFace();
                GetFacesAboveDatum();
                CreateBoundingBox();
                // The four boundary line tags created above the body are stored so the result can
                // refer to them later.
                electrodeProgramData.TopRoughTags = SetTopBountary(electrodeProgramData.detailedBox);
                ProcessEdges();
                GetOuterElectrodeSideWalls();
                DetectFlowCutFaces();
                GetDatumFaces();
                GetDatumSteepFaces();
                GetDatumChamfer();
                GetConvexAndConcave();
                // The datum face gets its colour only here, since classification leaves top faces
                // uncoloured and only non-datum top faces are coloured during datum selection.
                ufSession.Obj.SetColor(electrodeProgramData.DatumPlan.NxTag, COLOR_DATUM_FACE);
                return electrodeProgramData;
            }
            catch (AnalysisTraversalLimitException ex)
            {
                return Fail(ex.Message + ex.StackTrace);
            }
            catch (Exception ex)
            {
                // The debug output gets the full exception text, while LastError gets the message
                // plus stack trace.
                System.Diagnostics.Debug.WriteLine("电极分析异常: " + ex.ToString());
                return Fail("电极分析异常: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Stores a human-readable failure reason before returning a null result.
        /// </summary>
        private ElectrodeProgramData Fail(string message)
        {
            // Returning null together with a message lets callers test the result and then read
            // LastError for the reason.
            LastError = message;
            electrodeProgramData = null;
            return null;
        }

        /// <summary>
        /// 收集所有面并进行分类。
        /// </summary>
        private void CollectAndClassifyFaces(Face[] faces)
        {
            // Every face is wrapped exactly once, and AllCamFaces keeps the order returned by
            // GetFaces; later steps look faces up in it by NxTag.
            foreach (Face face in faces)
            {
                CamFace camFace = new CamFace(face);
                electrodeProgramData.AllCamFaces.Add(camFace);
                ClassifySingleFace(camFace);
            }
        }

        /// <summary>
        /// 对单个面进行分类.
        /// </summary>
        private void ClassifySingleFace(CamFace camFace)
        {
            // For faces other than BoundedPlane the normal is computed here and mapped to WCS;
            // bounded planes keep the direction the CamFace already holds.
            if (camFace.FaceType != FaceTypeEnum.BoundedPlane)
            {
                camFace.dir = CalcTools.GetFaceVector(camFace.Face);
                camFace.DirToWcsDirection();
            }

            // 收集圆柱面
            if (camFace.Face.SolidFaceType == Face.FaceType.Cylindrical)
            {
                // Cylindrical faces are also collected here but still go through the direction
                // classification below.
                electrodeProgramData.CylindricalFace.Add(camFace);
            }

            // The WCS Z of the normal decides the class: |Z| at most 1e-6 is vertical; positive Z
            // is a top face if IsTopFace accepts it, otherwise shallow when Z exceeds
            // steepShallowAngle and steep when not; any Z below -1e-6 is treated as a floor face.
            // With a 45 degree setting, Z = 0.5 is steep and Z = 0.9 is shallow.
            double dirZ = camFace.WcsDirection[2];
            if (Math.Abs(dirZ) <= DirectionTolerance)
            {
                ufSession.Obj.SetColor(camFace.NxTag, COLOR_VERTICAL_FACE);
                electrodeProgramData.VerticalFace.Add(camFace);
            }
            else if (dirZ > 0)
            {
                if (camFace.IsTopFace(DirectionTolerance))
                {
                    electrodeProgramData.DirectionTopFaces.Add(camFace);
                }
                else if (dirZ > steepShallowAngle)
                {
                    ufSession.Obj.SetColor(camFace.NxTag, COLOR_SHALLOW_FACE);
                    electrodeProgramData.NonSteepFaces.Add(camFace);
                }
                else
                {
                    ufSession.Obj.SetColor(camFace.NxTag, COLOR_STEEP_FACE);
                    electrodeProgramData.SteepFaces.Add(camFace);
                }
            }
            else
            {
                // Every downward face is coloured as bottom, but each one overwrites FloorPlan, so
                // the last downward face in GetFaces order becomes the floor face.
                electrodeProgramData.FloorPlan = camFace;
                ufSession.Obj.SetColor(camFace.NxTag, COLOR_BOTTOM_FACE);
            }
        }
        /// <summary>
        /// 排序并识别特殊面（基准面、顶面）.
        /// </summary>
        private void SortAndIdentifySpecialFaces()
        {
            // Sorting the top faces by Z in descending order puts the highest one at index 0,
            // which the fallback datum choice below relies on.
            CamFaceLocationComparer comparer = new CamFaceLocationComparer(GalnoZo.SortTypeEnum.Desc, GalnoZo.SortAxisTypeEnum.Z);
            electrodeProgramData.DirectionTopFaces.Sort(comparer);

            List<CamFace> markedDatumFaces = new List<CamFace>();
            foreach (CamFace f in electrodeProgramData.DirectionTopFaces)
            {
                // A face can be marked explicitly as datum through its "DatumPlan" attribute;
                // faces without the attribute are skipped.
                object attributes = PropertyTool.GetAttribute(f.Face, "DatumPlan");
                if (attributes == null)
                {
                    continue;
                }

                string datumMarker = attributes.ToString();
                // Both the text "DatumPlan" and "1" count as a datum mark; any other attribute
                // value is ignored.
                if (datumMarker == "DatumPlan" || datumMarker == "1")
                {
                    markedDatumFaces.Add(f);
                }
            }

            if (markedDatumFaces.Count >= 1)
            {
                // Several faces may be marked as datum; the lowest one is used.
                electrodeProgramData.DatumPlan = markedDatumFaces.OrderBy(f => f.GetCenterZ()).First();
            }
            else if (electrodeProgramData.DirectionTopFaces.Count >= 1)
            {
                // With no marked face, the highest upward top face after the descending sort
                // becomes the datum.
                electrodeProgramData.DatumPlan = electrodeProgramData.DirectionTopFaces[0];
            }
            else
            {
                electrodeProgramData.DatumPlan = null;
            }

            // 识别其余顶面（高于基准面的顶面）
            if (electrodeProgramData.DatumPlan != null)
            {
                // Heights here come from the centre of the face's bounding box, so a face counts
                // as higher only by its box centre, not by its highest point.
                double datumCenterZ = GetFaceCenter(electrodeProgramData.DatumPlan.Face).Z;
                // A top face is kept as non-datum only if its centre lies more than 0.001 above
                // the datum centre; with a datum centre at Z 10, a face centred at 10.0005 is
                // dropped and one at 10.01 is kept.
                electrodeProgramData.DirectionTopFaces_NonDatum = electrodeProgramData.DirectionTopFaces
                    .Where(x => x != electrodeProgramData.DatumPlan && GetFaceCenter(x.Face).Z > datumCenterZ + HeightTolerance)
                    .ToList();

                // 设置顶面颜色
                foreach (var face in electrodeProgramData.DirectionTopFaces_NonDatum)
                {
                    ufSession.Obj.SetColor(face.NxTag, COLOR_TOP_FACE);
                }

                if (electrodeProgramData.DirectionTopFaces_NonDatum.Any())
                {
                    // TopFace is the non-datum top face with the highest bounding-box centre Z, or
                    // null when there is none.
                    electrodeProgramData.TopFace = electrodeProgramData.DirectionTopFaces_NonDatum
                        .OrderByDescending(f => GetFaceCenter(f.Face).Z)
                        .First();
                }
                else
                {
                    electrodeProgramData.TopFace = null;
                }

                // DatumZLevel is later compared with face centres to keep datum side faces at or
                // below the datum.
                electrodeProgramData.DatumZLevel = datumCenterZ;
            }
            else
            {
                // Empty defaults are set so that no list field is left unset when no datum exists.
                electrodeProgramData.DirectionTopFaces_NonDatum = new List<CamFace>();
                electrodeProgramData.TopFace = null;
                electrodeProgramData.DatumZLevel = 0;
            }
        }

        /// <summary>
        /// 处理垂直面，移除基准面下方的面.
        /// </summary>
        private void GetVerticalFace()
        {
            // Vertical faces whose centre lies below the datum centre are dropped; a face exactly
            // at datum height is kept.
            electrodeProgramData.VerticalFace.RemoveAll(camFace => camFace.GetCenterZ() < electrodeProgramData.DatumPlan.GetCenterZ());
        }

        /// <summary>
        /// 获取基准面上方的所有面.
        /// </summary>
        private void GetFacesAboveDatum()
        {
            // Only faces whose centre is strictly above the datum centre are kept, so the datum
            // face itself is excluded.
            electrodeProgramData.FacesAboveDatum = electrodeProgramData.AllCamFaces
                .Where(camFace => camFace.GetCenterZ() > electrodeProgramData.DatumPlan.GetCenterZ())
                .ToList();
        }
        /// <summary>
        /// 创建包围盒.
        /// </summary>
        private void CreateBoundingBox()
        {
            electrodeProgramData.detailedBox = new DetailedBox(electrodeBody.Tag, Tag.Null);
        }

        /// <summary>
        /// 获取面的中心点.
        /// </summary>
        public Point3d GetFaceCenter(Face face)
        {
            // AskBoundingBox fills the array as minimum X, Y, Z followed by maximum X, Y, Z, and
            // the result is the midpoint of that box; for a curved face this point need not lie on
            // the face. A box from (0,0,0) to (10,20,4) gives (5,10,2).
            double[] box = new double[6];
            ufSession.Modl.AskBoundingBox(face.Tag, box);
            double centerX = (box[0] + box[3]) / 2;
            double centerY = (box[1] + box[4]) / 2;
            double centerZ = (box[2] + box[5]) / 2;
            return new Point3d(centerX, centerY, centerZ);
        }

        private void ProcessEdges()
        {
            // Datum edges are grouped into loops, while floor edges are only collected; the two
            // steps do not depend on each other.
            ProcessDatumPlanEdges();
            ProcessFloorPlanEdges();
        }

        /// <summary>
        /// 处理基准面边缘.
        /// </summary>
        private void ProcessDatumPlanEdges()
        {
            if (electrodeProgramData.DatumPlan == null) return;

            // Each edge is wrapped in a CamEdge so its endpoints can be compared and reversed
            // during loop building.
            var edges = electrodeProgramData.DatumPlan.Face.GetEdges().ToList();
            var camEdges = new List<CamEdge>();

            foreach (var edge in edges)
            {
                var camEdge = new CamEdge(edge);
                camEdges.Add(camEdge);
            }

            GroupAndSeparateEdges(camEdges);
        }

        /// <summary>
        /// Build the edge loops by endpoint adjacency. The loop with the largest
        /// bounding area is taken as the outer boundary, all others as inner loops.
        /// </summary>
        private void GroupAndSeparateEdges(List<CamEdge> camEdges)
        {
            // The lists are cleared so that a repeated call does not append to the results of an
            // earlier one.
            electrodeProgramData.DatumEdgeGroups.Clear();
            electrodeProgramData.ExternalDatumEdges.Clear();
            electrodeProgramData.InsideDatumEdges.Clear();

            // 重置分组状态
            foreach (var edge in camEdges)
            {
                // The grouping flags are reset so that each edge can be taken by exactly one loop
                // in this pass.
                edge.IsGrouped = false;
            }

            // The visited set is shared across all groups, so an edge placed in one loop is never
            // placed in another, and the traversal limit counts edges over all loops together.
            var allVisitedEdges = new HashSet<Tag>();

            foreach (var edge in camEdges)
            {
                // An edge already consumed by a group is not assigned again.
                if (edge.IsGrouped || allVisitedEdges.Contains(edge.NxTag))
                    continue;

                // 存储当前组的边线
                var edgeGroup = new List<CamEdge>();
                // Each still-ungrouped edge starts a new chain, so a face with one outer and two
                // inner boundaries normally yields three groups.
                BuildEdgeGroup(edge, edgeGroup, camEdges, allVisitedEdges);

                electrodeProgramData.DatumEdgeGroups.Add(edgeGroup);
            }

            if (electrodeProgramData.DatumEdgeGroups.Count == 0) return;

            // 计算每组的几何特征并分类
            var allGroupBounds = new List<GroupBounds>();
            for (int i = 0; i < electrodeProgramData.DatumEdgeGroups.Count; i++)
            {
                // Index remembers the group's position in DatumEdgeGroups, matching the index used
                // to split the groups below.
                var bounds = CalculateGroupBounds(electrodeProgramData.DatumEdgeGroups[i]);
                bounds.Index = i;
                allGroupBounds.Add(bounds);
            }

            // 找到面积最大的组作为外部边线
            double maxArea = double.MinValue;
            // The comparison is strict, so when two loops have the same area the first one found
            // is taken as the outer boundary.
            int maxAreaIndex = 0;
            for (int i = 0; i < allGroupBounds.Count; i++)
            {
                if (allGroupBounds[i].Area > maxArea)
                {
                    maxArea = allGroupBounds[i].Area;
                    maxAreaIndex = i;
                }
            }

            // 分配组到内部或外部边线
            int externalGroupIndex = maxAreaIndex;
            // The outer loop's edges are merged into one flat list, while each inner loop stays as
            // its own list in InsideDatumEdges.
            electrodeProgramData.ExternalDatumEdges.AddRange(electrodeProgramData.DatumEdgeGroups[externalGroupIndex]);

            for (int i = 0; i < electrodeProgramData.DatumEdgeGroups.Count; i++)
            {
                if (i != externalGroupIndex)
                {
                    electrodeProgramData.InsideDatumEdges.Add(electrodeProgramData.DatumEdgeGroups[i]);
                }
            }
        }

        /// <summary>
        /// Builds one chain by following endpoints: starting at firstEdge, it repeatedly looks for
        /// an unused edge that touches the current edge's Point2 and continues from that edge. The
        /// walk stops when no unused edge touches the current end or when it returns to an edge
        /// already visited. Edges are taken in first-match order from allEdges, and matching edges
        /// are flipped, so the group ends up ordered along the walk direction.
        /// </summary>
        private void BuildEdgeGroup(CamEdge firstEdge, List<CamEdge> edgeGroup, List<CamEdge> allEdges, HashSet<Tag> visitedEdges)
        {
            CamEdge currentEdge = firstEdge;
            while (currentEdge != null)
            {
                // HashSet.Add returns false when the tag is already present, which ends the walk
                // as soon as it revisits an edge.
                if (!visitedEdges.Add(currentEdge.NxTag))
                {
                    // The loop has returned to an already accepted edge.
                    return;
                }
                // The count covers all groups built so far in this call, because the visited set
                // is shared.
                if (visitedEdges.Count > MaxTraversalNodeCount)
                {
                    throw new AnalysisTraversalLimitException(
                        "电极边界数量超过安全上限 " + MaxTraversalNodeCount + "，已停止分析。");
                }

                edgeGroup.Add(currentEdge);
                currentEdge.IsGrouped = true;

                // The next edge must start or end at this point; the start point of the current
                // edge is never searched from.
                double[] currentEndPoint = currentEdge.Point2;
                CamEdge nextEdge = null;

                foreach (var other in allEdges)
                {
                    if (other.IsGrouped || visitedEdges.Contains(other.NxTag)) continue;

                    if (CamEdge.IsPointEqual(other.Point1, currentEndPoint))
                    {
                        nextEdge = other;
                        break;
                    }
                    if (CamEdge.IsPointEqual(other.Point2, currentEndPoint))
                    {
                        // The matching edge runs the other way, so it is reversed before it
                        // becomes the current edge whose Point2 is followed next.
                        other.Reverse();
                        nextEdge = other;
                        break;
                    }
                }

                currentEdge = nextEdge;
            }
        }

        /// <summary>
        /// The bounds use only edge endpoints, so an arc bulging beyond its endpoints does not
        /// widen them; Area is whatever GroupBounds derives from these points.
        /// </summary>
        private GroupBounds CalculateGroupBounds(List<CamEdge> group)
        {
            var bounds = new GroupBounds();
            foreach (var edge in group)
            {
                bounds.Update(edge.Point1);
                bounds.Update(edge.Point2);
            }
            return bounds;
        }


        /// <summary>
        /// 处理底面边缘.
        /// </summary>
        private void ProcessFloorPlanEdges()
        {
            if (electrodeProgramData.FloorPlan == null) return;

            // Floor edges are not grouped into loops; every edge of the floor face goes into
            // ExternalFloorEdges.
            var floorEdges = electrodeProgramData.FloorPlan.Face.GetEdges().ToList();
            electrodeProgramData.ExternalFloorEdges.Clear();

            foreach (var edge in floorEdges)
            {
                var camEdge = new CamEdge(edge);
                electrodeProgramData.ExternalFloorEdges.Add(camEdge);
            }
        }

        /// <summary>
        /// Base the electrode wall search on the inner datum boundary edges
        /// instead of the whole datum plane. Starting from the faces at those
        /// edges, connected non-horizontal faces reaching above the datum are
        /// collected.
        /// </summary>
        private void GetOuterElectrodeSideWalls()
        {
            // Cleared first so the list holds only this run's walls; it stays empty when there are
            // no inner datum loops.
            electrodeProgramData.OuterElectrodeSideWalls.Clear();

            if (electrodeProgramData.DatumPlan != null &&
                electrodeProgramData.InsideDatumEdges != null &&
                electrodeProgramData.InsideDatumEdges.Count > 0)
            {
                // The datum height is taken in WCS so it can be compared with the WCS heights from
                // GetFaceWcsZExtents.
                double datumWcsZ = electrodeProgramData.DatumPlan.WcsPoint[2];
                var selectedFaceTags = new HashSet<Tag>();
                var pendingFaces = new Queue<CamFace>();
                // Lookup from tag to CamFace for this body; GroupBy with First keeps a single
                // entry if a tag occurs more than once, where ToDictionary alone would throw.
                var facesByTag = electrodeProgramData.AllCamFaces
                    .GroupBy(face => face.NxTag)
                    .ToDictionary(group => group.Key, group => group.First());

                // Accepts a face only if it is not null, not the datum, not already selected and
                // belongs to this body; faces found through adjacency that are not in AllCamFaces
                // are ignored.
                Action<Face> EnqueueCandidateFace = face =>
                {
                    if (face == null ||
                        face.Tag == electrodeProgramData.DatumPlan.NxTag ||
                        selectedFaceTags.Contains(face.Tag) ||
                        !facesByTag.TryGetValue(face.Tag, out var sideWall))
                    {
                        return;
                    }

                    // Horizontal faces and faces not reaching above the datum
                    // are not electrode walls.
                    if (Math.Abs(sideWall.WcsDirection[2]) >= 0.999)
                        return;

                    // Only the upper bound matters: the face must reach more than 0.001 above the
                    // datum in WCS.
                    GetFaceWcsZExtents(sideWall, out _, out double maximumWcsZ);
                    if (maximumWcsZ <= datumWcsZ + HeightTolerance)
                        return;

                    // A face is marked as selected when it is queued, not when it is processed, so
                    // each face enters the queue at most once.
                    selectedFaceTags.Add(sideWall.NxTag);
                    pendingFaces.Enqueue(sideWall);
                };

                // The search is seeded with the faces that share an inner datum boundary edge.
                foreach (var edge in electrodeProgramData.InsideDatumEdges.SelectMany(group => group))
                {
                    if (edge?.Edge == null)
                        continue;

                    foreach (var face in edge.Edge.GetFaces())
                    {
                        EnqueueCandidateFace(face);
                    }
                }

                // Breadth-first expansion: every accepted wall adds its neighbours across its
                // edges, so walls connected through other walls are found even when they do not
                // touch the datum.
                while (pendingFaces.Count > 0)
                {
                    if (selectedFaceTags.Count > MaxTraversalNodeCount)
                    {
                        throw new AnalysisTraversalLimitException(
                            "电极外围侧壁数量超过安全上限 " + MaxTraversalNodeCount + "，已停止分析。");
                    }

                    var sideWall = pendingFaces.Dequeue();
                    // Walls are added in breadth-first order from the seed faces.
                    electrodeProgramData.OuterElectrodeSideWalls.Add(sideWall);
                    // Expand through the wall's own edges to find the connected walls.
                    foreach (var edge in sideWall.Face.GetEdges())
                    {
                        foreach (var adjacentFace in edge.GetFaces())
                        {
                            EnqueueCandidateFace(adjacentFace);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the eight corners of the face's model-space box into WCS and keeps the lowest and
        /// highest WCS Z. When the WCS is rotated this bounds the face's true WCS extent from
        /// outside rather than giving it exactly. Corner 5 (binary 101), for example, takes maximum
        /// X, minimum Y and maximum Z.
        /// </summary>
        private void GetFaceWcsZExtents(
            CamFace camFace,
            out double minimumWcsZ,
            out double maximumWcsZ)
        {
            minimumWcsZ = double.MaxValue;
            maximumWcsZ = double.MinValue;

            for (int corner = 0; corner < 8; corner++)
            {
                double[] modelPoint =
                {
                    (corner & 1) == 0 ? camFace.Box[0] : camFace.Box[3],
                    (corner & 2) == 0 ? camFace.Box[1] : camFace.Box[4],
                    (corner & 4) == 0 ? camFace.Box[2] : camFace.Box[5]
                };
                double[] wcsPoint = new double[3];
                ufSession.Csys.MapPoint(
                    UFConstants.UF_CSYS_ROOT_COORDS,
                    modelPoint,
                    UFConstants.UF_CSYS_ROOT_WCS_COORDS,
                    wcsPoint);

                minimumWcsZ = Math.Min(minimumWcsZ, wcsPoint[2]);
                maximumWcsZ = Math.Max(maximumWcsZ, wcsPoint[2]);
            }
        }
        /// <summary>
        /// 检测流切面.
        /// </summary>
        private void DetectFlowCutFaces()
        {
            // One visited set serves all top faces, so a face adjacent to several top faces is
            // added only once.
            HashSet<Tag> visited = new HashSet<Tag>();

            foreach (var topFace in electrodeProgramData.DirectionTopFaces_NonDatum)
            {
                // Each non-datum top face is checked against its direct NX neighbours only.
                ufSession.Modl.AskAdjacFaces(topFace.NxTag, out Tag[] adjacFaces);

                foreach (var adjTag in adjacFaces)
                {
                    // Adjacent faces are resolved by a linear search of AllCamFaces; tags outside
                    // that list are skipped.
                    var adjFace = electrodeProgramData.AllCamFaces.FirstOrDefault(f => f.NxTag == adjTag);
                    if (adjFace == null)
                    {
                        continue;
                    }
                    // Only near-vertical neighbours count: here the limit on |normal Z| is 0.001,
                    // looser than the 1e-6 used in classification.
                    if (Math.Abs(adjFace.WcsDirection[2]) > HeightTolerance)
                        continue;

                    // A top face and an adjacent wall form a flow-cut pair when the top face's
                    // centre lies below the wall's centre.
                    if (IsHorizontalFaceBelowVerticalFace(topFace, adjFace))
                    {
                        // The top face goes into both FlowCutFaces and FlowCutFacesFlat, the wall
                        // only into FlowCutFaces.
                        if (visited.Add(topFace.NxTag))
                        {
                            electrodeProgramData.FlowCutFaces.Add(topFace);
                            electrodeProgramData.FlowCutFacesFlat.Add(topFace);
                        }
                        if (visited.Add(adjTag))
                        {
                            electrodeProgramData.FlowCutFaces.Add(adjFace);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// True only when the first face's box centre is strictly lower; a top face centred at Z 20
        /// next to a wall centred at Z 25 gives 20 - 25 = -5, so true, while equal centres give
        /// false.
        /// </summary>
        private bool IsHorizontalFaceBelowVerticalFace(CamFace horizontalFace, CamFace verticalFace)
        {
            double horizontalCenterZ = GetFaceCenter(horizontalFace.Face).Z;
            double verticalCenterZ = GetFaceCenter(verticalFace.Face).Z;

            return horizontalCenterZ - verticalCenterZ < 0;
        }
        /// <summary>
        /// 获取所有基准面.
        /// </summary>
        private void GetDatumFaces()
        {
            // Both seed faces are needed; Analysis has already ensured they exist.
            if (electrodeProgramData.DatumPlan == null || electrodeProgramData.FloorPlan == null) return;

            List<Tag> selectList = new List<Tag>();
            List<Tag> askList = new List<Tag>();

            // Datum and floor are put in selectList before the walk, so they appear first in
            // DatumFaces and are never added twice.
            selectList.Add(electrodeProgramData.DatumPlan.NxTag);
            selectList.Add(electrodeProgramData.FloorPlan.NxTag);

            // The walk starts at the floor face and the datum face is passed as the stop face, so
            // it is collected but the walk does not continue through it. Datum and floor lead
            // selectList, so they come first in DatumFaces.
            GetDatumFace(electrodeProgramData.FloorPlan.NxTag, selectList, askList, electrodeProgramData.DatumPlan.NxTag);

            // Tags are turned back into CamFaces; tags that are not in AllCamFaces are dropped.
            foreach (Tag tag in selectList)
            {
                var camFace = electrodeProgramData.AllCamFaces.FirstOrDefault(f => f.NxTag == tag);
                if (camFace != null)
                {
                    electrodeProgramData.DatumFaces.Add(camFace);
                }
            }
        }

        /// <summary>
        /// Collects the faces connected to the start face by adjacency. Every
        /// adjacent face is added to selectList once; the face given as
        /// datumPlanTag is collected but not expanded further.
        /// </summary>
        private void GetDatumFace(
            Tag face,
            List<Tag> selectList,
            List<Tag> askList,
            Tag datumPlanTag)
        {
            // The hash sets mirror the lists passed in, so membership tests are constant time
            // while the lists keep their order.
            var processedFaces = new HashSet<Tag>(selectList);
            var checkedFaces = new HashSet<Tag>(askList);
            var queuedFaces = new HashSet<Tag> { face };
            // An explicit stack is used instead of recursion, so a long chain of adjacent faces
            // does not deepen the call stack.
            var pendingFaces = new Stack<Tag>();
            pendingFaces.Push(face);

            while (pendingFaces.Count > 0)
            {
                Tag currentFace = pendingFaces.Pop();
                // queuedFaces tracks what is currently on the stack, so a face reachable from
                // several neighbours is pushed once at a time.
                queuedFaces.Remove(currentFace);

                // Process each physical face at most once.
                if (!checkedFaces.Add(currentFace))
                    continue;
                if (checkedFaces.Count > MaxTraversalNodeCount)
                {
                    throw new AnalysisTraversalLimitException(
                        "电极相邻面数量超过安全上限 " + MaxTraversalNodeCount + "，已停止分析。");
                }

                // askList records the faces whose neighbours were queried, in the order they were
                // expanded.
                askList.Add(currentFace);
                ufSession.Modl.AskAdjacFaces(currentFace, out Tag[] adjacFaceTags);
                if (adjacFaceTags == null)
                    continue;

                foreach (var adjFaceTag in adjacFaceTags)
                {
                    // Every neighbour is collected, including the stop face and faces that will
                    // never be expanded, as long as it is not already in selectList.
                    if (processedFaces.Add(adjFaceTag))
                    {
                        selectList.Add(adjFaceTag);
                    }

                    // The stop face is not walked into.
                    if (adjFaceTag.Equals(datumPlanTag) ||
                        checkedFaces.Contains(adjFaceTag) ||
                        !queuedFaces.Add(adjFaceTag))
                    {
                        continue;
                    }

                    // Faces are pushed only if not yet expanded, not already queued and not the
                    // stop face.
                    pendingFaces.Push(adjFaceTag);
                }
            }
        }

        /// <summary>
        /// Datum side faces are taken from the faces adjacent to the datum plane
        /// that belong to the datum faces and do not lie above the datum level.
        /// Inclined faces go to the steep list, vertical faces to the side list.
        /// </summary>
        private void GetDatumSteepFaces()
        {
            // Only faces directly adjacent to the datum face are considered.
            ufSession.Modl.AskAdjacFaces(electrodeProgramData.DatumPlan.NxTag, out Tag[] datumAdjacentFaces);

            foreach (var adjTag in datumAdjacentFaces)
            {
                // A neighbour must also be one of the datum faces found by GetDatumFaces; other
                // neighbours are skipped.
                var adjFace = electrodeProgramData.DatumFaces.FirstOrDefault(f => f.NxTag == adjTag);
                // Faces whose centre lies above DatumZLevel are skipped, so only faces at or below
                // the datum can become datum steep or side faces.
                if (adjFace == null || adjFace.GetCenterZ() > electrodeProgramData.DatumZLevel)
                {
                    continue;
                }
                // A normal Z magnitude strictly between 0.001 and 1 goes to DatumSteep, and at
                // most 1e-6 goes to DatumSide. Magnitudes above 1e-6 up to 0.001, or exactly 1, go
                // to neither list.
                if (Math.Abs(adjFace.WcsDirection[2]) > HeightTolerance && Math.Abs(adjFace.WcsDirection[2]) < 1)
                {
                    electrodeProgramData.DatumSteep.Add(adjFace);
                }
                else if (Math.Abs(adjFace.WcsDirection[2]) <= DirectionTolerance)
                {
                    // Only the vertical datum side faces are recoloured; faces in the steep list
                    // keep their colour.
                    ufSession.Obj.SetColor(adjFace.NxTag, COLOR_DATUM_SIDE);
                    electrodeProgramData.DatumSide.Add(adjFace);
                }
            }
        }


        /// <summary>
        /// 获取倒角面.
        /// 
        /// 这里的倒角面按45度角识别。
        /// </summary>
        private void GetDatumChamfer()
        {
            // A face counts as a chamfer when its normal's X and Y each round to magnitude 0.7,
            // for example (0.7071, 0.7071, 0) or (-0.7071, 0.7071, 0). Each match overwrites
            // DatumChamfer, so the last matching face in DatumFaces order is kept.
            foreach (CamFace camFace in electrodeProgramData.DatumFaces)
            {
                if (Math.Abs(Math.Round(camFace.WcsDirection[0], 1)) == 0.7 && Math.Abs(Math.Round(camFace.WcsDirection[1], 1)) == 0.7)
                {
                    electrodeProgramData.DatumChamfer = camFace;
                }
            }
        }


        /// <summary>
        /// 识别电极顶面是否存在凸出与凹陷的特征.
        /// </summary>
        private void GetConvexAndConcave()
        {
            // Each non-datum top face is judged only by the centre heights of its direct
            // neighbours.
            foreach (CamFace face in electrodeProgramData.DirectionTopFaces_NonDatum)
            {
                ufSession.Modl.AskAdjacFaces(face.NxTag, out Tag[] adjacFaceTags);

                bool isConvex = false;
                bool isConcave = false;

                foreach (var adjTag in adjacFaceTags)
                {
                    var adjFace = electrodeProgramData.AllCamFaces.FirstOrDefault(f => f.NxTag == adjTag);
                    if (adjFace == null)
                        continue;

                    // Any neighbour centred higher sets isConvex and any centred lower sets
                    // isConcave; neighbours at exactly the same height set neither.
                    if (adjFace.GetCenterZ() > face.GetCenterZ())
                    {
                        isConvex = true;
                    }
                    else if (adjFace.GetCenterZ() < face.GetCenterZ())
                    {
                        isConcave = true;
                    }
                    // Once both flags are set, the remaining neighbours cannot change the outcome.
                    if (isConvex && isConcave)
                        break;
                }

                // A face with only lower neighbours goes into Convex; every other face, including
                // one with no resolved neighbours or only higher ones, goes into Concave.
                if (isConcave && !isConvex)
                    electrodeProgramData.Convex.Add(face);
                else
                    electrodeProgramData.Concave.Add(face);
            }
        }

        /// <summary>
        /// 创建顶面包围边界框.
        /// </summary>
        /// <param name="detailedBox">详细包围盒数据</param>
        /// <returns>创建的线条Tag列表</returns>
        public List<Tag> SetTopBountary(DetailedBox detailedBox)
        {
            // A null box yields an empty list and no geometry is created.
            List<Tag> line_Tags = new List<Tag>();

            if (detailedBox == null)
                return line_Tags;

            // The rectangle extends 5 beyond the WCS X/Y extents and lies 3 above MaxZ; with WCS X
            // from -20 to 20 and MaxZ 30, the lines run from X -25 to 25 at Z 33.
            double margin = 5;
            double zLevel = detailedBox.MaxZ + 3;

            // 计算边界坐标
            double minX = detailedBox.WcsMinX - margin;
            double maxX = detailedBox.WcsMaxX + margin;
            double minY = detailedBox.WcsMinY - margin;
            double maxY = detailedBox.WcsMaxY + margin;

            UFCurve.Line lineInput = default(UFCurve.Line);
            Tag line1;
            Tag line2;
            Tag line3;
            Tag line4;

            // 底边：从左下到右下
            lineInput.start_point = new double[] { minX, minY, zLevel };
            lineInput.end_point = new double[] { maxX, minY, zLevel };
            // The four lines are created corner to corner, each starting where the previous one
            // ended, so they form one closed rectangle.
            ufSession.Curve.CreateLine(ref lineInput, out line1);
            line_Tags.Add(line1);

            // 右边：从右下到右上
            lineInput.start_point = new double[] { maxX, minY, zLevel };
            lineInput.end_point = new double[] { maxX, maxY, zLevel };
            ufSession.Curve.CreateLine(ref lineInput, out line2);
            line_Tags.Add(line2);

            // 顶边：从右上到左上
            lineInput.start_point = new double[] { maxX, maxY, zLevel };
            lineInput.end_point = new double[] { minX, maxY, zLevel };
            ufSession.Curve.CreateLine(ref lineInput, out line3);
            line_Tags.Add(line3);

            // 左边：从左上到左下
            lineInput.start_point = new double[] { minX, maxY, zLevel };
            lineInput.end_point = new double[] { minX, minY, zLevel };
            ufSession.Curve.CreateLine(ref lineInput, out line4);
            line_Tags.Add(line4);

            // All four lines get the same colour, layer and blank status; Analysis stores the
            // returned tags in TopRoughTags.
            foreach (var tag in line_Tags)
            {
                ufSession.Obj.SetColor(tag, 123);
                ufSession.Obj.SetLayer(tag, 256);
                ufSession.Obj.SetBlankStatus(tag, 1);
            }

            return line_Tags;
        }

        /// <summary>
        /// Called when the traversal count exceeds MaxTraversalNodeCount.
        /// This is an analysis-specific error, not a .NET integer overflow.
        /// </summary>
        private sealed class AnalysisTraversalLimitException : InvalidOperationException
        {
            /// <summary>
            /// Only forwards the message; Analysis catches this type separately and reports its
            /// message with the stack trace.
            /// </summary>
            public AnalysisTraversalLimitException(string message) : base(message)
            {
            }
        }
    }
}
