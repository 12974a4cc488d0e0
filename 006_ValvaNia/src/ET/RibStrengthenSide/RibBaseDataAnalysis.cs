/*
 * Finds the highest planar face of a rib body, passes its straight edges to CalcNewWcs, and fills
 * a RibStrengthenSideData with the rib's bounding box, top face, WCS origin and orientation,
 * padded length and width, and top centre. GetTopData is the only entry point. It calls
 * GetTopFace, then CalcEdge, then reads the work WCS and builds a DetailedBox of the body, so the
 * box is measured under whatever WCS is current after CalcEdge. The class keeps only the body tag
 * given to its constructor and a UF session.
 */
using System;
using System.Collections.Generic;
using GalnoZo;
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Data.Compare;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.ET.RibStrengthenSide
{
    /// <summary>
    /// 加强筋底座分析计算
    /// </summary>
    public class RibBaseDataAnalysis
    {
        private UFSession ufs = UFSession.GetUFSession();
        private Tag _BodyTag;

        public RibBaseDataAnalysis(Tag bodyTag)
        {
            _BodyTag = bodyTag;
        }

        /// <summary>
        /// 默认返回结果
        /// </summary>
        /// <returns></returns>
        public RibStrengthenSideData GetTopData()
        {
            // A null body tag gives null. Any other tag gives a filled object, even when no top
            // face is found; Topface is then null and CalcEdge returns false.
            if (_BodyTag == Tag.Null) return null;

            //----判断顶面是多个面还是一个面（Y方向长宽互换）
            RibStrengthenSideData returnValue = new RibStrengthenSideData();

            FaceData topFace = GetTopFace();
            Part originalWork = NXOpen.Session.GetSession().Parts.Work;
            Point3d originalPoint = originalWork.WCS.Origin;
            // The origin is read before CalcEdge and the orientation after it. P3 and M3 therefore
            // pair the earlier origin with the WCS orientation as it stands once CalcEdge returns,
            // and the WCS is then set to exactly that pair.
            bool result = CalcEdge(topFace, Tag.Null);

            returnValue.P3 = originalPoint;
            returnValue.M3 = originalWork.WCS.CoordinateSystem.Orientation.Element;
            originalWork.WCS.SetOriginAndMatrix(originalPoint, returnValue.M3);
            returnValue.RibBox = new DetailedBox(_BodyTag);
            returnValue.BodyTag = _BodyTag;
            returnValue.Topface = topFace;
            // When CalcEdge succeeds, 4 is added to the width. Otherwise 4 goes to the smaller box
            // side: WcsLength 10 and WcsWidth 20 give Length 14 and Width 20. Equal sides pad the
            // width.
            if (result)
            {
                returnValue.Length = returnValue.RibBox.WcsLength;
                returnValue.Width = returnValue.RibBox.WcsWidth + 4;
            }
            else
            {
                if (returnValue.RibBox.WcsWidth > returnValue.RibBox.WcsLength)
                {
                    returnValue.Length = returnValue.RibBox.WcsLength + 4;
                    returnValue.Width = returnValue.RibBox.WcsWidth;
                }
                else
                {
                    returnValue.Length = returnValue.RibBox.WcsLength;
                    returnValue.Width = returnValue.RibBox.WcsWidth + 4;
                }
            }
            // For example, MinX 0, WcsLength 10, MinY 5 and WcsWidth 20 put the top centre at (5,
            // 15, MaxZ).
            returnValue.TopCenPoint = new Point3d(returnValue.RibBox.MinX + returnValue.RibBox.WcsLength / 2, returnValue.RibBox.MinY + returnValue.RibBox.WcsWidth / 2, returnValue.RibBox.MaxZ);
            return returnValue;
        }

        /// <summary>
        /// 计算得到边
        /// </summary>
        /// <param name="Faced"></param>
        /// <param name="EdgeTag"></param>
        /// <returns>是否需要延伸</returns>
        public bool CalcEdge(FaceData Faced, Tag EdgeTag)
        {
            // Only faces whose Direction Z component rounds to exactly 1 at four decimals are
            // processed. Any other face, or a null face, returns false without touching the edges.
            if (Faced == null || Math.Round(Faced.Direction[2], 4) != 1) return false;

            try
            {

                Tag[] face_edges;
                ufs.Modl.AskFaceEdges(Faced.NxTag, out face_edges);//顶面获取边
                List<CalcEdgeData> caleEdges = new List<CalcEdgeData>();
                // Only linear edges are collected; arcs and other curve types are skipped.
                foreach (Tag tag in face_edges)
                {
                    Edge edge = NXObjectManager.Get(tag) as Edge;
                    if (edge.SolidEdgeType == Edge.EdgeType.Linear)
                    {
                        caleEdges.Add(new CalcEdgeData(edge));
                    }
                }

                //--该全部ALine变成一个列表
                if (caleEdges.Count > 0)
                {
                    CalcNewWcs newWcs = new CalcNewWcs(caleEdges, Faced.NxTag);
                    newWcs.Calc(EdgeTag);
                }
            }
            catch (Exception)
            {
                return false;
            }
            // True is returned even when the face has no linear edge and CalcNewWcs never runs.
            // False comes only from the guard above or from an exception.
            return true;
        }

        /// <summary>
        /// 获取平面的所有
        /// </summary>
        /// <returns></returns>
        private FaceData GetTopFace()
        {
            // The body's bounded planar faces are collected, leaving out any whose FaceData.Point
            // is exactly (0,0,0). The face ranked first by the Down comparer is returned. Null is
            // returned when no face qualifies or when anything throws.
            try
            {
                Tag[] face_exists;//得到面标记
                ufs.Modl.AskBodyFaces(_BodyTag, out face_exists);
                List<FaceData> FaceDatas = new List<FaceData>();
                foreach (Tag tag in face_exists)
                {
                    FaceData myface = new FaceData(tag);
                    if (myface.FaceType == FaceTypeEnum.BoundedPlane)
                    {
                        if (myface.Point[0] == 0 && myface.Point[1] == 0 && myface.Point[2] == 0) continue;
                        FaceDatas.Add(myface);
                    }
                }
                if (FaceDatas.Count > 0)
                {
                    FaceDataComparer comparer = new FaceDataComparer(SortTypeEnum.Down); //--按中心点的Z 降序
                    FaceDatas.Sort(comparer);
                    return FaceDatas[0];
                }
            }
            catch (Exception) { }
            return null;
        }
    }
}
