/*
 * Builds a temporary solid model of a cutting tool with its holder stacked above it along +Z, and
 * puts those bodies into a new component of the work part so it can be previewed. Preview first
 * removes the bodies and component of any earlier preview. It then models the tool from the tip
 * upward and the holder sections from the Z where the tool ends, strips the feature parameters
 * from all those bodies and hands their tags to CreatePart, which moves them into a fresh part
 * file. The instance shares state across calls: the current component, the body tags of the last
 * preview, the prototype parts still open and a counter for part file names. HidePreview drops the
 * current component, but prototype parts stay open until ClearPreview closes them all.
 */
using GalnoZo.CAM;
using ValvaNia.Utils.Compare;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;

namespace ValvaNia.CAM
{
    public class ToolHolderPreview
    {
        /// <summary>
        /// Counter appended to the new part's file name; CreatePart increments it only after a
        /// successful commit, so each preview from this instance gets a new file name.
        /// </summary>
        private int partId = 0;

        /// <summary>
        /// Shared by all instances and set once when the class is first used; the UF session is
        /// used for modeling, coloring, blanking and deletion calls.
        /// </summary>
        private static UFSession ufs = UFSession.GetUFSession();
        private static Session theSession = Session.GetSession();
        private static Part workPart = theSession.Parts.Work;

        /// <summary>
        /// Component that currently shows the preview, or null when there is none; Preview sets it,
        /// while RemoveComponent and HidePreview reset it.
        /// </summary>
        private Component CurComponent;

        /// <summary>
        /// Prototype parts of every preview component created so far; removing a component does not
        /// close its part, so they accumulate here until ClearPreview closes them.
        /// </summary>
        private List<Part> parts = new List<Part>();
        /// <summary>
        /// Tags of the tool and holder bodies from the latest Preview call; ClearTsag deletes those
        /// still present before a new preview is built.
        /// </summary>
        private List<Tag> Tsag = new List<Tag>();

