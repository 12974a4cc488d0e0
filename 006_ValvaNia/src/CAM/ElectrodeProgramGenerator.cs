/*
 * Builds NX CAM operations for one electrode from a list of operation items, inside the work
 * part's CAM setup. Generate first makes sure a CAM session and setup exist and that the template
 * has operation subtypes. It then matches each item's name to a step group of the working scheme
 * and gets a tool for it. When HasExistingOperation is set it copies an existing operation;
 * otherwise it creates one from the template and adds geometry, strategy, scheme and user
 * attributes. Text operations also get a drafting note near the datum face. Each successful
 * operation goes into the list Generate returns.
 */
using GalnoZo.CAM;
using GalnoZo.Config;
using ValvaNia.CAM.Data;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using static NXOpen.CAM.OperationCollection;

namespace ValvaNia.CAM
{
    public class ElectrodeProgramGenerator
    {
        /// <summary>
        /// Built fresh in the constructor; its first body on the electrode layer supplies
        /// electrodeAttribute.
        /// </summary>
        public ElectrodeProgram electrodeProgram;
        private ElectrodeProgramHelper camHelper;
        /// <summary>
        /// Read once in the constructor. Its Electorde_ID names the geometry group and is the
        /// default engraving text, so when it is null or has no ID, no new operations are created.
        /// </summary>
        private DormeTia.ElectrodeAttribute electrodeAttribute;
        private Part WorkPart;

        public ElectrodeProgramData Data { get; set; }
        public List<OperationItemData> OperationData { get; set; }
        /// <summary>
        /// Passed to tool validation, tool creation and the spark settings of copied operations.
        /// </summary>
        public double SparkGap { get; set; }
        /// <summary>
        /// Parent program group that every created or copied operation is placed in.
        /// </summary>
        public NXOpen.CAM.NCGroup NcGroup { get; set; }
        /// <summary>
        /// Chooses the path for every item in one Generate call: copy an existing operation, or
        /// create a new one from the template.
        /// </summary>
        public bool HasExistingOperation { get; set; }
        /// <summary>
        /// Used only when an item's step type gives no electrode type index; see MapStageToEleType.
        /// </summary>
        public string Stage { get; set; }

        private List<NXOpen.CAM.Operation> GeneratedOperations { get; set; }
        private NXOpen.CAM.CAMSetup CamSetup { get; set; }
        private CamConfig Config { get; set; }

        public CreateTextNodeData TextConfig { get; set; }
        private WorkingScheme WorkingScheme { get; set; }

        public AutoCamStockTypeEnum StockType { get; set; } = AutoCamStockTypeEnum.None;

        /// <summary>
        /// Filled by InitCamSetup with the template's operation subtypes; an empty result stops
        /// Generate.
        /// </summary>
        private string[] operationSubtypes = new string[] { };

        public ElectrodeProgramGenerator(
            ElectrodeProgramData data,
            WorkingScheme workingScheme,
            List<OperationItemData> operationData
        )
        {
            // The constructor needs the work part to be loaded, and bodiesOnElectrodeLayer must
            // hold at least one body, or indexing it throws. CamSetup read here may still be null;
            // InitCamSetup reads it again later and creates it if needed.
            this.Data = data;
            this.WorkingScheme = workingScheme;
            this.OperationData = operationData;
            this.GeneratedOperations = new List<NXOpen.CAM.Operation>();
            this.Config = new CamConfig();
            // Template file used both to create the CAM setup and as the source of operation
            // templates.
            this.Config.AutoCamTemplateFileName = "LanrelorCamV1";
            this.CamSetup = NXOpen.Session.GetSession().Parts.Work.CAMSetup;
            this.camHelper = new ElectrodeProgramHelper(this.Data, this.WorkingScheme);
            this.electrodeProgram = new ElectrodeProgram();
            this.electrodeAttribute = PropertyTool.GetProperty<DormeTia.ElectrodeAttribute>(this.electrodeProgram.bodiesOnElectrodeLayer[0]);
            this.WorkPart = NXOpen.Session.GetSession().Parts.Work;
        }

