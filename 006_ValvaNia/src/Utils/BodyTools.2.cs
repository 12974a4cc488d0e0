/*
 * Static modelling helpers for the NX session's current work part, mixing NXOpen builders with UF
 * calls made through a UF session held in a static field. Several creation methods follow the same
 * order: delete any expression that already uses one of the names they need, create the
 * expressions again from the given values, then set the feature parameters to those names so the
 * feature stays driven by them. Builders are destroyed in finally blocks. Where a method catches a
 * failure, it reports it in a message box or the listing window, or ignores it, and returns null,
 * Tag.Null, false, zero or an empty list rather than rethrowing. The private ExtrudBodyFeatureAdd
 * is the shared extrude path behind the GetExtrudBody methods and retries with a looser distance
 * tolerance before giving up.
 */
using PelvaLio;
using GalnoZo;
using DormeTia;
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Data.Compare;
using NXOpen;
using NXOpen.GeometricAnalysis;
using NXOpen.GeometricUtilities;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using static NXOpen.GeometricUtilities.BooleanOperation;
using Features = NXOpen.Features;
using GeometricUtilities = NXOpen.GeometricUtilities;

namespace ValvaNia.Utils
{
    /// <summary>
    /// Holds no per-call state apart from the UF session. Each method looks up
    /// Session.GetSession().Parts.Work when it runs, so results land in whichever part is the work
    /// part at that moment, and a caller that switches parts between calls gets its objects in
    /// different parts.
    /// </summary>
    public static class BodyTools
    {
        /// <summary>
        /// Fetched once during type initialisation and reused by most methods. A few methods fetch
        /// a local UF session of their own, which then hides this field inside that method.
        /// </summary>
        private static UFSession theUfSession = UFSession.GetUFSession();

        /// <summary>
        /// 参考UF_MODL_trim_body
        /// </summary>
        public static void Trimbody(Tag[] BodyTags, Point3d origin1, Vector3d Vector)
        {
            // Same as the four-argument overload with no flip.
            Trimbody(BodyTags, origin1, Vector, false);
        }

        public static void Trimbody(Tag[] BodyTags, Point3d origin1, Vector3d Vector, bool SetFlip)
        {
            // Builds a datum plane through origin1 with Vector as its direction, applies the flip
            // choice, and hands the evaluated plane to the plane overload that does the trim.
            Part workPart = Session.GetSession().Parts.Work;

            Plane plane1 = workPart.Planes.CreatePlane(origin1, Vector, SmartObject.UpdateOption.WithinModeling);
            // Only the flip flag comes from the caller. Reverse side and the alternate solution
            // are fixed, so the two overloads that build a plane differ only in how the plane is
            // placed.
            plane1.SetFlip(SetFlip);
            plane1.SetReverseSide(false);
            plane1.SetAlternate(PlaneTypes.AlternateType.One);
            // Evaluate runs after every setting so that the plane passed on reflects the flip,
            // reverse and alternate values.
            plane1.Evaluate();

            Trimbody(BodyTags, plane1);
        }

        /// <summary>
        /// Same as the three-argument face overload with no flip.
        /// </summary>
        public static void Trimbody(Tag[] BodyTags, Tag Face)
        {
            Trimbody(BodyTags, Face, false);
        }

        public static void Trimbody(Tag[] BodyTags, Tag Face, bool SetFlip)
        {
            // Starts from a placeholder plane at the absolute origin with a Z normal, then
            // switches it to AlignedToGeometry on the face. Once it is evaluated, the face rather
            // than the placeholder origin and normal decides where the plane lies.
            Part workPart = Session.GetSession().Parts.Work;

            Point3d origin = new Point3d(0, 0, 0);
            Vector3d normal = new Vector3d(0, 0, 1);
            Plane plane1 = workPart.Planes.CreatePlane(origin, normal, SmartObject.UpdateOption.WithinModeling);

            plane1.SetMethod(PlaneTypes.MethodType.AlignedToGeometry);

            // The face is looked up from its tag with an as-cast. A tag that is not a face gives
            // null here, and that null becomes the plane's only geometry.
            var f = NXOpen.Utilities.NXObjectManager.Get(Face) as NXOpen.Face;
            NXObject[] nxObjects1 = new NXObject[] { f };

            plane1.SetGeometry(nxObjects1);
            plane1.SetFlip(SetFlip);
            plane1.SetReverseSide(false);
            plane1.SetAlternate(PlaneTypes.AlternateType.One);
            plane1.Evaluate();

            Trimbody(BodyTags, plane1);
        }

