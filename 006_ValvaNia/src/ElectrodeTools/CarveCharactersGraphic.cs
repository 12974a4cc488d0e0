/*
 * Engraves one or more lines of text into a face of a solid body as NX text features, extruded
 * into tool bodies and subtracted from the face's body. TryCreate is the automatic path: it builds
 * the lines centred on Data.WorkP3 and shrinks Data.FontSize until the tool bodies fit inside the
 * face's WCS box less a margin. ManualCreate instead builds the text, lets the user drag it with
 * the mouse through the MotionFnT callback, and carves where they click. Both paths end in
 * FaceCarveCharacters, which tags the tool faces, subtracts the tools and cleans them up.
 * Temporary features and bodies are passed around as a dictionary from text-feature tag to its
 * extruded bodies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 所选平面来雕刻文字
    /// </summary>
    public class CarveCharactersGraphic
    {
        /// <summary>
        /// Input settings. TryCreate writes the reduced font size back into Data.FontSize, so the
        /// caller sees the size that was actually used.
        /// </summary>
        public CarveCharactersData Data { get; set; }
        protected UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Attribute name used twice: as an integer 1 on the carved body, and as the joined text on
        /// every face of the tool bodies.
        /// </summary>
        public const string Carve = "Carve";
        public const string WorkstationCarve = "WorkstationCarve";

        /// <summary>
        /// 当前工作part
        /// </summary>
        Part workPart { get; set; }
        /// <summary>
        /// Text features made by ManualCreate, kept so the mouse-motion callback can move them
        /// while the user picks a position.
        /// </summary>
        List<Text> lisTexts { get; set; }

        public CarveCharactersGraphic(CarveCharactersData data)
        {
            Data = data;
            workPart = Session.GetSession().Parts.Work;
            lisTexts = new List<Text>();
        }

        public void Create()
        {
            // The bool result of TryCreate is dropped here; failures are already reported to the
            // user inside TryCreate.
            TryCreate();
        }

        /// <summary>
        /// 刻字 - 所选平面进行雕刻
        /// </summary>
        internal bool TryCreate()
        {
            try
            {
                Dictionary<Tag, List<Body>> textBodys = null;
                bool fitSuccess = false;
                // Up to 8 build-and-measure rounds. Each round that fails to fit deletes its
                // bodies before the font is shrunk, so at most one set of temporary bodies exists
                // at a time.
                for (int attempt = 0; attempt < 8; attempt++)
                {
                    textBodys = new Dictionary<Tag, List<Body>>();
                    // Failing to build any line deletes what was built so far and aborts without
                    // retrying at a smaller size.
                    if (!CreateTextBodies(textBodys))
                    {
                        DeleteTemporaryTextData(textBodys);
                        return false;
                    }

                    double fitScale;
                    if (AreTextBodiesInsideCarveArea(textBodys, out fitScale))
                    {
                        fitSuccess = true;
                        break;
                    }

                    DeleteTemporaryTextData(textBodys);
                    textBodys = null;

                    // fitScale is the ratio of the area to the text size. Example with FontSize
                    // 10: fitScale 0.8 gives min(0.9, 0.76) = 0.76 and a new size of 7.6. fitScale
                    // 1.2 (text small enough but placed outside) is capped to 0.9, giving 9. A
                    // zero fitScale, meaning no measurement, falls back to 0.85.
                    double nextScale = fitScale > 0
                        ? Math.Min(0.9, fitScale * 0.95)
                        : 0.85;
                    double nextFontSize = Data.FontSize * nextScale;
                    // Stops once the next size would fall below 0.3; the loop then exits with
                    // fitSuccess still false and the failure message is shown.
                    if (nextFontSize < 0.3)
                    {
                        break;
                    }
                    Data.FontSize = nextFontSize;
                }

                if (!fitSuccess || textBodys == null)
                {
                    UI.GetUI().NXMessageBox.Show(CarveCharactersRes.Engraving_prompt, NXMessageBox.DialogType.Information, CarveCharactersRes.Engraving_failed);
                    return false;
                }

                var body = Data.WorkFace.GetBody();
                var FaceCarve = FaceCarveCharacters(Data.WorkFace, textBodys);
                if (!FaceCarve)
                {
                    DeleteTemporaryTextData(textBodys);
                    UI.GetUI().NXMessageBox.Show(CarveCharactersRes.Engraving_prompt, NXMessageBox.DialogType.Information, CarveCharactersRes.Engraving_failed);
                    return false;
                }
                // Only after a successful subtract is the body marked with Carve = 1 and stripped
                // of its parameters.
                PropertyTool.SetAttribute(body, Carve, 1);
                ufs.Modl.DeleteBodyParms(new Tag[] { body.Tag});
                return true;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(CarveCharactersRes.Engraving_Exception, NXMessageBox.DialogType.Error, CarveCharactersRes.An_exception_occurred_during_engraving + ex.Message + ex.StackTrace);
                return false;
            }
        }

        public void ManualCreate()
        {
            var workFace = new FaceData(Data.WorkFace.Tag);
            var workP3 = new Point3d(workFace.AbsPoint[0], workFace.AbsPoint[1], workFace.AbsPoint[2]);
            // Data keeps the unadjusted face matrix, which MotionFnT later uses. The text and the
            // extrusion below use the copy adjusted by GetModelingWorkViewM3.
            var workM3 = CalcTools.GetFaceM3(workFace.NxTag);
            Data.WorkP3 = workP3;
            Data.WorkM3 = workM3;
            workM3 = CalcTools.GetModelingWorkViewM3(workM3);
            // The WCS is moved onto the face so the WCS coordinates used below and in MotionFnT
            // are measured relative to the face point.
            workPart.WCS.SetOriginAndMatrix(workP3, workM3);
            lisTexts.Clear();

            int i = 0;
            foreach (var item in Data.Texts)
            {
                // Each line after the first moves down in WCS Y by FontSize + 0.5 from the
                // previous one. With FontSize 5 the second line sits 5.5 below the first.
                if (i > 0)
                {
                    double[] p = CalcTools.GetWCSPoint(workP3);
                    workP3 = CalcTools.GetAbsPoint3d(new double[] { p[0], p[1] - Data.FontSize - 0.5, p[2] });
                }
                Text t = CreateTextBuildr(item, Data.FontSize, Data.GetFontName(item), Data.GetScript(item), workP3, workM3, Data.IsReverse) as Text;
                if (t != null)
                {
                    lisTexts.Add(t);
                }
                i++;
            }
            // Blocks until the user clicks or cancels, while MotionFnT keeps repositioning
            // lisTexts.
            double[] baseP = SpecifyScreenPosition(ToolsRes.Select_Point);
            if (baseP == null)
            {
                // On cancel only the text features are deleted; nothing has been extruded yet.
                foreach (Text t in lisTexts)
                {
                    ufs.Obj.DeleteObject(t.Tag);
                }
            }
            else
            {
                var textBodys = new Dictionary<Tag, List<Body>>();
                foreach (Text t in lisTexts)
                {
                    Text textfeat = t;

                    Body[] extrudBody;
                    {
                        NXOpen.Vector3d v = new NXOpen.Vector3d();
                        v.X = workM3.Zx;
                        v.Y = workM3.Zy;
                        v.Z = workM3.Zz;
                        // Extrudes from 0 to -Depth along the face normal, so the tool goes into
                        // the body.
                        extrudBody = BodyTools.GetExtrudBodyTag(textfeat, null, v, Data.Depth * -1, 0d);
                    }

                    if (extrudBody == null) return;
                    textBodys.Add(t.Tag, extrudBody.ToList());
                }

                if (!FaceCarveCharacters(Data.WorkFace, textBodys))
                {
                    DeleteTemporaryTextData(textBodys);
                    UI.GetUI().NXMessageBox.Show(CarveCharactersRes.Engraving_prompt, NXMessageBox.DialogType.Information, CarveCharactersRes.Engraving_failed);
                    return;
                }
                Body body = Data.WorkFace.GetBody();
                PropertyTool.SetAttribute(body, Carve, 1);
                ufs.Modl.DeleteBodyParms(new Tag[] { body.Tag});
            }
        }

        /// <summary>
        /// 指定锚点水平方向及垂直方向，
        /// 传回鼠标位置（绝对坐标）
        /// </summary>
        /// <param name="Msg"></param>
        /// <returns></returns>
        private double[] SpecifyScreenPosition(string Msg)
        {
            // The delegate is held in a local for the duration of the interactive call that
            // invokes it.
            UFUi.MotionFnT callback = new UFUi.MotionFnT(MotionFnT);

            int buttonPressed = 0;
            double[] point = new double[3];
            Tag newObject;
            // The lock is released in finally, so an exception inside the selection call does not
            // leave NX locked.
            ufs.Ui.LockUgAccess(1);
            try
            {
                ufs.Ui.SpecifyScreenPosition(Msg, callback, System.IntPtr.Zero, point, out newObject, out buttonPressed);
            }
            catch (Exception exception)
            {
                UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, exception.Message + exception.StackTrace);
            }
            finally
            {
                ufs.Ui.UnlockUgAccess(1);
            }
            ufs.Disp.Refresh();

            // Only button 1 counts as a pick. Any other button, or an exception (buttonPressed
            // stays 0), returns null.
            if (buttonPressed == 1)
                return point;
            return null;
        }

        private void MotionFnT(double[] creen_pos, ref UFUi.MotionCbData motion_cb_data, IntPtr data)
        {
            // Called on every mouse move. The cursor's WCS X and Y are kept, but Z is taken from
            // Data.WorkP3, so the text stays in the face's plane.
            ufs.Disp.Refresh();

            double[] pos = CalcTools.GetWCSPoint(creen_pos);
            double[] P    = CalcTools.GetWCSPoint(Data.WorkP3);
            double textX = pos[0];
            double textY = pos[1];
            double textZ = P[2];
            var p3 = CalcTools.GetAbsPoint3d(new double[]{ textX, textY, textZ });
            int i = 0;
            // Uses the same FontSize + 0.5 step as ManualCreate, so the lines keep their spacing
            // while they move.
            foreach (Text t in lisTexts)
            {
                if (i > 0)
                {
                    double[] p = CalcTools.GetWCSPoint(p3);
                    p3 = CalcTools.GetAbsPoint3d(new double[] { p[0], p[1] - Data.FontSize - 0.5, p[2] });
                }
                EditTextBuilder(t, p3, Data.WorkM3);
                i++;
            }
        }

        /// <summary>
        /// Builds one line as a text feature and extrudes it. On success it adds the feature tag
        /// and its bodies to textBodys. On failure it deletes the feature, so the caller only needs
        /// to clean up earlier lines.
        /// </summary>
        private bool CreateTextBodys(Face face1, string textValue, Point3d p3, Matrix3x3 m3, Dictionary<Tag, List<Body>> textBodys)
        {
            NXOpen.Part workPart = Session.GetSession().Parts.Work;

            // A null result from CreateTextBuildr, which happens when the commit throws, is
            // treated as failure.
            NXOpen.Features.Text textbuider = CreateTextBuildr(textValue, Data.FontSize, Data.GetFontName(textValue), Data.GetScript(textValue), p3, m3, Data.IsReverse) as Text;
            if (textbuider == null) return false;
            Text textfeat = textbuider;
            var textBodysArr = BodyTools.GetExtrudBodyTag(textfeat, null, new Vector3d { X = m3.Zx, Y = m3.Zy, Z = m3.Zz }, Data.Depth * -1, 0d);
            if (textBodysArr == null)
            {
                try
                {
                    ufs.Obj.DeleteObject(textbuider.Tag);
                }
                catch (Exception) { }
                return false;
            }
            textBodys.Add(textbuider.Tag, textBodysArr.ToList());
            return true;
        }

        /// <summary>
        /// Parameters are removed from all bodies first, then each body and its text feature are
        /// deleted. Every delete is wrapped on its own so one failure does not stop the rest. An
        /// empty dictionary does nothing.
        /// </summary>
        private void DeleteTemporaryTextData(Dictionary<Tag, List<Body>> textBodys)
        {
            var bodyTags = textBodys.Values
                .SelectMany(bodies => bodies)
                .Select(body => body.Tag)
                .ToArray();
            if (bodyTags.Length > 0)
            {
                try
                {
                    ufs.Modl.DeleteBodyParms(bodyTags);
                }
                catch (Exception) { }
            }

            foreach (var feature in textBodys)
            {
                foreach (var body in feature.Value)
                {
                    try
                    {
                        ufs.Obj.DeleteObject(body.Tag);
                    }
                    catch (Exception) { }
                }
                try
                {
                    ufs.Obj.DeleteObject(feature.Key);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// With several lines, they are spread symmetrically about WorkP3 in WCS Y. For 3 lines
        /// with step s, firstLineOffset = s and the lines sit at +s, 0 and -s. No lines returns
        /// false.
        /// </summary>
        private bool CreateTextBodies(Dictionary<Tag, List<Body>> textBodys)
        {
            int lineCount = Data.Texts.Count;
            if (lineCount > 1)
            {
                double[] centerWcs = CalcTools.GetWCSPoint(Data.WorkP3);
                double lineStep = CarveCharactersData.GetLineSpacing(Data.FontSize);
                double firstLineOffset = (lineCount - 1) * lineStep / 2.0;
                for (int i = 0; i < lineCount; i++)
                {
                    double yOffset = centerWcs[1] + firstLineOffset - i * lineStep;
                    Point3d linePoint = CalcTools.GetAbsPoint3d(new double[] { centerWcs[0], yOffset, centerWcs[2] });
                    // Stops at the first line that fails. The lines already added stay in
                    // textBodys for the caller to delete.
                    if (!CreateTextBodys(Data.WorkFace, Data.Texts[i], linePoint, Data.WorkM3, textBodys))
                    {
                        return false;
                    }
                }
                return true;
            }
            else if (lineCount == 1)
            {
                return CreateTextBodys(Data.WorkFace, Data.Texts[0], Data.WorkP3, Data.WorkM3, textBodys);
            }
            return false;
        }

        /// <summary>
        /// Measures the union WCS box of all tool bodies against the face's WCS box shrunk by
        /// GetAreaMargin on each side. It returns false for an empty input or a degenerate box,
        /// leaving fitScale at 0.
        /// </summary>
        private bool AreTextBodiesInsideCarveArea(Dictionary<Tag, List<Body>> textBodys, out double fitScale)
        {
            fitScale = 0;
            if (Data.WorkFace == null || textBodys == null || textBodys.Count == 0)
            {
                return false;
            }

            var faceBox = new DetailedBox(Data.WorkFace.Tag, Tag.Null);
            double margin = CarveCharactersData.GetAreaMargin(faceBox.WcsLength, faceBox.WcsWidth);
            double areaMinX = faceBox.WcsMinX + margin;
            double areaMaxX = faceBox.WcsMaxX - margin;
            double areaMinY = faceBox.WcsMinY + margin;
            double areaMaxY = faceBox.WcsMaxY - margin;
            double carveAreaWidth = areaMaxX - areaMinX;
            double carveAreaHeight = areaMaxY - areaMinY;
            if (carveAreaWidth <= 0 || carveAreaHeight <= 0)
            {
                return false;
            }

            double minX = double.MaxValue;
            double maxX = double.MinValue;
            double minY = double.MaxValue;
            double maxY = double.MinValue;
            bool hasTextBody = false;

            foreach (var body in textBodys.Values.SelectMany(bodies => bodies))
            {
                var textBox = new DetailedBox(body.Tag, Tag.Null);
                minX = Math.Min(minX, textBox.WcsMinX);
                maxX = Math.Max(maxX, textBox.WcsMaxX);
                minY = Math.Min(minY, textBox.WcsMinY);
                maxY = Math.Max(maxY, textBox.WcsMaxY);
                hasTextBody = true;
            }
            if (!hasTextBody)
            {
                return false;
            }

            double textWidth = maxX - minX;
            double textHeight = maxY - minY;
            if (textWidth <= 0 || textHeight <= 0)
            {
                return false;
            }

            // fitScale is the largest uniform scale at which the text box would fit the area's
            // size. It is computed before the position check, so text that is small enough but
            // off-centre still returns false with fitScale above 1.
            fitScale = Math.Min(
                carveAreaWidth / textWidth,
                carveAreaHeight / textHeight);
            // Allows 0.01 of overshoot on each edge.
            return minX >= areaMinX - 0.01
                && maxX <= areaMaxX + 0.01
                && minY >= areaMinY - 0.01
                && maxY <= areaMaxY + 0.01;
        }

        /// <summary>
        /// 平面文字雕刻
        /// </summary>
        /// <param name="face1"></param>
        /// <param name="textBodys"></param>
        /// <returns></returns>
        private bool FaceCarveCharacters(Face face1, Dictionary<Tag, List<Body>> textBodys)
        {
            NXOpen.Part workPart = Session.GetSession().Parts.Work;

            // tags holds the tool body tags, removeTextTags the text feature tags, and
            // removeTextBodys the tool bodies passed to the subtract.
            List<Tag> tags = new List<Tag>(); // UG物体Tag
            List<Tag> removeTextTags = new List<Tag>();// 用于删除的物体tag
            List<Body> removeTextBodys = new List<Body>();

            try
            {
                foreach (var feature in textBodys)
                {
                    removeTextTags.Add(feature.Key);
                    removeTextBodys.AddRange(feature.Value);
                    foreach (var body in feature.Value)
                    {
                        tags.Add(body.Tag);
                    }

                }
            
                // The tool bodies lose their parameters before their text features are deleted
                // below, and their faces are attributed before the subtract.
                ufs.Modl.DeleteBodyParms(tags.ToArray());
                SetCarveCharactersProperty(tags.ToArray());

                Body body1 = face1.GetBody();
                foreach (var tagRemove in removeTextTags)
                {
                    ufs.Obj.DeleteObject(tagRemove);
                }

                var isComp = body1.OwningComponent != null;
                // When the target body belongs to a component, that component's part becomes the
                // work part for the subtract. The original work part is restored afterwards, and
                // also in the catch.
                if (isComp)
                {
                    PubTools.SetWorkPart(body1.OwningComponent.Prototype as Part);
                }
                // A subtract that reports failure is turned into an exception, so it takes the
                // same cleanup path as an error thrown by NX.
                if (!BodyTools.TrySubtractBodys(body1, removeTextBodys.ToArray(), false))
                {
                    throw new InvalidOperationException(CarveCharactersRes.Engraving_failed);
                }

                if (isComp)
                {
                    PubTools.SetWorkPart(workPart);
                    // In the component case the tool body tags are deleted after the work part is
                    // restored. The list is then cleared.
                    foreach (var faceTag in tags)
                    {
                        ufs.Obj.DeleteObject(faceTag);
                    }
                    tags.Clear();
                }
            }
            catch (Exception ex)
            {
                // Restores the work part if the failure happened while the component part was
                // active.
                if (Session.GetSession().Parts.Work.Tag != workPart.Tag)
                {
                    PubTools.SetWorkPart(workPart);
                }
                string msg = "FaceCenterLettering: " + ex.Message + ex.StackTrace;

                if (tags != null && tags.Count > 0)
                {
                    msg += CarveCharactersRes.Possible_causes;
                }
                PubTools.ShowListingWindow(msg);
                // Tool bodies still listed are deleted one by one, ignoring errors, and false is
                // returned.
                tags?.ForEach(x =>
                {
                    try
                    {
                        ufs.Obj.DeleteObject(x);
                    }
                    catch (Exception)
                    {
                    }
                });
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every face of each tool body gets Carve set to the lines joined by "_", so the lines
        /// "A1" and "B2" give "A1_B2". WorkstationCarve = 1 is added when IsWorkstationEngraving is
        /// set.
        /// </summary>
        private void SetCarveCharactersProperty(Tag[] btgs)
        {
            foreach (var item in btgs)
            {
                Tag[] faceTags = null;
                ufs.Modl.AskBodyFaces(item, out faceTags);
                List<NXObject> nXOs = new List<NXObject>();
                foreach (var faceTag in faceTags)
                {
                    nXOs.Add(ufs.GetObjectManager().GetTaggedObject(faceTag) as NXObject);
                }
                PropertyTool.SetAttributes(nXOs.ToArray(), Carve, string.Join("_", Data.Texts));
                if (Data.IsWorkstationEngraving)
                {
                    PropertyTool.SetAttributes(nXOs.ToArray(), WorkstationCarve, 1);
                }
            }
        }
        /// <summary>
        /// 创建文字特征
        /// </summary>
        /// 
        private NXObject CreateTextBuildr(string TextString, double TextSize, string fontName, TextBuilder.ScriptOptions script, Point3d p3, Matrix3x3 m3, bool IsReverse)
        {
            Part workPart = Session.GetSession().Parts.Work;

            Text nullFeatures_Text = null;
            TextBuilder textBuilder1 = workPart.Features.CreateTextBuilder(nullFeatures_Text);
            NXOpen.Vector3d dir = new NXOpen.Vector3d(m3.Zx, m3.Zy, m3.Zz);

            // When IsReverse is set, the WCS is turned 180 degrees about Z for the build and
            // turned back in finally, so the WCS is left as it was.
            if (IsReverse)
            {
                workPart.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 180);
            }
            // The section plane passes through p3 with m3's Z axis as its normal.
            var plane1 = workPart.Planes.CreatePlane(p3, dir, NXOpen.SmartObject.UpdateOption.WithinModeling);
            NXObject returnFeature = null;
            try
            {
                textBuilder1.SectionPlane = plane1;
                textBuilder1.Script = script;
                // The frame is anchored at its middle centre, so p3 is the centre of the text line
                // rather than a corner.
                textBuilder1.PlanarFrame.AnchorLocation = NXOpen.GeometricUtilities.RectangularFrameBuilder.AnchorLocationType.MiddleCenter;
                textBuilder1.PlanarFrame.Shear.RightHandSide = @"0";
                textBuilder1.FrameOnPath.AnchorPosition.Expression.RightHandSide = @"50";
                textBuilder1.FrameOnPath.Offset.RightHandSide = @"0";
                textBuilder1.FrameOnPath.Height.RightHandSide = @"2";
                textBuilder1.FrameOnPath.WScale = 99.9999999999996;
                // The frame height is the absolute font size written to 3 decimals, so 7.6 becomes
                // "7.600".
                textBuilder1.PlanarFrame.Height.RightHandSide = Math.Abs(TextSize).ToString("f3");
                textBuilder1.PlanarFrame.WScale = 99.9999999999993;
                textBuilder1.SelectFont(fontName, script);
                textBuilder1.TextString = TextString;


                Point pointView = workPart.Points.CreatePoint(p3);
                textBuilder1.PlanarFrame.AnchorLocator.SetValue(pointView, workPart.ModelingViews.WorkView, p3);

                returnFeature = textBuilder1.Commit();
                // The feature returned is the last one in the part's feature list, replacing
                // Commit's own result.
                returnFeature = workPart.Features.ToArray().ToList().Last();
            }
            catch (Exception ex)
            {
                // On error the message goes to the listing window and null is returned; the
                // builder and plane are still destroyed in finally.
                PubTools.ShowListingWindow("CreateTextBuildr" + ex.Message + ex.StackTrace);
            }
            finally
            {
                textBuilder1?.Destroy();
                plane1.DestroyPlane();
                if (IsReverse)
                {
                    workPart.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 180);
                }
            }
            return returnFeature;
        }

        /// <summary>
        /// 修改雕刻数据
        /// </summary>
        /// <param name="featuresText"></param>
        /// <param name="p3"></param>
        /// <param name="m3"></param>
        private void EditTextBuilder(NXOpen.Features.Text featuresText, Point3d p3, Matrix3x3 m3)
        {
            // The invisible undo mark anchors the rollback edit. Each mouse move in ManualCreate
            // runs one full redefine through here.
            NXOpen.Session.UndoMarkId id2 = NXOpen.Session.GetSession().SetUndoMark(NXOpen.Session.MarkVisibility.Invisible, "Redefine Feature");
            NXOpen.Features.EditWithRollbackManager editWithRollbackManager1 = workPart.Features.StartEditWithRollbackManager(featuresText, id2);
            NXOpen.Features.TextBuilder textBuilder1 = workPart.Features.CreateTextBuilder(featuresText);

            Plane plane1 = null;

            try
            {
                NXOpen.Vector3d zAxis = new NXOpen.Vector3d(m3.Zx, m3.Zy, m3.Zz);
                plane1 = workPart.Planes.CreatePlane(p3, zAxis, NXOpen.SmartObject.UpdateOption.WithinModeling);

                textBuilder1.SectionPlane = plane1;

                NXOpen.CoordinateSystem coordinateSystem1;
                coordinateSystem1 = textBuilder1.PlanarFrame.CoordinateSystem;
                NXOpen.CartesianCoordinateSystem cartesianCoordinateSystem1;
                cartesianCoordinateSystem1 = (NXOpen.CartesianCoordinateSystem)coordinateSystem1;

                // The frame's coordinate system has its parameters removed before its origin and
                // X/Y directions are set directly from p3 and m3.
                cartesianCoordinateSystem1.RemoveParameters();
                cartesianCoordinateSystem1.Origin = p3;

                NXOpen.Vector3d xAxis = new NXOpen.Vector3d(m3.Xx, m3.Xy, m3.Xz);
                NXOpen.Vector3d yAxis = new NXOpen.Vector3d(m3.Yx, m3.Yy, m3.Yz);

                cartesianCoordinateSystem1.SetDirections(xAxis, yAxis);
                textBuilder1.PlanarFrame.UpdateOnCoordinateSystem();

                textBuilder1.Commit();
                // After the builder commits, the edited feature is updated through the rollback
                // manager before the edit is stopped.
                editWithRollbackManager1.UpdateFeature(false);

                editWithRollbackManager1.Stop();
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("EditTextBuilder" + ex.Message + ex.StackTrace);
            }
            finally
            {
                // Cleanup runs whether or not the edit succeeded. plane1 may still be null if the
                // failure happened before the plane was created.
                plane1?.DestroyPlane();

                textBuilder1?.Destroy();
                editWithRollbackManager1.Destroy();
            }
        }
    }
}
