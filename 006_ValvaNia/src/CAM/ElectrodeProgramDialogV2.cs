/*
 * Builds the electrode programming dialog's trees and controls when it loads, and decides where
 * the scheme rows come from. LoadBaseDataCore resets the loaded-program service and reads the
 * primary electrode body and its attribute. It then builds one column layout that the scheme,
 * program and template trees share, and binds the spark-gap, machine-tab and tool-library
 * controls. Next it either runs analysis or restores analysis from body attributes. Finally it
 * compares the saved page snapshot with the NX CAM setup (the PROGRAM group and any rough or
 * finish program group) and rebuilds the working scheme from a snapshot draft, PROGRAM operations,
 * generated groups, the existing scheme, or nothing. The smaller helpers log the chosen source,
 * write listing-window notices and set up the post-processing toggles and bill template list.
 */
using GalnoZo.Base;
using GalnoZo.CAM;
using GalnoZo.Config;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Tag = NXOpen.Tag;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialogV2 : DialogBase
    {
        /// <summary>
        /// Name of the extra root node under which the configured operation applications are listed
        /// in the scheme tree.
        /// </summary>
        const string TreeOperationName = "Operations";
        /// <summary>
        /// Throws InvalidOperationException when no primary electrode body exists, since every
        /// later step reads that body's attribute. Branch order below matters: the first branch
        /// whose conditions hold decides the scheme source, and later branches are skipped.
        /// </summary>
        private void LoadBaseDataCore()
        {
            // The service is reset before the body check, so even a throw leaves no group tags,
            // generated flag or stage name from an earlier load.
            _loadedProgramService.GroupTags.Clear();
            _loadedProgramService.PendingOperations.Clear();
            _loadedProgramService.IsLoadedGeneratedProgram = false;
            _loadedProgramService.LoadedStageName = null;
            if (!_electrodeProgram.TryGetPrimaryElectrodeBody(out var body))
            {
                throw new InvalidOperationException("当前工作部件中没有可用的电极层实体。");
            }
            ElectrodeMaterialTraceLogV2.WriteBody("PRIMARY_BODY", body, true);
            // Each column is keyed by a data property name; the last argument is the column
            // position 0 to 12. The same array is handed to the scheme, program and template
            // trees.
            var columnInfos = new List<ColumnInfo>();
            columnInfos.Add(new ColumnInfo("Name", ElectrodeProgramRes.Name, 180, 0));
            columnInfos.Add(new ColumnInfo("DefaultTool", ElectrodeProgramRes.Default_Tool, 50, 1));
            columnInfos.Add(new ColumnInfo("PartSideStock", ElectrodeProgramRes.Side_Stock, 50, 2));
            columnInfos.Add(new ColumnInfo("PartFloorStock", ElectrodeProgramRes.Floor_Stock, 50, 3));
            columnInfos.Add(new ColumnInfo("Cutting", ElectrodeProgramRes.Cutting, 60, 4));  // 喷液
            columnInfos.Add(new ColumnInfo("ReferenceTool", ElectrodeProgramRes.Reference_Tool, 50, 5));
            columnInfos.Add(new ColumnInfo("Tolerance", ElectrodeProgramRes.Tolerance, 50, 6));
            columnInfos.Add(new ColumnInfo("StepoverType", ElectrodeProgramRes.Stepover_Type, 80, 7));  // 行距类型
            columnInfos.Add(new ColumnInfo("Stepover", ElectrodeProgramRes.Stepover, 40, 8));  // 行距
            columnInfos.Add(new ColumnInfo("DepthPerCut", ElectrodeProgramRes.Depth_of_Cut, 40, 9));  // 切削深度
            columnInfos.Add(new ColumnInfo("SpindleSpeed", ElectrodeProgramRes.Spindle_Speed, 40, 10));  // 主轴速度
            columnInfos.Add(new ColumnInfo("FeedRate", ElectrodeProgramRes.Feed_Rate, 40, 11));  // 进给率
            columnInfos.Add(new ColumnInfo("SelectionStrategy", ElectrodeProgramRes.Selection_Strategy, 80, 12));
            treeManager = new TreeManager<object>(treeManufacturingScheme, customizeKey, columnInfos.ToArray());

            // ImageField names the property whose value picks each row's icon, here the operation
            // type name.
            treeManager.ImageField = nameof(OperationItemData.OperationTypeName);
            // One root per configured manufacturing scheme, with its scheme items as children;
            // only the roots get an explicit icon.
            foreach (ManufacturingScheme item in camConfig.ManufacturingSchemes)
            {
                var root = treeManager.CreateNode(null, null, item);
                root.DisplayIcon = "Mt_Manufacturing_Scheme";
                root.SelectedIcon = "Mt_Manufacturing_Scheme";
                foreach (var value in item.ManufacturingSchemeItems)
                {
                    var node = treeManager.CreateNode(root, null, value);
                }
            }
            // 如果 CurrentIndex 仍为初始值 -1，则默认选中第一个电极
            if (_electrodeProgram.electrodeState.CurrentIndex == -1)
            {
                // A non-negative index is needed by the later MarkCreated, MarkSuccess and
                // IsPreviewCreated calls, which all index by CurrentIndex.
                _electrodeProgram.electrodeState.CurrentIndex = 0;
            }
            // A body with no stored attribute gets a blank ElectrodeAttribute, so gap, ID and type
            // reads below see defaults rather than null.
            EleProperty = PropertyTool.GetProperty<ElectrodeAttribute>(body) ?? new ElectrodeAttribute();
            ElectrodeMaterialTraceLogV2.WriteAttribute("PROPERTY_READ", EleProperty);
            // NX 铜料交换工具应作为铜电列表的一行管理；普通实体仍可独立建工序。
            // 这一步必须放在页面绑定属性之前，避免扫描后后续 SetProperty/GetProperty
            // 把电极名称等页面回写字段覆盖回“可添加工序”。
            if (EleProperty.Object_Type == ObjectTypeEnum.unknown && PropertyTool.ReadNxToolAttribute(body, EleProperty) != null)
            {
                PropertyTool.SetProperty(EleProperty, body);
                ElectrodeMaterialTraceLogV2.WriteAttribute("PROPERTY_AFTER_EXTERNAL_CONVERT", EleProperty);
            }



            // The program tree shares the scheme columns; its node resolver and controller are
            // built on this manager and the working scheme, and the controller calls
            // RefreshNodeShow back.
            treeProgramManager = new TreeManager<object>(treeProgram, programCustomizeKey, columnInfos.ToArray());
            treeProgramManager.ImageField = nameof(OperationItemData.OperationTypeName);
            _treeNodeResolver = new ElectrodeProgramTreeNodeResolverV2(treeProgramManager, _workingScheme);
            _treeController = new ElectrodeProgramTreeControllerV2(treeProgram, treeProgramManager, _treeNodeResolver, RefreshNodeShow);
            treeTemplateManager = new TreeManager<ManufacturingSchemeItem>(treeTemplate, templateCustomizeKey, columnInfos.ToArray());
            var workpieceColumns = new List<ColumnInfo>
            {
                new ColumnInfo(nameof(ValvaNia.CAM.ElectrodeDisplay.Name), "Name", 150, 0),
                new ColumnInfo(nameof(ValvaNia.CAM.ElectrodeDisplay.StateDisplay), ElectrodeProgramRes.StateDisplay, 150, 1)
            };
            // The workpiece tree shows each electrode's name and state; the list from
            // GetElectrodeDisplays is bound and fully refreshed.
            treeWorkpieceManager = new TreeManager<ValvaNia.CAM.ElectrodeDisplay>(treeWorkpiece, workpieceCustomizeKey, workpieceColumns.ToArray());
            displays = _electrodeProgram.GetElectrodeDisplays();
            treeWorkpieceManager.DataSource = displays;
            treeWorkpieceManager.RefreshNode(true);


            // This node is added as another root after the manufacturing scheme roots and holds
            // each configured operation application as a child.
            var scheme = new ManufacturingScheme();
            scheme.Guid = "123456789";
            scheme.Name = TreeOperationName;
            var operationsRoot = treeManager.CreateNode(null, null, scheme);
            operationsRoot.DisplayIcon = "Mt_Operation";
            operationsRoot.SelectedIcon = "Mt_Operation";
            foreach (var item in camConfig.OperationApplications)
            {
                var node = treeManager.CreateNode(operationsRoot, null, item);
            }

            // The tool library list follows the order of the configured libraries.
            string[] libraryNames = GalnoZo.CAM.CamConfigData.Config.ToolLibrarys
                .Select(library => library.Name)
                .ToArray();
            enumToolLibrary.SetEnumMembers(libraryNames);
            LoadMaterialAttributeValues(EleProperty);

            RoughGap.Value = EleProperty.Rough_Gap;
            SemiFinishGap.Value = EleProperty.Semi_Finish_Gap;
            FinishGap.Value = EleProperty.Fine_Gap;
            // These three flags copy the toggles as they stood before the gaps were read; they are
            // overwritten below once the toggles are recomputed.
            _electrodeProgram.sparkGapConfig.Rough = useRough.Value;
            _electrodeProgram.sparkGapConfig.SemiFinish = useSemiFinish.Value;
            _electrodeProgram.sparkGapConfig.Fine = useFine.Value;
            _electrodeProgram.sparkGapConfig.RoughGap = EleProperty.Rough_Gap;
            _electrodeProgram.sparkGapConfig.SemiFinishGap = EleProperty.Semi_Finish_Gap;
            _electrodeProgram.sparkGapConfig.FinishGap = EleProperty.Fine_Gap;
            // 放电间隙大于 0 即视为启用该阶段
            useRough.Value = System.Math.Abs(EleProperty.Rough_Gap) > 1e-4;
            useSemiFinish.Value = System.Math.Abs(EleProperty.Semi_Finish_Gap) > 1e-4;
            useFine.Value = System.Math.Abs(EleProperty.Fine_Gap) > 1e-4;
            // Copied again so the spark gap config matches the toggles derived from the gaps.
            _electrodeProgram.sparkGapConfig.Rough = useRough.Value;
            _electrodeProgram.sparkGapConfig.SemiFinish = useSemiFinish.Value;
            _electrodeProgram.sparkGapConfig.Fine = useFine.Value;


            // 加工方案中的分组方式需要根据数据初始化，默认设置为是
            toggleGroupBy.Value = true;
            toggleAllowGeneration.Value = true;
            // Machine tab data is loaded before the material trace so that trace records the post
            // and check settings as well.
            LoadMachineTabData();
            TraceMaterialState("AFTER_MACHINE_TAB_LOAD");
            toggleSphericalMillR.Value = ConfigData.Config.DefaultElectrodeProgramTemplate.SphericalMillR;

            // An empty or null saved library name lets the library bound to the active material be
            // chosen; otherwise the saved name goes into both the list and the working scheme.
            if (_electrodeProgram.ToolLibraryName == string.Empty || _electrodeProgram.ToolLibraryName == null)
            {
                SelectBoundToolLibrary(GetActiveMaterial());
            }
            else
            {
                enumToolLibrary.ValueAsString = _electrodeProgram.ToolLibraryName;
                _workingScheme.ToolLibrary = _electrodeProgram.ToolLibraryName;
            }
            TraceMaterialState("AFTER_TOOL_LIBRARY_BIND");
            enumProcessingMethod.ValueAsString = stockTypeMap[ConfigData.Config.DefaultElectrodeProgramTemplate.DefaultSparkGapMachiningMethod];
            var prefs = Session.GetSession().Parts.Work.Preferences.LineVisualization;
            // Line widths are turned off in the work part's line visualization preferences.
            prefs.ShowWidths = false;
            doubleDatumProtectionAllowance.Value = ConfigData.Config.DefaultElectrodeProgramTemplate.DatumPlaneProtection;
            // Buttons start disabled; only a successful analysis restore or loading generated
            // groups turns them back on below.
            SetButton(false);
            SetGroupButton(false);
            ButtonEnable(false);
            var workPart = Session.GetSession().Parts.Work;
            var setup = workPart?.CAMSetup;
            // True only when the work part has a CAM setup holding at least one non-null operation
            // anywhere in it.
            var hasOriginalConstruction = setup != null
                && setup.CAMOperationCollection.ToArray().OfType<Operation>().Any(operation => operation != null);
            // Automatic analysis runs only when the template allows it and the part has no
            // operations; otherwise analysis is restored from body attributes.
            if (ConfigData.Config.DefaultElectrodeProgramTemplate.AutoAnalysis && !hasOriginalConstruction)
            {
                Analyze();
            }
            else
            {
                // Any exception during the group lookup or the restore marks the electrode as not
                // analysed, and the buttons stay disabled.
                try
                {
                    var grp = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.FindObject(EleProperty.Electorde_ID + "-W");
                    if (_electrodeProgram.TryRestoreAnalysisFromAttributes(body, doubleDatumProtectionAllowance.Value, doubleScanningHeight.Value))
                    {
                        ButtonEnable(true);
                        SetGroupButton(true);
                    }
                }
                catch (Exception)
                {
                    _electrodeProgram.IsAnalysised = false;
                }
            }

            // Removing the handler before adding it keeps RefreshDisplayList attached once,
            // however often the data is reloaded.
            _electrodeProgram.OnElectrodeListUpdated -= RefreshDisplayList;
            _electrodeProgram.OnElectrodeListUpdated += RefreshDisplayList;

            // 先恢复页面快照。快照用于刀具名、编辑状态等页面字段，
            // 但不能作为程序是否存在的唯一依据。
            var pageStateForRestore = _electrodeProgram.LoadPageState();
            // True when the snapshot has at least one non-null group with items.
            var hasStepGroupSnapshot = pageStateForRestore != null
                && pageStateForRestore.Groups != null
                && pageStateForRestore.Groups.Any(g => g != null && g.Items != null && g.Items.Count > 0);
            // True when some snapshot row has Generate equal to GenerateDisabled; this chooses
            // between restoring the snapshot and rebuilding from NX in the PROGRAM branch.
            var hasGeneratedRowSnapshot = hasStepGroupSnapshot
                && pageStateForRestore.Groups.Any(g => g?.Items?.Any(item => item != null && item.Generate == OperationItemData.GenerateDisabled) == true);
            // Page settings are applied only when a snapshot exists, and material-dependent
            // settings are synchronised right after because the snapshot may change them.
            if (pageStateForRestore != null)
            {
                ApplySavedPageSettings(pageStateForRestore);
                SynchronizeMaterialDependentSettingsAfterSnapshot();
            }
            TraceMaterialState("AFTER_PAGE_SNAPSHOT");

            // 有原始构图中间件时，判断“已有 NX 加工工序”必须看工位本身。
            // 快照只能恢复方案行；绝不能让快照把单个 RoughMill 误提升成整套 _RECUT 程序。
            var workPageGeneratedButSnapshotWasCleaned = SnapshotContainsReadBackRows(pageStateForRestore);
            NXOpen.CAM.NCGroup ImplistGroup = null;
            var PROGRAMObjects = Array.Empty<Operation>();
            // Only named operations directly in PROGRAM are kept; a failed lookup leaves a null
            // group and an empty array, so the PROGRAM branch is not taken.
            try
            {
                ImplistGroup = setup?.CAMGroupCollection.FindObject("PROGRAM");
                if (ImplistGroup != null)
                {
                    PROGRAMObjects = ImplistGroup.GetMembers().OfType<Operation>()
                        .Where(operation => operation != null && !string.IsNullOrEmpty(operation.Name))
                        .ToArray();
                }
            }
            catch (Exception)
            {
                ImplistGroup = null;
                PROGRAMObjects = Array.Empty<Operation>();
            }

            // 粗/精已生成的程序组优先于草稿快照。
            // 已经生成过的工位必须回到已生成行。
            var roughGroupName = ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName;
            var finishGroupName = ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName;
            string generatedGroupSuffix = null;
            string generatedGroupName = null;
            NXOpen.CAM.NCGroup generatedImpGroup = null;
            // The rough suffix is tried before the finish suffix and the first match wins. For an
            // electrode ID E1 and rough suffix R the root looked up is E1-R.
            foreach (var suffix in new[] { roughGroupName, finishGroupName })
            {
                if (string.IsNullOrWhiteSpace(suffix) || setup == null) continue;
                var rootName = EleProperty.Electorde_ID + "-" + suffix;
                NXOpen.CAM.NCGroup grp = null;
                try { grp = setup.CAMGroupCollection.FindObject(rootName); }
                catch (Exception findEx) { System.Diagnostics.Debug.WriteLine($"读取已生成程序组失败: {rootName} | {findEx.Message}"); }
                // 已生成判定: 程序根下已有工序，或组在 NX 里已存在且快照里该组名下有待重试的行.
                var snapshotHasGeneratedChildGroup = grp != null && pageStateForRestore != null && pageStateForRestore.Groups != null
                    && pageStateForRestore.Groups.Any(group => group?.Items != null
                        && group.Items.Any(item => item != null && item.RetryRequired)
                        && CamProgramGroupNameMatcherV2.HasPrefix(group.DisplayName, rootName));
                // A group counts as generated when operations exist under it, or when it exists
                // and a snapshot group whose display name starts with the root name has a row
                // needing retry.
                if (HasOperationsUnderProgramRoot(grp)
                    || snapshotHasGeneratedChildGroup)
                {
                    generatedGroupSuffix = suffix;
                    generatedGroupName = rootName;
                    generatedImpGroup = grp;
                    break;
                }
            }
            bool weHaveGeneratedImplist = generatedImpGroup != null;

            // Snapshot draft branch: empty scheme, no generated group, no PROGRAM group, a
            // snapshot with rows not cleaned by read-back, and operations elsewhere in the part.
            // Preview operations are rebuilt from the restored rows.
            if (_workingScheme.CurrentScheme.Count == 0 && !weHaveGeneratedImplist && ImplistGroup == null
                && hasStepGroupSnapshot && !workPageGeneratedButSnapshotWasCleaned && hasOriginalConstruction)
            {
                RestoreSchemeFromSnapshot(pageStateForRestore);
                var previewResult = _electrodeProgram.CreatePreviewOperation(_workingScheme, false, true, true);
                if (previewResult.IsSuccess && previewResult.SuccessfulOperations.Any())
                {
                    // Scanning height is synced only when the rebuild succeeded and produced at
                    // least one operation; otherwise the first failure message, or a fallback
                    // text, is logged.
                    SyncScanningHeightFromTopRough();
                }
                else
                {
                    ElectrodeProgramLogV2.Write("PAGE",
                        "快照草稿预览重建失败 | 部件=" + SafeWorkPartName() + " | 原因="
                        + (previewResult.Failures.FirstOrDefault()?.ErrorMessage ?? "未知"));
                }
                RefreshNodeShow();
                // The logged source says whether the preview rebuild succeeded.
                LogPageSchemeSource(previewResult.IsSuccess ? "快照草稿+重建预览" : "快照草稿(预览重建失败)",
                    _workingScheme.CurrentScheme.Count);
            }
            //如果有原始构图，在NX中没有已生成组时，把 PROGRAM 下读到的所有工序都作为预览工序
            else if (_workingScheme.CurrentScheme.Count == 0 && !weHaveGeneratedImplist && ImplistGroup is not null)
            {
                // 快照含已生成行且未被读回清理时按快照恢复方案，否则清空后按 NX 工序重建。
                if (hasGeneratedRowSnapshot && !workPageGeneratedButSnapshotWasCleaned)
                {
                    RestoreSchemeFromSnapshot(pageStateForRestore);
                }
                else
                {
                    _workingScheme.DisplayStepGroups = new List<ValvaNia.CAM.Data.StepGroup>();
                }
                // Rows matched to an NX operation are collected here; afterwards they decide which
                // snapshot rows keep their generated state.
                var previewItems = new HashSet<OperationItemData>();

                // 把所有工序都加载到tree中，导向原始构图中获取的工序
                foreach (var operation in PROGRAMObjects)
                {
                    if (hasGeneratedRowSnapshot && !workPageGeneratedButSnapshotWasCleaned)
                    {
                        // A snapshot row matches by operation name ignoring case, so a row named
                        // ROUGH_1 matches an NX operation rough_1. A matched row records the
                        // operation's identity and gets no new row.
                        var previewItem = _workingScheme.CurrentScheme.FirstOrDefault(item =>
                            item != null && string.Equals(item.OperationName, operation.Name, StringComparison.OrdinalIgnoreCase));
                        if (previewItem is not null)
                        {
                            CamOperationIdentityResolverV2.Remember(previewItem, operation);
                            previewItems.Add(previewItem);
                            ( _electrodeProgram.electrodeState).MarkCreated((_electrodeProgram.electrodeState).CurrentIndex);
                            continue;
                        }
                    }

                    // 2.2、 构建工序数据模型
                    var value = new OperationItemData();
                    // Unmatched operations become new rows: parameters are read from the
                    // operation, then the default tool saved in the snapshot is restored onto the
                    // row.
                    GetParamaters(operation, value);
                    RestoreSavedDefaultTool(pageStateForRestore, value);

                    //2.3、 追加到电极工序模型中
                    var operationStepType = GetEnumAttributeOrDefault(operation, "StepType", default(OperationStepEnum));
                    var stepGroup = _workingScheme.DisplayStepGroups.FirstOrDefault(group => group.StepType == operationStepType);
                    if (stepGroup == null)
                    {
                        stepGroup = _workingScheme.AddGroup(operationStepType);
                    }

                    _workingScheme.AddItem(stepGroup.Id, value);
                    previewItems.Add(value);

                    // 将该索引标记为已生成预览
                    ( _electrodeProgram.electrodeState).MarkCreated((_electrodeProgram.electrodeState).CurrentIndex);
                }

                if (hasGeneratedRowSnapshot && !workPageGeneratedButSnapshotWasCleaned)
                {
                    // Snapshot rows with no matching NX operation lose their tag and are set to
                    // GenerateDisabled.
                    foreach (var operationItem in _workingScheme.CurrentScheme)
                    {
                        if (operationItem == null || previewItems.Contains(operationItem)) continue;
                        operationItem.OperationTag = Tag.Null;
                        operationItem.Generate = OperationItemData.GenerateDisabled;
                    }
                    // LastCreateScheme holds clones of only the rows matched to NX operations.
                    _workingScheme.LastCreateScheme = _workingScheme.CurrentScheme
                        .Where(item => item != null && previewItems.Contains(item))
                        .Select(item => GalnoZo.Utils.CloneTool.ToClone<OperationItemData>(item))
                        .ToList();
                }
                else
                {
                    // Without a usable snapshot every rebuilt row is marked as created.
                    _workingScheme.MarkAsCreated();
                }
                RefreshNodeShow();
                // Completion buttons are enabled only when at least one row still has
                // GenerateEnabled.
                SetCompletionButtonsEnabled(_workingScheme.CurrentScheme.Any(item => item != null && item.Generate == OperationItemData.GenerateEnabled));
                LogPageSchemeSource("NX 预览工序(PROGRAM)", _workingScheme.CurrentScheme.Count);
            }
            //如果有原始构图，NX中已存在当前评估电极的 XXX 程序 → 进已生成分支，建 xxx-程序 节点+纯工序子行.
            else if (_workingScheme.CurrentScheme.Count == 0 && weHaveGeneratedImplist)
            {
                // Generated-program branch: NX groups are read back into display groups, one per
                // existing child program group.
                var implistName = generatedGroupName;
                var generatedGroup = generatedImpGroup;
                // 先扫 NX 拿到 本组名 → 纯工序 List, 再按组挂到方案树.  NX 为真相.
                var generatedGroupOperations = new Dictionary<string, List<OperationItemData>>();
                var generatedGroupTags = new Dictionary<string, NXOpen.CAM.NCGroup>();
                var generatedGroupOrder = new List<string>();
                // Only direct child NC groups whose names start with the program root name are
                // read, keyed by their real NX names; groups without operations are dropped, and
                // the order follows GetMembers.
                foreach (NXOpen.CAM.CAMObject grpObj in generatedGroup.GetMembers())
                {
                    if (grpObj is not NXOpen.CAM.NCGroup cycleGrp) continue;
                    // 判定分配: 道具组名 "<ElectrodeID>-<程序类型>".  只按名字前缀匹配所属程序组.
                    if (!CamProgramGroupNameMatcherV2.HasPrefix(grpObj.Name, implistName))
                    {
                        continue;
                    }
                    // 本组名 = NX 里的真实名称 (含 _1/_RECUT 等后缀), 作为工序归属 key 与 实际生成组名.
                    var groupKey = grpObj.Name;
                    var impOps = new List<OperationItemData>();
                    foreach (NXOpen.CAM.CAMObject member in cycleGrp.GetMembers())
                    {
                        if (member is not NXOpen.CAM.Operation operation) continue;
                        var value = new OperationItemData();
                        GetParamaters(operation, value);
                        RestoreSavedDefaultTool(pageStateForRestore, value);
                        impOps.Add(value);
                    }
                    if (impOps.Count > 0)
                    {
                        generatedGroupOperations[groupKey] = impOps;
                        generatedGroupTags[groupKey] = cycleGrp;
                        generatedGroupOrder.Add(groupKey);
                    }
                }

                // 以"现存组"为纲生成 displayGroups: 每个已存在的程序组一个独立条目, 名称=组名, 其下纯工序子行.
                if (generatedGroupOrder.Count > 0)
                {
                    // Display groups are replaced only when at least one non-empty group was
                    // found, so taking the first operation's step type is always possible.
                    _workingScheme.DisplayStepGroups = new List<ValvaNia.CAM.Data.StepGroup>();
                    foreach (var groupKey in generatedGroupOrder)
                    {
                        var impOps = generatedGroupOperations[groupKey];
                        // 以该组第一个工序的工序步骤建组, 在树上显示为 NX 组名.
                        var group = new ValvaNia.CAM.Data.StepGroup(impOps[0].OperationStep, impOps);
                        group.DisplayName = groupKey;
                        _workingScheme.DisplayStepGroups.Add(group);
                        // Maps each display group's Id to its NX group tag in the loaded-program
                        // service.
                        _loadedProgramService.GroupTags[group.Id] = generatedGroupTags[groupKey].Tag;
                    }
                    _workingScheme.RebuildFlatList();
                    _loadedProgramService.IsLoadedGeneratedProgram = true;
                    _loadedProgramService.LoadedStageName = generatedGroupSuffix;
                    ButtonEnable(true);
                    SetGroupButton(true);
                }
                // Runs even when no group was found and the scheme stays empty.
                _workingScheme.MarkAsCreated();

                // 标记该工位已成功生成过程序
                var idx = ( _electrodeProgram.electrodeState).CurrentIndex;
                ( _electrodeProgram.electrodeState).IsPreviewCreated[idx] = ImplistGroup != null;

                // 恢复被读回清理的失败工序行
                RestoreCleanedFailureRows(pageStateForRestore);

                // 如果恢复失败工序行后，方案不为空，则说明存在失败工序，需要锁定入口
                // 只有在明确恢复了工序行的情况下才标记为已生成
                if (_workingScheme.CurrentScheme.Count > 0)
                {
                    _loadedProgramService.IsLoadedGeneratedProgram = true;
                    _loadedProgramService.LoadedStageName = generatedGroupSuffix;
                }
                RefreshNodeShow();
                ( _electrodeProgram.electrodeState).MarkSuccess(idx);
                // Single completion is requested only when PROGRAM held named operations and the
                // electrode list has exactly one entry.
                if (PROGRAMObjects.Length > 0 && ( _electrodeProgram.electrodeState).ElectrodeList.Count == 1)
                {
                    SingleCompletionRequested = true;
                }
                LogPageSchemeSource($"NX 已生成 {generatedGroupSuffix} 程序", _workingScheme.CurrentScheme.Count);
            }
            //正常情况
            else if (_workingScheme.CurrentScheme.Count > 0)
            {
                // A scheme that already has rows is kept as is and only redrawn.
                RefreshNodeShow();
                LogPageSchemeSource("现有方案", _workingScheme.CurrentScheme.Count);
            }
            //如果没有任何可恢复的工序，清空方案树
            else
            {
                // No source had rows, so the tree is cleared.
                _workingScheme.DisplayStepGroups = new List<ValvaNia.CAM.Data.StepGroup>();
                RefreshNodeShow();
                LogPageSchemeSource("空（NX 中无工序）", 0);
                // 快照非空，但 NX 里没有任何工序：快照是过期草稿，必须以 NX 实际内容为准提醒用户重建。
                // 提示写入 NX listing window。
                if (hasStepGroupSnapshot && !workPageGeneratedButSnapshotWasCleaned && !hasOriginalConstruction)
                {
                    // The notice is written only when a non-cleaned snapshot had rows and the part
                    // has no operations at all.
                    WritePageNotice("本电极在 NX 中已没有任何工序（可能被手动删除），页面已按 NX 实际状态清空，请重新设置方案后再生成。");
                    ElectrodeProgramLogV2.Write("PAGE",
                        "已清空过期方案行 | 部件=" + SafeWorkPartName() + " | 原因=NX 中无任何工序，快照为过期草稿");
                }
            }
        }

        /// <summary>
        /// Writes one PAGE log line with the source label, row count and work part name.
        /// </summary>
        private void LogPageSchemeSource(string source, int itemCount)
        {
            ElectrodeProgramLogV2.Write("PAGE",
                $"方案树来源={source} | 行数={itemCount} | 部件={SafeWorkPartName()}");
        }

        /// <summary>
        /// Blank messages are ignored, and listing window failures go only to debug output, so a
        /// notice never interrupts loading.
        /// </summary>
        private static void WritePageNotice(string message)
        {
            if (string.IsNullOrWhiteSpace(message)) return;
            try
            {
                var listingWindow = Session.GetSession().ListingWindow;
                listingWindow.Open();
                listingWindow.WriteLine("电极自动编程：" + message);
            }
            catch (Exception ex) { Debug.WriteLine("写入 NX 信息窗口失败: " + ex.Message + ex.StackTrace); }
        }
        private void LoadMachineTabData()
        {
            // The template is loaded first so the gouge and collision toggles can take its values,
            // each defaulting to true when no template is found.
            var defaultTemplate = LoadElectrodePostTemplateOptions();
            toggleShopDocumentation.Value = true;
            togglePost.Value = true;
            ApplyUploadToggleState(false);
            toggleGougeCheck.Value = defaultTemplate?.GougeCheck ?? true;
            toggleToolCollisionCheck.Value = defaultTemplate?.ToolCollisionCheck ?? true;
            // Collision checking can be changed only while gouge checking is on.
            toggleToolCollisionCheck.Enable = toggleGougeCheck.Value;
            LoadMachineTreeData();
        }

        /// <summary>
        /// False when no config is loaded.
        /// </summary>
        private static bool IsUploadForced => ConfigData.Config != null && ConfigData.Config.UploadElectrodeData;

        /// <summary>
        /// When upload is forced the toggle is on and locked. Otherwise it takes the given value
        /// and can be changed only while post or shop documentation is requested; for example, with
        /// post on it stays off but can be turned on.
        /// </summary>
        private void ApplyUploadToggleState(bool upload)
        {
            if (toggleUpload == null) return;
            var forced = IsUploadForced;
            toggleUpload.Value = forced || upload;
            toggleUpload.Enable = !forced && HasAnyPostProcessRequest();
        }

        private bool HasAnyPostProcessRequest()
        {
            // A missing toggle counts as not requested.
            return (togglePost?.Value ?? false) || toggleShopDocumentation?.Value == true;
        }

        /// <summary>
        /// Keeps Program-type templates, then those matching the default direction (Vertical when
        /// unset), falling back to all Program templates when none match. The configured default is
        /// kept only if its name is in that list, otherwise the first template is used; the result
        /// may be null when no templates exist.
        /// </summary>
        private GalnoZo.Config.ProgramBillTemplateConfig LoadElectrodePostTemplateOptions()
        {
            var config = ConfigData.Config;
            var templates = (config?.ProgramBillTemplateConfigs ?? new List<GalnoZo.Config.ProgramBillTemplateConfig>())
                .Where(template => template != null && template.ProgramType == GalnoZo.Config.SheetProgramTemplateType.Program)
                .ToList();
            var direction = config?.DefaultProgramBillDirection ?? GalnoZo.Config.UnidirectionalProgram.Vertical;
            var directionTemplates = templates
                .Where(template => template.ProgramTypeUnidirectional == direction)
                .ToList();
            if (directionTemplates.Count == 0)
            {
                directionTemplates = templates;
            }
            var selectedTemplate = config?.DefaultProgramBillTemplate;
            if (selectedTemplate == null || !directionTemplates.Any(template => string.Equals(template.Name, selectedTemplate.Name, StringComparison.Ordinal)))
            {
                selectedTemplate = directionTemplates.FirstOrDefault();
            }
            // List entries are the non-blank names with exact duplicates removed.
            var templateNames = directionTemplates
                .Select(template => template.Name)
                .Where(name => !string.IsNullOrWhiteSpace(name))
                .Distinct(StringComparer.Ordinal)
                .ToArray();
            if (templateNames.Length > 0)
            {
                enumElectrodePostTemplate.SetEnumMembers(templateNames);
                enumElectrodePostTemplate.Enable = true;
                // A selected template without a name falls back to the first listed name.
                enumElectrodePostTemplate.ValueAsString = selectedTemplate?.Name ?? templateNames[0];
            }
            else
            {
                // With no names the list is disabled and its previous members stay unchanged.
                enumElectrodePostTemplate.Enable = false;
            }
            return selectedTemplate;
        }

    }
}
