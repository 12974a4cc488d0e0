/*
 * Builds the CAM content for one electrode. For one machining stage, it renames a copy of the
 * operation items, hands them to a generator, and then generates and checks toolpaths. The results
 * are written back into each result's State and ErrorMessage. InitGeometry prepares the MCS group
 * and a workpiece group holding the electrode bodies and an auto-block blank, under an invisible
 * undo mark that is rolled back if setup fails. The camSetup field is shared: InitGeometry,
 * GenerateAndValidateToolpaths and OperationEdit each reassign it, and later calls work on that
 * object. InitGeometry reads electrode, detailedBox and bodiesOnElectrodeLayer, so the electrode
 * must be analysed first.
 */
using GalnoZo.CAM;
using GalnoZo.Config;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.CAM.Data;
using ValvaNia.CAM.Helper;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using Point3d = NXOpen.Point3d;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramV2
    {
        /// <summary>
        /// Builds one stage's operations. Each copied item is renamed to its functional name plus
        /// the stage and its 1-based position, then the whole list goes to the generator with that
        /// stage's spark gap. Example: if StripAllStageSuffixes yields "A" and "B" and stage is
        /// "S", the names become "A-S1" and "B-S2".
        /// </summary>
        private OperationBatchResultV2 CreateOperationsFlat(
            List<OperationItemData> items,
            string stage,
            WorkingScheme workingScheme,
            NCGroup stageGroup)
        {
            // 使用副本，避免改写调用者集合
            var cleanItems = CloneTool.ToClone<List<OperationItemData>>(items);
            // The counter advances once per item as ToList walks the sequence in list order, so
            // numbering follows the order of the items passed in.
            int step = 1;
            var copiedItems = cleanItems
                .Select(data =>
                {
                    string functionalName = CamOperationAttributeNamesV2
                        .StripAllStageSuffixes(data.OperationName);
                    // Only the clone is renamed; the caller's items keep their original names.
                    data.OperationName = $"{functionalName}-{stage}{step}";
                    step++;
                    return data;
                })
                .ToList();

            // The spark gap depends only on the stage string, so every operation in one batch
            // shares the same gap.
            return RunGenerator(
                copiedItems,
                workingScheme,
                stageGroup,
                GetSparkGapByStage(stage),
                stage);
        }

        /// <summary>
        /// Wraps a single generator run. The generator takes the electrode, stock type, text
        /// configuration, spark gap, stage and target NC group from this instance, and its Generate
        /// result is returned unchanged.
        /// </summary>
        private OperationBatchResultV2 RunGenerator(
            List<OperationItemData> datas,
            WorkingScheme workingScheme,
            NCGroup ncGroup,
            double sparkGap,
            string stage)
        {
        var generator = new ElectrodeProgramGeneratorV2(electrode, workingScheme, datas)
            {
            TextConfig = TextConfig,
                StockType = stockType,
            SparkGap = sparkGap,
            Stage = stage,
            NcGroup = ncGroup,
            HasExistingOperation = true
        };
        var result = generator.Generate();
        generator.HasExistingOperation = false;
        return result;
        }

        /// <summary>
        /// Generates toolpaths in five steps. It updates CAM dependencies for the successfully
        /// created operations and validates each one. It generates the valid ones in one batch,
        /// then generates planar text operations one by one when KeepEngravingOnError is on.
        /// Finally it checks each generated path. Failures are recorded on the matching result and
        /// nothing is thrown.
        /// </summary>
        private void GenerateAndValidateToolpaths(OperationBatchResultV2 batchResult)
        {
            if (batchResult == null)
            {
                return;
            }

            // Results that already failed, or that have no operation, are left untouched and never
            // reach toolpath generation.
            var results = batchResult.Results
                .Where(result => result != null && result.IsSuccess && result.Operation != null)
                .ToList();
            if (results.Count == 0)
            {
                return;
            }

            ElectrodeProgramBugLogV2.WriteStep(
                "刀路生成：更新 CAM 依赖并批量生成刀路 | 工序数=" +
                results.Count.ToString(CultureInfo.InvariantCulture) +
                " | 部件=" + SafePartName(NXOpen.Session.GetSession().Parts.Work));

            var generationService = new ElectrodeProgramCamProgramServiceV2();
            // If the dependency update fails, every candidate is marked ToolpathFailed with the
            // same update error, and no toolpath is attempted.
            if (!generationService.TryUpdateAndResolveToolpathOperations(
                camSetup,
                results.Select(result => result.Operation),
                out CAMSetup updatedCamSetup,
                out List<Operation> toolpathOperations,
                out string updateError))
            {
                foreach (var result in results)
                {
                    result.State = OperationGenerationStateV2.ToolpathFailed;
                    result.ErrorMessage = updateError;
                }

                return;
            }

            // The updated setup replaces the field, so the batch generation below and later calls
            // use it.
            camSetup = updatedCamSetup;
            var workPart = NXOpen.Session.GetSession().Parts.Work;
            // 与下方 GenerateToolPath 共用同一开关；配置见电极刀路模板「KeepEngravingOnError」
            bool keepEngravingOnToolpathError =
                ConfigData.Config.DefaultElectrodeProgramTemplate.KeepEngravingOnError;
            // These two lists are filled in pairs at the same points. Index i in generationTargets
            // therefore always matches index i in toolpathOperationTargets, and the final check
            // loop depends on this.
            var generationTargets = new List<OperationGenerationResultV2>();
            var toolpathOperationTargets = new List<Operation>();
            // toolpathOperations is read by position, so the service must return one entry per
            // result, in the same order as results.
            for (int i = 0; i < results.Count; i++)
            {
                var result = results[i];
                var operation = toolpathOperations[i];
                // A null entry fails only its own result; the other operations continue.
                if (operation == null)
                {
                    result.State = OperationGenerationStateV2.ToolpathFailed;
                    result.ErrorMessage = "工序创建成功，但没有返回可生成刀路的 NX 工序对象。";
                    continue;
                }

                result.Operation = operation;
                result.ActualName = operation.Name;
                if (!generationService.TryValidateToolpathOperation(
                    workPart,
                    operation,
                    null,
                    false,
                    out string validationError))
                {
                    // With the switch on, a planar text operation that fails validation is logged
                    // and still queued. It stays in the operation tree for manual adjustment
                    // instead of being marked failed.
                    if (keepEngravingOnToolpathError &&
                        EngravingTextLayoutService.IsPlanarTextOperation(operation))
                    {
                        ElectrodeProgramLogV2.Write(
                            "ENGRAVING",
                            "刻字工序待手动调整 | 工序=" + operation.Name + " | 原因=" + validationError);
                        generationTargets.Add(result);
                        toolpathOperationTargets.Add(operation);
                        continue;
                    }

                    // Any other validation failure excludes the operation from generation and
                    // records the validator's message.
                    result.State = OperationGenerationStateV2.ToolpathFailed;
                    result.ErrorMessage = validationError;
                    continue;
                }

                generationTargets.Add(result);
                toolpathOperationTargets.Add(operation);
            }

            // Nothing passed validation, so there is no generation step.
            if (toolpathOperationTargets.Count == 0)
            {
                return;
            }

            try
            {
                // 分批生成：开启「报错暂保留雕刻」时，把刻字工序剔出本批次量产，
                // 避免一个刻字报错让所有刀路生成一起失败。刻字会在下面被单独补生成。
                var camObjects = toolpathOperationTargets
                    .Where(operation =>
                        !keepEngravingOnToolpathError ||
                        !EngravingTextLayoutService.IsPlanarTextOperation(operation))
                    .Cast<CAMObject>()
                    .ToArray();
                // With the switch on and only text operations queued, the filtered array is empty
                // and the batch call is skipped.
                if (camObjects.Length > 0) camSetup.GenerateToolPath(camObjects);
            }
            catch (Exception ex)
            {
                // 整批生成抛异常时直接失败，不回退逐个生成。
                foreach (var result in generationTargets)
                {
                    if (keepEngravingOnToolpathError &&
                        EngravingTextLayoutService.IsPlanarTextOperation(result.Operation))
                    {
                        continue; // 刻字在下方独立补生成
                    }
                    result.State = OperationGenerationStateV2.ToolpathFailed;
                    result.ErrorMessage = "批量刀路生成异常：" + ex.Message + ex.StackTrace;
                }

                // Returns here, so none of the per-operation checks below run after a batch
                // exception.
                return;
            }

            // 批次生成结束后统一补生成刻字工序：单独生成、不受其它工序影响；
            // 失败时仅记录日志，工序树保留该刻字工序，便于用户手动调整。
            if (keepEngravingOnToolpathError)
            {
                // Each text operation is generated in its own call, so one failure does not stop
                // the next. A failure is only logged and does not change the result's State.
                foreach (var textOperation in toolpathOperationTargets
                    .Where(EngravingTextLayoutService.IsPlanarTextOperation))
                {
                    try
                    {
                        camSetup.GenerateToolPath(new CAMObject[] { textOperation });
                    }
                    catch (Exception textEx)
                    {
                        ElectrodeProgramLogV2.Write(
                            "ENGRAVING",
                            "刻字刀路待手动调整 | 工序=" + textOperation.Name + " | 原因=" + textEx);
                    }
                }
            }

            // Walks the parallel lists. Index i gives both the result and its operation.
            for (int i = 0; i < generationTargets.Count; i++)
            {
                var result = generationTargets[i];
                var operation = toolpathOperationTargets[i];
                // 刻字工序不在此校验，生成失败也保留其在工序树中（已在上面记录日志）。
                if (keepEngravingOnToolpathError &&
                    EngravingTextLayoutService.IsPlanarTextOperation(operation))
                {
                    continue;
                }

                try
                {
                    // An operation counts as generated only when HasGeneratedToolpath confirms it.
                    // The reported time (minutes, four decimals) and length (three decimals) are
                    // included in the error message and the log line.
                    if (!ElectrodeProgramCamProgramServiceV2.HasGeneratedToolpath(
                        operation,
                        out double toolpathTime,
                        out double toolpathLength))
                    {
                        result.State = OperationGenerationStateV2.ToolpathFailed;
                        result.ErrorMessage =
                            $"工序已创建，但刀路为空或刀路生成失败（时间={toolpathTime:F4} 分钟，长度={toolpathLength:F3}）。";
                        ElectrodeProgramLogV2.Write(
                            "TOOLPATH",
                            $"刀路校验失败 | 工序={operation.Name} | 时间={toolpathTime:F4} | 长度={toolpathLength:F3}");
                        continue;
                    }

                    // Text operations reach this point only when the switch is off, because they
                    // are skipped above when it is on. Only then do they get the tool and holder
                    // gouge check, and a failed check marks the result.
                    if (EngravingTextLayoutService.IsPlanarTextOperation(operation) &&
                        !EngravingTextLayoutService.TryRunToolAndHolderGougeCheck(camSetup, operation, out string gougeError))
                    {
                        result.State = OperationGenerationStateV2.ToolpathFailed;
                        result.ErrorMessage = gougeError;
                    }
                }
                catch (Exception ex)
                {
                    // An exception while checking one operation fails only that result, and the
                    // loop moves on.
                    result.State = OperationGenerationStateV2.ToolpathFailed;
                    result.ErrorMessage = "刀路生成异常：" + ex.Message + ex.StackTrace;
                }
            }
        }


        private void GougeCheck()
        {
        }

        /// <summary>
        /// 初始化CAM的Workpiece和MCS
        /// </summary>
        public void InitGeometry(string mcs)
        {
            // Needs an analysed electrode with a primary body. Otherwise it shows an information
            // message and changes nothing.
            if (electrode == null || !TryGetPrimaryElectrodeBody(out var electrodeBody))
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXOpen.NXMessageBox.DialogType.Information, "请先分析电极实体。");
                return;
            }
            // Without a CAM setup it returns silently.
            camSetup = EnsureCamSetup();
            if (camSetup == null) return;
            // Clears every user attribute from the GEOMETRY group before the MCS and workpiece are
            // rebuilt under it.
            NCGroup geometryGroup = camSetup.CAMGroupCollection.FindObject("GEOMETRY");

            // This template name is stored in config and used for both the MCS and the WORKPIECE
            // CreateGeometry calls below.
            config.AutoCamTemplateFileName = "LanrelorCamV1";
            geometryGroup.DeleteUserAttributes(NXObject.AttributeType.Any, Update.Option.Now);
            NCGroup mcsGroup;
            // A failed lookup is treated as "missing", and a new MCS group named "MCS" is created
            // under GEOMETRY.
            try
            {
                mcsGroup = camSetup.CAMGroupCollection.FindObject("MCS");
            }
            catch (Exception)
            {
                // 创建MCS
                mcsGroup = camSetup.CAMGroupCollection.CreateGeometry(geometryGroup, config.AutoCamTemplateFileName,
            "MCS", NCGroupCollection.UseDefaultName.False, "MCS");
            }
            OrientGeometry mcsGeometry = (OrientGeometry)mcsGroup;
            MillOrientGeomBuilder builder = camSetup.CAMGroupCollection.CreateMillOrientGeomBuilder(mcsGeometry);
            // Identity orientation: the MCS axes always match the absolute axes, and only the
            // origin depends on the mcs argument.
            Matrix3x3 matrix = new Matrix3x3
            {
                Xx = 1.0,
                Xy = 0.0,
                Xz = 0.0,
                Yx = 0.0,
                Yy = 1.0,
                Yz = 0.0,
                Zx = 0.0,
                Zy = 0.0,
                Zz = 1.0
            };

            NXOpen.Point3d origin;

            // Picks the MCS origin. For example, "Top" uses the top centre point of the
            // electrode's detailed box and "WCS" uses the work part's WCS origin. Any unrecognised
            // value falls back to the absolute zero point, like "ABS".
            switch (mcs)
            {
                case "ABS":
                    origin = new NXOpen.Point3d(0, 0, 0);
                    break;

                case "Top":
                    origin = electrode.detailedBox.TopCenterPoint;
                    break;

                case "Bottom":
                    origin = electrode.detailedBox.BottomCenterPoint;
                    break;
                case "WCS":
                    origin = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin;
                    break;

                default:
                    // 未知类型时默认用 ABS 0点
                    origin = new NXOpen.Point3d(0, 0, 0);
                    break;
            }

            // The transform and coordinate system are created in the work part. The builder then
            // gets a plane clearance with a safe distance of 10 before Commit.
            Xform xform = NXOpen.Session.GetSession().Parts.Work.Xforms.CreateXform(origin, matrix, SmartObject.UpdateOption.AfterModeling, 1.0);
            CartesianCoordinateSystem mcsCsys = NXOpen.Session.GetSession().Parts.Work.CoordinateSystems.CreateCoordinateSystem(xform, SmartObject.UpdateOption.AfterModeling);
            builder.Mcs = mcsCsys;
            builder.TransferClearanceBuilder.ClearanceType = NcmClearanceBuilder.ClearanceTypes.Plane;
            builder.TransferClearanceBuilder.SafeDistance = 10;
            builder.Commit();
            builder.Destroy();
            // Looks up the committed MCS again to use as the parent of a newly created workpiece
            // group.
            OrientGeometry mcsGeometryAfterCommit = (OrientGeometry)camSetup.CAMGroupCollection.FindObject("MCS");
            // Attributes come from the body's stored property, or from a fresh default. If the
            // type is still unknown, they are read again from the body's NX attributes.
            electrodeAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(electrodeBody) ?? new ElectrodeAttribute();

            if (electrodeAttribute.Object_Type == ObjectTypeEnum.unknown)
            {
                PropertyTool.ReadNxToolAttribute(electrodeBody, electrodeAttribute);
            }


            // The workpiece group name is the electrode ID plus "-W", for example "E12" gives
            // "E12-W". This name is also the lookup key on later calls.
            string workpieceName = electrodeAttribute.Electorde_ID + "-W";
            // The lambda is evaluated only when logging is enabled. It records the NXOpen version
            // referenced at build time alongside the one loaded at run time.
            WriteGeometryDiagnostic("BEGIN", () =>
            {
                var implementationAssembly = typeof(ElectrodeProgramV2).Assembly;
                var apiAssembly = typeof(MillGeomBuilder).Assembly;
                var referencedApi = implementationAssembly.GetReferencedAssemblies()
                    .FirstOrDefault(reference => reference.Name == "NXOpen");
                return "部件=" + SafePartPath(NXOpen.Session.GetSession().Parts.Work) +
                    " | 工件组=" + workpieceName +
                    " | MCS=" + mcs +
                    " | 模板=" + config.AutoCamTemplateFileName +
                    $" | 编译引用 NXOpen={referencedApi?.Version}" +
                    $" | 运行时 NXOpen={apiAssembly.GetName().Version}" +
                    $" | DLL={apiAssembly.Location}";
            });
            // Records whether the group was created in this call; only the diagnostic below reads
            // it.
            bool createdWorkpiece = false;
            FeatureGeometry workpieceGroup;
            try
            {
                // As with MCS, a failed lookup means the WORKPIECE group is created under the
                // committed MCS.
                workpieceGroup = (FeatureGeometry)camSetup.CAMGroupCollection.FindObject(workpieceName);
            }
            catch (Exception)
            {
                // 几何缺失时先创建工件几何；真正的 NX 块和几何集在创建后显式提交。
                workpieceGroup = (FeatureGeometry)camSetup.CAMGroupCollection.CreateGeometry(
                    mcsGeometryAfterCommit,
                    config.AutoCamTemplateFileName,
                    "WORKPIECE",
                    NCGroupCollection.UseDefaultName.False,
                    workpieceName);
                createdWorkpiece = true;
            }
            WriteGeometryDiagnostic("WORKPIECE", () =>
                $"工件组={workpieceName} | 新建={createdWorkpiece} | Tag={workpieceGroup.Tag} | CAM部件Tag={camSetup.OwningPart.Tag}");

            var session = NXOpen.Session.GetSession();
            // Everything from here to the blanking step runs under an invisible undo mark. Any
            // exception rolls the part back to that mark and is rethrown, and the mark is deleted
            // in the finally block either way.
            var geometryUndoMark = session.SetUndoMark(NXOpen.Session.MarkVisibility.Invisible, "initialize-electrode-geometry");
            try
            {
                var millGeomBuilder = camSetup.CAMGroupCollection.CreateMillGeomBuilder(workpieceGroup);
                bool mustOpenPartGeometry;
                try
                {
                    // NX 要求部件几何已 Commit 后再设置自动块毛坯；
                    // 否则块会继续依赖原部件几何。
                    mustOpenPartGeometry = millGeomBuilder.BlankGeometry
                        .BlankDefinitionType == GeometryGroup.BlankDefinitionTypes.AutoBlock;
                    if (mustOpenPartGeometry)
                    {
                        millGeomBuilder.BlankGeometry.BlankDefinitionType =
                            GeometryGroup.BlankDefinitionTypes.FromGeometry;
                    }
                    else
                    {
                        SetBlankOffsets(millGeomBuilder);
                    }
                    SetGeometry(millGeomBuilder, workpieceName);
                }
                finally
                {
                    // Destroyed even if SetGeometry throws, before any second builder is opened.
                    millGeomBuilder.Destroy();
                }

                if (mustOpenPartGeometry)
                {
                    // A fresh builder is needed because the first one was destroyed after the part
                    // commit.
                    millGeomBuilder = camSetup.CAMGroupCollection.CreateMillGeomBuilder(workpieceGroup);
                    try
                    {
                        var partGeometry = millGeomBuilder.PartGeometry;
                        // Loads the committed part geometry, so the diagnostic lists the sets that
                        // the auto block will be sized from.
                        partGeometry.InitializeData(false);
                        WriteGeometryDiagnostic("PART_REOPEN", () =>
                        {
                            var sets = partGeometry.GeometryList.GetContents();
                            string contents = string.Join(", ", sets.Select((set, index) =>
                                $"集合{index}=[{string.Join(", ", set.GetItems().Select(item => $"{item.GetType().Name}:{item.Tag}"))}]"));
                            return $"工件组={workpieceName} | 几何集数={sets.Length} | {contents}";
                        });
                        // The block dimensions logged after the commit show the size NX computed
                        // from the part and the configured offsets.
                        millGeomBuilder.BlankGeometry.BlankDefinitionType =
                            GeometryGroup.BlankDefinitionTypes.AutoBlock;
                        SetBlankOffsets(millGeomBuilder);
                        CommitGeometry(millGeomBuilder, workpieceName, "BLANK");
                        WriteGeometryDiagnostic("BLANK_RESULT", () =>
                            $"工件组={workpieceName} | 长={millGeomBuilder.BlankGeometry.BlockLength}" +
                            $" | 宽={millGeomBuilder.BlankGeometry.BlockWidth}" +
                            $" | 高={millGeomBuilder.BlankGeometry.BlockHeight}");
                    }
                    finally
                    {
                        millGeomBuilder.Destroy();
                    }
                }

                // Hides the visible blank bodies that belong to the workpiece group, so the
                // display keeps only the electrode. Nothing is hidden if none are found.
                var workpieceBodies = FindVisibleCamBlankBodies(session.Parts.Work, workpieceGroup.Name);
                if (workpieceBodies.Length > 0)
                {
                    session.DisplayManager.BlankObjects(workpieceBodies);
                }
            }
            catch
            {
                // A failed rollback is logged, but the original exception is still rethrown by the
                // throw below.
                try
                {
                    session.UndoToMark(geometryUndoMark, null);
                    ElectrodeProgramLogV2.Write("CAM_GEOMETRY", "ROLLBACK_OK | 工件组=" + workpieceName);
                }
                catch (Exception rollbackEx)
                {
                    ElectrodeProgramLogV2.WriteException(
                        "CAM_GEOMETRY",
                        "回滚工件几何失败 | 工件组=" + workpieceName,
                        rollbackEx);
                }

                throw;
            }
            finally
            {
                try
                {
                    // Runs after success and after rollback alike. A failed delete is only logged,
                    // so it never hides the original result or exception.
                    session.DeleteUndoMark(geometryUndoMark, null);
                }
                catch (Exception ex)
                {
                    ElectrodeProgramLogV2.WriteException("CAM_GEOMETRY", "删除几何初始化撤销标记失败", ex);
                }
            }
        }

        /// <summary>
        /// Copies the six auto-block offsets, a negative and a positive value for each axis, from
        /// the default electrode program template. The builder is not committed here; the caller's
        /// commit applies them.
        /// </summary>
        private static void SetBlankOffsets(MillGeomBuilder millGeomBuilder)
        {
            var offsets = ConfigData.Config.DefaultElectrodeProgramTemplate;
            millGeomBuilder.BlankGeometry.AutoBlockOffsetNegativeX = offsets.XM_Minus;
            millGeomBuilder.BlankGeometry.AutoBlockOffsetNegativeY = offsets.YM_Minus;
            millGeomBuilder.BlankGeometry.AutoBlockOffsetNegativeZ = offsets.ZM_Minus;
            millGeomBuilder.BlankGeometry.AutoBlockOffsetPositiveX = offsets.XM_Plus;
            millGeomBuilder.BlankGeometry.AutoBlockOffsetPositiveY = offsets.YM_Plus;
            millGeomBuilder.BlankGeometry.AutoBlockOffsetPositiveZ = offsets.ZM_Plus;
            WriteGeometryDiagnostic("BLANK", () =>
                $"类型={millGeomBuilder.BlankGeometry.BlankDefinitionType}" +
                $" | X-={offsets.XM_Minus} X+={offsets.XM_Plus}" +
                $" Y-={offsets.YM_Minus} Y+={offsets.YM_Plus}" +
                $" Z-={offsets.ZM_Minus} Z+={offsets.ZM_Plus}");
        }

        /// <summary>
        /// Replaces the part geometry with exactly one geometry set. That set collects
        /// bodiesOnElectrodeLayer through a body-dumb selection rule, and the builder is then
        /// committed as the PART stage.
        /// </summary>
        private void SetGeometry(MillGeomBuilder millGeomBuilder, string workpieceName)
        {
            var geometry = millGeomBuilder.PartGeometry;
            geometry.InitializeData(false);
            var geometrySets = geometry.GeometryList;
            var inputBodies = bodiesOnElectrodeLayer;
            WriteGeometryDiagnostic("PART_INPUT", () =>
            {
                string bodies = string.Join(", ", inputBodies.Select(body => body == null
                    ? "<空>"
                    : $"Tag={body.Tag}/部件Tag={body.OwningPart?.Tag}/层={body.Layer}/实体={body.IsSolidBody}/组件体={body.IsOccurrence}"));
                return $"旧几何集数={geometrySets.Length} | 输入实体数={inputBodies.Length} | 输入实体=[{bodies}]";
            });
            // Always erases index 0 because each Erase shortens the list. Any number of old sets
            // ends at zero.
            while (geometrySets.Length > 0)
            {
                geometrySets.Erase(0, ObjectList.DeleteOption.Delete);
            }

            var dumbRule = NXOpen.Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleBodyDumb(inputBodies, true);
            SelectionIntentRule[] rules = { dumbRule };
            var bodySet = geometry.CreateGeometrySet();
            // The set is appended before its collector rules are replaced, so the collector being
            // filled belongs to the set already in the list.
            geometrySets.Append(bodySet);
            var collector = bodySet.ScCollector;
            collector.ReplaceRules(rules, false);
            WriteGeometryDiagnostic("PART_COLLECTOR", () =>
            {
                var objects = collector.GetObjects();
                string contents = string.Join(", ", objects.Select(obj => $"{obj.GetType().Name}:{obj.Tag}"));
                return $"新几何集数={geometrySets.Length} | 收集器对象数={objects.Length} | 对象=[{contents}]";
            });
            CommitGeometry(millGeomBuilder, workpieceName, "PART");
        }

        /// <summary>
        /// Wraps Commit with begin and end log lines. An NXException is logged with its NX error
        /// code and rethrown. Other exception types propagate without the COMMIT_FAILED line, and
        /// COMMIT_OK is written only after a successful commit.
        /// </summary>
        private static void CommitGeometry(MillGeomBuilder millGeomBuilder, string workpieceName, string stage)
        {
            ElectrodeProgramLogV2.Write("CAM_GEOMETRY", "COMMIT_BEGIN | 阶段=" + stage + " | 工件组=" + workpieceName);
            try
            {
                millGeomBuilder.Commit();
            }
            catch (NXException ex)
            {
                ElectrodeProgramLogV2.Write(
                    "CAM_GEOMETRY",
                    $"COMMIT_FAILED | 阶段={stage} | 工件组={workpieceName} | NXErrorCode={ex.ErrorCode} | {ex.Message}");
                throw;
            }

            ElectrodeProgramLogV2.Write("CAM_GEOMETRY", "COMMIT_OK | 阶段=" + stage + " | 工件组=" + workpieceName);
        }

        /// <summary>
        /// Builds the detail text only when logging is enabled. Exceptions thrown while reading NX
        /// objects for the message are caught and logged with their type (and the NX error code
        /// when present), so a diagnostic cannot abort geometry setup.
        /// </summary>
        private static void WriteGeometryDiagnostic(string stage, Func<string> readDetails)
        {
            if (!ElectrodeProgramLogV2.Enabled)
            {
                return;
            }

            try
            {
                ElectrodeProgramLogV2.Write("CAM_GEOMETRY", stage + " | " + readDetails());
            }
            catch (Exception ex)
            {
                string error = ex is NXException nxError
                    ? $" | NXErrorCode={nxError.ErrorCode}"
                    : "";
                ElectrodeProgramLogV2.Write(
                    "CAM_GEOMETRY",
                    stage + " | 读取诊断信息失败" + error + " | " + ex.GetType().Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Creates each tool the items need once. Non-empty default tool names are converted and
        /// then de-duplicated ignoring case, so converted names "D10" and "d10" produce one
        /// CreateTool call.
        /// </summary>
        private void InitToolList(WorkingScheme scheme, IEnumerable<OperationItemData> items)
        {
            var toolNames = items.Select(a => a.DefaultTool).Where(t => !string.IsNullOrEmpty(t)).ToList();

            var orderedTools = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var toolName in toolNames)
            {
                var convertedToolName = ToolNameHelperV2.ConvertToolName(toolName);
                orderedTools.Add(convertedToolName);
            }
            foreach (var tool in orderedTools)
            {
                // Each tool is created from the scheme's tool library with the same fixed template
                // used for the geometry groups.
                CAMOperationMethod.CreateTool(tool, scheme.ToolLibrary, 0, "LanrelorCamV1");
            }
        }

        /// <summary>
        /// 同步编辑器变更到 NX 刀路工序，并按默认刀具换刀。
        /// 返回 true 表示已成功同步到 NX；返回 false 表示未生效。
        /// </summary>
        public bool OperationEdit(OperationItemData item, string toolLibraryName)
        {
            // Each failed precondition below returns false after a debug line. No exception leaves
            // this method; the outer catch turns any failure into false.
            if (item == null)
            {
                Debug.WriteLine("OperationEdit 跳过：传入的工序数据为 null（界面树与加工方案可能不同步）。");
                return false;
            }

            if (string.IsNullOrWhiteSpace(item.OperationName))
            {
                Debug.WriteLine("OperationEdit 跳过：工序名称为空。工序显示名=" + (item.Name ?? "<null>"));
                return false;
            }

            try
            {
                if (!TryGetWorkPart(out var workPart, false))
                {
                    Debug.WriteLine("OperationEdit 跳过：没有有效的工作部件，工序=" + item.OperationName);
                    return false;
                }

                // The field is replaced with the current work part's setup before the lookup, so
                // later calls use this setup.
                var currentCamSetup = workPart.CAMSetup;
                if (currentCamSetup == null)
                {
                    Debug.WriteLine("OperationEdit 跳过：当前工作部件没有 CAM 设置，工序=" + item.OperationName);
                    return false;
                }
                camSetup = currentCamSetup;

                // 按 NX 名称重新查找工序对象，避免界面缓存的 Tag 失效或跨 NX 会话复用旧对象
                CAMObject runtimeObject = null;
                try
                {
                    // A lookup that throws is treated as "not found", so no tool change happens.
                    runtimeObject = camSetup.CAMOperationCollection.FindObject(item.OperationName);
                }
                catch (Exception findEx)
                {
                    Debug.WriteLine("按名称查找 NX 工序失败，跳过换刀。工序=" + item.OperationName +
                        "，原因=" + findEx.Message + findEx.StackTrace);
                    return false;
                }

                var millOperation = runtimeObject as MillOperation;
                if (millOperation == null)
                {
                    Debug.WriteLine("NX 工序不是可编辑的铣削工序，跳过换刀。工序=" + item.OperationName);
                    return false;
                }

                var operationBuilder = OperationHelper.GetOperationBuilder(millOperation);
                if (operationBuilder == null)
                {
                    Debug.WriteLine("无法为工序创建编辑器，跳过换刀。工序=" + item.OperationName);
                    return false;
                }

                // 修改必须通过 MillOperationBuilder.Commit 生效
                var commitTarget = millOperation;
                try
                {
                    var committed = operationBuilder.Commit();
                    // Commit may return a different object. The returned MillOperation is
                    // preferred and the looked-up one is the fallback, so the tool move acts on
                    // the committed object.
                    commitTarget = committed as MillOperation ?? millOperation;
                }
                finally
                {
                    try
                    {
                        // Destroy runs even if Commit throws. A destroy failure is only logged and
                        // does not change the outcome.
                        operationBuilder.Destroy();
                    }
                    catch (Exception destroyEx)
                    {
                        Debug.WriteLine("销毁工序编辑器失败: " + destroyEx.Message + destroyEx.StackTrace);
                    }
                }

                // 未指定默认刀具时无需换刀
                if (string.IsNullOrWhiteSpace(item.DefaultTool))
                {
                    // With no default tool, the committed edit alone counts as success, and only
                    // the navigator is refreshed.
                    ElectrodeProgramCamNavigatorV2.RequestRefresh();
                    return true;
                }

                var tool = CAMOperationMethod.CreateTool(
                    item.DefaultTool,
                    toolLibraryName,
                    0,
                    "LanrelorCamV1");
                // A null tool returns false after the operation edit has already been committed.
                if (tool == null)
                {
                    Debug.WriteLine("没有找到或创建有效刀具，换刀失败。工序=" + item.OperationName +
                        "，刀具=" + item.DefaultTool + "，刀具库=" + toolLibraryName);
                    return false;
                }

                var camObjects = new CAMObject[] { commitTarget };
                // Moving the operation after the tool in the machine tool view is what assigns the
                // new tool.
                camSetup.MoveObjects(
                    CAMSetup.View.MachineTool,
                    camObjects,
                    tool,
                    CAMSetup.Paste.After);

                // 换刀后写入用户属性，记录方案默认刀具与刀具库
                commitTarget.SetUserAttribute(
                    "MtSchemeDefaultTool",
                    -1,
                    item.DefaultTool,
                    Update.Option.Now);
                // The library attribute is written only when a library name is given. The
                // default-tool attribute is written on every successful tool change.
                if (!string.IsNullOrWhiteSpace(toolLibraryName))
                {
                    commitTarget.SetUserAttribute(
                        "MtSchemeToolLibrary",
                        -1,
                        toolLibraryName,
                        Update.Option.Now);
                }

                ElectrodeProgramCamNavigatorV2.RequestRefresh();
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("同步编辑工序换刀失败，工序=" + item.OperationName + "，异常=" + ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes by name only; Tag.Null means no object tag is supplied for matching.
        /// </summary>
        public bool OperationDelete(string operationName)
        {
            return OperationDelete(operationName, Tag.Null);
        }

        /// <summary>
        /// 按工序名称与对象 Tag 删除界面树工序。
        /// </summary>
        public bool OperationDelete(OperationItemData item)
        {
            // A null item is rejected. Otherwise both the operation name and its stored tag are
            // passed on.
            if (item == null)
            {
                return false;
            }

            return OperationDelete(item.OperationName, item.OperationTag);
        }
    }
}
