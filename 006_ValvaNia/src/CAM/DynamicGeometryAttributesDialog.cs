/*
 * Reports geometric properties of the solid edge or face nearest to a point in an NX Block Styler
 * dialog. A Windows Forms timer polls the point block every 80 ms, and the point block's update
 * callback also triggers a query. When the point has moved, ExecuteQuery first looks for an edge
 * within 0.1 and otherwise a face within 2, searching the bodies of the display and work parts. It
 * stores the tangent or normal, radii, thickness, slot width, parameter ratio and curvature in
 * fields, and UpdateDisplay writes those, along with ABS and WCS coordinates and the angle to WCS
 * Z, into the list box. initialize_cb must run first because it binds the blocks, parts and UF
 * session that every query uses; face lists are cached per body and cleared when the dialog is
 * shown and on apply or cancel, which also stop the timer.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using ValvaNia.Base;

namespace ValvaNia.CAM
{
    public class DynamicGeometryAttributesDialog : DialogBase
    {
        /// <summary>
        /// Block handles looked up by name in initialize_cb; every query and display method
        /// dereferences them, so they are only usable after that callback has run.
        /// </summary>
        private NXOpen.BlockStyler.Group group0;
        private NXOpen.BlockStyler.SpecifyPoint point0;
        private NXOpen.BlockStyler.SpecifyVector vector0;
        private NXOpen.BlockStyler.Label label0;
        private NXOpen.BlockStyler.ListBox list_box0;

        /// <summary>
        /// Captured once in initialize_cb; body search, WCS conversion and the WCS axis helpers
        /// read these fields as they were captured then.
        /// </summary>
        private Part workPart;
        private Part displayPart;
        private UFSession ufs;
        /// <summary>
        /// Polling timer; it is null whenever polling is stopped, and StartPolling relies on that
        /// to build a fresh one after StopPolling has disposed the old one.
        /// </summary>
        private System.Windows.Forms.Timer _pollTimer;

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.DynamicGeometryAttributesDialog;
        protected override ResourceManager DlxLableResource => DynamicGeometryAttributesRes.ResourceManager;

        /// <summary>
        /// Lower bound for curve and edge lengths before they are used as divisors.
        /// </summary>
        private const double ZERO_TOLERANCE = 1e-08;
        /// <summary>
        /// Lower bound for squared edge length, parameter spans and vector length in Normalize;
        /// below it, values count as equal or as zero.
        /// </summary>
        private const double POINT_EQUAL_TOLERANCE = 1e-10;
        /// <summary>
        /// Smallest curvature radius accepted as finite; anything smaller is reported as infinite.
        /// </summary>
        private const double NORMAL_PROPERTY_TOLERANCE = 1e-08;
        /// <summary>
        /// Radii above this count as infinite, both when computed and when formatted for display.
        /// </summary>
        private const double GEOMETRY_INFINITY_LIMIT = 1e+06;
        /// <summary>
        /// Two faces count as facing each other only when the dot product of their unit normals is
        /// at most -0.85, that is, when the normals are roughly 148 degrees or more apart.
        /// </summary>
        private const double OPPOSITE_NORMAL_TOLERANCE = -0.85;
        /// <summary>
        /// Minimum overlap, in model units, that two face boxes must share along each axis
        /// perpendicular to the width axis.
        /// </summary>
        private const double OVERLAP_TOLERANCE = 0.05;
        /// <summary>
        /// Number of straight chords used to approximate a curve's length.
        /// </summary>
        private const int CURVE_LENGTH_SAMPLE_COUNT = 80;

        /// <summary>
        /// Results of the latest query, read by CalculateAngle and UpdateDisplay; ExecuteQuery
        /// rewrites every one of them on each query, so values from a previous edge or face never
        /// leak into the next display.
        /// </summary>
        private Point3d currentAbsPoint = new Point3d(0, 0, 0);
        private Point3d currentWcsPoint = new Point3d(0, 0, 0);
        private Vector3d currentVector = new Vector3d(0, 0, 1);
        private double currentAngle = 0;
        private DetectedType currentType = DetectedType.None;

        /// <summary>
        /// A minRadius of -1 means no finite minimum was found and is shown as the infinitesimal
        /// label; maxRadius uses positive infinity for the same purpose.
        /// </summary>
        private double minRadius = 0;
        private double maxRadius = 0;
        private double thickness = 0;
        private double slotWidth = 0;
        private double paramRatio = 0;
        private double edgeCurvatureRadius = 0;

        /// <summary>
        /// Face arrays keyed by body tag, filled lazily by FindFaceAtPoint so repeated polls do not
        /// re-query faces.
        /// </summary>
        private Dictionary<Tag, Face[]> _bodyFacesCache = new Dictionary<Tag, Face[]>();
        /// <summary>
        /// An X of double.MaxValue cannot match any real pick, so the next poll tick always sees a
        /// change and runs a query.
        /// </summary>
        private Point3d _lastPoint = new Point3d(double.MaxValue, 0, 0);

        /// <summary>
        /// Which kind of geometry the last query matched; this decides which property lines
        /// UpdateDisplay appends.
        /// </summary>
        private enum DetectedType { None, Edge, Face }

        public DynamicGeometryAttributesDialog() { }

        /// <summary>
        /// Creates and shows the dialog, reports any exception in an NX error box, and disposes the
        /// dialog in finally whether or not Show threw.
        /// </summary>
        public static void Main()
        {
            DynamicGeometryAttributesDialog theDialog = null;
            try
            {
                theDialog = new DynamicGeometryAttributesDialog();
                theDialog.Show();
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                theDialog?.Dispose(); theDialog = null;
            }
        }

        /// <summary>
        /// Binds the UI blocks, captures the work part, display part and UF session, and fills the
        /// list once with the initial zero values; errors are shown in a message box rather than
        /// thrown.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                group0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
                point0 = (NXOpen.BlockStyler.SpecifyPoint)theDialog.TopBlock.FindBlock("point0");
                vector0 = (NXOpen.BlockStyler.SpecifyVector)theDialog.TopBlock.FindBlock("vector0");
                label0 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label0");
                list_box0 = (NXOpen.BlockStyler.ListBox)theDialog.TopBlock.FindBlock("list_box0");

                ApplyResultTextStyle();

                workPart = theSession.Parts.Work;
                displayPart = theSession.Parts.Display;
                ufs = UFSession.GetUFSession();

                // At this point currentType is None, so only the ABS, WCS and angle lines appear,
                // all at zero.
                UpdateDisplay();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Turns on automatic progression for the point block, drops any cached face lists and
        /// starts the timer, so changes to the point block's value are queried even when no update
        /// callback fires.
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                point0.AutomaticProgression = true;
                _bodyFacesCache.Clear();
                StartPolling();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Creates the timer on first use only, attaching a single Tick handler, so repeated starts
        /// do not stack handlers.
        /// </summary>
        private void StartPolling()
        {
            if (_pollTimer == null)
            {
                _pollTimer = new System.Windows.Forms.Timer { Interval = 80 };
                _pollTimer.Tick += (s, e) => PollTick();
            }
            // Resetting the sentinel makes the first tick after a (re)start query the current
            // point even if it equals the last one seen.
            _lastPoint = new Point3d(double.MaxValue, 0, 0);
            _pollTimer.Start();
        }

        /// <summary>
        /// Queries only when some coordinate has moved by more than 0.0001 since the last query;
        /// for example, a pick at (5, 0, 0) after (5, 0, 0.00005) is skipped, while one at (5, 0,
        /// 0.001) runs ExecuteQuery.
        /// </summary>
        private void PollTick()
        {
            try
            {
                Point3d pt = point0.Point;
                if (Math.Abs(pt.X - _lastPoint.X) > 0.0001 ||
                    Math.Abs(pt.Y - _lastPoint.Y) > 0.0001 ||
                    Math.Abs(pt.Z - _lastPoint.Z) > 0.0001)
                {
                    // The point is recorded before querying, so a query that throws is not retried
                    // every 80 ms for the same point; the empty catch keeps timer ticks from
                    // raising errors.
                    _lastPoint = pt;
                    ExecuteQuery(pt);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Handles block changes: a new point runs a full query, while a changed vector only
        /// updates the angle and leaves the other results as they were; it always returns 0.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == point0)
                {
                    ExecuteQuery(point0.Point);
                    // After the query, the point block's step status is reset so that it can take
                    // another pick.
                    ResetPoint0();
                }
                else if (block == vector0)
                {
                    // Adopts the user's vector as is; CalculateAngle must run before UpdateDisplay
                    // so the shown angle matches the new vector.
                    currentVector = vector0.Vector;
                    CalculateAngle();
                    UpdateDisplay();
                }
                else if (block == list_box0)
                {
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Sets the point block's StepStatus property to 0; if that fails, the sentinel is reset so
        /// the next poll tick queries again.
        /// </summary>
        private void ResetPoint0()
        {
            try
            {
                using (PropertyList propList = ((UIBlock)point0).GetProperties())
                {
                    propList.SetInteger("StepStatus", 0);
                }
            }
            catch (Exception)
            {
                _lastPoint = new Point3d(double.MaxValue, 0, 0);
            }
        }

        /// <summary>
        /// Tries edges before faces, so a point within 0.1 of an edge is always reported as an edge
        /// even when it lies on a face; each branch sets every result field before the shared WCS,
        /// angle and display steps.
        /// </summary>
        private void ExecuteQuery(Point3d pt)
        {
            currentAbsPoint = pt;

            Edge edge = FindEdgeAtPoint(pt);
            if (edge != null)
            {
                currentType = DetectedType.Edge;
                currentVector = GetEdgeTangent(edge, pt);
                // The detected direction is written back to the vector block, so the vector shown
                // follows the geometry under the point.
                vector0.Vector = currentVector;
                paramRatio = GetEdgeParamRatio(edge, pt);
                edgeCurvatureRadius = GetEdgeCurvatureRadius(edge, pt);
                // Radius, thickness and slot width are not shown for edges, but they are reset to
                // their "none" values so that a later face display cannot reuse them.
                minRadius = -1;
                maxRadius = double.PositiveInfinity;
                thickness = 0;
                slotWidth = 0;
            }
            else
            {
                Face face = FindFaceAtPoint(pt);
                if (face != null)
                {
                    currentType = DetectedType.Face;
                    currentVector = GetFaceNormalExact(face, pt);
                    vector0.Vector = currentVector;
                    GetFaceRadiusRange(face, pt, out double radMin, out double radMax);
                    // Radii at or below 0.0001 are mapped to the sentinels, so for example a 0
                    // minimum becomes -1 and is shown as the infinitesimal label.
                    minRadius = radMin > 0.0001 ? radMin : -1;
                    maxRadius = radMax > 0.0001 ? radMax : double.PositiveInfinity;
                    thickness = GetFaceThickness(face, pt, currentVector);
                    slotWidth = GetSlotWidth(face, pt);
                    paramRatio = 0;
                    edgeCurvatureRadius = 0;
                }
                else
                {
                    currentType = DetectedType.None;
                    // With nothing found, the vector block's current value is kept, so the angle
                    // still reflects whatever vector the user last set.
                    currentVector = vector0.Vector;
                    minRadius = -1;
                    maxRadius = double.PositiveInfinity;
                    thickness = 0;
                    slotWidth = 0;
                    paramRatio = 0;
                    edgeCurvatureRadius = 0;
                }
            }

            // These steps run for all three outcomes, so the coordinates and the angle are always
            // refreshed.
            currentWcsPoint = ConvertAbsToWcs(currentAbsPoint);
            CalculateAngle();
            UpdateDisplay();
        }

        /// <summary>
        /// Stops polling and clears the face cache, so a later show starts with fresh face lists;
        /// it returns 0.
        /// </summary>
        public override int apply_cb()
        {
            StopPolling(); _bodyFacesCache.Clear();
            return 0;
        }

        public override int Cancel_cb()
        {
            StopPolling(); _bodyFacesCache.Clear();
            return 0;
        }

        /// <summary>
        /// Measures every edge of every candidate body with no bounding-box prefilter and keeps the
        /// single closest; it returns null unless that distance is under 0.1.
        /// </summary>
        private Edge FindEdgeAtPoint(Point3d point)
        {
            List<Body> candidateBodies = GetCandidateBodies();
            double closestDist = double.MaxValue;
            Edge foundEdge = null;
            foreach (Body body in candidateBodies)
            {
                foreach (Edge edge in body.GetEdges())
                {
                    double[] pos = new double[] { point.X, point.Y, point.Z };
                    double[] mp1 = new double[3], mp2 = new double[3];
                    double d;
                    // The query point goes in as a guess point with a null first object, and d
                    // receives its distance to the edge.
                    ufs.Modl.AskMinimumDist(Tag.Null, edge.Tag, 1, pos, 0, null, out d, mp1, mp2);
                    if (d < closestDist) { closestDist = d; foundEdge = edge; }
                }
            }
            return (foundEdge != null && closestDist < 0.1) ? foundEdge : null;
        }

        /// <summary>
        /// Returns the unit tangent at the point on the edge closest to the query point, or +Z when
        /// evaluation fails.
        /// </summary>
        private Vector3d GetEdgeTangent(Edge edge, Point3d point)
        {
            try
            {
                if (edge.SolidEdgeType == Edge.EdgeType.Linear)
                {
                    Point3d startPt, endPt;
                    edge.GetVertices(out startPt, out endPt);
                    // For a linear edge, the direction runs from the start vertex to the end
                    // vertex, so it is the same at every point and its sign follows vertex order.
                    return Normalize(new Vector3d(endPt.X - startPt.X, endPt.Y - startPt.Y, endPt.Z - startPt.Z));
                }
                double parm; double[] curvePoint = new double[3];
                // A curved edge is evaluated at the curve parameter of the projected point; if
                // that parameter cannot be found, the result is +Z.
                if (!TryGetClosestCurveParameter(edge, point, out parm, curvePoint)) return new Vector3d(0, 0, 1);
                double[] evaluatedPoint = new double[3], tangent = new double[3], curvature = new double[3], torsion = new double[3];
                double arcLen, curvatureRadius;
                ufs.Modl.AskCurveProps(edge.Tag, parm, evaluatedPoint, tangent, curvature, torsion, out arcLen, out curvatureRadius);
                return Normalize(new Vector3d(tangent[0], tangent[1], tangent[2]));
            }
            catch (Exception) { return new Vector3d(0, 0, 1); }
        }

        /// <summary>
        /// Linear edges give infinity, circular edges give their arc radius, and other curves are
        /// evaluated at the nearest parameter; any failure also gives infinity.
        /// </summary>
        private double GetEdgeCurvatureRadius(Edge edge, Point3d point)
        {
            try
            {
                if (edge.SolidEdgeType == Edge.EdgeType.Linear) return double.PositiveInfinity;
                if (edge.SolidEdgeType == Edge.EdgeType.Circular)
                {
                    UFCurve.Arc arc;
                    ufs.Curve.AskArcData(edge.Tag, out arc);
                    // An arc radius at or below 1e-8 is treated as having no usable curvature.
                    return arc.radius > NORMAL_PROPERTY_TOLERANCE ? arc.radius : double.PositiveInfinity;
                }
                double parm; double[] curvePoint = new double[3];
                if (!TryGetClosestCurveParameter(edge, point, out parm, curvePoint)) return double.PositiveInfinity;
                double[] pt = new double[3], tan = new double[3], curv = new double[3], tor = new double[3];
                double arcLen, curvRadius;
                ufs.Modl.AskCurveProps(edge.Tag, parm, pt, tan, curv, tor, out arcLen, out curvRadius);
                // The radius is taken as a magnitude; NaN, infinite, below 1e-8 or above 1e6 all
                // map to infinity, which UpdateDisplay shows as the infinity label.
                curvRadius = Math.Abs(curvRadius);
                return (!double.IsNaN(curvRadius) && !double.IsInfinity(curvRadius) && curvRadius >= NORMAL_PROPERTY_TOLERANCE && curvRadius <= GEOMETRY_INFINITY_LIMIT) ? curvRadius : double.PositiveInfinity;
            }
            catch (Exception) { return double.PositiveInfinity; }
        }

        /// <summary>
        /// Gives the arc-length fraction, from 0 to 1, of the nearest point along the edge from its
        /// start vertex; linear edges use a projection, and curved edges fall back to a chord ratio
        /// when parameters are unavailable.
        /// </summary>
        private double GetEdgeParamRatio(Edge edge, Point3d point)
        {
            try
            {
                if (edge.SolidEdgeType == Edge.EdgeType.Linear)
                    return GetLinearEdgeLengthRatio(edge, point);

                double parm;
                double[] curvePoint = new double[3];
                if (!TryGetClosestCurveParameter(edge, point, out parm, curvePoint))
                    return GetChordLengthRatio(edge, point);

                double startParm, endParm;
                if (!TryGetEdgeEndParameters(edge, out startParm, out endParm))
                    return GetChordLengthRatio(edge, point);

                // Example: start 0, end 4, nearest parameter 5 clamps to ratio 1 and
                // normalizedParm 4, so the sampled partial length equals the total and the result
                // is 1.
                double parameterRatio = GetClampedParameterRatio(startParm, endParm, parm);
                double normalizedParm = startParm + (endParm - startParm) * parameterRatio;
                double totalLength = ApproximateCurveLength(edge, startParm, endParm);
                // For a curve whose sampled length is effectively zero, the plain parameter ratio
                // is used instead of a length ratio.
                if (totalLength < ZERO_TOLERANCE)
                    return parameterRatio;

                double lengthToPoint = ApproximateCurveLength(edge, startParm, normalizedParm);
                return Math.Max(0, Math.Min(1, lengthToPoint / totalLength));
            }
            catch (Exception) { return 0; }
        }

        /// <summary>
        /// Projects the nearest point onto the start-to-end vector; for example, start (0,0,0), end
        /// (10,0,0) and nearest (3,0,0) give 30 / 100 = 0.3, clamped to the range 0 to 1.
        /// </summary>
        private double GetLinearEdgeLengthRatio(Edge edge, Point3d point)
        {
            try
            {
                Point3d startPt, endPt;
                edge.GetVertices(out startPt, out endPt);
                Point3d closestPt = GetClosestPointOnEdge(edge, point);
                Vector3d edgeVector = new Vector3d(endPt.X - startPt.X, endPt.Y - startPt.Y, endPt.Z - startPt.Z);
                Vector3d pointVector = new Vector3d(closestPt.X - startPt.X, closestPt.Y - startPt.Y, closestPt.Z - startPt.Z);
                double lengthSq = Dot(edgeVector, edgeVector);
                // A degenerate edge, whose squared length is below 1e-10, returns 0 instead of
                // dividing.
                if (lengthSq < POINT_EQUAL_TOLERANCE) return 0;
                double ratio = Dot(pointVector, edgeVector) / lengthSq;
                return Math.Max(0, Math.Min(1, ratio));
            }
            catch (Exception) { return 0; }
        }

        /// <summary>
        /// Straight-line distance from the start vertex to the nearest point, divided by the edge
        /// length; for example, 4 / 10 gives 0.4, clamped to the range 0 to 1.
        /// </summary>
        private double GetChordLengthRatio(Edge edge, Point3d point)
        {
            try
            {
                Point3d startPt, endPt;
                edge.GetVertices(out startPt, out endPt);
                Point3d closestPt = GetClosestPointOnEdge(edge, point);
                // If the reported edge length is near zero, the vertex-to-vertex chord is used; if
                // that is also near zero, the result is 0.
                double edgeLength = edge.GetLength();
                if (edgeLength < ZERO_TOLERANCE)
                    edgeLength = Distance(startPt, endPt);
                if (edgeLength < ZERO_TOLERANCE)
                    return 0;

                double ratio = Distance(startPt, closestPt) / edgeLength;
                return Math.Max(0, Math.Min(1, ratio));
            }
            catch (Exception) { return 0; }
        }

        /// <summary>
        /// Finds the edge's curve parameter for the query point; curvePoint is filled by the call,
        /// and false means the parameter could not be found.
        /// </summary>
        private bool TryGetClosestCurveParameter(Edge edge, Point3d point, out double parm, double[] curvePoint)
        {
            parm = 0;
            try
            {
                // Projecting onto the edge first means the parameter query always receives a point
                // that lies on the curve.
                Point3d closestPt = GetClosestPointOnEdge(edge, point);
                double[] closestCoords = new double[] { closestPt.X, closestPt.Y, closestPt.Z };
                ufs.Modl.AskCurveParm(edge.Tag, closestCoords, out parm, curvePoint);
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Returns the nearest point on the edge, taken from the second output array of the
        /// minimum-distance query, or the input point unchanged if the query throws.
        /// </summary>
        private Point3d GetClosestPointOnEdge(Edge edge, Point3d point)
        {
            try
            {
                double[] pos = new double[] { point.X, point.Y, point.Z };
                double[] mp1 = new double[3], mp2 = new double[3];
                double distance;
                ufs.Modl.AskMinimumDist(Tag.Null, edge.Tag, 1, pos, 0, null, out distance, mp1, mp2);
                return new Point3d(mp2[0], mp2[1], mp2[2]);
            }
            catch (Exception) { return point; }
        }

        /// <summary>
        /// Gets the curve parameters at the edge's two vertices; it fails for fewer than two
        /// vertices, for equal parameters, or on any exception.
        /// </summary>
        private bool TryGetEdgeEndParameters(Edge edge, out double startParm, out double endParm)
        {
            startParm = 0;
            endParm = 0;
            try
            {
                double[] startVertex = new double[3], endVertex = new double[3];
                int vertexCount;
                ufs.Modl.AskEdgeVerts(edge.Tag, startVertex, endVertex, out vertexCount);
                if (vertexCount < 2)
                    return false;

                double[] curvePoint = new double[3];
                ufs.Modl.AskCurveParm(edge.Tag, startVertex, out startParm, curvePoint);
                ufs.Modl.AskCurveParm(edge.Tag, endVertex, out endParm, curvePoint);
                return Math.Abs(endParm - startParm) > POINT_EQUAL_TOLERANCE;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Maps a parameter to 0 to 1 across the span and works for reversed spans; for example,
        /// start 2, end 0 and parameter 0.5 give (0.5 - 2) / (-2) = 0.75.
        /// </summary>
        private double GetClampedParameterRatio(double startParm, double endParm, double parm)
        {
            double range = endParm - startParm;
            if (Math.Abs(range) < POINT_EQUAL_TOLERANCE)
                return 0;
            double ratio = (parm - startParm) / range;
            return Math.Max(0, Math.Min(1, ratio));
        }

        /// <summary>
        /// Sums 80 chord lengths between evenly spaced parameters; if any single evaluation fails,
        /// the whole length is returned as 0 rather than a partial sum.
        /// </summary>
        private double ApproximateCurveLength(Edge edge, double startParm, double endParm)
        {
            double length = 0;
            if (Math.Abs(endParm - startParm) < POINT_EQUAL_TOLERANCE)
                return 0;

            double[] previousPoint;
            if (!TryEvaluateCurvePoint(edge, startParm, out previousPoint))
                return 0;

            int sampleIndex;
            for (sampleIndex = 1; sampleIndex <= CURVE_LENGTH_SAMPLE_COUNT; sampleIndex++)
            {
                double ratio = (double)sampleIndex / (double)CURVE_LENGTH_SAMPLE_COUNT;
                double sampleParm = startParm + (endParm - startParm) * ratio;
                double[] samplePoint;
                if (!TryEvaluateCurvePoint(edge, sampleParm, out samplePoint))
                    return 0;

                length += Distance(previousPoint, samplePoint);
                previousPoint = samplePoint;
            }
            return length;
        }

        /// <summary>
        /// Evaluates the curve position at a parameter; on failure, point is left as a zero array
        /// and false is returned.
        /// </summary>
        private bool TryEvaluateCurvePoint(Edge edge, double parm, out double[] point)
        {
            point = new double[3];
            try
            {
                double[] tangent = new double[3], curvature = new double[3], torsion = new double[3];
                double arcLength, radius;
                ufs.Modl.AskCurveProps(edge.Tag, parm, point, tangent, curvature, torsion, out arcLength, out radius);
                return true;
            }
            catch (Exception) { return false; }
        }

        private double Distance(double[] point1, double[] point2)
        {
            double dx = point2[0] - point1[0];
            double dy = point2[1] - point1[1];
            double dz = point2[2] - point1[2];
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        private double Distance(Point3d point1, Point3d point2)
        {
            double dx = point2.X - point1.X;
            double dy = point2.Y - point1.Y;
            double dz = point2.Z - point1.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Like the edge search, but bodies whose box, grown by 5 units on every side, excludes the
        /// point are skipped, face lists come from the cache, and a body that throws is skipped.
        /// </summary>
        private Face FindFaceAtPoint(Point3d point)
        {
            List<Body> candidateBodies = GetCandidateBodies();
            double closestDist = double.MaxValue;
            Face foundFace = null;
            foreach (Body body in candidateBodies)
            {
                try
                {
                    double[] box = new double[6];
                    ufs.Modl.AskBoundingBox(body.Tag, box);
                    if (point.X < box[0] - 5 || point.X > box[3] + 5 || point.Y < box[1] - 5 || point.Y > box[4] + 5 || point.Z < box[2] - 5 || point.Z > box[5] + 5) continue;
                    Face[] faces;
                    // The face array is fetched once per body tag and reused until the cache is
                    // cleared.
                    if (!_bodyFacesCache.TryGetValue(body.Tag, out faces)) { faces = body.GetFaces(); _bodyFacesCache[body.Tag] = faces; }
                    foreach (Face face in faces)
                    {
                        double[] pos = new double[] { point.X, point.Y, point.Z };
                        double[] mp1 = new double[3], mp2 = new double[3];
                        double d;
                        ufs.Modl.AskMinimumDist(Tag.Null, face.Tag, 1, pos, 0, null, out d, mp1, mp2);
                        if (d < closestDist) { closestDist = d; foundFace = face; }
                    }
                }
                catch (Exception) { }
            }
            // Faces accept a much looser distance than edges (under 2 compared with under 0.1), so
            // nearby faces still match when no edge is close.
            return (foundFace != null && closestDist < 2) ? foundFace : null;
        }

        /// <summary>
        /// Finds the surface parameters nearest the point and returns the unit surface normal
        /// there; any failure falls back to the face data's direction.
        /// </summary>
        private Vector3d GetFaceNormalExact(Face face, Point3d nearPoint)
        {
            try
            {
                double[] nearPt = new double[] { nearPoint.X, nearPoint.Y, nearPoint.Z };
                double[] uv = new double[2], point = new double[3], firstDerivU = new double[3], firstDerivV = new double[3], secondDerivU = new double[3], secondDerivV = new double[3], normal = new double[3];
                double[] principalRadii = new double[2];
                ufs.Modl.AskFaceParm(face.Tag, nearPt, uv, point);
                ufs.Modl.AskFaceProps(face.Tag, uv, point, firstDerivU, firstDerivV, secondDerivU, secondDerivV, normal, principalRadii);
                return Normalize(new Vector3d(normal[0], normal[1], normal[2]));
            }
            catch (Exception) { return GetFaceNormalFromFaceData(face); }
        }

        /// <summary>
        /// Uses the face's stored direction, flipped when sense is 0, and returns +Z if even that
        /// query fails.
        /// </summary>
        private Vector3d GetFaceNormalFromFaceData(Face face)
        {
            try
            {
                int faceType; double[] dir = new double[3], root = new double[3], box = new double[6];
                double major, minor; int sense;
                ufs.Modl.AskFaceData(face.Tag, out faceType, root, dir, box, out major, out minor, out sense);
                Vector3d normal = Normalize(new Vector3d(dir[0], dir[1], dir[2]));
                if (sense == 0) normal = new Vector3d(-normal.X, -normal.Y, -normal.Z);
                return normal;
            }
            catch (Exception) { return new Vector3d(0, 0, 1); }
        }

        /// <summary>
        /// Smallest distance, along the picked face's normal, to any other face of the same body
        /// that faces it and overlaps it sideways; it returns 0 when no face qualifies.
        /// </summary>
        private double GetFaceThickness(Face currentFace, Point3d point, Vector3d normal)
        {
            try
            {
                double minThickness = double.MaxValue;
                Body body = currentFace.GetBody();
                foreach (Face face in body.GetFaces())
                {
                    if (face.Tag == currentFace.Tag) continue;
                    Point3d closestPt = GetClosestPointOnFace(point, face);
                    // The other face's normal is taken where it is nearest the query point, so
                    // curved faces are judged locally.
                    Vector3d otherNormal = GetFaceNormalExact(face, closestPt);
                    double dot = Dot(normal, otherNormal);
                    if (dot > OPPOSITE_NORMAL_TOLERANCE) continue;
                    // Faces that face each other but do not overlap sideways, such as walls of
                    // different features, are excluded.
                    if (!FacesOverlapOutsideWidthAxis(currentFace, face, normal)) continue;
                    double separation = GetProjectedFaceSeparation(currentFace, face, normal);
                    // Separations at or below 0.001 are ignored, so touching or coincident faces
                    // do not count as thickness.
                    if (separation > 0.001 && separation < minThickness) minThickness = separation;
                }
                return minThickness == double.MaxValue ? 0 : minThickness;
            }
            catch (Exception) { return 0; }
        }

        /// <summary>
        /// Reports a width only when the picked face is itself a slot-side candidate; otherwise,
        /// and on any failure, it returns 0.
        /// </summary>
        private double GetSlotWidth(Face currentFace, Point3d point)
        {
            try
            {
                Vector3d currentNormal = GetFaceNormalExact(currentFace, point);
                if (!IsSlotSideFaceCandidate(currentFace, currentNormal)) return 0;
                Body body = currentFace.GetBody();
                return GetSlotWidthFromOppositeParallelFace(currentFace, point, currentNormal, body.GetFaces());
            }
            catch (Exception) { return 0; }
        }

        /// <summary>
        /// Same filter chain as the thickness search, but the other face must also be a slot-side
        /// candidate and pass the extent check; the smallest width wins, and 0 means none was
        /// found.
        /// </summary>
        private double GetSlotWidthFromOppositeParallelFace(Face currentFace, Point3d point, Vector3d normal, Face[] faces)
        {
            double minWidth = double.MaxValue;
            foreach (Face face in faces)
            {
                if (face.Tag == currentFace.Tag) continue;
                Point3d closestPt = GetClosestPointOnFace(point, face);
                Vector3d otherNormal = GetFaceNormalExact(face, closestPt);
                if (!IsSlotSideFaceCandidate(face, otherNormal)) continue;
                double dot = Dot(normal, otherNormal);
                if (dot > OPPOSITE_NORMAL_TOLERANCE) continue;
                if (!FacesOverlapOutsideWidthAxis(currentFace, face, normal)) continue;
                double width = GetProjectedFaceSeparation(currentFace, face, normal);
                // The extent check runs only after the width is measured, because it compares face
                // size with that width.
                if (!IsLikelySlotWallPair(currentFace, face, normal, width)) continue;
                if (width > 0.001 && width < minWidth) minWidth = width;
            }
            return minWidth == double.MaxValue ? 0 : minWidth;
        }

        /// <summary>
        /// A candidate is planar, has a normal within about 8.6 degrees of perpendicular to WCS Z
        /// (|dot| at most 0.15), and has a normal pointing toward the body's box center.
        /// </summary>
        private bool IsSlotSideFaceCandidate(Face face, Vector3d normal)
        {
            if (face.SolidFaceType != Face.FaceType.Planar) return false;
            if (Math.Abs(Dot(normal, GetWcsZAxis())) > 0.15) return false;
            return IsFaceLikelyInternalWall(face, normal);
        }

        /// <summary>
        /// True when the normal points toward the body's bounding-box center from the face's box
        /// center with a dot product above 0.05; any failure counts as false.
        /// </summary>
        private bool IsFaceLikelyInternalWall(Face face, Vector3d normal)
        {
            try
            {
                Point3d faceCenter = GetFaceBoxCenter(face);
                Point3d bodyCenter = GetBodyBoxCenter(face.GetBody());
                Vector3d toBodyCenter = Normalize(new Vector3d(bodyCenter.X - faceCenter.X, bodyCenter.Y - faceCenter.Y, bodyCenter.Z - faceCenter.Z));
                return Dot(normal, toBodyCenter) > 0.05;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Takes the smaller of the two faces' extents on each perpendicular axis and requires the
        /// larger of those to exceed 1.1 times the width; for example, width 10 with an extent of
        /// 20 gives 20 &gt; 11, so it passes.
        /// </summary>
        private bool IsLikelySlotWallPair(Face face1, Face face2, Vector3d widthAxis, double width)
        {
            if (width <= 0.001) return false;
            Vector3d normalWidthAxis = Normalize(widthAxis);
            Vector3d boundsAxisA, boundsAxisB;
            GetWidthCheckAxes(normalWidthAxis, out boundsAxisA, out boundsAxisB);
            double face1AxisAExtent = GetFaceProjectionExtent(face1, boundsAxisA);
            double face2AxisAExtent = GetFaceProjectionExtent(face2, boundsAxisA);
            double face1AxisBExtent = GetFaceProjectionExtent(face1, boundsAxisB);
            double face2AxisBExtent = GetFaceProjectionExtent(face2, boundsAxisB);
            double axisAExtent = Math.Min(face1AxisAExtent, face2AxisAExtent);
            double axisBExtent = Math.Min(face1AxisBExtent, face2AxisBExtent);
            double extent = Math.Max(axisAExtent, axisBExtent);
            return extent > width * 1.1;
        }

        /// <summary>
        /// Nearest point on the face to the given point, or the given point itself if the query
        /// throws.
        /// </summary>
        private Point3d GetClosestPointOnFace(Point3d point, Face face)
        {
            try
            {
                double[] pos = new double[] { point.X, point.Y, point.Z };
                double[] mp1 = new double[3], mp2 = new double[3];
                double d;
                ufs.Modl.AskMinimumDist(Tag.Null, face.Tag, 1, pos, 0, null, out d, mp1, mp2);
                return new Point3d(mp2[0], mp2[1], mp2[2]);
            }
            catch (Exception) { return point; }
        }

        /// <summary>
        /// Takes the closest points between the two faces and keeps only the component along the
        /// axis; for example, (0,0,0) and (3,4,0) with an X axis give 3.
        /// </summary>
        private double GetProjectedFaceSeparation(Face face1, Face face2, Vector3d widthAxis)
        {
            try
            {
                double[] oppPt1 = new double[3], oppPt2 = new double[3];
                double distance;
                ufs.Modl.AskMinimumDist(face1.Tag, face2.Tag, 0, null, 0, null, out distance, oppPt1, oppPt2);
                Vector3d normalWidthAxis = Normalize(widthAxis);
                Vector3d delta = new Vector3d(oppPt2[0] - oppPt1[0], oppPt2[1] - oppPt1[1], oppPt2[2] - oppPt1[2]);
                return Math.Abs(Dot(delta, normalWidthAxis));
            }
            catch (Exception) { return 0; }
        }

        /// <summary>
        /// Center of the face's axis-aligned box; it has no catch, so callers must handle
        /// exceptions.
        /// </summary>
        private Point3d GetFaceBoxCenter(Face face)
        {
            int faceType;
            double[] dir = new double[3], root = new double[3], box = new double[6];
            double major, minor;
            int sense;
            ufs.Modl.AskFaceData(face.Tag, out faceType, root, dir, box, out major, out minor, out sense);
            return new Point3d((box[0] + box[3]) * 0.5, (box[1] + box[4]) * 0.5, (box[2] + box[5]) * 0.5);
        }

        private Point3d GetBodyBoxCenter(Body body)
        {
            double[] box = new double[6];
            ufs.Modl.AskBoundingBox(body.Tag, box);
            return new Point3d((box[0] + box[3]) * 0.5, (box[1] + box[4]) * 0.5, (box[2] + box[5]) * 0.5);
        }

        /// <summary>
        /// Width of the face box's projection on the axis, never negative; a failed projection
        /// gives 0.
        /// </summary>
        private double GetFaceProjectionExtent(Face face, Vector3d axis)
        {
            double min, max;
            GetFaceProjectionRange(face, axis, out min, out max);
            return Math.Max(0, max - min);
        }

        /// <summary>
        /// Projects both face boxes onto two axes perpendicular to the width axis and requires an
        /// overlap above 0.05 on each; because axis-aligned boxes are projected, tilted faces may
        /// appear larger than they are.
        /// </summary>
        private bool FacesOverlapOutsideWidthAxis(Face face1, Face face2, Vector3d widthAxis)
        {
            Vector3d normalWidthAxis = Normalize(widthAxis);
            Vector3d axisA, axisB;
            GetWidthCheckAxes(normalWidthAxis, out axisA, out axisB);
            double face1A1, face1A2;
            double face2A1, face2A2;
            double face1B1, face1B2;
            double face2B1, face2B2;
            GetFaceProjectionRange(face1, axisA, out face1A1, out face1A2);
            GetFaceProjectionRange(face2, axisA, out face2A1, out face2A2);
            GetFaceProjectionRange(face1, axisB, out face1B1, out face1B2);
            GetFaceProjectionRange(face2, axisB, out face2B1, out face2B2);
            return ProjectionOverlap(face1A1, face1A2, face2A1, face2A2) > OVERLAP_TOLERANCE &&
                   ProjectionOverlap(face1B1, face1B2, face2B1, face2B2) > OVERLAP_TOLERANCE;
        }

        /// <summary>
        /// Builds two unit axes perpendicular to the width axis and to each other, using WCS Z as
        /// reference unless the width axis lies within about 25.8 degrees of it (|dot| above 0.9),
        /// in which case WCS X is used.
        /// </summary>
        private void GetWidthCheckAxes(Vector3d widthAxis, out Vector3d axisA, out Vector3d axisB)
        {
            Vector3d reference = GetWcsZAxis();
            if (Math.Abs(Dot(widthAxis, reference)) > 0.9)
                reference = GetWcsXAxis();

            axisA = Normalize(Cross(widthAxis, reference));
            axisB = Normalize(Cross(widthAxis, axisA));
        }

        /// <summary>
        /// Min and max projection of the eight face-box corners onto the axis; on failure both are
        /// 0, so overlap is 0 and extent is 0, and both checks fail.
        /// </summary>
        private void GetFaceProjectionRange(Face face, Vector3d axis, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            try
            {
                int faceType;
                double[] dir = new double[3], root = new double[3], box = new double[6];
                double major, minor;
                int sense;
                ufs.Modl.AskFaceData(face.Tag, out faceType, root, dir, box, out major, out minor, out sense);
                Point3d[] corners = GetBoxCorners(box);
                foreach (Point3d corner in corners)
                {
                    double projection = ProjectPoint(corner, axis);
                    if (projection < min) min = projection;
                    if (projection > max) max = projection;
                }
            }
            catch (Exception) { min = 0; max = 0; }
        }

        /// <summary>
        /// Expects the box as min X, Y, Z in entries 0 to 2 and max X, Y, Z in entries 3 to 5, and
        /// returns every min/max combination.
        /// </summary>
        private Point3d[] GetBoxCorners(double[] box)
        {
            return new Point3d[]
            {
                new Point3d(box[0], box[1], box[2]),
                new Point3d(box[0], box[1], box[5]),
                new Point3d(box[0], box[4], box[2]),
                new Point3d(box[0], box[4], box[5]),
                new Point3d(box[3], box[1], box[2]),
                new Point3d(box[3], box[1], box[5]),
                new Point3d(box[3], box[4], box[2]),
                new Point3d(box[3], box[4], box[5]),
            };
        }

        /// <summary>
        /// Length of the shared interval, negative when the intervals are disjoint; for example,
        /// [0,5] and [3,8] give 5 - 3 = 2.
        /// </summary>
        private double ProjectionOverlap(double min1, double max1, double min2, double max2)
        {
            return Math.Min(max1, max2) - Math.Max(min1, min2);
        }

        private double ProjectPoint(Point3d point, Vector3d axis)
        {
            return point.X * axis.X + point.Y * axis.Y + point.Z * axis.Z;
        }

        /// <summary>
        /// Bounded planes give infinity for both radii; other faces use principal radii at the
        /// nearest point, with face-data values as the fallback when that gives no usable minimum
        /// or throws.
        /// </summary>
        private void GetFaceRadiusRange(Face face, Point3d nearPoint, out double minR, out double maxR)
        {
            minR = 0;
            maxR = 0;
            try
            {
                int faceType;
                double[] dir = new double[3], root = new double[3], box = new double[6];
                double major, minor;
                int sense;
                ufs.Modl.AskFaceData(face.Tag, out faceType, root, dir, box, out major, out minor, out sense);
                if (faceType == (int)Utils.Data.FaceTypeEnum.BoundedPlane)
                {
                    minR = double.PositiveInfinity;
                    maxR = double.PositiveInfinity;
                    return;
                }

                double[] nearPt = new double[] { nearPoint.X, nearPoint.Y, nearPoint.Z };
                double[] uv = new double[2], point = new double[3], firstDerivU = new double[3], firstDerivV = new double[3], secondDerivU = new double[3], secondDerivV = new double[3], normal = new double[3];
                double[] principalRadii = new double[2];
                ufs.Modl.AskFaceParm(face.Tag, nearPt, uv, point);
                ufs.Modl.AskFaceProps(face.Tag, uv, point, firstDerivU, firstDerivV, secondDerivU, secondDerivV, normal, principalRadii);
                SetRadiusRangeFromPrincipalRadii(principalRadii, out minR, out maxR);
                // A finite minimum above 0.0001, or an infinite one, is accepted; a minimum of 0
                // falls through to the face-data values.
                if (minR > 0.0001 || double.IsPositiveInfinity(minR)) return;
            }
            catch (Exception) { }

            GetFaceRadiusRangeFromFaceData(face, out minR, out maxR);
        }

        /// <summary>
        /// Normalizes each radius and separates out infinite ones; for example, {5, 0} gives 5 and
        /// infinity, {-3, 7} gives 3 and 7, and {0, 0} gives infinity for both.
        /// </summary>
        private void SetRadiusRangeFromPrincipalRadii(double[] radii, out double minR, out double maxR)
        {
            minR = double.MaxValue;
            maxR = 0;
            bool hasInfiniteRadius = false;

            foreach (double radius in radii)
            {
                double normalizedRadius = NormalizeRadiusValue(radius);
                if (double.IsPositiveInfinity(normalizedRadius))
                {
                    hasInfiniteRadius = true;
                    continue;
                }

                if (normalizedRadius < minR) minR = normalizedRadius;
                if (normalizedRadius > maxR) maxR = normalizedRadius;
            }

            if (hasInfiniteRadius) maxR = double.PositiveInfinity;
            if (minR == double.MaxValue) minR = hasInfiniteRadius ? double.PositiveInfinity : 0;
        }

        /// <summary>
        /// Returns the magnitude, or infinity when it is NaN, infinite, below 1e-8 or above 1e6.
        /// </summary>
        private double NormalizeRadiusValue(double radius)
        {
            double absRadius = Math.Abs(radius);
            if (double.IsNaN(absRadius) || double.IsInfinity(absRadius) ||
                absRadius < NORMAL_PROPERTY_TOLERANCE || absRadius > GEOMETRY_INFINITY_LIMIT)
                return double.PositiveInfinity;
            return absRadius;
        }

        /// <summary>
        /// Maps the face type code and its major and minor values to a radius range; codes not
        /// listed leave both at 0, which ExecuteQuery turns into the "none" sentinels.
        /// </summary>
        private void GetFaceRadiusRangeFromFaceData(Face face, out double minR, out double maxR)
        {
            minR = 0; maxR = 0;
            try
            {
                int faceType; double[] dir = new double[3], root = new double[3], box = new double[6]; double major, minor; int sense;
                ufs.Modl.AskFaceData(face.Tag, out faceType, root, dir, box, out major, out minor, out sense);

                switch (faceType)
                {
                    case 16: case 17: minR = major; maxR = double.PositiveInfinity; break;
                    case 18: minR = major; maxR = major; break;
                    // For code 19 the range is the difference and sum of major and minor; for
                    // example, 10 and 2 give 8 and 12.
                    case 19: minR = Math.Abs(major - minor); maxR = major + minor; break;
                    case 22: minR = double.PositiveInfinity; maxR = double.PositiveInfinity; break;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Collects display-part bodies, or work-part bodies when there is no display part, then
        /// adds work-part bodies not already listed when the two parts differ.
        /// </summary>
        private List<Body> GetCandidateBodies()
        {
            List<Body> bodies = new List<Body>();
            Part part = displayPart ?? workPart;
            if (part != null) { foreach (Body b in part.Bodies) if (b != null) bodies.Add(b); }
            if (displayPart != null && displayPart != workPart && workPart != null)
            { foreach (Body b in workPart.Bodies) if (b != null && !bodies.Contains(b)) bodies.Add(b); }
            return bodies;
        }

        /// <summary>
        /// Unit vector, or +Z for a near-zero vector, so callers never divide by zero; this is also
        /// why several failure paths report +Z.
        /// </summary>
        private Vector3d Normalize(Vector3d v)
        {
            double len = Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
            return len < POINT_EQUAL_TOLERANCE ? new Vector3d(0, 0, 1) : new Vector3d(v.X / len, v.Y / len, v.Z / len);
        }

        private double Dot(Vector3d a, Vector3d b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }

        /// <summary>
        /// Right-handed cross product; GetWidthCheckAxes depends on it to produce axes
        /// perpendicular to its inputs.
        /// </summary>
        private Vector3d Cross(Vector3d a, Vector3d b)
        {
            return new Vector3d(
                a.Y * b.Z - a.Z * b.Y,
                a.Z * b.X - a.X * b.Z,
                a.X * b.Y - a.Y * b.X);
        }

        /// <summary>
        /// Subtracts the WCS origin and multiplies by the orientation rows; for example, origin
        /// (10,0,0) with identity orientation maps (12,3,0) to (2,3,0). Without a work part, the
        /// point is returned unchanged.
        /// </summary>
        private Point3d ConvertAbsToWcs(Point3d absPoint)
        {
            if (workPart == null) return absPoint;
            CartesianCoordinateSystem wcs = workPart.WCS.CoordinateSystem;
            Point3d origin = wcs.Origin; Matrix3x3 mtx = wcs.Orientation.Element;
            double rx = absPoint.X - origin.X, ry = absPoint.Y - origin.Y, rz = absPoint.Z - origin.Z;
            double actualAbsX = mtx.Xx * rx + mtx.Xy * ry + mtx.Xz * rz;
            double actualAbsY = mtx.Yx * rx + mtx.Yy * ry + mtx.Yz * rz;
            double actualAbsZ = mtx.Zx * rx + mtx.Zy * ry + mtx.Zz * rz;
            return new Point3d(actualAbsX, actualAbsY, actualAbsZ);
        }

        /// <summary>
        /// Angle in degrees, from 0 to 180, between currentVector and WCS Z, with the cosine
        /// clamped against rounding; for example, (1,0,0) gives 90. Near-zero vectors give 0.
        /// </summary>
        private void CalculateAngle()
        {
            Vector3d wcsZ = GetWcsZAxis();
            double dot = currentVector.X * wcsZ.X + currentVector.Y * wcsZ.Y + currentVector.Z * wcsZ.Z;
            double len1 = Math.Sqrt(currentVector.X * currentVector.X + currentVector.Y * currentVector.Y + currentVector.Z * currentVector.Z);
            double len2 = Math.Sqrt(wcsZ.X * wcsZ.X + wcsZ.Y * wcsZ.Y + wcsZ.Z * wcsZ.Z);
            if (len1 > 1e-6 && len2 > 1e-6) { double cosAngle = dot / (len1 * len2); cosAngle = Math.Max(-1, Math.Min(1, cosAngle)); currentAngle = Math.Acos(cosAngle) * 180 / Math.PI; }
            else currentAngle = 0;
        }

        /// <summary>
        /// Row Z of the WCS orientation, normalized, or absolute Z when there is no work part.
        /// </summary>
        private Vector3d GetWcsZAxis()
        {
            if (workPart == null) return new Vector3d(0, 0, 1);
            Matrix3x3 mtx = workPart.WCS.CoordinateSystem.Orientation.Element;
            return Normalize(new Vector3d(mtx.Zx, mtx.Zy, mtx.Zz));
        }

        /// <summary>
        /// Row X of the WCS orientation, used as the alternate reference axis.
        /// </summary>
        private Vector3d GetWcsXAxis()
        {
            if (workPart == null) return new Vector3d(1, 0, 0);
            Matrix3x3 mtx = workPart.WCS.CoordinateSystem.Orientation.Element;
            return Normalize(new Vector3d(mtx.Xx, mtx.Xy, mtx.Xz));
        }

        /// <summary>
        /// Stops and disposes the timer and clears the field, so a later StartPolling builds a new
        /// one.
        /// </summary>
        private void StopPolling()
        {
            if (_pollTimer == null) return;
            _pollTimer.Stop(); _pollTimer.Dispose(); _pollTimer = null;
        }

        /// <summary>
        /// Only enables the result label, ignoring any failure.
        /// </summary>
        private void ApplyResultTextStyle()
        {
            try { label0.Enable = true; }
            catch (Exception) { }
        }

        private void TrySetIntegerProperty(UIBlock block, string propertyName, int value)
        {
            try
            {
                using (PropertyList propList = block.GetProperties()) { propList.SetInteger(propertyName, value); }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Rebuilds the whole list from the fields on each call: coordinates and angle always, then
        /// edge or face lines by type; any error leaves the list unchanged.
        /// </summary>
        private void UpdateDisplay()
        {
            try
            {
                List<string> items = new List<string>();
                items.Add($"ABS: {currentAbsPoint.X:F2}, {currentAbsPoint.Y:F2}, {currentAbsPoint.Z:F2}");
                items.Add($"WCS: {currentWcsPoint.X:F2}, {currentWcsPoint.Y:F2}, {currentWcsPoint.Z:F2}");
                items.Add($"WCS {DynamicGeometryAttributesRes.Angle}: {currentAngle:F2}");

                if (currentType == DetectedType.Edge)
                {
                    // Curvature radii above 1e6, or infinite ones, show the infinity label; other
                    // values are shown to two decimals.
                    string curvature = (edgeCurvatureRadius > GEOMETRY_INFINITY_LIMIT || double.IsPositiveInfinity(edgeCurvatureRadius))
                        ? DynamicGeometryAttributesRes.Infinity
                        : edgeCurvatureRadius.ToString("F2");
                    items.Add(string.Format($"{DynamicGeometryAttributesRes.Parameter_Ratio}: {{0:F4}}", paramRatio));
                    items.Add(string.Format($"{DynamicGeometryAttributesRes.Radius_Of_Curvature}: {{0}}", curvature));
                }
                else if (currentType == DetectedType.Face)
                {
                    // An infinite minimum shows infinity, a positive minimum shows its value, and
                    // the -1 sentinel shows the infinitesimal label.
                    string minR = double.IsPositiveInfinity(minRadius) ? DynamicGeometryAttributesRes.Infinity :
                                 (minRadius > 0.0001 ? minRadius.ToString("F2") : DynamicGeometryAttributesRes.Infinitesimal);
                    string maxR = (double.IsPositiveInfinity(maxRadius) || maxRadius <= 0.0001) ? DynamicGeometryAttributesRes.Infinity : maxRadius.ToString("F2");
                    items.Add(string.Format($"{DynamicGeometryAttributesRes.Minimum_Radius}: {{0}}", minR));
                    items.Add(string.Format($"{DynamicGeometryAttributesRes.Maximum_Radius}: {{0}}", maxR));
                    items.Add($"{DynamicGeometryAttributesRes.Thickness}: {thickness:F2}");
                    // Slot width is listed only when it is above 0.001; thickness is always
                    // listed, even when it is 0.
                    if (slotWidth > 0.001) items.Add($"{DynamicGeometryAttributesRes.Slot_Width}: {slotWidth:F2}");
                }

                list_box0.SetListItems(items.ToArray());

            }
            catch (Exception) { }
        }
    }
}
