/*
 * Classifies NX faces against the WCS Z direction. IsVerticalFace takes a FaceData, refreshes the
 * WCS direction of faces that are neither bounded planes nor cylinders through GetFaceWcsDir, and
 * tests the Z component against an angle. IsVerticalFaceThrough takes the edges that
 * GetFaceTopBottomEdge keeps and gathers their neighbouring faces through GetFaceTopBottomFaces.
 * It then requires that at least one neighbour faces up and one faces down.
 * IsVerticalFaceThroughOld applies the same test only to the highest and lowest kept edges,
 * through ChecdDir. GetFaceWcsDir builds temporary NX objects to read a face direction and shows
 * an error box if that fails.
 */
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;

namespace ValvaNia.Utils.Data
{
    public static class FaceTool
    {
        /// <summary>
        /// 判断面是否垂直于WCS坐标平面投影的垂线
        /// </summary>
        public static bool IsVerticalFace(Tag ftag, double verticalAngle)
        {
            var fa = new FaceData(ftag);
            return IsVerticalFace(fa, verticalAngle);
        }
        /// <summary>
        /// 判断面是否垂直于WCS坐标平面投影的垂线
        /// </summary>
        public static bool IsVerticalFace(FaceData fd, double verticalAngle)
        {

            if (fd.FaceType != FaceTypeEnum.BoundedPlane && fd.FaceType != FaceTypeEnum.Cylinder)
            {
                // This overwrites the caller's FaceData.WcsDirection with an unrounded value, and
                // the change stays after the call returns.
                fd.WcsDirection = GetFaceWcsDir(fd.NxTag);
            }
            // Example: 1 degree gives a threshold of 0.017452406. A non-cylinder passes when the
            // |WCS Z| of its direction is at most that. A cylinder passes when |Z| is at least
            // the cosine of the angle.
            double radians = verticalAngle * Math.PI / 180;
            double threshold = Math.Round(Math.Sin(radians),9);

            // For cylinders the test runs the other way and asks for |Z| near 1. With
            // verticalAngle 0 the threshold is 0, so another face passes only with a rounded Z of
            // exactly 0. Because the last branch needs an angle above 0, a cylinder then passes
            // only at |Z| 1. A negative angle gives a negative threshold, so no non-cylinder face
            // passes.
            if (fd.FaceType== FaceTypeEnum.Cylinder &&
                Math.Abs(Math.Round(fd.WcsDirection[2],7)) ==1)
                return true;
            //非圆柱面
            else if (fd.FaceType!= FaceTypeEnum.Cylinder &&
                Math.Abs(Math.Round(fd.WcsDirection[2],7)) <= threshold)
                return true;
            //圆柱面
            else if (fd.FaceType== FaceTypeEnum.Cylinder &&
                Math.Abs( Math.Round(fd.WcsDirection[2], 7)) >= Math.Round(Math.Cos(radians), 9) && verticalAngle > 0)
                return true;
            else return false;
        }


        /// <summary>
        /// 获取面是否具有延伸性（贯穿开模方向）
        /// </summary>
        public static bool IsVerticalFaceThrough(Tag ftag, double verticalAngle,List<Tag> useface)
        {
            var fa = new FaceData(ftag);
            return IsVerticalFaceThrough(fa, verticalAngle, useface);
        }

        /// <summary>
        /// 获取面是否具有延伸性（贯穿开模方向）
        /// </summary>
        public static bool IsVerticalFaceThrough(FaceData fd, double verticalAngle, List<Tag> useface)
        {
            //判断面本身是否垂直
            if (!IsVerticalFace(fd, verticalAngle))
                return false;
            bool isup = false, isdown = false;
            UFSession ufs = UFSession.GetUFSession();
            //获取面水平边相邻的面
            var edges = GetFaceTopBottomFaces(fd.NxTag);
            foreach (var item in edges)
            {
                // The face itself and any face in useface are skipped, so the caller decides which
                // neighbours are left out.
                if (item == fd.NxTag || useface.Contains(item))
                    continue;
                var ed= new FaceData(item);
                // Cylinder neighbours count as neither up nor down.
                if (ed.FaceType==FaceTypeEnum.Cylinder) 
                    continue;
                if (ed.FaceType != FaceTypeEnum.BoundedPlane)
                {
                    ed.WcsDirection = GetFaceWcsDir(item);
                }
                //存在面向上的面
                if (Math.Round(ed.WcsDirection[2], 9) > 0)
                    isup = true;
                //存在面向下的面
                if (Math.Round(ed.WcsDirection[2], 9) < 0)
                    isdown = true;
            }
            // A neighbour with a rounded Z of 0 sets neither flag. Both flags are needed, so a
            // face with neighbours only above, only below, or none at all gives false.
            return isup & isdown;
        }

