/*
 * Builds a temporary 3D preview of a cutting tool mounted in a holder inside the current NX work
 * part. Preview first deletes any earlier preview bodies and component, then stacks solid
 * primitives along +Z: CreateToolPreview builds the cutting part, neck and optional shank from the
 * tool's dimensions, and CreateHolderPreview stacks the holder sections from where the tool ends.
 * The resulting body tags are stripped of parameters, kept in TagList, and copied by CreatePart
 * into a newly created component file whose prototype part is recorded in PreviewPartList.
 * HidePreview removes the bodies and component, and ClearPreview also closes every recorded
 * prototype part; all of them act on the tags and component stored by the last Preview call.
 */
using GalnoZo.CAM;
using ValvaNia.Utils;
using ValvaNia.Utils.Compare;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 刀柄预览类，用于创建和显示刀具与刀柄的三维预览效果
    /// </summary>
    public class ToolHolderPreview
    {
        // 静态成员变量
        private static UFSession theUFSession;      // UF 会话实例
        /// <summary>
        /// Both sessions are fetched once by the static constructor and shared by every instance.
        /// </summary>
        private static Session theSession;           // NX 会话实例
        /// <summary>
        /// Captured once when the type is first used; the methods below look up Parts.Work again at
        /// call time instead of reading this field.
        /// </summary>
        private static Part workPart;                // 当前工作部件

        // 实例成员变量
        private int PreviewCount;                    // 预览计数器
        /// <summary>
        /// Set by Preview to the component made by CreatePart, and reset to null whenever it is
        /// removed from the work assembly; also null when CreatePart failed.
        /// </summary>
        private Component previewPart;               // 预览部件组件
        /// <summary>
        /// Grows by one prototype part per successful Preview and is emptied only by ClearPreview,
        /// after those parts are closed.
        /// </summary>
        private List<Part> PreviewPartList;           // 预览部件列表（用于释放）
        /// <summary>
        /// Holds the tool and holder body tags of the latest Preview so that RemovePreview can
        /// delete them before the next one is built.
        /// </summary>
        private List<Tag> TagList;                   // 预览体对象标签列表

        /// <summary>
        /// 移除当前预览组件
        /// </summary>
        private void RemovePreviewComponent()
        {
            // Errors from removing the component are shown in an NX message box and not rethrown,
            // so callers carry on.
            try
            {
                if (previewPart != null)
                {
                    // Uses the work part found at call time, not the cached static field.
                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(previewPart);
                    previewPart = null;
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Remove Component", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 清除所有预览对象和关联数据
        /// </summary>
        public void ClearPreview()
        {
            // Deletes the loose preview bodies first, then detaches the component, and only then
            // closes the prototype parts the component referred to.
            RemovePreview();
            RemovePreviewComponent();
            try
            {
                foreach(var obj in PreviewPartList)
                {
                    // Closes each prototype with its whole tree and the CloseModified option, so
                    // unsaved changes in these preview files do not stop the close.
                    obj.Close(BasePart.CloseWholeTree.True,BasePart.CloseModified.CloseModified , null);

                }
                // Reached only when every close succeeded; if one throws, the message box is shown
                // and the list keeps all of its entries.
                PreviewPartList.Clear();


            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Clear Preview", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ToolHolderPreview()
        {
            // Both lists start empty, so RemovePreview and ClearPreview can run before any Preview
            // call.
            PreviewCount = 0;
            PreviewPartList = new List<Part>();
            TagList = new List<Tag>();
        }

        /// <summary>
        /// 静态构造函数，初始化UF会话和Session实例
        /// </summary>
        static ToolHolderPreview()
        {
            // Runs once before the type is first used; every instance then shares these session
            // objects.
            theUFSession = UFSession.GetUFSession();
            theSession = Session.GetSession();
            workPart = theSession.Parts.Work;
        }

        /// <summary>
        /// 生成刀具与刀柄的三维预览
        /// </summary>
        /// <param name="holder">刀柄对象</param>
        /// <param name="tool">刀具对象</param>
        public void Preview(Holder holder, Tool tool)
        {
            // A null tool falls back to the 10 mm end mill from CreateDefaultTool, so
            // CreateToolPreview never gets null; a null holder is allowed and just adds no bodies.
            if (tool == null)
            {
                tool = CreateDefaultTool();
            }
            // Earlier bodies and component are removed before new geometry is built, so only one
            // preview exists at a time.
            RemovePreview();
            RemovePreviewComponent();

            // Tool bodies come first in the list, then holder sections, which CreateHolderPreview
            // places above the tool length.
            List<Tag> finalItemTags = new List<Tag>();
            finalItemTags.AddRange(CreateToolPreview(tool));
            finalItemTags.AddRange(CreateHolderPreview(holder, tool));
            // Removes the modeling parameters from all new bodies, leaving plain solids before
            // they are copied into a component.
            theUFSession.Modl.DeleteObjectParms(finalItemTags.ToArray());

            // A copy of the tags is kept so that the next Preview, HidePreview or ClearPreview can
            // delete these same bodies from the work part.
            TagList = new List<Tag>(finalItemTags);
            previewPart = CreatePart(finalItemTags);
            if (previewPart != null)
            {
                // The component's prototype is the new Preview<n>.prt file; recording it lets
                // ClearPreview close it later.
                Part preview = previewPart.Prototype as Part;
                PreviewPartList.Add(preview);
            }
        }

        /// <summary>
        /// 根据刀柄数据创建体对象
        /// </summary>
        /// <param name="holder">刀柄数据</param>
        /// <param name="tool">刀具数据（主要用于获取长度偏移等）</param>
        /// <returns>体对象的标签列表</returns>
        private List<Tag> CreateHolderPreview(Holder holder, Tool tool)
        {
            // A missing holder or section list gives an empty list, and the preview then has tool
            // bodies only.
            List<Tag> finalItemTags = new List<Tag>();
            if (holder == null || holder.HolderSections == null)
                return finalItemTags;

            // The holder starts where the tool ends: its Length, plus ShankLength when a shank is
            // defined, minus Offset. Example: Length 75, no shank and Offset 0 put the first
            // section at z = 75.
            double distance = tool != null ? tool.Length : 0;
            if (tool != null && tool.DefineShank)
            {
                distance += tool.ShankLength;
            }
            distance -= tool.Offset;

            // Sections are stacked in list order, each starting at the current distance and moving
            // it up by its own Length; after a 120 long first section the second starts 120
            // higher.
            foreach (HolderSection section in holder.HolderSections)
            {
                double[] center = new double[3] { 0, 0, distance };
                double radius = section.LowerDiameter / 2;
                Tag body_tag = 0;
                // Unequal end diameters give a cone built from LowerDiameter to UpperDiameter, and
                // equal ones a cylinder.
                if (section.UpperDiameter != section.LowerDiameter)
                {
                    body_tag = BodyTools.CreateCone(center, section.LowerDiameter, section.UpperDiameter, section.Length);
                }
                else
                {
                    body_tag = BodyTools.CreateCylinder(center, section.LowerDiameter, section.Length);
                }

                // A positive CornerRadius rounds the edges of the section's planar face whose WCS
                // normal points down (Z component -1).
                if (section.CornerRadius > 0)
                {
                    // 找到法向朝下的平面并创建圆角
                    Body body = theUFSession.GetObjectManager().GetTaggedObject(body_tag) as Body;
                    // If the tag does not give a Body, the section is not added to the result and
                    // distance is not advanced, so the next section starts at the same height.
                    if (body == null) continue;
                    Face[] faces = body.GetFaces();
                    Face topFace = null;
                    foreach (Face face in faces)
                    {
                        if (face.SolidFaceType != Face.FaceType.Planar)
                            continue;
                        FaceData fData = new FaceData(face.Tag);
                        // Rounding to five decimals absorbs small numeric noise in the normal, so
                        // the exact comparison with -1 still matches.
                        if (Math.Round(fData.WcsDirection[2], 5) == -1)
                        {
                            topFace = face;
                            break;
                        }
                    }
                    // Every edge of that face is blended with the section's CornerRadius.
                    Tag[] bodyEdgeTags; theUFSession.Modl.AskFaceEdges(topFace.Tag, out bodyEdgeTags);
                    // StepID gives each section's blend feature its own name, e.g. CornerRound_3.
                    string blendName = string.Format("CornerRound_{0}", section.StepID);
                    BodyTools.CreateBlends(bodyEdgeTags, blendName, section.CornerRadius);
                }

                finalItemTags.Add(body_tag);
                // 设置显示颜色和透明度
                theUFSession.Obj.SetTranslucency(body_tag, 20);
                theUFSession.Obj.SetColor(body_tag, 119);

                distance += section.Length;
            }
            return finalItemTags;
        }

        /// <summary>
        /// 根据刀具数据创建刀具体对象（根据刀具类型调用不同方法）
        /// </summary>
        /// <param name="tool">刀具数据</param>
        /// <returns>体对象的标签列表</returns>
        private List<Tag> CreateToolPreview(Tool tool)
        {
            // Builds the tool upward along +Z: the cutting part from z = 0, then (except for ball
            // nose) a neck, then an optional shank; tool_z tracks the height reached and latsDiam
            // the diameter at the top of the last segment, where the next one starts.
            double[] center = new double[3];
            double fluteRadius = tool.Diameter / 2;
            // The neck takes everything above the flutes; for the default tool 75 - 50 = 25.
            double shankLength = tool.Length - tool.FluteLength;
            double latsDiam = 0;
            // tipLength holds TipAngle in radians, and tipRadius is half the diameter times its
            // tangent, used below as the height of the tip cone. Example: diameter 10 and TipAngle
            // 30 give 5 × 0.577 = 2.887.
            double tipLength = tool.TipAngle * Math.PI / 180;
            double tipRadius = tool.Diameter / 2 * Math.Tan(tipLength);
            List<Tag> tagList = new List<Tag>();
            double tool_z = 0;
            Tag flute_tag = 0;
            Tag tip_tag = 0;
            Tag unite_taper_tag = 0;
            Tag final_tag = 0;

            // Mill has its own if, and the remaining types form the else-if chain below, so at
            // most one branch builds the cutting part.
            if (tool.ToolType == ToolTypeEnum.Mill)
            {
                // 铣刀尖角
                if (tool.TipAngle > 0)
                {
                    double tipDiam = 0;
                    double[] tipDirection = new double[3] { 0, 0, -1 };
                    double[] tipCenter = new double[3] { 0, 0, tipRadius };

                    // 创建底部圆锥刀尖
                    tip_tag = BodyTools.CreateCone(tipCenter, tool.Diameter, tipDiam, tipRadius, tipDirection);
                    tagList.Add(tip_tag);

                    tool_z = tipRadius;
                    // The rest of the flute length sits above the tip: 50 - 2.887 = 47.113 for the
                    // example above.
                    double other_cutting = tool.FluteLength - tipRadius;

                    // 创建主切削锥体/圆柱体
                    if (tool.TaperAngle != 0)
                    {
                        double taper_rad = tool.TaperAngle * Math.PI / 180;
                        // The radius grows by tan(TaperAngle) per unit of length and is clamped at
                        // zero for a steep negative taper. Example: radius 5, length 47.113 and
                        // taper -2° give 5 - 1.645 = 3.355, so latsDiam = 6.71.
                        double offset_y = fluteRadius + other_cutting * Math.Tan(taper_rad);
                        offset_y = Math.Max(offset_y, 0);
                        latsDiam = offset_y * 2;
                        double[] direction = new double[3] { 0, 0, 1 };
                        double[] fluteCenter = new double[3] { 0, 0, tool_z };
                        flute_tag = BodyTools.CreateCone(fluteCenter, tool.Diameter, latsDiam,
                            other_cutting, direction);
                    }
                    else
                    {
                        latsDiam = tool.Diameter;
                        double[] fluteCenter = new double[3] { 0, 0, tool_z };
                        flute_tag = BodyTools.CreateCylinder(fluteCenter, tool.Diameter, other_cutting);
                    }
                    tagList.Add(flute_tag);
                    tool_z += other_cutting;
                }
                else
                {
                    (Tag tag, double dia) resultTag = GenerateCutterImplicit(tool, tool_z, fluteRadius);
                    flute_tag = resultTag.tag;
                    latsDiam = resultTag.dia;
                    tagList.Add(flute_tag);
                    tool_z += tool.FluteLength;
                }

                // 如果既有底部锥体又有主体，则合并
                if (tip_tag != 0 && flute_tag != 0)
                {
                    // Unites the tip into the flute body; flute_tag then names the merged solid,
                    // so the tip tag is dropped from the list.
                    theUFSession.Modl.UniteBodies(flute_tag, tip_tag);
                    tagList.Remove(tip_tag);
                }

                // A flute_tag that does not resolve to a Body empties the list and ends the
                // method, so no neck, shank or colors are applied.
                Body toolBody = theUFSession.GetObjectManager().GetTaggedObject(flute_tag) as Body;
                if (toolBody == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                // GetPlaneFaces finds the cylindrical and conical faces, and GetSideFaces orders
                // the edges of one of them; edgeFace, the second entry, is the edge rounded by
                // LowerRadius.
                FaceTags mill_face_tags = GetPlaneFaces(toolBody);

                MillFaceTags mill_all_face_tags = GetSideFaces(mill_face_tags.topFaceTag, mill_face_tags.commonFaceTag);
                if (tool.LowerRadius > 0 && mill_all_face_tags.edgeFace != null)
                {
                    string mill_radius = "MillLowerRound";
                    BodyTools.CreateBlends(mill_all_face_tags.edgeFace, mill_radius, tool.LowerRadius);
                }
            }

            // 其它刀具类型的切削部分创建逻辑
            if (tool.ToolType == ToolTypeEnum.DrillStandard)
            {
                (Tag tag, double dia) resultTag = GenerateCutterImplicit(tool, tool_z, fluteRadius);
                flute_tag = resultTag.tag;
                latsDiam = resultTag.dia;
                tagList.Add(flute_tag);
                tool_z += tool.FluteLength;
                Body toolBody = theUFSession.GetObjectManager().GetTaggedObject(flute_tag) as Body;
                if (toolBody == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                FaceTags mill_face_tags = GetPlaneFaces(toolBody);

                MillFaceTags mill_all_face_tags = GetSideFaces(mill_face_tags.topFaceTag, mill_face_tags.commonFaceTag);

                // 钻头倒角处理
                if (tool.ChamferAngle > 0 && tool.ChamferLength > 0 && mill_all_face_tags.edgeFace != null)
                {
                    string mill_chamfer = "Chamfer";
                    // The chamfer is cut on the chosen edge before any radius is applied.
                    BodyTools.CreateChamfer(mill_all_face_tags.edgeFace, mill_chamfer, tool.ChamferLength, tool.ChamferAngle);
                    // The chamfer changes the body's faces and edges, so they are looked up again
                    // before the LowerRadius blend picks its edge.
                    mill_face_tags = GetPlaneFaces(toolBody);
                    mill_all_face_tags = GetSideFaces(mill_face_tags.topFaceTag, mill_face_tags.commonFaceTag);
                }

                if (tool.LowerRadius > 0 && mill_all_face_tags.edgeFace != null)
                {
                    string mill_radius = "MillLowerRound";
                    BodyTools.CreateBlends(mill_all_face_tags.edgeFace, mill_radius, tool.LowerRadius);
                }
            }
            else if (tool.ToolType == ToolTypeEnum.RoundTap)
            {
                (Tag tag, double dia) resultTag = GenerateCutterImplicit(tool, tool_z, fluteRadius);
                flute_tag = resultTag.tag;
                latsDiam = resultTag.dia;
                tagList.Add(flute_tag);
                tool_z += tool.FluteLength;
                Body toolBody = theUFSession.GetObjectManager().GetTaggedObject(flute_tag) as Body;
                if (toolBody == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                FaceTags mill_face_tags = GetPlaneFaces(toolBody);
                MillFaceTags mill_all_face_tags = GetSideFaces(mill_face_tags.topFaceTag, mill_face_tags.commonFaceTag);

                // 挤牙处理
                string Round = "Round";
                // Blends the chosen edge with a radius equal to half the diameter.
                BodyTools.CreateBlends(mill_all_face_tags.edgeFace, Round, fluteRadius);
            }
            else if (tool.ToolType == ToolTypeEnum.BallNoseMill)
            {
                // ballCenter is Diameter - FluteLength, so the cylinder length fluteRadius +
                // shankLength - ballCenter works out to Length - fluteRadius. Example: Diameter
                // 10, Length 75, FluteLength 50 give ballCenter -40 and a cylinder 5 + 25 + 40 =
                // 70 long, ending at z = 75.
                double ballCenter = tool.Diameter - tool.FluteLength;
                double[] topCenter = new double[] { center[0], center[1], center[2] + fluteRadius };

                // The sphere of the full diameter is centered at z = fluteRadius, so its lowest
                // point is at the origin.
                tip_tag = BodyTools.CreateSphere(topCenter, tool.Diameter);
                tagList.Add(tip_tag);
                tool_z = fluteRadius;

                // A NeckDiameter of 0 means the neck takes the cutter diameter.
                double neckDiam = tool.NeckDiameter != 0 ? tool.NeckDiameter : tool.Diameter;
                flute_tag = BodyTools.CreateCylinder(topCenter, neckDiam, fluteRadius + shankLength - ballCenter);
                tagList.Add(flute_tag);
                tool_z += fluteRadius + shankLength - ballCenter;
                latsDiam = neckDiam;

                if (tip_tag != 0 && flute_tag != 0)
                {
                    theUFSession.Modl.UniteBodies(flute_tag, tip_tag);
                    tagList.Remove(tip_tag);
                }

                Body ballBody = theUFSession.GetObjectManager().GetTaggedObject(flute_tag) as Body;
                if (ballBody == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                FaceTags ballFaceTags = GetPlaneFaces(ballBody);

                // 设置球头部分为特定颜色
                theUFSession.Obj.SetColor(ballFaceTags.topFaceTag.Tag, 87);
                theUFSession.Obj.SetColor(ballFaceTags.dirFaceTag.Tag, 87);
                theUFSession.Obj.SetTranslucency(flute_tag, 30);
            }
            else if (tool.ToolType == ToolTypeEnum.ReamerStandard)
            {
                (Tag tag, double dia) resultTag = GenerateCutterImplicit(tool, tool_z, fluteRadius);
                flute_tag = resultTag.tag;
                latsDiam = resultTag.dia;
                tagList.Add(flute_tag);
                tool_z += tool.FluteLength;
                Body toolBody = theUFSession.GetObjectManager().GetTaggedObject(flute_tag) as Body;
                if (toolBody == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                FaceTags mill_face_tags = GetPlaneFaces(toolBody);
                MillFaceTags mill_all_face_tags = GetSideFaces(mill_face_tags.topFaceTag, mill_face_tags.commonFaceTag);

                if (tool.LowerRadius > 0 && mill_all_face_tags.edgeFace != null)
                {
                    string mill_radius = "LowRound";
                    BodyTools.CreateBlends(mill_all_face_tags.edgeFace, mill_radius, tool.LowerRadius);
                }

                if (tool.UpRadius > 0 && mill_all_face_tags.edgeFace != null)
                {
                    string mill_radius = "UpRound";
                    // UpRadius is applied to commonFaceTag, the first edge after sorting, while
                    // LowerRadius uses edgeFace.
                    BodyTools.CreateBlends(mill_all_face_tags.commonFaceTag, mill_radius, tool.UpRadius);
                }
            }
            else if (tool.ToolType == ToolTypeEnum.SpotDrill)
            {
                double tipDiam = 0;
                double[] tipDirection = new double[3] { 0, 0, -1 };
                double[] tipCenter = new double[3] { 0, 0, tool.PointLength };

                // A spot drill's cutting part is only the point cone, PointLength high with its
                // apex at the origin; it is neither united nor searched for faces.
                flute_tag = BodyTools.CreateCone(tipCenter, tool.Diameter, tipDiam, tool.PointLength, tipDirection);
                tagList.Add(flute_tag);
                tool_z = tool.PointLength;
            }
            else if (tool.ToolType == ToolTypeEnum.Drill)
            {
                double tipDiam = 0;
                double[] tipDirection = new double[3] { 0, 0, -1 };
                double[] tipCenter = new double[3] { 0, 0, tool.PointLength };

                tip_tag = BodyTools.CreateCone(tipCenter, tool.Diameter, tipDiam, tool.PointLength, tipDirection);
                tagList.Add(tip_tag);
                tool_z = tool.PointLength;

                // The cylinder covers FluteLength - PointLength above the point, so the cutting
                // part ends at FluteLength.
                double other_cutting = tool.FluteLength - tool.PointLength;
                double[] fluteCenter = new double[3] { 0, 0, tool_z };
                flute_tag = BodyTools.CreateCylinder(fluteCenter, tool.Diameter, other_cutting);
                tagList.Add(flute_tag);
                tool_z += other_cutting;

                if (tip_tag != 0 && flute_tag != 0)
                {
                    theUFSession.Modl.UniteBodies(flute_tag, tip_tag);
                    tagList.Remove(tip_tag);
                }

                Body toolBody = theUFSession.GetObjectManager().GetTaggedObject(flute_tag) as Body;
                if (toolBody == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                FaceTags mill_face_tags = GetPlaneFaces(toolBody);
                MillFaceTags mill_all_face_tags = GetSideFaces(mill_face_tags.topFaceTag, mill_face_tags.commonFaceTag);

                if (tool.CornerRadius > 0 && mill_all_face_tags.edgeFace != null)
                {
                    string mill_radius = "CornerRound";
                    BodyTools.CreateBlends(mill_all_face_tags.edgeFace, mill_radius, tool.CornerRadius);
                }
            }
            else if (tool.ToolType == ToolTypeEnum.TaperMill)
            {
                // This array is the start point of the flute at z = tool_z, which is 0 here.
                double[] direction = new double[3] { 0, 0, tool_z };
                if (tool.TaperAngle > 0 && tool.TaperDiameterDistance > 0)
                {
                    // TaperAngle × π / 90 is twice the angle in radians, so halfCutTaperAngle
                    // equals TaperAngle in radians. Example: Diameter 10, 5°,
                    // TaperDiameterDistance 10, FluteLength 30 give topDia 10 - 1.75 = 8.25 and
                    // bottomDia 8.25 + 5.25 = 13.5.
                    double cutTaperAngle = (tool.TaperAngle * Math.PI / 90);
                    double halfCutTaperAngle = cutTaperAngle / 2;
                    double topDia = tool.Diameter - 2 * tool.TaperDiameterDistance * Math.Tan(halfCutTaperAngle);
                    double bottomDia = topDia + 2 * tool.FluteLength * Math.Tan(halfCutTaperAngle);

                    flute_tag = BodyTools.CreateCone(direction, topDia, bottomDia, tool.FluteLength);
                    latsDiam = bottomDia;
                    tagList.Add(flute_tag);
                    tool_z += tool.FluteLength;
                }
                else
                {
                    flute_tag = BodyTools.CreateCylinder(direction, tool.Diameter, tool.FluteLength);
                    latsDiam = tool.Diameter;
                    tagList.Add(flute_tag);
                    tool_z += tool.FluteLength;
                }

                Body toolBody = theUFSession.GetObjectManager().GetTaggedObject(flute_tag) as Body;
                if (toolBody == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                FaceTags mill_face_tags = GetPlaneFaces(toolBody);
                MillFaceTags mill_all_face_tags = GetSideFaces(mill_face_tags.topFaceTag, mill_face_tags.commonFaceTag);

                if (tool.TipLength > 0 && tool.Diameter > 0)
                {
                    string brind = "coneAngle";
                    // The chamfer angle is the full included angle of a point TipLength long:
                    // radius 5 over TipLength 5 gives a 45° half angle, so 90° is passed.
                    double tipHalfAngleRad = Math.Atan(fluteRadius / tool.TipLength);
                    double tipAngle = tipHalfAngleRad * 2 * (180 / Math.PI);

                    BodyTools.CreateChamfer(mill_all_face_tags.edgeFace, brind, tool.TipLength, tipAngle);
                }
            }

            // 设置切削部分的显示颜色和透明度
            theUFSession.Obj.SetTranslucency(flute_tag, 30);
            // Applies to whichever flute_tag the chosen branch left, replacing the translucency
            // set on the ball nose body earlier.
            theUFSession.Obj.SetColor(flute_tag, 5);

            // 创建刀颈段（球头刀除外）
            if (tool.ToolType != ToolTypeEnum.BallNoseMill)
            {
                // The neck starts where the cutting part ended.
                double[] direction = new double[3] { 0, 0, tool_z };

                // Without NeckDiameter, a nonzero TaperAngle continues the flute taper from
                // latsDiam over shankLength, a spot drill gets a cylinder up to Length, and the
                // rest get a Diameter cylinder; a nonzero NeckDiameter always gives a cylinder of
                // that size. Example default tool: flute 0 to 50, neck 50 to 75 at 10 mm.
                if (tool.NeckDiameter == 0)
                {
                    if (tool.TaperAngle != 0)
                    {
                        double lastDiameter = latsDiam;
                        double radTaper = tool.TaperAngle * Math.PI / 180;
                        double radius = lastDiameter / 2;
                        double offsetY = radius + shankLength * Math.Tan(radTaper);
                        offsetY = Math.Max(offsetY, 0);
                        double diam = offsetY * 2;
                        Tag another_cutting = BodyTools.CreateCone(direction, lastDiameter, diam, shankLength);
                        theUFSession.Obj.SetTranslucency(another_cutting, 30);
                        theUFSession.Obj.SetColor(another_cutting, 87);
                        tagList.Add(another_cutting);
                        tool_z += shankLength;
                        latsDiam = diam;
                    }
                    else if (tool.ToolType == ToolTypeEnum.SpotDrill)
                    {
                        // A spot drill's cutting part ends at PointLength rather than FluteLength,
                        // so its neck is Length - PointLength long.
                        double spotDrillShank = tool.Length - tool.PointLength;
                        double[] spotDrillDirection = new double[3] { 0, 0, tool_z };
                        Tag another_cutting = BodyTools.CreateCylinder(spotDrillDirection, tool.Diameter, spotDrillShank);
                        tagList.Add(another_cutting);
                        theUFSession.Obj.SetTranslucency(another_cutting, 30);
                        theUFSession.Obj.SetColor(another_cutting, 87);
                        tool_z += spotDrillShank;
                        latsDiam = tool.Diameter;
                    }
                    else
                    {
                        Tag another_cutting = BodyTools.CreateCylinder(direction, tool.Diameter, shankLength);
                        theUFSession.Obj.SetTranslucency(another_cutting, 30);
                        theUFSession.Obj.SetColor(another_cutting, 87);
                        tagList.Add(another_cutting);
                        tool_z += shankLength;
                        latsDiam = tool.Diameter;
                    }
                }
                else
                {
                    Tag another_cutting = BodyTools.CreateCylinder(direction, tool.NeckDiameter, shankLength);
                    theUFSession.Obj.SetTranslucency(another_cutting, 30);
                    theUFSession.Obj.SetColor(another_cutting, 87);
                    tagList.Add(another_cutting);
                    tool_z += shankLength;
                    latsDiam = tool.NeckDiameter;
                }
            }

            // 创建刀杆部分（当 DefineShank = true 时）
            if (tool.DefineShank)
            {
                // taperShank is the straight part of the shank. When it is zero the shank is one
                // piece; otherwise an optional cone over ShankTaperLength runs from latsDiam to
                // ShankDiameter and a cylinder covers the rest. Example: ShankLength 40,
                // ShankTaperLength 5, latsDiam 8, ShankDiameter 10 give a cone 8 to 10 over 5 and
                // a cylinder 10 over 35.
                double taperShank = tool.ShankLength - tool.ShankTaperLength;
                double[] direction = new double[3] { 0, 0, tool_z };

                if (taperShank == 0)
                {
                    double d2 = latsDiam;
                    // A cone is used only when the shank diameter differs from the diameter
                    // reached below, so the shank meets the neck without a step.
                    if (tool.ShankDiameter != d2)
                    {
                        final_tag = BodyTools.CreateCone(direction, latsDiam, tool.ShankDiameter, tool.ShankLength);
                    }
                    else
                    {
                        final_tag = BodyTools.CreateCylinder(direction, tool.ShankDiameter, tool.ShankLength);
                    }
                    tagList.Add(final_tag);
                }
                else
                {
                    if (tool.ShankTaperLength != 0)
                    {
                        unite_taper_tag = BodyTools.CreateCone(direction, latsDiam, tool.ShankDiameter, tool.ShankTaperLength);
                        tagList.Add(unite_taper_tag);
                        theUFSession.Obj.SetTranslucency(unite_taper_tag, 30);
                        theUFSession.Obj.SetColor(unite_taper_tag, 35);
                        tool_z += tool.ShankTaperLength;
                    }
                    double[] direction1 = new double[3] { 0, 0, tool_z };
                    final_tag = BodyTools.CreateCylinder(direction1, tool.ShankDiameter, taperShank);
                    tagList.Add(final_tag);
                }
                // final_tag is set on both paths, so the single-piece shank or the straight
                // cylinder gets color 35, like the taper cone above.
                theUFSession.Obj.SetTranslucency(final_tag, 30);
                theUFSession.Obj.SetColor(final_tag, 35);
            }
            // tool_z is not advanced for the shank; CreateHolderPreview computes the holder height
            // on its own from Length and ShankLength.
            return tagList;
        }

        /// <summary>
        /// 根据 Body 对象查找圆柱面、圆锥面以及法向朝上、朝下的平面
        /// </summary>
        private FaceTags GetPlaneFaces(Body body)
        {
            // When several faces share a type, the last one visited wins; a missing body or face
            // type leaves the field null.
            FaceTags faceTags;
            faceTags = new FaceTags();
            if (body == null) return faceTags;
            Face[] faces = body.GetFaces();
            foreach (Face face in faces)
            {
                if (face.SolidFaceType == Face.FaceType.Cylindrical)
                {
                    faceTags.topFaceTag = face;
                }
                else if (face.SolidFaceType == Face.FaceType.Conical)
                {
                    faceTags.commonFaceTag = face;
                }
                else if (face.SolidFaceType == Face.FaceType.Planar)
                {
                    FaceData faceData = new FaceData(face.Tag);
                    // Planar faces are sorted by the Z of their WCS normal rounded to five
                    // decimals: +1 goes to dirFaceTag, -1 to bottomFaceTag, anything else is
                    // ignored.
                    if (Math.Round(faceData.WcsDirection[2], 5) == 1)
                    {
                        faceTags.dirFaceTag = face;
                    }
                    else if (Math.Round(faceData.WcsDirection[2], 5) == -1)
                    {
                        faceTags.bottomFaceTag = face;
                    }
                }
            }
            return faceTags;
        }

        /// <summary>
        /// 获取圆柱面或圆锥面的边，并按排序结果取出首条边和第二条边
        /// </summary>
        private MillFaceTags GetSideFaces(Face topFaceTag, Face commonFaceTag)
        {
            // Both fields stay null unless an edge is found; callers test edgeFace before most
            // blends.
            MillFaceTags millFaceTags;
            millFaceTags = default(MillFaceTags);
            List<DetailedBox> detailedBoxes = new List<DetailedBox>();
            // The cylindrical face takes priority; the conical face is used only when there is no
            // cylinder.
            if (topFaceTag != null)
            {
                theUFSession.Modl.AskFaceEdges(topFaceTag.Tag, out Tag[] faceTagArray);
                foreach (Tag tag in faceTagArray)
                {
                    // Each edge tag is wrapped in a DetailedBox with a default second tag so the
                    // comparer can order them.
                    detailedBoxes.Add(new DetailedBox(tag, default(Tag)));
                }
            }
            else if (commonFaceTag != null)
            {
                theUFSession.Modl.AskFaceEdges(commonFaceTag.Tag, out Tag[] faceTagArray1);
                foreach (Tag tag1 in faceTagArray1)
                {
                    detailedBoxes.Add(new DetailedBox(tag1, default(Tag)));
                }
            }

            if (detailedBoxes.Count > 0)
            {
                // Edges are ordered by the comparer's BY_AREA key, largest first; index 0 goes to
                // commonFaceTag and index 1 to edgeFace.
                detailedBoxes.Sort(new DetailedBoxComparer(GalnoZo.ComparerTypeEnum.BY_AREA,
                    GalnoZo.SortTypeEnum.BY_DESCENDING));
                Tag[] tagArray2 = new Tag[] { detailedBoxes[0].Tag };
                millFaceTags.commonFaceTag = tagArray2;

                // With a single edge both fields hold that same edge, so a blend on edgeFace still
                // has a target.
                Tag[] tagArray3 = detailedBoxes.Count >= 2
                    ? new Tag[] { detailedBoxes[1].Tag }
                    : new Tag[] { detailedBoxes[0].Tag };
                millFaceTags.edgeFace = tagArray3;
            }

            return millFaceTags;
        }

        /// <summary>
        /// 根据刀具参数生成切削部分的圆锥或圆柱体
        /// </summary>
        private (Tag tag, double dia) GenerateCutterImplicit(Tool tool, double tool_z, double fluteRadius)
        {
            (Tag tag, double dia) previewCutter;
            // The default tuple is tag 0 and dia 0, returned unchanged when Diameter or
            // FluteLength is not positive.
            previewCutter = default(ValueTuple<Tag, double>);

            if (tool.Diameter > 0 && tool.FluteLength > 0)
            {
                // 存在锥角时创建圆锥
                if (tool.TaperAngle != 0)
                {
                    double radTaper = tool.TaperAngle * Math.PI / 180;
                    // Example: radius 5, FluteLength 20 and taper 5° give 5 + 20 × 0.0875 = 6.75,
                    // a cone from 10 to 13.5 mm.
                    double offsetY = fluteRadius + tool.FluteLength * Math.Tan(radTaper);
                    offsetY = Math.Max(offsetY, 0);
                    previewCutter.dia = offsetY * 2;

                    double[] direction = new double[3] { 0, 0, 1 };
                    double[] center = new double[3] { 0, 0, tool_z };
                    previewCutter.tag = BodyTools.CreateCone(center, tool.Diameter, previewCutter.dia, tool.FluteLength, direction);
                }
                else
                {
                    // Without taper the top diameter equals the cutting diameter, which callers
                    // keep as latsDiam.
                    previewCutter.dia = tool.Diameter;
                    double[] center = new double[3] { 0, 0, tool_z };
                    previewCutter.tag = BodyTools.CreateCylinder(center, tool.Diameter, tool.FluteLength);
                }
            }
            return previewCutter;
        }

        /// <summary>
        /// 删除预览对象并移除预览组件
        /// </summary>
        public void HidePreview()
        {
            // Deletes the bodies and removes the component but keeps PreviewPartList, so the
            // prototype files stay open until ClearPreview.
            try
            {
                RemovePreview();
                if (previewPart != null)
                {
                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(previewPart);
                    previewPart = null;
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Hide Preview", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 显示之前隐藏的预览组件
        /// </summary>
        public void ShowPreview()
        {
            try
            {
                if (previewPart != null)
                {
                    // Blank status 0 makes the component visible again; nothing happens when no
                    // component is held.
                    theUFSession.Obj.SetBlankStatus(previewPart.Tag, 0);
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Hide Preview", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 删除此前生成的供预览显示的对象（避免重复显示）
        /// </summary>
        private void RemovePreview()
        {
            // Zero tags and tags that NXObjectManager does not return as an NXObject are skipped,
            // so bodies already gone do not stop the loop.
            foreach (Tag tag in TagList)
            {
                if (tag != 0)
                {
                    TaggedObject obj = NXObjectManager.Get(tag);
                    NXObject nXObject = (obj as NXObject);
                    if (nXObject != null)
                    {
                        theUFSession.Obj.DeleteObject(tag);
                    }
                }
            }
            // The list is emptied even when tags were skipped, so stale tags are never tried
            // twice.
            TagList.Clear();
        }


        /// <summary>
        /// 创建预览组件：根据对象标签列表生成一个新的 Part 组件并加入到当前装配
        /// </summary>
        private Component CreatePart(List<Tag> tagList)
        {
            // The builder is declared outside try so that finally can destroy it even when Commit
            // throws.
            CreateNewComponentBuilder component_builder = null;
            try
            {
                // 移除现有预览组件
                RemovePreviewComponent();

                // 构建子装配或部件用于生成预览文件
                Part root_part = NXOpen.Session.GetSession().Parts.Work;
                // PreviewCount numbers the files of one instance: Preview0.prt, Preview1.prt and
                // so on.
                string preview_part_name = "Preview" + PreviewCount + ".prt";
                NXOpen.FileNew file_new1 = NXOpen.Session.GetSession().Parts.FileNew();
                // A blank template in millimetres, created without becoming the displayed part.
                file_new1.UseBlankTemplate = true;
                file_new1.ApplicationName = "GatewayTemplate";
                file_new1.Units = NXOpen.Part.Units.Millimeters;
                file_new1.RelationType = "";
                file_new1.UsesMasterModel = "No";
                file_new1.TemplateType = NXOpen.FileNewTemplateType.Item;
                file_new1.TemplatePresentationName = "";
                file_new1.ItemType = "";
                file_new1.Specialization = "";
                file_new1.SetCanCreateAltrep(false);
                file_new1.NewFileName = preview_part_name;
                file_new1.MasterFileName = "";
                file_new1.MakeDisplayedPart = false;
                file_new1.DisplayPartOption = NXOpen.DisplayPartOption.AllowAdditional;
                component_builder = root_part.AssemblyManager.CreateNewComponentBuilder();
                component_builder.NewComponentName = "_MODEL2";
                component_builder.ReferenceSet = NXOpen.Assemblies.CreateNewComponentBuilder.ComponentReferenceSetType.EntirePartOnly;
                component_builder.ReferenceSetName = "PART";

                // Each tag is looked up as a Body and added to the objects copied into the new
                // component.
                foreach (Tag tag in tagList)
                {
                    Body b = NXObjectManager.Get(tag) as Body;
                    component_builder.ObjectForNewComponent.Add(b);
                }

                // The component is placed at the WCS origin on the work layer.
                component_builder.ComponentOrigin = NXOpen.Assemblies.CreateNewComponentBuilder.ComponentOriginType.Wcs;
                component_builder.LayerOption = NXOpen.Assemblies.CreateNewComponentBuilder.ComponentLayerOptionType.Work;
                // 保持原始对象删除为 false 以便保留
                component_builder.OriginalObjectsDeleted = false;
                // Since the originals are kept, the bodies stay in the work part under the tags in
                // TagList, which RemovePreview deletes later.
                component_builder.NewFile = file_new1;
                component_builder.LayerNumber = 1;
                // Commit creates the file and the component; the count advances only after it
                // succeeds, so a failed attempt reuses the same name.
                NXObject new_component = component_builder.Commit();

                Component created_comp = new_component as Component;

                PreviewCount++;
                return created_comp;
            }
            catch (Exception ex)
            {
                // On failure the error is shown and null is returned, which Preview treats as
                // having no component.
                UI.GetUI().NXMessageBox.Show("Preview", NXMessageBox.DialogType.Error, ex.ToString());
                return null;
            }
            finally
            {
                component_builder?.Destroy();

            }
        }

        /// <summary>
        /// 创建默认刀具数据供预览使用（当未提供刀具时）
        /// </summary>
        private Tool CreateDefaultTool()
        {
            // Only these properties are set here; the rest keep whatever values Tool gives them by
            // default.
            Tool tool = new Tool()
            {
                ToolName = "D10",
                ToolType = ToolTypeEnum.Mill,
                ToolNumber = 1,
                Diameter = 10,
                Length = 75,
                FluteLength = 50,
                Flutes = 2,
            };
            return tool;
        }

        /// <summary>
        /// 生成默认的刀柄数据
        /// </summary>
        private Holder GenerateHolder()
        {
            Holder holder = new Holder()
            {
                HolderName = "BT40-30-L120",
                HolderSections = new List<HolderSection>()
            };
            // Each tuple follows the order given in the inline comment and becomes one section;
            // StepID numbers them from 1, and the holder blend names use it.
            List<Tuple<double, double, double, double, double>> holderSections = new List<Tuple<double,
               double, double, double, double>>()
               {
                   // 下端直径，长度，上端直径，锥角，圆角
                   Tuple.Create(30.0, 120.0, 30.0, 0.0, 1.0),
                   Tuple.Create(30.0, 8.0, 44.007, 41.2, 0.0),
                   Tuple.Create(63.0, 8.0, 63.0, 0.0, 1.0),
                   Tuple.Create(53.0, 6.0, 53.0, 0.0, 0.0),
                   Tuple.Create(63.0, 11.0, 63.0, 0.0, 1.0),
                   Tuple.Create(45.0, 60.0, 22.109, -10.8, 0.0),
                   Tuple.Create(22.0, 5.0, 22.0, 0.0, 0.0),
                   Tuple.Create(10.0, 20.0, 10.0, 0.0, 0.0),
                   Tuple.Create(10.0, 5.0, 10.0, 0.0, 0.0),
                   Tuple.Create(15.0, 5.0, 15.0, 0.0, 0.0)
               };
            for (int i = 0; i < holderSections.Count; i++)
            {
                Tuple<double, double, double, double, double> data = holderSections[i];
                holder.HolderSections.Add(new HolderSection()
                {
                    StepID = i + 1,
                    LowerDiameter = data.Item1,
                    Length = data.Item2,
                    UpperDiameter = data.Item3,
                    TaperAngle = data.Item4,
                    CornerRadius = data.Item5
                });
            }
            return holder;
        }
        #region 自定义结构
        /// <summary>
        /// Faces found by GetPlaneFaces: topFaceTag holds the cylindrical face and commonFaceTag
        /// the conical one.
        /// </summary>
        private struct FaceTags
        {
            public Face topFaceTag;       // 圆柱面
            public Face dirFaceTag;       // 法向朝上的平面
            public Face commonFaceTag;    // 圆锥面
            public Face bottomFaceTag;    // 法向朝下的平面
        }
        /// <summary>
        /// Single-edge arrays filled by GetSideFaces and passed directly to the blend and chamfer
        /// helpers.
        /// </summary>
        private struct MillFaceTags
        {
            public Tag[] commonFaceTag;   // 排序后的首条边
            public Tag[] edgeFace;        // 排序后的第二条边（仅一条边时同首条边）
        }
        #endregion
    }
}