        /// <summary>
        /// Remove the preview component.
        /// </summary>
        private void RemoveComponent()
        {
            // Failures are shown in a message box and not rethrown, so callers such as Preview
            // carry on.
            try
            {
                if (CurComponent != null)
                {
                    // Remove the preview component from the work part's component assembly.
                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(CurComponent);
                    // Reset so later calls do not try to remove the same component again.
                    CurComponent = null;
                }
            }
            catch (Exception ex)
            {
                // Show an error message box to notify the user of the failure.
                UI.GetUI().NXMessageBox.Show("Remove Component", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Clear the tool holder preview.
        /// </summary>
        public void ClearPreview()
        {
            // Bodies and the component go first, then every prototype part collected by earlier
            // previews is closed.
            ClearTsag();
            RemoveComponent();

            try
            {
                // Iterate through the list of parts and close each part.
                foreach (Part part in parts)
                {
                    // Closes each prototype with its whole tree; modified parts are handled by the
                    // session's close responses.
                    part.Close(BasePart.CloseWholeTree.True, BasePart.CloseModified.UseResponses, null);
                }
                // Reached only if every close succeeds; an exception leaves the list as it was.
                parts.Clear();
            }
            catch (Exception ex)
            {
                // Show an error message box to notify the user of the failure.
                UI.GetUI().NXMessageBox.Show("Clear Preview", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Preview the tool holder.
        /// </summary>
        public void Preview(GalnoZo.CAM.Holder holder, GalnoZo.CAM.Tool tool)
        {
            // Without a tool, the default mill from getNewTool is modeled; a null holder is not
            // replaced and simply yields no holder bodies.
            if (tool == null)
            {
                tool = getNewTool();
            }
            // Earlier bodies and component are removed first so only one preview exists at a time.
            ClearTsag();
            RemoveComponent();

            // Tool bodies come first, then holder bodies, which CreateHelder places starting at
            // the Z where the tool ends.
            List<Tag> tags = new List<Tag>();
            tags.AddRange(CreateTool(tool));
            tags.AddRange(CreateHelder(holder, tool));
            // Removes feature parameters so the bodies become plain solids before they are moved
            // into the new component.
            ufs.Modl.DeleteObjectParms(tags.ToArray());
            // Kept as a separate copy so ClearTsag can delete these bodies on the next call.
            Tsag = new List<Tag>(tags);
            // CreatePart returns null on failure, in which case no prototype part is recorded.
            CurComponent = CreatePart(tags);
            if (CurComponent != null)
            {
                // The component's prototype is the newly created part file; it is remembered so
                // ClearPreview can close it.
                Part prototypePart = (Part)CurComponent.Prototype;
                parts.Add(prototypePart);
            }
        }

        /// <summary>
        /// Builds one solid of revolution per holder section, stacked upward along +Z, and returns
        /// their tags in section order.
        /// </summary>
        private List<Tag> CreateHelder(GalnoZo.CAM.Holder holder, GalnoZo.CAM.Tool tool)
        {
            List<Tag> res = new List<Tag>();
            // A missing holder or section list gives an empty list and no holder bodies.
            if (holder == null || holder.HolderSections == null) return res;
            // The first section starts above the tool's length plus its shank when a shank is
            // defined.
            double currentZ_Position = 0;
            if (tool != null) currentZ_Position += tool.Length;
            if (tool != null && tool.DefineShank)
            {
                currentZ_Position += tool.ShankLength;
            }
            // Offset moves the whole holder down along the tool; e.g. Length 75, ShankLength 20,
            // Offset 10 puts the first section base at Z = 85.
            currentZ_Position -= tool.Offset;
            foreach (GalnoZo.CAM.HolderSection section in holder.HolderSections)
            {
                double[] base_point = { 0, 0, currentZ_Position };
                double lowerRadius = section.LowerDiameter / 2;
                Tag body_tag = Tag.Null;
                // Equal diameters give a cylinder; otherwise a cone runs from LowerDiameter at the
                // base to UpperDiameter at the top. The comparison is exact, so values differing
                // only slightly still produce a cone.
                if (section.UpperDiameter == section.LowerDiameter)
                {
                    body_tag = Utils.BodyTools.CreateCylinder(base_point, section.LowerDiameter, section.Length);
                }
                else
                {
                    body_tag = Utils.BodyTools.CreateCone(base_point, section.LowerDiameter, section.UpperDiameter, section.Length);
                }
                // Sections with a corner radius get it applied to the edges of their bottom face.
                if (section.CornerRadius > 0)
                {
                    Body body = ufs.GetObjectManager().GetTaggedObject(body_tag) as Body;
                    // If the tag does not resolve to a Body, the section is skipped completely: it
                    // is not returned or colored and the Z position does not advance.
                    if (body == null) continue;
                    Face[] faces = body.GetFaces();
                    Face target_face = null;
                    foreach (Face face in faces)
                    {
                        // Only planar faces are candidates; the bottom face of a cylinder or cone
                        // is planar.
                        if (face.SolidFaceType != Face.FaceType.Planar) continue;
                        FaceData faceData = new FaceData(face.Tag);
                        // The Z component is rounded to five decimals so tiny numeric noise still
                        // compares equal to -1, selecting the face that points straight down.
                        if (Math.Round(faceData.WcsDirection[2], 5) == -1)
                        {
                            target_face = face;
                            break;
                        }
                    }
                    // Every edge of the bottom face is blended, under a name that carries the
                    // section's StepID.
                    ufs.Modl.AskFaceEdges(target_face.Tag, out Tag[] edgeTags);
                    string name = string.Format("CornerRound_{0}", section.StepID);
                    Utils.BodyTools.CreateBlends(edgeTags, name, section.CornerRadius);
                }
                res.Add(body_tag);
                // Holder bodies use translucency 20 and their own color index, set apart from the
                // tool bodies.
                ufs.Obj.SetTranslucency(body_tag, 20);
                ufs.Obj.SetColor(body_tag, 119);
                // The next section starts where this one ends; e.g. a base at 85 and a Length of
                // 120 puts the next base at 205.
                currentZ_Position += section.Length;
            }
            return res;
        }

        /// <summary>
        /// Builds the flute segment from currentZ up by FluteLength and also reports its top
        /// diameter so the next segment can continue from it. If Diameter or FluteLength is not
        /// positive, the default result comes back: Tag.Null and diameter 0.
        /// </summary>
        private BodyCreationResult CreateFluteBody(GalnoZo.CAM.Tool tool, double currentZ, double radius)
        {
            var result = new BodyCreationResult();
            if (tool.Diameter > 0 && tool.FluteLength > 0)
            {
                if (tool.TaperAngle != 0)
                {
                    // TaperAngle is in degrees and widens the radius by tan(angle) per unit of
                    // height; negative angles narrow it.
                    double angleRad = tool.TaperAngle * Math.PI / 180.0;
                    // Example: Diameter 10, FluteLength 50, TaperAngle 1° gives 5 + 50·tan(1°) ≈
                    // 5.873, so the top diameter is about 11.75.
                    double topRadius = radius + tool.FluteLength * Math.Tan(angleRad);
                    // Clamped so a strong negative taper ends in a point instead of a negative
                    // radius.
                    topRadius = Math.Max(topRadius, 0);
                    result.PreviousTopDiameter = topRadius * 2.0;
                    double[] coneDir = { 0, 0, 1 };
                    double[] conePoint = { 0, 0, currentZ };
                    result.GeometryTag = Utils.BodyTools.CreateCone(conePoint, tool.Diameter, result.PreviousTopDiameter, tool.FluteLength, coneDir);
                }
                else
                {
                    // Without taper, the top diameter equals the tool diameter.
                    result.PreviousTopDiameter = tool.Diameter;
                    // Cylinder: height = tool.FluteLength
                    double[] cyPoint = { 0, 0, currentZ };
                    result.GeometryTag = Utils.BodyTools.CreateCylinder(cyPoint, tool.Diameter, tool.FluteLength);
                }
            }
            return result;
        }

        /// <summary>
        /// 创建刀具的示意图，主要还是用长方体和圆柱体来模拟。
        /// </summary>
        /// <param name="tool"></param>
        /// <returns></returns>
        private List<Tag> CreateTool(Tool tool)
        {
            // Builds the tool from the tip upward: a cutting segment that depends on ToolType,
            // then a neck up to Length, then an optional shank. currentZ tracks the top of what
            // has been built so far, and neckDia tracks the diameter at which the next segment
            // must start.
            double[] base_point = new double[3] { 0, 0, 0 };
            double radius = tool.Diameter / 2;
            double neckLen = tool.Length - tool.FluteLength;  // 圆柱段（刀具本体长度）
            double neckDia = 0;                               // 锥体截断处的直径
            double tipAngleRad = tool.TipAngle * Math.PI / 180.0; // 刀尖锥度角度（弧度）
            // Used as the height of the tip cone: half the diameter times tan(TipAngle); e.g.
            // Diameter 10 and TipAngle 45° give 5.
            double tipRadius = (tool.Diameter / 2) * Math.Tan(tipAngleRad);   // 刀尖要截掉的半径

            List<Tag> tagList = new List<Tag>();
            double currentZ = 0.0;  // 累积当前建模的起始 Z 坐标

            Tag tipConeTag = Tag.Null;       // 刀尖锥体 Tag
            Tag neckConeBodyTag = Tag.Null;  // 截断锥/主体 Tag
            Tag upNodeBodyTag = Tag.Null;

            // MILL and CHAMFER_MILL belong to this if/else chain; the chain that starts with
            // BALL_MILL further down is a separate if and is tested for every tool type.
            if (tool.ToolType == ToolTypeEnum.MILL)
            {
                if (tool.TipAngle > 0)
                {
                    double topRadius = 0;
                    double[] reverseZDir = new double[] { 0, 0, -1 };
                    // The cone's base sits at Z = tipRadius with full Diameter and narrows to 0
                    // toward the origin, so the tip point lies at Z = 0.
                    tipConeTag = Utils.BodyTools.CreateCone(new double[] { 0, 0, tipRadius }, tool.Diameter, topRadius, tipRadius, reverseZDir);
                    tagList.Add(tipConeTag);
                    currentZ = tipRadius;  // 抬升到 tipRadius 处继续建模
                    // Flute length left above the tip; e.g. FluteLength 50 and tipRadius 5 leave
                    // 45.
                    double remainingFlute = tool.FluteLength - tipRadius;
                    //计算推算直径
                    if (tool.TaperAngle != 0)
                    {
                        double taperAngleRad = tool.TaperAngle * Math.PI / 180.0;
                        // Same taper rule as CreateFluteBody, applied only over the flute length
                        // above the tip.
                        double calcEndRadius = radius + (remainingFlute) * Math.Tan(taperAngleRad);
                        calcEndRadius = Math.Max(calcEndRadius, 0);  // 保证半径大于 0
                        neckDia = calcEndRadius * 2.0;
                        double[] coneDir = new double[] { 0, 0, 1 };
                        double[] conePoint = new double[] { 0, 0, currentZ };
                        neckConeBodyTag = Utils.BodyTools.CreateCone(conePoint, tool.Diameter, neckDia, remainingFlute, coneDir);
                    }
                    else
                    {
                        neckDia = tool.Diameter;
                        double[] bodyPoint = new double[] { 0, 0, currentZ };
                        neckConeBodyTag = Utils.BodyTools.CreateCylinder(bodyPoint, tool.Diameter, remainingFlute);
                    }
                    tagList.Add(neckConeBodyTag);
                    currentZ += remainingFlute;  // 当前建模位置更新为主体顶部
                }
                else
                {
                    // Without a tip angle, the flute starts at Z = 0 and is built by
                    // CreateFluteBody.
                    BodyCreationResult flute = CreateFluteBody(tool, currentZ, radius);
                    neckConeBodyTag = flute.GeometryTag;
                    neckDia = flute.PreviousTopDiameter;
                    tagList.Add(neckConeBodyTag);
                    currentZ += tool.FluteLength;
                }

                // 3. 合并刀尖与主体实体（如果存在刀尖则合并，否则直接使用主体）
                if (tipConeTag != Tag.Null && neckConeBodyTag != Tag.Null)
                {
                    // 将刀尖合并到主体中
                    ufs.Modl.UniteBodies(neckConeBodyTag, tipConeTag);
                    tagList.Remove(tipConeTag);
                }
                // 获取Body对象后检查null
                Body body = ufs.GetObjectManager().GetTaggedObject(neckConeBodyTag) as Body;
                if (body == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                var faceInfo = GetToolFaces(body);
                // GetToolEdges returns the highest and the second-highest edge of the side face;
                // the second one, the lower rim, gets the LowerRadius blend.
                var edgeInfo = GetToolEdges(faceInfo.CylindricalFace, faceInfo.ConicalFace);
                if (tool.LowerRadius > 0 && edgeInfo.BaseFaceEdges != null)
                {
                    string name = "MillLowerRound";
                    Utils.BodyTools.CreateBlends(edgeInfo.BaseFaceEdges, name, tool.LowerRadius);
                }
            }
            else if (tool.ToolType == ToolTypeEnum.CHAMFER_MILL)
            {
                // Chamfer mill: plain flute body whose lower rim gets the LowerRadius round.
                BodyCreationResult flute = CreateFluteBody(tool, currentZ, radius);
                neckConeBodyTag = flute.GeometryTag;
                neckDia = flute.PreviousTopDiameter;
                tagList.Add(neckConeBodyTag);
                currentZ += tool.FluteLength;

                // 获取body对象
                Body body = ufs.GetObjectManager().GetTaggedObject(neckConeBodyTag) as Body;
                if (body == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                // 获取面和边
                var faceInfo = GetToolFaces(body);
                var edgeInfo = GetToolEdges(faceInfo.CylindricalFace, faceInfo.ConicalFace);

                if (tool.LowerRadius > 0 && edgeInfo.BaseFaceEdges != null)
                {
                    string name = "RoundNoseMillLowerRound";
                    Utils.BodyTools.CreateBlends(edgeInfo.BaseFaceEdges, name, tool.LowerRadius);
                }
            }

            // 1、立铣刀过度R角
            if (tool.ToolType == ToolTypeEnum.BALL_MILL)
            {
                // Ball mill: flute body, then an optional chamfer on the lower rim, then the lower
                // round.
                BodyCreationResult flute = CreateFluteBody(tool, currentZ, radius);
                neckConeBodyTag = flute.GeometryTag;
                neckDia = flute.PreviousTopDiameter;
                tagList.Add(neckConeBodyTag);
                currentZ += tool.FluteLength;

                // 获取body对象
                Body body = ufs.GetObjectManager().GetTaggedObject(neckConeBodyTag) as Body;
                if (body == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                // 获取面和边
                var faceInfo = GetToolFaces(body);
                var edgeInfo = GetToolEdges(faceInfo.CylindricalFace, faceInfo.ConicalFace);

                // 创建倒角使用上面获取的底面边（如果设置了倒角）
                if (tool.ChamferAngle > 0 && tool.ChamferLength > 0 && edgeInfo.BaseFaceEdges != null)
                {
                    string name = "Chamfer";
                    // The chamfer changes the body's faces and edges, so they are queried again;
                    // the round then goes on the lower edge of the chamfered body.
                    Utils.BodyTools.CreateChamfer(edgeInfo.BaseFaceEdges, name, tool.ChamferLength, tool.ChamferAngle);
                    // 然后要重新选择
                    faceInfo = GetToolFaces(body);
                    edgeInfo = GetToolEdges(faceInfo.CylindricalFace, faceInfo.ConicalFace);
                }
                if (tool.LowerRadius > 0 && edgeInfo.BaseFaceEdges != null)
                {
                    string name = "MillLowerRound";
                    Utils.BodyTools.CreateBlends(edgeInfo.BaseFaceEdges, name, tool.LowerRadius);
                }
            }

            // 2、三牙倒刀
            else if (tool.ToolType == ToolTypeEnum.T_CUTTER)
            {
                // T-cutter: flute body whose lower rim is always blended.
                BodyCreationResult flute = CreateFluteBody(tool, currentZ, radius);
                neckConeBodyTag = flute.GeometryTag;
                neckDia = flute.PreviousTopDiameter;
                tagList.Add(neckConeBodyTag);
                currentZ += tool.FluteLength;

                // 获取body对象
                Body body = ufs.GetObjectManager().GetTaggedObject(neckConeBodyTag) as Body;
                if (body == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                // 获取面和边
                var faceInfo = GetToolFaces(body);
                var edgeInfo = GetToolEdges(faceInfo.CylindricalFace, faceInfo.ConicalFace);

                string name = "Round";
                // The blend radius is half the tool diameter, which rounds the lower rim over the
                // full radius.
                Utils.BodyTools.CreateBlends(edgeInfo.BaseFaceEdges, name, radius);
            }
            // 3、球刀
            else if (tool.ToolType == ToolTypeEnum.BALL_MILL)
            {
                // 计算球体半径并定位
                double ballRadius = tool.Diameter / 2.0;
                double[] ballCenter = { base_point[0], base_point[1], base_point[2] + ballRadius };
                tipConeTag = Utils.BodyTools.CreateSphere(ballCenter, tool.Diameter);
                if (tipConeTag == Tag.Null)
                {
                    tagList.Clear();
                    return tagList;
                }
                tagList.Add(tipConeTag);
                currentZ = ballRadius;

                // 计算剩余长度和颈部直径
                double remainingLength = (tool.Length - ballRadius);
                double calcNeckDia = GetSphericalMillNeckDiameter(tool);
                if (calcNeckDia > 0 && remainingLength > 0)
                {
                    neckConeBodyTag = Utils.BodyTools.CreateCylinder(ballCenter, calcNeckDia, remainingLength);
                    if (neckConeBodyTag == Tag.Null)
                    {
                        tagList.Clear();
                        return tagList;
                    }
                    tagList.Add(neckConeBodyTag);
                    currentZ += remainingLength;
                    neckDia = calcNeckDia;

                    // 合并球和柱体
                    ufs.Modl.UniteBodies(neckConeBodyTag, tipConeTag);
                    tagList.Remove(tipConeTag);

                    var body = ufs.GetObjectManager().GetTaggedObject(neckConeBodyTag) as Body;
                    if (body != null)
                    {
                        var faceInfo = GetToolFaces(body);
                        if (faceInfo.CylindricalFace != null) ufs.Obj.SetColor(faceInfo.CylindricalFace.Tag, 87);
                        if (faceInfo.TopFace != null) ufs.Obj.SetColor(faceInfo.TopFace.Tag, 87);
                        ufs.Obj.SetTranslucency(neckConeBodyTag, 30);
                    }
                }
                else
                {
                    neckConeBodyTag = tipConeTag;
                    neckDia = tool.Diameter;
                }
            }

            // 4、牛鼻刀
            else if (tool.ToolType == ToolTypeEnum.ROUND_NOSE_MILL)
            {
                // Round-nose mill: flute body with separate blends for the lower rim (LowerRadius)
                // and the upper rim (UpRadius).
                BodyCreationResult flute = CreateFluteBody(tool, currentZ, radius);
                neckConeBodyTag = flute.GeometryTag;
                neckDia = flute.PreviousTopDiameter;
                tagList.Add(neckConeBodyTag);
                currentZ += tool.FluteLength;

                // 获取body对象
                Body body = ufs.GetObjectManager().GetTaggedObject(neckConeBodyTag) as Body;
                if (body == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                // 获取面和边
                var faceInfo = GetToolFaces(body);
                var edgeInfo = GetToolEdges(faceInfo.CylindricalFace, faceInfo.ConicalFace);

                if (tool.LowerRadius > 0 && edgeInfo.BaseFaceEdges != null)
                {
                    string name = "LowRound";
                    Utils.BodyTools.CreateBlends(edgeInfo.BaseFaceEdges, name, tool.LowerRadius);
                }
                if (tool.UpRadius > 0 && edgeInfo.BaseFaceEdges != null)
                {
                    string name = "UpRound";
                    // The upper round uses the highest edge of the side face, not the lower one.
                    Utils.BodyTools.CreateBlends(edgeInfo.TopFaceEdges, name, tool.UpRadius);
                }
            }
            // 5 弧度刀
            else if (tool.ToolType == ToolTypeEnum.ROUND_NOSE_MILL)
            {
                double tipRadiusVal = 0;
                double[] reverseZDir = new double[] { 0, 0, -1 };
                double[] base2_point = new double[] { 0, 0, tool.PointLength };
                neckConeBodyTag = Utils.BodyTools.CreateCone(base2_point, tool.Diameter, tipRadiusVal, tool.PointLength, reverseZDir);
                tagList.Add(neckConeBodyTag);
                currentZ = tool.PointLength;  // 抬升到 tipRadius 处继续建模
            }
            // 6 伞齿刀
            else if (tool.ToolType == ToolTypeEnum.CHAMFER_MILL)
            {
                double tipRadiusVal = 0;
                double[] reverseZDir = new double[] { 0, 0, -1 };
                double[] base2_point = new double[] { 0, 0, tool.PointLength };
                tipConeTag = Utils.BodyTools.CreateCone(base2_point, tool.Diameter, tipRadiusVal, tool.PointLength, reverseZDir);
                tagList.Add(tipConeTag);
                currentZ = tool.PointLength;  // 抬升到 tipRadius 处继续建模
                double remainingFlute2 = tool.FluteLength - tool.PointLength;
                double[] bodyPoint = new double[] { 0, 0, currentZ };
                neckConeBodyTag = Utils.BodyTools.CreateCylinder(bodyPoint, tool.Diameter, remainingFlute2);
                tagList.Add(neckConeBodyTag);
                currentZ += remainingFlute2;

                // 合并刀尖与主体实体（如果存在刀尖则合并，否则直接使用主体）
                if (tipConeTag != Tag.Null && neckConeBodyTag != Tag.Null)
                {
                    // 将刀尖合并到主体中
                    ufs.Modl.UniteBodies(neckConeBodyTag, tipConeTag);
                    tagList.Remove(tipConeTag);
                }
                // 获取Body对象后检查null
                Body body = ufs.GetObjectManager().GetTaggedObject(neckConeBodyTag) as Body;
                if (body == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                var faceInfo = GetToolFaces(body);
                var edgeInfo = GetToolEdges(faceInfo.CylindricalFace, faceInfo.ConicalFace);
                if (tool.CornerRadius > 0 && edgeInfo.BaseFaceEdges != null)
                {
                    string name = "CornerRound";
                    Utils.BodyTools.CreateBlends(edgeInfo.BaseFaceEdges, name, tool.CornerRadius);
                }

            }
            // 7、钻头
            else if (tool.ToolType == ToolTypeEnum.STD_DRILL)
            {
                // Drill: tapered flute when both TaperAngle and TaperDiameterDistance are
                // positive, otherwise a straight cylinder of FluteLength.
                double[] bodyPoint = { 0, 0, currentZ };
                if (tool.TaperAngle > 0 && tool.TaperDiameterDistance > 0)
                {
                    double tipAngle = tool.TaperAngle * Math.PI / 90.0;
                    double halfAngle = tipAngle / 2;
                    double topDia = tool.Diameter - 2 * tool.TaperDiameterDistance * Math.Tan(halfAngle);
                    double bottomDia = topDia + 2 * tool.FluteLength * Math.Tan(halfAngle);
                    neckConeBodyTag = Utils.BodyTools.CreateCone(bodyPoint, topDia, bottomDia, tool.FluteLength);
                    // The cone's upper diameter becomes neckDia so the neck that follows starts at
                    // the same width.
                    neckDia = bottomDia;
                    tagList.Add(neckConeBodyTag);
                    currentZ += tool.FluteLength;
                }
                else
                {
                    neckConeBodyTag = Utils.BodyTools.CreateCylinder(bodyPoint, tool.Diameter, tool.FluteLength);
                    neckDia = tool.Diameter;
                    tagList.Add(neckConeBodyTag);
                    currentZ += tool.FluteLength;
                }

                // 获取body对象
                Body body = ufs.GetObjectManager().GetTaggedObject(neckConeBodyTag) as Body;
                if (body == null)
                {
                    tagList.Clear();
                    return tagList;
                }
                // 获取面和边
                var faceInfo = GetToolFaces(body);
                var edgeInfo = GetToolEdges(faceInfo.CylindricalFace, faceInfo.ConicalFace);

                // 只选取一个边作为倒角（底面边）
                if (tool.TipLength > 0 && tool.Diameter > 0)
                {
                    string name = "coneAngle";
                    // Point angle from the tip length; e.g. Diameter 10 and TipLength 5 give
                    // atan(5/5) = 45°, so an included angle of 90°.
                    double coneAngle = Math.Atan(radius / tool.TipLength);
                    double includedAngle = coneAngle * 2 * (180 / Math.PI);
                    // The lower rim is chamfered over TipLength at the included angle, in degrees,
                    // to form the drill point.
                    Utils.BodyTools.CreateChamfer(edgeInfo.BaseFaceEdges, name, tool.TipLength, includedAngle);
                }
            }

            // The main tool body gets translucency 30 and a color index that sets it apart from
            // the neck and shank.
            ufs.Obj.SetTranslucency(neckConeBodyTag, 30);
            ufs.Obj.SetColor(neckConeBodyTag, 5);
            // Ball mills skip this neck step; every other type gets a neck from currentZ for the
            // part of Length above the flute.
            if (tool.ToolType != ToolTypeEnum.BALL_MILL)
            {
                double remainingNeck = tool.Length - tool.FluteLength;
                // A flute longer than the tool gives no neck.
                if (remainingNeck < 0) remainingNeck = 0;
                double[] bodyPoint = { 0, 0, currentZ };
                // A NeckDiameter of 0 means no separate neck diameter, so the neck continues the
                // flute's shape.
                if (tool.NeckDiameter == 0)
                {
                    //存在锥度, 铣刀基本都是可能存在类似于梯形
                    if (tool.TaperAngle != 0)
                    {
                        double lowerD = neckDia;
                        double angleRad = tool.TaperAngle * Math.PI / 180.0;
                        double lowerR = lowerD / 2.0;
                        // Continues the flute taper; e.g. neckDia 11.75, remainingNeck 25 and 1°
                        // give upperR ≈ 5.873 + 0.436 ≈ 6.31, so upperD ≈ 12.62.
                        double upperR = lowerR + (remainingNeck) * Math.Tan(angleRad);
                        upperR = Math.Max(upperR, 0);
                        double upperD = upperR * 2;
                        if (remainingNeck > 0)
                        {
                            // 使用下、上直径构造锥体
                            upNodeBodyTag = Utils.BodyTools.CreateCone(bodyPoint, lowerD, upperD, remainingNeck);
                            // currentZ and neckDia change only if the body was created; otherwise
                            // the shank starts at the top of the flute.
                            if (upNodeBodyTag != Tag.Null)
                            {
                                ufs.Obj.SetTranslucency(upNodeBodyTag, 30);
                                ufs.Obj.SetColor(upNodeBodyTag, 87);
                                tagList.Add(upNodeBodyTag);
                                currentZ += remainingNeck;
                                // 更新刀柄段结束时的颈部直径
                                neckDia = upperD;
                            }
                        }
                    }
                    else if (tool.ToolType == ToolTypeEnum.ROUND_NOSE_MILL)
                    {
                        // For this type the neck length is measured from PointLength instead of
                        // FluteLength.
                        double remainingNeck2 = tool.Length - tool.PointLength;
                        if (remainingNeck2 < 0) remainingNeck2 = 0;
                        if (remainingNeck2 > 0)
                        {
                            double[] bodyPoint2 = { 0, 0, currentZ };
                            upNodeBodyTag = Utils.BodyTools.CreateCylinder(bodyPoint2, tool.Diameter, remainingNeck2);
                            if (upNodeBodyTag != Tag.Null)
                            {
                                tagList.Add(upNodeBodyTag);
                                ufs.Obj.SetTranslucency(upNodeBodyTag, 30);
                                ufs.Obj.SetColor(upNodeBodyTag, 87);
                                currentZ += remainingNeck2;
                                neckDia = tool.Diameter;
                            }
                        }
                    }
                    else
                    {
                        // Untapered neck with the full tool diameter.
                        if (remainingNeck > 0)
                        {
                            // 无锥度，继续直径一致
                            upNodeBodyTag = Utils.BodyTools.CreateCylinder(bodyPoint, tool.Diameter, remainingNeck);
                            if (upNodeBodyTag != Tag.Null)
                            {
                                ufs.Obj.SetTranslucency(upNodeBodyTag, 30);
                                ufs.Obj.SetColor(upNodeBodyTag, 87);
                                tagList.Add(upNodeBodyTag);
                                currentZ += remainingNeck;
                                neckDia = tool.Diameter;
                            }
                        }
                    }
                }
                else
                {
                    if (remainingNeck > 0)
                    {
                        // 有单独刀柄，用刀柄直径
                        upNodeBodyTag = Utils.BodyTools.CreateCylinder(bodyPoint, tool.NeckDiameter, remainingNeck);
                        if (upNodeBodyTag != Tag.Null)
                        {
                            ufs.Obj.SetTranslucency(upNodeBodyTag, 30);
                            ufs.Obj.SetColor(upNodeBodyTag, 87);
                            tagList.Add(upNodeBodyTag);
                            currentZ += remainingNeck;
                            neckDia = tool.NeckDiameter;
                        }
                    }
                }
            }

            // 定义刀柄，那就用刀柄的颜色
            if (tool.DefineShank)
            {
                // A shank is built only when it is defined and both its length and diameter are
                // positive.
                if (tool.ShankLength > 0 && tool.ShankDiameter > 0)
                {
                    // Taper length is clamped to 0..ShankLength; e.g. ShankLength 40 with
                    // ShankTaperLength 60 gives a 40 mm taper and no cylinder, and a negative
                    // taper length gives 0.
                    double taperLength = Math.Max(0, Math.Min(tool.ShankTaperLength, tool.ShankLength));
                    double cylindricalLength = tool.ShankLength - taperLength;

                    // 锥形段（如果定义了锥形长度）
                    if (taperLength > 0)
                    {
                        double[] bodyPoint = { 0, 0, currentZ };
                        // Transition cone from the neck's end diameter to the shank diameter, or a
                        // cylinder when the two are equal.
                        if (tool.ShankDiameter != neckDia)
                        {
                            tipConeTag = Utils.BodyTools.CreateCone(bodyPoint, neckDia, tool.ShankDiameter, taperLength);
                        }
                        else
                        {
                            tipConeTag = Utils.BodyTools.CreateCylinder(bodyPoint, tool.ShankDiameter, taperLength);
                        }
                        if (tipConeTag != Tag.Null)
                        {
                            tagList.Add(tipConeTag);
                            ufs.Obj.SetTranslucency(tipConeTag, 30);
                            // Shank bodies use their own color index so they stand out from the
                            // neck.
                            ufs.Obj.SetColor(tipConeTag, 35);
                        }
                        // Z advances here even when body creation fails, so the cylindrical part
                        // keeps its planned position.
                        currentZ += taperLength;
                    }

                    // 剩余圆柱段（使用刀柄直径）
                    if (cylindricalLength > 0)
                    {
                        double[] bodyPoint = { 0, 0, currentZ };
                        tipConeTag = Utils.BodyTools.CreateCylinder(bodyPoint, tool.ShankDiameter, cylindricalLength);
                        if (tipConeTag != Tag.Null)
                        {
                            tagList.Add(tipConeTag);
                            ufs.Obj.SetTranslucency(tipConeTag, 30);
                            ufs.Obj.SetColor(tipConeTag, 35);
                        }
                        currentZ += cylindricalLength;
                    }
                }
            }
            // The list holds the surviving body tags; tip tags merged by UniteBodies are no longer
            // in it.
            return tagList;
        }

        /// <summary>
        /// 计算球铣刀的颈部直径，通过对比直径计算出颈部，圆柱长度就是我们知道的数据了。
        /// </summary>
        /// <param name="tool"></param>
        /// <returns></returns>
        private double GetSphericalMillNeckDiameter(GalnoZo.CAM.Tool tool)
        {
            // 根据是否定义颈部直径分支计算颈部直径
            if (tool.NeckDiameter > 0)
            {
                // An explicit positive NeckDiameter takes precedence over any computed value.
                return tool.NeckDiameter;
            }
            else
            {
                double ballRadius = tool.Diameter / 2.0;
                // The sphere's center sits at Z = ballRadius, so h is the distance from the center
                // to the top of the flute.
                double h = tool.FluteLength - ballRadius;
                double radicand = ballRadius * ballRadius - h * h;

                if (tool.Diameter > 0 && tool.FluteLength >= ballRadius && radicand > 0)
                {
                    // Width of the sphere's cross-section at the flute's top; e.g. Diameter 10 and
                    // FluteLength 8 give r 5, h 3, radicand 16, so a neck of 8.
                    return 2 * Math.Sqrt(radicand);
                }
                else if (tool.Diameter > 0)
                {
                    // Used when the flute is shorter than the radius or reaches the top of the
                    // sphere; e.g. Diameter 10 and FluteLength 10 give radicand 0 and thus 9.99.
                    return tool.Diameter > 0.01 ? tool.Diameter - 0.01 : tool.Diameter * 0.99;
                }
                // A non-positive diameter gives 0, and the caller then skips the neck cylinder.
                return 0;
            }
        }

        /// <summary>
        /// 创建一个临时的零件，可能存在格式问题
        /// </summary>
        /// <param name="tags"></param>
        /// <returns></returns>
        private Component CreatePart(List<Tag> tags)
        {
            // Moves the given bodies into a new part file, created from a blank millimeter
            // template, as a component of the work part placed at the absolute origin on layer 1;
            // returns the component, or null on failure.
            CreateNewComponentBuilder createNewComponentBuilder = null;

            try
            {
                // Any current preview component is removed before the new one is added.
                RemoveComponent();
                Part workPart = Session.GetSession().Parts.Work;
                // File name built from partId; e.g. the third successful preview of an instance
                // writes Preview2.prt.
                string filename = "Preview" + partId.ToString() + ".prt";
                FileNew fileNew = Session.GetSession().Parts.FileNew();
                fileNew.UseBlankTemplate = true;
                fileNew.ApplicationName = "GatewayTemplate";
                fileNew.Units = NXOpen.Part.Units.Millimeters;
                fileNew.RelationType = "";
                fileNew.UsesMasterModel = "No";
                fileNew.TemplateType = NXOpen.FileNewTemplateType.Item;
                fileNew.TemplatePresentationName = "";
                fileNew.ItemType = "";
                fileNew.Specialization = "";
                fileNew.SetCanCreateAltrep(false);
                fileNew.NewFileName = filename;
                fileNew.MasterFileName = "";
                // The new part is not made the displayed part, so the user stays in the current
                // work part.
                fileNew.MakeDisplayedPart = false;
                fileNew.DisplayPartOption = NXOpen.DisplayPartOption.AllowAdditional;

                createNewComponentBuilder = workPart.AssemblyManager.CreateNewComponentBuilder();

                createNewComponentBuilder.NewComponentName = "_MODEL2";
                createNewComponentBuilder.ReferenceSet = CreateNewComponentBuilder.ComponentReferenceSetType.EntirePartOnly;
                createNewComponentBuilder.ReferenceSetName = "PART";

                foreach (Tag tag in tags)
                {
                    // The cast requires every tag to name a Body; any other object throws and ends
                    // in the catch block.
                    Body body = (Body)NXObjectManager.Get(tag);
                    createNewComponentBuilder.ObjectForNewComponent.Add(body);
                }

                createNewComponentBuilder.ComponentOrigin = CreateNewComponentBuilder.ComponentOriginType.Absolute;
                createNewComponentBuilder.LayerOption = CreateNewComponentBuilder.ComponentLayerOptionType.WorkLayer;
                createNewComponentBuilder.OriginalObjectsDeleted = false;
                createNewComponentBuilder.NewFile = fileNew;
                createNewComponentBuilder.LayerNumber = 1;

                // Commit creates the file and component; the result is cast with as, so an
                // unexpected type yields null.
                var res = createNewComponentBuilder.Commit();

                Component component = res as Component;
                // Advanced only on the success path, so a failure reuses the same file name next
                // time.
                partId++;
                return component;
            }
            catch (Exception ex)
            {
                // Reported to the user and turned into a null result, which Preview checks for.
                UI.GetUI().NXMessageBox.Show("Preview", NXMessageBox.DialogType.Error, ex.ToString());
                return null;
            }
            finally
            {
                // The builder is destroyed on both success and failure.
                if (createNewComponentBuilder != null)
                    createNewComponentBuilder.Destroy();
            }
        }

        /// <summary>
        /// 先给个默认的刀具
        /// </summary>
        /// <returns></returns>
        private Tool getNewTool()
        {
            // Default used by Preview when no tool is passed: a flat MILL of diameter 10, length
            // 75 and flute length 50. Properties not listed keep whatever defaults Tool gives
            // them.
            Tool tool = new Tool
            {
                ToolName = "D10",
                ToolType = ToolTypeEnum.MILL,
                ToolNumber = 1,
                Diameter = 10,
                Length = 75,
                FluteLength = 50,
                Flutes = 2,
            };
            return tool;
        }

        private Holder getNewHolder()
        {
            // Builds a sample holder whose sections come from the table below, with StepID
            // numbered from 1.
            Holder holder = new Holder
            {
                HolderName = "BT40-30-L120",
                HolderSections = new List<HolderSection>()
            };
            // Tuple fields in order: lower diameter, length, upper diameter, taper angle, corner
            // radius.
            var sectionParams = new List<Tuple<double, double, double, double, double>>
            {
                Tuple.Create(30.0, 120.0, 30.0, 0.0, 1.0),
                Tuple.Create(30.0, 8.0, 44.007, 41.2, 0.0),
                Tuple.Create(63.0, 8.0, 63.0, 0.0, 1.0),
                Tuple.Create(53.0, 6.0, 53.0, 0.0, 0.0),
                Tuple.Create(63.0, 11.0, 63.0, 0.0, 1.0),
                Tuple.Create(45.0, 60.0, 22.109000, -10.8, 0.0),
                Tuple.Create(22.0, 5.0, 22.0, 0.0, 0.0),
                Tuple.Create(10.0, 20.0, 10.0, 0.0, 0.0),
                Tuple.Create(10.0, 5.0, 10.0, 0.0, 0.0),
                Tuple.Create(15.0, 5.0, 15.0, 0.0, 0.0)
            };
            for (int i = 0; i < sectionParams.Count; i++)
            {
                var sectionParam = sectionParams[i];
                holder.HolderSections.Add(new HolderSection
                {
                    StepID = i + 1,
                    LowerDiameter = sectionParam.Item1,
                    Length = sectionParam.Item2,
                    UpperDiameter = sectionParam.Item3,
                    TaperAngle = sectionParam.Item4,
                    CornerRadius = sectionParam.Item5,
                });
            }
            return holder;
        }
        private ToolFaceInfo GetToolFaces(Body body)
        {
            // An empty result, with every face null, is returned for a null body.
            ToolFaceInfo faceInfo = new ToolFaceInfo();
            if (body == null) return faceInfo;

            Face[] faces = body.GetFaces();
            // When several faces share a type, the last one in GetFaces order wins.
            foreach (Face f in faces)
            {
                if (f.SolidFaceType == Face.FaceType.Cylindrical)
                {
                    faceInfo.CylindricalFace = f;
                }
                else if (f.SolidFaceType == Face.FaceType.Conical)
                {
                    faceInfo.ConicalFace = f;
                }
                else if (f.SolidFaceType == Face.FaceType.Planar)
                {
                    var faceData = new FaceData(f.Tag);
                    // Planar faces are told apart by the Z component of their direction, rounded
                    // to five decimals: +1 is the top, -1 the base, and any other planar face is
                    // ignored.
                    if (Math.Round(faceData.WcsDirection[2], 5) == 1)
                    {
                        faceInfo.TopFace = f;
                    }
                    else if (Math.Round(faceData.WcsDirection[2], 5) == -1)
                    {
                        faceInfo.BaseFace = f;
                    }
                }
            }
            return faceInfo;
        }

        private ToolEdgeInfo GetToolEdges(Face cylindricalFace, Face conicalFace)
        {
            // Both arrays stay null when neither face is given or when the face has no edges;
            // callers check BaseFaceEdges for null.
            ToolEdgeInfo edgeInfo = new ToolEdgeInfo();
            var boxes = new List<DetailedBox>();

            // Collect edges from either cylindrical or conical face
            if (cylindricalFace != null)
            {
                ufs.Modl.AskFaceEdges(cylindricalFace.Tag, out Tag[] edgeTags);
                foreach (Tag tag in edgeTags)
                {
                    boxes.Add(new DetailedBox(tag, Tag.Null));
                }
            }
            else if (conicalFace != null)
            {
                ufs.Modl.AskFaceEdges(conicalFace.Tag, out Tag[] edgeTags);
                foreach (Tag tag in edgeTags)
                {
                    boxes.Add(new DetailedBox(tag, Tag.Null));
                }
            }

            if (boxes.Count > 0)
            {
                // Sorted by the maximum Z of each edge's box, highest first.
                boxes.Sort(new DetailedBoxComparer(GalnoZo.ComparerTypeEnum.MaxZ, GalnoZo.SortTypeEnum.Desc));
                // The highest edge is taken as the top rim; for a plain cylinder the two circular
                // edges are the top and bottom rims.
                edgeInfo.TopFaceEdges = new Tag[] { boxes[0].Tag };
                // With only one edge, top and base refer to the same edge.
                edgeInfo.BaseFaceEdges = boxes.Count >= 2 ? new Tag[] { boxes[1].Tag } : new Tag[] { boxes[0].Tag };
            }

            return edgeInfo;
        }

        /// <summary>
        /// Holds at most one face of each kind found by GetToolFaces; a field stays null when no
        /// such face exists.
        /// </summary>
        private struct ToolFaceInfo
        {
            public Face TopFace;
            public Face BaseFace;
            public Face CylindricalFace;
            public Face ConicalFace;
        }

        /// <summary>
        /// Each array holds a single edge tag picked by GetToolEdges, or is null.
        /// </summary>
        private struct ToolEdgeInfo
        {
            public Tag[] TopFaceEdges;
            public Tag[] BaseFaceEdges;
        }

        /// <summary>
        /// Deletes the preview bodies and removes the component, but leaves the prototype part open
        /// in parts until ClearPreview runs.
        /// </summary>
        public void HidePreview()
        {
            try
            {
                ClearTsag();
                if (CurComponent != null)
                {
                    // Remove the preview component from the work part's component assembly.
                    // 通过以下方式移除它。
                    // 1、可以移除组件 RemoveComponent
                    // 2、也可以隐藏, SetBlankStatus  创建组件，组件隐藏，可能会导致非预期效果, 应该打开组件再进行隐藏，统一一下就好了 SetBlankStatus
                    // 推荐使用移除组件
                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(CurComponent);
                    CurComponent = null;
                }
            }
            catch (Exception ex)
            {
                // Show an error message box to notify the user of the failure.
                UI.GetUI().NXMessageBox.Show("Hide Preview", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Unblanks the current component; after HidePreview CurComponent is null, so this then
        /// does nothing.
        /// </summary>
        public void ShowPreview()
        {
            try
            {
                if (CurComponent != null)
                {
                    ufs.Obj.SetBlankStatus(CurComponent.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
                }
            }
            catch (Exception ex)
            {
                // Show an error message box to notify the user of the failure.
                UI.GetUI().NXMessageBox.Show("Hide Preview", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Deletes the bodies from the latest Preview call; tags that are null or no longer resolve
        /// to an NXObject are skipped, and the list is emptied in every case.
        /// </summary>
        private void ClearTsag()
        {
            foreach (Tag tag in Tsag)
            {
                if (tag != Tag.Null)
                {
                    var taggedObject = NXObjectManager.Get(tag);
                    NXObject nXObject = taggedObject as NXObject;
                    if (nXObject != null)
                    {
                        ufs.Obj.DeleteObject(tag);
                    }
                }
            }
            Tsag.Clear();
        }

        /// <summary>
        /// Result of CreateFluteBody; when no body is built it stays at its default value, Tag.Null
        /// with a diameter of 0.
        /// </summary>
        private struct BodyCreationResult
        {
            public Tag GeometryTag;
            public Tag ConeTag;
            public double PreviousTopDiameter;
        }
    }
}