        /// <summary>
        /// 老方式，获取垂直面是否贯穿（单方向不会形成斜度）
        /// 已经弃用，必须贯穿才会形成拔模开口
        /// </summary>
        public static bool IsVerticalFaceThroughOld(FaceData fd, double verticalAngle)
        {
            if (!IsVerticalFace(fd, verticalAngle))
                return false;
            //不足两条边时返回false
            List<DetailedBox> EdgeBox = new List<DetailedBox>();

            EdgeBox.AddRange(GetFaceTopBottomEdgeBox(fd.NxTag));
            // With fewer than two kept edges there is no separate top and bottom, so the face
            // fails. Even with two or more, one edge can hold both the highest WcsMaxZ and the
            // lowest WcsMinZ and then serve both checks.
            if (EdgeBox.Count < 2)
                return false;


            //找到最高和最低的边
            EdgeBox.Sort(new ValvaNia.Utils.Compare.DetailedBoxComparer(GalnoZo.ComparerTypeEnum.WcsMaxZ, GalnoZo.SortTypeEnum.Desc));
            DetailedBox edgRef1 = EdgeBox[0];

            // edgRef1 was taken before this second sort reorders the list, so it still holds the
            // highest edge.
            EdgeBox.Sort(new ValvaNia.Utils.Compare.DetailedBoxComparer(GalnoZo.ComparerTypeEnum.WcsMinZ, GalnoZo.SortTypeEnum.Asc));
            DetailedBox edgRef2 = EdgeBox[0];

            // 判断边靠近的边是否存在面
            bool isup = ChecdDir(fd.NxTag, edgRef1.Tag, true);
            bool isdown = ChecdDir(fd.NxTag, edgRef2.Tag, false);
            
            return isup & isdown;
        }



        /// <summary>
        /// 获取面周边直线边 (去掉斜边) 相邻的面
        /// </summary>
        public static List<NXOpen.Tag> GetFaceTopBottomFaces(NXOpen.Tag ftag)
        {
            UFSession ufs = UFSession.GetUFSession();
            List<NXOpen.Tag> edges = GetFaceTopBottomEdge(ftag);
            List<NXOpen.Tag> faces = new List<Tag>();
            foreach (var item in edges)
            {
                NXOpen.Tag[] facelist;
                ufs.Modl.AskEdgeFaces(item, out facelist);
                foreach (NXOpen.Tag tag in facelist) 
                {
                    // A face shared by several kept edges is added only once, so the Remove below
                    // takes the face itself out completely.
                    if (!faces.Contains(tag))
                    {
                        faces.Add(tag);
                    }
                }
            }
            faces.Remove(ftag);
            return faces;
        }

        /// <summary>
        /// 获取面周边的直线边 (去掉斜边) 的包围盒
        /// </summary>
        public static List<DetailedBox> GetFaceTopBottomEdgeBox(NXOpen.Tag ftag)
        {
            List<DetailedBox> result = new List<DetailedBox>();
            List<NXOpen.Tag> alledges = GetFaceTopBottomEdge(ftag);
            foreach (var item in alledges)
            {
                // Each kept edge gets its own DetailedBox, built with Tag.Null as its second
                // argument.
                DetailedBox dbox = new DetailedBox(item, Tag.Null);

                result.Add(dbox);
            }
            return result;
        }

        /// <summary>
        /// 获取面周边的直线边 (去掉斜边)
        /// </summary>
        public static List<NXOpen.Tag> GetFaceTopBottomEdge(NXOpen.Tag ftag)
        {
            UFSession ufs = UFSession.GetUFSession();
            Tag[] alledges;
            ufs.Modl.AskFaceEdges(ftag, out alledges);
            double deviationAngle = 80.0 / (180.0 / Math.PI);
            // sin(80°) rounds to 0.984807753. An edge whose WCS direction has a larger |Z|, that
            // is one within 10° of the Z axis, is dropped. For unit directions, an edge along Z
            // (|Z| 1) is dropped and one at 45° (|Z| 0.707) is kept.
            double diff = Math.Round(Math.Sin(deviationAngle), 9);

            List<NXOpen.Tag> result = new List<NXOpen.Tag>();
            //去掉倾斜度很大的斜边
            foreach (var item in alledges)
            {
                Edge curve = ufs.GetObjectManager().GetTaggedObject(item) as Edge;
                Point3d StartPoint;
                Vector3d WcsDir;
                EdgeCurveTool.GetCurveWcsDir(curve, out WcsDir, out StartPoint);
                //排除斜角的边
                if (Math.Abs(Math.Round(WcsDir.Z, 9)) > diff)
                    continue;
                result.Add(item);
            }
            return result;
        }