        public List<NXOpen.CAM.Operation> Generate()
        {

            // The same list instance is cleared and returned, so a repeat call empties the list a
            // caller got earlier.
            GeneratedOperations.Clear();

            if (OperationData == null || OperationData.Count == 0)
            {
                return GeneratedOperations;
            }
            // A failed setup returns the empty list, and no items are processed.
            if (!InitCam()) return GeneratedOperations;

            foreach (OperationItemData item in OperationData)
            {
                // Items without a name cannot be matched to a step group, so they are skipped
                // silently.
                if (item == null || string.IsNullOrEmpty(item.OperationName))
                    continue;

                ProcessOperationItem(item);
            }

            // 刷新视图
            UFSession.GetUFSession().UiOnt.SwitchView(UFUiOnt.TreeMode.ProgramOrder);
            // Switches the operation navigator to program order and refreshes it, so the new
            // operations show under their program group.
            UFSession.GetUFSession().UiOnt.Refresh();

            return GeneratedOperations;
        }

        /// <summary>
        /// 处理单个操作项
        /// </summary>
        private void ProcessOperationItem(OperationItemData item)
        {
            // 第一步：清理操作名称（如果存在）
            string cleanedOperationName = CleanOperationName1(item.OperationName);

            // 第二步：根据清理后的名称查找对应的工步
            var stepGroup = WorkingScheme?.FindGroupByName(cleanedOperationName);

            // 第三步：如果工步未找到，恢复原始名称
            if (stepGroup == null)
            {
                // The original name is kept only for the debug message, because the next check
                // also returns.
                cleanedOperationName = item.OperationName;  // 恢复原始名称
            }

            // 第四步：如果工步未找到，跳过该操作项
            if (stepGroup == null)
            {
                Debug.WriteLine($"未找到工步定义: {cleanedOperationName}");
                return;
            }

            // 第五步：根据工步获取电极类型索引
            int eleTypeIndex = GetElectrodeTypeIndex(stepGroup.StepType);

            // 第六步：创建或获取刀具
            var tool = camHelper.ValidateTool(item.DefaultTool, this.StockType, SparkGap);

            // An existing tool that passes validation is reused. Otherwise a tool is built from
            // the scheme's tool library with the spark gap applied.
            if (tool == null)
            {
                // 创建新刀具
                tool = CAMOperationMethod.CreateTool(item.DefaultTool, WorkingScheme.ToolLibrary, SparkGap, "LanrelorCamV1");
            }
            if (tool == null)
            {
                // 工具创建失败，跳过该操作项
                return;
            }

            // 第七步：根据操作类型选择处理方式
            if (HasExistingOperation)
            {
                // The copy is found by the cleaned name but renamed to the item's full name.
                ProcessAsCopy(item, cleanedOperationName, tool);
            }
            else
            {
                ProcessAsNew(item, cleanedOperationName, tool, eleTypeIndex);
            }
        }

        /// <summary>
        /// 清理操作名称，去掉数字序号和编程坐标系
        /// </summary>
        private static string CleanOperationName(string name)
        {
            // 先去掉结尾的数字序号（连续处理）
            string previous;
            // Repeats until nothing more is removed, so stacked suffixes go one per pass and case
            // is ignored. For example, "PLANAR_FINISH_2-F1" becomes "PLANAR_FINISH_2", then
            // "PLANAR_FINISH". A plain trailing number such as "ROUGH3" also loses its digits.
            do
            {
                previous = name;
                name = System.Text.RegularExpressions.Regex.Replace(name, @"(_COPY\d*|_?\d+|-[RFS]\d*)$", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            } while (name != previous);

            return name;
        }

        /// <summary>
        /// 清理操作名称，去掉X-R1、X-F1、X-S1等，保留_COPY
        /// </summary>
        private static string CleanOperationName1(string name)
        {
            // X-R1、X-F1、X-S1这类 - 前面R、F、S后面是数字就去掉
            string previous;
            // Removes only trailing -R/-F/-S markers, so "_COPY" and numbers stay and the name can
            // still match a step group. For example, "DATUM_COPY-R1-F" becomes "DATUM_COPY-R1",
            // then "DATUM_COPY".
            do
            {
                previous = name;
                name = System.Text.RegularExpressions.Regex.Replace(name, @"(-[RFS]\d*)$", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            } while (name != previous);

            return name;
        }

        /// <summary>
        /// 获取电极类型索引
        /// </summary>
        private static int GetElectrodeTypeIndex(OperationStepEnum stepType)
        {
            // Text engraving shares index 2 with finishing, so it uses the finishing text. Any
            // other step gives -1, which makes CreatePlanarTextOperation fall back to Stage.
            return stepType switch
            {
                OperationStepEnum.Roughing => 0, // R
                OperationStepEnum.SemiFinishing => 1,     // S
                OperationStepEnum.Finishing => 2,     // F
                OperationStepEnum.TextEngraving => 2,     // F
                _ => -1 // 未知类型
            };
        }

        /// <summary>
        /// 处理已存在操作的情况（复制模式）
        /// </summary>
        private void ProcessAsCopy(OperationItemData item, string operationName, NXOpen.CAM.Tool tool)
        {
            // 查找已存在的操作
            var originalOp = this.CamSetup.CAMOperationCollection.FindObject(operationName);
            // 复制操作到当前设置
            this.CamSetup.BufferObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { originalOp });
            // The copy is pasted below the original into NcGroup, in program-order view.
            CAMObject[] copiedObjects = CamSetup.CopyObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { originalOp }, NcGroup, CAMSetup.Paste.Below);
            Operation newOperation = (Operation)copiedObjects[0];
            newOperation.SetName(item.OperationName);

            // 设置电火花参数
            camHelper.SetSpark(newOperation, item, this.StockType, SparkGap);

            // Copies are added here; new operations are added inside CreateOperation.
            GeneratedOperations.Add(newOperation);
        }

