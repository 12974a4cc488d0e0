/*
 * Draws temporary guide lines along the bounding box of picked bodies or faces, then asks the user
 * to pick a coordinate system and packs the result into CoordinatesData. init must run first: it
 * creates the lines and records their tags in LineTags, and SelectCsys deletes them whether or not
 * the pick is confirmed. The box comes from CalcTools in WCS coordinates, and each corner is
 * converted to absolute coordinates before a line is created. CoordinatesData stores the picked
 * orientation as a Matrix3x3 and the origin as a Point3d.
 */
using System;
using System.Collections.Generic;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using static ValvaNia.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.ElectrodeInputOut
{
    /// <summary>
    /// 坐标系选取
    /// </summary>
    class SelectCoordinate
    {
        UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Tags of every guide line init creates; DeleteLines walks this list, so the lines stay in
        /// the part until SelectCsys is called.
        /// </summary>
        List<Tag> LineTags = new List<Tag>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectCoordinate" /> class.
        /// </summary>
        public SelectCoordinate()
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool init()
        {
            // The parameterless form always asks the user to select.
            return init(null);
        }
        /// <summary>
        /// Initializes the specified part body tags.
        /// </summary>
        /// <param name="partBodyTags">The part body tags.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool init(Tag[] partBodyTags)
        {
            // One box per selected tag, merged below into a single box that the guide lines
            // outline.
            List<DetailedBox> sBoxes = new List<DetailedBox>();
            DetailedBox detailedBox;
            Tag[] tags = null;
            bool noBodySelected = true;
            // Supplied tags skip interactive selection; a null or empty array falls back to asking
            // the user for bodies or faces.
            if (partBodyTags != null && partBodyTags.Length > 0)
            {
                tags = partBodyTags;
            }
            else
            {
                SelectNxObjectClass selector = new SelectNxObjectClass(null, new List<SelectTypeEnum>() { SelectTypeEnum.Body, SelectTypeEnum.Face });
                tags = selector.SelectNxObjects(ToolsRes.Please_select_the_face, ToolsRes.Please_select_the_face, false);
            }

            // A cancelled or empty selection returns false before any line is drawn.
            if (tags == null || tags.Length == 0)
                return false;

            // noBodySelected stays true only when no selected object is a Body; a single Body among
            // the picks sets it false.
            noBodySelected = true;
            foreach (Tag tag in tags)
            {
                // Each tag is resolved only to check whether it is a body; one body among the
                // picks is enough to choose the other merge below.
                NXObject selectedObject = UFSession.GetUFSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
                if (selectedObject is NXOpen.Body)
                    noBodySelected = false;

                // Every tag gets a box, whether it resolved to a body, a face or no NXObject at
                // all.
                detailedBox = new DetailedBox(tag, Tag.Null);
                sBoxes.Add(detailedBox);
            }
            if (sBoxes.Count < 1)
                return false;

            DetailedBox mergedBox = null;
            // With only faces picked, MinMergerBaseDetailedBox merges the boxes; with any body
            // among them, MergerDetailedBox does.
            if (noBodySelected)
            {
                mergedBox = CalcTools.MinMergerBaseDetailedBox(sBoxes.ToArray());
            }
            else
            {
                mergedBox = CalcTools.MergerDetailedBox(sBoxes.ToArray());
            }

            // Lines are drawn only when their length is above zero. The first four trace the
            // rectangle at WcsMaxZ, from MaxX,MaxY to MinX,MaxY, then to MinX,MinY, to MaxX,MinY
            // and back. For an example box with X 0..10, Y 0..20 and Z 0..5, this first edge is 10
            // long.
            double dis = CalcTools.Calculate3DDistance(mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ, mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ);
            UFCurve.Line line;
            Tag lineTag;
            if (dis > 0)
            {
                // Corners are given in WCS terms and converted by GetAbsPoint, because CreateLine
                // takes absolute coordinates.
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ });
                // The same line struct is reused for every edge; only the new tag is kept in
                // LineTags.
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // Second edge of the top rectangle, along Y at MinX: 20 long for the example box.
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ, mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMaxZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMaxZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // Third edge, back along X at MinY; together with the fourth it closes the rectangle
            // at its starting corner.
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMaxZ, mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMaxZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMaxZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMaxZ, mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // Diagonal of the top rectangle from MaxX,MaxY to MinX,MinY; for the example box its
            // length is sqrt(10² + 20²), about 22.36.
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ, mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMaxZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMaxZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // The next four lines repeat the same rectangle at WcsMinZ, in the same corner order.
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ, mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMinZ, mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMinZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ, mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMinZ, mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMinZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // Bottom diagonal, parallel to the top one and WcsMaxZ − WcsMinZ below it; again about
            // 22.36 long for the example box.
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ, mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // Four vertical edges join matching corners of the two rectangles. When WcsMinZ equals
            // WcsMaxZ, as for a single flat face lying in a WCS XY plane, each has length 0 and is
            // skipped.
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ, mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ, mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMaxZ, mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // Fourth vertical edge, at MaxX,MinY; with Z 0..5 each vertical edge is 5 long.
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMaxZ, mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // The last four lines are one diagonal each on the MaxX, MinY, MinX and MaxY side
            // faces, so a box with all three sizes above zero gets 18 lines: 12 edges and 6 face
            // diagonals.
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMaxZ, mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // Diagonal of the MinY face from the top MaxX corner to the bottom MinX corner:
            // sqrt(10² + 5²), about 11.18, for the example box.
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMaxZ, mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMinY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // In the flat case these side diagonals still have length, 20 on the X faces and 10 on
            // the Y faces, so they are drawn over the top edges; the two rectangles coincide as
            // well, giving 14 lines instead of 18.
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ, mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMinY, mergedBox.WcsMinZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // Last diagonal, on the MaxY face from the top MinX corner to the bottom MaxX corner.
            dis = CalcTools.Calculate3DDistance(mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ, mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ);
            if (dis > 0)
            {
                line.start_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMinX, mergedBox.WcsMaxY, mergedBox.WcsMaxZ });
                line.end_point = CalcTools.GetAbsPoint(new double[3] { mergedBox.WcsMaxX, mergedBox.WcsMaxY, mergedBox.WcsMinZ });
                ufs.Curve.CreateLine(ref line, out lineTag);
                LineTags.Add(lineTag);
            }
            // Returns true whenever tags were picked, even if every line was skipped because the
            // box collapsed to a point.
            return true;
        }

        /// <summary>
        /// 选择坐标系
        /// </summary>
        public CoordinatesData SelectCsys()
        {
            UFSession ufs = UFSession.GetUFSession();
            double[] csys_matrix = new double[9];
            double[] origin = new double[3];
            // PickCsys fills csys_matrix with nine values and origin with three; view is passed by
            // reference, so the call may change it.
            int view = 4;
            int rsp = ufs.Ui.PickCsys(ElectrodeDrawingRes.Mt_Please_select_part_coordinates, ref view, csys_matrix, origin);

            // Only UF_UI_OK yields data; any other response returns null.
            if (rsp == UFConstants.UF_UI_OK)
            {
                CoordinatesData coordinates = new CoordinatesData(csys_matrix, origin);
                // The lines are deleted on both paths after the data is built, so the preview is
                // gone before the caller changes the WCS.
                DeleteLines();
                return coordinates;
            }
            else
            {
                DeleteLines();
                return null;
            }
        }

        /// <summary>
        /// Deletes the lines.
        /// </summary>
        private void DeleteLines()
        {
            // Each recorded line is deleted by its tag through the UF object API.
            foreach (Tag item in LineTags)
            {
                ufs.Obj.DeleteObject(item);
            }
        }
    }

    /// <summary>
    /// 坐标系数据类
    /// </summary>
    public class CoordinatesData
    {
        /// <summary>
        /// Gets or sets the part m3x3.
        /// </summary>
        /// <value>The part m3x3.</value>
        public Matrix3x3 PartM3x3 { get; set; }

        /// <summary>
        /// Gets or sets the origin point.
        /// </summary>
        /// <value>The origin point.</value>
        public Point3d OriginPoint { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="CoordinatesData" /> class.
        /// </summary>
        /// <param name="csys_matrix">矩阵</param>
        /// <param name="origin">原点</param>
        public CoordinatesData(double[] csys_matrix, double[] origin)
        {
            // The nine values are read row by row: 0 to 2 into the X axis row, 3 to 5 into Y, and
            // 6 to 8 into Z. For example, 1,0,0, 0,1,0, 0,0,1 gives the identity with Xx = Yy = Zz
            // = 1. The matrix array must hold at least nine values and origin at least three, or
            // an IndexOutOfRangeException is thrown.
            PartM3x3 = new Matrix3x3()
            {
                Xx = csys_matrix[0],
                Xy = csys_matrix[1],
                Xz = csys_matrix[2],
                Yx = csys_matrix[3],
                Yy = csys_matrix[4],
                Yz = csys_matrix[5],
                Zx = csys_matrix[6],
                Zy = csys_matrix[7],
                Zz = csys_matrix[8]
            };
            OriginPoint = new Point3d(origin[0], origin[1], origin[2]);

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoordinatesData" /> class.
        /// </summary>
        /// <param name="originPoint">原点.</param>
        /// <param name="partM3x3">矩阵</param>
        public CoordinatesData(Point3d originPoint, Matrix3x3 partM3x3)
        {
            // Stores the given origin and matrix as they are, with no checks or conversion.
            OriginPoint = originPoint;
            PartM3x3 = partM3x3;
        }
    }
}
