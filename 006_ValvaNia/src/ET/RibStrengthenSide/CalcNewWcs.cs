/*
 * Builds the work part's WCS from an edge and a face. Calc uses the given edge tag, or for
 * Tag.Null sorts the stored edge list longest first with EdgeDataComparer and takes the first. It
 * makes a direction along the edge, an origin on the edge at scalar 0.0 and an axis from them,
 * then an Xform from the face's AbsPoint and that axis, and copies its origin and orientation onto
 * the WCS. Two quarter-turn rotations follow, chosen by whether the new Y axis points exactly
 * against the face direction. SelectEdgeTag holds the edge actually used.
 */
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace ValvaNia.ET.RibStrengthenSide
{
    /// <summary>
    ///  选择直线边，建坐标系
    /// </summary>
    public class CalcNewWcs
    {
        UFSession theUfSession;

        //选择的边列表
        private List<CalcEdgeData> _edgeDatas;

        /// <summary>
        /// 选择的面
        /// </summary>
        private FaceData _face;

        /// <summary>
        /// The list is kept by reference, so the sort in Calc reorders the caller's list too.
        /// </summary>
        public CalcNewWcs(List<CalcEdgeData> edgeDatas , NXOpen.Tag face)
        {

            theUfSession = NXOpen.UF.UFSession.GetUFSession();
            _edgeDatas = new List<CalcEdgeData>();

            this._edgeDatas = edgeDatas;
            // The face is read once here; Calc later uses its AbsPoint and Direction.
            this._face = new FaceData(face);
        }

        /// <summary>
        /// 启动
        /// </summary>
        public bool Calc(Tag edgeTag)
        {
            try
            {
                Edge edge;
                if (edgeTag == Tag.Null)
                {
                    EdgeDataComparer comparer = new EdgeDataComparer();//创建比较器  
                    // The comparer sorts in descending order, so edges of length 10, 30 and 20
                    // become 30, 20, 10, and index 0 is the longest edge.
                    _edgeDatas.Sort(comparer);
                    Debug.Print(_edgeDatas.Count.ToString());
                    // An empty list returns false before anything is created or the WCS is
                    // touched.
                    if (_edgeDatas.Count < 1)
                    {
                        return false;
                    }
                    else
                    {
                        edge = _edgeDatas[0]._edge;
                        SelectEdgeTag = edge.Tag;
                    }
                }
                else
                {
                    // A tag that is not an Edge throws on this cast; the catch below reports it
                    // and returns false.
                    edge = (Edge)NXObjectManager.Get(edgeTag);
                    SelectEdgeTag = edgeTag;
                }

                NXOpen.Session theSession = NXOpen.Session.GetSession();
                Part workPart = theSession.Parts.Work;



                Direction xVector;
                // A curved edge has no single direction, so the tangent is taken at the point
                // built from the edge's vertex1.
                if (edge.SolidEdgeType == Edge.EdgeType.Linear)
                {
                    xVector = workPart.Directions.CreateDirection(edge, Sense.Forward, SmartObject.UpdateOption.WithinModeling);
                }
                else
                {
                    CalcEdgeData pmCalc = new CalcEdgeData(edge);

                    Point point = workPart.Points.CreatePoint(pmCalc.vertex1);
                    xVector = workPart.Directions.CreateDirection(edge, point, Direction.OnCurveOption.AtPointOnCurve, Sense.Forward, SmartObject.UpdateOption.WithinModeling);
                }
                Scalar scalar2 = workPart.Scalars.CreateScalar(0.0, Scalar.DimensionalityType.None, SmartObject.UpdateOption.WithinModeling);
                Point origin = workPart.Points.CreatePoint((IBaseCurve)edge, scalar2, SmartObject.UpdateOption.WithinModeling);
                Axis  axis = workPart.Axes.CreateAxis(origin, xVector, SmartObject.UpdateOption.WithinModeling);

                // The face point gives the Xform its second input besides the axis.
                NXOpen.Point3d point3d0 = new NXOpen.Point3d(_face.AbsPoint[0], _face.AbsPoint[1], _face.AbsPoint[2]);
                Point pmPoint = workPart.Points.CreatePoint(point3d0);
                Xform cCfram = workPart.Xforms.CreateXform(pmPoint, axis, SmartObject.UpdateOption.WithinModeling);

                // Dropping the Xform's parameters detaches it from the smart objects before the
                // WCS reads its origin and orientation.
                cCfram.RemoveParameters();
                workPart.WCS.SetOriginAndMatrix(cCfram.Origin, cCfram.Orientation);


                #region 判断坐标系方向


                // Each component is rounded to 4 decimals and then summed, so the test holds only
                // when Y is the exact negative of the face direction. For example, face (0,0,1)
                // and Y (0,0,-1) give 0 for every pair, which selects the +90 X rotation.
                if (Math.Round(_face.Direction[0], 4) + Math.Round(cCfram.Orientation.Yx, 4) == 0 && Math.Round(_face.Direction[1], 4) + Math.Round(cCfram.Orientation.Yy, 4) == 0 && Math.Round(_face.Direction[2], 4) + Math.Round(cCfram.Orientation.Yz, 4) == 0)
                {
                    workPart.WCS.Rotate(WCS.Axis.XAxis, 90);//绕X轴转动90  
                    workPart.WCS.Rotate(WCS.Axis.ZAxis, -90);//绕Z轴转动-90 
                }
                else
                {
                    workPart.WCS.Rotate(WCS.Axis.XAxis, -90);//绕X轴转动-90  
                    workPart.WCS.Rotate(WCS.Axis.ZAxis, -90);//绕Z轴转动-90 
                }

                #endregion

                workPart.Points.DeletePoint(pmPoint);                
                return true;
            }
            catch (Exception ex)
            {
                // A failure after the WCS was set leaves it at the moved position, while the
                // method still returns false.
                NXOpen.UI.GetUI().NXMessageBox.Show("错误", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 选择的边
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Tag SelectEdgeTag { get; set; }

    }







    /// <summary>
    /// 边长度比较器
    /// </summary>
    public class EdgeDataComparer : IComparer<CalcEdgeData>
    {
        public int Compare(CalcEdgeData x, CalcEdgeData y)
        {
            int result;

            if (x == null && y == null)
            {
                result = 0;
            }
            else if (x == null)
            {
                result = -1;
            }
            else if (y == null)
            {
                result = 1;
            }
            else
            {
                result = x.Length.CompareTo(y.Length);
            }
            // Negating the result reverses the order to longest first. A null x gives -(-1) = 1,
            // so null entries sort after all real edges.
            return -result;
        }
    }
}