        /// <summary>
        /// Runs the trim. Null bodies or a null plane return at once. Otherwise one TrimBody2
        /// feature is built with the plane as tool and every given body as target, committed, and
        /// then the input bodies have their parameters removed. Any exception ends in an error box
        /// instead of reaching the caller, and the builder is destroyed on every path.
        /// </summary>
        public static void Trimbody(Tag[] BodyTags, NXOpen.Plane plane1)
        {
            if (BodyTags == null || plane1 == null) return;
            Features.TrimBody2Builder trimBody2Builder1 = null;
            try
            {
                Part workPart = NXOpen.Session.GetSession().Parts.Work;

                trimBody2Builder1 = workPart.Features.CreateTrimBody2Builder(null);

                // The plane is assigned before ToolOption selects NewPlane. Both are needed for
                // the trim to use this plane as its tool.
                trimBody2Builder1.BooleanTool.FacePlaneTool.ToolPlane = plane1;
                trimBody2Builder1.Tolerance = 0.001;

                trimBody2Builder1.BooleanTool.ToolOption = GeometricUtilities.BooleanToolBuilder.BooleanToolType.NewPlane;
                trimBody2Builder1.BooleanTool.ExtrudeRevolveTool.ToolSection.DistanceTolerance = 0.001;
                trimBody2Builder1.BooleanTool.ExtrudeRevolveTool.ToolSection.ChainingTolerance = 0.00095;

                // A fresh collector holds the target bodies and is assigned to the builder as its
                // target collector.
                ScCollector scCollector1 = workPart.ScCollectors.CreateCollector();

                List<Body> abody = new List<Body>();
                // Each tag is resolved with an as-cast, so a tag that is not a body adds a null
                // entry. The order of the list follows BodyTags.
                foreach (var item in BodyTags)
                {
                    var b = NXOpen.Utilities.NXObjectManager.Get(item) as Body;
                    abody.Add(b);
                }

                // A dumb body rule selects exactly the listed bodies, with no rule-based growth of
                // the selection.
                BodyDumbRule bodyDumbRule1 = workPart.ScRuleFactory.CreateRuleBodyDumb(abody.ToArray());

                SelectionIntentRule[] rules1 = new SelectionIntentRule[1];
                rules1[0] = bodyDumbRule1;
                scCollector1.ReplaceRules(rules1, false);

                trimBody2Builder1.TargetBodyCollector = scCollector1;

                // ReverseDirection stays false, so which side is kept is decided only by the plane
                // direction and its flip.
                trimBody2Builder1.BooleanTool.ReverseDirection = false;

                NXObject nXObject1 = trimBody2Builder1.Commit();


                // Runs only after a successful Commit. UF_MODL_delete_object_parms strips the
                // feature history from the given bodies, so the trimmed bodies end up as plain
                // bodies without an editable trim feature.
                theUfSession.Modl.DeleteObjectParms(BodyTags);
            }
            catch (System.Exception ex)
            {
                // Only the exception message is shown. The caller gets no return value or flag to
                // show that the trim failed.
                NXOpen.UI.GetUI().NXMessageBox.Show("Error", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                if (trimBody2Builder1 != null)
                    trimBody2Builder1.Destroy();
            }
        }

        /// <summary>
        /// Collects the edges of one downward-facing planar face of the body. Only bounded planes
        /// whose WCS direction Z rounds to -1 at seven decimals are candidates. For example,
        /// -0.99999999 passes and -0.9999 does not. The candidates are sorted descending with
        /// FaceDataComparer and the first one is used. Without a candidate it returns false with an
        /// empty, non-null list.
        /// </summary>
        public static bool GetBodyByDatumEdges(Tag bodytag, out List<Tag> EdgeDatums)
        {
            // Assigned before any early return so the out parameter is never left unset or null.
            EdgeDatums = new List<Tag>();

            Tag[] bodyFaceTags;
            theUfSession.Modl.AskBodyFaces(bodytag, out bodyFaceTags);

            List<FaceData> faceDatas = new List<FaceData>();

            foreach (var face in bodyFaceTags)
            {
                FaceData faceData = new FaceData(face);

                //底面
                if (faceData.FaceType == FaceTypeEnum.BoundedPlane && System.Math.Round(faceData.WcsDirection[2], 7) == -1)
                {
                    faceDatas.Add(faceData);
                }
            }

            // At this point no face qualified, and EdgeDatums is still the empty list created
            // above.
            if (faceDatas.Count == 0) return false;

            // This test is always true after the early return above. The sort alone decides which
            // candidate is first.
            if (faceDatas.Count > 0)
                faceDatas.Sort(new ValvaNia.Utils.Data.Compare.FaceDataComparer(GalnoZo.SortTypeEnum.Descending));

            Tag[] faceEdgeTags;
            // Only the edges of the first sorted face are returned, even when several downward
            // faces qualified.
            theUfSession.Modl.AskFaceEdges(faceDatas[0].NxTag, out faceEdgeTags);

            EdgeDatums.AddRange(faceEdgeTags);

            return true;
        }

        /// <summary>
        /// Keeps the edges whose WCS Z extent is non-zero at three decimals, then picks one edge
        /// per corner with the location comparers. Each flagged corner goes to EdgeChamfers and
        /// every other corner to EdgeRounds. That gives four tags in total, and the same edge can
        /// be picked for more than one corner. With no such edge, both lists stay empty and the
        /// result is false.
        /// </summary>
        public static bool GetBodyBySideEdges(ChamferDirectionType ChamferDirection, Tag bodytag, out List<Tag> EdgeChamfers, out List<Tag> EdgeRounds)
        {
            // The summary above describes the selection. The steps below are a Z-extent filter,
            // four sorts of the same list, and a bitwise split of the corners.
            Tag[] bodyEdgeTags;
            theUfSession.Modl.AskBodyEdges(bodytag, out bodyEdgeTags);

            List<DetailedBox> edgeDetailBoxs = new List<DetailedBox>();
            // Both Z bounds of each edge's DetailedBox are rounded to three decimals before they
            // are compared. MinZ 0.0004 and MaxZ 0.0001 both round to 0.000, so the edge is
            // dropped. MinZ 0 and MaxZ 5 differ, so the edge is kept.
            foreach (var item in bodyEdgeTags)
            {
                DetailedBox edgedatumBox = new DetailedBox(item, 0);

                //非垂直的
                if (!(System.Math.Round(edgedatumBox.WcsMinZ, 3) == System.Math.Round(edgedatumBox.WcsMaxZ, 3)))
                {
                    edgeDetailBoxs.Add(edgedatumBox);
                }
            }
            // Both out lists are created on this path too, so callers never receive null lists.
            if (edgeDetailBoxs.Count == 0)
            {
                EdgeChamfers = new List<Tag>();
                EdgeRounds = new List<Tag>();
                return false;
            }

            // Each Sort reorders the same list, and only element zero is read after each one, so
            // each corner pick depends only on its own comparer. List.Sort is not stable, so when
            // the comparer ties, which tied edge comes first is not fixed.
            edgeDetailBoxs.Sort(new BoxDataLocationComparer(LocationTypeEnum.LeftTop));
            DetailedBox edgeLeftTop = edgeDetailBoxs[0];

            edgeDetailBoxs.Sort(new BoxDataLocationComparer(LocationTypeEnum.RightTop));
            DetailedBox edgeRightTop = edgeDetailBoxs[0];

            edgeDetailBoxs.Sort(new BoxDataLocationComparer(LocationTypeEnum.LeftBottom));
            DetailedBox edgeLeftBottom = edgeDetailBoxs[0];

            edgeDetailBoxs.Sort(new BoxDataLocationComparer(LocationTypeEnum.RightBottom));
            DetailedBox edgeRightBottom = edgeDetailBoxs[0];

            // The lists are built only after all four corners are picked, so each list receives
            // tags in the order LeftTop, RightTop, LeftBottom, RightBottom.
            EdgeChamfers = new List<Tag>();
            EdgeChamfers = new List<Tag>();
            EdgeRounds = new List<Tag>();

            // ChamferDirection is tested as a bit set, so several corners can be flagged at once,
            // and each corner goes to exactly one of the two lists. Example: LeftTop | RightBottom
            // gives EdgeChamfers [leftTop, rightBottom] and EdgeRounds [rightTop, leftBottom].
            if ((ChamferDirection & ChamferDirectionType.LeftTop) != 0)
            {
                EdgeChamfers.Add(edgeLeftTop.Tag);
            }
            else
            {
                EdgeRounds.Add(edgeLeftTop.Tag);
            }

            if ((ChamferDirection & ChamferDirectionType.RightTop) != 0)
            {
                EdgeChamfers.Add(edgeRightTop.Tag);
            }
            else
            {
                EdgeRounds.Add(edgeRightTop.Tag);
            }

            if ((ChamferDirection & ChamferDirectionType.LeftBottom) != 0)
            {
                EdgeChamfers.Add(edgeLeftBottom.Tag);
            }
            else
            {
                EdgeRounds.Add(edgeLeftBottom.Tag);
            }

            if ((ChamferDirection & ChamferDirectionType.RightBottom) != 0)
            {
                EdgeChamfers.Add(edgeRightBottom.Tag);
            }
            else
            {
                EdgeRounds.Add(edgeRightBottom.Tag);
            }

            return true;
        }

        /// <summary>
        /// Uses the same three-decimal Z-extent test as GetBodyBySideEdges but returns every edge
        /// that passes, in the order AskBodyEdges gives them. It returns true even when no edge
        /// passes, in which case the list is empty.
        /// </summary>
        public static bool GetBodyByVerticalEdges(Tag bodytag, out List<Tag> VerticalEdges)
        {
            VerticalEdges = new List<Tag>();

            Tag[] bodyEdgeTags;
            theUfSession.Modl.AskBodyEdges(bodytag, out bodyEdgeTags);

            foreach (var item in bodyEdgeTags)
            {
                // The 0 passed to DetailedBox matches the other edge filters in this class, so the
                // boxes compare the same way.
                DetailedBox edgedatumBox = new DetailedBox(item, 0);

                //非垂直的
                if (!(System.Math.Round(edgedatumBox.WcsMinZ, 3) == System.Math.Round(edgedatumBox.WcsMaxZ, 3)))
                {
                    VerticalEdges.Add(item);
                }
            }

            return true;
        }

        /// <param name="Offset">EG:DistanceToBossTopFace</param>
        public static Tag CreateFaceOffset(Tag ftag, string OffsetName, double Offset)
        {
            // Makes sure an expression named OffsetName holds Offset, editing it if it exists and
            // creating it if not. It then creates a UF face offset whose distance is that name, so
            // later edits to the expression move the face. Returns the offset feature tag.
            Part workPart = Session.GetSession().Parts.Work;

            // default(Unit) is null for this reference type, so the edit below passes a null unit.
            var unit = default(Unit);

            var ex = workPart.Expressions.FindObject(OffsetName);
            if (ex != null)
            {
                // Editing keeps the existing expression object, so anything already referring to
                // it stays linked. Unlike the extrude and chamfer helpers, this path does not
                // delete and recreate it.
                workPart.Expressions.EditWithUnits(ex, unit, Offset.ToString());
            }
            else
            {
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", OffsetName, Offset.ToString()));
            }

            Tag feature_tag;
            // The distance argument is the expression name rather than a number, so the feature is
            // tied to the expression.
            theUfSession.Modl.CreateFaceOffset(OffsetName, new[] { ftag }, out feature_tag);

            return feature_tag;
        }


        /// <summary>
        /// Builds one edge-boundary rule per face, so each face's outer and inner edges form part
        /// of the section. It then extrudes along vector1 as a new body, with the start and end
        /// limits driven by the named expressions. Returns the resulting bodies, or null after an
        /// error box.
        /// </summary>
        public static Body[] GetExtrudBodyTag(Face[] facesOfFeatures, Vector3d vector1, string StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            //如果选择的数据被磨光 无法取值
            try
            {
                Part workPart = Session.GetSession().Parts.Work;

                List<SelectionIntentRule> selectionIntentRules = new List<SelectionIntentRule>();
                foreach (var item in facesOfFeatures)
                {
                    EdgeBoundaryRule edgeBoundaryRule1 = workPart.ScRuleFactory.CreateRuleEdgeBoundary(new Face[] { item });
                    SelectionIntentRule rule = edgeBoundaryRule1;

                    selectionIntentRules.Add(rule);
                }

                // The faces are passed again as the seed objects for the section. The i-th rule is
                // added with the i-th face, so both arrays stay aligned. The null subtract
                // argument makes the extrude create a new body.
                return ExtrudBodyAdd(selectionIntentRules.ToArray(), facesOfFeatures, null, vector1, StartExtendName, StartExtend, EndExtendName, EndExtend);
            }
            catch (Exception)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Error", NXOpen.NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }

        /// <summary>
        /// 如果选择的数据被磨光 无法取值,调用该 返回对象，可以调用GetModifiedObjects()
        /// </summary>
        public static Features.BodyFeature GetExtrudBodyFeature(Face[] facesOfFeatures, Vector3d vector1, string StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            // Builds the same section as the face overload of GetExtrudBodyTag but returns the
            // extrude feature itself, so callers can query it further.
            try
            {
                Part workPart = Session.GetSession().Parts.Work;

                List<SelectionIntentRule> selectionIntentRules = new List<SelectionIntentRule>();
                foreach (var item in facesOfFeatures)
                {
                    EdgeBoundaryRule edgeBoundaryRule1 = workPart.ScRuleFactory.CreateRuleEdgeBoundary(new Face[] { item });
                    SelectionIntentRule rule = edgeBoundaryRule1;

                    selectionIntentRules.Add(rule);
                }

                // This overload has no subtract bodies, so the extrude always creates a new body
                // here.
                return ExtrudBodyFeatureAdd(selectionIntentRules.ToArray(), facesOfFeatures, vector1, StartExtendName, StartExtend, EndExtendName, EndExtend);
            }
            catch (Exception)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Error", NXOpen.NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }

        /// <summary>
        /// Extrudes the curves of a text feature. The curve feature rule picks up all of its curves
        /// in one rule. When SubtractBodys is not null, the extrude subtracts from those bodies
        /// instead of creating one.
        /// </summary>
        public static Body[] GetExtrudBodyTag(NXOpen.Features.Text FeaturesText, NXOpen.Body[] SubtractBodys, Vector3d vector1, double StartExtend, double EndExtend)
        {
            //如果选择的数据被磨光 无法取值
            try
            {
                Part workPart = Session.GetSession().Parts.Work;

                Features.Feature[] features1 = new Features.Feature[1];
                features1[0] = FeaturesText;

                CurveFeatureRule curveFeatureRule = workPart.ScRuleFactory.CreateRuleCurveFeature(features1);
                SelectionIntentRule rule1 = curveFeatureRule;

                // The numeric overload turns the two distances into literal limits, so no named
                // expressions are created for them.
                return ExtrudBodyAdd(new SelectionIntentRule[] { rule1 }, SubtractBodys, vector1, StartExtend, EndExtend);
            }
            catch (Exception)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }

        /// <summary>
        /// Extrudes the given spline curves as a new body with literal start and end distances.
        /// Each tag becomes its own dumb curve rule.
        /// </summary>
        public static Body[] GetExtrudBodyTag(Tag[] SplineTags, Vector3d vector1, double StartExtend, double EndExtend)
        {
            //如果选择的数据被磨光 无法取值
            try
            {
                Part workPart = Session.GetSession().Parts.Work;

                List<SelectionIntentRule> selectionIntentRules = new List<SelectionIntentRule>();

                foreach (var item in SplineTags)
                {
                    // An as-cast is used, so a tag that is not a spline puts a null curve into its
                    // rule.
                    var spline = NXOpen.Utilities.NXObjectManager.Get(item) as Spline;

                    IBaseCurve[] baseCurves1 = new IBaseCurve[1];
                    baseCurves1[0] = spline;
                    CurveDumbRule curveDumbRule1 = workPart.ScRuleFactory.CreateRuleBaseCurveDumb(baseCurves1);
                    SelectionIntentRule rule1 = curveDumbRule1;

                    selectionIntentRules.Add(rule1);
                }

                return ExtrudBodyAdd(selectionIntentRules.ToArray(), null, vector1, StartExtend, EndExtend);
            }
            catch (Exception)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }

        /// <summary>
        /// Uses the string form of each distance as its name. ExtrudBodyFeatureAdd then sees name
        /// equal to value and creates no expression, so the limit gets the literal number. Example:
        /// StartExtend 0 gives name "0", and RightHandSide becomes "0".
        /// </summary>
        private static Body[] ExtrudBodyAdd(SelectionIntentRule[] rule1, Body[] subtractBodys, Vector3d vector1, double StartExtend, double EndExtend)
        {
            return ExtrudBodyAdd(rule1, null, subtractBodys, vector1, StartExtend.ToString(), StartExtend, EndExtend.ToString(), EndExtend);
        }

        private static Body[] ExtrudBodyAdd(SelectionIntentRule[] rule1, Face[] facesOfFeature, Body[] subtractBody, Vector3d vector1, String StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            // A null feature from the shared extrude is passed on as null bodies. The error has
            // already been shown there.
            var feature = ExtrudBodyFeatureAdd(rule1, facesOfFeature, subtractBody, vector1, StartExtendName, StartExtend, EndExtendName, EndExtend);
            if (feature == null)
            {
                return null;
            }

            Body[] bodys1 = feature.GetBodies();

            return bodys1;
        }

        private static Features.BodyFeature ExtrudBodyFeatureAdd(SelectionIntentRule[] rule1, Face[] facesOfFeature, Vector3d vector1, String StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            // Same as the full overload with no subtract bodies, so the extrude always creates a
            // new body.
            return ExtrudBodyFeatureAdd(rule1, facesOfFeature, null, vector1, StartExtendName, StartExtend, EndExtendName, EndExtend);
        }

        /// <summary>
        /// Each pass rebuilds the expressions, section and builder from scratch and tries to
        /// commit. On failure it adds 0.005 to the distance tolerance while that tolerance is below
        /// 0.0254. The tries run at 0.001, 0.006, 0.011, 0.016, 0.021 and 0.026, six in all. The
        /// sixth failure shows the error box and returns null.
        /// </summary>
        private static Features.BodyFeature ExtrudBodyFeatureAdd(SelectionIntentRule[] rule1, Face[] facesOfFeature, Body[] subtractBody, Vector3d vector1, String StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            Features.ExtrudeBuilder extrudeBuilder1 = null;
            double DistanceTolerance = 0.001;

            while (true)
            {
                try
                {
                    Part workPart = Session.GetSession().Parts.Work;

                    // Expressions named like either limit are deleted first on every pass. The
                    // create calls below then do not meet an existing name, whether it comes from
                    // an earlier call or an earlier failed pass.
                    List<string> StartEndExtendNames = new List<string>() { StartExtendName, EndExtendName };
                    // ToArray takes a snapshot, so deleting expressions inside the loop does not
                    // change the sequence being iterated.
                    var expressions = workPart.Expressions.ToArray();
                    foreach (var item in expressions)
                    {
                        if (StartEndExtendNames.Contains(item.Name))
                        {
                            workPart.Expressions.Delete(item);
                        }
                    }

                    // An expression is created only when the name differs from the value's text,
                    // meaning a real name was supplied. The numeric overloads pass the value's own
                    // text as the name and skip this.
                    if (StartExtendName != StartExtend.ToString()) workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", StartExtendName, StartExtend.ToString()));
                    if (EndExtendName != EndExtend.ToString()) workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", EndExtendName, EndExtend.ToString()));

                    Features.Feature nullFeatures_Feature = null;
                    extrudeBuilder1 = workPart.Features.CreateExtrudeBuilder(nullFeatures_Feature);

                    Section section1 = workPart.Sections.CreateSection(0.00095, 0.001, 0.05);
                    extrudeBuilder1.Section = section1;
                    extrudeBuilder1.DistanceTolerance = DistanceTolerance;
                    // The limits are set as formulas that point at the names, or hold literal
                    // numbers when no expression was created.
                    extrudeBuilder1.Limits.StartExtend.Value.RightHandSide = StartExtendName;
                    extrudeBuilder1.Limits.EndExtend.Value.RightHandSide = EndExtendName;


                    NXObject nXObject1 = null;
                    Point3d helpPoint1 = new NXOpen.Point3d();
                    int index = 0;
                    // When facesOfFeature is given, it must hold at least as many faces as there
                    // are rules, because each rule takes the face at the same index as its seed.
                    // When it is null, every rule is added with a null seed.
                    foreach (var item in rule1)
                    {
                        Face faceOfFeature = null;
                        if (facesOfFeature != null)
                            faceOfFeature = facesOfFeature[index];
                        section1.AddToSection(new SelectionIntentRule[] { item }, faceOfFeature, nXObject1, nXObject1, helpPoint1, Section.Mode.Create, false);
                        index++;
                    }

                    Point3d origin1 = new NXOpen.Point3d(0.0, 0.0, 0.0);
                    // The direction is anchored at the absolute origin. vector1 supplies its
                    // orientation.
                    Direction direction1 = workPart.Directions.CreateDirection(origin1, vector1, NXOpen.SmartObject.UpdateOption.WithinModeling);
                    extrudeBuilder1.Direction = direction1;
                    // Subtract bodies switch the extrude from creating a new body to subtracting
                    // from those targets.
                    if (subtractBody != null)
                    {
                        extrudeBuilder1.BooleanOperation.Type = NXOpen.GeometricUtilities.BooleanOperation.BooleanType.Subtract;
                        extrudeBuilder1.BooleanOperation.SetTargetBodies(subtractBody);
                    }
                    else
                    {
                        extrudeBuilder1.BooleanOperation.Type = NXOpen.GeometricUtilities.BooleanOperation.BooleanType.Create;
                    }
                    extrudeBuilder1.ParentFeatureInternal = false;

                    // The as-cast yields null if the committed feature is not a BodyFeature. That
                    // null is returned like a success, without an error box.
                    var feature = extrudeBuilder1.CommitFeature() as Features.BodyFeature;
                    return feature;
                }
                catch (Exception)
                {
                    // The builder is destroyed and the variable cleared before continue. The
                    // finally block runs on continue as well, and the null-conditional call there
                    // then skips a second Destroy.
                    if (DistanceTolerance < 0.0254)
                    {
                        extrudeBuilder1?.Destroy();
                        extrudeBuilder1 = null;
                        DistanceTolerance += 0.005;
                        continue;
                    }

                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                    return null;
                }
                finally
                {
                    // Runs on return, on continue and after the final failure. On success the
                    // builder is destroyed after CommitFeature, and the returned feature remains
                    // in the part.
                    extrudeBuilder1?.Destroy();
                }
            }
        }

        /// <summary>
        /// Builds a Replace Face feature where GoalFaces go to FaceToReplace and objFace is the
        /// single replacement face. Returns true after a commit, or false after writing the
        /// exception message to the listing window. The builder is destroyed either way.
        /// </summary>
        public static bool ReplaceFace(Face[] GoalFaces, Face objFace)
        {

            Part workPart = Session.GetSession().Parts.Work;

            Features.Feature nullFeatures_Feature = null;
            Features.ReplaceFaceBuilder replaceFaceBuilder1 = null;
            try
            {
                replaceFaceBuilder1 = workPart.Features.CreateReplaceFaceBuilder(nullFeatures_Feature);

                //复制要替换的面
                FaceDumbRule faceDumbRule = workPart.ScRuleFactory.CreateRuleFaceDumb(GoalFaces);
                SelectionIntentRule[] rules1 = { faceDumbRule };
                replaceFaceBuilder1.FaceToReplace.ReplaceRules(rules1, false);

                //要替换的面
                Face[] m_replace_faces_Face2 = { objFace };
                FaceDumbRule faceDumbRule1 = workPart.ScRuleFactory.CreateRuleFaceDumb(m_replace_faces_Face2);
                SelectionIntentRule[] rules2 = { faceDumbRule1 };
                replaceFaceBuilder1.ReplacementFaces.ReplaceRules(rules2, false);

                // The replacement face's own direction is used as is.
                replaceFaceBuilder1.ReverseDirection = false;

                NXObject nXObject = replaceFaceBuilder1.Commit();

            }
            catch (System.Exception ex)
            {
                PubTools.ShowListingWindow("ReplaceFace " + ex.Message);
                return false;
            }
            finally
            {
                if (replaceFaceBuilder1 != null)
                    replaceFaceBuilder1.Destroy();
            }

            return true;
        }

        /// <summary>
        /// Deletes the given faces with a Delete Face feature and returns the committed object. On
        /// an exception it writes the message to the listing window and returns null.
        /// </summary>
        public static NXObject DeleteFace(Face[] faces)
        {
            Part workPart = Session.GetSession().Parts.Work;


            NXOpen.NXObject nXObject2 = null;
            Features.Feature nullFeatures_Feature = null;

            Features.DeleteFaceBuilder deleteFaceBuilder1 = null;
            try
            {
                deleteFaceBuilder1 = workPart.Features.CreateDeleteFaceBuilder(nullFeatures_Feature);

                // Face mode with hole diameter off: only the collected faces are removed, none are
                // picked by size.
                deleteFaceBuilder1.Type = Features.DeleteFaceBuilder.SelectTypes.Face;

                deleteFaceBuilder1.UseHoleDiameter = false;

                // Heal asks NX to close the body over the removed faces. With no cap plane set,
                // nothing is capped.
                deleteFaceBuilder1.Heal = true;

                NXOpen.Plane nullNXOpen_Plane = null;
                deleteFaceBuilder1.CapPlane = nullNXOpen_Plane;

                FaceDumbRule faceDumbRule1 = workPart.ScRuleFactory.CreateRuleFaceDumb(faces);

                SelectionIntentRule[] rules1 = new SelectionIntentRule[1];
                rules1[0] = faceDumbRule1;
                NXOpen.ScCollector scCollector1 = deleteFaceBuilder1.FaceCollector;
                scCollector1.ReplaceRules(rules1, false);

                nXObject2 = deleteFaceBuilder1.Commit();
            }
            catch (System.Exception ex)
            {
                PubTools.ShowListingWindow("DeleteFace " + ex.Message);
            }
            finally
            {
                if (deleteFaceBuilder1 != null)
                    deleteFaceBuilder1.Destroy();
            }

            return nXObject2;
        }

        public static void SolidDensity(Body body1, double Density)
        {
            // Wraps the single body in a list so the list overload does the work.
            SolidDensity(new List<NXOpen.Body> { body1 }, Density);
        }

        public static void SolidDensity(List<Body> bodys, double Density)
        {
            // Assigns one density to every body in the list, in grams per cubic centimetre. For
            // example, 7.85 sets 7.85 g/cm³. Any exception is swallowed silently, so the caller
            // cannot tell whether the density was applied. The analysis object is destroyed in all
            // cases.
            Part workPart = Session.GetSession().Parts.Work;

            NXOpen.GeometricAnalysis.SolidDensity solidDensity1 = null;
            try
            {
                solidDensity1 = workPart.AnalysisManager.CreateSolidDensityObject();

                // Units are set before Density so that the number is read as g/cm³.
                solidDensity1.Units = NXOpen.GeometricAnalysis.SolidDensity.UnitsType.GPerCubicCm;


                foreach (var item in bodys)
                {
                    // The result of Add is not checked, so a body that is not accepted is skipped
                    // without notice.
                    bool added1 = solidDensity1.Solids.Add(item);
                }

                solidDensity1.Density = Density;

                NXOpen.NXObject nXObject1 = solidDensity1.Commit();

            }
            catch (Exception)
            {
            }
            finally
            {
                if (solidDensity1 != null)
                    solidDensity1.Destroy();
            }
        }

        public static double GetMeasureBodyMass(Body body1)
        {
            // Wraps the single body in an array for the multi-body overload.
            return GetMeasureBodyMass(new Body[] { body1 });
        }

        public static double GetMeasureBodyMass(Body[] bodies)
        {
            // Measures combined mass properties of the bodies and returns Mass. Mass is read in
            // the unit in the mass slot of the unit array, kilograms here. On an exception it
            // shows an error box and returns 0.0, so a zero result can also mean failure.
            Part workPart = Session.GetSession().Parts.Work;

            NXOpen.NXObject NULLNXOpen_NXObject = null;
            double mass = 0.0;

            NXOpen.MeasureBodyBuilder measureBodyBuilder = null;
            try
            {
                measureBodyBuilder = workPart.MeasureManager.CreateMeasureBodyBuilder(NULLNXOpen_NXObject);

                BodyDumbRule bodyDumbRule = workPart.ScRuleFactory.CreateRuleBodyDumb(bodies);

                SelectionIntentRule[] rules = new SelectionIntentRule[1];
                rules[0] = bodyDumbRule;
                measureBodyBuilder.BodyCollector.ReplaceRules(rules, false);

                // The five slots are listed as area, volume, mass, length and force units. Keeping
                // that order is what makes Mass come back in kilograms.
                NXOpen.Unit[] units1 = new NXOpen.Unit[5];

                units1[0] = workPart.UnitCollection.FindObject("SquareMilliMeter");
                units1[1] = workPart.UnitCollection.FindObject("CubicMilliMeter");
                units1[2] = workPart.UnitCollection.FindObject("Kilogram");
                units1[3] = workPart.UnitCollection.FindObject("MilliMeter");
                units1[4] = workPart.UnitCollection.FindObject("Newton");

                NXOpen.MeasureBodies measureBodies1 = workPart.MeasureManager.NewMassProperties(units1, 0.99, measureBodyBuilder.BodyCollector);
                measureBodies1.InformationUnit = NXOpen.MeasureBodies.AnalysisUnit.Millimeter;
                mass = measureBodies1.Mass;

                // The measure object is disposed only after Mass has been read. The builder itself
                // is destroyed in finally.
                measureBodies1.Dispose();
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, "CreateBlock:" + ex.Message);
            }
            finally
            {
                if (measureBodyBuilder != null)
                {
                    measureBodyBuilder.Destroy();
                }
            }
            return mass;
        }

        public static Tag CreateChamfer(Tag[] edge_blks, String ChamferName, double Chamfer)
        {
            // Uses a 45° angle.
            return CreateChamfer(edge_blks, ChamferName, Chamfer, 45);
        }

        public static Tag CreateChamfer(Tag[] edge_blks, String ChamferName, double Chamfer, double angle)
        {
            try
            {
                // Recreates the ChamferName expression with the given size, then builds a UF
                // chamfer that uses that name for both offset arguments and the angle's text for
                // the angle, so the offset follows the expression. Returns the chamfer feature
                // tag, or Tag.Null on any exception, with no message.
                Part workPart = Session.GetSession().Parts.Work;

                List<string> expressionNames1 = new List<string>() { ChamferName };
                // Deleting by name before creating keeps the create call from meeting an existing
                // expression of the same name.
                var expressions = workPart.Expressions.ToArray();
                foreach (var item in expressions)
                {
                    if (expressionNames1.Contains(item.Name))
                    {
                        workPart.Expressions.Delete(item);
                    }
                }

                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", ChamferName, Chamfer.ToString()));

                Tag chamfer_tag;
                // Subtype 3: one offset and the angle.
                theUfSession.Modl.CreateChamfer(3, ChamferName, ChamferName, angle.ToString(), edge_blks, out chamfer_tag);

                return chamfer_tag;
            }
            catch (Exception)
            {

                return default;
            }
        }

        public static void CreateBlends(Tag[] edgeTag, string RoundName, double r)
        {
            try
            {
                // Recreates the RoundName expression with r, then blends the edges with RoundName
                // as the radius, so the blend follows the expression. The blend tag is not
                // returned, and exceptions are swallowed without notice.
                Part workPart = Session.GetSession().Parts.Work;
                var expressions = workPart.Expressions.ToArray();
                List<string> expressionNames1 = new List<string>() { RoundName };
                foreach (var item in expressions)
                {
                    if (expressionNames1.Contains(item.Name))
                    {
                        workPart.Expressions.Delete(item);
                    }
                }

                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", RoundName, r.ToString()));

                if (r < 0.1)
                    r = 0.1;

                Tag blendTag;
                // The radius is passed as the expression name, so the expression value created
                // above is what sets the blend size.
                theUfSession.Modl.CreateBlend(RoundName, edgeTag, 0, 0, 0, 0.01, out blendTag);

            }
            catch (Exception)
            {

            }
        }

        public static Tag CreateBlockFeature(string CenterName, Point3d p3d, string LengthName, string WidthName, string HeightName, Entity.BlockSize bsize, NXOpen.Matrix3x3 dirm3)
        {
            Features.BlockFeatureBuilder blockFeatureBuilder1 = null;
            try
            {
                // Creates a Block feature driven entirely by named expressions: a point expression
                // for the origin and three number expressions for the size. The block therefore
                // moves and resizes when those expressions are edited, for example through
                // UpdateExpression. Returns the feature tag, or Tag.Null after an error box.
                Part workPart = Session.GetSession().Parts.Work;

                List<string> StartEndExtendNames = new List<string>() { CenterName, LengthName, WidthName, HeightName };
                // All four names are cleared first so the create calls below do not meet existing
                // expressions.
                DeleteExpressions(StartEndExtendNames);

                Features.Feature nullFeatures_Feature = null;

                // The point expression text has the form point(x,y,z) built from p3d, and the
                // origin point is created from it so the point follows the expression.
                Expression point1 = workPart.Expressions.CreateExpression("Point", string.Format("{0}=point({1},{2},{3})", CenterName, p3d.X, p3d.Y, p3d.Z));
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", LengthName, bsize.Length.ToString()));
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", WidthName, bsize.Width.ToString()));
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", HeightName, bsize.Height.ToString()));

                blockFeatureBuilder1 = workPart.Features.CreateBlockFeatureBuilder(nullFeatures_Feature);
                NXOpen.Point point2 = workPart.Points.CreatePoint(point1, NXOpen.SmartObject.UpdateOption.AfterModeling);
                blockFeatureBuilder1.OriginPoint = point2;
                blockFeatureBuilder1.SetLength(LengthName);
                blockFeatureBuilder1.SetWidth(WidthName);
                blockFeatureBuilder1.SetHeight(HeightName);
                // Only the X and Y rows of dirm3 are read. The Z row is not used, and the block's
                // third axis follows from the first two.
                blockFeatureBuilder1.SetOrientation(
                    new Vector3d(dirm3.Xx, dirm3.Xy, dirm3.Xz),
                    new Vector3d(dirm3.Yx, dirm3.Yy, dirm3.Yz));

                NXOpen.Features.Feature feature1 = null;
                feature1 = blockFeatureBuilder1.CommitFeature();

                return feature1.Tag;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, "CreateBlockFeature:" + ex.Message);
            }
            finally
            {
                if (blockFeatureBuilder1 != null)
                {
                    blockFeatureBuilder1.Destroy();
                }
            }

            return default;
        }

        public static void DeleteExpressions(List<string> expressions)
        {
            // Deletes every work-part expression whose name appears in the list. Names with no
            // matching expression are ignored, and an empty list deletes nothing.
            Part workPart = Session.GetSession().Parts.Work;

            // ToArray takes a snapshot, so deletions inside the loop do not change the sequence
            // being iterated.
            var expressions1 = workPart.Expressions.ToArray();
            foreach (var item in expressions1)
            {
                if (expressions.Contains(item.Name))
                {
                    if (expressions.Contains(item.Name))
                    {
                        workPart.Expressions.Delete(item);
                    }
                }
            }
        }

        /// <summary>
        /// Edits each named expression that exists. A Point3d value becomes point(x,y,z), and any
        /// other value uses its ToString text. Names with no expression are skipped. One
        /// Modl.Update runs after all edits, so dependent features are rebuilt once rather than
        /// after each edit.
        /// </summary>
        public static void UpdateExpression(Dictionary<string, object> keyValues)
        {
            foreach (var item in keyValues)
            {
                var unit = default(Unit);

                Part workPart = Session.GetSession().Parts.Work;
                var ex = workPart.Expressions.FindObject(item.Key);
                if (ex != null)
                {
                    // The exact type is compared, so only a boxed Point3d takes the point
                    // formatting.
                    if (item.Value.GetType() == typeof(NXOpen.Point3d))
                    {
                        NXOpen.Point3d p3d = (NXOpen.Point3d)item.Value;
                        workPart.Expressions.EditWithUnits(ex, unit, string.Format("point({0},{1},{2})", p3d.X, p3d.Y, p3d.Z));
                    }
                    else
                        workPart.Expressions.EditWithUnits(ex, unit, item.Value.ToString());

                }
            }

            theUfSession.Modl.Update();
        }

        /// <summary>
        /// 用NXOpen.BlockFeatureBuilder无法获取Tag,只能使用NXOpen_[UF]_MODL_create_block1
        /// </summary>
        public static Tag CreateBlock(Double[] WcsCenterPoint, Double Length, Double Width, Double Height)
        {
            // Treats WcsCenterPoint as the centre of the block's bottom face in WCS and shifts it
            // by half the length in X and half the width in Y to reach a corner. Z is unchanged.
            // Example: centre (10,20,5) with length 4 and width 6 gives corner (8,17,5). The
            // corner goes through CalcTools.GetAbsPoint before the UF call. Returns the block's
            // body, or Tag.Null after an error box.
            try
            {
                string[] length = new string[] { Length.ToString(), Width.ToString(), Height.ToString() };
                // Nullsign makes each primitive a new body, with no boolean against existing
                // bodies. The cylinder, cone and sphere helpers use the same sign.
                FeatureSigns sign = FeatureSigns.Nullsign;

                double[] WcsCenterPoint1 = new double[] {
                    WcsCenterPoint[0]-Length/2,
                    WcsCenterPoint[1]-Width/2,
                    WcsCenterPoint[2] };

                double[] absPoint1 = CalcTools.GetAbsPoint(WcsCenterPoint1);

                Tag expId_tag1; // expId
                theUfSession.Modl.CreateBlock1(sign, absPoint1, length, out expId_tag1);

                Tag body_tag;
                // The UF create call returns a feature tag. AskFeatBody maps it to the body tag
                // that is returned.
                theUfSession.Modl.AskFeatBody(expId_tag1, out body_tag);

                return body_tag;
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, "CreateBlock:" + ex.Message);
            }

            return default;
        }

