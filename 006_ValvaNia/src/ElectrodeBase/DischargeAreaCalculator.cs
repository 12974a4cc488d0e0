/*
 * Computes the area enclosed by a set of solid edges, or by the boundary edges of selected faces,
 * when they are projected along the discharge direction onto the plane perpendicular to it. Each
 * edge is sampled through the NX evaluator into a 2D curve that holds its endpoints, end angles
 * and a signed area from Green's theorem. Curves lying at one depth are grouped into layers,
 * duplicates are dropped, and a half-edge graph is walked to find closed loops in each connected
 * component. Candidates whose bounding boxes overlap are treated as one region and contribute only
 * their largest area, while separated regions are summed. TryCalculateFromFaces only gathers edges
 * and hands them to TryCalculateFromEdges, which does the validation and builds the error text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 按放电方向计算所选边沿投影得到的封闭环面积。
    /// 该工具面向电极底面的完整边界环，不负责根据普通曲线自动推断不明确的面形。
    /// </summary>
    internal static class DischargeAreaCalculator
    {
        /// <summary>
        /// Minimum length for a usable direction vector or projected tangent; a shorter tangent is
        /// replaced by a chord between samples.
        /// </summary>
        private const double DirectionTolerance = 1e-9;
        /// <summary>
        /// Projected size below which an edge counts as a point, and also the slack used when
        /// comparing loop bounding boxes; FindOrAddNode merges endpoints at the same 1e-3 distance
        /// through its squared value.
        /// </summary>
        private const double ChainingTolerance = 1e-3;
        /// <summary>
        /// Largest depth spread along the direction for an edge to count as flat, and the largest
        /// depth gap that still puts two edges in one layer.
        /// </summary>
        private const double DepthTolerance = 2e-3;
        /// <summary>
        /// Grid step used to round projected samples into duplicate signatures.
        /// </summary>
        private const double DuplicateTolerance = 1e-4;
        /// <summary>
        /// Areas at or below this are treated as empty, both for each loop component and for the
        /// final result.
        /// </summary>
        private const double AreaTolerance = 1e-8;
        private const int SignatureSampleCount = 32;
        /// <summary>
        /// Number of equal parameter intervals per edge. It gives 33 sample points for bounds,
        /// depth and signature, and 32 subintervals for the area quadrature.
        /// </summary>
        private const int IntegrationIntervalCount = 32;

        /// <summary>
        /// 从所选边集合中汇总多个独立封闭环的投影面积。
        /// </summary>
        /// <param name="selectedObjects">用户选择的所有对象；仅处理其中的实体边。</param>
        /// <param name="electrodeBodyTags">当前电极允许使用的 NX Body 标签。</param>
        /// <param name="dischargeDirection">电极坐标系中的放电方向。</param>
        /// <param name="area">计算得到的投影面积。</param>
        /// <param name="errorMessage">失败时给用户展示的说明。</param>
        /// <returns>当所选边能够构成至少一个有效面积环路时返回 <c>true</c>。</returns>
        public static bool TryCalculateFromEdges(
            IEnumerable<TaggedObject> selectedObjects,
            IEnumerable<Tag> electrodeBodyTags,
            double[] dischargeDirection,
            out double area,
            out string errorMessage)
        {
            area = 0;
            errorMessage = string.Empty;

            // Only Edge objects are kept, and duplicates by tag collapse to the first instance, so
            // an edge selected twice is processed once.
            Edge[] edges = (selectedObjects ?? Enumerable.Empty<TaggedObject>())
                .OfType<Edge>()
                .GroupBy(edge => edge.Tag)
                .Select(group => group.First())
                .ToArray();
            if (edges.Length == 0)
            {
                errorMessage = "请选择电极形体上的实体边。普通曲线不能用于定位放电轮廓。";
                return false;
            }

            // A null or empty list of allowed bodies rejects every selection, because the owner
            // check below needs at least one tag to match.
            HashSet<Tag> allowedBodyTags = new HashSet<Tag>(electrodeBodyTags ?? Enumerable.Empty<Tag>());
            if (allowedBodyTags.Count == 0)
            {
                errorMessage = "当前电极没有可用于投影面积计算的形体实体。";
                return false;
            }
            // Every edge must belong to one of the allowed bodies; a single foreign or ownerless
            // edge stops the whole calculation instead of being skipped.
            Body[] owners = edges.Select(edge => edge.GetBody()).ToArray();
            if (owners.Any(body => body == null) || owners.Any(body => !allowedBodyTags.Contains(body.Tag)))
            {
                errorMessage = "所选边中包含不属于当前电极形体的边，已停止计算。";
                return false;
            }

            double[] normalizedDirection;
            // Any exception from the coordinate conversion is treated the same as a null result,
            // so both end in the invalid-direction message below.
            try
            {
                normalizedDirection = CalcTools.WcsDirToAbsDir(dischargeDirection);
            }
            catch (Exception)
            {
                normalizedDirection = null;
            }
            // A direction that is null, has fewer than three elements or has zero length fails
            // here. A valid one is scaled to unit length, so depth values become true distances
            // along it.
            if (!TryNormalize(normalizedDirection, out double[] direction))
            {
                errorMessage = "当前放电方向无效，无法计算投影面积。";
                return false;
            }

            // u, v and the direction form a right-handed frame, so a loop running
            // counter-clockwise around the direction has a positive signed area in (u, v).
            CreateProjectionAxes(direction, out double[] axisU, out double[] axisV);
            try
            {
                area = GetSummedClosedLoopArea(edges, axisU, axisV, direction);
                // The area threshold is checked inside the try, so a traversal that runs cleanly
                // but finds no loop gets the specific message asking for the complete outer edges.
                if (area <= AreaTolerance)
                {
                    errorMessage = "所选边沿放电方向投影后没有形成有效闭环，请补选该底面的完整外围边。";
                    area = 0;
                    return false;
                }
            }
            catch (Exception ex)
            {
                area = 0;
                // The exception message and stack trace are appended to the text shown to the
                // user.
                errorMessage = "投影放电面积计算失败：" + ex.Message + ex.StackTrace;
                return false;
            }
            // NaN passes the earlier <= comparison because any comparison with NaN is false, so
            // this second check is what rejects NaN and infinite totals.
            if (area <= AreaTolerance || double.IsNaN(area) || double.IsInfinity(area))
            {
                area = 0;
                errorMessage = "所选曲线没有包围出有效的投影面积。";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 从所选实体面提取边界并汇总多个外部边界环的投影面积。
        /// </summary>
        public static bool TryCalculateFromFaces(
            IEnumerable<TaggedObject> selectedObjects,
            IEnumerable<Tag> electrodeBodyTags,
            double[] dischargeDirection,
            out double area,
            out string errorMessage)
        {
            area = 0;
            errorMessage = string.Empty;

            // Faces are deduplicated by tag in the same way as edges before ownership is checked.
            Face[] faces = (selectedObjects ?? Enumerable.Empty<TaggedObject>())
                .OfType<Face>()
                .GroupBy(face => face.Tag)
                .Select(group => group.First())
                .ToArray();
            if (faces.Length == 0)
            {
                errorMessage = "请选择电极形体上的实体面。";
                return false;
            }

            HashSet<Tag> allowedBodyTags = new HashSet<Tag>(electrodeBodyTags ?? Enumerable.Empty<Tag>());
            if (allowedBodyTags.Count == 0)
            {
                errorMessage = "当前电极没有可用于投影面积计算的形体实体。";
                return false;
            }
            Body[] owners = faces.Select(face => face.GetBody()).ToArray();
            if (owners.Any(body => body == null) || owners.Any(body => !allowedBodyTags.Contains(body.Tag)))
            {
                errorMessage = "所选面中包含不属于当前电极形体的面，已停止计算。";
                return false;
            }

            Edge[] boundaryEdges;
            try
            {
                // An edge shared by two selected faces appears in both GetEdges results and is
                // kept once, and a face returning null contributes nothing. All edges of each face
                // are gathered, and the later region merging decides which loop counts.
                boundaryEdges = faces
                    .SelectMany(face => face.GetEdges() ?? new Edge[0])
                    .GroupBy(edge => edge.Tag)
                    .Select(group => group.First())
                    .ToArray();
            }
            catch (Exception ex)
            {
                errorMessage = "读取所选面的边界失败：" + ex.Message;
                return false;
            }
            if (boundaryEdges.Length == 0)
            {
                errorMessage = "所选面没有可用于投影面积计算的实体边界。";
                return false;
            }

            // The tag set already built is passed back in, so the edge path repeats the ownership
            // check against the same bodies.
            bool calculated = TryCalculateFromEdges(boundaryEdges, allowedBodyTags, dischargeDirection, out area, out errorMessage);
            if (!calculated && !string.IsNullOrEmpty(errorMessage))
            {
                // Only the subject wording of the edge-path messages is rewritten so that they
                // refer to face boundaries; the rest of the text is unchanged.
                errorMessage = errorMessage.Replace("所选边", "所选面边界").Replace("所选曲线", "所选面边界");
            }
            return calculated;
        }

        /// <summary>
        /// Edges that project to a point are dropped first, so side edges running parallel to the
        /// direction never enter the graph.
        /// </summary>
        private static double GetSummedClosedLoopArea(Edge[] edges, Double[] axisU, Double[] axisV, Double[] projectionNormal)
        {
            List<ProjectedCurve> curves = new List<ProjectedCurve>();
            foreach (Edge edge in edges)
            {
                ProjectedCurve projected = CreateProjectedCurve(edge, axisU, axisV, projectionNormal);
                if (projected != null)
                {
                    curves.Add(projected);
                }
            }
            if (curves.Count == 0)
            {
                return 0;
            }

            // Only curves whose depth varies by at most DepthTolerance, meaning planar edges
            // perpendicular to the direction, take part in layering. Sorting by depth lets the
            // layers form in ascending order.
            List<ProjectedCurve> commonDepthCurves = curves
                .Where(curve => curve.MaximumDepth - curve.MinimumDepth <= DepthTolerance)
                .OrderBy(curve => curve.Depth)
                .ToList();

            List<LoopAreaCandidate> areaCandidates = new List<LoopAreaCandidate>();
            // Each depth layer is deduplicated and searched for loops on its own, so edges at
            // different heights are never chained together even when their projections touch.
            foreach (List<ProjectedCurve> layer in CreateDepthLayers(commonDepthCurves))
            {
                areaCandidates.AddRange(GetConnectedLoopCandidates(RemoveDuplicateCurves(layer)));
            }
            // If no flat layer yields a loop, for example when the boundary is made of sloped
            // edges, all projected curves are deduplicated together and searched as one set
            // regardless of depth.
            if (areaCandidates.Count == 0)
            {
                areaCandidates.AddRange(GetConnectedLoopCandidates(RemoveDuplicateCurves(curves)));
            }

            // Loops from several layers can describe the same footprint, such as the top and
            // bottom outline of a straight wall; overlapping candidates collapse to their largest
            // area instead of being added.
            return SumSpatiallyDistinctAreas(areaCandidates);
        }

        /// <summary>
        /// Greedy grouping: each curve joins the first existing layer whose current mean depth is
        /// within DepthTolerance, and otherwise starts a new layer. With depths 0, 0.001 and
        /// 0.0024, the second curve joins the first (mean 0.0005), and the third joins as well
        /// because 0.0024 − 0.0005 = 0.0019.
        /// </summary>
        private static IEnumerable<List<ProjectedCurve>> CreateDepthLayers(IList<ProjectedCurve> curves)
        {
            List<List<ProjectedCurve>> layers = new List<List<ProjectedCurve>>();
            foreach (ProjectedCurve curve in curves)
            {
                List<ProjectedCurve> layer = layers.FirstOrDefault(
                    item => Math.Abs(item.Average(p => p.Depth) - curve.Depth) <= DepthTolerance);
                if (layer == null)
                {
                    layer = new List<ProjectedCurve>();
                    layers.Add(layer);
                }
                layer.Add(curve);
            }
            return layers;
        }

        /// <summary>
        /// Keeps the first curve for each signature. Because signatures ignore direction, the same
        /// projected edge traversed either way is kept once.
        /// </summary>
        private static List<ProjectedCurve> RemoveDuplicateCurves(IEnumerable<ProjectedCurve> curves)
        {
            List<ProjectedCurve> results = new List<ProjectedCurve>();
            HashSet<string> seenSignatures = new HashSet<string>(StringComparer.Ordinal);
            foreach (ProjectedCurve curve in curves)
            {
                if (seenSignatures.Add(curve.Signature))
                {
                    results.Add(curve);
                }
            }
            return results;
        }

        /// <summary>
        /// Builds a planar half-edge graph in which each curve adds a forward half-edge at an even
        /// index and its reverse at the next odd index, so id ^ 1 is the twin. Outgoing half-edges
        /// at each node are sorted by departure angle, and face walking then starts from each
        /// unvisited half-edge.
        /// </summary>
        private static List<LoopAreaCandidate> GetConnectedLoopCandidates(IList<ProjectedCurve> curves)
        {
            List<LoopAreaCandidate> results = new List<LoopAreaCandidate>();
            if (curves.Count == 0)
            {
                return results;
            }

            List<ProjectedPoint> nodes = new List<ProjectedPoint>();
            List<HalfEdge> halfEdges = new List<HalfEdge>();
            List<List<int>> outgoing = new List<List<int>>();
            foreach (ProjectedCurve curve in curves)
            {
                // Endpoints within ChainingTolerance of an existing node reuse that node, which is
                // what joins separately sampled edges into a chain; a closed edge gets the same
                // node for both ends.
                int startNodeId = FindOrAddNode(nodes, outgoing, curve.Start);
                int endNodeId = FindOrAddNode(nodes, outgoing, curve.End);
                int forwardId = halfEdges.Count;
                halfEdges.Add(new HalfEdge
                {
                    From = startNodeId,
                    To = endNodeId,
                    Angle = curve.StartAngle,
                    SignedArea = curve.SignedArea
                });
                // The reverse half-edge leaves End pointing back into the curve and carries the
                // negated area, so walking a loop in either direction gives the same magnitude.
                halfEdges.Add(new HalfEdge
                {
                    From = endNodeId,
                    To = startNodeId,
                    Angle = curve.ReverseEndAngle,
                    SignedArea = -curve.SignedArea
                });
                outgoing[startNodeId].Add(forwardId);
                outgoing[endNodeId].Add(forwardId + 1);
            }
            foreach (List<int> halfEdgeIds in outgoing)
            {
                // Atan2 angles lie in [−π, π], and ascending order gives the counter-clockwise
                // order of departures around the node that GetNextHalfEdge relies on.
                halfEdgeIds.Sort((left, right) => halfEdges[left].Angle.CompareTo(halfEdges[right].Angle));
            }

            // Connected components decide which candidate a loop's area goes to. Each candidate's
            // bounds span its component's nodes, which are edge endpoints and not the interior
            // samples of curved edges.
            int[] componentNodeIds = GetNodeComponentIds(nodes.Count, halfEdges);
            Dictionary<int, LoopAreaCandidate> boundsByComponent = new Dictionary<int, LoopAreaCandidate>();
            for (int nodeIndex = 0; nodeIndex < nodes.Count; nodeIndex++)
            {
                int componentId = componentNodeIds[nodeIndex];
                LoopAreaCandidate bounds;
                if (!boundsByComponent.TryGetValue(componentId, out bounds))
                {
                    bounds = new LoopAreaCandidate();
                    boundsByComponent.Add(componentId, bounds);
                }
                bounds.Include(nodes[nodeIndex]);
            }

            // Marking half-edges as visited means a face already traced is not walked again from
            // another of its edges; the guard caps a walk at one more step than there are
            // half-edges.
            bool[] visited = new bool[halfEdges.Count];
            for (int startId = 0; startId < halfEdges.Count; startId++)
            {
                if (visited[startId])
                {
                    continue;
                }

                int currentId = startId;
                double loopArea = 0;
                int guard = 0;
                while (!visited[currentId] && guard <= halfEdges.Count)
                {
                    visited[currentId] = true;
                    loopArea += halfEdges[currentId].SignedArea;
                    currentId = GetNextHalfEdge(currentId, halfEdges, outgoing);
                    guard++;
                }
                // Only a walk that returns to its starting half-edge is a closed face. Both the
                // inner faces and the outer face of a component are found, and keeping the largest
                // absolute sum gives the outer boundary: a unit square split by a diagonal yields
                // faces of 0.5, 0.5 and 1, and keeps 1.
                if (currentId == startId)
                {
                    LoopAreaCandidate candidate = boundsByComponent[componentNodeIds[halfEdges[startId].From]];
                    candidate.Area = Math.Max(candidate.Area, Math.Abs(loopArea));
                }
            }

            // Components without any closed face, such as an open chain of edges, keep area 0 and
            // are dropped.
            results.AddRange(boundsByComponent.Values.Where(candidate => candidate.Area > AreaTolerance));
            return results;
        }

        /// <summary>
        /// Union–find over nodes. Only even (forward) half-edges are visited, because each twin
        /// joins the same two nodes. Every entry is finally replaced by its root, so callers can
        /// compare ids directly.
        /// </summary>
        private static int[] GetNodeComponentIds(int nodeCount, IList<HalfEdge> halfEdges)
        {
            int[] parents = Enumerable.Range(0, nodeCount).ToArray();
            for (int i = 0; i < halfEdges.Count; i += 2)
            {
                Union(parents, halfEdges[i].From, halfEdges[i].To);
            }
            for (int i = 0; i < nodeCount; i++)
            {
                parents[i] = FindRoot(parents, i);
            }
            return parents;
        }

        private static void Union(int[] parents, int left, int right)
        {
            int leftRoot = FindRoot(parents, left);
            int rightRoot = FindRoot(parents, right);
            if (leftRoot != rightRoot)
            {
                // The right root is attached under the left root. No rank is kept; path halving in
                // FindRoot keeps the chains short.
                parents[rightRoot] = leftRoot;
            }
        }

        private static int FindRoot(int[] parents, int node)
        {
            while (parents[node] != node)
            {
                // Path halving: each node on the way up is repointed to its grandparent.
                parents[node] = parents[parents[node]];
                node = parents[node];
            }
            return node;
        }

        /// <summary>
        /// Candidates whose bounding boxes touch or overlap within ChainingTolerance are grouped,
        /// also transitively, and each group contributes only its largest area. Two 10×10 islands
        /// 50 apart sum to 200, while a 10×10 outline with a 4×4 inner loop overlaps it, so the
        /// result is 100 and the inner loop is not subtracted.
        /// </summary>
        private static double SumSpatiallyDistinctAreas(IList<LoopAreaCandidate> candidates)
        {
            if (candidates.Count == 0)
            {
                return 0;
            }

            int[] parent = Enumerable.Range(0, candidates.Count).ToArray();
            for (int i = 0; i < candidates.Count; i++)
            {
                for (int j = i + 1; j < candidates.Count; j++)
                {
                    if (candidates[i].Overlaps(candidates[j], ChainingTolerance))
                    {
                        Union(parent, i, j);
                    }
                }
            }

            Dictionary<int, double> areasByComponent = new Dictionary<int, double>();
            for (int i = 0; i < candidates.Count; i++)
            {
                int componentId = FindRoot(parent, i);
                double componentArea;
                areasByComponent.TryGetValue(componentId, out componentArea);
                areasByComponent[componentId] = Math.Max(componentArea, candidates[i].Area);
            }
            return areasByComponent.Values.Sum();
        }

        /// <summary>
        /// Samples the edge at 33 evenly spaced parameters to get its projected bounds and depth
        /// range. It returns null when the projected extent in both u and v is within
        /// ChainingTolerance.
        /// </summary>
        private static ProjectedCurve CreateProjectedCurve(Edge edge, Double[] axisU, Double[] axisV, Double[] projectionNormal)
        {
            UFSession ufSession = UFSession.GetUFSession();
            IntPtr evaluator = IntPtr.Zero;
            try
            {
                // The evaluator is native memory and is freed in the finally block, whether
                // evaluation succeeds or throws.
                ufSession.Eval.Initialize2(edge.Tag, out evaluator);
                double[] limits = new double[2];
                ufSession.Eval.AskLimits(evaluator, limits);

                ProjectedPoint[] samples = new ProjectedPoint[IntegrationIntervalCount + 1];
                double maxX = double.MinValue;
                double minX = double.MaxValue;
                double maxY = double.MinValue;
                double minY = double.MaxValue;
                double maxDepth = double.MinValue;
                double minDepth = double.MaxValue;
                for (int i = 0; i <= IntegrationIntervalCount; i++)
                {
                    double parameter = limits[0] + (limits[1] - limits[0]) * i / IntegrationIntervalCount;
                    double[] point = EvaluatePoint(ufSession, evaluator, parameter);
                    samples[i] = Project(point, axisU, axisV);
                    maxX = Math.Max(maxX, samples[i].X);
                    minX = Math.Min(minX, samples[i].X);
                    maxY = Math.Max(maxY, samples[i].Y);
                    minY = Math.Min(minY, samples[i].Y);
                    double depth = Dot(point, projectionNormal);
                    maxDepth = Math.Max(maxDepth, depth);
                    minDepth = Math.Min(minDepth, depth);
                }

                if (Math.Max(maxX - minX, maxY - minY) <= ChainingTolerance)
                {
                    return null;
                }

                ProjectedPoint tangentStart = EvaluateProjectedTangent(ufSession, evaluator, limits[0], axisU, axisV);
                ProjectedPoint tangentEnd = EvaluateProjectedTangent(ufSession, evaluator, limits[1], axisU, axisV);
                double tangentDirection = limits[1] - limits[0];
                // A zero-length tangent, as at a degenerate end, is replaced by the chord from the
                // first to the second sample, or from the second-to-last to the last.
                if (Length(tangentStart) <= DirectionTolerance)
                {
                    tangentStart = Subtract(samples[1], samples[0]);
                }
                if (Length(tangentEnd) <= DirectionTolerance)
                {
                    tangentEnd = Subtract(samples[IntegrationIntervalCount], samples[IntegrationIntervalCount - 1]);
                }
                // 曲线实际创建方向可能与其参数化方向相反。角度必须使用 NX 报告的
                // 实际轮廓方向；否则有转角的多边形会形成自相交边。
                if (tangentDirection < 0)
                {
                    tangentStart = Negate(tangentStart);
                    tangentEnd = Negate(tangentEnd);
                }

                // StartAngle is the departure direction at Start. ReverseEndAngle points back into
                // the curve from End, which is the departure direction of the reverse half-edge.
                return new ProjectedCurve
                {
                    Start = samples[0],
                    End = samples[IntegrationIntervalCount],
                    StartAngle = Math.Atan2(tangentStart.Y, tangentStart.X),
                    ReverseEndAngle = Math.Atan2(-tangentEnd.Y, -tangentEnd.X),
                    SignedArea = IntegrateSignedArea(ufSession, evaluator, limits[0], limits[1], axisU, axisV),
                    Signature = CreateDirectionIndependentSignature(samples),
                    MinimumDepth = minDepth,
                    MaximumDepth = maxDepth,
                    Depth = (minDepth + maxDepth) * 0.5
                };
            }
            finally
            {
                if (evaluator != IntPtr.Zero)
                {
                    ufSession.Eval.Free(evaluator);
                }
            }
        }

        /// <summary>
        /// Integrates ½∮(x dy − y dx) over the parameter range in 32 equal intervals. In each
        /// interval the integrand is evaluated at the symmetric pairs center ± halfLength·node and
        /// weighted by halfLength·weight; the final 0.5 is Green's theorem factor. Swapped limits
        /// flip the sign, and summed around a closed loop the result is the enclosed signed area in
        /// the (u, v) plane.
        /// </summary>
        private static double IntegrateSignedArea(UFSession ufSession, IntPtr evaluator,
                                                  double startParameter, double endParameter,
                                                  double[] axisU, double[] axisV)
        {
            double sum = 0;
            double intervalLength = (endParameter - startParameter) / IntegrationIntervalCount;
            for (int interval = 0; interval < IntegrationIntervalCount; interval++)
            {
                double a = startParameter + intervalLength * interval;
                double b = a + intervalLength;
                double center = (a + b) * 0.5;
                double halfLength = (b - a) * 0.5;
                for (int node = 0; node < GaussNodes.Length; node++)
                {
                    double offset = halfLength * GaussNodes[node];
                    sum += halfLength * GaussWeights[node] *
                           (EvaluateAreaIntegrand(ufSession, evaluator, center - offset, axisU, axisV) +
                            EvaluateAreaIntegrand(ufSession, evaluator, center + offset, axisU, axisV));
                }
            }
            return sum * 0.5;
        }

        /// <summary>
        /// Returns x·y′ − y·x′ for the projected point and its first parameter derivative, which is
        /// the integrand of the signed area.
        /// </summary>
        private static double EvaluateAreaIntegrand(UFSession ufSession, IntPtr evaluator,
                                                    double parameter, double[] axisU, double[] axisV)
        {
            double[] point = new double[3];
            double[] derivative = new double[3];
            ufSession.Eval.Evaluate(evaluator, 1, parameter, point, derivative);
            double x = Dot(point, axisU);
            double y = Dot(point, axisV);
            double dx = Dot(derivative, axisU);
            double dy = Dot(derivative, axisV);
            return x * dy - y * dx;
        }

        /// <summary>
        /// Asks for zero derivatives, so only the point array is filled.
        /// </summary>
        private static double[] EvaluatePoint(UFSession ufSession, IntPtr evaluator, double parameter)
        {
            double[] point = new double[3];
            ufSession.Eval.Evaluate(evaluator, 0, parameter, point, new double[3]);
            return point;
        }

        /// <summary>
        /// Only the derivative is projected, giving a 2D tangent in (u, v) whose length may be
        /// zero.
        /// </summary>
        private static ProjectedPoint EvaluateProjectedTangent(UFSession ufSession, IntPtr evaluator,
                                                               double parameter, double[] axisU, double[] axisV)
        {
            double[] point = new double[3];
            double[] derivative = new double[3];
            ufSession.Eval.Evaluate(evaluator, 1, parameter, point, derivative);
            return new ProjectedPoint(Dot(derivative, axisU), Dot(derivative, axisV));
        }

        /// <summary>
        /// Builds the signature from the samples in both orders and keeps the ordinally smaller
        /// string, so a projected curve traversed in either direction yields one key.
        /// </summary>
        private static string CreateDirectionIndependentSignature(ProjectedPoint[] samples)
        {
            string forwardSignature = CreateSignature(samples);
            string reverseSignature = CreateSignature(Enumerable.Reverse(samples));
            return string.CompareOrdinal(forwardSignature, reverseSignature) <= 0
                ? forwardSignature
                : reverseSignature;
        }

        /// <summary>
        /// Each sample becomes rounded integer coordinates on a 1e-4 grid, for example (1.23456, 0)
        /// becomes "12346,0;".
        /// </summary>
        private static string CreateSignature(IEnumerable<ProjectedPoint> samples)
        {
            StringBuilder builder = new StringBuilder();
            foreach (ProjectedPoint sample in samples)
            {
                long x = (long)Math.Round(sample.X / DuplicateTolerance);
                long y = (long)Math.Round(sample.Y / DuplicateTolerance);
                builder.Append(x.ToString(CultureInfo.InvariantCulture));
                builder.Append(',');
                builder.Append(y.ToString(CultureInfo.InvariantCulture));
                builder.Append(';');
            }
            return builder.ToString();
        }

        /// <summary>
        /// Linear search for an existing node within a distance of 1e-3 (1e-6 squared) that returns
        /// the first match. A new node also gets an empty outgoing list, so the two lists stay
        /// index-aligned.
        /// </summary>
        private static int FindOrAddNode(List<ProjectedPoint> nodes, List<List<int>> outgoing, ProjectedPoint point)
        {
            double toleranceSquared = 1e-6;
            for (int i = 0; i < nodes.Count; i++)
            {
                double dx = nodes[i].X - point.X;
                double dy = nodes[i].Y - point.Y;
                if (dx * dx + dy * dy <= toleranceSquared)
                {
                    return i;
                }
            }
            nodes.Add(point);
            outgoing.Add(new List<int>());
            return nodes.Count - 1;
        }

        /// <summary>
        /// Face walking step: at the end node it finds the twin (id ^ 1) in the angle-sorted list
        /// and takes the entry just before it, wrapping around. That is the next departure
        /// clockwise from the way back. At a node of degree two this continues along the other
        /// edge; at a node with one edge the only entry is the twin, so the walk turns back.
        /// </summary>
        private static int GetNextHalfEdge(int halfEdgeId, IList<HalfEdge> halfEdges, IList<List<int>> outgoing)
        {
            HalfEdge edge = halfEdges[halfEdgeId];
            List<int> nodeEdges = outgoing[edge.To];
            int oppositeId = halfEdgeId ^ 1;
            int oppositeIndex = nodeEdges.IndexOf(oppositeId);
            if (oppositeIndex < 0)
            {
                throw new InvalidOperationException("曲线端点拓扑不完整。");
            }
            int nextIndex = (oppositeIndex - 1 + nodeEdges.Count) % nodeEdges.Count;
            return nodeEdges[nextIndex];
        }

        private static void CreateProjectionAxes(Double[] normal, out Double[] axisU, out Double[] axisV)
        {
            // The helper axis must not be nearly parallel to the normal, or the cross product
            // would vanish. X is used unless the normal's x component is 0.9 or more in magnitude,
            // and then Y is used. For normal (0,0,1) this gives u = (0,−1,0) and v = (1,0,0).
            double[] helper = Math.Abs(normal[0]) < 0.9
                ? new double[] { 1, 0, 0 }
                : new double[] { 0, 1, 0 };
            axisU = Normalize(Cross(helper, normal));
            axisV = Normalize(Cross(normal, axisU));
        }

        private static ProjectedPoint Project(Double[] point, Double[] axisU, Double[] axisV)
        {
            return new ProjectedPoint(Dot(point, axisU), Dot(point, axisV));
        }

        private static double Dot(Double[] left, Double[] right)
        {
            return left[0] * right[0] + left[1] * right[1] + left[2] * right[2];
        }

        private static double[] Cross(Double[] left, Double[] right)
        {
            return new double[]
            {
                left[1] * right[2] - left[2] * right[1],
                left[2] * right[0] - left[0] * right[2],
                left[0] * right[1] - left[1] * right[0]
            };
        }

        private static double[] Normalize(Double[] vector)
        {
            double length = Math.Sqrt(Dot(vector, vector));
            return new double[] { vector[0] / length, vector[1] / length, vector[2] / length };
        }

        /// <summary>
        /// Only the first three components are read, so longer arrays are accepted.
        /// </summary>
        private static bool TryNormalize(Double[] direction, out Double[] normalizedDirection)
        {
            normalizedDirection = null;
            if (direction == null || direction.Length < 3)
            {
                return false;
            }

            double length = Math.Sqrt(Dot(direction, direction));
            if (length <= DirectionTolerance)
            {
                return false;
            }

            normalizedDirection = new double[]
            {
                direction[0] / length,
                direction[1] / length,
                direction[2] / length
            };
            return true;
        }

        private static ProjectedPoint Subtract(ProjectedPoint left, ProjectedPoint right)
        {
            return new ProjectedPoint(left.X - right.X, left.Y - right.Y);
        }

        private static ProjectedPoint Negate(ProjectedPoint point)
        {
            return new ProjectedPoint(-point.X, -point.Y);
        }

        private static double Length(ProjectedPoint point)
        {
            return Math.Sqrt(point.X * point.X + point.Y * point.Y);
        }

        /// <summary>
        /// Positive nodes of a symmetric Gauss rule on [−1, 1]. Each node is applied at both signs,
        /// so every interval uses eight evaluation points.
        /// </summary>
        private static readonly double[] GaussNodes = new double[]
        {
            0.1834346424956498,
            0.525532409916329,
            0.7966664774136267,
            0.9602898564975363
        };

        /// <summary>
        /// Weights paired by index with GaussNodes.
        /// </summary>
        private static readonly double[] GaussWeights = new double[]
        {
            0.3626837833783620,
            0.3137066458778873,
            0.2223810344533745,
            0.1012285362903763
        };

        /// <summary>
        /// Result of projecting one edge: the endpoints and end angles feed the half-edge graph,
        /// SignedArea feeds the loop sums, Signature drives deduplication and the depth fields
        /// drive layering.
        /// </summary>
        private sealed class ProjectedCurve
        {
            public ProjectedPoint Start { get; set; }
            public ProjectedPoint End { get; set; }
            public double StartAngle { get; set; }
            public double ReverseEndAngle { get; set; }
            public double SignedArea { get; set; }
            public string Signature { get; set; }
            public double MinimumDepth { get; set; }
            public double MaximumDepth { get; set; }
            public double Depth { get; set; }
        }

        private sealed class HalfEdge
        {
            public int From { get; set; }
            public int To { get; set; }
            public double Angle { get; set; }
            public double SignedArea { get; set; }
        }

        /// <summary>
        /// Holds the bounding box of one connected component together with the largest closed-face
        /// area found in it. It starts as an inverted empty box, so the first Include sets all four
        /// limits.
        /// </summary>
        private sealed class LoopAreaCandidate
        {
            public LoopAreaCandidate()
            {
                MinimumX = double.MaxValue;
                MaximumX = double.MinValue;
                MinimumY = double.MaxValue;
                MaximumY = double.MinValue;
            }

            public double Area { get; set; }
            public double MinimumX { get; private set; }
            public double MaximumX { get; private set; }
            public double MinimumY { get; private set; }
            public double MaximumY { get; private set; }

            public void Include(ProjectedPoint point)
            {
                MinimumX = Math.Min(MinimumX, point.X);
                MaximumX = Math.Max(MaximumX, point.X);
                MinimumY = Math.Min(MinimumY, point.Y);
                MaximumY = Math.Max(MaximumY, point.Y);
            }

            /// <summary>
            /// Boxes count as overlapping when they intersect, or when the gap between them is at
            /// most the tolerance on both axes.
            /// </summary>
            public bool Overlaps(LoopAreaCandidate other, double tolerance)
            {
                return MaximumX + tolerance >= other.MinimumX &&
                       other.MaximumX + tolerance >= MinimumX &&
                       MaximumY + tolerance >= other.MinimumY &&
                       other.MaximumY + tolerance >= MinimumY;
            }
        }

        private struct ProjectedPoint
        {
            public ProjectedPoint(double x, double y)
            {
                X = x;
                Y = y;
            }

            public double X;
            public double Y;
        }
    }
}
