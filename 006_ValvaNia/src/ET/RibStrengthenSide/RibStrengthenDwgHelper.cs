/*
 * Builds a side rib on a solid. A block or a cylinder is placed against a chosen side point in a
 * frame taken from the data, and the edges of one chosen planar face are drafted. The rib is then
 * made translucent, stripped of parameters and united into the target body, and edges where the
 * rib meets the side are blended. CreateBox drives the whole sequence and swallows its errors,
 * while the private build steps rethrow theirs to it. The rib body and face-offset tags stay in
 * instance fields between calls, so each new CreateBox first deletes what the previous one made.
 */
using GalnoZo;
using ValvaNia.ET.RibStrengthenTop;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Data.Compare;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ValvaNia.ET.RibStrengthenSide
{
    public class RibStrengthenDwgHelper
    {
        /// <summary>
        /// Input shared by every step: frame (P3, M3), side point, sizes, offset, direction and
        /// target body. CreateBox may overwrite Offset when it clamps it.
        /// </summary>
        public RibStrengthenSideData Data { get; set; }
        #region 方法_创建加强筋
        public RibStrengthenDwgHelper(RibStrengthenSideData data)
        {
            this.Data = data;
        }

        /// <summary>
        /// Removes the feature parameters of the target body. The rib body has its own parameters
        /// removed separately inside CreateBox.
        /// </summary>
        public void OKButton()
        {
            NXOpen.Tag[] tags = new NXOpen.Tag[] { this.Data.BodyTag };
            ufs.Modl.DeleteBodyParms(tags);
        }
        /// <summary>
        /// 创建长方体/圆柱
        /// </summary>
        public void CreateBox()
        {
            NXOpen.Part work = Session.GetSession().Parts.Work;
            Point3d origin = work.WCS.Origin;
            Matrix3x3 matrix = work.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                // Clears the rib body and face offset left by an earlier call, so repeated calls
                // replace the geometry rather than stack it.
                this.DelRibBaseBlock_body();

                // All corner and axis maths below is done in WCS coordinates, so the WCS is moved
                // to the side's frame first. It is not set back in this method, which is why the
                // caller restores it.
                work.WCS.SetOriginAndMatrix(this.Data.P3, this.Data.M3);

                // An offset below the allowed negative limit is raised to that limit before any
                // geometry is built. Example: a limit of -5 and an Offset of -8 give Offset -5 and
                // a warning quoting -5.
                double MaxNegativeOffset = this.Data.GetMaxNegativeOffset();
                if (this.Data.Offset < MaxNegativeOffset)
                {
                    this.Data.Offset = MaxNegativeOffset;
                    NXOpen.UI.GetUI().NXMessageBox.Show(RibStrengthenSideRes.prompt, NXOpen.NXMessageBox.DialogType.Warning, RibStrengthenSideRes.The_offset_exceeds_the_original_body_range_The_maximum_allowable_value_is + $" {MaxNegativeOffset}");
                }

                // Only Rectangle and Circular build a body; any other type leaves RibBase_body_tag
                // as it was.
                if (this.Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Rectangle)
                {
                    this.CreateRectangleBox();
                }
                else if (this.Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Circular)
                {
                    this.CreateCircularBox();
                }
                // Translucency 60 on NX's 0–100 scale. Parameters are then removed so the rib is a
                // plain body before uniting.
                ufs.Obj.SetTranslucency(this.RibBase_body_tag, 60);
                ufs.Modl.DeleteBodyParms(new NXOpen.Tag[] { this.RibBase_body_tag });

                // The face offset distance is Offset + 1, kept away from zero. Example: Offset 2
                // gives 3, and Offset -1 gives 0, which is replaced by 0.0001. The resulting
                // feature tag is kept in FaceOffset so the next call can delete it.
                double faceOffsetDis = this.Data.Offset + 1;
                if (Math.Abs(faceOffsetDis) < 0.0001)
                    faceOffsetDis = 0.0001;
                ufs.Modl.CreateFaceOffset(faceOffsetDis.ToString(),
                    new NXOpen.Tag[] { this.Data.SideFade.NxTag }, out this.FaceOffset);

                // The rib is united into the target body before blending, because SideCreateBlend
                // reads the edges of the united body.
                ufs.Modl.UniteBodies(this.Data.BodyTag, this.RibBase_body_tag);
                this.SideCreateBlend();
            }
            catch (Exception ex)
            {
                // Any failure in the steps above ends the sequence here with only a debug print.
                // Geometry created before the failure remains in the part.
                Debug.Print(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the rectangular rib as a block placed Offset away from the side point in the
        /// chosen direction. It then drafts the block and passes it on with Radius and IsRadius.
        /// </summary>
        private void CreateRectangleBox()
        {
            try
            {
                NXOpen.Tag featTag = new NXOpen.Tag();
                string[] pra = { this.Data.Length.ToString(), this.Data.Width.ToString(), this.Data.Height.ToString() };
                NXOpen.UF.FeatureSigns foot = NXOpen.UF.FeatureSigns.Nullsign;
                double[] point = new double[0];
                // Corner in WCS per direction. Front example: SideBtCenPoint (10, 0, 5), Length
                // 20, Width 4 and Offset 1 give corner (0, -5, 5). The block then spans X 0..20,
                // centred on the point, and Y -5..-1, ending 1 short of the point. Left and Right
                // swap the roles: Length runs along X away from the point and Width is centred on
                // Y.
                switch (this.Data.WcsFaceDir)
                {
                    case RibStrengthenSideData.DirectionEnum.Front:
                        point = new double[] {
                            this.Data.SideBtCenPoint.X - this.Data.Length / 2,
                            this.Data.SideBtCenPoint.Y - this.Data.Width - this.Data.Offset,
                            this.Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Back:
                        point = new double[] {
                            this.Data.SideBtCenPoint.X - this.Data.Length / 2,
                            this.Data.SideBtCenPoint.Y + this.Data.Offset,
                            this.Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Left:
                        point = new double[] {
                            this.Data.SideBtCenPoint.X - this.Data.Length - this.Data.Offset,
                            this.Data.SideBtCenPoint.Y - this.Data.Width / 2,
                            this.Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Right:
                        point = new double[] {
                            this.Data.SideBtCenPoint.X + this.Data.Offset,
                            this.Data.SideBtCenPoint.Y - this.Data.Width / 2,
                            this.Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.None:
                        // None leaves without a body, so nothing is drafted or passed on.
                        return;
                    default:
                        break;
                }

                double[] origin = new double[3] { 0, 0, 0 };
                // The WCS corner is mapped to absolute coordinates before the block is created
                // from it.
                ufs.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_WORK_COORDS, point, NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, origin);

                // Sizes go as expression strings in the order Length, Width, Height, and the
                // feature's body becomes the rib body.
                ufs.Modl.CreateBlock1(foot, origin, pra, out featTag);
                ufs.Modl.AskFeatBody(featTag, out this.RibBase_body_tag);
                //返回刀柄底部 求角度前置基础的面
                NXOpen.Face buttomFace = this.GetButtomFace(this.RibBase_body_tag);
                //创建不带圆角的棱柱体
                this.EdgeAngle(buttomFace.GetEdges(), this.Data.Angle);
                // Further processing of the drafted block is delegated with Radius and IsRadius;
                // the circular path does not make this call.
                RibBaseDwgHelper.CalcData(this.RibBase_body_tag, this.Data.Radius, this.Data.IsRadius);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message + ex.StackTrace);
                // Rethrown so CreateBox's catch ends the whole sequence.
                throw;
            }
        }

        /// <summary>
        /// Builds the cylindrical rib along M3's Z axis, centred Diam/2 + Offset away from the side
        /// point. It then drafts the edges of the chosen face.
        /// </summary>
        private void CreateCircularBox()
        {
            try
            {
                NXOpen.UF.FeatureSigns foot = NXOpen.UF.FeatureSigns.Nullsign;
                double[] point = new double[0];

                // Right example: SideBtCenPoint (0, 0, 0), Diam 6 and Offset 1 give centre (4, 0,
                // 0), so the side of a cylinder of diameter 6 reaches x = 1. None and any other
                // value fall to default, leaving point as an empty array.
                switch (this.Data.WcsFaceDir)
                {
                    case RibStrengthenSideData.DirectionEnum.Front:
                        point = new double[] {
                            this.Data.SideBtCenPoint.X,
                            this.Data.SideBtCenPoint.Y - this.Data.Diam/2-this.Data.Offset,
                            this.Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Back:
                        point = new double[] {
                            this.Data.SideBtCenPoint.X,
                            this.Data.SideBtCenPoint.Y +this.Data.Diam/2+this.Data.Offset,
                            this.Data.SideBtCenPoint.Z};
                        break;
                    case RibStrengthenSideData.DirectionEnum.Left:
                        point = new double[] {
                            this.Data.SideBtCenPoint.X - this.Data.Diam / 2-this.Data.Offset,
                            this.Data.SideBtCenPoint.Y,
                            this.Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Right:
                        point = new double[] {
                            this.Data.SideBtCenPoint.X+this.Data.Diam/2+this.Data.Offset,
                            this.Data.SideBtCenPoint.Y,
                            this.Data.SideBtCenPoint.Z };
                        break;
                    default:
                        break;
                }

                double[] origin = new double[3] { 0, 0, 0 };
                ufs.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_WORK_COORDS, point, NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, origin);

                // radius holds the full Diam and length holds Height. Both are passed as
                // expression strings, with M3's Z components as the axis.
                double radius = this.Data.Diam;
                double length = this.Data.Height;
                NXOpen.Tag featTag = new NXOpen.Tag();
                ufs.Modl.CreateCylinder(foot, Tag.Null, origin, length.ToString(), radius.ToString(),
                    new double[3] { this.Data.M3.Zx, this.Data.M3.Zy, this.Data.M3.Zz }, out featTag);
                ufs.Modl.AskFeatBody(featTag, out this.RibBase_body_tag);
                NXOpen.Face buttomFace = this.GetButtomFace(this.RibBase_body_tag);
                this.EdgeAngle(buttomFace.GetEdges(), this.Data.Angle);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Blends edges of the united body where the rib meets the side. An edge is kept when its
        /// ends differ in WCS Z and one end lies within 0.1 of the side point shifted by Offset.
        /// One end must also lie within 0.1 of a Data.RibBox limit on the other in-plane axis.
        /// </summary>
        private void SideCreateBlend()
        {
            Tag[] tags = new Tag[0];
            ufs.Modl.AskBodyEdges(this.Data.BodyTag, out tags);
            List<DetailedBox> detailedBoxes = new List<DetailedBox>();
            foreach (var item in tags)
            {
                DetailedBox detailedBox = new DetailedBox(item, Tag.Null);
                // Edges whose ends share Z after rounding to 3 decimals are skipped, so only edges
                // that change in Z are considered.
                if (Math.Round(detailedBox.WcsPoint1[2], 3) == Math.Round(detailedBox.WcsPoint2[2], 3))
                {
                    continue;
                }

                double sX, sY, eX, eY;
                sX = Math.Round(detailedBox.WcsPoint1[0], 3);
                sY = Math.Round(detailedBox.WcsPoint1[1], 3);
                eX = Math.Round(detailedBox.WcsPoint2[0], 3);
                eY = Math.Round(detailedBox.WcsPoint2[1], 3);

                switch (this.Data.WcsFaceDir)
                {
                    // Front tests Y + Offset ≈ SideBtCenPoint.Y, that is Y ≈ SideBtCenPoint.Y -
                    // Offset. Example: a side Y of 0 and an Offset of 1 accept an end at Y -1,
                    // give or take 0.1.
                    case RibStrengthenSideData.DirectionEnum.Front:
                        //底面搭接加强体长约束
                        if (Math.Abs(sY + this.Data.Offset - this.Data.SideBtCenPoint.Y) < 0.1 || Math.Abs(eY + this.Data.Offset - this.Data.SideBtCenPoint.Y) < 0.1)
                        {
                            //剔除长方体底面两条边
                            if (Math.Abs(sX - this.Data.RibBox.MinX) < 0.1 || Math.Abs(sX - this.Data.RibBox.MaxX) < 0.1 || Math.Abs(eX - this.Data.RibBox.MinX) < 0.1 || Math.Abs(eX - this.Data.RibBox.MaxX) < 0.1)
                            {
                                detailedBoxes.Add(detailedBox);
                            }
                        }
                        break;
                    // Back, Left and Right mirror Front. Back tests Y ≈ side Y + Offset, Left
                    // tests X ≈ side X - Offset and Right tests X ≈ side X + Offset. The RibBox
                    // limits are checked on the other in-plane axis.
                    case RibStrengthenSideData.DirectionEnum.Back:
                        if (Math.Abs(sY - this.Data.Offset - this.Data.SideBtCenPoint.Y) < 0.1 || Math.Abs(eY - this.Data.Offset - this.Data.SideBtCenPoint.Y) < 0.1)
                        {
                            if (Math.Abs(sX - this.Data.RibBox.MinX) < 0.1 || Math.Abs(sX - this.Data.RibBox.MaxX) < 0.1 || Math.Abs(eX - this.Data.RibBox.MinX) < 0.1 || Math.Abs(eX - this.Data.RibBox.MaxX) < 0.1)
                            {
                                detailedBoxes.Add(detailedBox);
                            }
                        }
                        break;
                    case RibStrengthenSideData.DirectionEnum.Left:
                        if (Math.Abs(sX + this.Data.Offset - this.Data.SideBtCenPoint.X) < 0.1 || Math.Abs(eX + this.Data.Offset - this.Data.SideBtCenPoint.X) < 0.1)
                        {
                            if (Math.Abs(sY - this.Data.RibBox.MinY) < 0.1 || Math.Abs(sY - this.Data.RibBox.MaxY) < 0.1 || Math.Abs(eY - this.Data.RibBox.MinY) < 0.1 || Math.Abs(eY - this.Data.RibBox.MaxY) < 0.1)
                            {
                                detailedBoxes.Add(detailedBox);
                            }
                        }
                        break;
                    case RibStrengthenSideData.DirectionEnum.Right:
                        if (Math.Abs(sX - this.Data.Offset - this.Data.SideBtCenPoint.X) < 0.1 || Math.Abs(eX - this.Data.Offset - this.Data.SideBtCenPoint.X) < 0.1)
                        {
                            if (Math.Abs(sY - this.Data.RibBox.MinY) < 0.1 || Math.Abs(sY - this.Data.RibBox.MaxY) < 0.1 || Math.Abs(eY - this.Data.RibBox.MinY) < 0.1 || Math.Abs(eY - this.Data.RibBox.MaxY) < 0.1)
                            {
                                detailedBoxes.Add(detailedBox);
                            }
                        }
                        break;
                    case RibStrengthenSideData.DirectionEnum.None:
                        // None returns at once, so no blends are made, not even for edges already
                        // collected.
                        return;
                    default:
                        break;
                }
            }
            // Blends are created after the loop, from the edge set read once at its start, each
            // with RadiusInner.
            foreach (var item in detailedBoxes)
            {
                RibBaseDwgHelper.CreateBlend(item.Tag, this.Data.RadiusInner);
            }
        }

        /// <summary>
        /// Applies one edge draft to all given edges. It uses the isocline method, takes M3's Z
        /// axis as the draw direction and gives the angle as a single expression. Edges are chosen
        /// through one tangent-edge rule per edge.
        /// </summary>
        private void EdgeAngle(Edge[] edges, double angle)
        {
            //角度 正值为向Z轴正向倾斜 负值为Z轴负向倾斜  而CASE里面的角度规则不同 所以通过角度取反来统一
            NXOpen.Part work = Session.GetSession().Parts.Work;
            NXOpen.Features.Feature nullFeature = null;
            NXOpen.Features.DraftBuilder directionBldr = work.Features.CreateDraftBuilder(nullFeature);
            directionBldr.DistanceTolerance = 0.001;
            directionBldr.AngleTolerance = 0.05;

            directionBldr.AngleTolerance = 0.05;
            directionBldr.DistanceTolerance = 0.001;
            directionBldr.DraftIsoclineOrTruedraft = NXOpen.Features.DraftBuilder.Method.Isocline;

            NXOpen.GeometricUtilities.DraftVariableAngleData draftVariableAngleData1 = directionBldr.VariableAngleData;
            NXOpen.GeometricUtilities.DraftPointData[] draftPointDataArray1 = draftVariableAngleData1.GetDraftPoints();

            NXOpen.Point3d orignPoint = new NXOpen.Point3d(0.0, 0.0, 0.0);
            NXOpen.Vector3d vector1 = new NXOpen.Vector3d(this.Data.M3.Zx, this.Data.M3.Zy, this.Data.M3.Zz);
            // The draft direction is a direction object at the absolute origin along M3's Z
            // components.
            NXOpen.Direction direction = work.Directions.CreateDirection(orignPoint, vector1, NXOpen.SmartObject.UpdateOption.WithinModeling);
            directionBldr.Direction = direction;

            directionBldr.TypeOfDraft = NXOpen.Features.DraftBuilder.Type.Edge;
            // The builder's lists are emptied, so only the single edge-angle set appended below is
            // used.
            directionBldr.TwoDimensionFaceSetsData.Clear(NXOpen.ObjectList.DeleteOption.NoDelete);
            directionBldr.FaceSetAngleExpressionList.Clear(NXOpen.ObjectList.DeleteOption.NoDelete);
            directionBldr.EdgeSetAngleExpressionList.Clear(NXOpen.ObjectList.DeleteOption.NoDelete);

            NXOpen.ScCollector scCollector9 = null;
            NXOpen.ExpressionCollectorSet expressionCollectorSet1 = work.CreateExpressionCollectorSet(scCollector9, (-angle).ToString(), "角度", 0);
            directionBldr.EdgeSetAngleExpressionList.Append(expressionCollectorSet1);
            NXOpen.ScCollector scCollector1 = work.ScCollectors.CreateCollector();

            List<NXOpen.SelectionIntentRule> rules1 = new List<NXOpen.SelectionIntentRule>();

            NXOpen.Edge iTEdge1 = null;

            // Each edge yields its own tangent rule, so edges tangent-connected to it may join the
            // set as well.
            foreach (var item in edges)
            {
                NXOpen.SelectionIntentRule selectionIntentRuleTangent = work.ScRuleFactory.CreateRuleEdgeTangent(item, iTEdge1, false, 0.05, false, false);
                rules1.Add(selectionIntentRuleTangent);
            }

            scCollector1.ReplaceRules(rules1.ToArray(), false);
            expressionCollectorSet1.Collector = scCollector1;

            // The draft is committed and the builder destroyed; the returned feature and
            // expression are not used further.
            NXOpen.Features.Feature feature1 = directionBldr.CommitFeature();
            NXOpen.Expression expression1 = expressionCollectorSet1.ItemValue;
            directionBldr.Destroy();
        }

        /// <summary>
        /// Sorts the body's bounded planar faces ascending with FaceDataComparer and returns the
        /// first. Faces whose Point is exactly (0, 0, 0) are skipped. It returns null when none
        /// qualifies or any call throws, and the callers' GetEdges on that null then throws and is
        /// rethrown.
        /// </summary>
        private NXOpen.Face GetButtomFace(Tag bodytag)
        {
            var tags = new NXOpen.Tag[0];
            try
            {
                ufs.Modl.AskBodyFaces(bodytag, out tags);
                List<FaceData> tags_f = new List<FaceData>();
                foreach (var item in tags)
                {
                    FaceData data = new FaceData(item);
                    if (data.FaceType != FaceTypeEnum.BoundedPlane)
                    {
                        continue;
                    }
                    if (data.Point[0] == 0 && data.Point[1] == 0 && data.Point[2] == 0)
                    {
                        continue;
                    }
                    tags_f.Add(data);
                }
                if (tags_f.Count > 0)
                {
                    FaceDataComparer un = new FaceDataComparer(SortTypeEnum.Asc);
                    tags_f.Sort(un);
                    NXOpen.TaggedObject face = NXOpen.Utilities.NXObjectManager.Get(tags_f[0].NxTag);
                    return face as NXOpen.Face;
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Deletes the rib body from the previous call through the update manager under a visible
        /// undo mark, then deletes the stored face offset. Any error is ignored, so CreateBox goes
        /// on building.
        /// </summary>
        private void DelRibBaseBlock_body()
        {
            try
            {
                if (this.RibBase_body_tag != NXOpen.Tag.Null)
                {
                    NXOpen.Session session = NXOpen.Session.GetSession();
                    NXOpen.Session.UndoMarkId mang = session.SetUndoMark(NXOpen.Session.MarkVisibility.Visible, "Delete");
                    session.UpdateManager.AddToDeleteList(NXOpen.Utilities.NXObjectManager.Get(this.RibBase_body_tag) as NXOpen.NXObject);
                    bool nextifEmpt = session.Preferences.Modeling.NotifyOnDelete;
                    int nErrs = session.UpdateManager.DoUpdate(mang);
                    session.DeleteUndoMark(mang, null);
                }

                if (this.FaceOffset != NXOpen.Tag.Null)
                {
                    ufs.Obj.DeleteObject(this.FaceOffset);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 对象获取（或实例化）
        /// </summary>
        private static UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Rib body made by the last CreateRectangleBox or CreateCircularBox. It is kept across
        /// calls so DelRibBaseBlock_body can delete it.
        /// </summary>
        private NXOpen.Tag RibBase_body_tag;
        /// <summary>
        /// Face offset feature made by the last CreateBox, deleted on the next call.
        /// </summary>
        private NXOpen.Tag FaceOffset;
        #endregion
    }
}