        public static Tag CreateCylinder(Double[] WcsCenterPoint, Double Diameter, Double Height)
        {

            // Uses the Z row of the current WCS orientation as the cylinder axis.
            Matrix3x3 wcs = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;

            return CreateCylinder(WcsCenterPoint, Diameter, Height, new double[] { wcs.Zx, wcs.Zy, wcs.Zz });
        }

        public static Tag CreateCylinder(Double[] WcsCenterPoint, Double diameter, Double Height, double[] direction)
        {
            // Unlike CreateBlock, the point is not shifted. It goes through CalcTools.GetAbsPoint
            // unchanged and is used as the base point of the cylinder on its axis. Height is
            // passed before diameter. Returns the body tag, or Tag.Null after an error box.
            FeatureSigns sign = FeatureSigns.Nullsign;

            Tag body_tag = Tag.Null;
            try
            {
                double[] absPoint1 = CalcTools.GetAbsPoint(WcsCenterPoint);

                Tag expId_tag1; // expId
                theUfSession.Modl.CreateCylinder(sign,
                    default(Tag),//已经使用绝对坐标了
                    absPoint1, Height.ToString(), diameter.ToString(), direction, out expId_tag1);

                theUfSession.Modl.AskFeatBody(expId_tag1, out body_tag);
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, "CreateCylinder:" + ex.Message);
            }

