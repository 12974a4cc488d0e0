/*
 * Static helpers that build and query solid geometry in the current NX work part: trimming bodies
 * by planes, picking edges and faces by their orientation, extruding sections, replacing and
 * deleting faces, chamfers and blends, primitive solids, WAVE links, moves, density and mass,
 * interference checks and subtraction. Most builder-based methods follow one pattern: take the
 * work part, create a builder, fill it through selection intent rules in a collector, commit, and
 * destroy the builder in a finally block. Sizes are often kept as named part expressions, and the
 * creating helpers delete any expression of the same name before recreating it, so repeated calls
 * do not collide on names. Point arrays given in WCS coordinates are turned into absolute
 * coordinates through CalcTools.GetAbsPoint before UF calls. Failures are mostly caught and
 * reported in a message box or listing window, and the method then returns 0, null or false
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NXOpen;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using static NXOpen.PlaneTypes;
using NXOpen.UF;
using NXOpen.Utilities;
using ValvaNia.Utils.Data;
using DormeTia;
using ValvaNia.Utils.Data.Compare;

namespace ValvaNia.Utils
{
    /// <summary>
    /// Holds no state besides the shared ufs session at the bottom; methods that create features
    /// act on whichever part is the work part at the moment of the call, so changing the work part
    /// between calls changes where the results are placed.
    /// </summary>
    public static class BodyTools
    {
        /// <summary>
        /// 修剪实体
        /// </summary>
        public static void Trimbody(Tag[] BodyTags, Point3d origin1, Vector3d Vector)
        {
            // Keeps the plane's normal as given, so the trim uses the unflipped side.
            Trimbody(BodyTags, origin1, Vector, false);
        }

        /// <summary>
        /// 修剪实体
        /// </summary>
        public static void Trimbody(Tag[] BodyTags, Point3d origin1, Vector3d Vector, bool SetFlip)
        {
            // The work part is read on every call rather than cached, so the plane is created in
            // the part that is current now.
            Part workPart = Session.GetSession().Parts.Work;

            // The plane passes through origin1 with Vector as its normal; WithinModeling ties its
            // update to the modelling update cycle.
            Plane plane1 = workPart.Planes.CreatePlane(origin1, Vector, SmartObject.UpdateOption.WithinModeling);

            // SetFlip(true) reverses the plane's normal, which swaps the side of the body that the
            // trim discards; the other two settings are pinned so the result depends only on
            // SetFlip.
            plane1.SetFlip(SetFlip);
            plane1.SetReverseSide(false);
            plane1.SetAlternate(AlternateType.One);
            // Evaluate must follow the setters so the plane's geometry reflects them before the
            // trim builder reads it.
            plane1.Evaluate();//设置生效

            // Hands the finished plane to the shared overload that performs the actual trim.
            Trimbody(BodyTags, plane1);
        }

        /// <summary>
        /// 修剪实体
        /// </summary>
        public static void Trimbody(Tag[] BodyTags, Tag Face)
        {
            // Same as the four-argument overload with the face plane left unflipped.
            Trimbody(BodyTags, Face, false);
        }

        /// <summary>
        /// 修剪实体
        /// </summary>
        public static void Trimbody(Tag[] BodyTags, Tag Face, bool SetFlip)
        {
            Part workPart = Session.GetSession().Parts.Work;

            // The origin and Z normal only seed the plane; once the method is switched to on-face
            // and the face is attached, Evaluate recomputes the plane from that face.
            Point3d origin1 = new Point3d(0, 0, 0);
            Vector3d Vector = new Vector3d(0.0, 0.0, 1.0);
            //创建平面
            Plane plane1 = workPart.Planes.CreatePlane(origin1, Vector, SmartObject.UpdateOption.WithinModeling);
            // OnPlane_F makes the plane lie on the geometry passed to SetGeometry instead of using
            // the seed origin and normal.
            plane1.SetMethod(MethodType.OnPlane_F);

            //选择要对齐的面
            NXObject[] geoms1 = new NXObject[1];
            // The tag is resolved through the object manager and cast to a Face; the geometry
            // array carries exactly this one face.
            NXOpen.Face nxFace = NXObjectManager.Get(Face) as NXOpen.Face;
            geoms1[0] = nxFace;
            plane1.SetGeometry(geoms1);

            plane1.SetFlip(SetFlip);
            plane1.SetReverseSide(false);
            plane1.SetAlternate(AlternateType.One);
            // Evaluate runs after method, geometry, flip, side and alternate are set, so the plane
            // is computed from the final settings.
            plane1.Evaluate();//设置生效
            // Trimming itself is shared with the point-and-vector overload through the Plane-based
            // method.
            Trimbody(BodyTags, plane1);
        }

        /// <summary>
        /// 修剪实体
        /// </summary>
        public static void Trimbody(Tag[] BodyTags, Plane plane1)
        {
            // A null tag array or null plane returns at once with no trim and no message.
            if (BodyTags == null) return;
            if (plane1 == null) return;
            // Declared outside the try so the finally block can destroy it whether Commit succeeds
            // or throws.
            TrimBody2Builder trimBody2Builder1 = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                //修剪实体的构建器
                trimBody2Builder1 = workPart.Features.CreateTrimBody2Builder(null);

                //设置基准组成部分
                trimBody2Builder1.BooleanTool.FacePlaneTool.ToolPlane = plane1;

                //剪切后,公差值设为0.001
                //体到体的距离，小于公差值的就开始开窗
                trimBody2Builder1.Tolerance = 0.001;

                //Select the operation type and limits
                trimBody2Builder1.BooleanTool.ToolOption = BooleanToolBuilder.BooleanToolType.FacePlane;

                //for "body to body" distance less than tolerance 
                //according to user guide we have to repeat the tolerance settings
                trimBody2Builder1.BooleanTool.ExtrudeRevolveTool.ToolSection.DistanceTolerance = 0.001;
                // The chaining tolerance is kept just below the distance tolerance (0.00095 vs
                // 0.001), the same pair used for the extrude section later in this class.
                trimBody2Builder1.BooleanTool.ExtrudeRevolveTool.ToolSection.ChainingTolerance = 0.00095;

                //set region selection
                ScCollector scCollector1 = workPart.ScCollectors.CreateCollector();
                // Every tag is turned into a Body; the whole list goes into one dumb body rule, so
                // all bodies are trimmed by the same plane in a single feature.
                List<Body> nxBodys = new List<Body>();
                foreach (Tag TTag in BodyTags)
                {
                    Body nxBody = NXObjectManager.Get(TTag) as Body;
                    nxBodys.Add(nxBody);
                }
                BodyDumbRule bodyDumbRule1 = workPart.ScRuleFactory.CreateRuleBodyDumb(nxBodys.ToArray());
                SelectionIntentRule[] rules1 = new SelectionIntentRule[1];
                rules1[0] = bodyDumbRule1;
                // ReplaceRules swaps out anything already in the new collector for this single
                // body rule.
                scCollector1.ReplaceRules(rules1, false);
                trimBody2Builder1.TargetBodyCollector = scCollector1;

                // The builder's direction stays fixed; the kept side is chosen only through the
                // plane flip set by the caller.
                trimBody2Builder1.BooleanTool.ReverseDirection = false;

                // Commit creates the trim feature; if it throws, the parameter removal below is
                // skipped.
                NXObject nxOjb = trimBody2Builder1.Commit();
                // Removes the feature parameters from the trimmed bodies, so they end up as
                // unparameterised bodies that no longer carry the trim feature history.
                ufs.Modl.DeleteObjectParms(BodyTags);
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and swallowed; callers have no return value to
                // detect a failed trim.
                UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            finally
            {
                // The builder is destroyed on every path, including after a successful Commit,
                // which does not remove the created feature.
                if (trimBody2Builder1 != null)
                    trimBody2Builder1.Destroy();
            }
        }

        /// <summary>
        /// 获取实体底部直线边
        /// </summary>
        public static bool GetBodyByDatumEdges(Tag bodytag, out List<Tag> EdgeDatums)
        {
            // Created before any check so the out list is empty rather than null when the method
            // returns false.
            EdgeDatums = new List<Tag>();

            Tag[] faces;
            // Only faces of the given body are examined; a bottom face is one that is a bounded
            // plane with its WCS normal pointing straight down.
            ufs.Modl.AskBodyFaces(bodytag, out faces);
            List<FaceData> allfacedata = new List<FaceData>();
            foreach (Tag faceTag in faces)
            {
                FaceData fd = new FaceData(faceTag);
                // Rounding to 7 places accepts near-exact downward normals: a Z of -0.99999999
                // rounds to -1 and is kept, while a Z of -0.99995 is rejected.
                if (fd.FaceType == FaceTypeEnum.BoundedPlane && Math.Round(fd.WcsDirection[2], 7) == -1)
                {
                    allfacedata.Add(fd);
                }
            }

            // A body with no downward bounded plane yields false and an empty list.
            if (allfacedata.Count == 0)
            {
                return false;
            }
            // The order is defined by FaceDataComparer in descending mode, and only the first face
            // after sorting is used; the Count test always holds here because empty lists returned
            // above.
            if (allfacedata.Count > 0) allfacedata.Sort(new FaceDataComparer(GalnoZo.SortTypeEnum.Desc));
            Tag[] edgesTag;
            // All edges of that one face are returned, whatever their curve type.
            ufs.Modl.AskFaceEdges(allfacedata[0].NxTag, out edgesTag);
            EdgeDatums.AddRange(edgesTag);

            return true;
        }

        /// <summary>
        /// 获取实体的四边
        /// </summary>
        public static bool GetBodyBySideEdges(ChamferDirectionType ChamferDirection, Tag bodytag, out List<Tag> EdgeChamfers, out List<Tag> EdgeRounds)
        {
            Tag[] edgeTags;
            // Candidates are all edges of the body, each wrapped in a DetailedBox to read its WCS
            // extents.
            ufs.Modl.AskBodyEdges(bodytag, out edgeTags);
            List<DetailedBox> allBoxdata = new List<DetailedBox>();
            foreach (Tag edgeTag in edgeTags)
            {
                DetailedBox box = new DetailedBox(edgeTag, (Tag)0);
                // Keeps edges whose WCS Z extent is non-zero after rounding to 3 places; an edge
                // from Z 0.0 to Z 0.0004 rounds to equal values and is dropped, one from 0 to 10
                // is kept.
                if (Math.Round(box.WcsMinZ, 3) != Math.Round(box.WcsMaxZ, 3))
                {
                    allBoxdata.Add(box);
                }
            }
            // With no such edges both out lists are empty and the result is false.
            if (allBoxdata.Count == 0)
            {
                EdgeChamfers = new List<Tag>();
                EdgeRounds = new List<Tag>();
                return false;
            }
            // Each sort uses a different corner comparer and the first element is taken as that
            // corner's edge; with a single candidate all four corners get the same edge.
            allBoxdata.Sort(new BoxDataLocationComparer(LocationTypeEnum.LeftTop));
            DetailedBox box1 = allBoxdata[0];
            allBoxdata.Sort(new BoxDataLocationComparer(LocationTypeEnum.RightTop));
            DetailedBox box2 = allBoxdata[0];
            allBoxdata.Sort(new BoxDataLocationComparer(LocationTypeEnum.LeftBottom));
            DetailedBox box3 = allBoxdata[0];
            allBoxdata.Sort(new BoxDataLocationComparer(LocationTypeEnum.RightBottom));
            DetailedBox box4 = allBoxdata[0];

            // Fresh lists guarantee that the caller receives new lists on the success path.
            EdgeChamfers = new List<Tag>();
            EdgeChamfers = new List<Tag>();
            EdgeRounds = new List<Tag>();

            // Each corner is tested as a bit flag, so every corner edge goes to exactly one list;
            // for LeftTop|RightBottom the chamfer list gets the left-top and right-bottom edges
            // and the round list the other two.
            if ((ChamferDirection & ChamferDirectionType.LeftTop) == ChamferDirectionType.LeftTop)
            {
                EdgeChamfers.Add(box1.Tag);
            }
            else
            {
                EdgeRounds.Add(box1.Tag);
            }
            if ((ChamferDirection & ChamferDirectionType.RightTop) == ChamferDirectionType.RightTop)
            {
                EdgeChamfers.Add(box2.Tag);
            }
            else
            {
                EdgeRounds.Add(box2.Tag);
            }
            if ((ChamferDirection & ChamferDirectionType.LeftBottom) == ChamferDirectionType.LeftBottom)
            {
                EdgeChamfers.Add(box3.Tag);
            }
            else
            {
                EdgeRounds.Add(box3.Tag);
            }
            if ((ChamferDirection & ChamferDirectionType.RightBottom) == ChamferDirectionType.RightBottom)
            {
                EdgeChamfers.Add(box4.Tag);
            }
            else
            {
                EdgeRounds.Add(box4.Tag);
            }
            // True only means candidates existed; the two lists together always hold four entries,
            // possibly with repeats.
            return true;
        }

        /// <summary>
        /// 获取立面的竖边
        /// </summary>
        public static bool GetBodyByVerticalEdges(Tag bodytag, out List<Tag> VerticalEdges)
        {
            // Collects the same non-horizontal edges as the side-edge method, but returns all of
            // them without picking corners.
            VerticalEdges = new List<Tag>();

            Tag[] edgeTags;
            ufs.Modl.AskBodyEdges(bodytag, out edgeTags);
            foreach (Tag edgeTag in edgeTags)
            {
                DetailedBox box = new DetailedBox(edgeTag, (Tag)0);
                // The same 3-place rounding test on the WCS Z extent decides which edges count as
                // vertical.
                if (Math.Round(box.WcsMinZ, 3) != Math.Round(box.WcsMaxZ, 3))
                {
                    VerticalEdges.Add(edgeTag);
                }
            }

            // Returns true even when no edge passed the filter, so callers must check the list's
            // count.
            return true;
        }

        /// <summary>
        /// 创建扩面
        /// </summary>
        public static Tag CreateFaceOffset(Tag ftag, string OffsetName, double Offset)
        {
            // The offset value is stored as an expression named OffsetName so the face offset
            // stays driven by it.
            Part workPart = Session.GetSession().Parts.Work;
            Unit unit = null;

            // An existing expression is edited in place rather than deleted, unlike the chamfer
            // and blend helpers.
            Expression exp = workPart.Expressions.FindObject(OffsetName);
            if (exp != null)
            {
                // A null unit is passed with the new value text.
                workPart.Expressions.EditWithUnits(exp, unit, Offset.ToString());
            }
            else
            {
                // Otherwise a new number expression "OffsetName=Offset" is created, for example
                // "off1=2.5".
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", OffsetName, Offset.ToString()));
            }
            Tag offsetTag;
            // The expression name is given as the offset string, so later edits of that expression
            // change the offset feature; the feature tag is returned.
            ufs.Modl.CreateFaceOffset(OffsetName, new Tag[] { ftag }, out offsetTag);
            return offsetTag;
        }

        /// <summary>
        /// 获取要实体
        /// </summary>
        public static Body[] GetExtrudBodyTag(Face[] facesOfFeatures, Vector3d vector1, string StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            try
            {
                // Each face gets its own edge-boundary rule, and the faces array is passed along
                // so the core method can pair face i with rule i as the section seed.
                Part workPart = Session.GetSession().Parts.Work;

                List<SelectionIntentRule> rules = new List<SelectionIntentRule>();
                foreach (Face face in facesOfFeatures)
                {
                    EdgeBoundaryRule edgeRuleFeature1 = workPart.ScRuleFactory.CreateRuleEdgeBoundary(new Face[] { face });
                    // Create the rule
                    SelectionIntentRule loopRule1 = edgeRuleFeature1;
                    rules.Add(loopRule1);
                }

                // No subtract bodies are given, so the extrusion creates new bodies; the returned
                // array is the new feature's bodies or null.
                return GetExtrudBodyTag(rules.ToArray(), facesOfFeatures, null, vector1, StartExtendName, StartExtend, EndExtendName, EndExtend);
            }
            catch (Exception ex)
            {
                // This catch handles failures while building the rules; failures inside the
                // extrude core are reported there.
                UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }

        /// <summary>
        /// 获取要实体
        /// </summary>
        public static BodyFeature GetExtrudBodyFeature(Face[] facesOfFeatures, Vector3d vector1, string StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            try
            {
                // Same rule building as the Body[] overload, but the caller gets the feature
                // itself.
                Part workPart = Session.GetSession().Parts.Work;

                List<SelectionIntentRule> rules = new List<SelectionIntentRule>();
                foreach (var face in facesOfFeatures)
                {
                    EdgeBoundaryRule edgeRuleFeature1 = workPart.ScRuleFactory.CreateRuleEdgeBoundary(new Face[] { face });
                    // Create the rule
                    SelectionIntentRule loopRule1 = edgeRuleFeature1;
                    rules.Add(loopRule1);
                }

                // Routes to the overload with no subtract bodies, so the feature creates new
                // bodies.
                return GetExtrudBodyFeature(rules.ToArray(), facesOfFeatures, vector1, StartExtendName, StartExtend, EndExtendName, EndExtend);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }

        /// <summary>
        /// 获取要实体
        /// </summary>
        public static Body[] GetExtrudBodyTag(Text FeaturesText, Body[] SubtractBodys, Vector3d vector1, double StartExtend, double EndExtend)
        {
            try
            {
                // The text feature is wrapped in a one-element feature list so its curves can be
                // selected with a curve-feature rule.
                Part workPart = Session.GetSession().Parts.Work;
                ////创建特征列表
                Feature[] FeaturesList = new Feature[1];
                FeaturesList[0] = FeaturesText;

                CurveFeatureRule curveFeatureRule1 = workPart.ScRuleFactory.CreateRuleCurveFeature(FeaturesList);

                // Create the rule
                SelectionIntentRule loopRule1 = curveFeatureRule1;

                // The numeric overload turns both extents into their own number text, so no
                // expressions are created and the limits are literal values.
                return GetExtrudBodyTag(new SelectionIntentRule[] { loopRule1 }, SubtractBodys, vector1, StartExtend, EndExtend);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }

        /// <summary>
        /// 获取要实体
        /// </summary>
        public static Body[] GetExtrudBodyTag(Tag[] SplineTags, Vector3d vector1, double StartExtend, double EndExtend)
        {
            try
            {
                // Each spline tag becomes its own dumb-curve rule, all added to one section.
                Part workPart = Session.GetSession().Parts.Work;
                List<SelectionIntentRule> rules = new List<SelectionIntentRule>();
                foreach (var SplineTag in SplineTags)
                {
                    Spline spine = NXObjectManager.Get(SplineTag) as Spline;
                    IBaseCurve[] dumbCurves1 = new IBaseCurve[1];
                    dumbCurves1[0] = spine;
                    CurveDumbRule curve = workPart.ScRuleFactory.CreateRuleBaseCurveDumb(dumbCurves1);
                    rules.Add(curve);
                }

                // Passing null for subtract bodies makes the extrusion create new bodies.
                return GetExtrudBodyTag(rules.ToArray(), null, vector1, StartExtend, EndExtend);
            }
            catch (Exception)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                return null;
            }
        }

        /// <summary>
        /// Uses each extent's number text as its "name"; the core sees name equal to value text and
        /// skips expression creation, so StartExtend 5 gives the limit "5".
        /// </summary>
        static Body[] GetExtrudBodyTag(SelectionIntentRule[] rules, Body[] SubtractBodys, Vector3d vector1, double StartExtend, double EndExtend)
        {
            return GetExtrudBodyTag(rules, null, SubtractBodys, vector1, StartExtend.ToString(), StartExtend, EndExtend.ToString(), EndExtend);
        }

        /// <summary>
        /// 获取拉伸实体的tag
        /// </summary>
        static Body[] GetExtrudBodyTag(SelectionIntentRule[] rules, Face[] faces, Body[] SubtractBodys, Vector3d vector1, string StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            // The core returns null after exhausting its tolerance retries, which is passed on as
            // a null array.
            BodyFeature Body = GetExtrudBodyFeature(rules, faces, SubtractBodys, vector1, StartExtendName, StartExtend, EndExtendName, EndExtend);
            if (Body == null)
            {
                return null;
            }
            // Returns all bodies of the extrude feature, which may be more than one when the
            // section has several loops.
            return Body.GetBodies();
        }

        /// <summary>
        /// Convenience path with no subtract bodies, used by the face-based overload.
        /// </summary>
        static BodyFeature GetExtrudBodyFeature(SelectionIntentRule[] rules, Face[] faces, Vector3d vector1, string StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            return GetExtrudBodyFeature(rules, faces, null, vector1, StartExtendName, StartExtend, EndExtendName, EndExtend);
        }

        /// <summary>
        /// 获取拉伸实体的tag
        /// </summary>
        static BodyFeature GetExtrudBodyFeature(SelectionIntentRule[] rules, Face[] faces, Body[] SubtractBodys, Vector3d vector1, string StartExtendName, double StartExtend, string EndExtendName, double EndExtend)
        {
            // Kept outside the loop so the catch and finally blocks can see the builder of the
            // current attempt.
            ExtrudeBuilder extrudeBuilder1 = null;

            // The first attempt uses 0.001; each failure adds 0.005, giving attempts at 0.001,
            // 0.006, 0.011, 0.016, 0.021 and 0.026 before giving up.
            double tolerance = 0.001;

            while (true)
            {
                try
                {
                    Part workPart = Session.GetSession().Parts.Work;

                    // Expressions with the limit names are deleted on every attempt, so names left
                    // by a failed earlier attempt do not block recreating them.
                    List<string> tempVars = new List<string>() { StartExtendName, EndExtendName };

                    foreach (Expression e in workPart.Expressions.ToArray())
                    {
                        if (tempVars.Contains(e.Name))
                        {
                            workPart.Expressions.Delete(e);
                        }
                    }

                    // An expression is only created when the name differs from the value text; the
                    // numeric overloads pass equal strings, so their limits stay literal numbers.
                    if (StartExtendName != StartExtend.ToString()) workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", StartExtendName, StartExtend.ToString()));
                    if (EndExtendName != EndExtend.ToString()) workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", EndExtendName, EndExtend.ToString()));

                    Feature extrude1 = null;

                    // Create an Extrude Builder
                    extrudeBuilder1 = workPart.Features.CreateExtrudeBuilder(extrude1);


                    // Set the section 
                    Section section1 = workPart.Sections.CreateSection(0.00095, 0.001, 0.05);
                    extrudeBuilder1.Section = section1;

                    // Set the distance tolerance 
                    extrudeBuilder1.DistanceTolerance = tolerance;

                    // Set the limits 
                    extrudeBuilder1.Limits.StartExtend.Value.RightHandSide = StartExtendName;
                    extrudeBuilder1.Limits.EndExtend.Value.RightHandSide = EndExtendName;

                    NXObject section1Obj = null;
                    Point3d helpPoint1 = new Point3d();

                    // i walks the faces array in step with the rules, so a non-null faces array
                    // must have at least as many entries as there are rules.
                    int i = 0;
                    // Add the rules 
                    foreach (SelectionIntentRule rule in rules)
                    {
                        Face face1 = null;
                        if (faces != null) face1 = faces[i];
                        // Each rule is added separately with its matching face as seed object,
                        // keeping one loop per face.
                        section1.AddToSection(new SelectionIntentRule[] { rule }, face1, section1Obj, section1Obj, helpPoint1,
                            Section.Mode.Create, false);
                        i++;
                    }

                    Point3d direction1Point = new Point3d(0.0, 0.0, 0.0);
                    // The direction is anchored at the absolute origin and takes its orientation
                    // only from vector1.
                    Direction direction1 = workPart.Directions.CreateDirection(direction1Point, vector1, SmartObject.UpdateOption.WithinModeling); extrudeBuilder1.Direction = direction1;

                    // Set the boolean operation 
                    if (SubtractBodys != null)
                    {
                        // With subtract bodies the new solid is cut from those targets instead of
                        // being kept as a new body.
                        extrudeBuilder1.BooleanOperation.Type = BooleanOperation.BooleanType.Subtract;
                        extrudeBuilder1.BooleanOperation.SetTargetBodies(SubtractBodys);
                    }
                    else
                    {
                        extrudeBuilder1.BooleanOperation.Type = BooleanOperation.BooleanType.Create;
                    }


                    //取消域参数化
                    extrudeBuilder1.ParentFeatureInternal = false;

                    // CommitFeature creates the extrude; the "as" cast yields null if the result
                    // is not a body feature.
                    Feature feature1 = extrudeBuilder1.CommitFeature();

                    return feature1 as BodyFeature;
                }
                catch (Exception ex)
                {
                    // Any failure below 0.0254 retries with a larger tolerance; the builder is
                    // destroyed and nulled so the finally block does not destroy it twice.
                    if (tolerance < 0.0254 * 1)
                    {
                        if (extrudeBuilder1 != null) extrudeBuilder1.Destroy();
                        extrudeBuilder1 = null;
                        tolerance = tolerance + 0.005;
                        continue;
                    }
                    // After the last attempt the user is told to pick faces with better edges and
                    // null is returned.
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ToolsRes.The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges);
                    return null;
                }
                finally
                {
                    // Also runs on success, after the return value has been taken, so the
                    // committed feature stays while the builder is released.
                    if (extrudeBuilder1 != null) extrudeBuilder1.Destroy();
                }
            }
        }

        /// <summary>
        /// 替换面
        /// </summary>        
        public static bool ReplaceFace(Face[] GoalFaces, Face objFace)
        {
            // Faces in GoalFaces are all replaced by the single objFace in one replace-face
            // feature.
            Part workPart = Session.GetSession().Parts.Work;

            // Create replace face builder
            ReplaceFaceBuilder replaceFaceBuilder1 = null;

            Feature feature = null;

            try
            {
                replaceFaceBuilder1 =
                    workPart.Features.CreateReplaceFaceBuilder(feature);

                // A dumb face rule takes the target faces exactly as given, with no face growing.
                FaceDumbRule faceRule2 =
                    workPart.ScRuleFactory.CreateRuleFaceDumb(
                    GoalFaces);

                SelectionIntentRule[] rules2 = new SelectionIntentRule[1];
                rules2[0] = faceRule2;
                replaceFaceBuilder1.FaceToReplace.ReplaceRules(rules2, false);

                Face[] ff1 = new Face[1];
                Face face1 = objFace;
                ff1[0] = face1;
                FaceDumbRule faceRule1 =
                    workPart.ScRuleFactory.CreateRuleFaceDumb(ff1);

                SelectionIntentRule[] rules1 = new SelectionIntentRule[1];
                rules1[0] = faceRule1;
                replaceFaceBuilder1.ReplacementFaces.ReplaceRules(rules1, false);

                // The direction is kept as is, relative to the replacement face.
                replaceFaceBuilder1.ReverseDirection = false;

                replaceFaceBuilder1.Commit();
            }
            catch (Exception ex)
            {
                // Failures go to the listing window and give false; true means Commit did not
                // throw.
                PubTools.ShowListingWindow("ReplaceFace " + ex.Message + ex.StackTrace);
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
        /// 删除面
        /// </summary>
        public static NXObject DeleteFace(Face[] faces)
        {
            // Returns the committed object, or null when creation fails.
            Part workPart = Session.GetSession().Parts.Work;
            NXObject featureCollection1 = null;
            Feature feature = null;
            DeleteFaceBuilder deleteFaceBuilder1 = null;
            try
            {
                deleteFaceBuilder1 =
                    workPart.Features.CreateDeleteFaceBuilder(feature);

                // Faces are selected directly by face type rather than by hole size.
                deleteFaceBuilder1.Type = DeleteFaceBuilder.SelectTypes.Face;

                deleteFaceBuilder1.UseHoleDiameter = false;

                // Heal is on, so the body is closed over the removed faces rather than left open.
                deleteFaceBuilder1.Heal = true;
                Plane cap_plane1 = null;

                // No cap plane is used, which fits the face-selection mode set above.
                deleteFaceBuilder1.CapPlane = cap_plane1;

                FaceDumbRule faceRule1 = workPart.ScRuleFactory.CreateRuleFaceDumb(faces);

                SelectionIntentRule[] rules1 = new SelectionIntentRule[1];
                rules1[0] = faceRule1;
                deleteFaceBuilder1.FaceCollector.ReplaceRules(rules1, false);

                // The returned object is what Commit produced; on exception it stays null.
                featureCollection1 = deleteFaceBuilder1.Commit();
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("DeleteFace " + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (deleteFaceBuilder1 != null)
                    deleteFaceBuilder1.Destroy();
            }
            return featureCollection1;
        }

        /// <summary>
        /// 创建密度analysisSolidDens体
        /// </summary>
        public static void SolidDensity(Body body1, double Density)
        {
            // Wraps the single body in a list so both overloads share one density object.
            SolidDensity(new List<Body>() { body1 }, Density);
        }

        /// <summary>
        /// 创建密度analysisSolidDens体
        /// </summary>
        public static void SolidDensity(List<Body> bodys, double Density)
        {
            Part workPart = Session.GetSession().Parts.Work;
            NXOpen.GeometricAnalysis.SolidDensity analysisSolidDensity = null;
            try
            {
                analysisSolidDensity = workPart.AnalysisManager.CreateSolidDensityObject();
                // Density is read in kilograms per cubic metre, so steel would be passed as about
                // 7850.
                analysisSolidDensity.Units = NXOpen.GeometricAnalysis.SolidDensity.UnitsType.KilogramPerMeterCubed;
                // All bodies are added to one density object and receive the same value.
                foreach (Body body1 in bodys)
                {
                    bool added1;
                    added1 = analysisSolidDensity.Solids.Add(body1);
                }

                analysisSolidDensity.Density = Density;

                NXOpen.NXObject nXObject1;
                // Commit applies the density; any exception is ignored and the bodies keep their
                // previous density.
                nXObject1 = analysisSolidDensity.Commit();
            }
            catch (Exception ex)
            {
                //无法分析，不处理
            }
            finally
            {
                if (analysisSolidDensity != null)
                    analysisSolidDensity.Destroy();
            }
        }

        /// <summary>
        /// 获取Body的质量
        /// </summary>
        public static double GetMeasureBodyMass(Body body1)
        {
            // Wraps one body so the mass comes from the same multi-body path.
            return GetMeasureBodyMass(new Body[] { body1 });
        }

        /// <summary>
        /// 获取Body的质量
        /// </summary>
        public static double GetMeasureBodyMass(Body[] bodies)
        {
            Part workPart = Session.GetSession().Parts.Work;
            NXOpen.NXObject nullNXOpen_NXObject = null;
            double Mass = 0.0;
            NXOpen.MeasureBodyBuilder mea_bodybuilder1 = null;
            try
            {
                mea_bodybuilder1 =
                    workPart.MeasureManager.CreateMeasureBodyBuilder(nullNXOpen_NXObject);
                // All bodies go into one rule, so the returned mass is their combined total.
                BodyDumbRule bodyRule1 = workPart.ScRuleFactory.CreateRuleBodyDumb(bodies);
                SelectionIntentRule[] rules1 = new SelectionIntentRule[1];
                rules1[0] = bodyRule1;
                mea_bodybuilder1.BodyCollector.ReplaceRules(rules1, false);
                // Units are looked up by name and passed as area, volume, mass, length and force,
                // in the order NewMassProperties expects.
                NXOpen.Unit[] units = new NXOpen.Unit[]{
                workPart.UnitCollection.FindObject ("SquareMilliMeter"),
                    workPart.UnitCollection.FindObject ("CubicMilliMeter"),
                    workPart.UnitCollection.FindObject ("Kilogram"),
                    workPart.UnitCollection.FindObject("MilliMeter"),
                    workPart.UnitCollection.FindObject("Newton")};

                NXOpen.MeasureBodies measureBodyProperties =
                    workPart.MeasureManager.NewMassProperties(units, 0.99, mea_bodybuilder1.BodyCollector);

                // UserDefined makes the results use the units array above, so Mass is in
                // kilograms.
                measureBodyProperties.InformationUnit = NXOpen.MeasureBodies.AnalysisUnit.UserDefined;

                //非均质材料需要结合费材料特征，单开一个软件专门进行非均质材料处理
                Mass = measureBodyProperties.Mass;//kg
                // The measurement object is disposed once its mass has been read; the builder is
                // destroyed separately in finally.
                measureBodyProperties.Dispose();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateBlock:" + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (mea_bodybuilder1 != null)
                {
                    mea_bodybuilder1.Destroy();
                }
            }
            // Returns 0.0 when measurement fails, which cannot be told apart from a massless
            // result.
            return Mass;
        }

        /// <summary>
        /// 创建倒角
        /// </summary>
        public static Tag CreateChamfer(Tag[] edge_blks, string ChamferName, double Chamfer)
        {
            // Uses a 45 degree angle when none is given.
            return CreateChamfer(edge_blks, ChamferName, Chamfer, 45);
        }

        /// <summary>
        /// 创建倒角
        /// </summary>
        public static Tag CreateChamfer(Tag[] edge_blks, string ChamferName, double Chamfer, double angle)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;

                // The expression is always deleted and recreated, so the chamfer starts from the
                // given Chamfer value even if the name already existed.
                List<string> tempVars = new List<string>() { ChamferName };

                foreach (Expression e in workPart.Expressions.ToArray())
                {
                    if (tempVars.Contains(e.Name))
                    {
                        workPart.Expressions.Delete(e);
                    }
                }

                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", ChamferName, Chamfer.ToString()));
                int chamferSubtype = 3;
                Tag ChamferFeature;
                // The expression name is given as both offset strings and the angle as literal
                // text, so editing the expression changes the chamfer size.
                ufs.Modl.CreateChamfer(chamferSubtype, ChamferName, ChamferName, angle.ToString(), edge_blks, out ChamferFeature);
                return ChamferFeature;
            }
            catch (Exception ex)
            {
                // Any failure returns a null tag with no message.
                return 0;
            }
        }

        /// <summary>
        /// 创建圆角
        /// </summary>
        public static void CreateBlends(Tag[] edgeTag, string RoundName, double r)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;

                // As with chamfers, any old expression of the same name is removed before the
                // radius expression is created.
                List<string> tempVars = new List<string>() { RoundName };

                foreach (Expression e in workPart.Expressions.ToArray())
                {
                    if (tempVars.Contains(e.Name))
                    {
                        workPart.Expressions.Delete(e);
                    }
                }
                workPart.Expressions.CreateExpression("Number", string.Format("{0}={1}", RoundName, r.ToString()));
                if (r < 0.1) r = 0.1;
                Tag blend1;

                // The radius is given as the expression name, so the blend follows that
                // expression; failures are swallowed and nothing is returned.
                ufs.Modl.CreateBlend(RoundName, edgeTag, 0, 0, 0, 0.01, out blend1);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 创建方块参数化特征
        /// </summary>
        public static Tag CreateBlockFeature(string CenterName, Point3d p3d, string LengthName, string WidthName, string HeightName, Entity.BlockSize bsize, Matrix3x3 dirm3)
        {
            BlockFeatureBuilder builder1 = null;
            try
            {
                // All four names are cleared first so the creates below do not collide with
                // existing expressions.
                List<string> tempVars = new List<string>() { CenterName, LengthName, WidthName, HeightName };
                DeleteExpressions(tempVars);
                Part workPart = Session.GetSession().Parts.Work;
                Feature nullFeature = null;
                // The point expression rounds each coordinate to three decimals, for example X
                // 12.34567 becomes 12.346.
                Expression expression2 = Session.GetSession().Parts.Work.Expressions.CreateExpression("Point", CenterName + "=" + "Point(" + p3d.X.ToString("f3") + "," + p3d.Y.ToString("f3") + "," + p3d.Z.ToString("f3") + ")");
                Session.GetSession().Parts.Work.Expressions.CreateExpression("Number", string.Format("{0}={1}", LengthName, bsize.Length));
                Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", WidthName, bsize.Width));
                Session.GetSession().Parts.Work.Expressions.CreateSystemExpression("Number", string.Format("{0}={1}", HeightName, bsize.Height));

                builder1 = workPart.Features.CreateBlockFeatureBuilder(nullFeature);

                // The point is built from the expression with AfterModeling update, so the block
                // origin follows edits to that expression.
                Point point7 = workPart.Points.CreatePoint(expression2, SmartObject.UpdateOption.AfterModeling);
                builder1.OriginPoint = point7;

                // Length, width and height are set by expression name, keeping the block sizes
                // driven by those expressions.
                builder1.SetLength(LengthName);
                builder1.SetWidth(WidthName);
                builder1.SetHeight(HeightName);
                // Orientation comes from the X and Y rows of dirm3.
                builder1.SetOrientation(new Vector3d(dirm3.Xx, dirm3.Xy, dirm3.Xz), new Vector3d(dirm3.Yx, dirm3.Yy, dirm3.Yz));
                Feature nullFeature2 = null;
                nullFeature2 = builder1.CommitFeature();
                // Returns the feature's tag, not its body's tag, unlike CreateBlock.
                return nullFeature2.Tag;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateBlockFeature:" + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (builder1 != null)
                {
                    builder1.Destroy();
                }
            }
            return 0;
        }

        /// <summary>
        /// Removes every work-part expression whose name is in the list; names not present are
        /// ignored.
        /// </summary>
        public static void DeleteExpressions(List<string> expressions)
        {
            Part workPart = Session.GetSession().Parts.Work;//转化为Part对象
            // ToArray iterates a snapshot, so deleting expressions inside the loop does not alter
            // the collection being walked.
            foreach (Expression e in workPart.Expressions.ToArray())
            {
                if (expressions.Contains(e.Name))
                {
                    workPart.Expressions.Delete(e);
                }
            }
        }

        /// <summary>
        /// Edits only expressions that already exist; keys with no matching expression are skipped
        /// without notice.
        /// </summary>
        public static void UpdateExpression(Dictionary<string, object> keyValues)
        {
            foreach (var cv in keyValues)
            {
                Unit unit = null;
                Part work = Session.GetSession().Parts.Work;
                Expression exp = work.Expressions.FindObject(cv.Key);
                if (exp != null)
                {
                    // Point3d values are written in point(x,y,z) form, for example point(1,2,3);
                    // other values use their ToString text.
                    if (cv.Value.GetType() == typeof(Point3d))
                    {
                        Point3d p3d = (Point3d)cv.Value;
                        work.Expressions.EditWithUnits(exp, unit, string.Format("point({0},{1},{2})", p3d.X, p3d.Y, p3d.Z));
                    }
                    else
                    {
                        work.Expressions.EditWithUnits(exp, unit, cv.Value.ToString());
                    }
                }
            }
            // A single model update runs after all edits, so features depending on several of
            // these expressions regenerate once.
            ufs.Modl.Update();
        }

        /// <summary>
        /// 创建立方体
        /// </summary>
        public static Tag CreateBlock(double[] WcsCenterPoint, double Length, double Width, double Height)
        {
            try
            {
                //X,Y,是中心点的值，Z为底面的值
                Tag block_tag, bodytag;
                // Sizes are passed to the UF call as text.
                string[] parameters1 = new string[] { Length.ToString(), Width.ToString(), Height.ToString() };
                FeatureSigns sign1 = FeatureSigns.Nullsign;
                // The corner is the centre minus half length and width, with Z unchanged; centre
                // (100,50,0) with length 20 and width 10 gives corner (90,45,0).
                double[] point1 = new double[] { WcsCenterPoint[0] - Length / 2, WcsCenterPoint[1] - Width / 2, WcsCenterPoint[2] };

                // The corner is computed in WCS and only then converted to absolute coordinates.
                double[] AbsPoint1 = CalcTools.GetAbsPoint(point1);

                ufs.Modl.CreateBlock1(sign1, AbsPoint1, parameters1, out block_tag);
                // Returns the block's body tag, found from its feature; failures return 0.
                ufs.Modl.AskFeatBody(block_tag, out bodytag);

                return bodytag;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateBlock:" + ex.Message + ex.StackTrace);
            }

            return 0;
        }

        /// <summary>
        /// 创建圆柱体
        /// </summary>
        public static Tag CreateCylinder(double[] WcsCenterPoint, double Diameter, double Height)
        {
            // Uses the WCS Z axis as the cylinder axis.
            Matrix3x3 DirMatrix3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            return CreateCylinder(WcsCenterPoint, Diameter, Height, new double[] { DirMatrix3.Zx, DirMatrix3.Zy, DirMatrix3.Zz });
        }

        /// <summary>
        /// 创建圆柱体
        /// </summary>
        public static Tag CreateCylinder(double[] WcsCenterPoint, double diameter, double Height, double[] direction)
        {
            FeatureSigns sign1 = FeatureSigns.Nullsign;
            Tag bodytag = 0;
            try
            {
                //X,Y,是中心点的值，Z为底面的值
                double[] Point1 = CalcTools.GetAbsPoint(WcsCenterPoint);

                Tag csyTag;
                ufs.Modl.CreateCylinder(sign1, 0, Point1, Height.ToString(), diameter.ToString(), direction, out csyTag);
                // Returns the body of the new cylinder feature, or 0 if creation threw.
                ufs.Modl.AskFeatBody(csyTag, out bodytag);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateCylinder:" + ex.Message + ex.StackTrace);
            }

            return bodytag;
        }

        public static Tag CreateCylinderFeature(string originPointName, string diameterName, string heightName, Point3d p3d, Entity.CylinderSize cylSize, Matrix3x3 dirMatrix)
        {
            CylinderBuilder builder1 = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // Old expressions with these names are removed before recreating them.
                List<string> tempVars = new List<string>() { originPointName, diameterName, heightName };
                DeleteExpressions(tempVars);
                // The point expression keeps the coordinates without rounding, unlike the block
                // helper.
                Expression expression1 = Session.GetSession().Parts.Work.Expressions.CreateExpression("Point",
                    string.Format(@"{0}=Point({1},{2},{3})", originPointName, p3d.X, p3d.Y, p3d.Z));
                Session.GetSession().Parts.Work.Expressions.CreateExpression("Number", string.Format("{0}={1}", diameterName, cylSize.Diameter));
                Session.GetSession().Parts.Work.Expressions.CreateExpression("Number", string.Format("{0}={1}", heightName, cylSize.Height));

                builder1 = workPart.Features.CreateCylinderBuilder(null);
                builder1.Origin = p3d;
                // Diameter and height are bound to the expression names so later edits resize the
                // cylinder.
                builder1.Diameter.RightHandSide = diameterName;
                builder1.Height.RightHandSide = heightName;
                // The axis direction is the Z row of dirMatrix, anchored at p3d and passing
                // through the expression-driven point.
                Vector3d vector1 = new Vector3d(dirMatrix.Zx, dirMatrix.Zy, dirMatrix.Zz);
                Point point1 = workPart.Points.CreatePoint(expression1, SmartObject.UpdateOption.WithinModeling);
                Direction direction1 = workPart.Directions.CreateDirection(p3d, vector1, SmartObject.UpdateOption.WithinModeling);
                Axis axis1 = workPart.Axes.CreateAxis(point1, direction1, SmartObject.UpdateOption.WithinModeling);
                builder1.Axis = axis1;

                builder1.ParentAssociativity = true;
                Feature nullFeature = builder1.CommitFeature();
                // Returns the feature's tag rather than its body's tag; failures return 0 after a
                // message.
                return nullFeature.Tag;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateCylinderFeature: " + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (builder1 != null)
                {
                    builder1.Destroy();
                }
            }
            return 0;
        }

        /// <summary>
        /// 创建圆锥体
        /// </summary>
        public static Tag CreateCone(double[] WcsCenterPoint, double baseDiameter, double topDiameter, double Height)
        {
            // Uses the WCS Z axis as the cone axis.
            Matrix3x3 DirMatrix3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            return CreateCone(WcsCenterPoint, baseDiameter, topDiameter, Height, new double[] { DirMatrix3.Zx, DirMatrix3.Zy, DirMatrix3.Zz });
        }

        /// <summary>
        /// 创建圆锥体
        /// </summary>
        public static Tag CreateCone(double[] WcsCenterPoint, double baseDiameter, double topDiameter, double Height, double[] direction)
        {
            FeatureSigns sign1 = FeatureSigns.Nullsign;
            Tag bodytag = 0;
            try
            {
                //X,Y,是中心点的值，Z为底面的值
                double[] Point1 = CalcTools.GetAbsPoint(WcsCenterPoint);
                Tag coneTag;

                // Base and top diameters are passed as a two-element string array, in that order.
                ufs.Modl.CreateCone1(sign1, Point1, Height.ToString(), new string[] { baseDiameter.ToString(), topDiameter.ToString() }, direction, out coneTag);
                // Returns the cone's body tag, or 0 on failure.
                ufs.Modl.AskFeatBody(coneTag, out bodytag);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateCone:" + ex.Message + ex.StackTrace);
            }

            return bodytag;
        }

        /// <summary>
        /// 创建球
        /// </summary>        
        public static Tag CreateSphere(double[] wcsCenterPoint, double diameter)
        {
            FeatureSigns sign1 = FeatureSigns.Nullsign;
            Tag bodytag = 0;
            try
            {
                // The centre is converted from WCS to absolute before the UF call.
                double[] Point1 = CalcTools.GetAbsPoint(wcsCenterPoint);

                Tag sphereTag;

                ufs.Modl.CreateSphere1(sign1, Point1, diameter.ToString(), out sphereTag);
                // Returns the sphere's body tag, or 0 on failure.
                ufs.Modl.AskFeatBody(sphereTag, out bodytag);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "CreateSphere:" + ex.Message + ex.StackTrace);
            }

            return bodytag;
        }

        /// <summary>
        /// 按途径增加链接体，得到实体
        /// </summary>
        public static Tag GetWaveLinkBody(Tag bodyTag)
        {
            UFSession theUFSession = UFSession.GetUFSession();
            NXOpen.Session theSession = NXOpen.Session.GetSession();
            Part displayPart = theSession.Parts.Work;
            NXOpen.Features.WaveLinkBuilder waveLinkBuilder1 = null;

            try
            {
                NXOpen.Features.Feature nullNXOpen_Features_Feature = null;

                // Creates a new WAVE link feature in the work part.
                waveLinkBuilder1 = displayPart.BaseFeatures.CreateWaveLinkBuilder(nullNXOpen_Features_Feature);

                // Non-associative and fixed at the current timestamp, so the linked body does not
                // follow later changes to its source.
                waveLinkBuilder1.Associative = false;

                waveLinkBuilder1.FixAtCurrentTimestamp = true;

                waveLinkBuilder1.CopyThreads = false;

                waveLinkBuilder1.Type = NXOpen.Features.WaveLinkBuilder.Types.Body;

                NXOpen.Features.ExtractFaceBuilder extractFaceBuilder1;
                extractFaceBuilder1 = waveLinkBuilder1.ExtractFaceBuilder;

                // The whole solid body is extracted, taken from the work part itself.
                extractFaceBuilder1.FaceOption = NXOpen.Features.ExtractFaceBuilder.FaceOptionType.SolidBody;

                extractFaceBuilder1.ParentPart = NXOpen.Features.ExtractFaceBuilder.ParentPartType.WorkPart;

                extractFaceBuilder1.Associative = false;

                extractFaceBuilder1.MakePositionIndependent = false;

                extractFaceBuilder1.FixAtCurrentTimestamp = true;

                extractFaceBuilder1.HideOriginal = false;

                extractFaceBuilder1.InheritDisplayProperties = false;

                NXOpen.SelectObjectList bodyToExtract1;
                bodyToExtract1 = extractFaceBuilder1.BodyToExtract;

                extractFaceBuilder1.CopyThreads = false;

                Body body1 = NXObjectManager.Get(bodyTag) as Body;

                bool added1;
                // Only the one body resolved from bodyTag is added for extraction.
                added1 = bodyToExtract1.Add(body1);

                NXOpen.NXObject nXObject1 = waveLinkBuilder1.Commit();

                NXOpen.Tag waveTag;
                // The body of the committed link feature is returned; on any exception the method
                // shows the error and returns 0.
                theUFSession.Modl.AskFeatBody(nXObject1.Tag, out waveTag);

                NXOpen.NXObject obj = NXOpen.Utilities.NXObjectManager.Get(waveTag) as NXOpen.NXObject;

                return waveTag;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("GetWaveLinkBody", NXMessageBox.DialogType.Error, ex.ToString());
                return 0;
            }
            finally
            {
                if (waveLinkBuilder1 != null)
                {
                    waveLinkBuilder1.Destroy();
                }
            }
        }

        /// <summary>
        /// 按链接体复制，不是按途径复制。失败时需要使用另外的GetWaveLinkBody(Tag bodyTag )
        /// </summary>
        public static Tag GetWaveLinkBodyTag(Tag bodyTag, Tag workPart)
        {
            Tag linkedBodyTag = 0;
            try
            {
                Tag FatherTag = 0;
                bool IsInit = true;
                Tag linkFeatureTag = 0;

                // workPart is the tag of the part that receives the linked body. linkedBodyTag stays 0
                // when linking fails.
                ufs.Wave.CreateLinkedBody(bodyTag, FatherTag, workPart, IsInit, out linkFeatureTag);
                // The linked body is read from the link feature returned by the UF call.
                ufs.Modl.AskFeatBody(linkFeatureTag, out linkedBodyTag);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("GetWaveLinkBodyTag", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 when linking failed, after showing the error.
            return linkedBodyTag;
        }

        /// <summary>
        /// 移动实体
        /// </summary>
        public static List<Tag> MoveBodytag(Tag bodytag, double[] startWcsPoint, double[] endWcsPoint)
        {
            // Moves rather than copies, onto layer 0, using the list-based method.
            return MoveBodytags(new List<Tag>() { bodytag }, startWcsPoint, endWcsPoint, 0, TransformObject.TransTypeEnum.move);
        }

        /// <summary>
        /// 移动实体
        /// </summary>
        public static List<Tag> MoveBodytag(Tag bodytag, double[] startWcsPoint, double[] endWcsPoint, TransformObject.TransTypeEnum TranType)
        {
            // Lets the caller choose the transform type for a single body.
            return MoveBodytags(new List<Tag>() { bodytag }, startWcsPoint, endWcsPoint, 0, TranType);
        }

        /// <summary>
        /// 移动实体
        /// </summary>
        public static List<Tag> MoveBodytags(List<Tag> bodytags, double[] startWcsPoint, double[] endWcsPoint, int DesLayer, TransformObject.TransTypeEnum TranType)
        {
            // A null or empty list returns null without any transform.
            if (bodytags == null || bodytags.Count == 0) return null;
            try
            {
                // Both points are converted to absolute coordinates, so the translation is the
                // absolute difference end minus start.
                double[] endPoint = CalcTools.GetAbsPoint(endWcsPoint);
                double[] startPoint = CalcTools.GetAbsPoint(startWcsPoint);
                // For absolute start (0,0,0) and end (10,0,5) the translation is (10,0,5).
                double[] d = new double[] { endPoint[0] - startPoint[0], endPoint[1] - startPoint[1], endPoint[2] - startPoint[2] };

                int err;
                double[] matrix;
                // The UF transform functions take a 12-element matrix, filled by
                // CreateTranslationMatrix.
                matrix = new double[12];

                ufs.Trns.CreateTranslationMatrix(d, matrix);

                Tag[] bodys = new Tag[bodytags.Count];
                int numobjs = bodytags.Count;
                // The transform type's integer value is passed as the move-or-copy argument.
                int move = (int)TranType;
                int copy = 2;
                Tag newobj;

                // The resulting object tags are written into bodys, one per input.
                ufs.Trns.TransformObjects(matrix, bodytags.ToArray(), ref numobjs, ref move, ref DesLayer, ref copy, bodys, out newobj, out err);
                // The list is returned only when the transform reports status 0; any other status
                // gives null.
                if (err == 0) return bodys.ToList();
                return null;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, "MoveBodytags " + ex.Message + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// 删除物体，目前只能删除实体
        /// </summary>
        public static void RemoveBodyParameter(Tag tag)
        {
            UFSession ufsession = UFSession.GetUFSession();

            Tag[] tags;

            // A UF list holding just this tag is built because DeleteBodyParms works on lists.
            ufsession.Modl.CreateList(out tags);
            ufsession.Modl.PutListItem(ref tags, tag);
            // Removes the body's parameters, leaving an unparameterised body.
            ufsession.Modl.DeleteBodyParms(tags);

            DisplayableObject t = ((DisplayableObject)NXOpen.Utilities.NXObjectManager.Get(tag));

            // The object is then moved to the product layer set in the shared configuration.
            t.Layer = GalnoZo.Config.ConfigData.Config.ProductLayer;
        }

        /// <summary>
        /// 判断是否存在实质性的干涉
        /// </summary>
        public static bool BodyCheckInterference(Tag target, Tag tool)
        {
            try
            {
                int[] resptr = new int[1];
                //检查干涉
                ufs.Modl.CheckInterference(target, 1, new Tag[] { tool }, resptr);
                // Only code 1 goes on to the solid interference check; other codes and exceptions
                // give false.
                if (resptr[0] == 1)
                {
                    return IsSignificantInterference(target, tool);
                }
            }
            catch (Exception ex)
            {
                //无法判断，不处理
            }
            return false;
        }

        /// <summary>
        /// 判断是否存在实质性的干涉
        /// </summary>
        public static bool IsSignificantInterference(Tag FirstBody, Tag SecondBody)
        {
            List<Body> resultBodys = new List<Body>();
            // Builds interference solids between the two bodies to confirm the overlap has volume.
            GalnoZo.RunResult<NXObject> ir = CheckInterferenceSolid(FirstBody, SecondBody);
            // True only when the check reports a positive result and produced at least one object.
            if (ir.Result > 0 && ir.Tags.Count > 0)
            {
                foreach (NXObject body in ir.Tags)
                {
                    try
                    {
                        // The interference objects are only evidence and are deleted; a failed
                        // delete is ignored.
                        ufs.Obj.DeleteObject(body.Tag);
                    }
                    catch (Exception ex)
                    {
                    }
                }
                return true;
            }

            return false;
        }

        public static GalnoZo.RunResult<NXObject> CheckInterferenceSolid(Tag FirstBody, Tag SecondBody)
        {
            // Tags are resolved to Body objects before the Body-based check.
            return CheckInterferenceSolid(ufs.GetObjectManager().GetTaggedObject(FirstBody) as Body, ufs.GetObjectManager().GetTaggedObject(SecondBody) as Body);
        }

        /// <summary>
        /// 检查两个实体的干涉体
        /// </summary>
        public static GalnoZo.RunResult<NXObject> CheckInterferenceSolid(Body FirstBody, Body SecondBody)
        {
            Part workPart = NXOpen.Session.GetSession().Parts.Work;
            NXOpen.GeometricAnalysis.SimpleInterference simpleInterference1 = null;
            try
            {
                simpleInterference1 = workPart.AnalysisManager.CreateSimpleInterferenceObject();
                // Solid interference with first-pair-only face checking.
                simpleInterference1.InterferenceType = NXOpen.GeometricAnalysis.SimpleInterference.InterferenceMethod.InterferenceSolid;
                simpleInterference1.FaceInterferenceType = NXOpen.GeometricAnalysis.SimpleInterference.FaceInterferenceMethod.FirstPairOnly;
                simpleInterference1.FirstBody.Value = FirstBody;
                simpleInterference1.SecondBody.Value = SecondBody;

                NXOpen.GeometricAnalysis.SimpleInterference.Result result1;
                result1 = simpleInterference1.PerformCheck();

                if (result1 == NXOpen.GeometricAnalysis.SimpleInterference.Result.InterferenceExists)
                {
                    NXObject interferenceBody1;
                    // Commit creates the interference bodies, which the caller owns and must
                    // delete, as IsSignificantInterference does.
                    interferenceBody1 = simpleInterference1.Commit();
                    List<NXOpen.NXObject> bodys = simpleInterference1.GetInterferenceResults().ToList();
                    // Result is the integer value of InterferenceExists, and Tags holds the
                    // created objects.
                    return new GalnoZo.RunResult<NXObject>() { Result = (int)result1, Tags = bodys };
                }
            }
            catch (Exception ex)
            {
                // Exceptions return a result of -1 with the message and stack trace.
                return new GalnoZo.RunResult<NXObject>(-1, "Body CheckInterference " + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (simpleInterference1 != null) simpleInterference1.Destroy();
            }
            // Without interference a default result is returned and no objects are created.
            return new GalnoZo.RunResult<NXObject>();
        }

        /// <summary>
        /// 获得第一个实体被后一个实体干涉的面(会更改颜色)
        /// </summary>        
        public static List<Face> GetFirstBodyInterferenceFace(Tag FirstBody, Tag SecondBody)
        {
            // Tags are resolved to Body objects for the Body-based overload.
            return GetFirstBodyInterferenceFace(ufs.GetObjectManager().GetTaggedObject(FirstBody) as Body, ufs.GetObjectManager().GetTaggedObject(SecondBody) as Body);
        }

        /// <summary>
        /// 获得第一个实体被后一个实体干涉的面(会更改颜色)
        /// </summary>
        public static List<Face> GetFirstBodyInterferenceFace(Body FirstBody, Body SecondBody)
        {
            List<Face> FirstFaces = new List<Face>();
            List<Face> Faces = GetSimpleInterferenceFace(FirstBody, SecondBody);
            foreach (Face ff in Faces)
            {
                // Keeps only faces belonging to FirstBody, each once.
                if (ff.GetBody() == FirstBody && !FirstFaces.Contains(ff))
                {
                    FirstFaces.Add(ff);
                }
            }
            return FirstFaces;
        }

        /// <summary>
        /// 判断是否存在实质性的干涉
        /// </summary>
        public static List<Face> GetSimpleInterferenceFace(Tag FirstBody, Tag SecondBody)
        {
            // Tags are resolved to Body objects before the face check.
            return GetSimpleInterferenceFace(ufs.GetObjectManager().GetTaggedObject(FirstBody) as Body, ufs.GetObjectManager().GetTaggedObject(SecondBody) as Body);
        }

        /// <summary>
        /// 判断是否存在实质性的干涉
        /// </summary>
        public static List<Face> GetSimpleInterferenceFace(Body FirstBody, Body SecondBody)
        {
            NXOpen.Session session = NXOpen.Session.GetSession();
            NXOpen.Part workPart = session.Parts.Work;
            List<Face> fs = new List<Face>();

            NXOpen.GeometricAnalysis.SimpleInterference simpleInterference = null;
            try
            {
                simpleInterference = workPart.AnalysisManager.CreateSimpleInterferenceObject();
                // Interfering-faces mode with all pairs collects every touching face pair, not
                // only the first.
                simpleInterference.InterferenceType = NXOpen.GeometricAnalysis.SimpleInterference.InterferenceMethod.InterferingFaces;
                // Reset runs before the settings so no state from an earlier check remains.
                simpleInterference.Reset();
                simpleInterference.FaceInterferenceType = NXOpen.GeometricAnalysis.SimpleInterference.FaceInterferenceMethod.AllPairs;
                simpleInterference.FirstBody.Value = FirstBody;
                simpleInterference.SecondBody.Value = SecondBody;

                NXOpen.GeometricAnalysis.SimpleInterference.Result result1;
                result1 = simpleInterference.PerformCheck();

                NXOpen.NXObject[] iResults;
                // Results are read before the second Reset so they are captured before the
                // analysis is cleared.
                iResults = simpleInterference.GetInterferenceResults();
                simpleInterference.Reset();
                // Cleans up the faceted data left by the analysis.
                session.CleanUpFacetedFacesAndEdges();
                foreach (var nxObj in iResults)
                {
                    // Only Face objects are kept; other result objects are skipped.
                    Face t = nxObj as Face;
                    if (t != null)
                    {
                        fs.Add(t);
                    }
                }
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("GetSimpleInterferenceFace " + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (simpleInterference != null)
                {
                    simpleInterference.Destroy();
                }
            }
            // Returns an empty list when the check failed or found nothing.
            return fs;
        }

        /// <summary>
        /// 对实体进行布尔运算
        /// </summary>
        public static void SubtractBodys(Body targetBody, Body[] toolBodies, bool copyTools)
        {
            // The success flag from TrySubtractBodys is discarded.
            TrySubtractBodys(targetBody, toolBodies, copyTools);
        }

        internal static bool TrySubtractBodys(Body targetBody, Body[] toolBodies, bool copyTools)
        {
            Part workPart = Session.GetSession().Parts.Work;
            BooleanFeature features = null;
            BooleanBuilder booleanBuilder1 = null;
            try
            {
                booleanBuilder1 = workPart.Features.CreateBooleanBuilderUsingCollector(features);
                ScCollector scCollector1 = null;
                scCollector1 = booleanBuilder1.ToolBodyCollector;
                BooleanRegionSelect boolRegion = null;
                boolRegion = booleanBuilder1.BooleanRegionSelect;
                // Boolean tolerance is fixed at 0.001, matching the trim tolerance.
                booleanBuilder1.Tolerance = 0.001;
                // When copyTools is true the tool bodies stay after the subtraction.
                booleanBuilder1.CopyTools = copyTools;
                booleanBuilder1.Operation = Feature.BooleanType.Subtract;
                bool added1;
                // The target is registered both as a target and in the region select so the
                // builder knows which body to cut.
                added1 = booleanBuilder1.Targets.Add(targetBody);
                boolRegion.AssignTargets(new TaggedObject[] { targetBody });
                ScCollector scCollector2;
                scCollector2 = workPart.ScCollectors.CreateCollector();
                BodyDumbRule bodyDumbRule1;
                // All tool bodies go into one dumb rule, so one subtract feature removes them all.
                bodyDumbRule1 = workPart.ScRuleFactory.CreateRuleBodyDumb(toolBodies, true);

                SelectionIntentRule[] rules1 = new SelectionIntentRule[1];
                rules1[0] = bodyDumbRule1;
                scCollector2.ReplaceRules(rules1, false);
                booleanBuilder1.ToolBodyCollector = scCollector2;
                NXOpen.NXObject nXObject1 = booleanBuilder1.Commit();
                // True only when Commit returned an object; exceptions give false.
                return nXObject1 != null;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (booleanBuilder1 != null)
                {
                    booleanBuilder1.Destroy();
                }
            }
        }

        /// <summary>
        /// 获取实体顶部的Tag
        /// </summary>
        public static Tag GetBodyTopFaceTag(Tag tag)
        {
            UFSession theUFSession = UFSession.GetUFSession();

            Tag topFaceTag = 0;
            // The body's WCS bounding box gives its footprint and top Z.
            DetailedBox box = new DetailedBox(tag, 0);
            double length = Math.Max(box.WcsLength, box.WcsWidth);
            // The probe centre is the box centre in X and Y at the top Z; a 40 by 20 box with top
            // Z 30 gives centre (minX+20, minY+10, 30).
            double[] WcsCenterPoint = new double[3] { box.WcsMinX + box.WcsLength / 2, box.WcsMinY + box.WcsWidth / 2, box.WcsMaxZ };

            // A probe cylinder with diameter equal to the larger footprint side and height 10
            // stands on the top of the box along the WCS Z axis.
            Tag cylinderTag = CreateCylinder(WcsCenterPoint, length, 10);
            //所有的干扰面
            List<Face> jininfaces = GetFirstBodyInterferenceFace(tag, cylinderTag);
            theUFSession.Obj.DeleteObject(cylinderTag);

            if (jininfaces.Count > 0)
            {
                //判断是否存在假面，注意：有的平面，竖切和横切的平面面积很小
                double maxArea = -1;
                Tag maxTag = 0;
                foreach (Face jf in jininfaces)
                {
                    // Non-planar faces cannot be the top face and are skipped.
                    if (jf.SolidFaceType != Face.FaceType.Planar)
                    {
                        continue;
                    }
                    //判断是否属于假面
                    if (PropertyTool.CheckPropertyExist(jf, "Carve"))
                    {
                        continue;
                    }

                    FaceData fd = new FaceData(jf.Tag);
                    // Normals with WCS Z above 0.5 point within 60 degrees of straight up; among
                    // these the largest area wins.
                    if (fd.WcsDirection[2] > 0.5)//Z轴偏移
                    {
                        if (fd.FaceArea > maxArea)
                        {
                            maxArea = fd.FaceArea;
                            maxTag = jf.Tag;
                        }
                    }
                }
                // Stays 0 when no face passes every test.
                topFaceTag = maxTag;
            }

            return topFaceTag;
        }

        /// <summary>
        /// Shared UF session used by most methods here, set once when the class is first used.
        /// </summary>
        private static UFSession ufs = UFSession.GetUFSession();
    }
}
