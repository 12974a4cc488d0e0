/*
 * Finds a start point and a direction for an edge or curve by creating NXOpen Point and Direction
 * objects in the work part. It then re-expresses that direction in the work WCS through the WCS
 * orientation matrix. The Vector3d overload wraps the array overload, which calls GetEdgeCurveDir
 * first, and a separate helper reads arc angles to tell a full circle from a partial arc.
 */
using NXOpen;
using NXOpen.UF;
using System;

namespace ValvaNia.Utils.Data
{
    /// <summary>
    /// 曲线辅助工具类
    /// </summary>
    public static class EdgeCurveTool
    {
        /// <summary>
        /// 获取曲线在WCS下的方向及左端点
        /// </summary>
        /// <param name="Edge_Curve">曲线</param>
        /// <param name="wcsdir">WCS下的方向向量</param>
        /// <param name="p3">曲线的左端点</param>
        public static void GetCurveWcsDir(IBaseCurve Edge_Curve, out NXOpen.Vector3d wcsdir, out NXOpen.Point3d p3)
        {
            double[] vStart = new double[3];
            GetCurveWcsDir(Edge_Curve, out vStart, out p3);
            // Carries the same three components as the array overload, wrapped as a Vector3d.
            wcsdir = new NXOpen.Vector3d(vStart[0], vStart[1], vStart[2]);
        }
        /// <summary>
        /// 获取曲线在WCS下的方向及左端点
        /// </summary>
        /// <param name="Edge_Curve">曲线</param>
        /// <param name="wcsdir">WCS下的方向向量</param>
        /// <param name="p3">曲线的左端点</param>
        public static void GetCurveWcsDir(IBaseCurve Edge_Curve, out double[] wcsdir, out NXOpen.Point3d p3)
        {
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            // The orientation rows hold the WCS X, Y and Z axes; they are read on each call, so a
            // WCS moved between calls is taken into account.
            NXOpen.Matrix3x3 workCsysMatrix = workPart.WCS.CoordinateSystem.Orientation.Element;
            NXOpen.Direction refdir0 = null;
            GetEdgeCurveDir(Edge_Curve, out refdir0, out p3);

            UFSession ufSession = UFSession.GetUFSession();
            double[] vStart0 = new double[3] { refdir0.Vector.X, refdir0.Vector.Y, refdir0.Vector.Z };
            wcsdir = new double[3];
            // Flattened row by row from Xx to Zz, the nine-value layout that Mtx3 functions take.
            // With the WCS equal to the absolute system the matrix is the identity, so wcsdir
            // equals the direction vector.
            double[] matrix = { workCsysMatrix.Xx, workCsysMatrix.Xy, workCsysMatrix.Xz, workCsysMatrix.Yx, workCsysMatrix.Yy, workCsysMatrix.Yz, workCsysMatrix.Zx, workCsysMatrix.Zy, workCsysMatrix.Zz };
            ufSession.Mtx3.VecMultiply(vStart0, matrix, wcsdir);
        }
        /// <summary>
        /// 获取曲线的左端点及方向
        /// </summary>
        /// <param name="Edge_Curve">曲线</param>
        /// <param name="direction1">方向</param>
        /// <param name="p3d">左端点</param>
        public static void GetEdgeCurveDir(IBaseCurve Edge_Curve, out Direction direction1, out Point3d p3d)
        {
            // Each call creates a new Direction object in the work part, and also Point and Scalar
            // objects in the branches that need them.
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;

            NXOpen.Point point;
            NXOpen.Point3d start_point;
            NXOpen.Point3d end_point;

            if (Edge_Curve is NXOpen.Edge)
            {
                NXOpen.Edge edge = (NXOpen.Edge)Edge_Curve;
                // For a straight edge, p3d is the first vertex from GetVertices and the direction
                // follows the edge's forward sense; other edges take the direction at their start
                // vertex through a point created there.
                if (edge.SolidEdgeType == NXOpen.Edge.EdgeType.Linear)
                {
                    edge.GetVertices(out p3d, out end_point);
                    direction1 = workPart.Directions.CreateDirection(Edge_Curve, NXOpen.Sense.Forward, NXOpen.SmartObject.UpdateOption.WithinModeling);
                }
                else
                {
                    edge.GetVertices(out start_point, out end_point);
                    point = workPart.Points.CreatePoint(start_point);
                    direction1 = workPart.Directions.CreateDirection(Edge_Curve, point, NXOpen.Direction.OnCurveOption.Unchanged, NXOpen.Sense.Forward, NXOpen.SmartObject.UpdateOption.WithinModeling);
                    p3d = start_point;
                }
            }
            else if (Edge_Curve is NXOpen.Line)
            {
                NXOpen.Line line1 = (NXOpen.Line)Edge_Curve;
                p3d = line1.StartPoint;
                direction1 = workPart.Directions.CreateDirection(Edge_Curve, NXOpen.Sense.Forward, NXOpen.SmartObject.UpdateOption.WithinModeling);
            }
            else
            {
                // A curve that is neither an Edge nor a Line gets a point at parameter value 0 on
                // the curve; p3d copies its coordinates, and the direction is taken at that point.
                NXOpen.Scalar aStart = workPart.Scalars.CreateScalar(0, NXOpen.Scalar.DimensionalityType.NotSet, NXOpen.SmartObject.UpdateOption.WithinModeling);
                point = workPart.Points.CreatePoint(Edge_Curve, aStart, NXOpen.SmartObject.UpdateOption.WithinModeling);
                direction1 = workPart.Directions.CreateDirection(Edge_Curve, point, NXOpen.Direction.OnCurveOption.Unchanged, NXOpen.Sense.Forward, NXOpen.SmartObject.UpdateOption.WithinModeling);
                p3d = new Point3d(point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z);
            }
        }

        /// <summary>
        /// 检查圆弧是否是圆环
        /// </summary>
        /// <param name="edgetag"></param>
        /// <returns></returns>
        public static bool CheckCircularEdgeIsRing(Tag edgetag)
        {
            UFSession ufsession;
            UFCurve.Arc arcdatas1;
            double Pi;

            ufsession = UFSession.GetUFSession();
            // Pi holds a full turn of 2π, not π.
            Pi = Math.PI * 2;

            ufsession.Curve.AskArcData(edgetag, out arcdatas1);
            // This is true only when the swept span from start to end angle is 2π, for example
            // start 0 and end 2π, compared at 7 decimals.
            if (Math.Round(arcdatas1.end_angle - arcdatas1.start_angle, 7) == Math.Round(Pi, 7))
            {
                return true;
            }
            return false;
        }
    }
}