            return body_tag;
        }

        /// <summary>
        /// Creates a cylinder feature whose diameter and height refer to the named expressions. The
        /// origin is read back as fixed values, so editing the centre expressions later does not
        /// move it. The axis uses the Z row of dirMatrix (Zx, Zy, Zz). Returns the feature
        /// tag, or Tag.Null after an error box.
        /// </summary>
        public static Tag CreateCylinderFeature(string centerXName, string centerYName, string centerZName, string diameterName, string heightName, Point3d p3d, Entity.CylinderSize cylSize, NXOpen.Matrix3x3 dirMatrix)
        {
            Features.CylinderBuilder cylinderBuilder1 = null;

            try
            {
                Part workPart = Session.GetSession().Parts.Work;

                List<string> ExtendNames = new List<string>() { centerXName, centerYName, centerZName, diameterName, heightName };
                DeleteExpressions(ExtendNames);

                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", centerXName, p3d.X));
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", centerYName, p3d.Y));
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", centerZName, p3d.Z));
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", diameterName, cylSize.Diameter));
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", heightName, cylSize.Height));

                cylinderBuilder1 = workPart.Features.CreateCylinderBuilder(null);

                var workOriginX = workPart.Expressions.FindObject(centerXName).Value;
                var workOriginY = workPart.Expressions.FindObject(centerYName).Value;
                var workOriginZ = workPart.Expressions.FindObject(centerZName).Value;
                Point3d point3d1 = new Point3d(workOriginX, workOriginY, workOriginZ);
                cylinderBuilder1.Origin = point3d1;

                cylinderBuilder1.Diameter.RightHandSide = diameterName;
                cylinderBuilder1.Height.RightHandSide = heightName;

                Vector3d vector5 = new Vector3d(dirMatrix.Zx, dirMatrix.Zy, dirMatrix.Zz);
                NXOpen.Axis axis1 = workPart.Axes.CreateAxis(point3d1, vector5, NXOpen.SmartObject.UpdateOption.WithinModeling);
                cylinderBuilder1.Axis = axis1;


                Features.Feature feature1 = cylinderBuilder1.CommitFeature();

                return feature1.Tag;
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, "CreateCylinderFeature: " + ex.Message);
            }
            finally
            {
                cylinderBuilder1?.Destroy();
            }

