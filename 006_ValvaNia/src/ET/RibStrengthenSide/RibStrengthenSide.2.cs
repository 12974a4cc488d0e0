/*
 * Adds a rectangular block or a cylinder beside a selected face's body in NX, drafts it, rounds
 * its edges and unites it into that body. Main loops over face selections, turns each face into a
 * RibStrengthenSideData and shows a dialog on it, restoring the WCS after each one. An instance
 * keeps that data plus the tags of the current block body and face-offset feature. CreateBox
 * deletes both of these before it builds again, so repeated calls replace the preview instead of
 * stacking it. CreateBox also moves the WCS to the data's P3/M3 frame, and the block corner, block
 * axes and draft direction are all read in that frame.
 */
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Data.Compare;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ValvaNia.ET.RibStrengthenSide
{
    public class RibStrengthenSide
    {
        /// <summary>
        /// Face-offset feature last made by CreateBox or CreateElectrodeBlock. DelRibBaseBlock_body
        /// deletes it whenever it is nonzero.
        /// </summary>
        private Tag offset_feat_tag;
        private RibStrengthenSideData ribData;
        /// <summary>
        /// Body of the block or cylinder from CreateBlock or CreateCylinder. It is zero until the
        /// first build, and a nonzero value is what makes DelRibBaseBlock_body remove the previous
        /// one.
        /// </summary>
        private Tag ribBaseBlock_body_tag;
        /// <summary>
        /// One UF session, fetched once by the static constructor and shared by every instance and
        /// by the static CalcData and CreateBlend.
        /// </summary>
        private static UFSession ufSession;

        static RibStrengthenSide()
        {
            ufSession = UFSession.GetUFSession();
        }

        public RibStrengthenSide(RibStrengthenSideData data)
        {

            ribData = data;
        }

        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }
            Part part = Session.GetSession().Parts.Display;
            Part work_prt = Session.GetSession().Parts.Work;
            // Selection and modelling act on the work part, so a displayed part that differs from
            // it is made the work part first.
            if (part.Tag != work_prt.Tag)
            {
                PubTools.SetWorkPart(part);
                work_prt = part;
            }
            // This WCS is restored after every dialog and again on exit, because CreateBox moves
            // the WCS to each face's frame.
            Point3d originalOrigin = work_prt.WCS.Origin;
            Matrix3x3 originalMatrix = work_prt.WCS.CoordinateSystem.Orientation.Element;
            // The loop ends only when selection returns no face. A face for which GetSideData
            // returns null is ignored and selection starts again.
            while (true)
            {
                Tag face_tag = SelectObjtctTools.SelectObject("选择面", "请选择", SelectObjtctTools.SelectTypeEnum.Face, true);
                if (face_tag == Tag.Null)
                {
                    break;
                }
                var data = RibStrengthenSideData.GetSideData(face_tag);
                if (data == null)
                {
                    continue;
                }
                RibStrengthenSideDialog smSideDialog = null;
                try
                {
                    smSideDialog = new RibStrengthenSideDialog();
                    smSideDialog.Data = data;
                    smSideDialog.Show();
                }
                catch (Exception ex)
                {
                    // A failure while building or showing the dialog is reported in a message box,
                    // and the loop carries on to the next selection.
                    UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
                }
                finally
                {
                    if (smSideDialog != null)
                    {
                        smSideDialog.Dispose();
                        smSideDialog = null;
                    }
                    // Restoring inside finally means the next selection starts from the original
                    // WCS even after a failed dialog.
                    work_prt.WCS.SetOriginAndMatrix(originalOrigin, originalMatrix);
                }
            }
            work_prt.WCS.SetOriginAndMatrix(originalOrigin, originalMatrix);
        }

        public void CreateElectrodeBlock()
        {
            // Gap from the rib box top up to TopCenPoint.Z, plus 1. For example, TopCenPoint.Z 25
            // and RibBox.MaxZ 20 give 6, and the top face is offset by 6. When TopCenPoint.Z is at
            // or below MaxZ - 1, no offset is made.
            double fade_offset = ribData.TopCenPoint.Z - ribData.RibBox.MaxZ + 1;
            try
            {
                if (fade_offset > 0)
                {
                    ufSession.Modl.CreateFaceOffset(fade_offset.ToString(), new[] { ribData.Topface.NxTag }, out offset_feat_tag);
                }
                // Here the block body is the target and the rib body is the tool, the reverse of
                // the unite in CreateBox. It relies on ribBaseBlock_body_tag having been set by an
                // earlier CreateBox.
                ufSession.Modl.UniteBodies(ribBaseBlock_body_tag, ribData.BodyTag);
                ufSession.Modl.DeleteBodyParms(new[] { ribBaseBlock_body_tag });
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Block Create", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public void OKButton()
        {
            // Removes the rib body's parameters, so the united result no longer carries its
            // feature history.
            ufSession.Modl.DeleteBodyParms(new[] { ribData.BodyTag });
        }
        public void CreateBox()
        {
            Part work_prt = Session.GetSession().Parts.Work;
            Point3d originalOrigin = work_prt.WCS.Origin;
            Matrix3x3 originalMatrix = work_prt.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                // The previous block and offset are removed first, so repeated previews do not
                // pile up on the body.
                DelRibBaseBlock_body();
                // CreateBlock and CreateCylinder compute their base points in WCS coordinates, and
                // CreateBlock1 lays its lengths along the WCS axes, so the WCS must be in the data
                // frame before either runs.
                work_prt.WCS.SetOriginAndMatrix(ribData.P3, ribData.M3);
                // Any other CreateType builds nothing new here.
                if (ribData.CreateType == RibStrengthenSideData.CreateTypeEnum.Rectangle)
                {
                    CreateBlock();
                }
                else if (ribData.CreateType == RibStrengthenSideData.CreateTypeEnum.Circular)
                {
                    CreateCylinder();
                }

                // The new body is made 60 translucent and stripped of parameters before it is
                // united.
                ufSession.Obj.SetTranslucency(ribBaseBlock_body_tag, 60);
                ufSession.Modl.DeleteBodyParms(new[] { ribBaseBlock_body_tag });
                // The side face is moved Offset + 1. For example, Offset 2 moves it 3. Offset at
                // or below -1 leaves the face unmoved.
                double fade_offset = ribData.Offset + 1;
                if (fade_offset > 0)
                {
                    ufSession.Modl.CreateFaceOffset(fade_offset.ToString(), new[] { ribData.SideFade.NxTag }, out offset_feat_tag);
                }
                // The rib body is the target and the block is the tool, so the result keeps the
                // rib's tag, which CreateRoundEdge then reads.
                ufSession.Modl.UniteBodies(ribData.BodyTag, ribBaseBlock_body_tag);
                CreateRoundEdge();
            }
            catch (Exception ex)
            {
                // Errors go only to debug output, so the user sees no message from this method.
                System.Diagnostics.Debug.Print(ex.Message);
            }
        }
        /// <summary>
        /// Rounds the non-horizontal rib body edges that lie on the plane at distance Offset from
        /// SideBtCenPoint, toward the side given by WcsFaceDir, and that touch the rib box extent
        /// across that side. Each such edge gets RadiusInner.
        /// </summary>
        private void CreateRoundEdge()
        {
            Tag[] edges;
            ufSession.Modl.AskBodyEdges(ribData.BodyTag, out edges);
            List<DetailedBox> detailedEdge = new List<DetailedBox>();
            foreach (var edge in edges)
            {
                DetailedBox de = new DetailedBox(edge, Tag.Null);
                // Edges whose two ends share Z to three decimals are horizontal and are skipped,
                // so only edges that rise in Z can be picked.
                if (Math.Round(de.WcsPoint1[2], 3) == Math.Round(de.WcsPoint2[2], 3))
                {
                    continue;
                }
                double startX = Math.Round(de.WcsPoint1[0], 3);
                double startY = Math.Round(de.WcsPoint1[1], 3);
                double endX = Math.Round(de.WcsPoint2[0], 3);
                double endY = Math.Round(de.WcsPoint2[1], 3);
                // The plane test and the extent test may be met by different ends of the edge. For
                // example, Front with SideBtCenPoint.Y 20 and Offset 2: an end at Y 18 gives 18 +
                // 2 - 20 = 0, which passes, and an end X must also lie within 0.1 of RibBox.MinX
                // or MaxX.
                switch (ribData.WcsFaceDir)
                {
                    case RibStrengthenSideData.DirectionEnum.Front:
                        if ((Math.Abs(startY + ribData.Offset - ribData.SideBtCenPoint.Y) < 0.1
                            || Math.Abs(endY + ribData.Offset - ribData.SideBtCenPoint.Y) < 0.1)
                            && (Math.Abs(startX - ribData.RibBox.MinX) < 0.1
                            || Math.Abs(startX - ribData.RibBox.MaxX) < 0.1
                            || Math.Abs(endX - ribData.RibBox.MinX) < 0.1
                            || Math.Abs(endX - ribData.RibBox.MaxX) < 0.1))
                        {
                            detailedEdge.Add(de);
                        }
                        break;
                    case RibStrengthenSideData.DirectionEnum.Back:
                        if ((Math.Abs(startY - ribData.Offset - ribData.SideBtCenPoint.Y) < 0.1
                            || Math.Abs(endY - ribData.Offset - ribData.SideBtCenPoint.Y) < 0.1)
                            && (Math.Abs(startX - ribData.RibBox.MinX) < 0.1
                            || Math.Abs(startX - ribData.RibBox.MaxX) < 0.1
                            || Math.Abs(endX - ribData.RibBox.MinX) < 0.1
                            || Math.Abs(endX - ribData.RibBox.MaxX) < 0.1))
                        {
                            detailedEdge.Add(de);
                        }
                        break;
                    case RibStrengthenSideData.DirectionEnum.Left:
                        if ((Math.Abs(startX + ribData.Offset - ribData.SideBtCenPoint.X) < 0.1
                            || Math.Abs(endX + ribData.Offset - ribData.SideBtCenPoint.X) < 0.1)
                            && (Math.Abs(startY - ribData.RibBox.MinY) < 0.1
                            || Math.Abs(startY - ribData.RibBox.MaxY) < 0.1
                            || Math.Abs(endY - ribData.RibBox.MinY) < 0.1
                            || Math.Abs(endY - ribData.RibBox.MaxY) < 0.1))
                        {
                            detailedEdge.Add(de);
                        }
                        break;
                    case RibStrengthenSideData.DirectionEnum.Right:
                        if ((Math.Abs(startX - ribData.Offset - ribData.SideBtCenPoint.X) < 0.1
                            || Math.Abs(endX - ribData.Offset - ribData.SideBtCenPoint.X) < 0.1)
                            && (Math.Abs(startY - ribData.RibBox.MinY) < 0.1
                            || Math.Abs(startY - ribData.RibBox.MaxY) < 0.1
                            || Math.Abs(endY - ribData.RibBox.MinY) < 0.1
                            || Math.Abs(endY - ribData.RibBox.MaxY) < 0.1))
                        {
                            detailedEdge.Add(de);
                        }
                        break;
                    case RibStrengthenSideData.DirectionEnum.None:
                        break;
                    default:
                        break;
                }
            }
            // Blends run only after the scan, each as its own feature. A failed blend returns
            // Tag.Null inside CreateBlend and the rest still run.
            foreach (var de in detailedEdge)
            {
                CreateBlend(de.Tag, ribData.RadiusInner);
            }
        }

        /// <summary>
        /// Builds a WCS-aligned block whose near face lies Offset from SideBtCenPoint on the
        /// WcsFaceDir side, with its base at the point's Z. It then drafts the block and rounds its
        /// corners.
        /// </summary>
        private void CreateBlock()
        {
            try
            {
                Tag Feat;
                // Length, Width and Height run along WCS X, Y and Z respectively.
                string[] dims = { ribData.Length.ToString(), ribData.Width.ToString(), ribData.Height.ToString() };
                FeatureSigns neg = FeatureSigns.Nullsign;
                double[] point = new double[0];
                // The corner point centres the block across the side and pushes it out by Offset.
                // For example, Front with SideBtCenPoint (50, 20, 0), Length 10, Width 4 and
                // Offset 2 gives corner (45, 14, 0), so the block spans X 45..55 and Y 14..18.
                switch (ribData.WcsFaceDir)
                {
                    case RibStrengthenSideData.DirectionEnum.Front:
                        point = new double[] { ribData.SideBtCenPoint.X - ribData.Length / 2, ribData.SideBtCenPoint.Y - ribData.Width - ribData.Offset, ribData.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Back:
                        point = new double[] { ribData.SideBtCenPoint.X - ribData.Length / 2, ribData.SideBtCenPoint.Y + ribData.Offset, ribData.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Left:
                        point = new double[] { ribData.SideBtCenPoint.X - ribData.Length - ribData.Offset, ribData.SideBtCenPoint.Y - ribData.Width / 2, ribData.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Right:
                        point = new double[] { ribData.SideBtCenPoint.X + ribData.Offset, ribData.SideBtCenPoint.Y - ribData.Width / 2, ribData.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.None:
                        break;
                    default:
                        break;
                }
                double[] rootPoint = new double[3];
                // The corner is computed in WCS coordinates and mapped to absolute coordinates,
                // the frame CreateBlock1 takes its point in.
                ufSession.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, point, UFConstants.UF_CSYS_ROOT_COORDS, rootPoint);
                ufSession.Modl.CreateBlock1(neg, rootPoint, dims, out Feat);
                ufSession.Modl.AskFeatBody(Feat, out ribBaseBlock_body_tag);
                // The draft is applied to the edges of the face picked by GetDefaultFace. CalcData
                // then finds the four vertical corner edges and blends them with Radius only when
                // IsRadius is set.
                Face target_face = GetDefaultFace(ribBaseBlock_body_tag);
                CreateDraft(target_face.GetEdges(), ribData.Angle);
                CalcData(ribBaseBlock_body_tag, ribData.Radius, ribData.IsRadius);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
            }
        }
        /// <summary>
        /// Builds a cylinder whose base centre sits Diam/2 + Offset from SideBtCenPoint, so its
        /// nearest side is at Offset, like the block's near face. For example, Right with X 50,
        /// Diam 8 and Offset 2 puts the centre at X 56, and the cylinder spans X 52..60.
        /// </summary>
        private void CreateCylinder()
        {
            try
            {
                FeatureSigns neg = FeatureSigns.Nullsign;
                double[] point = new double[0];
                switch (ribData.WcsFaceDir)
                {
                    case RibStrengthenSideData.DirectionEnum.Front:
                        point = new double[] { ribData.SideBtCenPoint.X, ribData.SideBtCenPoint.Y - ribData.Diam / 2 - ribData.Offset, ribData.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Back:
                        point = new double[] { ribData.SideBtCenPoint.X, ribData.SideBtCenPoint.Y + ribData.Diam / 2 + ribData.Offset, ribData.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Left:
                        point = new double[] { ribData.SideBtCenPoint.X - ribData.Diam / 2 - ribData.Offset, ribData.SideBtCenPoint.Y, ribData.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Right:
                        point = new double[] { ribData.SideBtCenPoint.X + ribData.Diam / 2 + ribData.Offset, ribData.SideBtCenPoint.Y, ribData.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.None:
                        break;
                    default:
                        break;
                }
                double[] rootPoint = new double[3];
                ufSession.Csys.MapPoint(UFConstants.UF_CSYS_WORK_COORDS, point, UFConstants.UF_CSYS_ROOT_COORDS, rootPoint);
                var diam = ribData.Diam;
                var height = ribData.Height;
                // The axis is M3's Z, which is the WCS Z after CreateBox. Unlike the block, the
                // cylinder gets a draft but no corner rounding.
                ufSession.Modl.CreateCylinder(neg, Tag.Null, rootPoint, height.ToString(), diam.ToString(), new double[] { ribData.M3.Zx, ribData.M3.Zy, ribData.M3.Zz }, out Tag Feat);
                ufSession.Modl.AskFeatBody(Feat, out ribBaseBlock_body_tag);
                Face target_face = GetDefaultFace(ribBaseBlock_body_tag);
                CreateDraft(target_face.GetEdges(), ribData.Angle);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
            }
        }
        /// <summary>
        /// Collects the body's planar faces, skipping any whose reported point is exactly (0, 0,
        /// 0). It sorts them with FaceDataComparer and returns the first. It returns null when no
        /// face qualifies or any step throws.
        /// </summary>
        private Face GetDefaultFace(Tag tag)
        {
            try
            {
                ufSession.Modl.AskBodyFaces(tag, out Tag[] face_tags);
                List<FaceData> fDatas = new List<FaceData>();
                foreach (var face in face_tags)
                {
                    var fData = new FaceData(face);
                    if (fData.FaceType != FaceTypeEnum.BoundedPlane)
                        continue;
                    if (fData.Point[0] == 0 && fData.Point[1] == 0 && fData.Point[2] == 0)
                        continue;
                    fDatas.Add(fData);
                }
                if (fDatas.Count > 0)
                {
                    FaceDataComparer fc = new FaceDataComparer();
                    fDatas.Sort(fc);
                    return NXObjectManager.Get(fDatas[0].NxTag) as Face;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }
        /// <summary>
        /// Builds and commits one isocline edge draft covering all given edges. The reference
        /// direction is M3's Z axis and the angle is the negated ExpressionValue.
        /// </summary>
        private void CreateDraft(Edge[] edges, double ExpressionValue)
        {
            Part work_prt = Session.GetSession().Parts.Work;
            Feature nullFeature = null;
            DraftBuilder draftBuilder1;
            draftBuilder1 = work_prt.Features.CreateDraftBuilder(nullFeature);

            draftBuilder1.DistanceTolerance = 0.001;

            draftBuilder1.AngleTolerance = 0.05;

            draftBuilder1.AngleTolerance = 0.05;

            draftBuilder1.DistanceTolerance = 0.001;

            draftBuilder1.DraftIsoclineOrTruedraft = DraftBuilder.Method.Isocline;

            DraftVariableAngleData draftVariableAngleData1;
            draftVariableAngleData1 = draftBuilder1.VariableAngleData;

            DraftPointData[] draftPoints1;
            draftPoints1 = draftVariableAngleData1.GetDraftPoints();

            Point3d direction_pnt = new Point3d(0.0, 0.0, 0.0);

            Vector3d direction_vector = new Vector3d(ribData.M3.Zx, ribData.M3.Zy, ribData.M3.Zz);

            Direction draftReferenceDirection1;
            draftReferenceDirection1 = work_prt.Directions.CreateDirection(direction_pnt, direction_vector, SmartObject.UpdateOption.WithinModeling);

            draftBuilder1.Direction = draftReferenceDirection1;


            draftBuilder1.TypeOfDraft = DraftBuilder.Type.Edge;

            // All three lists are cleared so the builder holds only the single edge set added
            // below.
            draftBuilder1.TwoDimensionFaceSetsData.Clear(ObjectList.DeleteOption.Delete);

            draftBuilder1.FaceSetAngleExpressionList.Clear(ObjectList.DeleteOption.Delete);

            draftBuilder1.EdgeSetAngleExpressionList.Clear(ObjectList.DeleteOption.Delete);


            ScCollector nullScCollector = null;


            ExpressionCollectorSet scCollectorSet1;
            // For example, ExpressionValue 3 becomes the angle expression "-3".
            double negativeAngle = -ExpressionValue;
            scCollectorSet1 = work_prt.CreateExpressionCollectorSet(nullScCollector, negativeAngle.ToString(), "角度", 0);
            draftBuilder1.EdgeSetAngleExpressionList.Append(scCollectorSet1);


            ScCollector scCollector2;
            scCollector2 = work_prt.ScCollectors.CreateCollector();

            Edge nullEdge = null;

            List<SelectionIntentRule> rules = new List<SelectionIntentRule>();
            // Each edge becomes a tangent-edge rule with angle tolerance 0.05, so its
            // tangent-continuous chain is included. All rules share one collector and therefore
            // one angle.
            foreach (var edge in edges)
            {
                SelectionIntentRule[] rule1 = { work_prt.ScRuleFactory.CreateRuleEdgeTangent(edge, nullEdge, false, 0.05, false, false) };
                rules.Add(rule1[0]);
            }

            scCollector2.ReplaceRules(rules.ToArray(), false);

            scCollectorSet1.Collector = scCollector2;

            Feature feature_block_tag = draftBuilder1.CommitFeature();

            Expression expression = scCollectorSet1.ItemValue;

            // The builder is destroyed only after CommitFeature, and the committed feature stays
            // in the part.
            draftBuilder1.Destroy();
        }
        /// <summary>
        /// Removes the current block body and the face-offset feature. Any exception is swallowed,
        /// and neither tag is reset to zero, so a later call works on the same tags again.
        /// </summary>
        public void DelRibBaseBlock_body()
        {
            try
            {
                if (ribBaseBlock_body_tag != 0)
                {
                    // The block is united into the rib, so it is deleted through the update
                    // manager, which also removes the unite that consumed it.
                    Session session = Session.GetSession();
                    Session.UndoMarkId mark = session.SetUndoMark(Session.MarkVisibility.Visible, "Delete");
                    session.UpdateManager.AddToDeleteList(NXObjectManager.Get(ribBaseBlock_body_tag) as NXObject);
                    session.UpdateManager.DoUpdate(mark);
                    session.DeleteUndoMark(mark, null);
                }
                if (offset_feat_tag != 0)
                {
                    // The offset feature is deleted directly, without an undo mark.
                    ufSession.Obj.DeleteObject(offset_feat_tag);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Makes fully translucent the first planar face whose WCS normal Z is exactly 1, then
        /// stops.
        /// </summary>
        private void SetBlockTransparency(Tag body)
        {
            ufSession.Modl.AskBodyFaces(body, out Tag[] faces);
            foreach (var tag in faces)
            {
                FaceData fData = new FaceData(tag);
                if (fData.FaceType == FaceTypeEnum.BoundedPlane && fData.WcsDirection[2] == 1)
                {
                    ufSession.Obj.SetTranslucency(tag, 100);
                    break;
                }
            }
        }
        /// <summary>
        /// Picks the four corner edges of a block body that are not horizontal in the WCS, using
        /// one sort per corner, and blends each with Radius when IsCreateBlend is true.
        /// </summary>
        public static void CalcData(Tag block_body_tag, double Radius, bool IsCreateBlend)
        {
            ufSession.Modl.AskBodyEdges(block_body_tag, out Tag[] edges);
            Tag wcs_tag = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;
            List<DetailedBox> detailedEdge = new List<DetailedBox>();
            foreach (var edge in edges)
            {
                DetailedBox de = new DetailedBox(edge, wcs_tag);
                // Endpoint Z values are compared after rounding to three decimals, so only edges
                // that rise in Z are kept.
                if (Math.Round(de.WcsPoint1[2], 3) != Math.Round(de.WcsPoint2[2], 3))
                {
                    detailedEdge.Add(de);
                }
            }

            DetailedBox LeftBottom = null;
            DetailedBox LeftTop = null;
            DetailedBox RightBottom = null;
            DetailedBox RightTop = null;

            // Each corner comes from sorting with its own BoxDataLocationComparer and taking the
            // first element. If no edge was kept, indexing [0] throws, and CreateBlock's catch
            // handles that.
            var comp = new BoxDataLocationComparer(LocationTypeEnum.LeftBottom);
            detailedEdge.Sort(comp);
            LeftBottom = detailedEdge[0];
            comp = new BoxDataLocationComparer(LocationTypeEnum.LeftTop);
            detailedEdge.Sort(comp);
            LeftTop = detailedEdge[0];
            comp = new BoxDataLocationComparer(LocationTypeEnum.RightBottom);
            detailedEdge.Sort(comp);
            RightBottom = detailedEdge[0];
            comp = new BoxDataLocationComparer(LocationTypeEnum.RightTop);
            detailedEdge.Sort(comp);
            RightTop = detailedEdge[0];
            // The sorts run even when IsCreateBlend is false. Blends are made only when it is
            // true.
            if (IsCreateBlend)
            {
                CreateBlend(LeftTop.Tag, Radius);
                CreateBlend(LeftBottom.Tag, Radius);
                CreateBlend(RightBottom.Tag, Radius);
                CreateBlend(RightTop.Tag, Radius);
            }

        }
        /// <summary>
        /// 创建圆角
        /// </summary>
        public static Tag CreateBlend(Tag edgeTag, double r)
        {
            try
            {
                // The radius is raised to at least 0.1, so 0 or 0.05 become 0.1.
                if (r < 0.1)
                {
                    r = 0.1;
                }

                // The radius is passed as an expression string, with the overflow flags 0 and
                // tolerance 0.01. An exception returns Tag.Null instead of propagating.
                ufSession.Modl.CreateBlend(r.ToString(), new[] { edgeTag }, 0, 0, 0, 0.01, out Tag roundFeatTag);
                return roundFeatTag;
            }
            catch (Exception)
            {
                return Tag.Null;
            }
        }
        /// <summary>
        /// Returns false for a null part, for a part whose OwningPart is null, or when reading
        /// OwningPart throws. Otherwise it makes the part the work part if it is not already, and
        /// returns true.
        /// </summary>
        public static bool SetWorkPart(Part display)
        {
            if (display == null)
            {
                return false;
            }
            try
            {
                if (display.OwningPart == null)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            Session theSession = Session.GetSession();
            if (theSession.Parts.Work != display)
            {
                theSession.Parts.SetWork(display);
            }
            return true;
        }
    }
}
