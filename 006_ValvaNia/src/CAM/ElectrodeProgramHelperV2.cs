/*
 * Prepares NX CAM operations for electrode machining. It finds or creates tools by name, and
 * writes cut areas, boundaries, floor planes and cut levels according to a scheme item's selection
 * strategy. It copies stock, tolerance, feed and stepover values onto the operation, and applies
 * spark-gap handling through tool choice, tool Z offset, part stock or the bottom cut level. An
 * instance captures the work part, CAM setup, UF session, electrode analysis data and working
 * scheme when built, and fills a tool-name cache on demand. Most edits open an operation builder,
 * set fields, commit and destroy it; the rest are UF calls keyed by operation tag. SetScheme and
 * SetSpark both write part stock, so whichever runs last decides it.
 */
using GalnoZo.CAM;
using GalnoZo.Config;
using ValvaNia.CAM.Data;
using ValvaNia.CAM.Helper;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Cambnd = NXOpen.UF.UFCambnd;
using CutLevelsStruct = NXOpen.UF.UFCutLevels.CutLevelsStruct;
using Face = NXOpen.Face;
using Point = NXOpen.Point;
using Tool = NXOpen.CAM.Tool;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 电极编程助手类，用于处理电极编程中工序的参数设置和刀具验证
    /// </summary>
    public class ElectrodeProgramHelperV2
    {
        #region 属性

        /// <summary>
        /// 存储进给速度单位与NX枚举的对应关系
        /// </summary>
        public static readonly Dictionary<FeedUnitTypeEnum, FeedRateUnit> FeedRateUnits = new Dictionary<FeedUnitTypeEnum, FeedRateUnit>
        {
            { FeedUnitTypeEnum.Rapid, FeedRateUnit.Rapid },
            { FeedUnitTypeEnum.None, FeedRateUnit.None },
            { FeedUnitTypeEnum.Mmpm, FeedRateUnit.PerMinute },
            { FeedUnitTypeEnum.Mmpr, FeedRateUnit.PerRev },
            { FeedUnitTypeEnum.PercentCut, FeedRateUnit.PercentCut }
        };

        /// <summary>
        /// Maps tool names to tags while ignoring case, so a lookup for "t1-r3" hits an entry
        /// stored as "T1-R3". Only tags are kept. ResolveIndexedTool turns each hit back into an
        /// object and checks it again, and drops the entry when the tag no longer resolves to a
        /// matching tool of the work part.
        /// </summary>
        private readonly Dictionary<string, Tag> toolTagsByName = new Dictionary<string, Tag>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Becomes true after the first full scan of the CAM group collection, even when that scan
        /// threw, so the scan runs at most once per helper instance. Later misses rely on
        /// FindObject and on the entries it adds when it succeeds.
        /// </summary>
        private bool toolIndexInitialized;

        /// <summary>
        /// 电极程序数据
        /// </summary>
        private ElectrodeProgramData Data { get; set; }

        /// <summary>
        /// 加工设置对象
        /// </summary>
        private CAMSetup CamSetup { get; set; }

        /// <summary>
        /// 当前加工方案
        /// </summary>
        private WorkingScheme WorkingScheme { get; set; }
        /// <summary>
        /// Holds the label passed to the most recent ReportStage call and has no other setter.
        /// After an exception it names the last step that reported itself. Steps that do not call
        /// ReportStage, such as AddBoundaryFromFace or SetSpark's helpers, leave the previous label
        /// in place.
        /// </summary>
        public string LastStage { get; private set; }
        /// <summary>
        /// 当前部件
        /// </summary>
        private Part WorkPart { get; set; }

        /// <summary>
        /// UF会话
        /// </summary>
        private UFSession UFSession { get; set; }

        private void ReportStage(string stage) => LastStage = stage;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data">电极程序数据</param>
        /// <param name="workingScheme">加工方案</param>
        public ElectrodeProgramHelperV2(ElectrodeProgramData data, WorkingScheme workingScheme)
        {
            Initialize(data, workingScheme);
        }

        /// <summary>
        /// 构造函数，不带电极程序数据
        /// </summary>
        /// <param name="workingScheme">加工方案</param>
        public ElectrodeProgramHelperV2(WorkingScheme workingScheme)
        {
            // Data stays null with this constructor. SetStrategy then throws at its first check,
            // and any other path that reads Data's members needs an instance built with the first
            // constructor.
            Initialize(data: null, workingScheme);
        }

        /// <summary>
        /// 初始化NX会话和相关对象
        /// </summary>
        private void Initialize(ElectrodeProgramData data, WorkingScheme workingScheme)
        {
            Data = data;
            WorkingScheme = workingScheme;
            // The work part is read once here. IsValidTool accepts only tools owned by this part,
            // and CreateEvaluatedFloorPlane creates planes in it. Several other methods read the
            // session's work part anew on each call, so the two can differ if the work part
            // changes while the helper is alive.
            WorkPart = Session.GetSession().Parts.Work;
            // CamSetup is null when there is no work part; the tool lookups then return null
            // instead of searching.
            CamSetup = WorkPart?.CAMSetup;
            UFSession = UFSession.GetUFSession();
        }

        /// <summary>
        /// Runs one builder edit end to end. A null builder throws before anything runs. An
        /// exception from configure skips Commit but still reaches Destroy, and a failure in
        /// Destroy is only logged, so it cannot replace the exception already in flight. The
        /// builder is created at the call site, so if that create call throws there is nothing to
        /// destroy.
        /// </summary>
        private static void ConfigureCommitAndDestroy<TBuilder>(TBuilder builder, Action<TBuilder> configure)
            where TBuilder : Builder
        {
            if (builder == null)
            {
                throw new InvalidOperationException("NX Builder 创建失败。");
            }

            try
            {
                // configure may be null, in which case the builder is committed unchanged.
                configure?.Invoke(builder);
                builder.Commit();
            }
            finally
            {
                DestroyBuilderSafely(builder);
            }
        }

        /// <summary>
        /// 安全销毁 Builder，确保资源释放不会中断业务异常
        /// </summary>
        /// <param name="builder">需要销毁的构建器</param>
        private static void DestroyBuilderSafely(Builder builder)
        {
            // Accepts null so that callers in finally blocks need no check of their own.
            if (builder == null)
            {
                return;
            }

            try
            {
                builder.Destroy();
            }
            catch (Exception disposeEx)
            {
                // Destroy failures go only to debug output and are not rethrown, so a commit or
                // configure exception from the caller is what propagates.
                Debug.WriteLine($"销毁 NX Builder 失败: {disposeEx.Message}{disposeEx.StackTrace}");
            }
        }

        #endregion

        #region 刀具验证方法

        /// <summary>
        /// 验证刀具是否符合电极加工的火花位要求
        /// </summary>
        /// <param name="defaultTool">默认刀具名称 T1-R3</param>
        /// <param name="stockType">加工模式类型</param>
        /// <param name="sparkGap">火花间隙值</param>
        /// <returns>找到时返回刀具，否则返回 null</returns>
        public NXOpen.CAM.Tool ValidateTool(string defaultTool, AutoCamStockTypeEnum stockType, double sparkGap)
        {
            // 如果没有设置刀具名称或加工设置为空，返回null
            if (string.IsNullOrWhiteSpace(defaultTool) || CamSetup == null)
            {
                // With no tool name or no CAM setup nothing can be found. The null result tells
                // RequireSparkTool to go on and create the tool.
                return null;
            }

            // 构建火花位刀具名称
            string sparkGapToolName = ToolNameHelperV2.BuildSparkGapToolName(defaultTool, stockType, sparkGap);

            // 在刀具中查找匹配的刀具
            return FindToolByName(sparkGapToolName);
        }

        /// <summary>
        /// 按不带火花位的标准刀具名称查找刀具
        /// </summary>
        /// <param name="defaultTool">默认刀具名称 T1-R3</param>
        /// <returns>找到时返回刀具，否则返回 null</returns>
        public NXOpen.CAM.Tool ValidateToolNoStock(string defaultTool)
        {
            // 如果没有设置刀具名称或加工设置为空，返回null
            if (string.IsNullOrWhiteSpace(defaultTool) || CamSetup == null)
            {
                // Same guard as ValidateTool. Here the name goes through ConvertToolName rather
                // than BuildSparkGapToolName, so stock type and spark gap play no part.
                return null;
            }

            // 构建标准刀具名称
            string sparkGapToolName = ToolNameHelperV2.ConvertToolName(defaultTool);

            // 在刀具中查找匹配的刀具
            return FindToolByName(sparkGapToolName);
        }

        /// <summary>
        /// 根据名称查找刀具
        /// </summary>
        /// <param name="toolName">刀具名称</param>
        /// <returns>找到的刀具；未找到时返回 null</returns>
        private NXOpen.CAM.Tool FindToolByName(string toolName)
        {
            // Looks up in four steps: the cache, an exact FindObject on the CAM group collection,
            // a one-time scan of every tool that fills the cache, and then the cache again. A
            // blank name or a missing CAM setup returns null before any step.
            if (string.IsNullOrWhiteSpace(toolName) || CamSetup == null)
            {
                return null;
            }

            // A cached tag that still resolves to a valid tool of the work part returns without
            // touching the collection.
            NXOpen.CAM.Tool indexedTool = ResolveIndexedTool(toolName);
            if (indexedTool != null)
            {
                return indexedTool;
            }

            try
            {
                // FindObject may throw when no object has this name. That throw is caught and the
                // search falls through to the full scan.
                CAMObject camGroup = CamSetup.CAMGroupCollection.FindObject(toolName);
                if (camGroup is NXOpen.CAM.Tool exactTool && IsValidTool(exactTool, toolName))
                {
                    // The tool's own Name is the key, so later lookups in any letter case reach
                    // it.
                    toolTagsByName[exactTool.Name] = exactTool.Tag;
                    return exactTool;
                }
            }
            catch (Exception)
            {
                // 显式查找未命中时继续执行一次完整枚举，兼容历史刀具名称。
            }

            // Only the first miss that reaches here scans. Later misses skip straight to the cache
            // lookup below.
            if (!toolIndexInitialized)
            {
                try
                {
                    // 首次未命中时枚举全部刀具建立名称索引。
                    foreach (NXOpen.CAM.Tool tool in CamSetup.CAMGroupCollection.ToArray().OfType<NXOpen.CAM.Tool>())
                    {
                        if (IsValidTool(tool, tool?.Name))
                        {
                            toolTagsByName[tool.Name] = tool.Tag;
                        }
                    }
                }
                catch (Exception)
                {
                    // 索引构建失败时回退到显式查找，避免历史数据阻断参数设置。
                }

                // Set outside the try, so a failed scan is not retried on the next miss.
                toolIndexInitialized = true;
            }

            // Returns the tool only if the scan indexed this name, otherwise null.
            return ResolveIndexedTool(toolName);
        }

        /// <summary>
        /// Returns null for a name with no cache entry. A hit is resolved through NXObjectManager
        /// and must pass IsValidTool again.
        /// </summary>
        private NXOpen.CAM.Tool ResolveIndexedTool(string toolName)
        {
            if (!toolTagsByName.TryGetValue(toolName, out Tag cachedTag))
            {
                return null;
            }

            try
            {
                if (NXObjectManager.Get(cachedTag) is NXOpen.CAM.Tool tool && IsValidTool(tool, toolName))
                {
                    return tool;
                }
            }
            catch (Exception)
            {
                // 删除、重建等 NX 操作会让旧 Tag 失效，缓存只保存可重新验证的标识。
            }

            // Reaching here means the tag no longer resolves, resolved to something else, or
            // failed validation. The entry is removed and the caller continues with its slower
            // lookups.
            toolTagsByName.Remove(toolName);
            return null;
        }

        /// <summary>
        /// A tool is valid only when it has a non-null tag, belongs to the captured work part, and
        /// its name equals expectedName while ignoring case. For example, a tool named "T1-R3" that
        /// sits in another part is rejected. Any exception while reading these properties, such as
        /// from a deleted object, yields false.
        /// </summary>
        private bool IsValidTool(NXOpen.CAM.Tool tool, string expectedName)
        {
            try
            {
                return tool != null
                    && tool.Tag != Tag.Null
                    && WorkPart != null
                    && tool.OwningPart?.Tag == WorkPart.Tag
                    && !string.IsNullOrWhiteSpace(expectedName)
                    && string.Equals(tool.Name, expectedName, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region ZEleStep工序参数设置
        /// <summary>
        /// 设置参考刀具
        /// </summary>
        /// <param name="operation">工序对象</param>
        /// <param name="referenceTool">参考刀具名称</param>
        public void SetReferenceTool(Operation operation, string referenceTool)
        {
            // The stage is recorded before validation, so LastStage reads this label even when the
            // method returns early.
            ReportStage("设置参考刀具");

            // 验证参数
            if (operation == null || string.IsNullOrWhiteSpace(referenceTool) || WorkingScheme == null)
            {
                // Nothing is set and no error is raised for a missing operation, a blank tool name
                // or a missing scheme. WorkingScheme is checked because EnsureToolExists reads its
                // tool library when it must create the tool.
                return;
            }
            // Only the subtype is kept; it picks the builder type in
            // SetReferenceToolByOperationType.
            UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out _, out int type);
            // Can create the tool in the part when no tool of that standard name exists. This
            // happens before the subtype switch, so a tool may be created even for a subtype that
            // receives no reference tool.
            Tool tool = EnsureToolExists(referenceTool);
            if (tool == null)
            {
                return;
            }

            try
            {
                // A failing subtype builder is still destroyed by ConfigureCommitAndDestroy before
                // its exception is caught here.
                SetReferenceToolByOperationType(operation, tool, type);
            }
            catch (Exception)
            {
                // 参考刀具设置失败时不中断工序创建
            }
        }

        /// <summary>
        /// Looks up the standard name first, then creates the tool from the scheme's tool library
        /// with a spark gap of 0, then looks up again if creation returned null. A non-null tool
        /// from CreateTool is returned as is, without the work-part check that lookups apply.
        /// </summary>
        private Tool EnsureToolExists(string toolName)
        {
            Tool tool = ValidateToolNoStock(toolName);
            if (tool != null)
            {
                return tool;
            }

            string convertedToolName = ToolNameHelperV2.ConvertToolName(toolName);
            // The 0 spark gap and the fixed final string are passed to CreateTool, whose behaviour
            // lies outside this class. RequireSparkTool makes the same call with the real gap.
            Tool createdTool = CAMOperationMethod.CreateTool(convertedToolName, WorkingScheme.ToolLibrary, 0, "LanrelorCamV1");

            if (createdTool != null)
            {
                return createdTool;
            }
            return ValidateToolNoStock(toolName);
        }

        /// <summary>
        /// Each listed subtype opens its matching builder, sets ReferenceTool and commits. Any
        /// other subtype falls through the switch and leaves the operation as it was.
        /// </summary>
        private void SetReferenceToolByOperationType(Operation operation, Tool tool, int operationType)
        {
            // 根据工序子类型设置参考刀具
            switch (operationType)
            {
                case 210:
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(operation),
                        builder => builder.ReferenceTool = tool);
                    break;
                case 261:
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(operation),
                        builder => builder.ReferenceTool = tool);
                    break;
                case 110:
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(operation),
                        builder => builder.ReferenceTool = tool);
                    break;
                case 260:
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(operation),
                        builder => builder.ReferenceTool = tool);
                    break;
                case 263:
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation),
                        builder => builder.ReferenceTool = tool);
                    break;
            }
        }

        /// <summary>
        /// 设置ZEleStep操作策略
        /// </summary>
        /// <param name="operation">工序对象</param>
        /// <param name="itemData">工序数据项</param>
        public void SetStrategy(Operation operation, OperationItemData itemData)
        {
            // Unlike SetReferenceTool this throws, because most strategy branches read Data's
            // faces, edges and heights.
            if (operation == null || itemData == null || Data == null)
            {
                throw new InvalidOperationException("设置工序策略所需的工序、方案项或电极分析数据无效。");
            }
            // A depth of exactly 0 is replaced by 0.5 on the caller's itemData object, so later
            // calls with the same item, such as SetScheme, also see 0.5. Negative values are kept.
            if (itemData.DepthPerCut == 0)
            {
                itemData.DepthPerCut = 0.5;
            }
            // The label includes the strategy name, so LastStage tells which branch was running.
            ReportStage($"设置策略：{itemData.SelectionStrategy}");
            // The branches write geometry and levels. After the switch,
            // NormalizeDatumBoundedZLevelRange may also rewrite cut levels for face-based
            // strategies on subtype 263 operations.
            switch (itemData.SelectionStrategy)
            {
                case ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection:
                    // 无策略；PLANAR_BASE3D 模板工序仍需设置指定壁
                    if (IsPlanarBase3DOperation(itemData.OperationName))
                    {
                        // SetPlanarBase3DWallGeometry throws when the operation is not planar
                        // milling or no outer walls were found. A manual PLANAR_BASE3D item
                        // therefore fails rather than keeping an empty wall set.
                        SetPlanarBase3DWallGeometry(operation);
                    }
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.ElectrodeBody:
                    // Changes only the bottom cut level and check geometry; the cut area stays as
                    // in the template.
                    ApplyElectrodeBodyStrategy(operation, itemData);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.DatumPlane:
                    // 基准面
                    SetDatumPlan(operation);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.AllFaces:
                    ApplyAllFacesStrategy(operation, itemData);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.AllPlanarFaces:
                    ApplyAllPlanarFacesStrategy(operation, itemData);
                    break;
                // The datum face becomes a part boundary placed at the electrode's lowest Z.
                // DatumPlaneTopBoundary below uses the same face at the datum height instead.
                case ManufacturingSchemeItem.SelectionStrategyEnum.DutamBoundary:
                    // 基准平面边界
                    AddBoundaryFromFace(operation, Data.DatumPlan.NxTag, Data.detailedBox.MinZ, itemData);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.DutamFillet:
                    // 基准平面以上倒圆角刀路，比如半精加工的时候
                    SetDatumPlanFillet(operation, itemData);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.CircleExternalDashedLine:
                    // 已废弃
                    break;
                // The operation name decides the path. DATUM_ROUGH items without SPECIAL get a
                // boundary; others get numeric cut levels.
                case ManufacturingSchemeItem.SelectionStrategyEnum.DatumBody:
                    ApplyDatumBodyStrategy(operation, itemData);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.NonSteepFaces:
                    // 电极非陡峭面和水平底面——清角使用，清角策略
                    SetCutAreaFromCamFaces(operation, Data.NonSteepFaces);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.VerticalFaces:
                    // 电极垂直面
                    SetCutAreaFromCamFaces(operation, Data.VerticalFace);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.SteepFaces:
                    // 电极陡峭面
                    SetCutAreaFromCamFaces(operation, Data.SteepFaces);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.VerticalAndSteepFaces:
                    // 电极垂直面+陡峭面，用于对垂直面和陡峭面的笔式清角
                    SetCutAreaFromCamFaces(operation, Data.VerticalFace, Data.SteepFaces);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.PlanarAndNonSteepFaces:
                    // 基准以上的水平面与非陡峭面
                    SetCutAreaFromCamFaces(operation, Data.DirectionTopFaces_NonDatum, Data.NonSteepFaces);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.Convex:
                    // 电极凸起
                    SetCutAreaFromCamFaces(operation, Data.Convex);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.Concave:
                    // 电极凹槽
                    SetCutAreaFromCamFaces(operation, Data.Concave);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.EleTopBoundary:
                    // 基准面到顶部轮廓边界
                    ApplyEleTopBoundaryStrategy(operation, itemData);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.DutamSteepFaces:
                    // 基准面以上陡峭面
                    SetDatumSteepFaces(operation, itemData);
                    break;
                // Builds one part boundary per datum edge loop and a floor at the datum height.
                case ManufacturingSchemeItem.SelectionStrategyEnum.ElectrodeGeometryBoundary:
                    ApplyElectrodeGeometryBoundary(operation);
                    break;
                // Its bool result is not used here; failures are reported in a dialog inside the
                // method.
                case ManufacturingSchemeItem.SelectionStrategyEnum.DatumPlanBoundaryMultiLayer:
                    SetDatumPlanBoundaryMultiLayer(operation, itemData);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.EleAllBoundedPlaneBoundary:
                    SetEleAllBoundedPlaneBoundary(operation);
                    break;
                // Both bounded-plane strategies run the same method, so the MultiLayer variant
                // adds no layers of its own here.
                case ManufacturingSchemeItem.SelectionStrategyEnum.ElectrodeAllBoundedPlanesMultiLayer:
                    SetEleAllBoundedPlaneBoundary(operation);
                    break;
                // Same face and boundary call as DutamBoundary, but the boundary plane sits at the
                // datum height rather than the electrode's lowest Z.
                case ManufacturingSchemeItem.SelectionStrategyEnum.DatumPlaneTopBoundary:
                    AddBoundaryFromFace(operation, Data.DatumPlan.NxTag, Data.DatumZLevel, itemData);
                    break;
                case ManufacturingSchemeItem.SelectionStrategyEnum.ElectrodeOuterSideWalls:
                    // 指定壁模式：定义 WallGeometry，不覆盖 CutAreaGeometry，也不改动切削层参数。
                    SetPlanarBase3DWallGeometry(operation);
                    break;
                // Unknown strategies show a warning and return normally. The template geometry
                // stays, and NormalizeDatumBoundedZLevelRange still runs.
                default:
                    ShowUnsupportedSelectionStrategyWarning(
                        itemData.SelectionStrategy.ToString(),
                        "已保留模板工序的原始选择和几何设置，请检查加工方案配置。");
                    break;
            }

            // Runs after every branch. It acts only for the nine strategies listed in
            // UsesDatumBoundedZLevelRange, and then only on subtype 263 operations.
            NormalizeDatumBoundedZLevelRange(operation, itemData);
        }

        /// <summary>
        /// 将基准可见范围内的等高工序范围与根部实体上下边界统一
        /// </summary>
        public void NormalizeDatumBoundedZLevelRange(Operation operation, OperationItemData itemData)
        {
            // Repeats SetStrategy's null checks and the 0-to-0.5 depth default. A direct call
            // therefore behaves the same as the call at the end of SetStrategy.
            if (operation == null || itemData == null)
            {
                throw new InvalidOperationException("设置等高切削范围所需的工序或方案项无效。");
            }

            if (itemData.DepthPerCut == 0)
            {
                itemData.DepthPerCut = 0.5;
            }

            if (UsesDatumBoundedZLevelRange(itemData.SelectionStrategy))
            {
                SetZLevelCutRangeToDatum(operation, itemData);
            }
        }

        /// <summary>
        /// Lists the face-selection strategies whose cut area is built from electrode faces. For
        /// these, the z-level range is rebuilt from the electrode top down to the datum face.
        /// Boundary, body and datum strategies return false and keep the levels they set.
        /// </summary>
        private static bool UsesDatumBoundedZLevelRange(
            ManufacturingSchemeItem.SelectionStrategyEnum selectionStrategy)
        {
            switch (selectionStrategy)
            {
                case ManufacturingSchemeItem.SelectionStrategyEnum.AllFaces:
                case ManufacturingSchemeItem.SelectionStrategyEnum.AllPlanarFaces:
                case ManufacturingSchemeItem.SelectionStrategyEnum.SteepFaces:
                case ManufacturingSchemeItem.SelectionStrategyEnum.NonSteepFaces:
                case ManufacturingSchemeItem.SelectionStrategyEnum.VerticalFaces:
                case ManufacturingSchemeItem.SelectionStrategyEnum.Convex:
                case ManufacturingSchemeItem.SelectionStrategyEnum.Concave:
                case ManufacturingSchemeItem.SelectionStrategyEnum.VerticalAndSteepFaces:
                case ManufacturingSchemeItem.SelectionStrategyEnum.PlanarAndNonSteepFaces:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Shows a warning dialog and returns. If the UI cannot show it, the message goes to debug
        /// output instead, so the strategy call still completes.
        /// </summary>
        private static void ShowUnsupportedSelectionStrategyWarning(string strategyName, string followUp)
        {
            string message = $"选择策略“{strategyName}”尚未实现自动配置。{followUp}";
            try
            {
                UI.GetUI().NXMessageBox.Show(
                    "电极自动编程",
                    NXOpen.NXMessageBox.DialogType.Warning,
                    message);
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"{message} 提示失败: {ex.Message}{ex.StackTrace}");
            }
        }

        /// <summary>
        /// 根据电极与基准关系更新等高切削范围
        /// </summary>
        private void ApplyElectrodeBodyStrategy(Operation operation, OperationItemData itemData)
        {
            // The range type is set to user-defined and then to automatic. cutLevels holds what
            // the second call returns, and the bottom entry of that list is checked next.
            CutLevelsStruct cutLevels = new CutLevelsStruct();
            UFSession.GetUFSession().CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeTypeUserDefined, ref cutLevels);
            UFSession.GetUFSession().CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeTypeAutomatic, ref cutLevels);
            // When the lowest level lies below the datum height, that level is deleted and the
            // datum face is added as check geometry. For example, a bottom at 5.0 with the datum
            // at 10.0 takes this path. A bottom at or above the datum leaves everything unchanged.
            if (cutLevels.cut_levels[cutLevels.num_levels - 1].z_level < Data.DatumZLevel)
            {
                try
                {
                    // A failed delete is ignored, and the check geometry is still added.
                    UFSession.GetUFSession().CutLevels.DeleteLevel(operation.Tag, cutLevels.num_levels - 1, ref cutLevels);
                }
                catch (Exception)
                {
                }

                List<UFCamgeom.AppData> appData = new List<UFCamgeom.AppData>();
                List<Tag> tags = new List<Tag>();
                appData.Add(new UFCamgeom.AppData());
                tags.Add(Data.DatumPlan.NxTag);
                // Check geometry is added only when a protect value is configured and the
                // operation is not cavity milling. The protect value goes to parameter 330 of the
                // same operation.
                if (tags.Count > 0 && Data.DatumPlaneProtect > 0 && !(operation is CavityMilling))
                {
                    UFSession.GetUFSession().Camgeom.AppendItems(operation.Tag, CamGeomType.CamCheck, tags.Count, tags.ToArray(), appData.ToArray());
                    UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, 330, Data.DatumPlaneProtect);
                }
            }
        }

        /// <summary>
        /// 统一处理全部面策略，流向工序使用流向切削面
        /// </summary>
        private void ApplyAllFacesStrategy(Operation operation, OperationItemData itemData)
        {
            // The match is case-sensitive, so only names containing upper-case FLOW take the flow
            // face set. All other names cut the faces above the datum.
            if (itemData.OperationName.Contains("FLOW"))
            {
                SetCutAreaFromCamFaces(operation, Data.FlowCutFaces);
                return;
            }

            SetCutAreaFromCamFaces(operation, Data.FacesAboveDatum);
        }

        private void ApplyAllPlanarFacesStrategy(Operation operation, OperationItemData itemData)
        {
            // Uses the top-facing planar faces other than the datum. Volume-based 2.5D operations,
            // and items whose name contains SEL_SURF, go through the volume builder. Everything
            // else goes through SetCutArea, which writes nothing for subtypes other than 261, 263
            // and 210.
            List<Face> faces = Data.DirectionTopFaces_NonDatum.Select(camFace => camFace.Face).ToList();
            if (IsVolumeBased25DOperation(operation) || itemData?.OperationName?.Contains("SEL_SURF") == true)
            {
                SetPlanarFacesWithVolumeBuilder(operation, faces);
            }
            else
            {
                SetCutArea(operation, faces);
            }
        }

        private static bool IsVolumeBased25DOperation(Operation operation)
        {
            // A type test on the NX class, so derived operation classes count too.
            return operation is VolumeBased25DMillingOperation;
        }

        /// <summary>
        /// 电极主体与基准加工范围边界更新
        /// </summary>
        private void ApplyDatumBodyStrategy(Operation operation, OperationItemData itemData)
        {
            // DATUM_ROUGH items, unless their name also has SPECIAL, get a part boundary from the
            // datum face at the electrode's lowest Z. Every other item goes to SetDatumBody, which
            // sets cut levels instead.
            if (itemData.OperationName.Contains("DATUM_ROUGH") && !itemData.OperationName.Contains("SPECIAL"))
            {
                AddBoundaryFromFace(operation, Data.DatumPlan.NxTag, Data.detailedBox.MinZ, itemData);
                return;
            }

            SetDatumBody(operation, itemData);
        }

        /// <summary>
        /// 基准面到上边界
        /// </summary>
        private void ApplyEleTopBoundaryStrategy(Operation operation, OperationItemData itemData)
        {
            // CONTOUR_TESTING items use the datum face as a boundary placed at the electrode top.
            // Others get a blank boundary from the top rough curves at the same top Z.
            if (itemData.OperationName.Contains("CONTOUR_TESTING"))
            {
                SetEleGeometryBoundary(operation, itemData);
                return;
            }

            AddBoundaryFromCurve(operation, CamGeomType.CamBlank, Data.TopRoughTags, Data.detailedBox.MaxZ);
        }

        private void ApplyElectrodeGeometryBoundary(Operation operation)
        {
            // One tag list is reused for each edge group and cleared after each append, so every
            // group becomes its own boundary. An empty group makes AddBoundaryFromCurve return
            // without adding anything.
            List<Tag> tags = new List<Tag>();
            foreach (List<CamEdge> camEdges in Data.InsideDatumEdges)
            {
                foreach (CamEdge edge in camEdges)
                {
                    tags.Add(edge.NxTag);
                }
                AddBoundaryFromCurve(operation, CamGeomType.CamPart, tags, Data.DatumZLevel);
                tags.Clear();
            }

            // The floor goes in after all boundaries, at the datum height they were placed on.
            SetFloorPlane(operation, Data.DatumZLevel);
        }

        /// <summary>
        /// 将电极最外围侧壁写入平面铣工序的指定壁几何体
        /// </summary>
        private void SetPlanarBase3DWallGeometry(Operation operation)
        {
            // Throws rather than skipping, so a PLANAR_BASE3D operation is not left without walls.
            // Null entries are dropped, and faces that repeat by tag are kept once.
            ReportStage("写指定壁(PLANAR_BASE3D)");
            if (!(operation is PlanarMilling))
            {
                throw new InvalidOperationException($"{operation.Name} 不是 Planar Milling 工序，无法设置 PLANAR_BASE3D 指定壁。");
            }

            List<Face> wallFaces = (Data.OuterElectrodeSideWalls
                ?.Where(face => face?.Face != null)
                .Select(face => face.Face)
                .GroupBy(face => face.Tag)
                .Select(group => group.First())
                .ToList()) ?? new List<Face>();
            // An empty or null OuterElectrodeSideWalls ends here with an exception.
            if (wallFaces.Count == 0)
            {
                throw new InvalidOperationException("未识别到电极最外围侧壁，PLANAR_BASE3D 工序已停止创建。");
            }
            // ReplaceCutAreaFaces works on any CAM geometry, so it is pointed at WallGeometry
            // here. The cut area and cut levels are left untouched.
            ConfigureCommitAndDestroy(
                WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(operation),
                planarMillingBuilder => ReplaceCutAreaFaces(planarMillingBuilder.WallGeometry, wallFaces));
        }

        /// <summary>
        /// 将多组 CamFace 去重合并后写入工序的切削区域
        /// </summary>
        private void SetCutAreaFromCamFaces(Operation operation, params IEnumerable<CamFace>[] faceGroups)
        {
            // Merging happens before conversion to NX faces, so a face listed in two groups is
            // written once.
            List<Face> faces = MergeCamFaces(faceGroups).Select(camFace => camFace.Face).ToList();
            SetCutArea(operation, faces);
        }

        /// <summary>
        /// Skips null groups, null entries, entries without a face and entries with a null tag.
        /// Duplicates by tag then keep their first occurrence in group order, so groups {A, B} and
        /// {B, C} give A, B, C. A null params array yields an empty list.
        /// </summary>
        private static List<CamFace> MergeCamFaces(params IEnumerable<CamFace>[] faceGroups)
        {
            return (faceGroups ?? Array.Empty<IEnumerable<CamFace>>())
                .Where(faceGroup => faceGroup != null)
                .SelectMany(faceGroup => faceGroup)
                .Where(camFace => camFace != null && camFace.Face != null && camFace.NxTag != Tag.Null)
                .GroupBy(camFace => camFace.NxTag)
                .Select(group => group.First())
                .ToList();
        }

        /// <summary>
        /// 添加边界从曲线
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="camGeomType">几何类型</param>
        /// <param name="curveTags">曲线标签列表</param>
        /// <param name="zLevel">边界平面高度</param>
        private void AddBoundaryFromCurve(Operation operation, CamGeomType camGeomType, List<Tag> curveTags, double zLevel)
        {
            // An empty or null tag list returns without adding a boundary. The boundary is closed,
            // with material on the outer right side, and lies in a plane through z = zLevel
            // oriented by the current WCS. Any exception is shown in an error dialog and not
            // rethrown, so callers continue.
            ReportStage("写边界(曲线)");
            try
            {
                if (curveTags == null || curveTags.Count == 0)
                    return;

                // The matrix comes from the session's work part WCS at call time, not from the
                // captured WorkPart.
                Matrix3x3 orientation = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
                double[] matrix = Utils.CalcTools.GetMatrix(orientation);

                Cambnd.BoundaryData boundaryData = new Cambnd.BoundaryData
                {
                    matrix = matrix,
                    origin = new[] { 0.0, 0.0, zLevel },
                    boundary_type = CamBoundaryType.CamBoundaryTypeClosed,
                    material_side = CamMaterialSide.CamMaterialSideOutRight,
                    plane_type = 0,
                    ignore_holes = 0,
                    ignore_islands = 0,
                    ignore_chamfers = 0
                };

                // One empty AppData per curve keeps the array length equal to the curve count
                // passed to AppendBndFromCurve.
                Cambnd.AppData[] appData = new Cambnd.AppData[curveTags.Count];
                for (int i = 0; i < appData.Length; i++)
                {
                    appData[i] = new Cambnd.AppData();
                }
                boundaryData.app_data = appData;

                UFSession.Cambnd.AppendBndFromCurve(operation.Tag, camGeomType, curveTags.Count, curveTags.ToArray(), ref boundaryData, appData);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.BoundaryDataError, NXMessageBox.DialogType.Error, $"SetCutAreaFromCamFaces: {ex.Message}{ex.StackTrace}");
            }
        }

        /// <summary>
        /// Adds the face as a part boundary only when the operation has no part boundary yet. In
        /// that case it also sets a floor plane at zLevel through parameter 3007, the one
        /// SetFloorPlane writes. The depth per cut goes to parameter 312 in both cases. All errors,
        /// including a null face tag, end in an error dialog rather than an exception.
        /// </summary>
        public void AddBoundaryFromFace(Operation operation, Tag faceTag, double zLevel, OperationItemData itemData)
        {

            try
            {
                if (faceTag == Tag.Null)
                {
                    throw new ArgumentException("添加边界所需的面对象无效。", nameof(faceTag));
                }

                double[] matrix = GetWcsMatrix();
                Cambnd.BoundaryData boundaryData = new Cambnd.BoundaryData();
                boundaryData.matrix = matrix;
                boundaryData.origin = new double[] { 0.0, 0.0, zLevel };
                boundaryData.boundary_type = CamBoundaryType.CamBoundaryTypeClosed;
                boundaryData.plane_type = 0;
                boundaryData.material_side = CamMaterialSide.CamMaterialSideOutRight;
                boundaryData.ignore_islands = 0;
                // Counting the existing part boundaries makes repeated calls add the face only
                // once; the returned tags are not used.
                UFSession.Cambnd.AskBoundaries(operation.Tag, CamGeomType.CamPart, out int numBoundaries, out IntPtr[] bndTags);
                if (numBoundaries == 0)
                {
                    boundaryData.app_data = new Cambnd.AppData[1];
                    UFSession.Cambnd.AppendBndFromFace(operation.Tag, CamGeomType.CamPart, faceTag, ref boundaryData);
                    // The plane is created after the boundary is appended. An exception in either
                    // step also skips the depth setting below.
                    Plane plane = CreateEvaluatedFloorPlane(zLevel);
                    UFSession.Param.SetTagValue(operation.Tag, 3007, plane.Tag);
                }

                UFSession.Param.SetDoubleValue(operation.Tag, 312, itemData.DepthPerCut);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.SetElectrodeBoundary, NXMessageBox.DialogType.Error, $"AddBoundaryFromFace{ex.Message}{ex.StackTrace}");
            }
        }

        /// <summary>
        /// Flattens the WCS orientation into nine doubles in row order Xx, Xy, Xz, Yx … Zz, the
        /// layout set into BoundaryData.matrix.
        /// </summary>
        private double[] GetWcsMatrix()
        {
            double[] matrix = new double[9];

            Matrix3x3 orientation = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            matrix[0] = orientation.Xx;
            matrix[1] = orientation.Xy;
            matrix[2] = orientation.Xz;
            matrix[3] = orientation.Yx;
            matrix[4] = orientation.Yy;
            matrix[5] = orientation.Yz;
            matrix[6] = orientation.Zx;
            matrix[7] = orientation.Zy;
            matrix[8] = orientation.Zz;

            return matrix;
        }

        /// <summary>
        /// 通过体积铣 Builder 设置水平平面的切削区域
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="faces">平面列表</param>
        private void SetPlanarFacesWithVolumeBuilder(Operation operation, List<Face> faces)
        {
            // Throws on a null operation. An empty face list only logs and returns, leaving the
            // template's cut area as it was.
            ReportStage("写切削区域(体积铣)");
            if (operation == null)
            {
                throw new InvalidOperationException("设置切削区域所需的工序无效。");
            }

            // NormalizeFaces decides which faces remain. The count after it, not the input count,
            // decides whether anything is written.
            List<Face> validFaces = CutAreaGeometryHelperV2.NormalizeFaces(faces);
            if (validFaces.Count == 0)
            {
                Debug.WriteLine($"SetPlanarFacesWithVolumeBuilder: {operation.Name} 没有基准面以上的水平平面，已跳过切削区域设置。");
                return;
            }

            ConfigureCommitAndDestroy(
                WorkPart.CAMSetup.CAMOperationCollection.CreateVolumeBased25dMillingOperationBuilder(operation),
                builder =>
                {
                    NXOpen.CAM.Geometry cutAreaGeometry = builder.CutAreaGeometry;
                    if (cutAreaGeometry == null)
                    {
                        throw new InvalidOperationException($"{operation.Name} 的切削区域对象为空，无法写入选面结果。");
                    }

                    // InitializeData(false) runs before the first geometry set is fetched or
                    // created. ReplaceRules then swaps all of that set's rules for one face-dumb
                    // rule holding exactly these faces.
                    cutAreaGeometry.InitializeData(false);
                    GeometrySet geometrySet = CutAreaGeometryHelperV2.GetOrCreateFirstGeometrySet(cutAreaGeometry);
                    FaceDumbRule faceDumbRule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleFaceDumb(validFaces.ToArray());
                    geometrySet.ScCollector.ReplaceRules(new SelectionIntentRule[] { faceDumbRule }, false);
                });

        }

        /// <summary>
        /// 设置切削区域
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="faces">切削面列表</param>
        public void SetCutArea(Operation operation, List<Face> faces)
        {
            // Dispatches on the NX subtype. 261 uses the face milling builder, 263 the z-level
            // builder, and 210 the surface contour builder. Any other subtype, or an empty face
            // list after normalisation, returns without writing.
            ReportStage("写切削区域");

            List<Face> validFaces = CutAreaGeometryHelperV2.NormalizeFaces(faces);
            if (validFaces.Count == 0)
            {
                return;
            }

            UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out int _, out int operationType);
            // UF_mill_face_milling_subtype = 261
            if (operationType == 261)
            {
                ConfigureCommitAndDestroy(
                    WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(operation),
                    builder =>
                    {
                        NXOpen.CAM.Geometry cutAreaGeometry = builder.CutAreaGeometry;
                        if (cutAreaGeometry == null)
                        {
                            throw new InvalidOperationException($"{operation.Name} 的切削区域对象为空，无法写入选面结果。");
                        }

                        cutAreaGeometry.InitializeData(false);
                        GeometrySet geometrySet = CutAreaGeometryHelperV2.GetOrCreateFirstGeometrySet(cutAreaGeometry);

                        FaceDumbRule faceDumbRule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleFaceDumb(validFaces.ToArray());
                        geometrySet.ScCollector.ReplaceRules(new SelectionIntentRule[] { faceDumbRule }, false);

                        // This tests operation.Name, not the scheme item's name. Matching
                        // operations also get one blank boundary per face, with tool side
                        // InsideOrLeft, on the same builder before commit.
                        if (operation.Name.Contains("SEL_SURF"))
                        {
                            Boundary boundary;
                            boundary = builder.BlankBoundary;
                            foreach (Face item in validFaces)
                            {
                                boundary.AppendFaceBoundary(item, true, false, false, BoundarySet.ToolSideTypes.InsideOrLeft);
                            }
                        }
                    });
            }
            // UF_mill_zlevel_op_subtype = 263
            else if (operationType == 263)
            {
                ConfigureCommitAndDestroy(
                    WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation),
                    builder => ReplaceCutAreaFaces(builder.CutAreaGeometry, validFaces));
            }
            else if (operationType == 210) // UF_mill_contour_subtype = 210;
            {
                ConfigureCommitAndDestroy(
                    WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(operation),
                    builder => ReplaceCutAreaFaces(builder.CutAreaGeometry, validFaces));
            }
        }

        /// <summary>
        /// A null geometry throws. With no valid faces it still initialises the geometry and makes
        /// sure a first set exists, but leaves that set's rules as they were. Otherwise all rules
        /// are replaced by one face-dumb rule.
        /// </summary>
        private static void ReplaceCutAreaFaces(NXOpen.CAM.Geometry cutAreaGeometry, List<Face> faces)
        {
            if (cutAreaGeometry == null)
            {
                throw new InvalidOperationException("切削区域对象为空。");
            }

            List<Face> validFaces = CutAreaGeometryHelperV2.NormalizeFaces(faces);
            cutAreaGeometry.InitializeData(false);
            GeometrySet geometrySet = CutAreaGeometryHelperV2.GetOrCreateFirstGeometrySet(cutAreaGeometry);
            if (validFaces.Count == 0)
            {
                return;
            }

            FaceDumbRule faceDumbRule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleFaceDumb(validFaces.ToArray());
            geometrySet.ScCollector.ReplaceRules(new SelectionIntentRule[] { faceDumbRule }, false);
        }

        /// <summary>
        /// 设置电极边界
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="itemData">工序数据项</param>
        private void SetEleGeometryBoundary(Operation operation, OperationItemData itemData)
        {
            // Acts only when the operation has no part boundary. It appends the datum face as a
            // boundary at the electrode top, deletes every boundary after the first, and sets a
            // floor plane at the top Z plus the datum protect value. Depth per cut is written
            // whatever the boundary count was. Errors are shown, not thrown.
            try
            {
                double[] matrix = GetWcsMatrix();
                Cambnd.BoundaryData boundaryData = new Cambnd.BoundaryData();
                boundaryData.matrix = matrix;
                boundaryData.origin = new double[] { 0.0, 0.0, Data.detailedBox.MaxZ };
                boundaryData.boundary_type = CamBoundaryType.CamBoundaryTypeClosed;
                boundaryData.plane_type = 0;
                boundaryData.material_side = CamMaterialSide.CamMaterialSideOutRight;
                boundaryData.ignore_islands = 0;
                IntPtr[] bndTags = new IntPtr[0];
                UFSession.Cambnd.AskBoundaries(operation.Tag, CamGeomType.CamPart, out int numBoundaries, out bndTags);
                if (numBoundaries == 0)
                {
                    if (Data.DatumPlan.NxTag != Tag.Null)
                    {
                        boundaryData.app_data = new Cambnd.AppData[1];
                        UFSession.Cambnd.AppendBndFromFace(operation.Tag, CamGeomType.CamPart, Data.DatumPlan.NxTag, ref boundaryData);
                    }
                    IntPtr[] bndTagsAfterAppend = new IntPtr[0];
                    UFSession.Cambnd.AskBoundaries(operation.Tag, CamGeomType.CamPart, out int numBoundariesAfterAppend, out bndTagsAfterAppend);
                    // Walks backwards from the last boundary down to index 1, so index 0 is kept.
                    // With three boundaries it deletes index 2 and then index 1.
                    for (int i = numBoundariesAfterAppend - 1; i >= 1; i--)
                    {
                        UFSession.Cambnd.DeleteBoundary(operation.Tag, CamGeomType.CamPart, bndTagsAfterAppend[i]);
                    }
                    // Example: a top at 25.0 and a protect value of 0.3 give a floor plane at z =
                    // 25.3.
                    Plane evaluatedPlane = CreateEvaluatedFloorPlane(Data.detailedBox.MaxZ + Data.DatumPlaneProtect);
                    UFSession.Param.SetTagValue(operation.Tag, 3007, evaluatedPlane.Tag);
                }
                UFSession.Param.SetDoubleValue(operation.Tag, 312, itemData.DepthPerCut);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.SetElectrodeBoundary, NXMessageBox.DialogType.Error, $"SetEleGeometryBoundary{ex.Message}{ex.StackTrace}");
            }
        }

        /// <summary>
        /// 在指定 Z 高度创建底面平面，并设为工序的用户定义底面。
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="zLevel">底面高度</param>
        public void SetFloorPlane(Operation operation, double zLevel)
        {
            // Public wrapper that writes the new plane's tag to parameter 3007.
            // CreateEvaluatedFloorPlane throws when no work part is available.
            Plane plane = CreateEvaluatedFloorPlane(zLevel);
            UFSession.GetUFSession().Param.SetTagValue(operation.Tag, 3007, plane.Tag);
        }

        /// <summary>
        /// Creates a plane through (0, 0, zLevel) with normal (0, 0, 1) in the captured work part
        /// and evaluates it before returning it. Throws when the part or the returned plane is
        /// invalid.
        /// </summary>
        private Plane CreateEvaluatedFloorPlane(double zLevel)
        {
            if (WorkPart == null || WorkPart.Tag == Tag.Null)
            {
                throw new InvalidOperationException("当前工作部件无效，无法创建工序底面平面。");
            }

            Point3d origin = new Point3d(0, 0, zLevel);
            Vector3d normal = new Vector3d(0, 0, 1);
            Plane plane = WorkPart.Planes.CreatePlane(origin, normal, SmartObject.UpdateOption.WithinModeling);
            if (plane == null || plane.Tag == Tag.Null)
            {
                throw new InvalidOperationException("NX 未返回有效的工序底面平面。");
            }

            plane.Evaluate();
            return plane;
        }

        /// <summary>
        /// 将等高铣工序的切削范围限定到【基准面】。
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="itemData">工序数据项</param>
        private void SetZLevelCutRangeToDatum(Operation operation, OperationItemData itemData)
        {
            // Only subtype 263 is changed. Other subtypes return silently even when the strategy
            // is in the datum-bounded list.
            UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out _, out int operationType);
            if (operationType != 263) return;

            // A missing datum face throws, because the range bottom is built from it.
            if (Data.DatumPlan == null || Data.DatumPlan.Face == null || Data.DatumPlan.NxTag == Tag.Null)
            {
                throw new InvalidOperationException($"{operation.Name} 未识别到有效基准面，无法安全设置等高切削范围。");
            }

            // The datum face is the only geometry passed, so the user-defined range is built from
            // the electrode top and this single face.
            SetCutLevels(operation, new List<CamFace> { Data.DatumPlan }, itemData);
        }

        /// <summary>
        /// 设置切削层
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="camFaces">用于生成切削范围的面列表</param>
        /// <param name="itemData">工序数据项</param>
        private void SetCutLevels(Operation operation, List<CamFace> camFaces, OperationItemData itemData)
        {
            // Accepts only subtypes 260 and 263; anything else throws NotSupportedException. After
            // the builder has committed and been destroyed, SetNumericCutLevelTop sets level 0's
            // top through UF, so that numeric top is what remains on the operation.
            ReportStage("设置切削层");
            UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out _, out int operationType);
            // UF_mill_cavity_op_subtype = 260
            if (operationType == 260)
            {
                ConfigureCommitAndDestroy(
                    Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(operation),
                    builder => ConfigureCutLevelsBuilder(
                        builder.CutLevel,
                        builder.CutParameters,
                        operation,
                        camFaces,
                        itemData));
            }
            // UF_mill_zlevel_op_subtype = 263
            else if (operationType == 263)
            {
                ConfigureCommitAndDestroy(
                    Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation),
                    builder => ConfigureCutLevelsBuilder(
                        builder.CutLevel,
                        builder.CutParameters,
                        operation,
                        camFaces,
                        itemData));
            }
            else
            {
                throw new NotSupportedException(
                    $"工序 {operation.Name} 不支持设置切削层，NX 子类型：{operationType}。");
            }

            SetNumericCutLevelTop(operation, itemData);
        }

        /// <summary>
        /// 查找火花位刀具，找不到时从刀库创建
        /// </summary>
        /// <param name="defaultTool">默认刀具名称</param>
        /// <param name="stockType">加工模式类型</param>
        /// <param name="sparkGap">火花间隙值</param>
        /// <returns>有效的火花位刀具</returns>
        private Tool RequireSparkTool(string defaultTool, AutoCamStockTypeEnum stockType, double sparkGap)
        {
            // Needs a tool name. Looks up the spark-gap name first. If it is absent, creates the
            // tool from the scheme's library, then looks the spark-gap name up again and throws if
            // it is still missing.
            if (string.IsNullOrWhiteSpace(defaultTool))
            {
                throw new InvalidOperationException("工序没有有效的刀具名称，无法设置火花位。");
            }

            Tool existingTool = ValidateTool(defaultTool, stockType, sparkGap);
            if (existingTool != null)
            {
                return existingTool;
            }
            // Checked only after a lookup miss, so an existing spark tool is returned even without
            // a tool library.
            if (WorkingScheme == null || string.IsNullOrWhiteSpace(WorkingScheme.ToolLibrary))
            {
                throw new InvalidOperationException("未设置有效刀库，无法创建火花位刀具：" + defaultTool);
            }

            string createToolName = ToolNameHelperV2.ConvertToolName(defaultTool);
            // For NegativeStock with a ball tool, the tool is created with a 0 spark gap; every
            // other case passes the real gap. The later lookup and expectedToolName still build
            // their name from the real gap.
            double createSparkGap = stockType == AutoCamStockTypeEnum.NegativeStock
                && ToolNameHelperV2.IsBallTool(defaultTool, sparkGap)
                ? 0
                : sparkGap;
            string expectedToolName = ToolNameHelperV2.BuildSparkGapToolName(
                defaultTool,
                stockType,
                sparkGap);

            try
            {
                CAMOperationMethod.CreateTool(
                    createToolName,
                    WorkingScheme.ToolLibrary,
                    createSparkGap,
                    "LanrelorCamV1");
            }
            catch (Exception ex)
            {
                // The creation error is wrapped with the base tool, target name and library, so
                // the message shows what was requested.
                throw new InvalidOperationException(
                    $"创建火花位刀具失败。基础刀具：{defaultTool}，目标刀具：{expectedToolName}，刀库：{WorkingScheme.ToolLibrary}。原因：{ex.Message}{ex.StackTrace}",
                    ex);
            }

            Tool createdTool = ValidateTool(defaultTool, stockType, sparkGap);
            if (createdTool != null)
            {
                return createdTool;
            }

            throw new InvalidOperationException(
                $"未找到或创建有效的火花位刀具。基础刀具：{defaultTool}，目标刀具：{expectedToolName}，刀库：{WorkingScheme.ToolLibrary}。");
        }

        /// <summary>
        /// 在独立 Builder 上下文中配置切削层范围，避免与后续参数设置共用状态
        /// </summary>
        private void ConfigureCutLevelsBuilder(
            CutLevel cutLevel,
            MillCutParameters cutParameters,
            Operation operation,
            List<CamFace> camFaces,
            OperationItemData itemData)
        {
            // Works inside a builder opened by SetCutLevels. In order, it initialises, switches to
            // user-defined, and deletes range 0. It then optionally adds the datum face as check
            // geometry with the protect value as check stock, sets the top to the electrode's
            // maximum Z, adds one range per valid face, and applies the global depth per cut.
            if (cutLevel == null || cutParameters == null)
            {
                throw new InvalidOperationException("切削层或切削参数对象无效。");
            }

            cutLevel.InitializeData();
            cutLevel.RangeType = CutLevel.RangeTypes.UserDefined;
            cutLevel.DeleteRange(0);
            // With no positive protect value, no check geometry is added and check stock keeps the
            // builder's value.
            if (Data.DatumPlaneProtect > 0)
            {
                UFCamgeom.AppData[] appData = new UFCamgeom.AppData[1];
                UFSession.GetUFSession().Camgeom.AppendItems(
                    operation.Tag,
                    CamGeomType.CamCheck,
                    1,
                    new[] { Data.DatumPlan.NxTag },
                    appData);
                cutParameters.CheckStock.Value = Data.DatumPlaneProtect;
            }

            cutLevel.TopZc = GetElectrodeMaximumZ(operation);
            foreach (var camFace in camFaces)
            {
                // Entries without a face or with a null tag are skipped, so a partly filled face
                // list still produces ranges from the rest.
                if (camFace == null || camFace.Face == null || camFace.NxTag == Tag.Null) continue;
                cutLevel.AddRangeFromGeometry(camFace.Face, itemData.DepthPerCut);
            }

            cutLevel.ApplyGlobalDepthPerCut();
        }


        /// <summary>
        /// 读取电极实体包围盒在 WCS 下的最高 Z 值。
        /// </summary>
        private double GetElectrodeMaximumZ(Operation operation)
        {
            // Uses the WCS maximum Z of the electrode's bounding box. A missing box, or a NaN or
            // infinite value, throws instead of being written to the cut levels.
            if (Data?.detailedBox == null)
            {
                throw new InvalidOperationException($"{operation.Name} 未识别到有效的电极实体包围盒，无法设置等高切削范围顶部。");
            }

            double electrodeMaximumZ = Data.detailedBox.WcsMaxZ;
            if (double.IsNaN(electrodeMaximumZ) || double.IsInfinity(electrodeMaximumZ))
            {
                throw new InvalidOperationException($"{operation.Name} 的电极实体最高 Z 无效，无法设置等高切削范围顶部。");
            }

            return electrodeMaximumZ;
        }

        /// <summary>
        /// 将首个切削层的顶部设为电极实体最高 Z。
        /// </summary>
        private void SetNumericCutLevelTop(Operation operation, OperationItemData itemData)
        {
            // Edits level index 0 through UF to run from the electrode top with the item's depth
            // per cut. The struct passed in starts empty and receives the levels after the edit.
            double topZ = GetElectrodeMaximumZ(operation);

            CutLevelsStruct cutLevels = new CutLevelsStruct();
            UFSession.CutLevels.EditLevelUsingZ(
                operation.Tag,
                0,
                topZ,
                itemData.DepthPerCut,
                ref cutLevels);
        }


        /// <summary>
        /// 设置电极和基准实体之间的切削范围
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="itemData">工序数据项</param>
        private void SetDatumBody(Operation operation, OperationItemData itemData)
        {
            // Writes the depth per cut to parameter 342 and sets a single range. Level 0 goes to
            // the datum height and level 1 to the electrode's lowest Z, unless it is already
            // exactly there. For example, a datum at 10.0 and a lowest Z of -15.0 give a range
            // from 10.0 down to -15.0. Any exception is swallowed silently, leaving whatever was
            // already written.
            try
            {
                UFSession.Param.SetDoubleValue(operation.Tag, 342, itemData.DepthPerCut);
                CutLevelsStruct cutLevels = new CutLevelsStruct();
                UFSession.CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeTypeSingle, ref cutLevels);
                UFSession.CutLevels.EditLevelUsingZ(operation.Tag, 0, Data.DatumZLevel, itemData.DepthPerCut, ref cutLevels);
                if (cutLevels.cut_levels[1].z_level != Data.detailedBox.MinZ)
                {
                    UFSession.CutLevels.EditLevelUsingZ(operation.Tag, 1, Data.detailedBox.MinZ, itemData.DepthPerCut, ref cutLevels);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens a z-level builder and fills the cut area from the given tags when any resolve to
        /// faces. It adds the datum face as check geometry with the protect value, resets the range
        /// to user-defined from the electrode top, and adds a range per face. After commit, it sets
        /// level 0's top numerically.
        /// </summary>
        private void SetCutLevelsSelect(Operation operation, List<Tag> zLevelSelectFinishTags, List<CamFace> camFaces, OperationItemData itemData)
        {
            ConfigureCommitAndDestroy(
                Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation),
                builder =>
                {
                    builder.CutLevel.InitializeData();
                    GeometrySet geometrySet = CutAreaGeometryHelperV2.GetOrCreateFirstGeometrySet(builder.CutAreaGeometry);
                    // 有值的时候才设置切削区域
                    if (zLevelSelectFinishTags.Count != 0)
                    {
                        List<Face> selFaceList = CutAreaGeometryHelperV2.NormalizeFaces(zLevelSelectFinishTags.Select(t => (Face)NXObjectManager.Get(t)));
                        if (selFaceList.Count > 0)
                        {
                            FaceDumbRule faceDumbRule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleFaceDumb(selFaceList.ToArray());
                            geometrySet.ScCollector.ReplaceRules(new SelectionIntentRule[] { faceDumbRule }, false);
                        }
                    }

                    // 将基准面作为检查几何体
                    UFCamgeom.AppData[] appData = new UFCamgeom.AppData[1];
                    UFSession.GetUFSession().Camgeom.AppendItems(operation.Tag, CamGeomType.CamCheck, 1, new[] { Data.DatumPlan.NxTag }, appData);
                    builder.CutParameters.CheckStock.Value = Data.DatumPlaneProtect;
                    builder.CutLevel.RangeType = CutLevel.RangeTypes.UserDefined;
                    builder.CutLevel.DeleteRange(0);
                    builder.CutLevel.TopZc = GetElectrodeMaximumZ(operation);

                    foreach (var camFace in camFaces)
                    {
                        builder.CutLevel.AddRangeFromGeometry(camFace.Face, itemData.DepthPerCut);
                    }

                });
            SetNumericCutLevelTop(operation, itemData);
        }

        /// <summary>
        /// 设置基准平面
        /// </summary>
        /// <param name="operation">工序</param>
        private void SetDatumPlan(Operation operation)
        {
            // Face milling operations go through GetgeometrySet. Every other type gets the datum
            // face appended straight to the cut area through UF.
            List<UFCamgeom.AppData> appData = new List<UFCamgeom.AppData>();
            List<Tag> tags = new List<Tag>();
            appData.Add(new UFCamgeom.AppData());
            tags.Add(Data.DatumPlan.NxTag);
            if (operation is FaceMilling)
            {
                GetgeometrySet(operation, tags.ToArray());
            }
            else
            {
                // 添加【基准平面】
                UFSession.GetUFSession().Camgeom.AppendItems(operation.Tag, CamGeomType.CamCutArea, tags.Count, tags.ToArray(), appData.ToArray());

            }
        }
        /// <summary>
        /// 添加几何体的【添加新集 (指定切削几何体)】页
        /// </summary>
        /// <param name="oper"></param>
        /// <param name="faceTags"></param>
        private void GetgeometrySet(Operation oper, Tag[] faceTags)
        {
            // Branches by operation class in this order: surface contour, face milling, z-level,
            // cavity, then a UF fallback; the first match wins. An empty or null tag array does
            // nothing.
            if (faceTags == null || faceTags.Length < 1)
            {
                return;
            }
            else if (oper is SurfaceContour)
            {
                ConfigureCommitAndDestroy<SurfaceContourBuilder>(
                    WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(oper),
                    surfaceContourBuilder =>
                    {
                        surfaceContourBuilder.CutAreaGeometry.InitializeData(false);
                        GeometrySet geometrySet = surfaceContourBuilder.CutAreaGeometry.GeometryList.FindItem(0);
                        SetCurFace(geometrySet, faceTags);
                    });
            }
            // UF_mill_face_milling_subtype = 261
            else if (oper is FaceMilling)
            {
                // Inside the face milling branch, volume-based operations use the face milling
                // builder. Other face milling operations get one closed blank boundary per face
                // instead of a cut area.
                if (oper is VolumeBased25DMillingOperation)
                {
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(oper),
                        builder =>
                        {
                            builder.CutAreaGeometry.InitializeData(false);
                            GeometrySet geometrySet = builder.CutAreaGeometry.GeometryList.FindItem(0);
                            SetCurFace(geometrySet, faceTags);
                        });
                }
                else
                {
                    // No matrix or origin is set on this boundary data, unlike the boundaries
                    // built in AddBoundaryFromCurve and AddBoundaryFromFace.
                    Cambnd.BoundaryData boundaryData = new Cambnd.BoundaryData();
                    boundaryData.boundary_type = CamBoundaryType.CamBoundaryTypeClosed;
                    boundaryData.plane_type = 0;
                    boundaryData.material_side = CamMaterialSide.CamMaterialSideOutRight;
                    boundaryData.ignore_islands = 0;
                    foreach (var tag in faceTags)
                    {
                        boundaryData.app_data = new Cambnd.AppData[1];
                        UFSession.Cambnd.AppendBndFromFace(oper.Tag, CamGeomType.CamBlank, tag, ref boundaryData);
                    }
                }

            }
            // UF_mill_zlevel_op_subtype = 263
            else if (oper is ZLevelMilling)
            {
                ConfigureCommitAndDestroy(
                    WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(oper),
                    builder =>
                    {
                        builder.CutAreaGeometry.InitializeData(false);
                        GeometrySet geometrySet = builder.CutAreaGeometry.GeometryList.FindItem(0);
                        SetCurFace(geometrySet, faceTags);
                    });
            }
            // UF_mill_cavity_op_subtype = 260
            else if (oper is CavityMilling)
            {
                ConfigureCommitAndDestroy(
                    WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(oper),
                    builder =>
                    {
                        builder.CutAreaGeometry.InitializeData(false);
                        GeometrySet geometrySet = builder.CutAreaGeometry.GeometryList.FindItem(0);
                        SetCurFace(geometrySet, faceTags);
                    });
            }
            else
            {
                // 其他工序直接通过 AppendItems 添加切削区域
                List<UFCamgeom.AppData> appData = new List<UFCamgeom.AppData>();
                // One AppData per tag keeps the two arrays the same length.
                foreach (Tag fTag in faceTags)
                    appData.Add(new UFCamgeom.AppData());

                UFSession.GetUFSession().Camgeom.AppendItems(
                    oper.Tag,
                    CamGeomType.CamCutArea,
                    faceTags.Length,
                    faceTags,
                    appData.ToArray()
                );
            }
        }
        /// <summary>
        /// Converts tags to faces, drops any that do not resolve to a Face, and writes them only
        /// when the set has no rules yet. A set already holding a selection keeps it, whereas
        /// ReplaceCutAreaFaces overwrites existing rules.
        /// </summary>
        private void SetCurFace(GeometrySet geometrySet, Tag[] faceTags)
        {
            Part workPart = Session.GetSession().Parts.Work;
            List<Face> targetFaceList = faceTags
                .Select(tag => NXObjectManager.Get(tag) as Face)
                .Where(face => face != null)
                .ToList();
            // 仅在几何集尚无选择规则时写入面规则
            ScCollector scCollector = geometrySet.ScCollector;
            FaceDumbRule faceDumbRule = workPart.ScRuleFactory.CreateRuleFaceDumb(targetFaceList.ToArray());
            scCollector.GetRules(out SelectionIntentRule[] selectionIntentRules);
            if (selectionIntentRules.Length == 0)
            {
                scCollector.ReplaceRules(new SelectionIntentRule[] { faceDumbRule }, false);
            }
        }

        /// <summary>
        /// 设置基准平面以上倒圆角区域的切削层
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="itemData">工序数据项</param>
        private void SetDatumPlanFillet(Operation operation, OperationItemData itemData)
        {
            // Sets a single range. Level 0 is taken from the datum face, and level 1 lies one unit
            // below the electrode's lowest Z, so a lowest Z of -20.0 puts level 1 at -21.0.
            // Parameter 342 then receives the depth per cut.
            CutLevelsStruct cutLevels = new CutLevelsStruct();
            UFSession.CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeTypeSingle, ref cutLevels);
            UFSession.CutLevels.EditLevelUsingGeom(operation.Tag, 0, Data.DatumPlan.NxTag, itemData.DepthPerCut, ref cutLevels);
            UFSession.CutLevels.EditLevelUsingZ(operation.Tag, 1, Data.detailedBox.MinZ - 1, itemData.DepthPerCut, ref cutLevels);
            UFSession.Param.SetDoubleValue(operation.Tag, 342, itemData.DepthPerCut);

        }

        /// <summary>
        /// 设置基准陡峭面
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="itemData">工序数据项</param>
        private void SetDatumSteepFaces(Operation operation, OperationItemData itemData)
        {
            // Appends the datum-steep faces to the cut area only when there are any. Depth per cut
            // then goes to parameter 272 for planar milling and 342 for z-level milling; other
            // types get none.
            List<UFCamgeom.AppData> appData = new List<UFCamgeom.AppData>();
            List<Tag> tags = new List<Tag>();
            foreach (var feceF in Data.DatumSteep)
            {
                appData.Add(new UFCamgeom.AppData());
                tags.Add(feceF.NxTag);
            }
            if (tags.Count > 0)
            {
                UFSession.GetUFSession().Camgeom.AppendItems(operation.Tag, CamGeomType.CamCutArea, tags.Count, tags.ToArray(), appData.ToArray());
            }

            // 平面铣
            if (operation is PlanarMilling)
            {
                // 272 is also the parameter ApplyUfStepover writes for a constant stepover, so the
                // two calls overwrite each other on planar milling.
                UFSession.Param.SetDoubleValue(operation.Tag, 272, itemData.DepthPerCut);
            }
            // 等高铣
            if (operation is ZLevelMilling)
            {
                UFSession.Param.SetDoubleValue(operation.Tag, 342, itemData.DepthPerCut);
            }
        }


        /// <summary>
        /// 设置基准平面边界并设置参数
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="itemData">工序数据项</param>
        private bool SetDatumPlanBoundaryMultiLayer(Operation operation, OperationItemData itemData)
        {
            // Builds a part boundary at the electrode's lowest Z from all external datum edges and
            // sets a floor plane. It adds a region start point at the datum chamfer when one
            // exists, and writes depth per cut to parameter 312. On any exception it shows an
            // error dialog and returns false; SetStrategy ignores the result.
            try
            {
                Matrix3x3 orientation = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
                double[] matrix = { orientation.Xx, orientation.Xy, orientation.Xz, orientation.Yx, orientation.Yy, orientation.Yz, orientation.Zx, orientation.Zy, orientation.Zz };

                Cambnd.BoundaryData boundaryData = new Cambnd.BoundaryData();
                boundaryData.matrix = matrix;
                boundaryData.origin = new double[] { 0.0, 0.0, Data.detailedBox.MinZ };
                boundaryData.boundary_type = CamBoundaryType.CamBoundaryTypeClosed;
                boundaryData.plane_type = 0;
                boundaryData.material_side = CamMaterialSide.CamMaterialSideOutRight;
                boundaryData.ignore_islands = 0;

                // All external datum edges go into one AppendBndFromCurve call. With no edges, no
                // boundary is added and the floor and the rest still follow.
                if (Data.ExternalDatumEdges.Count > 0)
                {
                    boundaryData.app_data = new Cambnd.AppData[Data.ExternalDatumEdges.Count];

                    Tag[] tags = new Tag[Data.ExternalDatumEdges.Count];
                    for (int i = 0; i < Data.ExternalDatumEdges.Count; i++)
                    {
                        tags[i] = Data.ExternalDatumEdges[i].NxTag;
                    }
                    UFSession.Cambnd.AppendBndFromCurve(operation.Tag, CamGeomType.CamPart, Data.ExternalDatumEdges.Count, tags, ref boundaryData, boundaryData.app_data);

                }

                // 添加底平面
                Point3d origin;
                // With a floor plan face, the lowest Z of its own bounding box is used. Otherwise
                // the electrode's lowest Z is used.
                if (Data.FloorPlan != null)
                {
                    Utils.Data.DetailedBox detailedBox = new Utils.Data.DetailedBox(Data.FloorPlan.NxTag);
                    origin = new Point3d(0, 0, detailedBox.MinZ);
                }
                else
                {
                    // 底平面回退到实体的最低点
                    origin = new Point3d(0, 0, Data.detailedBox.MinZ);
                }

                // Only origin.Z is passed on, so the floor plane passes through x = 0, y = 0 with
                // a +Z normal.
                Plane evaluatedPlane = CreateEvaluatedFloorPlane(origin.Z);
                UFSession.Param.SetTagValue(operation.Tag, 3007, evaluatedPlane.Tag);

                // 在基准倒角处添加自定义点
                if (Data.DatumChamfer != null)
                {
                    // Fewer than three coordinates throws, and the catch below turns that into the
                    // error dialog and a false result.
                    double[] wcsPoint = Data.DatumChamfer.WcsPoint;
                    if (wcsPoint == null || wcsPoint.Length < 3)
                    {
                        throw new InvalidOperationException("基准倒角没有返回完整的 WCS 坐标。");
                    }

                    Point3d startPoint = new Point3d(wcsPoint[0], wcsPoint[1], wcsPoint[2]);
                    // Each call creates a new point object in the work part, and its tag is passed
                    // as the region start.
                    Point SessionPoint = Session.GetSession().Parts.Work.Points.CreatePoint(startPoint);
                    UFCamgeom.CustomPoint[] customPoints = new UFCamgeom.CustomPoint[1];
                    customPoints[0].point_tag = SessionPoint.Tag;
                    UFSession.Camgeom.AppendCustomPoints(operation.Tag, UFCamgeom.CustomPointType.RegionStart, 1, customPoints);
                }
                UFSession.Param.SetDoubleValue(operation.Tag, 312, itemData.DepthPerCut);

                return true;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.SetBoundaryMultiLayer, NXMessageBox.DialogType.Error, $"SetDatumPlanBoundaryMultiLayer: {ex.Message}{ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Adds one closed blank boundary per top-facing non-datum face, each in its own call. With
        /// no such faces nothing is added, and the method still returns true.
        /// </summary>
        private bool SetEleAllBoundedPlaneBoundary(Operation operation)
        {
            ReportStage("写毛坯边界(水平面)");
            try
            {
                Cambnd.BoundaryData boundaryData = new Cambnd.BoundaryData();
                boundaryData.boundary_type = CamBoundaryType.CamBoundaryTypeClosed;
                boundaryData.plane_type = 0;
                boundaryData.material_side = CamMaterialSide.CamMaterialSideOutRight;
                boundaryData.ignore_islands = 0;

                if (Data.DirectionTopFaces_NonDatum.Count > 0)
                {
                    foreach (var item in Data.DirectionTopFaces_NonDatum)
                    {
                        boundaryData.app_data = new Cambnd.AppData[1];
                        UFSession.Cambnd.AppendBndFromFace(operation.Tag, CamGeomType.CamBlank, item.NxTag, ref boundaryData);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.SetAllPlanes, NXMessageBox.DialogType.Error, $"SetEleAllBoundedPlaneBoundary{operation.Name}{ex.Message}{ex.StackTrace}");
                return false;
            }
        }




        /// <summary>
        /// 设置电极和基准平面之间的切削层并设置参数
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="itemData">工序数据项</param>
        /// <returns>是否成功</returns>
        private bool SetEleAndDatumBody(Operation operation, OperationItemData itemData)
        {
            // Writes depth per cut to parameter 342 and sets the range type as
            // ApplyElectrodeBodyStrategy does. It moves the last level to the floor plan's centre
            // Z when level 1 differs from it. Shows a dialog and returns false on error.
            try
            {
                UFSession.Param.SetDoubleValue(operation.Tag, 342, itemData.DepthPerCut);
                CutLevelsStruct cutLevels = new CutLevelsStruct();

                UFSession.CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeTypeUserDefined, ref cutLevels);
                UFSession.CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeTypeAutomatic, ref cutLevels);
                if (cutLevels.cut_levels[1].z_level != (Data.FloorPlan.GetCenterZ()))
                {
                    UFSession.CutLevels.EditLevelUsingZ(operation.Tag, cutLevels.num_levels - 1, Data.FloorPlan.GetCenterZ(), itemData.DepthPerCut, ref cutLevels);
                }
                return true;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.SetOperationParameters, NXMessageBox.DialogType.Error, $"SetEleAndDatumBody{ex.Message}{ex.StackTrace}");
                return false;
            }
        }

        #endregion

        /// <summary>
        /// 设置工序的步距，切削量等方案信息
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="item"></param>
        public void SetScheme(Operation operation, OperationItemData item)
        {
            // Runs in a fixed order. First stocks and tolerance through UF, then feeds through a
            // mill operation builder, then stepover through UF for every subtype except 210, and
            // finally depth per cut (and for 210 the stepovers) through a subtype builder. Builder
            // failures are rethrown as InvalidOperationException carrying the operation name.
            ReportStage("同步方案切削参数");
            UFSession ufsession = UFSession.GetUFSession();
            // Parameters 265 and 264 are the side and floor stock indexes that SetPartStocks also
            // writes.
            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, 265, item.PartSideStock);
            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, 264, item.PartFloorStock);
            double[] toleranceValue = new double[] { item.Tolerance, item.Tolerance };
            // Both entries of the two-value parameter 109 get the same Tolerance.
            ufsession.Param.Set2dValue(operation.Tag, 109, toleranceValue);

            // operation as MillOperation is null for non-mill operations, and a null builder
            // throws here.
            MillOperationBuilder millOperationBuilder = OperationHelper.GetOperationBuilder(operation as MillOperation);
            if (millOperationBuilder == null)
            {
                throw new InvalidOperationException($"{operation.Name} SetScheme 无法创建 NX Builder。");
            }

            try
            {
                // Feeds are written only when depth per cut, spindle speed and feed rate are all
                // positive. Otherwise the builder is committed with the template's feeds.
                if (item.DepthPerCut > 0 && item.SpindleSpeed > 0 && item.FeedRate > 0)
                {
                    millOperationBuilder.FeedsBuilder.SpindleRpmBuilder.Value = item.SpindleSpeed;
                    millOperationBuilder.FeedsBuilder.FeedCutBuilder.Value = item.FeedRate;
                    millOperationBuilder.FeedsBuilder.FeedEngageBuilder.Value = item.EngageFeed;
                    // The dictionary indexer throws KeyNotFoundException for an enum value not
                    // listed in FeedRateUnits. That exception skips Commit, while the finally
                    // block still destroys the builder.
                    millOperationBuilder.FeedsBuilder.FeedEngageBuilder.Unit = FeedRateUnits[item.EngageUnitType];
                    millOperationBuilder.FeedsBuilder.FeedTraversalBuilder.Value = item.TransferFeed;
                    millOperationBuilder.FeedsBuilder.FeedTraversalBuilder.Unit = FeedRateUnits[item.TransferUnitType];
                }

                try
                {
                    millOperationBuilder.Commit();
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(
                        $"{operation.Name} SetScheme 提交失败：{ex.Message}{ex.StackTrace}",
                        ex);
                }
            }
            finally
            {
                DestroyBuilderSafely(millOperationBuilder);
            }

            UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out _, out int operationType);
            // A Stepover of 0 means no UF stepover write. Subtype 210 is skipped here because its
            // stepover is set on the contour builder below.
            if (item.Stepover != 0 && operationType != 210)
            {
                ApplyUfStepover(operation, item);
            }
            try
            {
                // UF_mill_contour_subtype
                if (operationType == 210)
                {
                    // For 210, steep depth per cut and non-steep flow depth both get DepthPerCut,
                    // and both stepover builders get Stepover, even when Stepover is 0.
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(operation),
                        surfaceContourBuilder =>
                        {
                            StepoverBuilder steepDepthPerCut = surfaceContourBuilder.DmareaMillingBuilder.SteepCutting.DepthPerCut;
                            steepDepthPerCut.StepoverType = StepoverBuilder.StepoverTypes.Constant;
                            steepDepthPerCut.DistanceBuilder.Value = item.DepthPerCut;

                            surfaceContourBuilder.FlowBuilder.NonSteepCutting.DepthPerCut.DistanceBuilder.Value = item.DepthPerCut;

                            ApplyBuilderStepover(surfaceContourBuilder.FlowBuilder.NonSteepCutting.Stepover, item.StepoverType, item.Stepover);
                            ApplyBuilderStepover(surfaceContourBuilder.DmareaMillingBuilder.StepoverBuilder, item.StepoverType, item.Stepover);
                        });
                }
                // UF_mill_face_milling_subtype
                else if (operationType == 261)
                {
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(operation),
                        builder => builder.DepthPerCut.Value = item.DepthPerCut);
                }
                // UF_mill_planar_subtype = 110
                else if (operationType == 110)
                {
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(operation),
                        builder =>
                        {
                            builder.CutLevel.CommonDepth.Value = item.DepthPerCut;
                            // Only PLANAR_BASE3D items get multiple side passes; for others,
                            // ConfigurePlanarBase3DMultiplePasses returns at once.
                            ConfigurePlanarBase3DMultiplePasses(builder, item);
                        });
                }
                // UF_mill_cavity_op_subtype = 260
                else if (operationType == 260)
                {
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(operation),
                        builder =>
                        {
                            // Cavity milling resets its cut levels, sets a constant global depth
                            // in part units, and applies it to all ranges.
                            builder.CutLevel.InitializeData();
                            builder.CutLevel.CutLevelType = CutLevel.Types.CutLevels;
                            builder.CutLevel.GlobalDepthPerCut.StepoverType = StepoverBuilder.StepoverTypes.Constant;
                            builder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Intent = ParamValueIntent.PartUnits;
                            builder.CutLevel.GlobalDepthPerCut.DistanceBuilder.InheritanceStatus = true;
                            builder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value = item.DepthPerCut;
                            builder.CutLevel.ApplyGlobalDepthPerCut();
                        });
                }
                // UF_mill_zlevel_op_subtype = 263
                else if (operationType == 263)
                {
                    // Z-level milling only sets the global depth value; its ranges stay as
                    // SetStrategy configured them.
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation),
                        builder => builder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value = item.DepthPerCut);
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(
                    $"{operation.Name} SetScheme 设置切削参数失败：{ex.Message}{ex.StackTrace}",
                    ex);
            }
        }

        /// <summary>
        /// 向 NX 步距 Builder 写入步距，兼容距离步距和刀径百分比步距
        /// </summary>
        /// <param name="stepoverBuilder">步距构建器</param>
        /// <param name="stepoverType">步距类型</param>
        /// <param name="stepover">步距值</param>
        internal static void ApplyBuilderStepover(
            StepoverBuilder stepoverBuilder,
            StepoverTypeEnum stepoverType,
            double stepover)
        {
            // ToolFlat sets a percentage of the tool flat, so 40 means 40 percent. Any other type
            // is written as a constant distance.
            if (stepoverBuilder == null)
            {
                throw new ArgumentNullException(nameof(stepoverBuilder));
            }

            if (stepoverType == StepoverTypeEnum.ToolFlat)
            {
                stepoverBuilder.StepoverType = StepoverBuilder.StepoverTypes.PercentToolFlat;
                stepoverBuilder.PercentToolFlatBuilder.Value = stepover;
                return;
            }

            stepoverBuilder.StepoverType = StepoverBuilder.StepoverTypes.Constant;
            stepoverBuilder.DistanceBuilder.Value = stepover;
        }

        /// <summary>
        /// 从 NX 步距 Builder 读取步距，兼容距离步距和刀径百分比步距
        /// </summary>
        internal static double ReadBuilderStepover(
            StepoverBuilder stepoverBuilder,
            out StepoverTypeEnum stepoverType)
        {
            // Mirror of ApplyBuilderStepover. A PercentToolFlat builder is read back as ToolFlat
            // with its percentage. Every other builder type is reported as Constant with its
            // distance value, so types other than these two are not told apart.
            if (stepoverBuilder == null)
            {
                throw new ArgumentNullException(nameof(stepoverBuilder));
            }

            if (stepoverBuilder.StepoverType == StepoverBuilder.StepoverTypes.PercentToolFlat)
            {
                stepoverType = StepoverTypeEnum.ToolFlat;
                return stepoverBuilder.PercentToolFlatBuilder.Value;
            }

            stepoverType = StepoverTypeEnum.Constant;
            return stepoverBuilder.DistanceBuilder.Value;
        }

        /// <summary>
        /// 按实际工序类型写入步距；表面轮廓铣必须写入策略自己的步距字段
        /// </summary>
        internal static void ApplyOperationStepover(Operation operation, OperationItemData item)
        {
            // Non-210 operations use the UF parameters. Subtype 210 opens a contour builder and
            // writes the same value to both its area-milling and flow stepover builders. The
            // finally block destroys that builder even when Commit throws.
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            UFSession ufSession = UFSession.GetUFSession();
            ufSession.Obj.AskTypeAndSubtype(
                operation.Tag,
                out int _,
                out int operationType);

            // UF_mill_contour_subtype = 210
            if (operationType != 210)
            {
                ApplyUfStepover(operation, item);
                return;
            }

            SurfaceContourBuilder contourBuilder = null;
            try
            {
                contourBuilder = Session.GetSession().Parts.Work.CAMSetup
                    .CAMOperationCollection.CreateSurfaceContourBuilder(operation);
                ApplyBuilderStepover(
                    contourBuilder.DmareaMillingBuilder.StepoverBuilder,
                    item.StepoverType,
                    item.Stepover);
                ApplyBuilderStepover(
                    contourBuilder.FlowBuilder.NonSteepCutting.Stepover,
                    item.StepoverType,
                    item.Stepover);
                contourBuilder.Commit();
            }
            finally
            {
                contourBuilder?.Destroy();
            }
        }

        /// <summary>
        /// ToolFlat writes 4 to parameter 270 and the value to 273. Every other type writes 1 to
        /// 270 and the value to 272. For example, ToolFlat 35 gives 270 = 4 and 273 = 35.
        /// </summary>
        private static void ApplyUfStepover(Operation operation, OperationItemData item)
        {
            UFSession ufSession = UFSession.GetUFSession();
            if (item.StepoverType == StepoverTypeEnum.ToolFlat)
            {
                ufSession.Param.SetIntValue(
                    operation.Tag,
                    270,
                    4);
                ufSession.Param.SetDoubleValue(
                    operation.Tag,
                    273,
                    item.Stepover);
                return;
            }

            ufSession.Param.SetIntValue(
                operation.Tag,
                270,
                1);
            ufSession.Param.SetDoubleValue(
                operation.Tag,
                272,
                item.Stepover);
        }

        /// <summary>
        /// 为已存在的 PLANAR_BASE3D 平面铣工序设置多条侧刀路。
        /// </summary>
        public void RefreshPlanarBase3DMultiplePasses(Operation operation, OperationItemData item)
        {
            // Returns quietly when the operation or item is null, or when the item is not
            // PLANAR_BASE3D. It throws when such an item's operation is not planar milling.
            if (operation == null || item == null || !IsPlanarBase3DOperation(item.OperationName))
            {
                return;
            }

            if (!(operation is PlanarMilling))
            {
                throw new InvalidOperationException($"{operation.Name} 不是 Planar Milling 工序，无法设置多条侧刀路。");
            }

            ConfigureCommitAndDestroy(
                WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(operation),
                planarMillingBuilder => ConfigurePlanarBase3DMultiplePasses(planarMillingBuilder, item));
        }

        /// <summary>
        /// Turns on side passes with the stepover method and sets the increment read from the tool
        /// library. Non-PLANAR_BASE3D items are left unchanged.
        /// </summary>
        private void ConfigurePlanarBase3DMultiplePasses(PlanarMillingBuilder planarMillingBuilder, OperationItemData item)
        {
            if (!IsPlanarBase3DOperation(item.OperationName))
            {
                return;
            }

            double sideIncrement = ResolvePlanarBase3DSideIncrement(item);
            MultiplePassesBuilder multiplePasses = planarMillingBuilder.MultiplePasses;
            multiplePasses.DoSidePasses = true;
            multiplePasses.SideStepMethod = MultiplePassesBuilder.StepMethodTypes.Stepover;
            multiplePasses.SideIncrement.Value = sideIncrement;
        }

        /// <summary>
        /// Finds the scheme's tool library, the item's tool and the item's cutting parameter, each
        /// by exact, case-sensitive name. Throws when any is missing or the maximum value is not
        /// positive. For ToolFlat, a value above 1 is a percent and a value up to 1 is a fraction
        /// of the diameter: diameter 6 with 40 or with 0.4 both give 2.4, and exactly 1 gives 6.
        /// Other types return the maximum value unchanged.
        /// </summary>
        private double ResolvePlanarBase3DSideIncrement(OperationItemData item)
        {
            if (WorkingScheme == null || string.IsNullOrWhiteSpace(WorkingScheme.ToolLibrary))
            {
                throw new InvalidOperationException("加工方案没有指定刀具库，无法读取多条侧刀路增量。");
            }

            GalnoZo.CAM.ToolLibrary toolLibrary = GalnoZo.CAM.CamConfigData.Config.ToolLibrarys
                ?.FirstOrDefault(library => library.Name == WorkingScheme.ToolLibrary);
            GalnoZo.CAM.Tool tool = toolLibrary?.Tools
                ?.FirstOrDefault(candidate => candidate.ToolName == item.DefaultTool);
            GalnoZo.CAM.ToolCuttingParameter cutting = tool?.CuttingParameters
                ?.FirstOrDefault(parameter => parameter.Name == item.Cutting);

            if (tool == null || cutting == null)
            {
                throw new InvalidOperationException($"刀具库“{WorkingScheme.ToolLibrary}”中未找到刀具“{item.DefaultTool}”的切削参数“{item.Cutting}”。");
            }

            if (cutting.MaximumValue <= 0)
            {
                throw new InvalidOperationException($"刀具“{item.DefaultTool}”的切削参数“{item.Cutting}”步距必须大于 0。");
            }

            if (cutting.StepoverType == StepoverTypeEnum.ToolFlat)
            {
                if (tool.Diameter <= 0)
                {
                    throw new InvalidOperationException($"刀具“{item.DefaultTool}”的直径必须大于 0，无法换算刀具直径百分比步距。");
                }

                double percentDiameter = cutting.MaximumValue > 1
                    ? cutting.MaximumValue / 100d
                    : cutting.MaximumValue;
                return tool.Diameter * percentDiameter;
            }

            return cutting.MaximumValue;
        }

        /// <summary>
        /// Compares the normalised generated name with PLANAR_BASE3D, ignoring case. The
        /// normalisation itself lives in CamOperationCreateGuardV2.
        /// </summary>
        private static bool IsPlanarBase3DOperation(string operationName)
        {
            return string.Equals(
                CamOperationCreateGuardV2.NormalizeGeneratedOperationName(operationName),
                "PLANAR_BASE3D",
                StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 设置火花位工序
        /// </summary>
        /// <param name="operation">工序</param>
        /// <param name="itemData">工序数据项</param>
        /// <param name="stockType">加工模式类型</param>
        /// <param name="sparkGap">火花间隙值</param>
        public void SetSpark(Operation operation, OperationItemData itemData, AutoCamStockTypeEnum stockType, double sparkGap)
        {
            // P999 items get the plain tool and a zero Z offset, and return before stock is
            // written or saved. All other items first get the template stocks, have those values
            // saved, and get the Z offset reset to 0 before the stock-type branch, so repeated
            // calls do not keep an old offset.
            ReportStage("设置火花位与刀具");
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation), "无法为无效工序设置火花位。");
            }

            if (itemData == null)
            {
                throw new ArgumentNullException(nameof(itemData), "工序参数为空，无法设置火花位。");
            }

            if (WorkingScheme == null)
            {
                throw new InvalidOperationException("加工方案为空，无法设置火花位。");
            }

            OperationStepEnum stepType = itemData.OperationStep;
            // 清根 P999 不使用粗精模式火花位刀具、火花位刀补或粗精工序步距公式。
            if (stepType == OperationStepEnum.P999)
            {
                AssignBaseTool(operation, itemData.DefaultTool);
                SetToolZOffset(operation, 0);
                return;
            }

            SetPartStocks(operation, itemData.PartSideStock, itemData.PartFloorStock);
            // Save receives the item's stocks before any spark-gap additions, so the stored values
            // are the template ones, not those NegativeStock may write next.
            CamSchemeStockAttributeV2.Save(
                operation,
                itemData.PartSideStock,
                itemData.PartFloorStock);
            SetToolZOffset(operation, 0);

            switch (stockType)
            {
                case AutoCamStockTypeEnum.None:
                    AssignBaseTool(operation, itemData.DefaultTool);
                    break;
                case AutoCamStockTypeEnum.NegativeTool:
                    AssignSparkTool(operation, itemData.DefaultTool, stockType, sparkGap);
                    break;
                case AutoCamStockTypeEnum.NegativeToolZ:
                    AssignSparkTool(operation, itemData.DefaultTool, stockType, sparkGap);
                    ApplyToolZSpark(operation, stepType, sparkGap);
                    break;
                case AutoCamStockTypeEnum.NegativeStock:
                    ApplyNegativeStockSpark(operation, itemData, stepType, sparkGap);
                    break;
                // Stock types outside the four handled ones throw after stocks and Z offset have
                // already been written.
                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(stockType),
                        stockType,
                        "不支持的火花位加工模式。");
            }
        }

        /// <summary>
        /// Both the ball and non-ball paths assign the spark tool. A ball tool adds the gap to both
        /// stocks: side 0.05, floor 0.03 and gap 0.1 give 0.15 and 0.13. Roughing cavity or z-level
        /// operations also get their bottom level raised. Other tools use the Z offset path for
        /// roughing or 3D milling, add the gap to the floor only for flat-tool face milling, and
        /// otherwise keep the stocks SetSpark wrote.
        /// </summary>
        private void ApplyNegativeStockSpark(
            Operation operation,
            OperationItemData itemData,
            OperationStepEnum stepType,
            double sparkGap)
        {
            // Only Roughing and RestRoughing count as roughing.
            bool isRoughOperation = stepType == OperationStepEnum.Roughing || stepType == OperationStepEnum.RestRoughing;

            bool hasBallSparkTool = ToolNameHelperV2.IsBallTool(itemData.DefaultTool, sparkGap);
            if (hasBallSparkTool)
            {
                AssignSparkTool(operation, itemData.DefaultTool, AutoCamStockTypeEnum.NegativeStock, sparkGap);
                SetPartStocks(operation, itemData.PartSideStock + sparkGap, itemData.PartFloorStock + sparkGap);
                if (isRoughOperation && SupportsRoughingCutLevelAdjustment(operation))
                {
                    AdjustRoughingBottomCutLevel(operation, sparkGap);
                }

                return;
            }

            AssignSparkTool(operation, itemData.DefaultTool, AutoCamStockTypeEnum.NegativeStock, sparkGap);

            // A failed subtype query leaves hasOperationSubtype false, and the checks below fall
            // back to the class test and the item's OperationTypeName.
            bool hasOperationSubtype = TryGetOperationSubtype(operation, out int operationSubtype);

            bool isThreeDimensionalMilling = IsThreeDimensionalMilling(itemData, hasOperationSubtype, operationSubtype);
            bool applyFlatToolPlanarFloorSpark = ShouldApplyFlatToolPlanarFloorSpark(
                operation,
                itemData,
                hasOperationSubtype,
                operationSubtype);

            if (isRoughOperation || isThreeDimensionalMilling)
            {
                // Negative template stocks are clamped to 0 here, so a side of -0.1 becomes 0,
                // before the Z offset takes over the spark gap.
                SetPartStocks(
                    operation,
                    Math.Max(0, itemData.PartSideStock),
                    Math.Max(0, itemData.PartFloorStock));

                ApplyToolZSpark(operation, stepType, sparkGap);
            }
            else if (applyFlatToolPlanarFloorSpark)
            {
                // 平底刀面铣只有底面叠加火花量；侧壁保持模板留量。
                SetPartStocks(
                    operation,
                    itemData.PartSideStock,
                    itemData.PartFloorStock + sparkGap);
            }
        }

        /// <summary>
        /// Uses the standard tool name, creating the tool if needed, and throws when neither lookup
        /// nor creation gives a tool. AcceptMember then places the operation under that tool group.
        /// </summary>
        private void AssignBaseTool(Operation operation, string defaultTool)
        {
            Tool tool = EnsureToolExists(defaultTool);
            if (tool == null)
            {
                throw new InvalidOperationException("未找到或创建有效的标准刀具：" + defaultTool);
            }

            UFSession.Ncgroup.AcceptMember(tool.Tag, operation.Tag);
        }

        /// <summary>
        /// RequireSparkTool throws rather than returning null, so AcceptMember always receives a
        /// tool here.
        /// </summary>
        private void AssignSparkTool(Operation operation, string defaultTool, AutoCamStockTypeEnum stockType, double sparkGap)
        {
            Tool sparkTool = RequireSparkTool(defaultTool, stockType, sparkGap);
            UFSession.Ncgroup.AcceptMember(sparkTool.Tag, operation.Tag);
        }

        /// <summary>
        /// Parameter 1034 holds the value that SetSpark resets to 0 and that ApplyToolZSpark sets
        /// to the spark gap.
        /// </summary>
        private void SetToolZOffset(Operation operation, double offset)
        {
            UFSession.Param.SetDoubleValue(operation.Tag, 1034, offset);
        }

        /// <summary>
        /// Sets the Z offset to the gap. Roughing cavity or z-level operations then get the bottom
        /// level raised and return. Non-roughing z-level operations get check stock set to the
        /// datum protect value minus the gap, so 0.3 and 0.1 give 0.2. Roughing operations of other
        /// types get only the offset.
        /// </summary>
        private void ApplyToolZSpark(Operation operation, OperationStepEnum stepType, double sparkGap)
        {
            SetToolZOffset(operation, sparkGap);

            bool isRoughOperation = stepType == OperationStepEnum.Roughing || stepType == OperationStepEnum.RestRoughing;
            if (isRoughOperation && SupportsRoughingCutLevelAdjustment(operation))
            {
                AdjustRoughingBottomCutLevel(operation, sparkGap);
                return;
            }

            if (!isRoughOperation)
            {
                // 非粗加工的等高铣按火花位减少检查余量
                if (operation is ZLevelMilling)
                {
                    // UF_mill_zlevel_op_subtype = 263
                    ConfigureCommitAndDestroy(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation),
                        builder => builder.CutParameters.CheckStock.Value = Data.DatumPlaneProtect - sparkGap);
                }
            }
        }

        /// <summary>
        /// The adjustment runs inside the UF context from SetCutLevelDialogV2. The using block
        /// disposes that context even when the edit throws.
        /// </summary>
        private void AdjustRoughingBottomCutLevel(Operation operation, double sparkGap)
        {
            using (SetCutLevelDialogV2.EnterUfContext())
            {
                AdjustRoughingBottomCutLevelCore(operation, sparkGap);
            }
        }

        /// <summary>
        /// Raises the bottom level only when it sits on the datum. The target is datum Z + |gap| +
        /// protect, so datum 0, gap -0.1 and protect 0.2 give 0.3. A bottom already at 0.3 is left
        /// alone, a bottom within 0.0001 of 0 moves to 0.3, and a bottom anywhere else, such as -5,
        /// is left alone. A second call therefore changes nothing.
        /// </summary>
        private void AdjustRoughingBottomCutLevelCore(Operation operation, double sparkGap)
        {
            CutLevelsStruct cutLevels;
            SetCutLevelDialogV2.LoadCutLevels(operation.Tag, out cutLevels);
            // An empty level list, or one whose count exceeds its array, returns without editing.
            if (cutLevels.cut_levels == null || cutLevels.num_levels <= 0 || cutLevels.num_levels > cutLevels.cut_levels.Length)
            {
                return;
            }

            int bottomIndex = cutLevels.num_levels - 1;
            double bottomZ = cutLevels.cut_levels[bottomIndex].z_level;
            double sparkReferenceZ = Data.DatumZLevel + Math.Abs(sparkGap);

            // 只把直接落在基准面上的底层上抬到火花位 + 保护余量。
            double expectedZ = sparkReferenceZ + Data.DatumPlaneProtect;
            if (Math.Abs(bottomZ - expectedZ) <= 0.0001)
            {
                return;
            }

            // 底层不在基准面上时保持原始值不动。
            if (Math.Abs(bottomZ - Data.DatumZLevel) > 0.0001)
            {
                return;
            }

            // The bottom level keeps its own local cut depth; only its Z changes.
            UFSession.CutLevels.EditLevelUsingZ(operation.Tag, bottomIndex, expectedZ, cutLevels.cut_levels[bottomIndex].local_cut_depth, ref cutLevels);
        }

        /// <summary>
        /// The class check answers first. The subtype query covers operations whose class does not
        /// match but whose NX subtype is 260 or 263.
        /// </summary>
        private bool SupportsRoughingCutLevelAdjustment(Operation operation)
        {
            // 型腔铣与等高铣支持底层切削层调整
            if (operation is CavityMilling || operation is ZLevelMilling)
            {
                return true;
            }

            const int cavityOperationSubtype = 260;
            const int zLevelOperationSubtype = 263;
            return TryGetOperationSubtype(operation, out int operationSubtype) &&
                (operationSubtype == cavityOperationSubtype ||
                 operationSubtype == zLevelOperationSubtype);
        }

        /// <summary>
        /// Reports -1 and false when the UF query throws, so callers can tell a failed query from a
        /// real subtype.
        /// </summary>
        private bool TryGetOperationSubtype(Operation operation, out int operationSubtype)
        {
            operationSubtype = -1;
            try
            {
                UFSession.Obj.AskTypeAndSubtype(operation.Tag, out _, out operationSubtype);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True for subtypes 210, 260 and 263. When the subtype is unknown or different, it is also
        /// true for one of four operation type names compared without case.
        /// </summary>
        private static bool IsThreeDimensionalMilling(
            OperationItemData itemData,
            bool hasOperationSubtype,
            int operationSubtype)
        {
            // 210 表面轮廓铣，260 型腔铣，263 等高铣
            bool isByOperationSubtype = hasOperationSubtype &&
                (operationSubtype == 210 ||
                 operationSubtype == 260 ||
                 operationSubtype == 263);
            if (isByOperationSubtype)
            {
                return true;
            }

            return string.Equals(
                    itemData.OperationTypeName,
                    "fixed_contour",
                    StringComparison.OrdinalIgnoreCase) ||
                string.Equals(
                    itemData.OperationTypeName,
                    "CONTOUR_SURFACE_AREA",
                    StringComparison.OrdinalIgnoreCase) ||
                string.Equals(
                    itemData.OperationTypeName,
                    "cavity_mill",
                    StringComparison.OrdinalIgnoreCase) ||
                string.Equals(
                    itemData.OperationTypeName,
                    "zlevel_profile",
                    StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 判断平底刀面铣是否在底面叠加火花位；基准平面策略由配置决定
        /// </summary>
        private static bool ShouldApplyFlatToolPlanarFloorSpark(
            Operation operation,
            OperationItemData itemData,
            bool hasOperationSubtype,
            int operationSubtype)
        {
            // Face milling is recognised by class, by subtype 261, or by the type name
            // face_milling. Items with the DatumPlane strategy follow the
            // ZDatumPlaneReduceSparkGap setting of the default electrode program template; other
            // face milling items add the gap.
            bool isFlatToolPlanarMilling =
                operation is FaceMilling ||
                (hasOperationSubtype && operationSubtype == 261) ||
                string.Equals(
                    itemData.OperationTypeName,
                    "face_milling",
                    StringComparison.OrdinalIgnoreCase);

            if (!isFlatToolPlanarMilling)
            {
                return false;
            }

            if (itemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.DatumPlane)
            {
                return GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ZDatumPlaneReduceSparkGap;
            }

            return true;
        }

        /// <summary>
        /// Side stock goes to 265 and floor stock to 264, the same indexes SetScheme writes.
        /// </summary>
        private void SetPartStocks(Operation operation, double sideStock, double floorStock)
        {
            UFSession.Param.SetDoubleValue(operation.Tag, 265, sideStock);
            UFSession.Param.SetDoubleValue(operation.Tag, 264, floorStock);
        }
    }
}
