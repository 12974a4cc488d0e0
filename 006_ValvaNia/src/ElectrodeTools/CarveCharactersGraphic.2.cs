/*
 * Engraves one or more lines of text into the body that owns a chosen face. Each line becomes a
 * text feature on a plane through a point, normal to the face matrix's Z axis, and is extruded by
 * -Depth along that axis. The extruded bodies are then subtracted from the face's body. Create
 * places the lines at the stored work point. ManualCreate first builds the texts, then lets the
 * user drag them with the cursor, editing every text feature on each mouse move, before the same
 * extrude-and-subtract path runs. Both end by setting the Carve attribute on the body and removing
 * its parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NXOpen;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen.Features;
using NXOpen.UF;
using ValvaNia.Utils.Extensions;
namespace ValvaNia.ElectrodeTools
{
    public class CarveCharactersGraphic
    {
        /// <summary>
        /// Title of the attribute set to 1 on the finished body, and also set on every face of the
        /// tool bodies, where SetFeatureNameForFaceAttribute gives it the joined text lines.
        /// </summary>
        public const string Carve = "Carve";
        public CarveCharactersData Data { get; set; }
        protected UFSession ufs;
        /// <summary>
        /// Work part captured at construction; EditTextBuilder and the WCS change in ManualCreate
        /// use it, so it has to still be the work part when they run.
        /// </summary>
        private NXOpen.Part workPart { get; set; }
        /// <summary>
        /// Text features built by ManualCreate; Motion_MoveObjectFunc repositions them on each
        /// cursor move, and they are deleted if the pick is cancelled.
        /// </summary>
        private List<Text> _texts { get; set; }
        public CarveCharactersGraphic(CarveCharactersData data)
        {
            ufs = UFSession.GetUFSession();
            Data = data;
            workPart = NXOpen.Session.GetSession().Parts.Work;
            _texts = new List<Text>();
        }
        public void Create()
        {
            // Exceptions are caught and dropped below, so the caller gets no signal of success or
            // failure.
            try
            {
                int cnt = Data.Texts.Count;
                Dictionary<Tag, List<Body>> groups = new Dictionary<Tag, List<Body>>();
                // Exactly two lines are centred above and below the work point; any other count
                // engraves only Texts[0], and an empty list throws on the index and lands in the
                // catch.
                if (cnt == 2)
                {
                    Point3d p3;
                    // Each line's middle-centre anchor sits half a font height plus 0.5 from the
                    // point, e.g. FontSize 5 gives deltaY 3.0, so the centres are 6 apart and the
                    // 5-high lines have a gap of 1.
                    double deltaY = Data.FontSize / 2 + 0.5;
                    // The offset is added to the Y value of the point's WCS coordinates and
                    // converted back to absolute, so it follows the current WCS orientation.
                    var wcsp3 = CalcTools.GetWCSPoint(Data.WorkP3);
                    p3 = CalcTools.GetAbsPoint3d(new double[3] { wcsp3[0], wcsp3[1] + deltaY, wcsp3[2] });
                    CreateTextAndBody(Data.WorkFace, Data.Texts[0], p3, Data.WorkM3, groups);
                    p3 = CalcTools.GetAbsPoint3d(new double[3] { wcsp3[0], wcsp3[1] - deltaY, wcsp3[2] });
                    CreateTextAndBody(Data.WorkFace, Data.Texts[1], p3, Data.WorkM3, groups);
                }
                else
                {
                    CreateTextAndBody(Data.WorkFace, Data.Texts[0], Data.WorkP3, Data.WorkM3, groups);
                }
                // On failure the method returns before the body gets the Carve attribute.
                if (!SubstractEngravedCharBodys(Data.WorkFace, groups))
                {
                    return;
                }
                var b = Data.WorkFace.GetBody();
                // Marks the body as carved with value 1, then removes its parameters so the result
                // no longer depends on the feature history.
                PropertyTool.SetAttribute(b, new StringBuilder().Append(Carve).ToString(), 1);
                ufs.Modl.DeleteBodyParms(new Tag[1] { b.Tag });
            }
            catch (Exception) { }
        }
        public void ManualCreate()
        {
            // The face's stored point and matrix become both the text placement and the new WCS;
            // WorkP3 and WorkM3 keep the face matrix, while m3 is replaced by the view-adjusted
            // one used for building and extruding.
            FaceData fd = new FaceData(Data.WorkFace.Tag);
            Point3d p3 = new Point3d(fd.AbsPoint[0], fd.AbsPoint[1], fd.AbsPoint[2]);
            var m3 = CalcTools.GetFaceM3(fd.NxTag);
            Data.WorkP3 = p3;
            Data.WorkM3 = m3;
            m3 = CalcTools.GetModelingWorkViewM3(m3);
            workPart.WCS.SetOriginAndMatrix(p3, m3);
            // Clearing drops texts from any earlier run, so the motion callback only moves the
            // ones made now.
            _texts.Clear();
            int cnt = 0;
            foreach (var s in Data.Texts)
            {
                if (cnt > 0)
                {
                    var wcsp3 = CalcTools.GetWCSPoint(p3);
                    p3 = CalcTools.GetAbsPoint3d(new double[3] { wcsp3[0], wcsp3[1] - Data.FontSize - 0.5, wcsp3[2] });
                }
                var text = CreateTextBuildr(s, Data.FontSize, Data.FontName, TextBuilder.ScriptOptions.Western, p3, m3, Data.IsReverse) as Text;
                // A build that returns null or a non-Text object is skipped, so _texts can hold
                // fewer entries than Data.Texts.
                if (text != null) _texts.Add(text);
                cnt++;
            }
            // Blocks until the user picks a position; during the pick Motion_MoveObjectFunc edits
            // every text in _texts to follow the cursor.
            var point = Select_EditPoint(ToolsRes.Select_Point);
            // Cancelling deletes the text features, so the pick leaves no text in the part.
            if (point == null)
            {
                foreach (var text in _texts)
                {
                    ufs.Obj.DeleteObject(text.Tag);
                }
                return;
            }
            var groups = new Dictionary<Tag, List<Body>>();
            foreach (var text in _texts)
            {
                var t = text;
                // Extrudes the text by -Depth along the Z axis of m3, so the tool bodies go into
                // the face.
                var tbs = BodyTools.GetExtrudBodyTag(t, null, new Vector3d(m3.Zx, m3.Zy, m3.Zz), -Data.Depth);
                if (tbs==null)
                {
                    // Returns without subtracting if any extrusion yields null.
                    return;
                }
                // Keyed by the text feature tag so SubstractEngravedCharBodys can delete each text
                // feature while keeping its bodies.
                groups.Add(text.Tag, tbs.ToList());
            }
            if (!SubstractEngravedCharBodys(Data.WorkFace, groups))
            {
                return;
            }
            var b = Data.WorkFace.GetBody();
            PropertyTool.SetAttribute(b, Carve, 1);
            ufs.Modl.DeleteBodyParms(new Tag[1] { b.Tag });
        }
        /// <summary>
        /// Returns the picked position, or null when the response is anything but 1, including when
        /// SpecifyScreenPosition throws and resp stays 0.
        /// </summary>
        private double[] Select_EditPoint(string prompt)
        {
            UFUi.MotionFnT func = new UFUi.MotionFnT(Motion_MoveObjectFunc);
            int resp = 0;
            Tag tag;
            double[] position = new double[3];
            // UG access is locked for the interactive pick and released in finally, so an error
            // during the pick cannot leave it locked.
            ufs.Ui.LockUgAccess(1);
            try
            {
                ufs.Ui.SpecifyScreenPosition(prompt, func, IntPtr.Zero, position, out tag, out resp);
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Error", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                ufs.Ui.UnlockUgAccess(1);
            }
            ufs.Disp.Refresh();
            if (resp == 1)
            {
                return position;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Runs on each cursor move during the pick: the cursor supplies WCS X and Y and the work
        /// point supplies WCS Z, so the texts stay at the face's depth.
        /// </summary>
        private void Motion_MoveObjectFunc(double[] screenPos, ref UFUi.MotionCbData viewInfo, IntPtr clientData)
        {
            ufs.Disp.Refresh();
            var p2 = CalcTools.GetWCSPoint(screenPos);
            var p3 = CalcTools.GetWCSPoint(Data.WorkP3);
            var x = p2[0];
            var y = p2[1];
            var z = p3[2];
            Point3d pp2 = CalcTools.GetAbsPoint3d(new double[3] { x, y, z });
            int cnt = 0;
            foreach (var text in _texts)
            {
                // Same stacking as ManualCreate, FontSize + 0.5 down per line, so the layout
                // matches the one first built.
                if (cnt > 0)
                {
                    var wcsp3 = CalcTools.GetWCSPoint(pp2);
                    pp2 = CalcTools.GetAbsPoint3d(new double[3] { wcsp3[0], wcsp3[1] - Data.FontSize - 0.5, wcsp3[2] });
                }
                // Uses Data.WorkM3, the face matrix before the view adjustment, for the frame
                // axes.
                EditTextBuilder(text, pp2, Data.WorkM3);
                cnt++;
            }
        }
        /// <summary>
        /// Builds one text feature and its extruded tool bodies and adds them to groups under the
        /// text's tag; returns false, adding nothing, if either step yields null.
        /// </summary>
        private bool CreateTextAndBody(Face face, string Chars, Point3d p3, Matrix3x3 m3, Dictionary<Tag, List<Body>> groups)
        {
            var workPart = NXOpen.Session.GetSession().Parts.Work;
            //刻字
            var text = CreateTextBuildr(Chars, Data.FontSize, Data.FontName, TextBuilder.ScriptOptions.Western,
                p3, m3, Data.IsReverse) as Text;
            if (text == null)
            {
                return false;
            }
            //刻字去填料处理
            var t = text;
            var tbs = BodyTools.GetExtrudBodyTag(t, null, new Vector3d(m3.Zx, m3.Zy, m3.Zz), -Data.Depth);
            if (tbs == null)
            {
                return false;
            }
            groups.Add(text.Tag, tbs.ToList());
            return true;
        }
        /// <summary>
        /// Turns the tool bodies in groups into unparameterised bodies, labels their faces, deletes
        /// the text features and subtracts the tools from the face's body; returns false after
        /// cleanup if any step throws.
        /// </summary>
        private bool SubstractEngravedCharBodys(Face face, Dictionary<Tag, List<Body>> groups)
        {
            var workPart = NXOpen.Session.GetSession().Parts.Work;
            List<Tag> tempTags = new List<Tag>();
            List<Tag> temptTextTags = new List<Tag>();
            List<Body> tempTextBodys = new List<Body>();
            try
            {
                foreach (var kv in groups)
                {
                    temptTextTags.Add(kv.Key);
                    tempTextBodys.AddRange(kv.Value);
                    foreach (var tb in kv.Value)
                    {
                        tempTags.Add(tb.Tag);
                    }
                }
                // Parameters are removed before the text features are deleted below, so the bodies
                // no longer depend on those features.
                ufs.Modl.DeleteBodyParms(tempTags.ToArray());
                SetFeatureNameForFaceAttribute(tempTags.ToArray());
                var b=face.GetBody();
                foreach (var t in temptTextTags)
                {
                    ufs.Obj.DeleteObject(t);
                }
                // A body owned by a component is subtracted inside the component's prototype part,
                // which becomes the work part for the subtraction; the captured work part is
                // restored afterwards.
                var isSubtractInPart = b.OwningComponent !=null;
                if(isSubtractInPart){
                    //当面的实体是组件的实体时，需要单独相减
                    PubTools.SetWorkPart(b.OwningComponent.Prototype as NXOpen.Part);
                }
                BodyTools.SubtractBodys(b, tempTextBodys.ToArray());
                if(isSubtractInPart){
                    PubTools.SetWorkPart(workPart);
                    // In the component case the tool bodies are deleted after the subtraction and
                    // the list is cleared, so the catch below cannot delete them a second time.
                    foreach (var tag in tempTags){
                        ufs.Obj.DeleteObject(tag);
                    }
                    tempTags.Clear();
                }
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("FaceCenterLettering"+ex.Message);
                // On failure the work part is restored if the component branch switched it, and
                // the tool bodies still listed are deleted.
                if (NXOpen.Session.GetSession().Parts.Work != workPart)
                {
                    PubTools.SetWorkPart(workPart);
                }
                if (tempTags != null)
                {
                    foreach (var tag in tempTags)
                    {
                        ufs.Obj.DeleteObject(tag);
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// For each tool body, every face gets the Carve attribute with the text lines joined by an
        /// underscore, e.g. Texts "A1" and "B2" give "A1_B2".
        /// </summary>
        private void SetFeatureNameForFaceAttribute(Tag[] tags){
            foreach (var tag in tags)
            {
                Tag[] faces;
                ufs.Modl.AskBodyFaces(tag, out faces);
                List<NXObject> targets = new List<NXObject>();
                foreach (var facetag in faces)
                {
                    targets.Add(ufs.GetObjectManager().GetTaggedObject(facetag) as NXObject);
                }
                PropertyTool.SetAttributes(targets.ToArray(), Carve, string.Join("_",Data.Texts));
            }
        }

        /// <summary>
        /// Creates a text feature in the work part, centred on p3 on a plane normal to m3's Z axis,
        /// with frame height |TextSize|; returns the newest feature of the part after the commit,
        /// or null if building fails before it.
        /// </summary>
        private NXObject CreateTextBuildr(String TextString, double TextSize, string fontName, TextBuilder.ScriptOptions script,
            Point3d p3, Matrix3x3 m3, bool IsReverse)
        {
            NXOpen.Session theSession = NXOpen.Session.GetSession();
            NXOpen.Part workPart = theSession.Parts.Work;

            NXOpen.Features.Text featureTxt = null;

            NXOpen.Features.TextBuilder builderTxt = workPart.Features.CreateTextBuilder(featureTxt);
            Vector3d vector3D = new Vector3d(m3.Zx, m3.Zy, m3.Zz);
            // With IsReverse set, the WCS is turned 180 degrees about Z for the build and turned
            // back in finally, so the caller's WCS is unchanged afterwards.
            if (IsReverse)
            {
                workPart.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 180);
            }
            NXOpen.Plane plane = workPart.Planes.CreatePlane(p3, vector3D, NXOpen.SmartObject.UpdateOption.WithinModeling);
            NXOpen.NXObject nXObject = null;
            try
            {
                builderTxt.SectionPlane = plane;
                builderTxt.Script = TextBuilder.ScriptOptions.Western;
                // Middle-centre anchoring makes p3 the centre of the text, which the line offsets
                // in Create and ManualCreate rely on.
                builderTxt.PlanarFrame.AnchorLocation = NXOpen.GeometricUtilities.RectangularFrameBuilder.AnchorLocationType.MiddleCenter;
                builderTxt.PlanarFrame.Shear.RightHandSide = "0";
                builderTxt.FrameOnPath.AnchorPosition.Expression.RightHandSide = "50";
                builderTxt.FrameOnPath.Offset.RightHandSide = "0";
                builderTxt.FrameOnPath.Height.RightHandSide = "2";
                builderTxt.FrameOnPath.WScale = 99.9999999999996;
                // The height is written with three decimals, e.g. 5 becomes "5.000", and a
                // negative size is taken as its magnitude.
                builderTxt.PlanarFrame.Height.RightHandSide = Math.Abs(TextSize).ToString("f3");
                builderTxt.PlanarFrame.WScale = 99.9999999999993;
                builderTxt.SelectFont(fontName, script);
                builderTxt.TextString = TextString;

                Point point = workPart.Points.CreatePoint(p3);
                builderTxt.PlanarFrame.AnchorLocator.SetValue(point, workPart.ModelingViews.WorkView, p3);
                nXObject = builderTxt.Commit();
                //获取最后一个特征。
                foreach (var item in workPart.Features.ToArray().ToList())
                {
                    // Each pass overwrites nXObject, so it ends as the last feature in the part's
                    // list, which callers then cast to Text.
                    nXObject = item;
                }
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("CreateTextBuildr"+ex.Message);
            }
            finally
            {
                // The builder and the temporary plane are released whether or not the commit
                // succeeded.
                builderTxt?.Destroy();
                plane.DestroyPlane();
                if (IsReverse)
                {
                    workPart.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 180);//恢复
                }
            }
            return nXObject;
        }

        #region EditTextBuilder
        /// <summary>
        /// Moves an existing text feature to p3 with frame axes from m3 by rolling back to it,
        /// replacing its plane and frame coordinate system, and updating it; each call sets a
        /// visible undo mark.
        /// </summary>
        private void EditTextBuilder(Text featuresText, Point3d p3, Matrix3x3 m3)
        {
            NXOpen.Session.UndoMarkId markId = NXOpen.Session.GetSession().SetUndoMark(NXOpen.Session.MarkVisibility.Visible, "Redefine Feature");

            NXOpen.Features.EditWithRollbackManager editMgr = workPart.Features.StartEditWithRollbackManager(featuresText, markId);

            NXOpen.Features.TextBuilder builderTxt = workPart.Features.CreateTextBuilder(featuresText);
            NXOpen.Plane plane = null;
            try
            {
                var vector3D = new Vector3d(m3.Zx,m3.Zy,m3.Zz);
                plane = workPart.Planes.CreatePlane(p3, vector3D, NXOpen.SmartObject.UpdateOption.WithinModeling);
                builderTxt.SectionPlane = plane;

                NXOpen.CoordinateSystem coordinateSystem = builderTxt.PlanarFrame.CoordinateSystem;
                NXOpen.CartesianCoordinateSystem cartesianCoordinateSystem = (NXOpen.CartesianCoordinateSystem)coordinateSystem;
                // Parameters are removed so the origin and directions can be set directly.
                cartesianCoordinateSystem.RemoveParameters();
                cartesianCoordinateSystem.Origin=p3;
                var vector3DX = new Vector3d(m3.Xx, m3.Xy, m3.Xz);
                var vector3DY = new Vector3d(m3.Yx, m3.Yy, m3.Yz);
                cartesianCoordinateSystem.SetDirections(vector3DX, vector3DY);

                builderTxt.PlanarFrame.UpdateOnCoordinateSystem();
                builderTxt.Commit();
                // UpdateFeature then Stop completes the rollback edit; finally destroys the plane,
                // the builder and the manager even on error.
                editMgr.UpdateFeature(false);
                editMgr.Stop();
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("EditTextBuilder"+ex.Message);
            }
            finally
            {
                plane?.DestroyPlane();
                builderTxt?.Destroy();
                editMgr.Destroy();
            }
        }
        #endregion
    }
}
