/*
 * Turns selected electrode machining steps into NX CAM operations inside one target program group.
 * Generate checks the state left by the constructor, prepares the CAM setup and sends each item
 * through ProcessOperationItem. That method reuses a same-named operation in the group, skips
 * steps that do not apply, or copies one from the PROGRAM group or creates it from a template.
 * Copying and creating run under an NX undo mark that is rolled back unless every configuration
 * step succeeds. The target group and name-to-tag indexes are cached and re-checked before use,
 * and engraving operations get drafting notes per rough, semi-finish or finish stage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using GalnoZo.CAM;
using ValvaNia.CAM.Helper;
using ValvaNia.CAM.Data;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Annotations;
using DormeTia;
using ValvaNia;
using Point3d = NXOpen.Point3d;
using Tool = NXOpen.CAM.Tool;
using UFCallback0 = System.Func<int>;
using UFCallback1 = System.Func<System.IntPtr, int>;
using NXOpen.CAM;
using System.Diagnostics;
using System.Windows.Forms;
using GalnoZo;

namespace ValvaNia.CAM
{
    public class ElectrodeProgramGeneratorV2
    {
        // 数据属性
        public ElectrodeProgramData Data { get; set; }

        /// <summary>
        /// 工序选择器传出的工序数据
        /// </summary>
        public List<OperationItemData> OperationData { get; set; }

        // 程序组
        public ElectrodeProgramV2 electrodeProgram;

        // 加工工步组
        private NXOpen.CAM.NCGroup ncGroup;
        /// <summary>
        /// The group's tag and name are kept apart from the object so TryResolveCurrentProgramGroup
        /// can find the group again after the object reference stops being valid. The NcGroup
        /// setter resets both.
        /// </summary>
        private Tag ncGroupTag = Tag.Null;
        private string ncGroupName;
        /// <summary>
        /// Case-insensitive map from operation name to tag for the target group.
        /// FindValidExistingOperation builds it on first lookup, CacheCurrentOperation extends it,
        /// and it is discarded whenever the target group changes.
        /// </summary>
        private Dictionary<string, Tag> currentOperationTagsByName;
        /// <summary>
        /// Same kind of map for the group named PROGRAM, which supplies copy sources.
        /// FindPreviewOperation builds it on first successful use and keeps it from then on.
        /// </summary>
        private Dictionary<string, Tag> previewOperationTagsByName;
        /// <summary>
        /// InitCamSetup fills these from the loaded template definition and TryCreateOperation
        /// hands them to CamOperationCreateGuardV2, so creation depends on InitCam having run
        /// first.
        /// </summary>
        private string resolvedTemplateName;
        private string[] operationSubtypes = Array.Empty<string>();

        /// <summary>
        /// Spark gap passed to tool validation, tool creation and SetSpark for every step except
        /// Boss steps, which take tools without stock and a zero gap on creation.
        /// </summary>
        public double SparkGap { get; set; }

        /// <summary>
        /// 当前 CAM 创建上下文中的目标程序组。
        /// 所有新建工序、参考刀具和刻字字符串都必须使用同一程序组。
        /// </summary>
        public NXOpen.CAM.NCGroup NcGroup
        {
            get { return ncGroup; }
            set
            {
                // Assigning a group clears the cached tag, name and operation index before reading
                // the new values. A null value or a failed property read therefore leaves no
                // resolvable target, and later lookups report the group as invalid.
                ncGroup = value;
                ncGroupTag = Tag.Null;
                ncGroupName = null;
                currentOperationTagsByName = null;
                try
                {
                    if (value != null)
                    {
                        ncGroupTag = value.Tag;
                        ncGroupName = value.Name;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// When true, new steps are copied from the PROGRAM preview group instead of being created
        /// from the template. ProcessAsCopy still falls back to creation when no source exists.
        /// </summary>
        public bool HasExistingOperation { get; set; }
        /// <summary>
        /// Stage is written into every result and log prefix. Through MapStageToEleType it also
        /// decides which R/S/F text an engraving operation receives.
        /// </summary>
        public string Stage { get; set; }
        private AutoCamStockTypeEnum stockType = AutoCamStockTypeEnum.None;
        public AutoCamStockTypeEnum StockType
        {
            get { return stockType; }
            set { stockType = value; }
        }
        /// <summary>
        /// Operations created, copied or reused during the current Generate call; cleared at the
        /// start of each call.
        /// </summary>
        private List<NXOpen.CAM.Operation> GeneratedOperations { get; set; }
        private NXOpen.CAM.CAMSetup CamSetup { get; set; }
        private CamConfig Config { get; set; }
        public CreateTextNodeData TextConfig { get; set; }
        private WorkingScheme WorkingScheme { get; set; }

        private ElectrodeProgramHelperV2 camHelper;
        private ElectrodeAttribute electrodeAttribute;
        private Part WorkPart;
        /// <summary>
        /// Errors are kept as strings rather than thrown. initializationError is set only by the
        /// constructor, while lastGenerationError holds the latest failure message and is reset
        /// before each item.
        /// </summary>
        private string initializationError;
        private string lastGenerationError;

        /// <summary>
        /// Checks for a work part and that the electrode body belongs to it, then caches the CAM
        /// setup, the electrode attribute and the helper. Any failure is stored in
        /// initializationError instead of being thrown. Generate later reports it for each
        /// requested item, or as one failure with no item when nothing was requested.
        /// </summary>
        public ElectrodeProgramGeneratorV2(ElectrodeProgramData data, WorkingScheme workingScheme, List<OperationItemData> operationData)
        {
            Data = data;
            WorkingScheme = workingScheme;
            OperationData = operationData;
            GeneratedOperations = new List<NXOpen.CAM.Operation>();
            Config = new GalnoZo.CAM.CamConfig();
            // InitCamSetup later loads the template definition under this name. The same literal
            // name is passed to CAMOperationMethod.CreateTool when a missing tool has to be
            // created.
            Config.AutoCamTemplateFileName = "LanrelorCamV1";

            if (!ElectrodeProgramV2.TryGetWorkPart(out WorkPart, false))
            {
                initializationError = "当前没有有效的工作部件。";
                return;
            }

            string ownershipError;
            if (!TryValidateDataOwnership(WorkPart, out ownershipError))
            {
                initializationError = ownershipError;
                return;
            }

            try
            {
                // CamSetup may still be null here. InitCamSetup reads it again and creates one
                // from the template if needed.
                CamSetup = WorkPart.CAMSetup;
                electrodeAttribute = ValvaNia.Utils.PropertyTool.GetProperty<DormeTia.ElectrodeAttribute>(Data.ElectrodeBody);
                camHelper = new ElectrodeProgramHelperV2(Data, WorkingScheme);
            }
            catch (Exception ex)
            {
                initializationError = "初始化电极程序生成器失败: " + ex.Message + ex.StackTrace;
            }
        }

        // ==================== 公共方法 ====================

        public OperationBatchResultV2 Generate()
        {
            // Each requested item adds at most one result. A planar text item whose stage has no
            // text adds none, and an empty request returns NoChanges without writing a batch log.
            GeneratedOperations.Clear();
            var batchResult = new OperationBatchResultV2(true);
            try
            {
                // A constructor failure fails every request with the same message, and no CAM work
                // is attempted.
                if (!string.IsNullOrEmpty(initializationError))
                {
                    AddFailureForAllRequests(batchResult, OperationGenerationStateV2.InitializationFailed, initializationError);
                    LogBatchSummary(batchResult);
                    return batchResult;
                }
                if (OperationData == null || OperationData.Count == 0)
                {
                    // 没有选择工序时返回无变更结果。
                    return OperationBatchResultV2.NoChanges();
                }

                // InitCam runs only once the request is known to be non-empty, so an empty request
                // never starts a CAM session or setup. Its failure text comes from
                // lastGenerationError, which ShowGenerationError sets.
                if (!InitCam())
                {
                    AddFailureForAllRequests(batchResult, OperationGenerationStateV2.InitializationFailed, lastGenerationError ?? "CAM 创建环境初始化失败。");
                    LogBatchSummary(batchResult);
                    return batchResult;
                }

                foreach (var item in OperationData)
                {
                    // Cleared per item so a message left by an earlier item cannot end up in this
                    // item's failure.
                    lastGenerationError = null;
                    if (item == null || string.IsNullOrWhiteSpace(item.OperationName))
                    {
                        batchResult.Add(OperationGenerationResultV2.Failed(null, OperationGenerationStateV2.InvalidInput, "工序数据为空或工序名称为空。", Stage));
                        continue;
                    }

                    try
                    {
                        // A null result marks an engraving step deliberately left out for lack of
                        // text, so nothing is added for it.
                        var itemResult = ProcessOperationItem(item);
                        if (itemResult != null)
                            batchResult.Add(itemResult);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine("处理单个电极工序异常: " + ex.ToString());
                        LogOperationFailure(item, Stage, ex, true);
                        batchResult.Add(OperationGenerationResultV2.Failed(item, OperationGenerationStateV2.UnexpectedFailure, ex.Message + ex.StackTrace, Stage));
                    }
                }
                LogBatchSummary(batchResult);
                return batchResult;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("电极程序生成异常: " + ex.ToString());
                // Results are filled here only when the exception struck before any item was
                // recorded. Otherwise the partial results already describe what happened and are
                // returned unchanged.
                if (batchResult.RequestedCount == 0)
                {
                    AddFailureForAllRequests(batchResult, OperationGenerationStateV2.UnexpectedFailure, "电极程序生成已安全停止: " + ex.Message + ex.StackTrace);
                }
                LogBatchSummary(batchResult);
                return batchResult;
            }
        }

        /// <summary>
        /// 安全边界失败必须按原始请求逐项返回失败，不能只在总日志中记录一次异常。
        /// </summary>
        private void AddFailureForAllRequests(OperationBatchResultV2 batchResult, OperationGenerationStateV2 state, string message)
        {
            // With no requests a single failure carrying a null item is added, so a boundary
            // failure still shows up in the batch.
            if (OperationData == null || OperationData.Count == 0)
            {
                batchResult.Add(OperationGenerationResultV2.Failed(null, state, message, Stage));
                return;
            }

            foreach (var item in OperationData)
                batchResult.Add(OperationGenerationResultV2.Failed(item, state, message, Stage));
        }

        /// <summary>
        /// 处理单个工序数据
        /// </summary>
        private OperationGenerationResultV2 ProcessOperationItem(OperationItemData item)
        {
            // Decision order: skip an engraving step with no text for this stage, reconfigure a
            // same-named operation in the target group, skip top-face steps when no usable face
            // exists, require a step definition, resolve or create the tool, then copy or create.
            int eleType = GetElectrodeTypeIndex(item.OperationStep);
            if (IsPlanarTextOperation(item.OperationName) && !HasTextForOperationStage(eleType))
                return null;

            // 1. 检查是否存在同名工序
            var existOperation = FindValidExistingOperation(item.OperationName);

            // 2. 如果存在，更新并复用
            if (existOperation != null)
            {
                // Reuse path: the existing operation is reconfigured in place with no undo mark of
                // its own. An exception here reaches Generate and is reported as
                // UnexpectedFailure.
                camHelper.NormalizeDatumBoundedZLevelRange(existOperation, item);
                camHelper.SetScheme(existOperation, item);
                camHelper.SetSpark(existOperation, item, StockType, SparkGap);
                // Checks the tool left on the operation after SetSpark and throws on a mismatch.
                ValidateAssignedTool(existOperation, item);
                SaveSchemeIdentity(existOperation, item);
                // Text geometry is rebuilt or reused for a reused operation as well, so a changed
                // text or layout is picked up on every run.
                if (IsPlanarTextOperation(item.OperationName))
                    CreatePlanarTextOperation(existOperation, GetElectrodeTypeIndex(item.OperationStep));
                GeneratedOperations.Add(existOperation);
                return OperationGenerationResultV2.Succeeded(item, existOperation, Stage, true);
            }

            // Skip results carry the reason text. They are logged with tag SKIP rather than as
            // failures.
            if (ShouldSkipForMissingPlanarTopFaces(item))
            {
                var skipReason = BuildMissingPlanarTopFacesReason();
                System.Diagnostics.Debug.WriteLine("跳过电极不适用的工序: " + item.OperationName + "（" + skipReason + "）");
                // The log lists the datum tag and every upward horizontal face with its absolute
                // and WCS Z, printed invariantly with six decimals, to show why no face qualified.
                ElectrodeProgramLogV2.Write("SKIP",
                    BuildLogPrefix() + "工序=" + item.OperationName + " | 方案名=" + (item.Name ?? "<空>") +
                    " | 策略=" + item.SelectionStrategy + " | 原因=" + skipReason +
                    " | 基准面Tag=" + (Data.DatumPlan == null ? "<无>" : Data.DatumPlan.NxTag.ToString()) +
                    " | 水平面=" + string.Join(", ", Data.DirectionTopFaces
                        .Select(face => face.NxTag.ToString() +
                            "@绝对Z=" + face.GetCenterZ().ToString("F6", CultureInfo.InvariantCulture) +
                            "@WCSZ=" + face.WcsPoint[2].ToString("F6", CultureInfo.InvariantCulture))));
                return OperationGenerationResultV2.Skip(item, Stage, skipReason);
            }

            // 3. 不存在，创建新工序
            string operationName = CleanOperationName1(item.OperationName);

            // The first lookup uses the name with only stage suffixes stripped. If no group
            // matches, the raw name is tried, then any display group holding an item whose name
            // has the same base after StripAllStageSuffixes.
            var group = WorkingScheme?.FindGroupByName(operationName);
            if (group == null)
            {
                operationName = item.OperationName;
                group = WorkingScheme?.FindGroupByName(operationName);
            }

            if (group == null && !string.IsNullOrWhiteSpace(item.OperationName))
            {
                var baseName = CamOperationAttributeNamesV2.StripAllStageSuffixes(item.OperationName);
                if (!string.IsNullOrWhiteSpace(baseName) && WorkingScheme?.DisplayStepGroups != null)
                {
                    group = WorkingScheme.DisplayStepGroups.FirstOrDefault(candidateGroup =>
                        candidateGroup?.Items != null && candidateGroup.Items.Any(i =>
                            i != null && !string.IsNullOrWhiteSpace(i.OperationName) &&
                            string.Equals(CamOperationAttributeNamesV2.StripAllStageSuffixes(i.OperationName), baseName, StringComparison.OrdinalIgnoreCase)));
                }
            }

            if (group == null)
            {
                string errorMessage = $"未找到工步定义: " + operationName;
                System.Diagnostics.Debug.WriteLine(errorMessage);
                return OperationGenerationResultV2.Failed(item, OperationGenerationStateV2.InvalidInput, errorMessage, Stage);
            }
            int eleTypeIndex = GetElectrodeTypeIndex(item.OperationStep);

            // Boss steps validate the tool without stock and, when it must be created, use a zero
            // spark gap. Every other step uses StockType and SparkGap.
            bool isBossOp = item.OperationStep == OperationStepEnum.Boss;
            Tool tool = isBossOp
                ? camHelper.ValidateToolNoStock(item.DefaultTool)
                : camHelper.ValidateTool(item.DefaultTool, StockType, SparkGap);
            // If validation finds no usable tool, it is created from the scheme's tool library and
            // template name. A second null fails the item with ToolFailed.
            if (tool == null)
            {
                tool = CAMOperationMethod.CreateTool(
                    item.DefaultTool, WorkingScheme.ToolLibrary, isBossOp ? 0 : SparkGap,
                    "LanrelorCamV1");
            }
            if (tool == null)
            {
                return OperationGenerationResultV2.Failed(
                    item,
                    OperationGenerationStateV2.ToolFailed,
                    "没有找到或创建有效刀具: " + item.DefaultTool,
                    Stage);
            }
            // The cleaned name drives copy-source lookup and logging, while the operation itself
            // is always named with item.OperationName.
            return HasExistingOperation ? ProcessAsCopy(item, operationName, tool, eleTypeIndex) : ProcessAsNew(item, operationName, tool, eleTypeIndex);
        }

        /// <summary>
        /// Looks only in the resolved target group, so a same-named operation in another program
        /// group is not reused. Any exception counts as not found, which leads to creating a new
        /// operation.
        /// </summary>
        private Operation FindValidExistingOperation(string operationName)
        {
            if (string.IsNullOrWhiteSpace(operationName) || CamSetup?.CAMOperationCollection == null)
                return null;

            try
            {
                NXOpen.CAM.NCGroup group;
                string resolveError;
                if (!TryResolveCurrentProgramGroup(out group, out resolveError))
                    return null;

                if (currentOperationTagsByName == null)
                    currentOperationTagsByName = BuildOperationTagIndex(group);

                return ResolveIndexedOperation(currentOperationTagsByName, operationName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Repeatedly strips a trailing _COPY&lt;digits&gt;, a plain or underscore-led digit run
        /// and, when a stage pattern exists, -&lt;stage&gt;&lt;digits&gt;, until nothing changes.
        /// Example: PLANAR_TEXT_COPY2_1 loses _1 on the first pass and _COPY2 on the second, giving
        /// PLANAR_TEXT.
        /// </summary>
        private static string CleanOperationName(string name)
        {
            string pattern = CamOperationAttributeNamesV2.BuildStageSuffixPattern();
            string suffixPattern = string.IsNullOrWhiteSpace(pattern)
                ? @"(_COPY\d*|_?\d+)$"
                : @"(_COPY\d*|_?\d+|-(?:" + pattern + @")\d*)$";

            string prevName;
            do
            {
                prevName = name;
                name = Regex.Replace(name, suffixPattern, "", RegexOptions.IgnoreCase);
            } while (name != prevName);
            return name;
        }
        /// <summary>
        /// Strips only repeated -&lt;stage&gt;&lt;digits&gt; suffixes and returns the name
        /// unchanged when no stage pattern is defined. _COPY and numeric suffixes therefore survive
        /// into the group lookup.
        /// </summary>
        private static string CleanOperationName1(string name)
        {
            string pattern = CamOperationAttributeNamesV2.BuildStageSuffixPattern();
            if (string.IsNullOrWhiteSpace(pattern))
                return name;

            string suffixPattern = @"(-(?:" + pattern + @")\d*)$";

            string prevName;
            do
            {
                prevName = name;
                name = Regex.Replace(name, suffixPattern, "", RegexOptions.IgnoreCase);
            } while (name != prevName);
            return name;
        }

        /// <summary>
        /// 0 对应粗加工
        /// 1 对应半精加工
        /// 2 对应精加工
        /// -1 表示未识别
        /// </summary>
        private static int GetElectrodeTypeIndex(OperationStepEnum stepType)
        {
            // FineFinish shares index 2 with Finishing, so both take the finish text. Every other
            // step, Boss included, gives -1.
            switch (stepType)
            {
                case OperationStepEnum.Roughing:
                    return 0;
                case OperationStepEnum.SemiFinishing:
                    return 1;
                case OperationStepEnum.Finishing:
                case OperationStepEnum.FineFinish:
                    return 2;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// 处理复制已有工序的逻辑
        /// </summary>
        private OperationGenerationResultV2 ProcessAsCopy(OperationItemData item, string operationName, Tool tool, int eleTypeIndex)
        {
            // The source is checked before the undo mark is set. The fallback to ProcessAsNew
            // therefore sets its own mark and does not run inside this one.
            var copySource = FindPreviewOperation(operationName);
            if (copySource == null)
            {
                ElectrodeProgramLogV2.Write("COPY",
                    BuildLogPrefix() + "工序=" + operationName + " | 预览程序组 PROGRAM 中没有可复制源，改为直接创建工序");
                System.Diagnostics.Debug.WriteLine("预览程序组中没有可复制工序，改为直接创建: " + operationName);
                return ProcessAsNew(item, operationName, tool, eleTypeIndex);
            }

            var session = Session.GetSession();
            // Everything from here is one transaction. Unless committed is set after the last
            // step, finally rolls NX back to this mark, removing the copy and anything already set
            // on it. The mark is deleted in both cases.
            var undoMark = session.SetUndoMark(Session.MarkVisibility.Visible, "copy-electrode-operation-v2");
            bool committed = false;
            // stage names the step in progress so the failure message and log can say where work
            // stopped. BuildStageText appends the helper's own LastStage to it.
            var stage = "复制 NX 工序";
            try
            {
                NXOpen.CAM.NCGroup group;
                string resolveError;
                if (!TryResolveCurrentProgramGroup(out group, out resolveError))
                {
                    lastGenerationError = resolveError;
                    return OperationGenerationResultV2.Failed(item, OperationGenerationStateV2.CopyFailed, resolveError, Stage, true);
                }

                // The source is fetched again inside the transaction; if it has gone in the
                // meantime the item fails as CopyFailed.
                var targetOperation = FindPreviewOperation(operationName);
                if (targetOperation == null)
                {
                    var message = "预览程序组 PROGRAM 中未找到待复制工序：" + operationName;
                    lastGenerationError = message;
                    return OperationGenerationResultV2.Failed(item, OperationGenerationStateV2.CopyFailed, message, Stage, true);
                }

                NXOpen.CAM.Operation operation;
                string copyError;
                // Pastes the copy inside the target group. The guard reports problems through
                // copyError rather than by throwing.
                if (!CamOperationCopyGuardV2.TryCopySingleOperation(WorkPart, CamSetup, targetOperation, group, NXOpen.CAM.CAMSetup.Paste.Inside, out operation, out copyError))
                {
                    lastGenerationError = copyError;
                    return OperationGenerationResultV2.Failed(item, OperationGenerationStateV2.CopyFailed, copyError, Stage, true);
                }

                stage = "设置工序名称";
                // The copy gets the full requested name, including any stage suffix that was
                // stripped for the lookups.
                operation.SetName(item.OperationName);

                stage = "设置等高切削范围";
                camHelper.NormalizeDatumBoundedZLevelRange(operation, item);

                if (IsPlanarTextOperation(operationName))
                {
                    // 平面刻字必须先绑定“同一个程序组上下文”的刻字刀，再绑定文字。
                    stage = "绑定刻字刀具";
                    UFSession.GetUFSession().Ncgroup.AcceptMember(tool.Tag, operation.Tag);
                }

                // 同步方案到工序
                stage = "同步方案切削参数";
                camHelper.SetScheme(operation, item);

                // 设置火花位和刀具
                stage = "设置方案刀具和火花位";
                camHelper.SetSpark(operation, item, StockType, SparkGap);
                stage = "校验工序刀具";
                ValidateAssignedTool(operation, item);
                stage = "保存方案刀具标识";
                SaveSchemeIdentity(operation, item);

                // 设置刻字属性
                if (IsPlanarTextOperation(operationName))
                {
                    stage = "绑定刻字文字";
                    CreatePlanarTextOperation(operation, eleTypeIndex);
                }

                stage = "保存工序阶段标识";
                // On copies only StepType is written here. OperationName, CuttingParameterName,
                // SelectionStrategy and MachiningMethod, which ProcessAsNew sets, are not touched.
                operation.SetUserAttribute("StepType", -1, item.OperationStep.ToString(), Update.Option.Now);

                GeneratedOperations.Add(operation);
                // Adding the new tag to the current-group index lets a later item with the same
                // name in this batch reuse this operation instead of creating another.
                CacheCurrentOperation(operation);
                committed = true;
                return OperationGenerationResultV2.Succeeded(item, operation, Stage);
            }
            catch (Exception ex)
            {
                // Any exception after the paste leaves committed false, so finally undoes the copy
                // and the item is reported as CopyFailed with the combined stage text.
                var fullStage = BuildStageText(stage);
                lastGenerationError = "复制电极工序失败（" + fullStage + "）：" + ex.Message + ex.StackTrace;
                LogOperationFailure(item, fullStage, ex);
                return OperationGenerationResultV2.Failed(item, OperationGenerationStateV2.CopyFailed, lastGenerationError, Stage, true);
            }
            finally
            {
                // Rollback and mark deletion each catch their own errors, so a cleanup problem is
                // only written to debug output and does not replace the result already chosen.
                if (!committed)
                {
                    try
                    {
                        session.UndoToMark(undoMark, "rollback-copy-electrode-operation-v2");
                    }
                    catch (Exception rollbackEx)
                    {
                        System.Diagnostics.Debug.WriteLine("回滚复制工序失败: " + rollbackEx.Message + rollbackEx.StackTrace);
                    }
                }

                try
                {
                    session.DeleteUndoMark(undoMark, null);
                }
                catch (Exception deleteMarkEx)
                {
                    System.Diagnostics.Debug.WriteLine("删除复制工序撤销标记失败: " + deleteMarkEx.Message + deleteMarkEx.StackTrace);
                }
            }
        }

        /// <summary>
        /// Creates from the template, then configures in a fixed order: strategy, scheme
        /// parameters, optional reference tool, scheme attributes, tool and spark gap, tool check
        /// and tool identity. All steps run under one undo mark, so a throw at any step removes the
        /// new operation again.
        /// </summary>
        private OperationGenerationResultV2 ProcessAsNew(OperationItemData item, string operationName, Tool tool, int eleTypeIndex)
        {
            var session = Session.GetSession();
            var undoMark = session.SetUndoMark(Session.MarkVisibility.Visible, "create-electrode-operation-v2");
            bool committed = false;
            var stage = "创建工序";
            try
            {
                NXOpen.CAM.Operation operation;
                string createError;
                if (!TryCreateOperation(
                        item.OperationName,
                        tool,
                        item,
                        eleTypeIndex,
                        out operation,
                        out createError))
                {
                    lastGenerationError = createError;
                    return OperationGenerationResultV2.Failed(item, OperationGenerationStateV2.CreateFailed, createError, Stage, true);
                }

                stage = "设置工序策略";
                camHelper.SetStrategy(operation, item);
                stage = "同步方案切削参数";
                camHelper.SetScheme(operation, item);

                // The reference tool is set only when the scheme names one; an empty value leaves
                // the operation as created.
                if (!string.IsNullOrEmpty(item.ReferenceTool))
                {
                    stage = "设置参考刀具";
                    camHelper.SetReferenceTool(operation, item.ReferenceTool);
                }

                stage = "保存工序方案参数";
                // These attributes record which scheme item produced the operation.
                // SelectionStrategy and MachiningMethod are stored as enum names.
                operation.SetUserAttribute("OperationName", -1, item.Name, Update.Option.Now);
                operation.SetUserAttribute("StepType", -1, item.OperationStep.ToString(), Update.Option.Now);
                operation.SetUserAttribute("CuttingParameterName", -1, item.Cutting, Update.Option.Now);
                operation.SetUserAttribute("SelectionStrategy", -1, item.SelectionStrategy.ToString(), Update.Option.Now);
                operation.SetUserAttribute("MachiningMethod", -1, item.MachiningMethod.ToString(), Update.Option.Now);

                stage = "设置方案刀具和火花位";
                camHelper.SetSpark(operation, item, StockType, SparkGap);
                stage = "校验工序刀具";
                // A mismatch throws, which rolls back the whole creation and reports
                // ConfigureFailed instead of leaving an operation with the wrong tool.
                ValidateAssignedTool(operation, item);
                stage = "保存方案刀具标识";
                SaveSchemeIdentity(operation, item);

                GeneratedOperations.Add(operation);
                CacheCurrentOperation(operation);
                committed = true;
                return OperationGenerationResultV2.Succeeded(item, operation, Stage);
            }
            catch (Exception ex)
            {
                var fullStage = BuildStageText(stage);
                lastGenerationError = "配置工序失败（" + fullStage + "）：" + ex.Message + ex.StackTrace;
                LogOperationFailure(item, fullStage, ex);
                return OperationGenerationResultV2.Failed(item, OperationGenerationStateV2.ConfigureFailed, lastGenerationError, Stage, true);
            }
            finally
            {
                if (!committed)
                {
                    try
                    {
                        session.UndoToMark(undoMark, "rollback-create-electrode-operation-v2");
                    }
                    catch (Exception rollbackEx)
                    {
                        System.Diagnostics.Debug.WriteLine("回滚新建工序失败: " + rollbackEx.Message + rollbackEx.StackTrace);
                    }
                }

                try
                {
                    session.DeleteUndoMark(undoMark, null);
                }
                catch (Exception deleteMarkEx)
                {
                    System.Diagnostics.Debug.WriteLine("删除新建工序撤销标记失败: " + deleteMarkEx.Message + deleteMarkEx.StackTrace);
                }
            }
        }

        /// <summary>
        /// Expected problems come back as false plus a message. Exceptions from Create or from the
        /// subtype settings are turned into messages as well. Nothing is undone here; the caller's
        /// undo mark removes whatever was created before a false return.
        /// </summary>
        private bool TryCreateOperation(string operationDisplayName, Tool tool, OperationItemData item, int eleTypeIndex, out NXOpen.CAM.Operation operation, out string error)
        {
            operation = null;
            error = null;

            NXOpen.CAM.NCGroup group;
            if (!TryResolveCurrentProgramGroup(out group, out error))
                return false;

            // The guard uses the template name and subtypes loaded by InitCamSetup to build the
            // method, tool, geometry and template subtype for this display name and electrode id.
            var createGuard = new CamOperationCreateGuardV2(WorkPart, CamSetup, resolvedTemplateName, operationSubtypes);
            CamOperationCreateContextV2 context;
            string contextError;
            if (!createGuard.TryBuildContext(operationDisplayName, electrodeAttribute?.Electorde_ID, group, tool, out context, out contextError))
            {
                error = contextError;
                return false;
            }

            try
            {
                // UseDefaultName.False makes NX give the operation operationDisplayName instead of
                // a generated name.
                operation = CamSetup.CAMOperationCollection.Create(
                    context.ProgramGroup,
                    context.Method,
                    context.Tool,
                    context.FeatureGeometry,
                    context.TemplateName,
                    context.TemplateSubtype,
                    NXOpen.CAM.OperationCollection.UseDefaultName.False,
                    operationDisplayName);
                if (operation == null || operation.Tag == Tag.Null)
                {
                    error = "NX 原生接口没有返回有效的工序对象。";
                    return false;
                }

                // 任何失败或后续配置异常都由调用方用撤销标记回滚整个创建事务。
                if (operation.OwningPart == null || operation.OwningPart.Tag != WorkPart.Tag)
                {
                    error = "NX 创建的工序不属于当前工作部件。";
                    return false;
                }

                // The new operation can end up under another program group. This step moves it to
                // the target group and fails if it is still not there afterwards.
                if (!TryEnsureOperationProgramGroup(operation, group, out error))
                    return false;

                // Settings are chosen by context.TemplateSubtype, not by the display name, so
                // stage suffixes on the name do not change which case applies.
                ApplyOperationSpecificSettings(operation, item, context.TemplateSubtype, eleTypeIndex);
                return true;
            }
            catch (NXException nxEx)
            {
                error = "NX 创建工序失败：" + nxEx.Message + nxEx.StackTrace;
                return false;
            }
            catch (Exception ex)
            {
                error = "创建工序失败：" + ex.Message + ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// Returns true without moving anything when the program-order parent already has the
        /// target tag. Otherwise it moves the operation once and checks the parent again.
        /// </summary>
        private bool TryEnsureOperationProgramGroup(NXOpen.CAM.Operation operation, NXOpen.CAM.NCGroup expectedProgramGroup, out string error)
        {
            error = null;
            if (operation == null || expectedProgramGroup == null)
            {
                error = "新建工序或目标程序组为空，无法确认工序位置。";
                return false;
            }

            var actualProgramGroup = GetProgramOrderParent(operation);
            if (actualProgramGroup != null && actualProgramGroup.Tag == expectedProgramGroup.Tag)
                return true;

            string actualGroupName = actualProgramGroup?.Name ?? "<无>";
            // NX Create 可能先把新工序挂到默认程序组，此时移动到目标程序组。
            try
            {
                CamSetup.MoveObjects(NXOpen.CAM.CAMSetup.View.ProgramOrder, new NXOpen.CAM.CAMObject[] { operation }, expectedProgramGroup, NXOpen.CAM.CAMSetup.Paste.Inside);
            }
            catch (Exception moveEx)
            {
                error = string.Format("NX 将工序创建到了错误的程序组，期望“{0}”，实际“{1}”；尝试移动到目标程序组失败：{2}",
                    expectedProgramGroup.Name, actualGroupName, moveEx.Message + moveEx.StackTrace);
                return false;
            }
            var refreshedOperation = operation;
            // The operation is fetched again by tag after the move so the parent check reads the
            // current object. If that lookup fails, the original reference is used.
            try { refreshedOperation = NXOpen.Utilities.NXObjectManager.Get(operation.Tag) as NXOpen.CAM.Operation ?? operation; }
            catch (Exception) { }
            actualProgramGroup = GetProgramOrderParent(refreshedOperation);
            if (actualProgramGroup != null && actualProgramGroup.Tag == expectedProgramGroup.Tag)
            {
                System.Diagnostics.Debug.WriteLine("NX Create 初始挂入默认程序组，已移动到目标组。工序=" +
                    operation.Name + "，目标组=" + expectedProgramGroup.Name);
                return true;
            }

            // The message names the expected group, the original parent and the parent after the
            // move, with <无> where no parent could be read.
            error = string.Format("NX 将工序创建到了错误的程序组，期望“{0}”，实际“{1}”；移动后实际“{2}”。",
                expectedProgramGroup.Name, actualGroupName, actualProgramGroup?.Name ?? "<无>");
            return false;
        }

        /// <summary>
        /// Parent in the program-order view. Any failure, or a parent that is not an NCGroup, gives
        /// null, which the caller treats as the wrong group.
        /// </summary>
        private NXOpen.CAM.NCGroup GetProgramOrderParent(NXOpen.CAM.Operation operation)
        {
            try
            {
                return operation == null ? null : operation.GetParent(NXOpen.CAM.CAMSetup.View.ProgramOrder) as NXOpen.CAM.NCGroup;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Copy sources are looked up in the group named PROGRAM through their own index. Any
        /// failure returns null, which ProcessAsCopy treats as having no copy source.
        /// </summary>
        private NXOpen.CAM.Operation FindPreviewOperation(string operationName)
        {
            if (string.IsNullOrWhiteSpace(operationName))
                return null;

            try
            {
                if (previewOperationTagsByName == null)
                {
                    var previewGroup = CamSetup?.CAMGroupCollection?.FindObject("PROGRAM");
                    previewOperationTagsByName = BuildOperationTagIndex(previewGroup);
                }

                return ResolveIndexedOperation(previewOperationTagsByName, operationName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Stores the scheme's tool name and tool library on the operation as MtScheme attributes.
        /// Blank values are not written, so an earlier value on a reused or copied operation stays.
        /// </summary>
        private void SaveSchemeIdentity(NXOpen.CAM.Operation operation, OperationItemData item)
        {
            if (operation == null || item == null)
                return;

            if (!string.IsNullOrWhiteSpace(item.DefaultTool))
            {
                operation.SetUserAttribute("MtSchemeDefaultTool", -1, item.DefaultTool, Update.Option.Now);
            }
            if (!string.IsNullOrWhiteSpace(WorkingScheme?.ToolLibrary))
            {
                operation.SetUserAttribute("MtSchemeToolLibrary", -1, WorkingScheme.ToolLibrary, Update.Option.Now);
            }
        }

        /// <summary>
        /// Reads the operation's tool from the machine-tool view, strips a trailing
        /// _SG&lt;number&gt; part, and compares case-insensitively with
        /// ToolNameHelperV2.ConvertToolName of the scheme tool. Example: an assigned tool named
        /// D10R1_SG0.15 is compared as D10R1. When the scheme names no tool, nothing is checked.
        /// </summary>
        private static void ValidateAssignedTool(NXOpen.CAM.Operation operation, OperationItemData item)
        {
            if (operation == null || item == null || string.IsNullOrWhiteSpace(item.DefaultTool))
                return;

            var tool = operation.GetParent(NXOpen.CAM.CAMSetup.View.MachineTool) as NXOpen.CAM.Tool;
            string actualToolName = tool?.Name == null
                ? null
                : Regex.Replace(tool.Name, @"_SG[\d.]+$", string.Empty, RegexOptions.IgnoreCase);
            string expectedToolName = ToolNameHelperV2.ConvertToolName(item.DefaultTool);
            if (string.IsNullOrWhiteSpace(actualToolName) || !string.Equals(actualToolName, expectedToolName, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("工序刀具绑定校验失败。工序：" + operation.Name +
                    "，方案刀具：" + item.DefaultTool + "，实际刀具：" + (tool?.Name ?? "<空>"));
            }
        }

        /// <summary>
        /// Tries three ways to find the target: the cached object if it is still valid with
        /// matching tag and name, the object loaded again by tag, then a search by name that
        /// accepts a new tag. On success the cache is updated. If the tag changed, the operation
        /// index is dropped because it was built from the old group.
        /// </summary>
        private bool TryResolveCurrentProgramGroup(out NXOpen.CAM.NCGroup programGroup, out string error)
        {
            programGroup = null;
            error = null;

            try
            {
                var oldTag = ncGroupTag;

                if (IsValidProgramGroup(ncGroup, true))
                {
                    programGroup = ncGroup;
                }

                if (programGroup == null && ncGroupTag != Tag.Null)
                {
                    var loaded = NXOpen.Utilities.NXObjectManager.Get(ncGroupTag) as NXOpen.CAM.NCGroup;
                    if (IsValidProgramGroup(loaded, true))
                    {
                        programGroup = loaded;
                    }
                }

                // Tag 失效后，按名称从 CAM 集合重新定位。
                if (programGroup == null && !string.IsNullOrWhiteSpace(ncGroupName))
                {
                    var found = CamSetup?.CAMGroupCollection?.FindObject(ncGroupName);
                    if (IsValidProgramGroup(found, false))
                    {
                        programGroup = found;
                    }
                }

                if (programGroup == null)
                {
                    error = "目标程序组在 CAM 刷新后已失效，请重新选择程序组。";
                    return false;
                }

                ncGroup = programGroup;
                ncGroupTag = programGroup.Tag;
                ncGroupName = programGroup.Name;
                if (oldTag != Tag.Null && oldTag != ncGroupTag)
                {
                    currentOperationTagsByName = null;
                }

                return true;
            }
            catch (Exception ex)
            {
                error = "重新获取目标程序组失败：" + ex.Message + ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// A candidate must have a non-null tag, match the cached tag when requireTagMatch is set
        /// and a tag is known, match the cached name case-insensitively when a name is known, and
        /// belong to WorkPart. An exception while reading any of these counts as invalid.
        /// </summary>
        private bool IsValidProgramGroup(NXOpen.CAM.NCGroup group, bool requireTagMatch)
        {
            try
            {
                if (group == null || group.Tag == Tag.Null)
                    return false;
                if (requireTagMatch && ncGroupTag != Tag.Null && group.Tag != ncGroupTag)
                    return false;
                if (!string.IsNullOrWhiteSpace(ncGroupName) &&
                    !string.Equals(group.Name, ncGroupName, StringComparison.OrdinalIgnoreCase))
                    return false;
                return WorkPart != null && group.OwningPart != null && group.OwningPart.Tag == WorkPart.Tag;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Keys compare case-insensitively and the first operation with a given name wins; later
        /// duplicates and unnamed members are ignored. A null group gives an empty index rather
        /// than null, so the caller does not rebuild it on every lookup.
        /// </summary>
        private static Dictionary<string, Tag> BuildOperationTagIndex(NXOpen.CAM.NCGroup group)
        {
            var result = new Dictionary<string, Tag>(StringComparer.OrdinalIgnoreCase);
            if (group == null)
                return result;

            foreach (var operation in group.GetMembers().OfType<NXOpen.CAM.Operation>())
            {
                if (operation == null || operation.Tag == Tag.Null ||
                    string.IsNullOrWhiteSpace(operation.Name) || result.ContainsKey(operation.Name))
                    continue;
                result.Add(operation.Name, operation.Tag);
            }
            return result;
        }

        private NXOpen.CAM.Operation ResolveIndexedOperation(Dictionary<string, Tag> index, string operationName)
        {
            // A hit counts only if the tag still loads as an operation of WorkPart whose name
            // still equals the key. Otherwise the entry is removed and the next call returns not
            // found straight away.
            Tag operationTag;
            if (index == null || !index.TryGetValue(operationName, out operationTag))
                return null;

            // 按 Tag 重新取得工序对象。
            var operation = NXOpen.Utilities.NXObjectManager.Get(operationTag) as NXOpen.CAM.Operation;
            if (operation == null || operation.Tag == Tag.Null ||
                operation.OwningPart == null || WorkPart == null ||
                operation.OwningPart.Tag != WorkPart.Tag ||
                !string.Equals(operation.Name, operationName, StringComparison.OrdinalIgnoreCase))
            {
                // 用户删除/重命名后从索引中剔除，避免 stale Tag 重复命中。
                index.Remove(operationName);
                return null;
            }
            return operation;
        }

        /// <summary>
        /// Adds only to an index that already exists. If none has been built, the next
        /// FindValidExistingOperation builds it from the group and finds the new operation there.
        /// </summary>
        private void CacheCurrentOperation(NXOpen.CAM.Operation operation)
        {
            if (currentOperationTagsByName == null || operation == null || operation.Tag == Tag.Null ||
                string.IsNullOrWhiteSpace(operation.Name))
                return;

            currentOperationTagsByName[operation.Name] = operation.Tag;
        }

        /// <summary>
        /// operationName receives the template subtype here. Cut areas and boundaries are set only
        /// for ManualSelection: non-datum upward faces for PLANAR_FINISH, the datum face for
        /// DATUM_PLANAR_FINISH, a boundary from the datum face at the detailed box's minimum Z for
        /// DATUM_DEBURRING, and vertical faces for ZLEVEL_FINISH_ENGAGE_RETRACT. PLANAR_TEXT always
        /// gets its text.
        /// </summary>
        private void ApplyOperationSpecificSettings(NXOpen.CAM.Operation operation, OperationItemData item, string operationName, int eleTypeIndex)
        {
            switch (operationName)
            {
                case "PLANAR_FINISH":
                    if (item.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection)
                    {
                        List<Face> cutAreaFaces = new List<Face>();
                        foreach (var face in Data.DirectionTopFaces_NonDatum)
                        {
                            cutAreaFaces.Add(face.Face);
                        }
                        camHelper.SetCutArea(operation, cutAreaFaces);
                    }
                    break;
                case "DATUM_PLANAR_FINISH":
                    if (item.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection)
                    {
                        List<Face> cutAreaFaces = new List<Face>();
                        cutAreaFaces.Add(Data.DatumPlan.Face);
                        camHelper.SetCutArea(operation, cutAreaFaces);
                    }
                    break;
                case "DATUM_DEBURRING":
                    if (item.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection)
                    {
                        camHelper.AddBoundaryFromFace(operation, Data.DatumPlan.NxTag, Data.detailedBox.MinZ, item);
                    }
                    break;
                case "ZLEVEL_FINISH_ENGAGE_RETRACT":
                    if (item.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection)
                    {
                        List<Face> cutAreaFaces = new List<Face>();
                        foreach (var face in Data.VerticalFace)
                        {
                            cutAreaFaces.Add(face.Face);
                        }
                        camHelper.SetCutArea(operation, cutAreaFaces);
                    }
                    break;
                case "PLANAR_TEXT":
                    CreatePlanarTextOperation(operation, eleTypeIndex);
                    break;
            }
        }

        /// <summary>
        /// Gets the text for the resolved stage and reuses the stored note tags for that stage when
        /// their count, validity and layout key still match; otherwise it creates new notes. It
        /// then binds the notes as the operation's text geometry, records new tags in TextConfig,
        /// removes the notes they replace and sets the font width.
        /// </summary>
        private void CreatePlanarTextOperation(NXOpen.CAM.Operation operation, int eleType)
        {
            try
            {
                var template = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate;

                // Without TextConfig the engraved text is the electrode id, else the work part
                // name, else ELE.
                string eleID = null;
                if (electrodeAttribute != null && !string.IsNullOrEmpty(electrodeAttribute.Electorde_ID))
                {
                    eleID = electrodeAttribute.Electorde_ID;
                }
                if (string.IsNullOrEmpty(eleID))
                {
                    eleID = Session.GetSession().Parts.Work?.Name ?? "ELE";
                }

                // A negative stage index or empty text returns without touching the operation, so
                // any existing text geometry stays in place.
                int textEleType = ResolveTextEleType(eleType);
                if (textEleType < 0)
                    return;

                string textString = TextConfig == null ? eleID : GetTextByEleType(textEleType);
                if (string.IsNullOrWhiteSpace(textString))
                    return;

                var textLines = textString.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                // Blank lines are not counted. For text with lines A, blank, B, reuse needs
                // exactly two stored tags.
                int expectedTextCount = textLines.Count(line => !string.IsNullOrWhiteSpace(line));
                var existingTextTags = new Tag[0];

                // 文本缓存按 R/S/F 独立保存。
                var configuredTextTags = GetConfiguredTextTags(TextConfig, textEleType);

                bool reuseExistingText = false;
                bool createdNewText = false;
                // The layout key is derived from the operation, data, config and text. A stored
                // key that differs forces new notes even when the old tags are still valid.
                string currentLayoutKey = EngravingTextLayoutService.GetLayoutKey(operation, Data, TextConfig, textString);

                string configuredLayoutKey;
                if (configuredTextTags.Length == expectedTextCount &&
                    configuredTextTags.All(EngravingTextLayoutService.IsValidTextTag) &&
                    TextConfig?.EleTypeTextLayoutKeys != null &&
                    TextConfig.EleTypeTextLayoutKeys.TryGetValue(textEleType, out configuredLayoutKey) &&
                    string.Equals(configuredLayoutKey, currentLayoutKey, StringComparison.Ordinal))
                {
                    existingTextTags = configuredTextTags;
                    reuseExistingText = true;
                }

                if (!reuseExistingText)
                {
                    var textPosition = CalculateTextPosition();
                    // New notes are placed relative to the datum-face position.
                    // CreateDraftingTexts also returns the layout key that gets stored.
                    existingTextTags = CreateDraftingTexts(operation, textString, textPosition, out currentLayoutKey);
                    createdNewText = true;
                }

                // An empty set or any null tag makes the set unusable, so the tags are deleted
                // before throwing.
                if (existingTextTags.Length == 0 || existingTextTags.Any(tag => tag == Tag.Null))
                {
                    DeleteTextTags(existingTextTags);
                    throw new InvalidOperationException("没有创建或取得完整的电极文字对象。");
                }

                try
                {
                    // If binding fails, only notes created in this call are deleted. Reused notes
                    // stay because TextConfig still refers to them.
                    ReplacePlanarTextGeometry(operation.Tag, existingTextTags);
                }
                catch (Exception)
                {
                    if (createdNewText)
                        DeleteTextTags(existingTextTags);
                    throw;
                }

                // New tags are stored under the stage index in three maps: the full list, the
                // first tag alone and the layout key. Old tags of this stage are then deleted
                // unless another stage still uses them.
                if (createdNewText && TextConfig != null)
                {
                    if (TextConfig.EleTypeTextTagGroups == null)
                        TextConfig.EleTypeTextTagGroups = new Dictionary<int, List<Tag>>();
                    TextConfig.EleTypeTextTagGroups[textEleType] = existingTextTags.ToList();
                    if (TextConfig.EleTypeTextTags == null)
                        TextConfig.EleTypeTextTags = new Dictionary<int, Tag>();
                    TextConfig.EleTypeTextTags[textEleType] = existingTextTags[0];
                    if (TextConfig.EleTypeTextLayoutKeys == null)
                        TextConfig.EleTypeTextLayoutKeys = new Dictionary<int, string>();
                    TextConfig.EleTypeTextLayoutKeys[textEleType] = currentLayoutKey;

                    DeleteSupersededTextTags(TextConfig, textEleType, configuredTextTags, existingTextTags);
                }

                // Font width comes from the template. If that is not positive, it is TextSize ×
                // 0.1 clamped to 0.1–1.0, or 0.5 when TextSize is unusable too. Example: TextSize
                // 5 gives 0.5, TextSize 0.4 gives 0.04 raised to 0.1, and TextSize 20 gives 2.0
                // lowered to 1.0.
                double fontWidth = template.FontWidth;
                if (fontWidth <= 0 && TextConfig != null &&
                    TextConfig.TextSize > 0)
                {
                    fontWidth = TextConfig.TextSize * 0.1;
                    if (fontWidth < 0.1) fontWidth = 0.1;
                    if (fontWidth > 1.0) fontWidth = 1.0;
                }
                else if (fontWidth <= 0)
                {
                    fontWidth = 0.5;
                }
                UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, 3031, fontWidth);
            }
            catch (Exception ex)
            {
                // With KeepEngravingOnError set, every failure above is logged and swallowed, and
                // the caller still reports the operation as succeeded. Otherwise the exception is
                // rethrown, which in the copy and create paths rolls back to their undo mark.
                var template = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate;
                if (template.KeepEngravingOnError)
                {
                    // 保留工序，让加工人员在 NX 中微调位置或参数。
                    ElectrodeProgramLogV2.Write("ENGRAVING",
                        "保留刻字工序供手动调整 | 工序=" + operation.Name + " | 原因=" + ex);
                    return;
                }

                throw new InvalidOperationException(
                    "创建刻字工序参数失败：" + ex.Message + ex.StackTrace,
                    ex);
            }
        }

        /// <summary>
        /// Returns a stage's string only when that stage is enabled, so a disabled stage gives null
        /// even if its string is set. Any other index prefers the finish string, then the rough
        /// one.
        /// </summary>
        private string GetTextByEleType(int eleType)
        {
            if (TextConfig == null) return null;

            switch (eleType)
            {
                case 0: // Rough
                    return TextConfig.IsREnabled ? TextConfig.StringR : null;
                case 1: // SemiFinish
                    return TextConfig.IsSFEnabled ? TextConfig.StringSF : null;
                case 2: // Finish
                    return TextConfig.IsFEnabled ? TextConfig.StringF : null;
                default: // 未知类型，使用默认
                    return TextConfig.IsFEnabled ? TextConfig.StringF :
                        TextConfig.IsREnabled ? TextConfig.StringR : null;
            }
        }

        /// <summary>
        /// Without TextConfig engraving always goes ahead, because CreatePlanarTextOperation then
        /// falls back to the electrode id.
        /// </summary>
        private bool HasTextForOperationStage(int operationEleType)
        {
            if (TextConfig == null)
                return true;

            int textEleType = ResolveTextEleType(operationEleType);
            return textEleType >= 0 && !string.IsNullOrWhiteSpace(GetTextByEleType(textEleType));
        }

        /// <summary>
        /// Uses the fully cleaned name, so names such as PLANAR_TEXT_COPY1 or PLANAR_TEXT_2 count
        /// as text operations.
        /// </summary>
        private static bool IsPlanarTextOperation(string operationName)
        {
            return string.Equals(CleanOperationName(operationName), "PLANAR_TEXT", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 顶面面铣类工序在没有可用基准面以上的水平平面时应跳过。
        /// </summary>
        private bool ShouldSkipForMissingPlanarTopFaces(OperationItemData item)
        {
            // Skips only when no upward face above the datum remains and the strategy picks faces
            // automatically: all planar faces, bounded plane boundaries or top face. Manual
            // selection and every other strategy still proceed.
            if (item == null || Data == null)
                return false;

            var candidateFaces = Data.DirectionTopFaces_NonDatum;
            if (candidateFaces != null && candidateFaces.Count > 0)
                return false;

            return item.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.AllPlanarFaces
                || item.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.EleAllBoundedPlaneBoundary
                || item.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.Planar_TopFace;
        }

        /// <summary>
        /// The message reports the total number of upward horizontal faces, how many lie above the
        /// datum, and the datum Z to three decimals. Without Data both counts are 0 and Z prints as
        /// 0.000.
        /// </summary>
        private string BuildMissingPlanarTopFacesReason()
        {
            double datumZ = Data == null ? 0.0 : Data.DatumZLevel;
            int allTopFaceCount = Data?.DirectionTopFaces?.Count ?? 0;
            int candidateFaceCount = Data?.DirectionTopFaces_NonDatum?.Count ?? 0;
            return string.Format(
                "该工序需要基准面以上的水平平面，但筛选后没有可用面：朝上水平面总数={0}、基准面以上可用面={1}、基准面 Z={2:F3}。请检查基准面标记、面高度和当前 WCS；若要加工与基准面同高的面，请先在制造方案中改用手动选择策略并创建工序，再设置区域面。",
                allTopFaceCount, candidateFaceCount, datumZ);
        }

        /// <summary>
        /// Prefix shared by every log line. It prints &lt;未知&gt; for a missing electrode id and -
        /// for a missing stage.
        /// </summary>
        private string BuildLogPrefix()
        {
            string eleId = electrodeAttribute?.Electorde_ID;
            return "电极=" + (string.IsNullOrWhiteSpace(eleId) ? "<未知>" : eleId) +
                " | 阶段=" + (string.IsNullOrWhiteSpace(Stage) ? "-" : Stage) + " | ";
        }

        /// <summary>
        /// Appends the helper's LastStage after a middle dot when it differs from the given stage.
        /// For example, 设置方案刀具和火花位 with a helper stage X becomes 设置方案刀具和火花位·X.
        /// </summary>
        private string BuildStageText(string configurationStage)
        {
            string geometryStage = camHelper?.LastStage;
            if (string.IsNullOrWhiteSpace(geometryStage) ||
                string.Equals(geometryStage, configurationStage, StringComparison.Ordinal))
            {
                return configurationStage;
            }
            return configurationStage + "·" + geometryStage;
        }

        /// <summary>
        /// unexpected selects the FAIL-UNEXPECTED tag. Generate uses it for exceptions that escaped
        /// per-item processing.
        /// </summary>
        private void LogOperationFailure(OperationItemData item, string stage, Exception ex, bool unexpected = false)
        {
            ElectrodeProgramLogV2.WriteException(
                unexpected ? "FAIL-UNEXPECTED" : "FAIL",
                BuildLogPrefix() +
                "工序=" + (item?.OperationName ?? "<空>") +
                " | 方案名=" + (item?.Name ?? "<空>") +
                " | 策略=" + (item == null ? "<空>" : item.SelectionStrategy.ToString()) +
                " | 步骤=" + stage,
                ex);
        }

        /// <summary>
        /// Counts come from the batch object; failures are counted by enumerating Failures.
        /// </summary>
        private void LogBatchSummary(OperationBatchResultV2 batchResult)
        {
            if (batchResult == null)
                return;

            ElectrodeProgramLogV2.Write(
                "BATCH",
                BuildLogPrefix() +
                "请求=" + batchResult.RequestedCount +
                " | 成功=" + batchResult.SucceededCount +
                " | 跳过=" + batchResult.SkippedCount +
                " | 失败=" + batchResult.Failures.Count() +
                " | 结果=" + (batchResult.IsSuccess ? "成功" : "失败"));
        }

        /// <summary>
        /// 0 对应粗加工
        /// 1 对应半精加工
        /// 2 对应精加工
        /// -1 表示没有可用文字
        /// </summary>
        private int ResolveTextEleType(int operationEleType)
        {
            // Priority: the Stage name first, then the operation's own index when it is 0–2, then
            // the first enabled non-blank text in the order finish, rough, semi-finish. Example:
            // Stage F with a roughing operation gives 2, so the operation engraves the finish
            // text.
            int stageEleType = MapStageToEleType(Stage);
            if (stageEleType >= 0)
                return stageEleType;

            if (operationEleType >= 0 && operationEleType <= 2)
                return operationEleType;

            return TextConfig?.IsFEnabled == true && !string.IsNullOrWhiteSpace(TextConfig.StringF) ? 2 :
                TextConfig?.IsREnabled == true && !string.IsNullOrWhiteSpace(TextConfig.StringR) ? 0 :
                TextConfig?.IsSFEnabled == true && !string.IsNullOrWhiteSpace(TextConfig.StringSF) ? 1 : -1;
        }

        /// <summary>
        /// 原子替换刻字几何。
        ///
        /// 在撤销标记内清空并追加；任何失败或成员数量/Tag 校验不完整时回滚到标记。
        /// </summary>
        private static void ReplacePlanarTextGeometry(Tag operationTag, IReadOnlyCollection<Tag> textTags)
        {
            // Null and duplicate tags are dropped first, and every remaining tag must be a
            // drafting Note or Label before anything is changed.
            var tags = (textTags ?? new Tag[0]).Where(tag => tag != Tag.Null).Distinct().ToArray();
            if (tags.Length == 0) throw new InvalidOperationException("刻字工序没有可绑定的注释对象。");
            ValidatePlanarTextEntities(tags);

            var camText = UFSession.GetUFSession().Camtext;
            int oldCount;
            bool oldTagsReadable;
            Tag[] oldTags = GetPlanarTextEntityTags(camText, operationTag, out oldTagsReadable, out oldCount);
            // If the operation already holds exactly these entities, nothing changes and no undo
            // mark is set.
            if (oldTagsReadable && oldCount == tags.Length && new HashSet<Tag>(oldTags).SetEquals(tags))
            {
                return;
            }

            var session = Session.GetSession();
            var undoMark = session.SetUndoMark(Session.MarkVisibility.Visible, "replace-planar-text-geometry-v2");
            bool committed = false;
            try
            {
                // Old geometry is deleted only when some was counted. The new items are then read
                // back and must match exactly as a set; otherwise the throw rolls back to the
                // mark.
                if (oldCount > 0) camText.DeleteGeometry(operationTag);
                camText.AppendItems(operationTag, tags.Length, tags);
                int newCount;
                bool newTagsReadable;
                var newTags = GetPlanarTextEntityTags(camText, operationTag, out newTagsReadable, out newCount);
                if (!newTagsReadable || newCount != tags.Length || !new HashSet<Tag>(newTags).SetEquals(tags))
                {
                    throw new InvalidOperationException("NX 没有完整绑定两个刻字注释对象。期望 " + tags.Length + " 个，实际 " + newCount + " 个。");
                }
                committed = true;
            }
            catch (Exception ex)
            {
                // A failed rollback is reported together with the original error. Either way the
                // caller receives an InvalidOperationException wrapping the original.
                try { session.UndoToMark(undoMark, "rollback-planar-text-geometry-v2"); }
                catch (Exception rollbackEx)
                {
                    throw new InvalidOperationException("替换刻字文字失败，且恢复原文字几何失败：" +
                        ex.Message + ex.StackTrace + "；回滚错误：" + rollbackEx.Message + rollbackEx.StackTrace, ex);
                }
                throw new InvalidOperationException("替换刻字文字失败：" + ex.Message + ex.StackTrace, ex);
            }
            finally
            {
                try { session.DeleteUndoMark(undoMark, null); }
                catch (Exception deleteEx)
                {
                    System.Diagnostics.Debug.WriteLine("删除刻字文字替换撤销点失败: " + deleteEx.Message + deleteEx.StackTrace);
                }
            }

            if (!committed) throw new InvalidOperationException("替换刻字文字未完成。");
        }

        /// <summary>
        /// Reads the operation's text items and their entity tags, with itemCount taken from NX.
        /// allItemsReadable becomes false when the item array is missing or shorter than the count,
        /// an entity is null, or a read throws; unreadable items are left out of the result.
        /// </summary>
        private static Tag[] GetPlanarTextEntityTags(NXOpen.UF.UFCamtext camText, Tag operationTag,
            out bool allItemsReadable, out int itemCount)
        {
            Tag textEntityTag = Tag.Null;
            IntPtr[] textItems;
            camText.AskItems(operationTag, out itemCount, out textItems);
            allItemsReadable = true;
            if (itemCount <= 0) return new Tag[0];
            if (textItems == null || textItems.Length == 0)
            {
                allItemsReadable = false;
                return new Tag[0];
            }
            var result = new List<Tag>();
            int readableItemCount = Math.Min(itemCount, textItems.Length);
            if (readableItemCount != itemCount)
            {
                allItemsReadable = false;
            }
            for (int index = 0; index < readableItemCount; index++)
            {
                try
                {
                    camText.AskItemEntity(textItems[index], ref textEntityTag);
                    if (textEntityTag == Tag.Null)
                    {
                        allItemsReadable = false;
                        continue;
                    }
                    result.Add(textEntityTag);
                }
                catch (Exception)
                {
                    allItemsReadable = false;
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Collects every tag that is not a Note or Label, or cannot be loaded, and throws once
        /// with all of them listed.
        /// </summary>
        private static void ValidatePlanarTextEntities(IEnumerable<Tag> textTags)
        {
            var invalid = new List<string>();
            foreach (var tag in textTags ?? Enumerable.Empty<Tag>())
            {
                try
                {
                    var obj = NXOpen.Utilities.NXObjectManager.Get(tag);
                    if (!(obj is NXOpen.Annotations.Note) && !(obj is NXOpen.Annotations.Label))
                    {
                        invalid.Add("Tag=" + tag + "，类型=" + (obj == null ? "<null>" : obj.GetType().FullName));
                    }
                }
                catch (Exception ex)
                {
                    invalid.Add("Tag=" + tag + "，读取失败=" + ex.Message + ex.StackTrace);
                }
            }
            if (invalid.Count > 0)
            {
                throw new InvalidOperationException("刻字文字必须是有效的 NX Drafting Note/Label：" + string.Join("；", invalid));
            }
        }

        /// <summary>
        /// Prefers the per-stage tag list with null and duplicate tags removed, then the single
        /// per-stage tag, then an empty array. The empty array cannot match the expected count of
        /// at least one, so reuse is not possible.
        /// </summary>
        private static Tag[] GetConfiguredTextTags(CreateTextNodeData textConfig, int eleType)
        {
            List<Tag> tags;
            if (textConfig?.EleTypeTextTagGroups != null &&
                textConfig.EleTypeTextTagGroups.TryGetValue(eleType, out tags) && tags != null)
            {
                return tags.Where(tag => tag != Tag.Null).Distinct().ToArray();
            }

            Tag oldTag;
            if (textConfig?.EleTypeTextTags != null &&
                textConfig.EleTypeTextTags.TryGetValue(eleType, out oldTag) && oldTag != Tag.Null)
            {
                return new[] { oldTag };
            }

            return new Tag[0];
        }

        /// <summary>
        /// Deletes each old tag that is neither among the retained tags nor referenced by another
        /// stage in either map. Example: if R and F share a note and R gets new notes, the shared
        /// note stays because F still lists it. Tags that no longer load as text are skipped, and
        /// delete errors are ignored.
        /// </summary>
        private static void DeleteSupersededTextTags(CreateTextNodeData textConfig, int eleType,
            IEnumerable<Tag> supersededTags, IEnumerable<Tag> retainedTags)
        {
            var retained = new HashSet<Tag>(retainedTags?.Where(tag => tag != Tag.Null) ?? Enumerable.Empty<Tag>());
            foreach (var supersededTag in (supersededTags ?? Enumerable.Empty<Tag>()).Where(tag => tag != Tag.Null).Distinct())
            {
                if (retained.Contains(supersededTag)) continue;

                bool stillUsed =
                    (textConfig?.EleTypeTextTagGroups != null && textConfig.EleTypeTextTagGroups.Any(pair =>
                        pair.Key != eleType && pair.Value != null && pair.Value.Contains(supersededTag))) ||
                    (textConfig?.EleTypeTextTags != null && textConfig.EleTypeTextTags.Any(pair =>
                        pair.Key != eleType && pair.Value == supersededTag));
                if (stillUsed) continue;

                try
                {
                    if (EngravingTextLayoutService.IsValidTextTag(supersededTag))
                        UFSession.GetUFSession().Obj.DeleteObject(supersededTag);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Deletes each distinct non-null tag that is still valid text. Errors are ignored so
        /// cleanup continues with the rest.
        /// </summary>
        private static void DeleteTextTags(IEnumerable<Tag> textTags)
        {
            if (textTags == null) return;
            foreach (var tag in textTags.Where(candidate => candidate != Tag.Null).Distinct())
            {
                try
                {
                    if (EngravingTextLayoutService.IsValidTextTag(tag))
                        UFSession.GetUFSession().Obj.DeleteObject(tag);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Uses the X and Y from GetFaceCenter with Z set one unit above DatumZLevel. Without a
        /// datum plane the position is (0, 0, 10).
        /// </summary>
        private Point3d CalculateTextPosition()
        {
            if (Data?.DatumPlan != null)
            {
                var faceCenter = GetFaceCenter(Data.DatumPlan.Face);
                return new Point3d(faceCenter.X, faceCenter.Y, Data.DatumZLevel + 1.0);
            }
            else return new Point3d(0, 0, 10);
        }

        /// <summary>
        /// 基于基准面边界极端点的几何中心点，同时满足X方向边长为中心点
        /// </summary>
        public Point3d GetFaceCenter(Face face)
        {
            // AskBoundingBox fills min X, Y, Z and then max X, Y, Z. X and Z are box centres,
            // while Y is the lowest Y among inside datum edge endpoints, or the box's min Y when
            // there are none. Example: box X 0..40 with inside edges reaching down to Y 5 gives X
            // 20, Y 5.
            double[] facePoint = new double[6];
            UFSession.GetUFSession().Modl.AskBoundingBox(face.Tag, facePoint);
            double yPoint = double.MaxValue;
            foreach (var edges in Data.InsideDatumEdges)
            {
                if (edges == null || edges.Count == 0)
                {
                    continue;
                }
                var edgeMinY = edges.SelectMany(edge => new double[] { edge.Point1[1], edge.Point2[1] }).Min();
                yPoint = Math.Min(yPoint, edgeMinY);
            }
            // 如果 InsideDatumEdges 没有数据，回退到 BoundingBox 的 Y 值
            if (yPoint == double.MaxValue)
            {
                yPoint = facePoint[1];
            }
            var x = (facePoint[3] + facePoint[0]) / 2.0;
            var y = yPoint;
            var z = (facePoint[2] + facePoint[5]) / 2.0;
            return new Point3d(x, y, z);
        }

        [Obsolete("刻字必须通过包含实际刀具、刀柄和夹持器包络的安全重载创建。", true)]
        private Tag CreateDraftingText(string text, Point3d position)
        {
            Part workPart = Session.GetSession().Parts.Work;
            UFSession theUFSession = UFSession.GetUFSession();
            try
            {
                // 1. 获取基准面边界框范围（WCS 空间）
                double[] absBox = new double[6];
                theUFSession.Modl.AskBoundingBox(Data.DatumPlan.NxTag, absBox);

                var template = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate;

                // 将 8 角点从绝对空间转换到 WCS 空间
                GetWcsExtents(absBox, out double minX, out double maxX, out double minY, out double maxY);

                // Margin 从 TextConfig 读取（单位：mm）
                double margin = Math.Max(TextConfig?.FontMargin ?? 0.0, TextConfig?.FontMinMargin ?? 0.0);

                // 2. 基准面中心
                double datumCenterX = (minX + maxX) / 2.0;
                double datumCenterY = (minY + maxY) / 2.0;

                string[] textLines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                int maxLen = textLines.Max(l => l.Length);
                int numLines = textLines.Length;

                // 3. 配置初始文本样式
                double textSize = TextConfig?.TextSize ?? 1.5;
                double aspect = TextConfig?.AspectRatio ?? 0.6;
                double spacing = TextConfig?.TextSpacingFactor ?? 0.0;
                double lineSpacing = TextConfig?.LineSpacingFactor ?? 1.0;
                double fontAngle = TextConfig?.FontAngle ?? 0.0;
                if (template.FontMaxHeight > 0 && textSize > template.FontMaxHeight)
                    textSize = template.FontMaxHeight;

                // 4. 构建候选带（下上左右）：位于基准面外边界与内轮廓之间
                var strips = new List<double[]>();

                if (TryGetInnerBoundaryWcsExtents(out double iMinX, out double iMaxX, out double iMinY, out double iMaxY))
                {
                    double btmH = iMinY - minY;
                    double topH = maxY - iMaxY;
                    double lftW = iMinX - minX;
                    double rhtW = maxX - iMaxX;

                    // 下区域（内轮廓下方，水平方向）
                    if (btmH > 0)
                        strips.Add(new double[] { maxX - minX, btmH, datumCenterX, (minY + iMinY) / 2.0, 0, 0 });

                    // 上区域（内轮廓上方，水平方向）
                    if (topH > 0)
                        strips.Add(new double[] { maxX - minX, topH, datumCenterX, (iMaxY + maxY) / 2.0, 0, 1 });

                    // 左区域（内轮廓左侧，垂直方向旋转 90°）
                    if (lftW > 0)
                        strips.Add(new double[] { maxY - minY, lftW, (minX + iMinX) / 2.0, datumCenterY, 90.0, 2 });

                    // 右区域（内轮廓右侧，垂直方向旋转 90°）
                    if (rhtW > 0)
                        strips.Add(new double[] { maxY - minY, rhtW, (iMaxX + maxX) / 2.0, datumCenterY, 90.0, 3 });
                }

                // 回退：未识别内轮廓时使用整个基准面范围
                if (strips.Count == 0)
                    strips.Add(new double[] { maxX - minX, maxY - minY, datumCenterX, datumCenterY, 0, 0 });

                // 用外轮廓边的实际可用范围收紧候选带
                RefineStripsWithOuterBoundary(strips, margin);

                double minFont = template.FontMinHeight > 0 ? template.FontMinHeight : 0.3;
                var selected = strips
                    .OrderByDescending(s => s[1] - 2.0 * margin >= minFont)  // 优先整体可放下
                    .ThenBy(s => s[5])                   // 再按候选带顺序
                    // 同优先级下选择高度较大的候选带
                    .ThenByDescending(s => s[1])
                    .First();

                double bW = selected[0] - 2.0 * margin;  // 候选带 U 向可用宽度
                double bH = selected[1] - 2.0 * margin;  // 候选带 V 向可用高度
                double centerX = selected[2];
                double centerY = selected[3];
                fontAngle += selected[4];                 // 基础旋转角度

                if (bW > 0 && maxLen > 0)
                {
                    double limitWidth = bW / Math.Max(maxLen * aspect * (1.0 + spacing), 0.0001);
                    if (textSize > limitWidth) textSize = limitWidth;
                }
                if (bH > 0 && numLines > 0)
                {
                    double limitHeight = bH / (numLines * Math.Max(lineSpacing, 0.0001));
                    if (textSize > limitHeight) textSize = limitHeight;
                }

                // 字号低于最小值时按可用空间兜底
                if (template.FontMinHeight > 0 && textSize < template.FontMinHeight)
                {
                    double minReq = double.MaxValue;
                    if (bW > 0 && maxLen > 0) minReq = Math.Min(minReq, bW / Math.Max(maxLen * aspect * (1.0 + spacing), 0.0001));
                    if (bH > 0 && numLines > 0) minReq = Math.Min(minReq, bH / (numLines * Math.Max(lineSpacing, 0.0001)));
                    textSize = Math.Min(template.FontMinHeight, minReq);
                }
                if (textSize < 0.3) textSize = 0.3;

                // 将文字位置从绝对坐标转换到 WCS，取其 Z 值
                double[] pWcs = new double[3];
                theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, new double[] { position.X, position.Y, position.Z }, UFConstants.UF_CSYS_ROOT_WCS_COORDS, pWcs);

                // ── 创建标注并迭代微调 ──
                // 文字实际包围盒超出候选带时缩小字号，并按居中偏差补偿位置
                double currentX = centerX;
                double currentY = centerY;

                for (int iter = 0; iter < 3; iter++)
                {
                    double[] mapped2D = new double[3];
                    theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, new double[] { currentX, currentY, pWcs[2] }, UFConstants.UF_CSYS_ROOT_COORDS, mapped2D);

                    var pos = new Point3d(mapped2D[0], mapped2D[1], mapped2D[2]);
                    Tag textTag = BuildDraftingNote(workPart, textLines, pos, textSize, aspect, spacing, lineSpacing, fontAngle);
                    if (textTag == Tag.Null) break;

                    // 计算文字实际包围盒
                    double[] addedT = new double[6];
                    theUFSession.Modl.AskBoundingBox(textTag, addedT);
                    GetWcsExtents(addedT, out double tMinX, out double tMaxX, out double tMinY, out double tMaxY);

                    double tW = Math.Max(tMaxX - tMinX, tMaxY - tMinY);
                    double tH = Math.Min(tMaxX - tMinX, tMaxY - tMinY);

                    // 计算目标区域的长宽，如果文字实际尺寸超出候选带则 2D 等比缩小
                    double maxBH = Math.Max(bW, bH);
                    double minBH = Math.Min(bW, bH);
                    double scale = 1.0;
                    if (maxBH > 0 && tW > (maxBH + 0.01)) scale = Math.Min(scale, maxBH / tW);
                    if (minBH > 0 && tH > (minBH + 0.01)) scale = Math.Min(scale, minBH / tH);

                    double dxAbs = centerX - (tMinX + tMaxX) / 2.0;
                    double dyAbs = centerY - (tMinY + tMaxY) / 2.0;
                    bool fits = (Math.Abs(dxAbs) < 0.05 && Math.Abs(dyAbs) < 0.05);

                    if ((fits && scale >= 0.999) || iter == 2)
                    {
                        return textTag; // 能够完美适配、或完成 3 次微调
                    }
                    else
                    {
                        // 不匹配则删除并在刚刚计算出的目标中心点进行重新修正偏移
                        currentX += dxAbs;
                        currentY += dyAbs;
                        textSize = Math.Max(textSize * scale, 0.3);
                        theUFSession.Obj.DeleteObject(textTag);
                    }
                }
                return Tag.Null;
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("创建文本失败: " + e.Message + e.StackTrace);
                return Tag.Null;
            }
        }



        private static double EstimateTextWidth(int charCount, double textSize, double aspect, double spacingFactor)
        {
            return charCount * textSize * Math.Max(aspect, 0.0001) * (1.0 + spacingFactor);
        }

        /// <summary>
        /// 8 角点组装采样：绝对空间 → 当前 WCS 空间
        /// </summary>
        private static void GetWcsExtents(double[] absBox, out double minX, out double maxX, out double minY, out double maxY)
        {
            // Maps all 8 corners of an absolute box into the current WCS and keeps the X and Y
            // ranges, so a rotated WCS still gets the full extents. Bits 0, 1 and 2 of i choose
            // min or max for X, Y and Z; for example i = 5 takes max X, min Y and max Z.
            var ufsess = UFSession.GetUFSession();
            minX = double.MaxValue; minY = double.MaxValue;
            maxX = double.MinValue; maxY = double.MinValue;

            for (int i = 0; i < 8; i++)
            {
                double[] pAbs = new double[3] {
                    (i & 1) == 0 ? absBox[0] : absBox[3],
                    (i & 2) == 0 ? absBox[1] : absBox[4],
                    (i & 4) == 0 ? absBox[2] : absBox[5]
                };
                double[] pWcs = new double[3];
                ufsess.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, pAbs, UFConstants.UF_CSYS_ROOT_WCS_COORDS, pWcs);
                minX = Math.Min(minX, pWcs[0]); maxX = Math.Max(maxX, pWcs[0]);
                minY = Math.Min(minY, pWcs[1]); maxY = Math.Max(maxY, pWcs[1]);
            }
        }

        /// <summary>
        /// 用基准面外轮廓边的实际可用范围收紧上下左右候选带，
        /// 避免文字伸出带外被过度缩小。
        /// </summary>
        private void RefineStripsWithOuterBoundary(List<double[]> strips, double margin)
        {
            // Each strip holds length along the text, thickness across it, centre X, centre Y,
            // rotation and order. A horizontal strip is sliced by the outer boundary at its lower
            // and upper edges moved inward by margin, and the overlap of the two slices becomes
            // its new length and centre X. Vertical strips do the same along Y.
            if (Data.ExternalDatumEdges == null || Data.ExternalDatumEdges.Count == 0) return;

            foreach (var s in strips)
            {
                if (s[4] == 0) // 水平文字带（上/下）
                {
                    double v1 = s[3] - s[1] / 2.0 + margin;
                    double v2 = s[3] + s[1] / 2.0 - margin;
                    if (v2 <= v1) continue;

                    if (TrySliceOuterBoundary(true, v1, out double min1, out double max1) &&
                        TrySliceOuterBoundary(true, v2, out double min2, out double max2))
                    {
                        // Example: slices 2..38 and 4..36 overlap in 4..36, giving length 32
                        // centred at 20. Without a positive overlap the strip is left as it was.
                        double tMin = Math.Max(min1, min2);
                        double tMax = Math.Min(max1, max2);
                        if (tMax > tMin)
                        {
                            s[0] = tMax - tMin;
                            s[2] = (tMin + tMax) / 2.0;
                        }
                    }
                }
                else // 垂直文字带（左/右）
                {
                    double v1 = s[2] - s[1] / 2.0 + margin;
                    double v2 = s[2] + s[1] / 2.0 - margin;
                    if (v2 <= v1) continue;

                    if (TrySliceOuterBoundary(false, v1, out double min1, out double max1) &&
                        TrySliceOuterBoundary(false, v2, out double min2, out double max2))
                    {
                        double tMin = Math.Max(min1, min2);
                        double tMax = Math.Min(max1, max2);
                        if (tMax > tMin)
                        {
                            s[0] = tMax - tMin;
                            s[3] = (tMin + tMax) / 2.0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 在最外轮廓边集合中取与给定水平/垂直线相交的最大区间。
        /// 坐标统一先映射到 WCS，再计算交点坐标范围。
        /// </summary>
        private bool TrySliceOuterBoundary(bool horizontalLine, double lineCoord, out double rangeMin, out double rangeMax)
        {
            // Each outer edge is mapped to WCS and counted when it crosses the line. The half-open
            // test, with one end at or below the line and the other above it, counts a shared
            // vertex once. Crossings are interpolated, e.g. edge (0,0)–(10,10) against Y = 4 gives
            // t = 0.4 and X = 4. The method succeeds only with at least two crossings at different
            // positions.
            var ufsess = UFSession.GetUFSession();
            rangeMin = double.MaxValue;
            rangeMax = double.MinValue;
            bool found = false;

            foreach (var edge in Data.ExternalDatumEdges)
            {
                double[] w1 = new double[3];
                double[] w2 = new double[3];
                ufsess.Csys.MapPoint(
                    UFConstants.UF_CSYS_ROOT_COORDS,
                    edge.Point1, UFConstants.UF_CSYS_ROOT_WCS_COORDS, w1);
                ufsess.Csys.MapPoint(
                    UFConstants.UF_CSYS_ROOT_COORDS,
                    edge.Point2, UFConstants.UF_CSYS_ROOT_WCS_COORDS, w2);

                double c1 = horizontalLine ? w1[1] : w1[0];
                double c2 = horizontalLine ? w2[1] : w2[0];

                if (!((c1 <= lineCoord && c2 > lineCoord) || (c2 <= lineCoord && c1 > lineCoord)))
                    continue;

                double t = (lineCoord - c1) / (c2 - c1);
                double a1 = horizontalLine ? w1[0] : w1[1];
                double a2 = horizontalLine ? w2[0] : w2[1];
                double x = a1 + t * (a2 - a1);

                rangeMin = Math.Min(rangeMin, x);
                rangeMax = Math.Max(rangeMax, x);
                found = true;
            }

            return found && rangeMax > rangeMin;
        }

        /// <summary>
        /// 内轮廓在 WCS 下的外包矩形，供文字候选带使用。
        /// 返回 false 表示未识别到有效内轮廓边。
        /// </summary>
        private bool TryGetInnerBoundaryWcsExtents(out double minX, out double maxX, out double minY, out double maxY)
        {
            // Maps every endpoint of every inside datum edge to WCS, taking Z as 0 when a point
            // has only two values and skipping points with fewer. Returns false when no point was
            // used.
            var ufsess = UFSession.GetUFSession();
            minX = double.MaxValue;
            minY = double.MaxValue;
            maxX = double.MinValue;
            maxY = double.MinValue;
            bool any = false;

            foreach (var edges in Data.InsideDatumEdges)
            {
                if (edges == null)
                    continue;

                foreach (var edge in edges)
                {
                    foreach (double[] p in new[] { edge.Point1, edge.Point2 })
                    {
                        if (p == null || p.Length < 2)
                            continue;

                        double[] zero = new[] { p[0], p[1], p.Length > 2 ? p[2] : 0.0 };
                        double[] pWcs = new double[3];
                        ufsess.Csys.MapPoint(
                            UFConstants.UF_CSYS_ROOT_COORDS,
                            zero,
                            UFConstants.UF_CSYS_ROOT_WCS_COORDS,
                            pWcs);

                        minX = Math.Min(minX, pWcs[0]);
                        maxX = Math.Max(maxX, pWcs[0]);
                        minY = Math.Min(minY, pWcs[1]);
                        maxY = Math.Max(maxY, pWcs[1]);
                        any = true;
                    }
                }
            }

            return any;
        }

        /// <summary>
        /// Creates one drafting note on the XY plane at origin with all the lines and the given
        /// style, plus font and color when configured. Returns its tag, or Tag.Null on any failure;
        /// the builder is destroyed in every case.
        /// </summary>
        private Tag BuildDraftingNote(Part workPart, string[] textLines, Point3d origin,
            double textSize, double aspect, double spacing, double lineSpacing, double fontAngle)
        {
            SimpleDraftingAid nullNXOpen_DraftingAid = null;
            NXOpen.Annotations.DraftingNoteBuilder draftingNoteBuilder = workPart.Annotations.CreateDraftingNoteBuilder(nullNXOpen_DraftingAid);
            try
            {
                draftingNoteBuilder.Origin.Plane.PlaneMethod = PlaneBuilder.PlaneMethodType.XyPlane;
                draftingNoteBuilder.Text.TextBlock.SetText(textLines);
                draftingNoteBuilder.Style.LetteringStyle.GeneralTextSize = textSize;
                draftingNoteBuilder.Style.LetteringStyle.GeneralTextAspectRatio = aspect;
                draftingNoteBuilder.Style.LetteringStyle.GeneralTextCharSpaceFactor = spacing;
                draftingNoteBuilder.Style.LetteringStyle.GeneralTextLineSpaceFactor = lineSpacing;
                draftingNoteBuilder.Style.LetteringStyle.Angle = fontAngle;

                if (!string.IsNullOrEmpty(TextConfig?.FontName))
                {
                    try
                    {
                        // The font collection type is looked up by name in UGFontStytle.UGFonts.
                        // If adding the font fails, the note keeps its default font.
                        var fontCollectionType = UGFontStytle.UGFonts
                                .Where(uft => uft.FontName == TextConfig.FontName)
                                .Select(uft => uft.FontCollectionType)
                                .FirstOrDefault();

                        int fontId = workPart.Fonts.AddFont(TextConfig.FontName, fontCollectionType);
                        draftingNoteBuilder.Style.LetteringStyle.GeneralTextFont = fontId;
                    }
                    catch (Exception) { }
                }

                draftingNoteBuilder.Origin.Origin.SetValue(null, null, origin);

                var noteObject = draftingNoteBuilder.Commit();
                // Color is applied after commit and only when FontColor is non-negative.
                if (TextConfig != null && TextConfig.FontColor >= 0)
                {
                    UFSession.GetUFSession().Obj.SetColor(noteObject.Tag, TextConfig.FontColor);
                }
                return noteObject.Tag;
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("创建文本失败: " + e.Message + e.StackTrace);
                return Tag.Null;
            }
            finally
            {
                draftingNoteBuilder.Destroy();
            }
        }

        /// <summary>
        /// The configured rough, semi-finish and finish group names are tried first,
        /// case-insensitively. Otherwise the trimmed letters R, S and F map to 0, 1 and 2, and
        /// anything else gives -1.
        /// </summary>
        private static int MapStageToEleType(string stage)
        {
            if (string.IsNullOrWhiteSpace(stage))
                return -1;

            var template = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate;
            if (string.Equals(stage, template.RoughOperationGroupName, StringComparison.OrdinalIgnoreCase))
                return 0;
            if (string.Equals(stage, template.SemiFinishOperationGroupName, StringComparison.OrdinalIgnoreCase))
                return 1;
            if (string.Equals(stage, template.FinishOperationGroupName, StringComparison.OrdinalIgnoreCase))
                return 2;

            switch (stage.Trim().ToUpperInvariant())
            {
                case "R":
                    return 0;
                case "S":
                    return 1;
                case "F":
                    return 2;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// 刻字文本创建入口，按实际刀具、刀柄和夹持器包络安全布置文字；
        /// 安全位置不足且配置允许保留时，改为创建可手动移动的文字。
        /// </summary>
        private Tag[] CreateDraftingTexts(NXOpen.CAM.Operation operation, string text, Point3d position, out string layoutKey)
        {
            // Only an InvalidOperationException from the safe layout triggers the manual fallback,
            // and only when KeepEngravingOnError is set; other exceptions pass through. The manual
            // layout key gets a |MANUAL suffix, so it differs from the unsuffixed key GetLayoutKey
            // returns.
            try
            {
                return EngravingTextLayoutService.CreateSafeTexts(operation, Data, TextConfig, text, position, out layoutKey);
            }
            catch (InvalidOperationException ex)
            {
                if (!GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.KeepEngravingOnError)
                    throw;

                ElectrodeProgramLogV2.Write("ENGRAVING",
                    "安全位置不足，创建可手动移动文字 | 工序=" + operation.Name + " | 原因=" + ex.Message);
                layoutKey = EngravingTextLayoutService.GetLayoutKey(operation, Data, TextConfig, text) + "|MANUAL";
                return EngravingTextLayoutService.CreateManualTexts(TextConfig, text, position);
            }
        }

        /// <summary>
        /// Called once per Generate call, before any item is processed.
        /// </summary>
        private bool InitCam()
        {
            return InitCamSetup();
        }

        /// <summary>
        /// Reads the work part and ownership again, so a change of work part since construction is
        /// caught. It then starts the CAM session, loads the template definition that
        /// TryCreateOperation needs, and reuses the part's CAM setup or creates one from the
        /// resolved template. Every failure goes through ShowGenerationError and returns false.
        /// </summary>
        private bool InitCamSetup()
        {
            if (!ElectrodeProgramV2.TryGetWorkPart(out WorkPart, false))
            {
                ShowGenerationError("当前没有有效的工作部件，无法初始化 CAM。");
                return false;
            }

            string ownershipError;
            if (!TryValidateDataOwnership(WorkPart, out ownershipError))
            {
                ShowGenerationError(ownershipError);
                return false;
            }

            try
            {
                Session.GetSession().CreateCamSession();
                string templateError;
                // resolvedTemplateName and operationSubtypes are set here and stay in place for
                // the following items.
                if (!CamOperationCreateGuardV2.TryLoadTemplateDefinition(Config.AutoCamTemplateFileName, out resolvedTemplateName, out operationSubtypes, out templateError))
                {
                    ShowGenerationError(templateError);
                    return false;
                }

                CamSetup = WorkPart.CAMSetup;
                if (CamSetup == null)
                {
                    CamSetup = WorkPart.CreateCamSetup(resolvedTemplateName);
                }
                if (CamSetup == null || CamSetup.Tag == Tag.Null)
                {
                    ShowGenerationError("NX 未能创建有效的 CAM Setup。");
                    return false;
                }
                if (CamSetup.OwningPart == null || CamSetup.OwningPart.Tag != WorkPart.Tag)
                {
                    ShowGenerationError("CAM Setup 不属于当前工作部件。");
                    return false;
                }
                if (CamSetup.CAMOperationCollection == null || CamSetup.CAMGroupCollection == null)
                {
                    ShowGenerationError("CAM Setup 中的工序集合或组集合无效。");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ShowGenerationError("初始化 CAM 创建环境失败：" + ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// The analysed electrode body must belong to the given work part and have a non-null tag.
        /// Reading the body can throw once it is no longer valid, and that is reported as an error
        /// instead of propagated.
        /// </summary>
        private bool TryValidateDataOwnership(Part workPart, out string error)
        {
            error = null;
            if (workPart == null)
            {
                error = "当前没有有效的工作部件。";
                return false;
            }
            if (Data == null || Data.ElectrodeBody == null)
            {
                error = "电极分析数据中没有有效的电极实体。";
                return false;
            }

            try
            {
                var dataPart = Data.ElectrodeBody.OwningPart;
                if (dataPart == null || dataPart.Tag != workPart.Tag)
                {
                    error = "电极分析数据不属于当前工作部件，请重新分析当前电极。";
                    return false;
                }
                var bodyTag = Data.ElectrodeBody.Tag;
                if (bodyTag == Tag.Null)
                {
                    error = "电极实体已失效，请重新分析当前电极。";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                error = "电极分析对象已失效: " + ex.Message + ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// Records the message in lastGenerationError and writes it to debug output; no dialog is
        /// shown. Generate turns the message into per-item failures.
        /// </summary>
        private void ShowGenerationError(string message)
        {
          lastGenerationError = message;
          System.Diagnostics.Debug.WriteLine("电极程序生成已停止: " + message);
        }
    }
}
