/*
 * Builds a temporary rib-support body in the work part from a RibStrengthenSideData object and
 * later merges it into a target body. CreateBox runs first: it removes the previous temporary
 * body, moves the WCS to the data's origin and orientation, and builds a centred box, a one-sided
 * box or a cylinder into createTag. CreateElectrodeBlock then unites createTag with Data.BodyTag.
 * Box corners are worked out in WCS terms and mapped to absolute space, and CalcData can round the
 * four vertical box edges. PreviewElectrodeBlock keeps its own offset feature in previewBrowseTag
 * and replaces it on each call.
 */
using ValvaNia.ET.RibStrengthenSide;
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Data.Compare;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ValvaNia.ET.RibStrengthenTop
{
    public class RibBaseDwgHelper
    {
        /// <summary>
        /// 筋骨创建参数
        /// </summary>
        RibStrengthenSideData Data { get; set; }

        /// <summary>
        /// Body of the latest temporary solid. Each create method replaces it, DeleteBrowserTemp
        /// deletes it, and CreateElectrodeBlock unites it into Data.BodyTag.
        /// </summary>
        private Tag createTag;

        /// <summary>
        /// UFSession
        /// </summary>
        static UFSession theUFSession = UFSession.GetUFSession();

        public RibBaseDwgHelper(RibStrengthenSideData data)
        {
            this.Data = data;
        }

        /// <summary>
        /// 基础支架-创建长方体
        /// </summary>
        public void CreateBox()
        {
            Part workPart = Session.GetSession().Parts.Work;
            Point3d originWcs = workPart.WCS.Origin;
            Matrix3x3 matrix = workPart.WCS.CoordinateSystem.Orientation.Element;
            // Only the rectangle path reads this flag: unilateral offset takes the corner from
            // stored edges, and anything else centres the box on TopCenPoint.
            bool isUn = Data.SelectType == RibStrengthenSideData.SelectTypeEnum.UnilateralOffset;

            try
            {
                DeleteBrowserTemp();
                // The WCS is moved before building because the create methods treat their
                // coordinates as WCS values, and CalcData measures edge heights in this WCS.
                workPart.WCS.SetOriginAndMatrix(Data.P3, Data.M3);
                if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Rectangle)
                {
                    if (isUn)
                    {
                        CreateBoxTypeSide();
                    }
                    else
                    {
                        CreateBoxTemp();
                    }
                }
                else if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Circular)
                {
                    CreateCylinderTemp();
                }
                SetLucency(createTag);//临时实体设定半透明度Translucency
            }
            catch (Exception ex)
            {
                // Any failure in this method only reaches debug output, so the caller receives no
                // error.
                Debug.Print(ex.Message);
            }
        }

        /// <summary>
        /// 删除临时实体
        /// </summary>
        private void DeleteBrowserTemp()
        {
            try
            {
                // Null before the first build; deletion errors are swallowed so the new build
                // still goes ahead.
                if (createTag != Tag.Null)
                {
                    theUFSession.Obj.DeleteObject(createTag);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 创建长方体，临时实体创建
        /// </summary>
        private void CreateBoxTemp()
        {
            try
            {
                Tag boxtag;
                string[] lenghStrings = new string[] { Data.Length.ToString(), Data.Width.ToString(), Data.Height.ToString() };
                FeatureSigns type = FeatureSigns.Nullsign;
                // The corner is the top centre moved back by half the length and half the width.
                // For example, top centre (10, 20, 5) with length 40 and width 30 gives (-10, 5,
                // 5).
                double[] start = new double[] { Data.TopCenPoint.X - Data.Length / 2, Data.TopCenPoint.Y - Data.Width / 2, Data.TopCenPoint.Z }; ;
                double[] p3 = new double[3];
                // Converts the WCS corner to absolute coordinates for the block origin.
                theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, start, UFConstants.UF_CSYS_ROOT_COORDS, p3);
                theUFSession.Modl.CreateBlock1(type, p3, lenghStrings, out boxtag);
                // The feature tag is turned into its body tag, which deletion, translucency and
                // uniting later act on.
                theUFSession.Modl.AskFeatBody(boxtag, out createTag);

                // Blending is optional; a CalcData exception for too few vertical edges is caught
                // below, leaving the unblended box in createTag.
                CalcData(createTag, Data.Radius, Data.IsRadius);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
            }
        }

        /// <summary>
        /// 单边创建t长方体，临时实体创建
        /// </summary>
        private void CreateBoxTypeSide()
        {
            try
            {
                Tag boxtag;
                string[] lenghStrings = new string[] { Data.Length.ToString(), Data.Width.ToString(), Data.Height.ToString() };
                FeatureSigns type = FeatureSigns.Nullsign;
                // The corner comes from the stored left and bottom edges shifted by the offsets.
                // For example, OriginalLeftX 0 with LeftOffset 2 gives x = -2.
                double x = Data.OriginalLeftX - Data.LeftOffset;
                double y = Data.OriginalBottomY - Data.BottomOffset;
                double[] start = new double[] { x, y, Data.TopCenPoint.Z };
                double[] p3 = new double[3];
                theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, start, UFConstants.UF_CSYS_ROOT_COORDS, p3);
                theUFSession.Modl.CreateBlock1(type, p3, lenghStrings, out boxtag);
                theUFSession.Modl.AskFeatBody(boxtag, out createTag);

                CalcData(createTag, Data.Radius, Data.IsRadius);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
            }
        }

        /// <summary>
        /// 创建圆柱体，临时实体创建
        /// </summary>
        private void CreateCylinderTemp()
        {
            try
            {
                FeatureSigns type = FeatureSigns.Nullsign;
                double[] start = new double[] { Data.TopCenPoint.X, Data.TopCenPoint.Y, Data.TopCenPoint.Z };
                double[] p3 = new double[3];
                theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, start, UFConstants.UF_CSYS_ROOT_COORDS, p3);
                // Length serves as the cylinder diameter and Height as its height, along the Z
                // axis of M3; cylinders get no edge blending.
                double dia = Data.Length;
                double h = Data.Height;
                theUFSession.Modl.CreateCylinder(type, Tag.Null, p3, h.ToString(), dia.ToString(), new double[] { Data.M3.Zx, Data.M3.Zy, Data.M3.Zz }, out Tag block_body_tag);
                theUFSession.Modl.AskFeatBody(block_body_tag, out createTag);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
            }
        }

        /// <summary>
        /// 临时实体设定半透明度Translucency
        /// </summary>
        /// <param name="tag"></param>
        private void SetLucency(Tag tag)
        {
            theUFSession.Modl.AskBodyFaces(tag, out Tag[] faces);
            foreach (var item in faces)
            {
                FaceData faceData = new FaceData(item);
                // Only the first bounded planar face whose WcsDirection has a third component of
                // exactly 1 gets translucency 100; the loop stops there.
                if (faceData.FaceType == FaceTypeEnum.BoundedPlane && faceData.WcsDirection[2] == 1)
                {
                    theUFSession.Obj.SetTranslucency(item, 100);
                    break;
                }
            }
        }

        #region 偏置功能

        /// <summary>
        /// 【长方体】计算数据
        /// </summary>
        /// <param name="block_body_tag"></param>
        /// <param name="Radius"></param>
        /// <param name="IsCreateBlend">是否倒角</param>
        public static void CalcData(Tag block_body_tag, double Radius, bool IsCreateBlend)
        {
            Tag[] edgeTags;
            theUFSession.Modl.AskBodyEdges(block_body_tag, out edgeTags);
            // Edges are measured against the current WCS, so vertical means along the Z axis that
            // CreateBox set.
            Tag wcsTag = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;

            List<DetailedBox> list = new List<DetailedBox>();
            foreach (Tag tag in edgeTags)
            {
                DetailedBox MtDiecastingBox;
                MtDiecastingBox = new DetailedBox(tag, wcsTag);
                // Edges whose end Z values agree to 3 decimals are dropped, so an aligned box
                // keeps just its four edges that run along Z.
                if (Math.Round(MtDiecastingBox.WcsPoint1[2], 3) != Math.Round(MtDiecastingBox.WcsPoint2[2], 3))//排除水平线
                {
                    list.Add(MtDiecastingBox);
                }
            }

            // Fewer than four kept edges means there is no usable box, so an exception is thrown
            // before any blend is made.
            if (list.Count < 4)
            {
                throw new Exception("垂直边数量不足，无法完成两侧倒角");
            }

            #region 获取垂直的四条边Tag

            // Each sort reorders the same list with a different corner comparer and takes the edge
            // ranked first, so the four sorts give the four corner edges.
            IComparer<DetailedBox> comparer = new BoxDataLocationComparer(LocationTypeEnum.LeftBottom);
            list.Sort(comparer);
            DetailedBox leftBottomDataBox = list[0];

            comparer = new BoxDataLocationComparer(LocationTypeEnum.LeftTop);
            list.Sort(comparer);
            DetailedBox leftTopDataBox = list[0];


            comparer = new BoxDataLocationComparer(LocationTypeEnum.RightBottom);
            list.Sort(comparer);
            DetailedBox rightBottomDataBox = list[0];

            comparer = new BoxDataLocationComparer(LocationTypeEnum.RightTop);
            list.Sort(comparer);
            DetailedBox rightTopDataBox = list[0];
            #endregion

            #region 创建倒角

            // Blend results are ignored, so a failed blend on one edge does not stop the other
            // edges.
            if (IsCreateBlend)
            {
                CreateBlend(leftTopDataBox.Tag, Radius);
                CreateBlend(leftBottomDataBox.Tag, Radius);
                CreateBlend(rightBottomDataBox.Tag, Radius);
                CreateBlend(rightTopDataBox.Tag, Radius);
            }

            #endregion

        }

        /// <summary>
        /// 创建边缘倒圆角
        /// </summary>
        /// <param name="edgeTag"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        public static Tag CreateBlend(Tag edgeTag, double r)
        {
            try
            {
                // Radii below 0.1 are raised to 0.1; for example, a radius of 0 blends with 0.1.
                if (r < 0.1)
                {
                    r = 0.1;
                }
                string size = r.ToString();
                Tag blendTag;
                // Creates one blend feature per edge; a failure goes to debug output and returns
                // Tag.Null instead of throwing.
                theUFSession.Modl.CreateBlend(size, new Tag[] { edgeTag }, 0, 0, 0, 0.01, out blendTag);
                return blendTag;
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"倒角失败：{ex.Message}，边Tag：{edgeTag}");
                return Tag.Null;
            }
        }

        #endregion

        #region 厚度偏置

        /// <summary>
        /// Offset feature from the last preview, deleted and cleared at the start of the next
        /// preview.
        /// </summary>
        private Tag previewBrowseTag;
        /// <summary>
        /// 厚度偏置 - 预览电极体
        /// </summary>
        public void PreviewElectrodeBlock()
        {
            if (previewBrowseTag != Tag.Null)
            {
                try { theUFSession.Obj.DeleteObject(previewBrowseTag); } catch { }
                previewBrowseTag = Tag.Null;
            }
            double h1 = Data.RibBox.WcsHeight;
            // The offset distance is the gap from the rib box top to the target top height. For
            // example, TopCenPoint.Z 50 and MaxZ 48 give an offset of 2.
            double h2 = Data.TopCenPoint.Z - Data.RibBox.MaxZ;
            // A distance within 0.0001 of zero is replaced with 0.0001, so a zero offset is never
            // requested.
            if (Math.Abs(h2) < 0.0001)//防止拉伸高度为0
            {
                h2 = 0.0001;
            }
            try
            {
                theUFSession.Modl.CreateFaceOffset(h2.ToString(), new Tag[] { Data.Topface.NxTag }, out previewBrowseTag);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("预览错误", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion

        #region 创建电极实体

        /// <summary>
        /// 厚度偏置 - 创建电极体
        /// </summary>
        public void CreateElectrodeBlock()
        {
            try
            {
                // Depends on createTag from an earlier CreateBox call: the temporary body is
                // united with Data.BodyTag, then its parameters are removed.
                theUFSession.Modl.UniteBodies(createTag, Data.BodyTag);//组合
                theUFSession.Modl.DeleteBodyParms(new Tag[] { createTag });//清空多余参数
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Block Create", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion
    }
}