        /// <summary>
        /// 处理新操作的情况（创建模式）
        /// </summary>
        private void ProcessAsNew(OperationItemData item, string operationName, NXOpen.CAM.Tool tool, int eleTypeIndex)
        {
            // 创建新操作
            var operation = CreateOperation(item.OperationName, tool, item, eleTypeIndex);
            // A null result means no electrode ID or a failed creation; the item is then left
            // without strategy or attributes.
            if (operation == null) return;

            // 设置切削策略
            camHelper.SetStrategy(operation, item);

            // 设置方案参数
            camHelper.SetScheme(operation, item);

            // 设置参考刀具
            if (!string.IsNullOrEmpty(item.ReferenceTool))
            {
                camHelper.SetReferenceTool(operation, item.ReferenceTool);
            }

            // Stores the item's names, step type, cutting parameter name and selection strategy on
            // the operation as user attributes. FindGroupOfItem is expected to find a group for
            // every item that reaches this point.
            operation.SetUserAttribute("OperationName", -1, item.Name, Update.Option.Now);
            operation.SetUserAttribute("StepType", -1, WorkingScheme.FindGroupOfItem(item).StepType.ToString(), Update.Option.Now);
            operation.SetUserAttribute("CuttingParameterName", -1, item.Cutting, Update.Option.Now);
            operation.SetUserAttribute("SelectionStrategy", -1, item.SelectionStrategy.ToString(), Update.Option.Now);
        }
        /// <summary>
        /// 创建工序
        /// </summary>
        private Operation CreateOperation(string operationDisplayName, NXOpen.CAM.Tool tool, OperationItemData item, int eleTypeIndex = -1)
        {
            // The "METHOD" group is used as the method parent, and the geometry group is named
            // after the electrode ID plus "-W".
            var machineTool = this.CamSetup.CAMGroupCollection.FindObject("METHOD");
            if (this.electrodeAttribute == null || string.IsNullOrEmpty(this.electrodeAttribute.Electorde_ID))
                return null;

            var geometry = this.CamSetup.CAMGroupCollection.FindObject(this.electrodeAttribute.Electorde_ID + "-W");
            // Fully cleaned name, so "PLANAR_FINISH_COPY2-F1" selects template subtype
            // "PLANAR_FINISH". The same name drives ApplyOperationSpecificSettings. The operation
            // itself keeps the full display name.
            string templateOpName = CleanOperationName(operationDisplayName);

            try
            {
                var newOperation = this.CamSetup.CAMOperationCollection.Create(this.NcGroup, machineTool, tool, geometry,
                    this.Config.AutoCamTemplateFileName, templateOpName, UseDefaultName.False, operationDisplayName);

                // 根据不同的操作类型设置特定的几何体
                ApplyOperationSpecificSettings(newOperation, item, templateOpName, eleTypeIndex);

                GeneratedOperations.Add(newOperation);
                return newOperation;
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box rather than thrown, and the item is skipped.
                NXOpen.UI.GetUI().NXMessageBox.Show("参数错误", NXOpen.NXMessageBox.DialogType.Error, "Create" + ex.Message + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// 根据操作类型应用特定的几何体设置
        /// </summary>
        private void ApplyOperationSpecificSettings(Operation operation, OperationItemData item, string operationName, int eleTypeIndex)
        {
            // Geometry is assigned only for ManualSelection; other strategies keep whatever the
            // template defines. Text operations always get their text, and names not listed here
            // get no extra settings.
            switch (operationName)
            {
                case "PLANAR_FINISH":
                    // 平面精加工通常需要切削区域
                    if (item.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection)
                    {
                        var faces = new List<NXOpen.Face>();
                        foreach (var face in this.Data.DirectionTopFaces_NonDatum)
                        {
                            faces.Add(face.Face);
                        }
                        camHelper.SetCutArea(operation, faces);
                    }
                    break;

                case "DATUM_PLANAR_FINISH":
                    // 基准面精加工
                    if (item.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection)
                    {
                        var datumFaces = new List<NXOpen.Face> { this.Data.DatumPlan.Face };
                        camHelper.SetCutArea(operation, datumFaces);
                    }
                    break;

                case "DATUM_DEBURRING":
                    // 基准面去毛刺
                    if (item.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection)
                    {
                        // The boundary is built from the datum face at the bounding box's lowest
                        // Z.
                        camHelper.AddBoundaryFromFace(operation, this.Data.DatumPlan.NxTag, this.Data.detailedBox.MinZ, item);
                    }
                    break;

                case "ZLEVEL_FINISH_ENGAGE_RETRACT":
                    // Z层精加工
                    if (item.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection)
                    {
                        var verticalFaces = new List<NXOpen.Face>();
                        foreach (var face in this.Data.VerticalFace)
                        {
                            verticalFaces.Add(face.Face);
                        }
                        camHelper.SetCutArea(operation, verticalFaces);
                    }
                    break;

                case "PLANAR_TEXT":
                    // 文本操作
                    CreatePlanarTextOperation(operation, eleTypeIndex);
                    break;
            }
        }

        /// <summary>
        /// 创建文本参数化操作
        /// </summary>
        private void CreatePlanarTextOperation(Operation operation, int eleType)
        {
            try
            {
                // FontWidth from the template decides the width parameter set at the end.
                var template = ConfigData.Config.DefaultElectrodeProgramTemplate;
                string code = null;
                if (this.electrodeAttribute != null && !string.IsNullOrEmpty(this.electrodeAttribute.Electorde_ID))
                {
                    code = this.electrodeAttribute.Electorde_ID;
                }

                if (string.IsNullOrEmpty(code))
                {
                    code = NXOpen.Session.GetSession().Parts.Work?.Name ?? "ELE";
                }

                // An explicit index from the step type wins over Stage. For example, index -1 with
                // Stage "s" gives 1, so the default text becomes the electrode ID plus "SF".
                int targetType = eleType >= 0 ? eleType : MapStageToEleType(this.Stage);
                string defaultText = code;
                switch (targetType)
                {
                    case 0: defaultText += "R"; break;
                    case 1: defaultText += "SF"; break;
                    case 2: defaultText += "F"; break;
                }

                if (TextConfig != null)
                {
                    // The configured string and the reuse-tag lookup both use the raw eleType, not
                    // targetType. For -1 this takes the default branch of GetTextByEleType and a
                    // tag stored under -1.
                    string expectedText = GetTextByEleType(eleType);
                    bool isModified = false;
                    switch (targetType)
                    {
                        case 0: isModified = TextConfig.IsStringRModified; break;
                        case 1: isModified = TextConfig.IsStringSFModified; break;
                        case 2: isModified = TextConfig.IsStringFModified; break;
                    }

                    // A configured string replaces the default only if the user edited it and that
                    // type is enabled.
                    if (isModified && !string.IsNullOrEmpty(expectedText))
                    {
                        defaultText = expectedText;
                    }
                }

                Tag reuseTextTag = Tag.Null;
                bool hasTextTag = false;
                var eleTypeTextTags = TextConfig?.EleTypeTextTags;
                // A note already stored for this type is appended again rather than drawing a new
                // one.
                if (eleTypeTextTags != null && eleTypeTextTags.ContainsKey(eleType))
                {
                    reuseTextTag = eleTypeTextTags[eleType];
                    hasTextTag = true;
                }

                if (!hasTextTag)
                {
                    NXOpen.Point3d textPosition = CalculateTextPosition();
                    reuseTextTag = CreateDraftingText(defaultText, textPosition);
                }

                // A null tag means the note could not be created, so the operation is left without
                // text.
                if (reuseTextTag == Tag.Null)
                {
                    return;
                }

                Tag[] textTags = { reuseTextTag };
                UFSession.GetUFSession().Camtext.AppendItems(operation.Tag, 1, textTags);

                double fontWidth = template.FontWidth;
                // Without a positive template width, the width comes from text size times 0.1,
                // kept between 0.1 and 1.0. For example, size 3.5 gives 0.35 and size 20 gives
                // 1.0. With no config or no size it is 0.5.
                if (fontWidth <= 0 && TextConfig != null && TextConfig.TextSize > 0)
                {
                    fontWidth = TextConfig.TextSize * 0.1;
                    if (fontWidth < 0.1) fontWidth = 0.1;
                    if (fontWidth > 1.0) fontWidth = 1.0;
                }
                else if (fontWidth <= 0) fontWidth = 0.5;

                // Writes the width into operation parameter 3031 through the UF parameter API.
                UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, 3031, fontWidth);
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.ParameterError, NXOpen.NXMessageBox.DialogType.Error, "CreatePlanarTextOperation" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 根据电极类型获取对应的文本
        /// </summary>
        private string GetTextByEleType(int eleType)
        {
            // A disabled type returns null, so the caller keeps its default text.
            if (TextConfig == null) return null;
            switch (eleType)
            {
                case 0: // R
                    return TextConfig.IsREnabled ? TextConfig.StringR : null;
                case 1: // SF
                    return TextConfig.IsSFEnabled ? TextConfig.StringSF : null;
                case 2: // F
                    return TextConfig.IsFEnabled ? TextConfig.StringF : null;
                default: // 其他根据当前选择返回
                    return TextConfig.IsFEnabled ? TextConfig.StringF :
                           TextConfig.IsREnabled ? TextConfig.StringR : null;
            }
        }

        /// <summary>
        /// 计算文本位置
        /// </summary>
        private NXOpen.Point3d CalculateTextPosition()
        {
            // 在基准面上方文字
            if (this.Data?.DatumPlan != null)
            {
                // X comes from the face's box center, Y from the lowest datum edge point, and Z
                // sits 1.0 above DatumZLevel.
                NXOpen.Point3d faceCenter = GetFaceCenter(this.Data.DatumPlan.Face);
                return new NXOpen.Point3d(faceCenter.X, faceCenter.Y, this.Data.DatumZLevel + 1.0);
            }

            return new NXOpen.Point3d(0, 0, 10); // 默认位置
        }

        /// <summary>
        /// 获取面中心
        /// </summary>
        public NXOpen.Point3d GetFaceCenter(NXOpen.Face face)
        {
            double[] box = new double[6];
            // The UF bounding box holds min X, Y, Z, then max X, Y, Z.
            UFSession.GetUFSession().Modl.AskBoundingBox(((TaggedObject)face).Tag, box);

            double minY = 0;
            // Each edge group overwrites minY, so the result is the lowest Y in the last group.
            // With no groups it stays 0.
            foreach (var edges in this.Data.InsideDatumEdges)
            {
                minY = edges
                .SelectMany(edge => new[] { edge.Point1[1], edge.Point2[1] })
                .Min();
            }

            double posX = (box[3] + box[0]) / 2;
            double posY = minY;
            double posZ = (box[2] + box[5]) / 2;

            return new NXOpen.Point3d(posX, posY, posZ);
        }

        /// <summary>
        /// 创建文本标记
        /// </summary>
        private Tag CreateDraftingText(string text, NXOpen.Point3d position)
        {
            Part part = NXOpen.Session.GetSession().Parts.Work;

            // 创建SimpleDraftingAid对象作为参数（传null）
            SimpleDraftingAid simpleDraftingAid = null;

            // 创建文本
            DraftingNoteBuilder noteBuilder = part.Annotations.CreateDraftingNoteBuilder(simpleDraftingAid);

            double[] box = new double[6];
            // The datum face's box min Y limits how tall the text can be below its anchor point.
            UFSession.GetUFSession().Modl.AskBoundingBox(this.Data.DatumPlan.NxTag, box);

            try
            {
                noteBuilder.Origin.Plane.PlaneMethod = PlaneBuilder.PlaneMethodType.XyPlane;

                if (text.Contains("\n"))
                {
                    string[] lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                    noteBuilder.Text.TextBlock.SetText(lines);
                }
                else
                {
                    noteBuilder.Text.TextBlock.SetText(new[] { text });
                }

                // 使用配置中的文字大小
                double textSize = TextConfig?.TextSize ?? 1.5;

                // 限制在配置的范围内
                var template = ConfigData.Config.DefaultElectrodeProgramTemplate;
                if (template.FontMaxHeight > 0 && textSize > template.FontMaxHeight)
                    textSize = template.FontMaxHeight;
                if (template.FontMinHeight > 0 && textSize < template.FontMinHeight)
                    textSize = template.FontMinHeight;

                if (textSize > position.Y - box[1])
                {
                    textSize = position.Y - box[1];
                }

                noteBuilder.Style.LetteringStyle.GeneralTextSize = textSize;
                noteBuilder.Style.LetteringStyle.GeneralTextAspectRatio = TextConfig?.AspectRatio ?? 0.6;
                noteBuilder.Style.LetteringStyle.GeneralTextCharSpaceFactor = TextConfig?.TextSpacingFactor ?? 0.0;
                noteBuilder.Style.LetteringStyle.GeneralTextLineSpaceFactor = TextConfig?.LineSpacingFactor ?? 1.0;
                noteBuilder.Style.LetteringStyle.Angle = TextConfig?.FontAngle ?? 0.0;

                if (!string.IsNullOrEmpty(TextConfig?.FontName))
                {
                    try
                    {
                        // A font name not in UGFonts gives the enum's default collection type. Any
                        // failure here is ignored, and the note keeps its default font.
                        var fontType = UGFontStytle.UGFonts
                            .Where(uft => uft.FontName == TextConfig.FontName)
                            .Select(uft => uft.FontCollectionType)
                            .FirstOrDefault();

                        var fontId = part.Fonts.AddFont(TextConfig.FontName, fontType);

                        noteBuilder.Style.LetteringStyle.GeneralTextFont = fontId;
                    }
                    catch (Exception) { }
                }

                // Width is estimated as half the height per character. For example, "E1F" at size
                // 2 is 3 wide, so X moves left 1.5. With anchor Y 10, face min Y 4 and size 2, Y
                // moves down (6−2)/2 = 2, to 8.
                double textWidth = text.Length * textSize * 0.5;
                NXOpen.Point3d adjustedPosition = new NXOpen.Point3d(
                    position.X - (textWidth / 2),
                    position.Y - (position.Y - box[1] - textSize) / 2,
                    position.Z
                );
                noteBuilder.Origin.Origin.SetValue(null, null, adjustedPosition);

                NXObject noteObj = noteBuilder.Commit();

                // Color is set after Commit because it needs the created note's tag; negative
                // values keep the default color.
                if (TextConfig != null && TextConfig.FontColor >= 0)
                {
                    UFSession.GetUFSession().Obj.SetColor(noteObj.Tag, TextConfig.FontColor);
                }

                return noteObj.Tag;
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"创建文本失败: {ex.Message + ex.StackTrace}");
                return Tag.Null;
            }
            finally
            {
                // Runs on success and on failure; the committed note stays.
                noteBuilder.Destroy();
            }
        }

        /// <summary>
        /// 将操作阶段映射到电极类型索引
        /// </summary>
        private static int MapStageToEleType(string stage)
        {
            // Null, empty or unknown stages map to 2, the finishing index.
            switch (stage?.ToUpper())
            {
                case "R": return 0; // R
                case "S": return 1; // S
                case "F": return 2; // F
                default: return 2;  // 默认
            }
        }

        /// <summary>
        /// 初始化 CAM
        /// </summary>
        private bool InitCam()
        {
            return InitCamSetup();
        }


        /// <summary>
        /// 初始化 CAM Setup
        /// </summary>
        private bool InitCamSetup()
        {
            // Starts the CAM session before the setup is read, so a part without a setup gets one
            // from the template.
            NXOpen.Session.GetSession().CreateCamSession();

            this.CamSetup = NXOpen.Session.GetSession().Parts.Work.CAMSetup;
            if (this.CamSetup == null)
            {
                this.CamSetup = NXOpen.Session.GetSession().Parts.Work.CreateCamSetup(this.Config.AutoCamTemplateFileName);
            }

            // Lists the template's operation subtypes; with none, no operation could be created,
            // so setup reports failure.
            UFSession.GetUFSession().Cam.OptAskSubtypes(this.Config.AutoCamTemplateFileName,
                UFCam.OptStypeCls.OptStypeClsOperation,
                out int subtypeCount,
                out operationSubtypes);
            if (operationSubtypes.Length < 1)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXOpen.NXMessageBox.DialogType.Warning,
                    string.Format("{0} 没有操作信息", this.Config.AutoCamTemplateFileName));
                return false;
            }

            return true;
        }
    }
}
