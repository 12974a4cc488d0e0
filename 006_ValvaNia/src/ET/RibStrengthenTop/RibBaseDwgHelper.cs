/*
 * Builds and manages one preview solid for the rib-top tool from a shared RibStrengthenSideData.
 * CreateBox deletes the previous solid and moves the WCS to Data.P3 and Data.M3. It then builds
 * either a block (centred on TopCenPoint, or shifted by the one-sided offsets) or a cylinder, and
 * makes one top face translucent. Points are written in WCS coordinates and mapped to absolute
 * ones, so the WCS move must come first. Blocks have their four vertical corner edges found, and
 * optionally rounded, through CalcData. PreviewElectrodeBlock keeps a separate offset-face
 * preview, and CreateElectrodeBlock unites the current solid with Data.BodyTag and strips its
 * parameters.
 */
using ValvaNia.ET.RibStrengthenSide;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ValvaNia.ET.RibStrengthenTop
{

    /// <summary>
    /// 创建电极块帮助类
    /// </summary>
    public class RibBaseDwgHelper
    {
        /// <summary>
        /// One UF session shared by every instance and by the static CalcData and CreateBlend.
        /// </summary>
        static UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// Solid body of the last block or cylinder built; CreateBox deletes it before building the
        /// next, so this helper keeps at most one preview solid, and CreateElectrodeBlock unites
        /// whatever it holds.
        /// </summary>
        Tag RibBase_body_tag;

        /// <summary>
        /// Offset-face feature made by PreviewElectrodeBlock; it is deleted and reset to Tag.Null
        /// at the start of each preview.
        /// </summary>
        Tag FaceOffset;
              
        RibStrengthenSideData Data { get; set; }

        /// <summary>
        /// Keeps a reference to the caller's data object, so edits the dialog makes to it are seen
        /// by the next CreateBox.
        /// </summary>
        public RibBaseDwgHelper(RibStrengthenSideData data)
        {
            Data = data;
        }

        /// <summary>
        /// 创建块
        /// </summary>
        public void CreateBox()
        {
            Part workPart = Session.GetSession().Parts.Work;

            Point3d wcsOriginBase = workPart.WCS.Origin;
            Matrix3x3 wcsMatrixBase = workPart.WCS.CoordinateSystem.Orientation.Element;

            bool isUnilateralOffset = Data.SelectType == RibStrengthenSideData.SelectTypeEnum.UnilateralOffset;           

            try
            {
                // Removing the old solid first means repeated calls from the dialog replace the
                // preview instead of stacking bodies.
                DelRibBaseBlock_body();

                // The builders give points in WCS coordinates and map them to absolute ones, so
                // the WCS must sit at P3/M3 before any of them runs.
                workPart.WCS.SetOriginAndMatrix(Data.P3, Data.M3);
                if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Rectangle)
                {
                    if (isUnilateralOffset)
                        CreateUnilateralBox();
                    else
                        CreateRectangleBox();
                }      
                else if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Circular)
                    CreateCircularBox();

                SetTranslucency(RibBase_body_tag);

            }
            catch (Exception ex)
            {
                // Errors are only printed to the debug output; no exception reaches the dialog
                // from here.
                Debug.Print(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 删除电极块
        /// </summary>
        void DelRibBaseBlock_body()
        {
            try
            {                
                if (RibBase_body_tag != Tag.Null)
                {
                    ufs.Obj.DeleteObject(RibBase_body_tag);
                }
            }
            catch (Exception)
            {
            }
        }

        void CreateRectangleBox()
        {
            try
            {
                Tag Block_feat_tag;

                string[] dimensions = { Data.Length.ToString(), Data.Width.ToString(), Data.Height.ToString() };
                var sign = FeatureSigns.NullFeatureSign;

                // Lower-left corner at the top-centre height: TopCenPoint (10, 20, 5) with Length
                // 40 and Width 30 gives (-10, 5, 5).
                double[] pt1Array = { Data.TopCenPoint.X - Data.Length / 2, Data.TopCenPoint.Y - Data.Width / 2, Data.TopCenPoint.Z };

                double[] point = new double[3];
                // Converts the WCS corner into absolute coordinates, which CreateBlock1 takes as
                // its origin.
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, pt1Array, UFConstants.UF_CSYS_ROOT_COORDS, point);

                ufs.Modl.CreateBlock1(sign, point, dimensions, out Block_feat_tag);

                ufs.Modl.AskFeatBody(Block_feat_tag, out RibBase_body_tag);

                // Always called, so a block with fewer than four vertical edges throws even when
                // rounding is off; the catch below absorbs it.
                CalcData(RibBase_body_tag, Data.Radius, Data.IsRadius);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message + ex.StackTrace);
            }
        }

        void CreateUnilateralBox()
        {
            try
            {
                Tag Block_feat_tag;

                string[] dimensions = { Data.Length.ToString(), Data.Width.ToString(), Data.Height.ToString() };
                var sign = FeatureSigns.NullFeatureSign;

                // Corner comes from the fixed original edges pushed out by the left and bottom
                // offsets: OriginalLeftX -10 with LeftOffset 2 gives -12, and with Length
                // 40+2+3=45 the right side lands at 33, the original 30 plus the right offset 3.
                double orgLeftX= Data.OriginalLeftX - Data.LeftOffset;
                double orgBottomY = Data.OriginalBottomY - Data.BottomOffset;  
                double[] pt1Array = { orgLeftX, orgBottomY, Data.TopCenPoint.Z };

                double[] point = new double[3];
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, pt1Array, UFConstants.UF_CSYS_ROOT_COORDS, point);

                ufs.Modl.CreateBlock1(sign, point, dimensions, out Block_feat_tag);

                ufs.Modl.AskFeatBody(Block_feat_tag, out RibBase_body_tag);

                CalcData(RibBase_body_tag, Data.Radius, Data.IsRadius);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message + ex.StackTrace);
            }
        }

        void CreateCircularBox()
        {
            try
            {            
                Tag Cylinder_feat_tag;

                var sign = FeatureSigns.NullFeatureSign;

                // The cylinder's base centre is TopCenPoint itself, not a corner.
                double[] pt1Array = { Data.TopCenPoint.X, Data.TopCenPoint.Y, Data.TopCenPoint.Z };

                double[] point = new double[3];
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, pt1Array, UFConstants.UF_CSYS_ROOT_COORDS, point);

                // Diameter is taken from Data.Length; no CalcData rounding is applied to the
                // cylinder.
                double diam = Data.Length;
                double height = Data.Height;

                // The axis is the Z row of Data.M3, the same matrix the WCS was set to.
                ufs.Modl.CreateCylinder(sign, Tag.Null, point, height.ToString(), diam.ToString(), 
                    new double[] { Data.M3.Zx, Data.M3.Zy, Data.M3.Zz}, out Cylinder_feat_tag);

                ufs.Modl.AskFeatBody(Cylinder_feat_tag, out RibBase_body_tag);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message + ex.StackTrace);
            }
        }

        void SetTranslucency(Tag Block_body_tag)
        {
            Tag[] faces;

            ufs.Modl.AskBodyFaces(Block_body_tag, out faces);

            foreach (Tag tag in faces)
            {
                FaceData Topface = new FaceData(tag);

                // Exact comparison with 1: only a bounded planar face whose WcsDirection Z is
                // exactly 1 qualifies, and only the first such face is made translucent.
                if (Topface.FaceType == FaceTypeEnum.BoundedPlane && Topface.WcsDirection[2] == 1)
                {
                    ufs.Obj.SetTranslucency(tag, 100);
                    break;
                }
            }
        }

        /// <summary>
        /// 计算倒圆角修剪面的数据，并且创建倒圆角
        /// </summary>
        /// <param name="block_body_tag"></param>
        /// <param name="Radius"></param>
        /// <param name="IsCreateBlend"></param>
        public static void CalcData(Tag block_body_tag, double Radius, bool IsCreateBlend)
        {
            //1.求取块体的垂直边，len >= 4
            Tag[] edges;
            ufs.Modl.AskBodyEdges(block_body_tag, out edges);
            var tags = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;
            List<DetailedBox> verticalEdges = new List<DetailedBox>();

            foreach (Tag item in edges)
            {
                var boxData = new DetailedBox(item, tags);

                // An edge counts as vertical when its end points differ in WCS Z after rounding to
                // three decimals: an edge from Z 0 to Z 10 qualifies, one at Z 10 on both ends
                // does not.
                if (Math.Round(boxData.WcsPoint1[2], 3) != Math.Round(boxData.WcsPoint2[2], 3))
                {
                    verticalEdges.Add(boxData);
                }
            }
            // Four corner edges are required; fewer throws, and the callers catch it.
            if (verticalEdges.Count < 4)
            {
                throw new Exception(RibStrengthenTopRes.Insufficient_number_of_vertical_edges_to_complete_the_twosided_chamfer);//完成两侧倒角的垂直边数量不足
            }


            //2.按照x，Y轴的原点边距离排序
            var locationComparer1 = new Utils.Data.Compare.BoxDataLocationComparer(Utils.Data.Compare.LocationTypeEnum.LeftBottom);
            // Each comparer re-sorts the same list and its first element is taken as that corner's
            // edge, so four sorts yield the four corner edges.
            verticalEdges.Sort(locationComparer1);
            var leftBottomEdge = verticalEdges[0];
            var locationComparer2 = new Utils.Data.Compare.BoxDataLocationComparer(Utils.Data.Compare.LocationTypeEnum.LeftTop);
            verticalEdges.Sort(locationComparer2);
            var leftTopEdge = verticalEdges[0];


            var locationComparer3 = new Utils.Data.Compare.BoxDataLocationComparer(Utils.Data.Compare.LocationTypeEnum.RightBottom);
            verticalEdges.Sort(locationComparer3);
            var rightBottomEdge = verticalEdges[0];
            var locationComparer4 = new Utils.Data.Compare.BoxDataLocationComparer(Utils.Data.Compare.LocationTypeEnum.RightTop);
            verticalEdges.Sort(locationComparer4);
            var rightTopEdge = verticalEdges[0];

            // Edges are found either way; rounding happens only when requested.
            if (IsCreateBlend)
            {
                // A failed blend returns Tag.Null and does not stop the other three.
                CreateBlend(leftTopEdge.Tag, Radius); CreateBlend(leftBottomEdge.Tag, Radius); CreateBlend(rightBottomEdge.Tag, Radius); CreateBlend(rightTopEdge.Tag, Radius);
            }
        }

        public static Tag CreateBlend(Tag edgeTag, double r)
        {
            try
            {
                // Radius below 0.1 is raised to 0.1, so 0 becomes 0.1.
                if (r < 0.1)
                    r = 0.1;

                // The blend radius is passed as a string expression.
                string q = r.ToString();
                Tag m_feature;
                ufs.Modl.CreateBlend(q, new Tag[] { edgeTag }, 0, 0, 0, 0.01, out m_feature);

                return m_feature;
            }
            catch (Exception ex)
            {
                //转向下一个边
                Debug.WriteLine(RibStrengthenTopRes.Chamfer_failed + ex.Message + ex.StackTrace + RibStrengthenTopRes.Edge_Tag + string.Format("{0}", edgeTag));//倒角失败
                // Signals failure to the caller instead of throwing.
                return Tag.Null;
            }
        }

        /// <summary>
        /// 预览电极块
        /// </summary>
        public void PreviewElectrodeBlock()
        {
            // Drops the previous preview face so only one exists.
            if (FaceOffset != Tag.Null)
            {
                try
                {
                    ufs.Obj.DeleteObject(FaceOffset);
                }
                catch (Exception)
                {
                }
                FaceOffset = Tag.Null;
            }

            double height = Data.RibBox.WcsHeight;

            // Offset distance is how far the chosen top Z lies above the rib's MaxZ: TopCenPoint.Z
            // 25 with MaxZ 20 gives 5.
            double topOffset = Data.TopCenPoint.Z - Data.RibBox.MaxZ;

            // A near-zero distance is replaced by 0.0001, so a face offset is still made when the
            // top Z equals MaxZ.
            if (Math.Abs(topOffset) < 0.0001)
                topOffset = 0.0001;


            try
            {
                ufs.Modl.CreateFaceOffset(topOffset.ToString(), new Tag[] { Data.Topface.NxTag }, out FaceOffset);
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(RibStrengthenTopRes.Preview_error, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 创建电极块
        /// </summary>
        public void CreateElectrodeBlock()
        {
            try
            {
                // The preview solid is the target and Data.BodyTag the tool, so RibBase_body_tag
                // keeps naming the united body.
                ufs.Modl.UniteBodies(RibBase_body_tag, Data.BodyTag);                   

                // Removing parameters leaves the united body without its feature history.
                ufs.Modl.DeleteBodyParms(new Tag[] { RibBase_body_tag });
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Block Create", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }       
    }
}