            return default;
        }

        public static Tag CreateCone(Double[] WcsCenterPoint, Double baseDiameter, Double topDiameter, Double Height)
        {
            // Uses the Z row of the current WCS orientation as the cone axis.
            Matrix3x3 wcs = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            return CreateCone(WcsCenterPoint, baseDiameter, topDiameter, Height, new double[] { wcs.Zx, wcs.Zy, wcs.Zz });
        }

        public static Tag CreateCone(Double[] WcsCenterPoint, Double baseDiameter, Double topDiameter, Double Height, double[] direction)
        {
            // The base diameter comes first in the pair passed to the UF call, so it belongs at
            // the point given and the top diameter at the far end of the height. Returns the body
            // tag, or Tag.Null after an error box.
            FeatureSigns sign = FeatureSigns.Nullsign;

            Tag body_tag = Tag.Null;
            try
            {
                double[] absPoint1 = CalcTools.GetAbsPoint(WcsCenterPoint);

                Tag expId_tag1; // expId
                theUfSession.Modl.CreateCone1(sign,
                    absPoint1, Height.ToString(),

                     new string[] {
                         baseDiameter.ToString(),
                         topDiameter.ToString()}, direction, out expId_tag1);

                theUfSession.Modl.AskFeatBody(expId_tag1, out body_tag);
            }

            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, "CreateCone:" + ex.Message);
            }

            return body_tag;
        }

        public static Tag CreateSphere(double[] wcsCenterPoint, double diameter)
        {
            // The centre point goes through CalcTools.GetAbsPoint, and the diameter is passed as
            // text. Returns the body tag, or Tag.Null after an error box.
            FeatureSigns feaSigns = FeatureSigns.Nullsign;

            Tag body_tag = Tag.Null;
            try
            {
                double[] absPoint1 = CalcTools.GetAbsPoint(wcsCenterPoint);

                Tag expId_tag1; // expId
                theUfSession.Modl.CreateSphere1(feaSigns, absPoint1, diameter.ToString(), out expId_tag1);


                theUfSession.Modl.AskFeatBody(expId_tag1, out body_tag);
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, "CreateSphere:" + ex.Message);
            }

            return body_tag;
        }

        public static Tag GetWaveLinkBody(Tag bodyTag)
        {
            // Creates a non-associative WAVE body link of the given body, fixed at the current
            // timestamp, with all faces extracted and the body taken from another part. Returns
            // the tag of the linked body in the work part, or Tag.Null after an error box that
            // shows the full exception text.
            NXOpen.Features.WaveLinkBuilder waveLinkBuilder1 = null;
            try
            {
                // This local UF session hides the static field for the rest of the method.
                NXOpen.UF.UFSession theUfSession = NXOpen.UF.UFSession.GetUFSession();
                NXOpen.Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;
                NXOpen.Features.Feature featOrNull1 = null;
                waveLinkBuilder1 = workPart.BaseFeatures.CreateWaveLinkBuilder(featOrNull1);

                // Associative is off in both the link builder and its extract builder, so the copy
                // does not update when the source body changes.
                waveLinkBuilder1.Associative = false;
                waveLinkBuilder1.FixAtCurrentTimestamp = true;
                waveLinkBuilder1.CopyThreads = false;
                waveLinkBuilder1.Type = NXOpen.Features.WaveLinkBuilder.Types.BodyLink;

                NXOpen.Features.ExtractFaceBuilder extractFaceBuilder1;
                extractFaceBuilder1 = waveLinkBuilder1.ExtractFaceBuilder;

                extractFaceBuilder1.FaceOption = NXOpen.Features.ExtractFaceBuilder.FaceOptionType.AllFaces;
                extractFaceBuilder1.ParentPart = NXOpen.Features.ExtractFaceBuilder.ParentPartType.OtherPart;
                extractFaceBuilder1.Associative = false;
                extractFaceBuilder1.MakePositionIndependent = false;
                extractFaceBuilder1.FixAtCurrentTimestamp = true;
                extractFaceBuilder1.HideOriginal = false;
                extractFaceBuilder1.InheritDisplayProperties = false;
                NXOpen.SelectObjectList selectObjectList1;
                selectObjectList1 = extractFaceBuilder1.BodyToExtract;

                extractFaceBuilder1.CopyThreads = false;

                var body1 = NXOpen.Utilities.NXObjectManager.Get(bodyTag) as Body;
                bool added1;
                added1 = selectObjectList1.Add(body1);

                NXOpen.NXObject nXObject1;
                nXObject1 = waveLinkBuilder1.Commit();

                Tag body_tag;
                // The commit returns the link feature. AskFeatBody turns it into the body that is
                // returned.
                theUfSession.Modl.AskFeatBody(nXObject1.Tag, out body_tag);

                NXOpen.NXObject nXObject;
                nXObject = NXOpen.Utilities.NXObjectManager.Get(body_tag) as NXObject;

                return body_tag;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("GetWaveLinkBody", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());

            }
            finally
            {
                if (waveLinkBuilder1 != null)
                {
                    waveLinkBuilder1.Destroy();
                }
            }
            return default;
        }

        /// <summary>
        /// 通过传参进行参考实体
        /// </summary>
        /// <param name="bodyTag">实体标记</param>
        /// <param name="workPart">WorkPart 的对象标记</param>
        /// <returns></returns>
        public static Tag GetWaveLinkBodyTag(Tag bodyTag, Tag workPart)
        {
            // Uses the UF WAVE call instead of the builder. The link is created in the part given
            // by the workPart tag, not looked up from the session, and no transform feature is
            // applied. Returns Tag.Null after an error box on failure.
            Tag waveLinkBody = Tag.Null;
            try
            {
                Tag featOrNull1 = Tag.Null;
                bool fixAtCurrentTimestamp = true;

                Tag feature_tag;
                theUfSession.Wave.CreateLinkedBody(bodyTag, featOrNull1, workPart, fixAtCurrentTimestamp, out feature_tag);

                theUfSession.Modl.AskFeatBody(feature_tag, out waveLinkBody);
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("GetWaveLinkBodyTag", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }

            return waveLinkBody;
        }


        public static List<Tag> MoveBodytag(NXOpen.Tag bodytag, double[] startWcsPoint, double[] endWcsPoint)
        {
            // Moves one body on layer 0 with the move transform type.
            return MoveBodytags(new List<Tag> { bodytag }, startWcsPoint, endWcsPoint, 0, TransformObject.TransTypeEnum.move);
        }

        public static List<Tag> MoveBodytag(NXOpen.Tag bodytag, double[] startWcsPoint, double[] endWcsPoint, TransformObject.TransTypeEnum TranType)
        {
            // Like the move overload, but the caller picks the transform type, so the object can
            // be copied instead of moved.
            return MoveBodytags(new List<Tag> { bodytag }, startWcsPoint, endWcsPoint, 0, TranType);
        }

        /// <summary>
        /// 平移
        /// </summary>
        public static List<Tag> MoveBodytags(List<NXOpen.Tag> bodytags, double[] startWcsPoint, double[] endWcsPoint, int DesLayer, TransformObject.TransTypeEnum TranType)
        {
            // Returns null for a null or empty list, for a transform that reports errors, and
            // after an error box on an exception. Callers have to check for null before using the
            // result.
            if (bodytags == null || bodytags.Count == 0) return null;
            try
            {
                var absoluteEndPoint = CalcTools.GetAbsPoint(endWcsPoint);
                var absoluteOrigPoint = CalcTools.GetAbsPoint(startWcsPoint);

                // The offset is the absolute end point minus the absolute start point. With an
                // identity WCS, start (0,0,0) and end (10,0,5) give (10,0,5).
                double[] moveOffset = new double[3] { absoluteEndPoint[0] - absoluteOrigPoint[0], absoluteEndPoint[1] - absoluteOrigPoint[1], absoluteEndPoint[2] - absoluteOrigPoint[2] };

                int error_count;
                double[] translation = new double[12];
                theUfSession.Trns.CreateTranslationMatrix(moveOffset, translation);

                // The output array has one slot per input object and is filled by TransformObjects
                // with the resulting tags.
                Tag[] trans_objects_tag = new Tag[bodytags.Count];

                int num_objects = bodytags.Count;
                // The enum value is cast straight to the UF option code, so TransTypeEnum values
                // must match the codes TransformObjects expects.
                int option = (int)TranType;

                int layer_option = 2; //Work Layer
                Tag mirror_set = Tag.Null;

                theUfSession.Trns.TransformObjects(translation, bodytags.ToArray(),
                    ref num_objects, ref option, ref DesLayer, ref layer_option,
                    trans_objects_tag,
                    out mirror_set, out error_count);

                // Only a run with zero errors returns the resulting tags. Any error count leads to
                // null.
                if (error_count == 0)
                    return trans_objects_tag.ToList();
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "MoveBodytags " + ex.Message);
            }

            return null;
        }



        public static void RemoveBodyParameter(Tag tag)
        {
            // Puts the single tag into a new UF list, removes the body's parameters, then moves
            // the object to the configured product layer. The direct cast throws
            // InvalidCastException if the tag is not a displayable object.
            UFSession theUFSession = UFSession.GetUFSession();

            Tag[] groupTag1;
            theUFSession.Modl.CreateList(out groupTag1);
            theUFSession.Modl.PutListItem(ref groupTag1, tag);

            theUFSession.Modl.DeleteBodyParms(groupTag1);

            NXOpen.DisplayableObject displayableObject1;
            displayableObject1 = (DisplayableObject)NXOpen.Utilities.NXObjectManager.Get(tag);
            displayableObject1.Layer = GalnoZo.Config.ConfigData.Config.ProductLayer;
        }

        public static GalnoZo.RunResult<NXOpen.NXObject> CheckInterferenceSolid(Tag FirstBody, Tag SecondBody)
        {
            // Tags are resolved with as-casts, so a tag that is not a body reaches the check as
            // null.
            return CheckInterferenceSolid(theUfSession.GetObjectManager().GetTaggedObject(FirstBody) as Body, theUfSession.GetObjectManager().GetTaggedObject(SecondBody) as Body);
        }

        public static GalnoZo.RunResult<NXOpen.NXObject> CheckInterferenceSolid(Body FirstBody, Body SecondBody)
        {
            // Runs a solid interference check between the two bodies. When interference exists, it
            // commits, which creates the interference result, and returns a RunResult holding the
            // result code and the result objects. No interference gives a default RunResult. An
            // exception gives code -1 with its message. The analysis object is destroyed on every
            // path.
            Part workPart = Session.GetSession().Parts.Work;

            NXOpen.GeometricAnalysis.SimpleInterference simpleInterference1 = null;
            try
            {
                simpleInterference1 = workPart.AnalysisManager.CreateSimpleInterferenceObject();

                simpleInterference1.InterferenceType = NXOpen.GeometricAnalysis.SimpleInterference.InterferenceMethod.InterferenceSolid;

                simpleInterference1.FaceInterferenceType = NXOpen.GeometricAnalysis.SimpleInterference.FaceInterferenceMethod.FirstPairOnly;

                simpleInterference1.FirstBody.Value = FirstBody;

                simpleInterference1.SecondBody.Value = SecondBody;

                NXOpen.GeometricAnalysis.SimpleInterference.Result result1 = simpleInterference1.PerformCheck();

                if (result1 == NXOpen.GeometricAnalysis.SimpleInterference.Result.InterferenceExists)
                {
                    NXOpen.NXObject nXObject1 = simpleInterference1.Commit();

                    // The results are read after Commit, which is the step that creates them.
                    var nxob = simpleInterference1.GetInterferenceResults();

                    return new RunResult<NXObject>() { Result = (int)result1, Tags = nxob.ToList() };
                }
            }
            catch (Exception ex)
            {
                return new RunResult<NXObject>(-1, "Body CheckInterference " + ex.Message);
            }
            finally
            {
                if (simpleInterference1 != null)
                    simpleInterference1.Destroy();
            }

            return new RunResult<NXObject>();
        }

        public static List<NXOpen.Face> GetFirstBodyInterferenceFace(Tag FirstBody, Tag SecondBody)
        {
            // Tags are resolved with as-casts before the Body overload is called.
            return GetFirstBodyInterferenceFace(theUfSession.GetObjectManager().GetTaggedObject(FirstBody) as Body, theUfSession.GetObjectManager().GetTaggedObject(SecondBody) as Body);
        }

        public static List<NXOpen.Face> GetFirstBodyInterferenceFace(Body FirstBody, Body SecondBody)
        {
            // Keeps only the interfering faces that belong to FirstBody, in the order they were
            // found, with repeats dropped.
            List<NXOpen.Face> faces = new List<Face>();
            var results = GetSimpleInterferenceFace(FirstBody, SecondBody);
            foreach (var item in results)
            {
                if (item.GetBody() == FirstBody && !faces.Contains(item))
                {
                    faces.Add(item);
                }
            }

            return faces;
        }

        public static List<Face> GetSimpleInterferenceFace(Tag FirstBody, Tag SecondBody)
        {
            // Tags are resolved with as-casts before the Body overload is called.
            return GetSimpleInterferenceFace(theUfSession.GetObjectManager().GetTaggedObject(FirstBody) as Body, theUfSession.GetObjectManager().GetTaggedObject(SecondBody) as Body);
        }

        public static List<NXOpen.Face> GetSimpleInterferenceFace(Body FirstBody, Body SecondBody)
        {
            // Lists every face pair that interferes between the two bodies (AllPairs) and returns
            // only the results that are faces. On an exception it writes the message to the
            // listing window and returns the faces collected so far, usually none.
            Session session = Session.GetSession();
            Part workPart = session.Parts.Work;

            List<NXOpen.Face> faces = new List<Face>();

            NXOpen.GeometricAnalysis.SimpleInterference simpleInterference1 = null;
            try
            {
                simpleInterference1 = workPart.AnalysisManager.CreateSimpleInterferenceObject();

                simpleInterference1.InterferenceType = NXOpen.GeometricAnalysis.SimpleInterference.InterferenceMethod.InterferingFaces;

                // Reset runs before the options are set so that nothing from a previous check
                // carries over. It runs again after the results are read, and faceted data is
                // cleaned up before the results are filtered.
                simpleInterference1.Reset();
                simpleInterference1.FaceInterferenceType = NXOpen.GeometricAnalysis.SimpleInterference.FaceInterferenceMethod.AllPairs;
                simpleInterference1.FirstBody.Value = FirstBody;
                simpleInterference1.SecondBody.Value = SecondBody;

                NXOpen.GeometricAnalysis.SimpleInterference.Result result = simpleInterference1.PerformCheck();
                // The results are read into an array before the second Reset, so clearing the
                // analysis does not empty objs.
                NXOpen.NXObject[] objs = simpleInterference1.GetInterferenceResults();

                simpleInterference1.Reset();
                session.CleanUpFacetedFacesAndEdges();
                foreach (var obj in objs)
                {
                    NXOpen.Face face = obj as NXOpen.Face;
                    if (face != null)
                    {
                        faces.Add(face);
                    }
                }
            }
            catch (System.Exception ex)
            {
                PubTools.ShowListingWindow("GetSimpleInterferenceFace " + ex.Message);
            }
            finally
            {
                if (simpleInterference1 != null)
                    simpleInterference1.Destroy();
            }

            return faces;
        }

        public static void SubtractBodys(Body targetBody, Body[] toolBodies, bool copyTools)
        {
            // Subtracts the tool bodies from the target with a boolean feature at 1E-06 tolerance.
            // When copyTools is true the tools are kept. Exceptions are swallowed, so the caller
            // cannot tell whether the subtract happened. The builder is destroyed either way.
            Part workPart = Session.GetSession().Parts.Work;

            NXOpen.Features.BooleanFeature nullNXOpen_Features_BooleanFeature = null;

            Features.BooleanBuilder booleanBuilder1 = null;
            try
            {
                booleanBuilder1 = workPart.Features.CreateBooleanBuilderUsingCollector(nullNXOpen_Features_BooleanFeature);

                ScCollector scCollector1 = null;
                scCollector1 = booleanBuilder1.ToolBodyCollector;

                GeometricUtilities.BooleanRegionSelect booleanRegionSelect1 = null;
                booleanRegionSelect1 = booleanBuilder1.BooleanRegionSelect;

                booleanBuilder1.Tolerance = 1E-06;
                booleanBuilder1.CopyTools = copyTools;

                booleanBuilder1.Operation = Features.Feature.BooleanType.Subtract;

                bool added1;
                // The target is given both to Targets and to the region selector.
                added1 = booleanBuilder1.Targets.Add(targetBody);

                NXObject[] targets1 = { targetBody };
                booleanRegionSelect1.AssignTargets(targets1);

                ScCollector scCollector2 = null;
                // A new collector with a dumb rule over the tool bodies replaces the collector the
                // builder started with.
                scCollector2 = workPart.ScCollectors.CreateCollector();

                BodyDumbRule bodyDumbRule1 = null;
                bodyDumbRule1 = workPart.ScRuleFactory.CreateRuleBodyDumb(toolBodies, true);

                SelectionIntentRule[] rules1 = new SelectionIntentRule[1];
                rules1[0] = bodyDumbRule1;
                scCollector2.ReplaceRules(rules1, false);
                booleanBuilder1.ToolBodyCollector = scCollector2;

                NXObject nXObject1 = null;
                nXObject1 = booleanBuilder1.Commit();
            }
            catch (System.Exception)
            {
            }
            finally
            {
                booleanBuilder1?.Destroy();
            }
        }

        public static Tag GetBodyTopFaceTag(Tag tag)
        {
            // Finds the top face by probing. A temporary cylinder is placed on the body's WCS box,
            // the body faces that interfere with it are collected, and the cylinder is deleted.
            // Among planar faces without a Carve property whose WCS direction Z exceeds 0.5, it
            // returns the one with the largest area, or Tag.Null when none qualifies.
            UFSession theUFSession = UFSession.GetUFSession();
            Tag topFaceTag = default;

            DetailedBox box1 = new DetailedBox(tag, 0);

            //真实边长决定高度干涉[off canter]
            double radius = Math.Max(box1.WcsLength, box1.WcsWidth);

            // The probe's base sits at the box's XY centre at MaxZ. The 30 × 40 example gives
            // (MinX+20, MinY+15, MaxZ), and the probe rises 10 along the WCS Z.
            double[] wcsCenter = new double[] {
                box1.WcsMinX + box1.WcsLength / 2,
                box1.WcsMinY + box1.WcsWidth / 2,
                box1.WcsMaxZ };

            Tag cylTag = CreateCylinder(wcsCenter, radius, 10);

            //interferefce
            List<NXOpen.Face> faceResults = BodyTools.GetFirstBodyInterferenceFace(tag, cylTag);
            // The probe is deleted right after the check, before the faces are examined. The faces
            // kept belong to the body, not to the probe.
            theUFSession.Obj.DeleteObject(cylTag);

            if (faceResults.Count > 0)
            {
                List<double> allDire = new List<double>();

                // Faces are keyed by area. An exact repeat of an area keeps the later face.
                Dictionary<double, Tag> aa = new Dictionary<double, Tag>();

                foreach (var item in faceResults)
                {
                    // Only planar faces that have no Carve property can be the result.
                    if (!(item.SolidFaceType == NXOpen.Face.FaceType.Planar)) continue;

                    if (PropertyTool.CheckPropertyExist(item, "Carve")) continue;

                    //Box Top
                    FaceData fdata = new FaceData(item.Tag);
                    // A direction Z above 0.5 keeps faces that point mostly upward. (0,0,1) passes
                    // and (0.87,0,0.5) does not.
                    if (fdata.WcsDirection[2] > 0.5)
                    {
                        allDire.Add(fdata.FaceArea);
                        aa[fdata.FaceArea] = item.Tag;
                    }
                }

                // allDire.Max() gives the largest area seen, and the dictionary maps that exact
                // area back to a face tag.
                if (aa.Count > 0)
                    topFaceTag = aa[allDire.Max()];
            }

            return topFaceTag;
        }

    }
}
