/*
 * Builds and removes engraved text on electrode bodies in the work part. The public entry points
 * select a face or bodies, read the electrode attributes, and build an ordered list of text lines.
 * For most paths the config's EngravingRange flags choose those lines. The work part's WCS is then
 * turned to face the target face, a font size that fits the face is worked out, and a
 * CarveCharactersData is passed to CarveCharactersGraphic. Deletion removes faces carrying a
 * "Carve" attribute, and the multi-body refresh marks a target face, deletes the old text, carves
 * again and rolls back to an undo mark if any step fails. The WCS is the state these methods
 * share, so most paths save its origin and orientation first and set them back afterwards.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using ValvaNia.ElectrodeBase;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// Has only static members; apart from attributes on faces and bodies, the work part's WCS is
    /// the only state they share.
    /// </summary>
    public class CarveCharacters
    {
        /// <summary>
        /// Marker attribute names written on the face chosen for multi-body engraving; back and
        /// side modes use separate names, so a mark left by one mode is not picked up by the other.
        /// </summary>
        private const string MultiBodyBackCarveFace = "MtMultiBodyBackCarveFace";
        private const string MultiBodySideCarveFace = "MtMultiBodySideCarveFace";
        /// <summary>
        /// A face counts as aligned only when the Z component of its normal in the current WCS is
        /// within 1e-6 of 1, meaning it faces the WCS +Z axis.
        /// </summary>
        private const double CarveDirectionTolerance = 0.000001;
        /// <summary>
        /// Faces are treated as lying on one plane when their WCS Z values differ by at most 0.001;
        /// for example, 10.0004 and 10.0 match, while 10.002 and 10.0 do not.
        /// </summary>
        private const double CarvePlaneTolerance = 0.001;

        /// <summary>
        /// 在选中的面上(Z轴)创建 字符串
        /// </summary>
        /// <param name="texts"></param>
        /// <param name="fontSize"></param>
        public static void CreateCarveCharacters(string[] texts, double fontSize, bool isWorkstationEngraving = false)
        {
            UFSession theUfSession = UFSession.GetUFSession();
            // Returns Tag.Null when the user cancels, and then nothing is changed.
            Tag SelectObtag = SelectObjtctTools.SelectObject(@"Select face", @"Select face", SelectObjtctTools.SelectTypeEnum.Face);
            if (SelectObtag == Tag.Null)
            {
                return;
            }
            // The WCS is captured before drawing so it can be put back; here it is restored only
            // in the catch block, so after a successful draw the WCS stays as the drawer left it.
            Part workPart = Session.GetSession().Parts.Work;
            Point3d origin = workPart.WCS.Origin;
            Matrix3x3 element = workPart.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                CarveCharactersData carveChData = new CarveCharactersData();
                carveChData.FontSize = fontSize;
                carveChData.Texts.AddRange(texts);
                carveChData.IsWorkstationEngraving = isWorkstationEngraving;
                // The chosen face becomes WorkFace, and this path calls ManualCreate, unlike the
                // other paths, which call Create or TryCreate.
                carveChData.WorkFace = theUfSession.GetObjectManager().GetTaggedObject(SelectObtag) as Face;
                CarveCharactersGraphic drawer = new CarveCharactersGraphic(carveChData);
                drawer.ManualCreate();
            }
            catch (Exception)
            {
                // The exception is swallowed after the WCS is restored, so the user sees no
                // message.
                workPart.WCS.SetOriginAndMatrix(origin, element);
            }
        }




        /// <summary>
        /// 删除数铣字符
        /// </summary>
        public static void DeleteCarveCharacters()
        {
            // If the user cancels or selects nothing, the method returns with no change.
            Tag[] selectObjects = SelectObjtctTools.SelectObjects(ToolsRes.Please_select_the_entity, ToolsRes.Please_select_the_entity, SelectObjtctTools.SelectTypeEnum.Body);
            if (selectObjects == null || selectObjects.Length == 0)
            {
                return;
            }

            foreach (var tag in selectObjects)
            {
                // Each body is handled on its own, and the overload below swallows errors, so a
                // failure on one body does not stop the rest.
                DeleteCarveCharacters(tag);
            }
        }
        /// <summary>
        /// 删除数铣字符
        /// </summary>
        public static void DeleteCarveCharacters(Tag bodytag)
        {
            // By default workstation engravings are deleted along with the rest.
            DeleteCarveCharacters(bodytag, false);
        }

        /// <summary>
        /// 删除数铣字符
        /// </summary>
        public static void DeleteCarveCharacters(Tag bodytag, bool preserveWorkstationEngraving)
        {
            try
            {
                // The bool result is discarded and all exceptions are swallowed, so callers get no
                // signal about whether deletion happened.
                TryDeleteCarveCharacters(bodytag, preserveWorkstationEngraving);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true when the body has no "Carve" attribute or the deletion succeeded, and false
        /// only when face deletion returns null. The body-level "Carve" attribute gates all the
        /// work, and faces with their own "Carve" attribute are the ones removed.
        /// </summary>
        private static bool TryDeleteCarveCharacters(Tag bodytag, bool preserveWorkstationEngraving)
        {
            if (!PropertyTool.CheckPropertyExist(bodytag, "Carve"))
            {
                return true;
            }

            UFSession session = UFSession.GetUFSession();

            // faceTags holds every face of the body; each one is checked for the face-level
            // "Carve" attribute.
            session.Modl.AskBodyFaces(bodytag, out var faceTags);
            List<Face> deleteFaces = new List<Face>();
            bool preservedFace = false;

            foreach (var faceTag in faceTags)
            {
                if (!PropertyTool.CheckPropertyExist(faceTag, "Carve"))
                {
                    continue;
                }

                // When preserving, workstation faces are skipped, and the flag records that at
                // least one was kept.
                if (preserveWorkstationEngraving && IsWorkstationCarveFace(faceTag))
                {
                    preservedFace = true;
                    continue;
                }

                deleteFaces.Add(NXObjectManager.Get(faceTag) as Face);
            }

            if (deleteFaces.Count > 0)
            {
                // A null result from DeleteFace counts as failure; the method returns before
                // parameters or the body attribute are touched, so the body stays marked as
                // carved.
                if (BodyTools.DeleteFace(deleteFaces.ToArray()) == null)
                {
                    return false;
                }
                // Runs only when faces were actually removed.
                session.Modl.DeleteBodyParms(new Tag[] { bodytag });
            }

            // The body keeps its "Carve" attribute while any workstation face survives, so a later
            // delete still gets past the first check.
            if (!preservedFace)
            {
                PropertyTool.DeleteAttribute(bodytag, "Carve");
            }

            return true;
        }

        /// <summary>
        /// A face counts as a workstation engraving if it has the "WorkstationCarve" attribute or a
        /// "Carve" value made of "W" followed only by digits.
        /// </summary>
        private static bool IsWorkstationCarveFace(Tag faceTag)
        {
            if (PropertyTool.CheckPropertyExist(faceTag, "WorkstationCarve"))
            {
                return true;
            }

            // Older workstation engravings were recorded only by their attribute value, for example W40.
            string faceText = PropertyTool.GetAttribute(faceTag, "Carve") as string;
            // For example, "W7" matches, while "W", "w7" and "W7A" do not; a null or empty value
            // is rejected before the regex runs.
            if (string.IsNullOrEmpty(faceText) || !Regex.IsMatch(faceText, @"^W\d+$"))
            {
                return false;
            }
            // Writes the explicit attribute back, so the next check on this face returns at the
            // first test.
            PropertyTool.SetAttribute(faceTag, "WorkstationCarve", 1);
            return true;
        }

        /// <summary>
        /// 返回当前工位的数铣文字；没有工位时返回空字符串。
        /// </summary>
        public static string GetCurrentWorkstationText(NXOpen.NXObject electrodeObject)
        {
            // A null object gives an empty string, so callers can simply test for emptiness.
            if (electrodeObject == null)
            {
                return string.Empty;
            }

            var body = electrodeObject as NXOpen.Body;
            // A body that is an assembly occurrence reads attributes from its owning component;
            // any other object, or a body whose OwningComponent is null, reads them from itself.
            NXOpen.NXObject attributeSource = (NXOpen.NXObject)body?.OwningComponent ?? electrodeObject;
            var eleAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(attributeSource);
            int workpiecePosition = eleAttribute.WorkpiecePosition;
            return FormatWorkstationText(workpiecePosition);
        }

        private static string FormatWorkstationText(int workpiecePosition)
        {
            // Only positive positions produce text, made of the fixed prefix plus the number; for
            // example, 3 gives the prefix followed by "3", while 0 or −1 gives an empty string.
            return workpiecePosition > 0 ? "当前工位" + workpiecePosition : string.Empty;
        }

        /// <summary>
        /// 快速数铣
        /// </summary>
        public static void QuickCarveCharacters()
        {
            // The same selection pattern as DeleteCarveCharacters; each selected body is carved in
            // turn.
            Tag[] selectObjects = SelectObjtctTools.SelectObjects(ToolsRes.Please_select_the_entity, ToolsRes.Please_select_the_entity, SelectObjtctTools.SelectTypeEnum.Body);
            if (selectObjects == null || selectObjects.Length == 0)
            {
                return;
            }

            foreach (var tag in selectObjects)
            {
                QuickCarveCharacters(tag);
            }
        }

        /// <summary>
        /// 快速数铣
        /// </summary>
        public static void QuickCarveCharacters(Tag electrodeTag)
        {
            try
            {
                var theObject = NXObjectManager.Get(electrodeTag) as NXOpen.NXObject;
                if (theObject == null)
                {
                    UI.GetUI().NXMessageBox.Show(@"提示", NXMessageBox.DialogType.Information, CreateElectrodeBaseRes.CannotGetSelectedObject);
                    return;
                }

                // Attributes are read into a fresh ElectrodeAttribute; an empty Electorde_ID is
                // taken to mean the object is not an electrode.
                ElectrodeAttribute eleAttribute = new ElectrodeAttribute();
                PropertyTool.ReadPropertyToObject(eleAttribute, theObject);

                if (string.IsNullOrEmpty(eleAttribute.Electorde_ID))
                {
                    UI.GetUI().NXMessageBox.Show(@"提示", NXMessageBox.DialogType.Information, CreateElectrodeBaseRes.CannotReadElectrodeAttributeConfirmElectrode);
                    return;
                }

                // This path ignores the EngravingRange flags and always engraves the ID and the
                // gap line.
                ElectrodeCarveCharacters(electrodeTag, eleAttribute);
            }
            catch (Exception exception)
            {
                // Any exception is reported with both its message and its stack trace.
                UI.GetUI().NXMessageBox.Show(CreateElectrodeBaseRes.QuickCarveCharactersException, NXMessageBox.DialogType.Error, exception.Message + exception.StackTrace);
            }
        }

        /// <summary>
        /// 右键数铣字符
        /// </summary>
        public static void QuickCarveCharactersOnFace()
        {
            try
            {
                Tag faceTag = SelectObjtctTools.SelectObject(CreateElectrodeBaseRes.PleaseSelectCarveFace, CreateElectrodeBaseRes.PleaseSelectCarveFace, SelectObjtctTools.SelectTypeEnum.Face);
                if (faceTag == Tag.Null)
                {
                    return;
                }

                var face = NXObjectManager.Get(faceTag) as NXOpen.Face;
                if (face == null) return;

                // Attributes are read from the face's own body, not from an owning component.
                var body = face.GetBody();
                if (body == null)
                {
                    UI.GetUI().NXMessageBox.Show(@"提示", NXMessageBox.DialogType.Information, CreateElectrodeBaseRes.CannotGetFaceBody);
                    return;
                }

                NXOpen.NXObject theObject = body;
                ElectrodeAttribute eleAttribute = new ElectrodeAttribute();
                PropertyTool.ReadPropertyToObject(eleAttribute, theObject);

                if (string.IsNullOrEmpty(eleAttribute.Electorde_ID))
                {
                    UI.GetUI().NXMessageBox.Show(@"提示", NXMessageBox.DialogType.Information, CreateElectrodeBaseRes.CannotReadElectrodeAttributeConfirmFaceBelongs);
                    return;
                }

                // Passes the body's tag, so CarveOnFaceCore can look up workstation text from that
                // body.
                CarveOnFaceCore(body.Tag, faceTag, eleAttribute);
            }
            catch (Exception exception)
            {
                UI.GetUI().NXMessageBox.Show(CreateElectrodeBaseRes.QuickCarveCharactersException, NXMessageBox.DialogType.Error, exception.Message + exception.StackTrace);
            }
        }

        /// <summary>
        /// 右键“数铣字符”入口。
        /// </summary>
        public static void QuickCarveCharacters(Tag electrodeTag, Tag faceTag)
        {
            // Behaves like the one-argument overload, except that the carve face comes from the
            // caller rather than from the back face of the body.
            try
            {
                var theObject = NXObjectManager.Get(electrodeTag) as NXOpen.NXObject;
                if (theObject == null)
                {
                    UI.GetUI().NXMessageBox.Show(@"提示", NXMessageBox.DialogType.Information, "无法获取所选对象。");
                    return;
                }

                ElectrodeAttribute eleAttribute = new ElectrodeAttribute();
                PropertyTool.ReadPropertyToObject(eleAttribute, theObject);

                if (string.IsNullOrEmpty(eleAttribute.Electorde_ID))
                {
                    UI.GetUI().NXMessageBox.Show(@"提示", NXMessageBox.DialogType.Information, CreateElectrodeBaseRes.CannotReadElectrodeAttributeConfirmElectrode);
                    return;
                }

                CarveOnFaceCore(electrodeTag, faceTag, eleAttribute);
            }
            catch (Exception exception)
            {
                UI.GetUI().NXMessageBox.Show(CreateElectrodeBaseRes.QuickCarveCharactersException, NXMessageBox.DialogType.Error, exception.Message + exception.StackTrace);
            }
        }

        /// <summary>
        /// Builds the lines in a fixed order: workstation, ID, gap line, shake method, roughness.
        /// Each list entry is one line of text. It then places the WCS on the given face, fits a
        /// font size and carves, showing a message and returning if config is missing, no line is
        /// enabled or the text does not fit.
        /// </summary>
        private static void CarveOnFaceCore(Tag electrodeTag, Tag faceTag, ElectrodeAttribute eleAttribute)
        {
            var config = ConfigData.Config?.DefaultElectrodeBaseConfig;
            if (config == null)
            {
                UI.GetUI().NXMessageBox.Show(@"提示", NXMessageBox.DialogType.Information, CreateElectrodeBaseRes.CannotReadElectrodeBaseConfig);
                return;
            }

            var engravingRange = config.EngravingRange;
            // SparkGap, ProcessingCount and ElectrodeDischargeShakingMode map to showFine,
            // showSemiFinish and showMold.
            bool showElectrodeId = engravingRange.HasFlag(EngravingRangeType.ElectrodeID);
            bool showFine = engravingRange.HasFlag(EngravingRangeType.SparkGap);
            bool showSemiFinish = engravingRange.HasFlag(EngravingRangeType.ProcessingCount);
            bool showMold = engravingRange.HasFlag(EngravingRangeType.ElectrodeDischargeShakingMode);
            // The ID is formatted through the configured pattern whether or not it will be shown.
            string electrodeId = FormatEngravingElectrodeId(eleAttribute.Electorde_ID, config.Regularexpressionfornumberingofengravingelectrodes);

            List<string> texts = new List<string>();

            if (engravingRange.HasFlag(EngravingRangeType.CurrentWorkstation))
            {
                string workstationText = GetCurrentWorkstationText(NXObjectManager.Get(electrodeTag) as NXOpen.NXObject);
                if (!string.IsNullOrEmpty(workstationText))
                {
                    texts.Add(workstationText);
                }
            }

            if (showElectrodeId && !string.IsNullOrEmpty(electrodeId))
            {
                texts.Add(electrodeId);
            }

            if (showFine || showSemiFinish)
            {
                List<string> gapTexts = new List<string>();
                // The SparkGap flag is passed as showSparkGap and the ProcessingCount flag as
                // showQuantity, so together they choose the format for all three F, R and S
                // entries. The entries are joined in F, R, S order into one text.
                AddConfiguredGapText(gapTexts, eleAttribute.Fine_Gap, eleAttribute.Fine_Count, "F", showFine, showSemiFinish);
                AddConfiguredGapText(gapTexts, eleAttribute.Rough_Gap, eleAttribute.Rough_Count, "R", showFine, showSemiFinish);
                AddConfiguredGapText(gapTexts, eleAttribute.Semi_Finish_Gap, eleAttribute.Semi_Finish_Count, "S", showFine, showSemiFinish);
                if (gapTexts.Count > 0)
                {
                    // For example, with both flags on, F 0.1/2, R 0.3/1 and an S count of 0 give
                    // the single line "0.1/2F 0.3/1R".
                    texts.Add(string.Join(" ", gapTexts));
                }
            }

            if (showMold && !string.IsNullOrWhiteSpace(eleAttribute.Shake_Method))
            {
                texts.Add(eleAttribute.Shake_Method);
            }

            if (engravingRange.HasFlag(EngravingRangeType.DischargeRoughnessVdi) && !string.IsNullOrWhiteSpace(eleAttribute.Surface_Roughness))
            {
                // Roughness is trimmed, while Shake_Method is added exactly as stored.
                texts.Add(eleAttribute.Surface_Roughness.Trim());
            }

            if (texts.Count == 0)
            {
                UI.GetUI().NXMessageBox.Show(@"提示", NXMessageBox.DialogType.Information, CreateElectrodeBaseRes.NoCarveContentConfigured);
                return;
            }

            var workPart = Session.GetSession().Parts.Work;
            // The original WCS is saved here and restored on both the too-small exit and the
            // normal exit.
            var origin = workPart.WCS.CoordinateSystem.Origin;
            var element = workPart.WCS.CoordinateSystem.Orientation.Element;

            var faceData = new FaceData(faceTag);

            var m3 = CalcTools.GetFaceM3(faceData.NxTag);
            var workP3 = new Point3d(faceData.AbsPoint[0], faceData.AbsPoint[1], faceData.AbsPoint[2]);
            // The WCS origin is set to the face's point and its axes to the face matrix, so the
            // box below measures the face in its own axes.
            workPart.WCS.SetOriginAndMatrix(workP3, m3);

            var dataBox = new DetailedBox(faceData.NxTag, Tag.Null);
            double fontSize;
            // Fails when the lines cannot fit the face's WCS length and width; the message passes
            // the width first, then the length.
            if (!CarveCharactersData.TryCalculateAutoFontSize(texts, dataBox.WcsLength, dataBox.WcsWidth, out fontSize))
            {
                UI.GetUI().NXMessageBox.Show(CreateElectrodeBaseRes.CarveHint, NXMessageBox.DialogType.Information, string.Format(CreateElectrodeBaseRes.BaseSizeTooSmallForCarve, dataBox.WcsWidth, dataBox.WcsLength));
                workPart.WCS.SetOriginAndMatrix(origin, element);
                return;
            }

            var carveChData = new CarveCharactersData();
            carveChData.FontSize = fontSize;
            carveChData.Texts.AddRange(texts);
            carveChData.WorkP3 = workP3;
            carveChData.WorkM3 = m3;
            carveChData.WorkFace = NXObjectManager.Get(faceTag) as Face;
            // A configured depth of zero or below falls back to 0.5.
            carveChData.Depth = config.EngravingDepth > 0 ? config.EngravingDepth : 0.5;

            var drawer = new CarveCharactersGraphic(carveChData);
            drawer.Create();

            workPart.WCS.SetOriginAndMatrix(origin, element);
        }

        /// <summary>
        /// 直接方式生成电极数铣字符
        /// </summary>
        public static void ElectrodeCarveCharacters(Tag electrodeTag, ElectrodeAttribute eleAttribute)
        {
            // Adds only the entries whose count is positive, always as gap/count plus suffix; for
            // example, Fine_Gap 0.15 with Fine_Count 2 gives "0.15/2F".
            List<string> gapConditions = new List<string>();

            if (eleAttribute.Fine_Count > 0)
            {
                gapConditions.Add($"{eleAttribute.Fine_Gap}/{eleAttribute.Fine_Count}" + "F");
            }
            if (eleAttribute.Rough_Count > 0)
            {
                gapConditions.Add($"{eleAttribute.Rough_Gap}/{eleAttribute.Rough_Count}" + "R");
            }
            if (eleAttribute.Semi_Finish_Count > 0)
            {
                gapConditions.Add($"{eleAttribute.Semi_Finish_Gap}/{eleAttribute.Semi_Finish_Count}" + "S");
            }

            // When the config or its pattern is missing, the ID comes back unchanged.
            string electrodeId = FormatEngravingElectrodeId(eleAttribute.Electorde_ID,
                ConfigData.Config?.DefaultElectrodeBaseConfig?.Regularexpressionfornumberingofengravingelectrodes);
            string gapText = string.Join(" ", gapConditions);
            List<string> texts = new List<string>();
            if (!string.IsNullOrWhiteSpace(electrodeId)) texts.Add(electrodeId);
            if (!string.IsNullOrWhiteSpace(gapText)) texts.Add(gapText);
            // Uses a fixed depth of 0.5 here, not the configured EngravingDepth.
            CarveElectrodeTexts(electrodeTag, texts, 0.5);
        }

        /// <summary>
        /// 按当前基体配置刷新多体电极的数铣内容。
        /// </summary>
        public static void ElectrodeCarveCharactersByConfig(Tag electrodeTag, ElectrodeAttribute eleAttribute, int? currentWorkpiecePosition = null)
        {
            // Returns silently when the config is missing, multi-body engraving is switched off,
            // or no attributes were given.
            var config = ConfigData.Config?.DefaultElectrodeBaseConfig;
            if (config == null || !config.IsMultiBodyCarveCharacters || eleAttribute == null)
            {
                return;
            }

            var engravingRange = config.EngravingRange;
            var texts = new List<string>();

            if (engravingRange.HasFlag(EngravingRangeType.CurrentWorkstation))
            {
                // The workstation text is added even when empty and is removed later by RemoveAll;
                // a supplied position is used as given, without reading attributes.
                texts.Add(currentWorkpiecePosition.HasValue
                    ? FormatWorkstationText(currentWorkpiecePosition.Value)
                    : GetCurrentWorkstationText(NXObjectManager.Get(electrodeTag) as NXOpen.NXObject));
            }
            // Gap_Offset_Body decides which of the two definition texts applies, so at most one of
            // them is added.
            if (eleAttribute.Gap_Offset_Body && engravingRange.HasFlag(EngravingRangeType.SparkGapDeductDefinition)
                && !string.IsNullOrWhiteSpace(config.SparkGapDeductDefinition))
            {
                texts.Add(config.SparkGapDeductDefinition);
            }
            else if (!eleAttribute.Gap_Offset_Body && engravingRange.HasFlag(EngravingRangeType.NonSparkGapDeductDefinition)
                     && !string.IsNullOrWhiteSpace(config.NonSparkGapDeductDefinition))
            {
                texts.Add(config.NonSparkGapDeductDefinition);
            }

            if (engravingRange.HasFlag(EngravingRangeType.ElectrodeID))
            {
                string electrodeId = FormatEngravingElectrodeId(eleAttribute.Electorde_ID,
                    config.Regularexpressionfornumberingofengravingelectrodes);
                if (!string.IsNullOrWhiteSpace(electrodeId)) texts.Add(electrodeId);
            }

            bool showFine = engravingRange.HasFlag(EngravingRangeType.SparkGap);
            bool showSemiFinish = engravingRange.HasFlag(EngravingRangeType.ProcessingCount);
            if (showFine || showSemiFinish)
            {
                List<string> gapTexts = new List<string>();
                AddConfiguredGapText(gapTexts, eleAttribute.Fine_Gap, eleAttribute.Fine_Count, "F", showFine, showSemiFinish);
                AddConfiguredGapText(gapTexts, eleAttribute.Rough_Gap, eleAttribute.Rough_Count, "R", showFine, showSemiFinish);
                AddConfiguredGapText(gapTexts, eleAttribute.Semi_Finish_Gap, eleAttribute.Semi_Finish_Count, "S", showFine, showSemiFinish);
                if (gapTexts.Count > 0) texts.Add(string.Join(" ", gapTexts));
            }
            if (engravingRange.HasFlag(EngravingRangeType.ElectrodeDischargeShakingMode) && !string.IsNullOrWhiteSpace(eleAttribute.Shake_Method))
            {
                texts.Add(eleAttribute.Shake_Method);
            }
            if (engravingRange.HasFlag(EngravingRangeType.DischargeRoughnessVdi)
                && !string.IsNullOrWhiteSpace(eleAttribute.Surface_Roughness))
            {
                texts.Add(eleAttribute.Surface_Roughness.Trim());
            }
            // Drops the empty workstation text and any other blank entry before the count check.
            texts.RemoveAll(string.IsNullOrWhiteSpace);
            if (texts.Count == 0)
            {
                return;
            }

            double depth = config.EngravingDepth > 0 ? config.EngravingDepth : 0.5;
            // The face mode comes from config.CarveFaceEnum, and the body is taken from the
            // electrode tag.
            RefreshMultiBodyCarve(NXObjectManager.Get(electrodeTag) as Body, texts, depth, config.CarveFaceEnum);
        }

        /// <summary>
        /// 按用户配置的正则表达式格式化电极编号。配置为空时保留原始值。
        /// </summary>
        internal static string FormatEngravingElectrodeId(string electrodeId, string pattern)
        {
            // A null or blank pattern returns the ID as given, which may itself be null.
            if (string.IsNullOrWhiteSpace(pattern))
            {
                return electrodeId;
            }
            return PubTools.GetRegexByValue(electrodeId, pattern);
        }

        private static void AddConfiguredGapText(List<string> texts, double gap, int count, string suffix,
            bool showSparkGap, bool showQuantity)
        {
            // Empty results are not added, so no blank entry is left to be joined into the gap
            // line.
            string text = FormatConfiguredGapText(gap, count, suffix, showSparkGap, showQuantity);
            if (!string.IsNullOrEmpty(text))
            {
                texts.Add(text);
            }
        }

        /// <summary>
        /// 按配置生成 F/S/R 参数文字。
        /// 火花余量和数量同时开启后再原样拼接；只开启任一项时只输出该项。
        /// </summary>
        internal static string FormatConfiguredGapText(double gap, int count, string suffix,
            bool showSparkGap, bool showQuantity)
        {
            // A count of zero or below gives empty text whatever the flags are.
            if (count <= 0)
            {
                return string.Empty;
            }
            // With gap 0.2, count 3 and suffix F: both flags give "0.2/3F", only the spark gap
            // gives "0.2/F", only the count gives "3F", and neither gives "". The gap is formatted
            // by interpolation, so the current culture decides the decimal separator.
            if (showSparkGap && showQuantity)
            {
                return $"{gap}/{count}{suffix}";
            }
            if (showSparkGap)
            {
                return $"{gap}/{suffix}";
            }
            if (showQuantity)
            {
                return $"{count}{suffix}";
            }
            return string.Empty;
        }

        /// <summary>
        /// Keeps the current WCS origin but takes the electrode's back orientation, turns so the
        /// longer side runs along X, chooses the face set by config, then carves.
        /// </summary>
        private static void CarveElectrodeTexts(Tag electrodeTag, List<string> texts, double depth)
        {
            if (texts == null || texts.Count == 0) return;
            var workPart = Session.GetSession().Parts.Work;
            var origin = workPart.WCS.CoordinateSystem.Origin;

            // If the back orientation cannot be found, the method returns before the WCS is
            // changed.
            if (!CalcTools.GetElectrodeBackM3x3(electrodeTag, out var workM3)) return;
            workPart.WCS.SetOriginAndMatrix(origin, workM3);

            var dataBox = new DetailedBox(electrodeTag, Tag.Null);
            // Rounding to two decimals stops tiny differences from causing a turn; for example,
            // width 20.004 and length 20.001 both round to 20.00, so no rotation happens. The 270°
            // turn about Z swaps the X and Y roles, putting the longer side along X.
            if (Math.Round(dataBox.WcsWidth, 2) > Math.Round(dataBox.WcsLength, 2))
            {
                workPart.WCS.Rotate(NXOpen.WCS.Axis.ZPositive, 270);
            }

            var topFaceTag = BodyTools.GetBodyTopFaceTag(electrodeTag);
            if (topFaceTag == Tag.Null) return;

            var baseSideFaces = GetBaseSideFaces(electrodeTag);
            FaceData faceData = null;
            // Reads the config here without null checks, unlike the callers that use
            // null-conditional access.
            var carveFaceEnum = ConfigData.Config.DefaultElectrodeBaseConfig.CarveFaceEnum;
            switch (carveFaceEnum)
            {
                case ElectrodeBaseCarveFaceEnum.BackFace:
                    faceData = new FaceData(topFaceTag);
                    break;
                case ElectrodeBaseCarveFaceEnum.SideFace:
                    if (baseSideFaces.Count == 0) return;
                    // Turning 90° about X makes the new Z point along the former −Y; the 180° turn
                    // about Z then reverses X and Y while Z stays the same.
                    workPart.WCS.Rotate(NXOpen.WCS.Axis.XPositive, 90);
                    workPart.WCS.Rotate(NXOpen.WCS.Axis.ZPositive, 180);
                    // Takes the first side face whose WCS normal Z, rounded to 7 places, is
                    // positive; if none is, faceData is left at the last face checked.
                    foreach (var theTag in baseSideFaces)
                    {
                        faceData = new FaceData(theTag);
                        if (Math.Round(faceData.WcsDirection[2], 7) > 0)
                        {
                            break;
                        }
                    }
                    break;
                default:
                    faceData = new FaceData(topFaceTag);
                    break;
            }

            // The result is ignored, and afterwards the WCS keeps the saved origin with the back
            // orientation rather than the orientation held before the call.
            TryCarveElectrodeTextsOnFace(workPart, faceData, texts, depth);
            workPart.WCS.SetOriginAndMatrix(origin, workM3);
        }

        /// <summary>
        /// The caller must orient the WCS first: the face box is measured in the current WCS and
        /// that orientation becomes WorkM3. Returns false after a message when the text does not
        /// fit; otherwise it returns what TryCreate returns.
        /// </summary>
        private static bool TryCarveElectrodeTextsOnFace(Part workPart, FaceData faceData, List<string> texts, double depth)
        {
            var dataBox = new DetailedBox(faceData.NxTag, Tag.Null);
            double fontSize;
            if (!CarveCharactersData.TryCalculateAutoFontSize(texts, dataBox.WcsLength, dataBox.WcsWidth, out fontSize))
            {
                UI.GetUI().NXMessageBox.Show(CreateElectrodeBaseRes.CarveHint, NXMessageBox.DialogType.Information, string.Format(CreateElectrodeBaseRes.BaseSizeTooSmallForCarve, dataBox.WcsWidth, dataBox.WcsLength));
                return false;
            }

            var carveChData = new CarveCharactersData();
            carveChData.FontSize = fontSize;
            carveChData.Texts.AddRange(texts);
            carveChData.Depth = depth;
            carveChData.WorkP3 = new Point3d(faceData.AbsPoint[0], faceData.AbsPoint[1], faceData.AbsPoint[2]);
            carveChData.WorkM3 = workPart.WCS.CoordinateSystem.Orientation.Element;
            carveChData.WorkFace = NXOpen.Utilities.NXObjectManager.Get(dataBox.Tag) as Face;
            var drawer = new CarveCharactersGraphic(carveChData);
            return drawer.TryCreate();
        }

    /// <summary>
        /// 获取基体侧面
        /// </summary>
        /// <returns></returns>
        private static List<Tag> GetBaseSideFaces(Tag tag)
        {
            var workBody = NXObjectManager.Get(tag) as Body;

            var allFaces = workBody.GetFaces();

            List<Tag> sideTags = new List<Tag>();

            foreach (var face in allFaces)
            {
                // Only planar faces are considered; "DatumPlan" excludes a face, and "DatumFace"
                // is required to include it.
                if (face.SolidFaceType != Face.FaceType.Planar)
                {
                    continue;
                }
                var faceTag = face.Tag;
                if (PropertyTool.CheckPropertyExist(face, "DatumPlan")) continue;

                if (PropertyTool.CheckPropertyExist(face, "DatumFace"))
                {
                    sideTags.Add(faceTag);
                }
            }

            return sideTags;
        }

        /// <summary>
        /// Sets the WCS the same way as the refresh, filters the candidate faces (the back face
        /// tag, or the side tags in side mode), and writes the marker on the first aligned one. If
        /// none is aligned, nothing is marked; the finally block restores the WCS either way.
        /// </summary>
        internal static void MarkMultiBodyCarveFace(Body body, Matrix3x3 baseMatrix, Tag backFaceTag,
            List<Tag> sideFaceTags, ElectrodeBaseCarveFaceEnum mode)
        {
            var workPart = Session.GetSession().Parts.Work;
            var origin = workPart.WCS.CoordinateSystem.Origin;
            var matrix = workPart.WCS.CoordinateSystem.Orientation.Element;
            bool side = mode == ElectrodeBaseCarveFaceEnum.SideFace;
            try
            {
                SetMultiBodyCarveWcs(workPart, body, origin, baseMatrix, side);
                var faces = body.GetFaces().Where(face =>
                    (side ? sideFaceTags.Contains(face.Tag) : face.Tag == backFaceTag));
                var target = GetAlignedCarveFaces(faces).FirstOrDefault();
                if (target != null)
                {
                    PropertyTool.SetAttribute(target.NxTag, side ? MultiBodySideCarveFace : MultiBodyBackCarveFace, 1);
                }
            }
            finally
            {
                workPart.WCS.SetOriginAndMatrix(origin, matrix);
            }
        }

        private static void RefreshMultiBodyCarve(Body body, List<string> texts, double depth, ElectrodeBaseCarveFaceEnum mode)
        {
            var session = Session.GetSession();
            var workPart = session.Parts.Work;
            // The origin is read through WCS.Origin here; the other methods read
            // CoordinateSystem.Origin.
            var origin = workPart.WCS.Origin;
            var matrix = workPart.WCS.CoordinateSystem.Orientation.Element;
            bool side = mode == ElectrodeBaseCarveFaceEnum.SideFace;
            string marker = side ? MultiBodySideCarveFace : MultiBodyBackCarveFace;

            try
            {
                Matrix3x3 backMatrix;
                if (!CalcTools.GetElectrodeBackM3x3(body.Tag, out backMatrix))
                {
                    ShowMultiBodyCarveWarning();
                    return;
                }

                SetMultiBodyCarveWcs(workPart, body, origin, backMatrix, side);
                var faces = body.GetFaces();
                // GetMarkedCarveFace returns the largest marked aligned face, and only when all
                // marked candidates share one plane.
                var markedFaces = faces.Where(face => PropertyTool.CheckPropertyExist(face, marker)).ToArray();
                FaceData target = GetMarkedCarveFace(markedFaces);
                // The legacy lookup runs only when no face carries the marker at all; marked faces
                // that are not coplanar skip it and go straight to asking the user.
                if (markedFaces.Length == 0)
                {
                    // Without a marked face, fall back to the legacy marker only when exactly one face matches.
                    string legacyMarker = side ? "DatumFace" : "ZDirPlan";
                    var legacyFaces = GetAlignedCarveFaces(faces.Where(face =>
                        PropertyTool.CheckPropertyExist(face, legacyMarker) &&
                        (!side || !PropertyTool.CheckPropertyExist(face, "DatumPlan"))))
                        .ToList();
                    if (legacyFaces.Count == 1) target = legacyFaces[0];
                }
                if (target == null)
                {
                    Tag userSelectedFaceTag = SelectObjtctTools.SelectObject(CarveCharactersRes.SelectMultiBodyCarveFace, CarveCharactersRes.Engraving_prompt, SelectObjtctTools.SelectTypeEnum.Face);
                    if (userSelectedFaceTag == Tag.Null)
                    {
                        return;
                    }
                    var selectedFace = NXObjectManager.Get(userSelectedFaceTag) as Face;
                    // For a body that is not an occurrence, a face picked in the assembly is
                    // mapped to its prototype so its tag can match the body's own faces.
                    if (!body.IsOccurrence && selectedFace?.Prototype is Face prototypeFace)
                    {
                        selectedFace = prototypeFace;
                    }
                    // The picked face must also be planar, face +Z and have no "Carve" attribute,
                    // or a warning is shown.
                    target = GetAlignedCarveFaces(faces.Where(face => face.Tag == selectedFace?.Tag)).FirstOrDefault();
                    if (target == null)
                    {
                        ShowMultiBodyCarveWarning();
                        return;
                    }
                }

                // Every change from here on can be rolled back to this mark.
                var undoMark = session.SetUndoMark(Session.MarkVisibility.Visible, "Refresh multi-tooth engraving");
                bool completed = false;
                try
                {
                    // The plane height is captured first, because deleting and carving replace
                    // faces and target's tag may stop existing; the face is found again by this
                    // height.
                    double planeZ = target.WcsPoint[2];
                    // Only the target keeps the marker, so later refreshes find a single marked
                    // face.
                    foreach (var face in markedFaces.Where(face => face.Tag != target.NxTag))
                    {
                        PropertyTool.DeleteAttribute(face.Tag, marker);
                    }
                    PropertyTool.SetAttribute(target.NxTag, marker, 1);
                    // Workstation engravings are preserved; a deletion failure rolls everything
                    // back through the finally block.
                    if (!TryDeleteCarveCharacters(body.Tag, true))
                    {
                        ShowMultiBodyCarveWarning();
                        return;
                    }
                    target = GetCarveFaceOnPlane(body, marker, planeZ);
                    if (target == null)
                    {
                        ShowMultiBodyCarveWarning();
                        return;
                    }
                    // A fit failure has already shown its own message, so no warning is added;
                    // completed stays false and the changes are undone.
                    if (!TryCarveElectrodeTextsOnFace(workPart, target, texts, depth))
                    {
                        return;
                    }
                    // Carving changes the face, so it is found again as the largest marked face on
                    // the plane or the only face there.
                    target = GetCarveFaceOnPlane(body, marker, planeZ);
                    if (target == null)
                    {
                        ShowMultiBodyCarveWarning();
                        return;
                    }
                    // Marks the carved face again, in case the face left after carving lacks the
                    // marker.
                    PropertyTool.SetAttribute(target.NxTag, marker, 1);
                    completed = true;
                }
                finally
                {
                    // Any early return or exception undoes back to the mark, and the mark is
                    // deleted on every exit.
                    if (!completed)
                    {
                        session.UndoToMark(undoMark, null);
                    }
                    session.DeleteUndoMark(undoMark, null);
                }
            }
            finally
            {
                workPart.WCS.SetOriginAndMatrix(origin, matrix);
            }
        }

        /// <summary>
        /// Keeps the given origin, applies the base matrix, turns 270° about Z when the body is
        /// wider than it is long, and in side mode tilts the WCS as CarveElectrodeTexts does.
        /// </summary>
        private static void SetMultiBodyCarveWcs(Part workPart, Body body, Point3d origin, Matrix3x3 baseMatrix, bool side)
        {
            workPart.WCS.SetOriginAndMatrix(origin, baseMatrix);
            var dataBox = new DetailedBox(body.Tag, Tag.Null);
            if (Math.Round(dataBox.WcsWidth, 2) > Math.Round(dataBox.WcsLength, 2))
            {
                workPart.WCS.Rotate(NXOpen.WCS.Axis.ZPositive, 270);
            }
            if (side)
            {
                workPart.WCS.Rotate(NXOpen.WCS.Axis.XPositive, 90);
                workPart.WCS.Rotate(NXOpen.WCS.Axis.ZPositive, 180);
            }
        }

        /// <summary>
        /// Keeps planar faces with no "Carve" attribute whose normal faces WCS +Z; the normal is
        /// read in the current WCS, so the WCS must be set before enumerating.
        /// </summary>
        private static IEnumerable<FaceData> GetAlignedCarveFaces(IEnumerable<Face> faces)
        {
            return faces
                .Where(face => face.SolidFaceType == Face.FaceType.Planar && !PropertyTool.CheckPropertyExist(face, "Carve"))
                .Select(face => new FaceData(face.Tag))
                .Where(face => Math.Abs(face.WcsDirection[2] - 1d) <= CarveDirectionTolerance);
        }

        /// <summary>
        /// For example, marked faces at Z 5.0 and 5.0005 with areas 30 and 40 give the area-40
        /// face; faces at 5.0 and 6.0 give null.
        /// </summary>
        private static FaceData GetMarkedCarveFace(IEnumerable<Face> markedFaces)
        {
            var candidates = GetAlignedCarveFaces(markedFaces).ToList();
            if (candidates.Count == 0)
            {
                return null;
            }
            // The first candidate's height is the reference plane that the others are compared
            // with.
            double planeZ = candidates[0].WcsPoint[2];
            return candidates.All(face => Math.Abs(face.WcsPoint[2] - planeZ) <= CarvePlaneTolerance)
                ? candidates.OrderByDescending(face => face.FaceArea).First()
                : null;
        }

        /// <summary>
        /// Searches aligned faces within CarvePlaneTolerance of planeZ in the current WCS.
        /// </summary>
        private static FaceData GetCarveFaceOnPlane(Body body, string marker, double planeZ)
        {
            var facesOnPlane = GetAlignedCarveFaces(body.GetFaces())
                .Where(face => Math.Abs(face.WcsPoint[2] - planeZ) <= CarvePlaneTolerance)
                .ToList();
            var target = facesOnPlane
                .Where(face => PropertyTool.CheckPropertyExist(face.NxTag, marker))
                .OrderByDescending(face => face.FaceArea)
                .FirstOrDefault();
            // Without a marked face on the plane, the only face there is used; two or more
            // unmarked faces give null.
            return target ?? (facesOnPlane.Count == 1 ? facesOnPlane[0] : null);
        }

        /// <summary>
        /// Shared warning for every failed refresh step except a text that does not fit, which has
        /// its own message.
        /// </summary>
        private static void ShowMultiBodyCarveWarning()
        {
            UI.GetUI().NXMessageBox.Show(CarveCharactersRes.Engraving_prompt, NXMessageBox.DialogType.Warning,
                CarveCharactersRes.MultiBodyCarveRefreshFailed);
        }
    }
}
