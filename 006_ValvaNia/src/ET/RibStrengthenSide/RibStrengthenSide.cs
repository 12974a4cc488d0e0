/*
 * Adds a side reinforcement to a rib body. Main repeatedly asks for a side face, turns it into
 * RibStrengthenSideData and shows a dialog for it, and puts the work part's WCS back after every
 * pick. Driven by that data, the instance methods work in the rib's own WCS (P3/M3). They create a
 * rectangular block or a cylinder beside the picked face, draft its bottom edges, optionally round
 * the block's vertical corners, offset the side face, unite the shape into the rib and round the
 * joining edges. RibBase_body_tag and FaceOffset carry the shape and the offset feature between
 * calls, so CreateBox can remove the previous ones before building again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using PelvaLio;
using GalnoZo;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Data.Compare;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.ET.RibStrengthenSide
{
    public class RibStrengthenSide
    {
        /// <summary>
        /// A single UF session serves both the instance members and the static helpers CalcData and
        /// CreateBlend.
        /// </summary>
        private static UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// Holds the last face-offset feature made by CreateBox or CreateElectrodeBlock.
        /// DelRibBaseBlock_body deletes it when it is not Tag.Null.
        /// </summary>
        private Tag FaceOffset = Tag.Null;

        private RibStrengthenSideData Data;
        /// <summary>
        /// Holds the body of the block or cylinder made by CreateRectangleBox or CreateCircularBox.
        /// It stays Tag.Null until one of them runs, and it is the tool CreateBox unites into the
        /// rib.
        /// </summary>
        private Tag RibBase_body_tag = Tag.Null;

        public RibStrengthenSide(RibStrengthenSideData data)
        {
            Data = data;
        }

        /// <summary>
        /// Returns at once when PubTools.CheckWorkPrtExist fails. Otherwise the display part is
        /// made the work part, so the WCS saved and restored below belongs to that part.
        /// </summary>
        public static void Main()
        {
            //检查当前视图
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            //校验工作部件
            Part displayPart = Session.GetSession().Parts.Display;
            Part work = Session.GetSession().Parts.Work;
            if (displayPart.Tag != work.Tag)
            {
                //设置工作部件
                PubTools.SetWorkPart(displayPart);
                work = displayPart;
            }

            //记录原始数据
            Point3d originalPoint = work.WCS.Origin;
            // Saved before any pick because GetSideData moves the work WCS to the rib's P3/M3. It
            // is written back after every dialog and once more after the loop.
            Matrix3x3 originalMatrix3X3 = work.WCS.CoordinateSystem.Orientation.Element;

            #region 选择加强型侧面
            // The loop ends only when SelectObject returns Tag.Null. A face whose body yields no
            // data is ignored, and selection is asked for again.
            while (true)
            {
                Tag faceTag = SelectObjtctTools.SelectObject(RibStrengthenSideRes.Select_Face, RibStrengthenSideRes.Please_Select, SelectObjtctTools.SelectTypeEnum.Face, true);
                if (faceTag == Tag.Null)
                {
                    break;
                }

                RibStrengthenSideData data = RibStrengthenSideData.GetSideData(faceTag);
                if (data == null)
                {
                    continue;
                }

                RibStrengthenSideDialog dialog = null;
                // Errors from building or showing the dialog go to an NX error box and do not end
                // the loop. The finally block disposes the dialog and restores the WCS whether or
                // not Show succeeded.
                try
                {
                    dialog = new RibStrengthenSideDialog();
                    dialog.Data = data;
                    dialog.Show();
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
                }
                finally
                {
                    if (dialog != null)
                    {
                        dialog.Dispose();
                        dialog = null;
                    }
                    //释放状态
                    work.WCS.SetOriginAndMatrix(originalPoint, originalMatrix3X3);
                }
            }
            //释放状态
            work.WCS.SetOriginAndMatrix(originalPoint, originalMatrix3X3);
            #endregion
        }

        #region 方法
        public void CreateElectrodeBlock()
        {
            // With the values GetTopData sets, TopCenPoint.Z equals RibBox.MaxZ, so the distance
            // is 1. A TopCenPoint more than 1 below MaxZ gives zero or less and skips the offset.
            double maxnumber = Data.TopCenPoint.Z - Data.RibBox.MaxZ + 1;

            try
            {
                //---------------------------------相对偏移偏移+1
                if (maxnumber > 0)
                {
                    // The distance goes in as a string expression, e.g. 1 becomes "1". The new
                    // feature replaces the tag held in FaceOffset.
                    ufs.Modl.CreateFaceOffset(maxnumber.ToString(), new Tag[] { Data.Topface.NxTag }, out FaceOffset);
                }
                //---------------------------------合并
                ufs.Modl.UniteBodies(RibBase_body_tag, Data.BodyTag);
                // After the unite, the parameters of RibBase_body_tag are removed. An exception at
                // any step shows an error box and skips the remaining steps.
                ufs.Modl.DeleteBodyParms(new Tag[] { RibBase_body_tag });
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Block Create", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Removes the feature parameters of the rib body Data.BodyTag.
        /// </summary>
        public void OKButton()
        {
            //删除体
            ufs.Modl.DeleteBodyParms(new Tag[] { Data.BodyTag });
        }

        /// <summary>
        /// 创建体
        /// </summary>
        public void CreateBox()
        {
            // Rebuilds the side shape from scratch. The previous shape and face offset are removed
            // first, so calling this again with new parameters replaces the geometry instead of
            // adding to it.
            Part work = Session.GetSession().Parts.Work;
            Point3d originalPoint = work.WCS.Origin;
            Matrix3x3 originalMatrix3X3 = work.WCS.CoordinateSystem.Orientation.Element;

            try
            {
                //--删除型体
                DelRibBaseBlock_body();

                //--将其设置成 面的坐标
                work.WCS.SetOriginAndMatrix(Data.P3, Data.M3);
                // The WCS is moved to the rib's P3/M3 first because both builders compute their
                // placement in WCS coordinates and map it to absolute ones. A CreateType matching
                // neither value builds nothing.
                if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Rectangle)
                {
                    CreateRectangleBox();
                }
                else if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Circular)
                {
                    CreateCircularBox();
                }

                // The new shape is made 60 translucent, and its parameters are removed so it is a
                // plain body before the unite.
                ufs.Obj.SetTranslucency(RibBase_body_tag, 60);
                ufs.Modl.DeleteBodyParms(new Tag[] { RibBase_body_tag });

                //-----------------------相对偏移激活+1
                double relativeNumber = Data.Offset + 1;
                // The side face is offset by Offset + 1, so Offset 2 becomes "3". An Offset of −1
                // or less leaves the side face where it is.
                if (relativeNumber > 0)
                {
                    ufs.Modl.CreateFaceOffset(relativeNumber.ToString(), new Tag[] { Data.SideFade.NxTag }, out FaceOffset);
                }

                // The rib is the target and the shape the tool, so the united result keeps
                // Data.BodyTag. SideCreateBlend then searches that body's edges.
                ufs.Modl.UniteBodies(Data.BodyTag, RibBase_body_tag);

                SideCreateBlend();
            }
            catch (Exception ex)
            {
                // Errors only go to the debug output; steps that already succeeded stay in the
                // part.
                Debug.Print(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Finds the edges where the united shape meets the rib and rounds each one with
        /// RadiusInner. Edge boxes come from DetailedBox(tag, Tag.Null). Only edges whose end
        /// points differ in WCS Z after rounding to 3 decimals, i.e. non-horizontal edges, are
        /// tested.
        /// </summary>
        private void SideCreateBlend()
        {
            Tag[] existBodyEdges;
            ufs.Modl.AskBodyEdges(Data.BodyTag, out existBodyEdges);

            List<DetailedBox> boxs = new List<DetailedBox>();
            foreach (Tag tag in existBodyEdges)
            {
                DetailedBox box = new DetailedBox(tag, Tag.Null);
                if (Math.Round(box.WcsPoint1[2], 3) != Math.Round(box.WcsPoint2[2], 3)) //ALine 可能因为生成阵列问题导致不在正位置上
                {
                    double lx = Math.Round(box.WcsPoint1[0], 3);
                    double ly = Math.Round(box.WcsPoint1[1], 3);
                    double rx = Math.Round(box.WcsPoint2[0], 3);
                    double ry = Math.Round(box.WcsPoint2[1], 3);

                    switch (Data.WcsFaceDir)
                    {
                        case RibStrengthenSideData.DirectionEnum.Front:
                            // For Front, the shape's face nearest the rib lies at SideBtCenPoint.Y
                            // − Offset, so an end point with y + Offset within 0.1 of
                            // SideBtCenPoint.Y is on that plane. With SideBtCenPoint.Y 10 and
                            // Offset 2, y from 7.9 to 8.1 passes. The edge also needs an end point
                            // within 0.1 of the rib box's MinX or MaxX.
                            if (Math.Abs((ly + Data.Offset) - Data.SideBtCenPoint.Y) < 0.1 || Math.Abs((ry + Data.Offset) - Data.SideBtCenPoint.Y) < 0.1)
                            {
                                if (Math.Abs(lx - Data.RibBox.MinX) < 0.1 || Math.Abs(lx - Data.RibBox.MaxX) < 0.1 ||
                                    Math.Abs(rx - Data.RibBox.MinX) < 0.1 || Math.Abs(rx - Data.RibBox.MaxX) < 0.1)
                                {
                                    boxs.Add(box);
                                }
                            }
                            break;

                        case RibStrengthenSideData.DirectionEnum.Back:
                            // Back mirrors Front: the near face is at SideBtCenPoint.Y + Offset,
                            // so y − Offset is compared instead.
                            if (Math.Abs((ly - Data.Offset) - Data.SideBtCenPoint.Y) < 0.1 || Math.Abs((ry - Data.Offset) - Data.SideBtCenPoint.Y) < 0.1)
                            {
                                if (Math.Abs(lx - Data.RibBox.MinX) < 0.1 || Math.Abs(lx - Data.RibBox.MaxX) < 0.1 ||
                                    Math.Abs(rx - Data.RibBox.MinX) < 0.1 || Math.Abs(rx - Data.RibBox.MaxX) < 0.1)
                                {
                                    boxs.Add(box);
                                }
                            }
                            break;

                        case RibStrengthenSideData.DirectionEnum.Left:
                            // Left and Right compare X with the side point and Y with the rib
                            // box's MinY and MaxY, using the same 0.1 tolerance.
                            if (Math.Abs((lx + Data.Offset) - Data.SideBtCenPoint.X) < 0.1 || Math.Abs((rx + Data.Offset) - Data.SideBtCenPoint.X) < 0.1)
                            {
                                if (Math.Abs(ly - Data.RibBox.MinY) < 0.1 || Math.Abs(ly - Data.RibBox.MaxY) < 0.1 ||
                                    Math.Abs(ry - Data.RibBox.MinY) < 0.1 || Math.Abs(ry - Data.RibBox.MaxY) < 0.1)
                                {
                                    boxs.Add(box);
                                }
                            }
                            break;

                        case RibStrengthenSideData.DirectionEnum.Right:
                            if (Math.Abs((lx - Data.Offset) - Data.SideBtCenPoint.X) < 0.1 || Math.Abs((rx - Data.Offset) - Data.SideBtCenPoint.X) < 0.1)
                            {
                                if (Math.Abs(ly - Data.RibBox.MinY) < 0.1 || Math.Abs(ly - Data.RibBox.MaxY) < 0.1 ||
                                    Math.Abs(ry - Data.RibBox.MinY) < 0.1 || Math.Abs(ry - Data.RibBox.MaxY) < 0.1)
                                {
                                    boxs.Add(box);
                                }
                            }
                            break;

                        // A face with no side direction adds no edges, so no blend is made.
                        case RibStrengthenSideData.DirectionEnum.None:

                            break;
                    }
                }
            }

            // Blends are made only after the scan, one per collected edge tag. A failing blend
            // returns Tag.Null without stopping the others.
            foreach (DetailedBox box in boxs)
            {
                CreateBlend(box.Tag, Data.RadiusInner); //大圆角
            }
        }

        /// <summary>
        /// 创建矩形体
        /// </summary>
        private void CreateRectangleBox()
        {
            // Computes the block's corner in WCS from the side's bottom centre. The block is
            // centred along the side and kept Offset away from it. Length, Width and Height are
            // passed as the X, Y and Z sizes.
            try
            {
                #region 长方体
                Tag tag = new Tag();
                string[] strs = new string[] { Data.Length.ToString(), Data.Width.ToString(), Data.Height.ToString() };
                FeatureSigns unite = FeatureSigns.Nullsign;
                double[] wcsPoint = new double[0];//坐标系上的点
                double[] absPoint = new double[3];//绝对坐标系上的值
                switch (Data.WcsFaceDir)
                {
                    case RibStrengthenSideData.DirectionEnum.Front:
                        // Front example: SideBtCenPoint (0, 10, 0), Length 6, Width 6 and Offset 2
                        // give the corner (−3, 2, 0). The block spans X −3 to 3 and Y 2 to 8, so
                        // its +Y face stops 2 short of the side at Y 10.
                        wcsPoint = new double[3] { Data.SideBtCenPoint.X - Data.Length / 2, Data.SideBtCenPoint.Y - Data.Width - Data.Offset, Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Back:
                        // Back starts at Y + Offset and grows in +Y, away from the side.
                        wcsPoint = new double[3] { Data.SideBtCenPoint.X - Data.Length / 2, Data.SideBtCenPoint.Y + Data.Offset, Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Left:
                        // Left and Right swap roles: Length runs along X away from the side, and
                        // Width is centred on the side point's Y.
                        wcsPoint = new double[3] { Data.SideBtCenPoint.X - Data.Length - Data.Offset, Data.SideBtCenPoint.Y - Data.Width / 2, Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Right:
                        wcsPoint = new double[3] { Data.SideBtCenPoint.X + Data.Offset, Data.SideBtCenPoint.Y - Data.Width / 2, Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.None:
                        break;
                    default:
                        break;
                }
                // Converts the corner from WCS to absolute coordinates, which is what CreateBlock1
                // is given.
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS,
                                wcsPoint,
                                UFConstants.UF_CSYS_ROOT_COORDS,
                                absPoint);
                ufs.Modl.CreateBlock1(unite, absPoint, strs, out tag);
                #endregion

                #region 侧面
                // The order matters. The edges of the face chosen by GetButtomFace are drafted
                // first. CalcData then takes the non-horizontal edges of the drafted body for
                // corner rounds when IsRadius is set.
                ufs.Modl.AskFeatBody(tag, out RibBase_body_tag);//体标记
                Face face = GetButtomFace(RibBase_body_tag);
                EdgeAngle(face.GetEdges(), Data.Angle);
                CalcData(RibBase_body_tag, Data.Radius, Data.IsRadius);
                #endregion
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 创建圆柱体
        /// </summary>
        private void CreateCircularBox()
        {
            // Places a cylinder of diameter Diam and height Height with its axis along the Z row
            // of M3. Its centre lies Diam/2 + Offset beyond the side bottom centre, so its nearest
            // point is Offset away. Right example: SideBtCenPoint.X 0, Diam 6 and Offset 2 give
            // centre X 5, spanning X 2 to 8.
            try
            {
                FeatureSigns unite = FeatureSigns.Nullsign;
                double[] wcsPoint = new double[0];//坐标系上的点
                double[] absPoint = new double[3];//绝对坐标系上的值
                switch (Data.WcsFaceDir)
                {
                    case RibStrengthenSideData.DirectionEnum.Front:
                        wcsPoint = new double[3] { Data.SideBtCenPoint.X, Data.SideBtCenPoint.Y - Data.Diam / 2 - Data.Offset, Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Back:
                        wcsPoint = new double[3] { Data.SideBtCenPoint.X, Data.SideBtCenPoint.Y + Data.Diam / 2 + Data.Offset, Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Left:
                        wcsPoint = new double[3] { Data.SideBtCenPoint.X - Data.Diam / 2 - Data.Offset, Data.SideBtCenPoint.Y, Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.Right:
                        wcsPoint = new double[3] { Data.SideBtCenPoint.X + Data.Diam / 2 + Data.Offset, Data.SideBtCenPoint.Y, Data.SideBtCenPoint.Z };
                        break;
                    case RibStrengthenSideData.DirectionEnum.None:
                        break;
                }
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS,
                                wcsPoint,
                                UFConstants.UF_CSYS_ROOT_COORDS,
                                absPoint);
                double Origindiam = Data.Diam;
                double Originheight = Data.Height;
                Tag cylinder_Tag;
                ufs.Modl.CreateCylinder(unite, Tag.Null, absPoint, Originheight.ToString(), Origindiam.ToString(), new double[] { Data.M3.Zx,Data.M3.Zy,Data.M3.Zz},
                                        out cylinder_Tag);

                //圆柱体侧面
                ufs.Modl.AskFeatBody(cylinder_Tag, out RibBase_body_tag);//体标记
                // Only the draft is applied; unlike the block, the cylinder gets no corner rounds.
                Face face = GetButtomFace(RibBase_body_tag);
                EdgeAngle(face.GetEdges(), Data.Angle);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Collects the body's bounded planar faces, leaving out any whose FaceData.Point is
        /// exactly (0,0,0). They are sorted with FaceDataComparer's default order and the first is
        /// returned as a Face. Null is returned when no face qualifies or on any error.
        /// </summary>
        private Face GetButtomFace(Tag bodytag)
        {
            try
            {
                Tag[] exist_faces;//得到面标记
                ufs.Modl.AskBodyFaces(bodytag, out exist_faces);
                List<FaceData> FaceDatas = new List<FaceData>();
                foreach (Tag tag in exist_faces)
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
                    FaceDataComparer comparer = new FaceDataComparer();
                    FaceDatas.Sort(comparer);
                    return NXObjectManager.Get(FaceDatas[0].NxTag) as Face;
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// 侧面创建角度
        /// </summary>
        /// <param name="angle"></param>
        private void EdgeAngle(Edge[] edges, double angle)
        {
            // Drafts the given edges as one edge-type isocline draft, with the draw direction
            // along the Z row of M3, the rib's WCS Z.
            Part work = Session.GetSession().Parts.Work;
            Feature nullFeature = null;
            DraftBuilder draft1 = work.Features.CreateDraftBuilder(nullFeature);

            draft1.DistanceTolerance = 0.001;
            draft1.AngleTolerance = 0.05;
            draft1.AngleTolerance = 0.05;
            draft1.DistanceTolerance = 0.001;
            draft1.DraftIsoclineOrTruedraft = DraftBuilder.Method.Isocline;
            DraftVariableAngleData variableAngleData = draft1.VariableAngleData;
            DraftPointData[] draftPoints = variableAngleData.GetDraftPoints();
            Point3d point3d = new Point3d(0, 0, 0);
            Vector3d vector3d = new Vector3d(Data.M3.Zx, Data.M3.Zy, Data.M3.Zz);
            Direction direction = work.Directions.CreateDirection(point3d, vector3d, SmartObject.UpdateOption.WithinModeling);
            draft1.Direction = direction;
            draft1.TypeOfDraft = DraftBuilder.Type.Edge;
            draft1.TwoDimensionFaceSetsData.Clear(ObjectList.DeleteOption.Delete);
            draft1.FaceSetAngleExpressionList.Clear(ObjectList.DeleteOption.Delete);
            draft1.EdgeSetAngleExpressionList.Clear(ObjectList.DeleteOption.Delete);
            ScCollector nullCollector = null;
            // The angle is negated before it becomes the expression, so Angle 3 is entered as
            // "-3".
            ExpressionCollectorSet expressionCollectorSet = work.CreateExpressionCollectorSet(nullCollector, (-angle).ToString(), "角度", 0);
            draft1.EdgeSetAngleExpressionList.Append(expressionCollectorSet);

            ScCollector scCollector = work.ScCollectors.CreateCollector();
            Edge rule_edge = null;
            List<SelectionIntentRule> selectionIntentRules = new List<SelectionIntentRule>();
            foreach (Edge edge in edges)
            {
                // Each edge gets a tangent-edge rule with a 0.05 tolerance. The collector
                // therefore takes that edge together with edges running tangent-continuous from
                // it.
                SelectionIntentRule irule = work.ScRuleFactory.CreateRuleEdgeTangent(edge, rule_edge, false, 0.05, false, false);
                selectionIntentRules.Add(irule);
            }

            scCollector.ReplaceRules(selectionIntentRules.ToArray(), false);
            expressionCollectorSet.Collector = scCollector;
            // The feature is committed before the builder is destroyed.
            Feature featrue = draft1.CommitFeature();

            Expression expression = expressionCollectorSet.ItemValue;
            draft1.Destroy();
        }
        #endregion

        #region 工具方法
        /// <summary>
        /// 删除原始加强筋
        /// </summary>
        public void DelRibBaseBlock_body()
        {
            // Errors are swallowed. A failed delete leaves the old shape in place, and CreateBox
            // goes on to build a new one.
            try
            {
                if (RibBase_body_tag != Tag.Null)
                {
                    // The block is united into the rib, so it is deleted through the update
                    // manager, which also removes the unite that consumed it.
                    Session session = Session.GetSession();
                    Session.UndoMarkId mark = session.SetUndoMark(Session.MarkVisibility.Visible, "Delete");
                    session.UpdateManager.AddToDeleteList(NXObjectManager.Get(RibBase_body_tag) as NXObject);
                    session.UpdateManager.DoUpdate(mark);
                    // The undo mark only serves DoUpdate and is removed once the update has run.
                    session.DeleteUndoMark(mark, null);
                }

                if (FaceOffset != Tag.Null)
                {
                    // The face-offset feature is deleted separately, by its own tag.
                    ufs.Obj.DeleteObject(FaceOffset);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sets translucency 100 on the first bounded planar face whose WCS normal Z is exactly 1,
        /// then stops. All other faces are left as they are.
        /// </summary>
        private void SetTranslucency(Tag Block_body_tag)
        {
            Tag[] body_faces;
            ufs.Modl.AskBodyFaces(Block_body_tag, out body_faces);
            foreach (Tag item in body_faces)
            {
                FaceData data = new FaceData(item);
                if (data.FaceType == FaceTypeEnum.BoundedPlane && data.WcsDirection[2] == 1)
                {
                    ufs.Obj.SetTranslucency(item, 100);
                    break;
                }
            }
        }

        /// <summary>
        /// Picks four corner edges of a block body and rounds them with Radius when IsCreateBlend
        /// is true. Edge boxes are measured against the current work WCS. Only non-horizontal
        /// edges, whose end point Z values differ after rounding to 3 decimals, are candidates.
        /// </summary>
        public static void CalcData(Tag block_body_tag, double Radius, bool IsCreateBlend)
        {
            Tag[] existBodyEdges;
            ufs.Modl.AskBodyEdges(block_body_tag, out existBodyEdges);
            Tag originWCSys = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;
            List<DetailedBox> boxs = new List<DetailedBox>();
            foreach (Tag tag in existBodyEdges)
            {
                DetailedBox box = new DetailedBox(tag, originWCSys);
                if (Math.Round(box.WcsPoint1[2], 3) != Math.Round(box.WcsPoint2[2], 3)) //ALine 可能因为生成阵列问题导致不在正位置上
                {
                    boxs.Add(box);
                }
            }

            //---初始化
            DetailedBox leftBottomBox = null;
            DetailedBox leftTopBox = null;
            DetailedBox rightBottomBox = null;
            DetailedBox rightTopBox = null;

            // Each location comparer re-sorts the same list and its first element is taken. With
            // no candidate edges boxs[0] throws, and CreateRectangleBox's catch receives it.
            BoxDataLocationComparer comparer = new BoxDataLocationComparer(LocationTypeEnum.LeftBottom);
            boxs.Sort(comparer);
            leftBottomBox = boxs[0];

            comparer = new BoxDataLocationComparer(LocationTypeEnum.LeftTop);
            boxs.Sort(comparer);
            leftTopBox = boxs[0];

            comparer = new BoxDataLocationComparer(LocationTypeEnum.RightBottom);
            boxs.Sort(comparer);
            rightBottomBox = boxs[0];

            comparer = new BoxDataLocationComparer(LocationTypeEnum.RightTop);
            boxs.Sort(comparer);
            rightTopBox = boxs[0];

            // All four rounds are made after the picks, using tags taken from the unrounded body.
            if (IsCreateBlend)
            {
                CreateBlend(leftTopBox.Tag, Radius);
                CreateBlend(leftBottomBox.Tag, Radius);
                CreateBlend(rightBottomBox.Tag, Radius);
                CreateBlend(rightTopBox.Tag, Radius);
            }
        }

        /// <summary>
        /// 创建倒圆角
        /// </summary>
        /// <param name="edgeTag"></param>
        public static Tag CreateBlend(Tag edgeTag, double r)
        {
            try
            {
                // Radii below 0.1 are raised to 0.1, so 0.05 becomes "0.1". The radius goes in as
                // a string expression with a 0.01 tolerance, and any exception gives Tag.Null.
                if (r < 0.1) r = 0.1;
                Tag blend1;
                ufs.Modl.CreateBlend(r.ToString(), new Tag[] { edgeTag }, 0, 0, 0, 0.01, out blend1);
                return blend1;
            }
            catch (Exception)
            {
                return Tag.Null;
            }
        }

        /// <summary>
        /// 与Display是同一部件
        /// </summary>
        /// <returns></returns>
        public static bool SetWorkPart(Part display)
        {
            // Returns false for null, or when reading OwningPart gives null or throws. Otherwise
            // display becomes the work part, only if it is not already, and true is returned.
            if (display == null)
            {
                return false;
            }
            //检查对象是否是部件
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
            Session mySession = Session.GetSession();
            if (mySession.Parts.Work != display)
            {
                mySession.Parts.SetWork(display);
            }

            return true;
        }
        #endregion
    }
}