        /// <summary>
        /// 检查是否存在一个面，面向与面一致
        /// </summary>
        private static bool ChecdDir(NXOpen.Tag curftag, NXOpen.Tag edgtag, bool isTop)
        {
            UFSession ufs = UFSession.GetUFSession();
            Tag[] facelist;
            ufs.Modl.AskEdgeFaces(edgtag, out facelist);
            foreach (Tag item in facelist)
            {
                //跳过自己
                if (item == curftag) continue;
                var fa = new FaceData(item);
                // Unlike IsVerticalFaceThrough, this check does not skip cylinders; their
                // direction is recomputed like that of any other face that is not a bounded plane.
                if (fa.FaceType != FaceTypeEnum.BoundedPlane)
                {
                    fa.WcsDirection = GetFaceWcsDir(fa.NxTag);
                }
                // The first neighbour facing the requested way ends the search.
                if ((isTop && Math.Round(fa.WcsDirection[2], 9) > 0) || (!isTop && Math.Round(fa.WcsDirection[2], 9) < 0))
                    return true;
            }

            return false;
        }




        /// <summary>
        /// 获取指定UV坐标的点对象
        /// </summary>
        public static NXOpen.Point CreateFacePoint(NXOpen.Face face, double u, double v)
        {
            Session theSession = Session.GetSession();
            Part workPart = theSession.Parts.Work;
            Scalar scalar = workPart.Scalars.CreateScalar(u, Scalar.DimensionalityType.None, SmartObject.UpdateOption.WithinModeling);
            Scalar scalar1 = workPart.Scalars.CreateScalar(v, Scalar.DimensionalityType.None, SmartObject.UpdateOption.WithinModeling);

            NXOpen.Point point = workPart.Points.CreatePoint(face, scalar, scalar1, SmartObject.UpdateOption.WithinModeling);
            // The scalars and the point stay in the work part, and the point is handed to the
            // caller.
            workPart.Points.RemoveParameters(point);
            point.SetVisibility(NXOpen.SmartObject.VisibilityOption.Visible);
            point.RedisplayObject();
            return point;
        }
        /// <summary>
        /// 获取面在WCS坐标系中的面向
        /// </summary>
        public static double[] GetFaceWcsDir(Tag f)
        {
            try
            {
                double[] vector;
                Face face = NXOpen.Utilities.NXObjectManager.Get(f) as Face;
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;
                // 0.5 and 0.5 are the U and V parameters of the point at which the direction is
                // read.
                Scalar scalar = workPart.Scalars.CreateScalar(0.5, Scalar.DimensionalityType.None, SmartObject.UpdateOption.WithinModeling);
                Scalar scalar1 = workPart.Scalars.CreateScalar(0.5, Scalar.DimensionalityType.None, SmartObject.UpdateOption.WithinModeling);
                NXOpen.Point point = workPart.Points.CreatePoint(face, scalar, scalar1, SmartObject.UpdateOption.WithinModeling);
                Direction direction = workPart.Directions.CreateDirection(face, point, Sense.Forward, SmartObject.UpdateOption.WithinModeling);
                // The vector is copied before the four helper objects go on the delete list,
                // because the update below removes them.
                vector = new double[3] { direction.Vector.X, direction.Vector.Y, direction.Vector.Z };
                NXObject[] mydeleteObjs = new NXObject[4] { scalar, scalar1, point, direction };
                Session.GetSession().UpdateManager.AddToDeleteList(mydeleteObjs);
                // The invisible undo mark gives DoUpdate a mark to run against, so the helper
                // objects are deleted now and not left in the part.
                Session.UndoMarkId mark8 = theSession.SetUndoMark(Session.MarkVisibility.Invisible, "GetFaceWcsDir");
                theSession.UpdateManager.DoUpdate(mark8);
                NXOpen.Matrix3x3 inverseMatrix = (NXOpen.Session.GetSession().Parts.Work).WCS.CoordinateSystem.Orientation.Element;
                double[] invMt = new double[] {inverseMatrix.Xx, inverseMatrix.Xy,inverseMatrix.Xz,
                inverseMatrix.Yx,inverseMatrix.Yy, inverseMatrix.Yz,
                inverseMatrix.Zx,inverseMatrix.Zy, inverseMatrix.Zz};
                double[] WcsDir = new double[3];
                UFSession ufs = UFSession.GetUFSession();
                // Uses the same matrix layout as FaceData.DirToWcsDirection, but the result is not
                // rounded.
                ufs.Mtx3.VecMultiply(vector, invMt, WcsDir);
                return WcsDir;
            }
            catch (Exception)
            {
                UI.GetUI().NXMessageBox.Show("GetFaceWcsDir", NXMessageBox.DialogType.Error, "分析面有异常，请手动检查！");
                // On failure a zero vector comes back. Its Z of 0 lets IsVerticalFace pass a
                // non-cylinder face and makes a neighbour count as neither up nor down.
                return new double[3];
            }



        }
    }
}
