/*
 * Collects, checks and generates toolpaths for the CAM operations under two program root groups
 * named by the caller, and keeps every object tied to the current NX work part. Collection walks
 * each root's program tree and deduplicates operations by tag. It then checks each operation's
 * program parent, tool, method and geometry links. Generation runs an NX update inside an undo
 * mark, finds each operation again by name and requires the same tag, checks it again, generates
 * the toolpaths and confirms each one is non-empty. When KeepEngravingOnError is set, planar text
 * operations that fail these checks are logged and kept instead of aborting the run.
 */
namespace ValvaNia.CAM
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GalnoZo.Config;
    using NXOpen;
    using NXOpen.CAM;
    using NXOpen.Utilities;

    /// <summary>
    /// V2 专用于电极程序的 CAM 服务，只处理 R/F 程序与工序。
    /// </summary>
    internal sealed class ElectrodeProgramCamProgramServiceV2 {
        /// <summary>
        /// Finds both roots again by name instead of taking group objects, so the result reflects
        /// the live group collection. Returns false at the first failure, with the reason in error.
        /// Operations accepted before that failure may already be in the list.
        /// </summary>
        public bool TryCollectValidatedToolpathOperations(CAMSetup camSetup, string roughRootName, string finishRootName, out List<Operation> operations, out string error) {
            operations = new List<Operation>();
            error = null;

            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null || camSetup == null || camSetup.Tag == Tag.Null) {
                error = "当前工作部件或 CAM 设置无效。";
                return false;
            }

            NCGroup rRoot;
            NCGroup fRoot;
            try {
                rRoot = camSetup.CAMGroupCollection.FindObject(roughRootName);
                fRoot = camSetup.CAMGroupCollection.FindObject(finishRootName);
            } catch (Exception exception) {
                error = "重新获取 R/F 程序组失败：" + exception.Message + exception.StackTrace;
                return false;
            }

            // The checks short-circuit, so the F root is examined only when the R root passes, and
            // error holds the first failure.
            if (!TryValidateCurrentCamObject(workPart, rRoot, "R 根程序组", out error) || !TryValidateCurrentCamObject(workPart, fRoot, "F 根程序组", out error)) {
                return false;
            }

            // Operations are keyed by tag, so one that is reachable from both roots, or listed
            // twice, is validated and returned only once.
            Dictionary<Tag, Operation> uniqueOperations = new Dictionary<Tag, Operation>();
            if (!TryCollectLiveOperationsFromRoot(workPart, rRoot, uniqueOperations, out error)
                || !TryCollectLiveOperationsFromRoot(workPart, fRoot, uniqueOperations, out error)) {
                return false;
            }
            if (uniqueOperations.Count == 0) {
                error = "当前 R/F 程序组中没有可生成刀路的工序。";
                return false;
            }

            // The operation's program parent must climb to one of these two group tags. Reaching
            // any other part of the setup's program tree is rejected.
            HashSet<Tag> allowedProgramRootTags = new HashSet<Tag> { rRoot.Tag, fRoot.Tag };
            foreach (Operation uniqueOperation in uniqueOperations.Values) {
                if (!TryValidateToolpathOperation(workPart, uniqueOperation, allowedProgramRootTags, true, out error)) {
                    // This path applies only when validation failed, the config flag is on and the
                    // operation is planar text. Clearing error keeps the final true result free of
                    // a stale message.
                    if (ConfigData.Config.DefaultElectrodeProgramTemplate.KeepEngravingOnError && EngravingTextLayoutService.IsPlanarTextOperation(uniqueOperation)) {
                        ElectrodeProgramLogV2.Write("ENGRAVING", "完成项目保留刻字工序 | 工序=" + SafeCamObjectName(uniqueOperation) + " | 原因=" + error);
                        error = null;
                        operations.Add(uniqueOperation);
                        continue;
                    }
                    return false;
                }
                operations.Add(uniqueOperation);
            }

            return true;
        }

        /// <summary>
        /// Walks the tree depth-first with an explicit stack instead of recursion. Child groups are
        /// pushed and visited later. Operations are checked and stored. Any other member type is
        /// ignored. Each group is checked for liveness before its members are read.
        /// </summary>
        private bool TryCollectLiveOperationsFromRoot(Part workPart, NCGroup rootGroup, Dictionary<Tag, Operation> operations, out string error) {
            error = null;

            const int MaximumScannedMembers = 100000;
            int scannedMembers = 0;
            HashSet<Tag> visitedGroups = new HashSet<Tag>();
            Stack<NCGroup> stack = new Stack<NCGroup>();
            stack.Push(rootGroup);
            while (stack.Count > 0) {
                NCGroup group = stack.Pop();
                // Add returns false for a tag already seen, so a group reached twice, or through a
                // cycle, is expanded only once.
                if (group == null || !visitedGroups.Add(group.Tag)) {
                    continue;
                }

                if (!TryValidateCurrentCamObject(workPart, group, "程序组“" + SafeCamObjectName(group) + "”", out error)) {
                    return false;
                }

                CAMObject[] members;
                try {
                    members = group.GetMembers() ?? new CAMObject[0];
                } catch (Exception exception) {
                    error = "读取程序组“" + SafeCamObjectName(group) + "”失败：" + exception.Message + exception.StackTrace;
                    return false;
                }

                foreach (CAMObject member in members) {
                    if (member == null) {
                        continue;
                    }

                    // The counter covers every non-null member, groups included, across all groups
                    // under this one root. It resets on each call, so each root gets its own
                    // limit. For example, the 100001st member scanned under R fails the whole
                    // collection.
                    scannedMembers++;
                    if (scannedMembers > MaximumScannedMembers) {
                        error = "R/F 程序树对象数量超过安全上限 " + MaximumScannedMembers + "。";
                        return false;
                    }

                    NCGroup childGroup = member as NCGroup;
                    if (childGroup != null) {
                        stack.Push(childGroup);
                        continue;
                    }

                    Operation operation = member as Operation;
                    if (operation == null) {
                        continue;
                    }

                    if (!TryValidateCurrentCamObject(workPart, operation, "工序“" + SafeCamObjectName(operation) + "”", out error)) {
                        return false;
                    }
                    // The indexer overwrites an existing key instead of throwing, so a duplicate
                    // tag simply keeps the latest reference.
                    operations[operation.Tag] = operation;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks run in a fixed order: the operation itself, its program-order parent, that
        /// parent's live member list, the optional root ancestry, then the tool, method and
        /// geometry parents. The first failure returns false with its reason. Passing false for
        /// validateProgramRoot skips the ancestry check, and allowedProgramRootTags is then not
        /// read.
        /// </summary>
        public bool TryValidateToolpathOperation(Part workPart, Operation operation, HashSet<Tag> allowedProgramRootTags, bool validateProgramRoot, out string error) {
            error = null;
            string operationName = SafeCamObjectName(operation);
            if (!TryValidateCurrentCamObject(workPart, operation, "工序“" + operationName + "”", out error)) {
                return false;
            }

            NCGroup parentGroup;
            try {
                parentGroup = operation.GetParent(CAMSetup.View.ProgramOrder);
            } catch (Exception exception) {
                error = "工序“" + operationName + "”的程序组依赖无效：" + exception.Message + exception.StackTrace;
                return false;
            }
            if (!TryValidateCurrentCamObject(workPart, parentGroup, "工序“" + operationName + "”的程序组", out error)) {
                return false;
            }
            try {
                // If GetMembers returns null, Any throws, and the failure is reported through the
                // catch below.
                if (!parentGroup.GetMembers().Any(member => member != null && member.Tag == operation.Tag)) {
                    error = "工序“" + operationName + "”不在其程序组的实时成员列表中。";
                    return false;
                }
            } catch (Exception exception) {
                error = "验证工序“" + operationName + "”的程序组成员失败：" + exception.Message + exception.StackTrace;
                return false;
            }

            string matchedRootName;
            // The out value from the ancestry walk is that walk's error text, which is appended to
            // the message here.
            if (validateProgramRoot && !IsUnderAllowedProgramRoot(workPart?.CAMSetup, parentGroup, allowedProgramRootTags, out matchedRootName)) {
                error = "工序“" + operationName + "”不属于当前有效的 R/F 程序树：" + matchedRootName;
                return false;
            }

            CAMObject liveParent;
            // A parent that exists and is live but is not a Tool leaves error null, so the generic
            // "no valid tool" message is filled in.
            if (!TryGetAndValidateOperationParent(workPart, operation, CAMSetup.View.MachineTool, "刀具", out liveParent, out error) || !(liveParent is Tool)) {
                if (string.IsNullOrEmpty(error)) {
                    error = "工序“" + operationName + "”没有有效刀具。";
                }
                return false;
            }
            if (!TryGetAndValidateOperationParent(workPart, operation, CAMSetup.View.MachineMethod, "加工方法", out liveParent, out error)
                || !TryGetAndValidateOperationParent(workPart, operation, CAMSetup.View.Geometry, "加工几何体", out liveParent, out error)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads one parent view of the operation and applies the standard liveness and ownership
        /// check to it. A throwing GetParent becomes an error that names the dependency.
        /// </summary>
        private bool TryGetAndValidateOperationParent(Part workPart, Operation operation, CAMSetup.View view, string dependencyName, out CAMObject parent, out string error) {
            parent = null;
            error = null;
            string operationName = SafeCamObjectName(operation);
            try {
                parent = operation.GetParent(view);
            } catch (Exception exception) {
                error = "工序“" + operationName + "”的" + dependencyName + "依赖无效：" + exception.Message + exception.StackTrace;
                return false;
            }
            return TryValidateCurrentCamObject(workPart, parent, "工序“" + operationName + "”的" + dependencyName, out error);
        }

        /// <summary>
        /// Climbs parents from group and returns true at the first tag in allowedRootTags. For
        /// example, a chain of G1, then R, then the setup root succeeds at R, the second step. The
        /// walk stops without success at the setup's own program-order root, at a null parent, or
        /// after 128 steps. A null allowedRootTags can never match, so the result is then false.
        /// </summary>
        private bool IsUnderAllowedProgramRoot(CAMSetup camSetup, NCGroup group, HashSet<Tag> allowedRootTags, out string error) {
            error = null;
            Tag setupRootTag = Tag.Null;
            try {
                // If the root cannot be read, setupRootTag stays Null and the walk runs until a
                // null parent or the depth limit.
                NCGroup setupRoot = camSetup?.GetRoot(CAMSetup.View.ProgramOrder);
                if (setupRoot != null) {
                    setupRootTag = setupRoot.Tag;
                }
            } catch (Exception) {
                // 当前根只用于提前结束向上查找，读取失败时忽略。
            }

            HashSet<Tag> visited = new HashSet<Tag>();
            NCGroup current = group;
            for (int depth = 0; depth < 128 && current != null; depth++) {
                // A tag seen twice means the parent chain loops back on itself, so this fails
                // immediately instead of waiting for the depth limit.
                if (!visited.Add(current.Tag)) {
                    error = "程序组父级结构存在循环。";
                    return false;
                }
                if (allowedRootTags != null && allowedRootTags.Contains(current.Tag)) {
                    return true;
                }
                if (setupRootTag != Tag.Null && current.Tag == setupRootTag) {
                    break;
                }
                try {
                    current = current.GetParent();
                } catch (Exception exception) {
                    error = "读取程序组父级失败：" + exception.Message + exception.StackTrace;
                    return false;
                }
            }

            // Reached when the climb ends at the setup root, at a null parent or at the 128-step
            // limit without meeting an allowed root.
            error = "没有找到有效的 R/F 根程序组。";
            return false;
        }

        /// <summary>
        /// Requires a non-null object with a non-null tag whose owning part has the same tag as the
        /// work part. Reading Tag or OwningPart on a deleted or unloaded object throws, and that is
        /// reported as deleted or unloaded instead of propagating.
        /// </summary>
        public bool TryValidateCurrentCamObject(Part workPart, CAMObject camObject, string description, out string error) {
            error = null;
            if (camObject == null) {
                error = description + "为空。";
                return false;
            }

            try {
                if (camObject.Tag == Tag.Null) {
                    error = description + "的 NX Tag 无效。";
                    return false;
                }
                if (workPart == null || camObject.OwningPart == null || camObject.OwningPart.Tag != workPart.Tag) {
                    error = description + "不属于当前工作部件。";
                    return false;
                }
                return true;
            }
            catch (Exception exception) {
                error = description + "已经被删除或卸载：" + exception.Message + exception.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// Time is read first. A positive time returns true without reading length, so
        /// toolpathLength stays 0.0 in that case. For example, time 0 and length 12.5 returns true,
        /// while both zero returns false. Exceptions from NX are not caught here.
        /// </summary>
        public static bool HasGeneratedToolpath(Operation operation, out double toolpathTime, out double toolpathLength) {
            toolpathTime = 0.0;
            toolpathLength = 0.0;
            if (operation == null) {
                return false;
            }

            toolpathTime = operation.GetToolpathTime();
            if (toolpathTime > 0.0) {
                return true;
            }

            toolpathLength = operation.GetToolpathLength();
            return toolpathLength > 0.0;
        }

        /// <summary>
        /// 先更新/解析依赖，再发起 NX 刀路生成，避免继续使用过期工序对象。
        /// </summary>
        public bool TryGenerateToolpathsSafely(CAMSetup camSetup, IEnumerable<Operation> operations, out string error) {
            // The order matters: resolve live objects after the update, check them again, run
            // batch generation, run engraving generation, then verify. Any non-engraving failure
            // aborts the run and logs it under TOOLPATH.
            CAMSetup liveCamSetup;
            List<Operation> liveOperations;
            if (!TryUpdateAndResolveToolpathOperations(camSetup, operations, out liveCamSetup, out liveOperations, out error)) {
                ElectrodeProgramLogV2.Write("TOOLPATH", "刀路生成中止 | 原因=" + error);
                return false;
            }

            Part workPart = Session.GetSession().Parts.Work;
            bool keepEngraving = ConfigData.Config.DefaultElectrodeProgramTemplate.KeepEngravingOnError;
            foreach (Operation liveOperation in liveOperations) {
                // Root ancestry is not checked again here, with a null root set and false. Only
                // liveness and the parent links of the resolved objects are checked.
                if (!TryValidateToolpathOperation(workPart, liveOperation, null, false, out error)) {
                    if (keepEngraving && EngravingTextLayoutService.IsPlanarTextOperation(liveOperation)) {
                        ElectrodeProgramLogV2.Write("ENGRAVING", "刻字工序待手动调整 | 工序=" + SafeCamObjectName(liveOperation) + " | 原因=" + error);
                        error = null;
                        continue;
                    }
                    ElectrodeProgramLogV2.Write("TOOLPATH", "刀路生成中止 | 原因=" + error);
                    return false;
                }
            }

            // With the flag off, the filter passes every operation, so planar text operations go
            // into the batch and are verified like all the others.
            CAMObject[] generationOperations = liveOperations
                .Where(operation => !keepEngraving || !EngravingTextLayoutService.IsPlanarTextOperation(operation))
                .Cast<CAMObject>()
                .ToArray();  // 平面文字工序先跳过，稍后单独生成

            try {
                // When every live operation is planar text and the flag is on, the batch is empty
                // and the call is skipped.
                if (generationOperations.Length > 0) liveCamSetup.GenerateToolPath(generationOperations);
            }
            catch (NXException exception) {
                // The NXException handler comes first only to word the message differently. Both
                // handlers abort with the same log tag.
                error = "批量刀路生成失败：" + exception.Message + exception.StackTrace;
                ElectrodeProgramLogV2.Write("TOOLPATH", "刀路生成中止 | 原因=" + error);
                return false;
            }
            catch (Exception exception) {
                error = "批量刀路生成异常：" + exception.Message + exception.StackTrace;
                ElectrodeProgramLogV2.Write("TOOLPATH", "刀路生成中止 | 原因=" + error);
                return false;
            }

            // 单独重试刻字工序，记录错误但不影响其他工序
            if (keepEngraving) {
                foreach (Operation liveOperation in liveOperations.Where(EngravingTextLayoutService.IsPlanarTextOperation)) {
                    // Each operation gets its own call and catch, so one failure does not stop the
                    // rest. The full exception is logged and error is left unchanged.
                    try { liveCamSetup.GenerateToolPath(new CAMObject[] { liveOperation }); }
                    catch (Exception ex) { ElectrodeProgramLogV2.Write("ENGRAVING", "刻字刀路待手动调整 | 工序=" + SafeCamObjectName(liveOperation) + " | 原因=" + ex); }
                }
            }

            // Confirms that each non-engraving operation actually received a toolpath, because
            // batch generation can finish without throwing yet leave an empty path.
            foreach (Operation liveOperation in liveOperations) {
                if (keepEngraving && EngravingTextLayoutService.IsPlanarTextOperation(liveOperation)) {
                    continue;  // 刻字工序允许刀路失败
                }
                string operationName = SafeCamObjectName(liveOperation);
                try {
                    double toolpathTime;
                    double toolpathLength;
                    if (!HasGeneratedToolpath(liveOperation, out toolpathTime, out toolpathLength)) {
                        error = "工序“" + operationName + "”刀路为空或刀路生成失败（时间=" + toolpathTime.ToString("F4") + " 分钟，长度=" + toolpathLength.ToString("F3") + "）。";
                        ElectrodeProgramLogV2.Write("TOOLPATH", "刀路校验失败 | 工序=" + operationName + " | 时间=" + toolpathTime.ToString("F4") + " | 长度=" + toolpathLength.ToString("F3"));
                        return false;
                    }
                    // 刻字工序额外执行刀杆碰撞检查
                    if (EngravingTextLayoutService.IsPlanarTextOperation(liveOperation) && !EngravingTextLayoutService.TryRunToolAndHolderGougeCheck(liveCamSetup, liveOperation, out error)) {
                        return false;
                    }
                } catch (Exception exception) {
                    error = "工序“" + operationName + "”刀路状态读取失败：" + exception.Message + exception.StackTrace;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// NX objects may be replaced by the update, so the name and tag of each input operation
        /// are recorded first. Afterwards each one is found again by name in the work part's
        /// current setup, and it must have the same tag. The live list keeps the input order,
        /// including any duplicates.
        /// </summary>
        public bool TryUpdateAndResolveToolpathOperations(CAMSetup camSetup, IEnumerable<Operation> operations, out CAMSetup liveCamSetup, out List<Operation> liveOperations, out string error) {
            liveCamSetup = null;
            liveOperations = new List<Operation>();
            error = null;

            Session session = Session.GetSession();
            Part workPart = session?.Parts?.Work;
            if (workPart == null || workPart.Tag == Tag.Null || !TryValidateCurrentCamObject(workPart, camSetup, "CAM 设置", out error)) {
                if (string.IsNullOrWhiteSpace(error)) {
                    error = "当前工作部件或 CAM 设置无效。";
                }
                return false;
            }

            // The sequence is enumerated once into a list, so a lazy source is not run again
            // during validation.
            List<Operation> operationList = operations == null ? new List<Operation>() : operations.ToList();
            if (operationList.Count == 0) {
                error = "没有经过验证的工序可用于刀路生成。";
                return false;
            }

            List<string> operationNames = new List<string>(operationList.Count);
            List<Tag> operationTags = new List<Tag>(operationList.Count);
            foreach (Operation operation in operationList) {
                if (operation == null) {
                    error = "待生成刀路的工序对象为空。";
                    return false;
                }
                string operationName = SafeCamObjectName(operation);
                if (!TryValidateCurrentCamObject(workPart, operation, "待更新工序“" + operationName + "”", out error)) {
                    return false;
                }
                // The name is required because the lookup after the update is by name only.
                if (string.IsNullOrWhiteSpace(operation.Name)) {
                    error = "待生成刀路的工序名称为空，无法在更新后重新获取。";
                    return false;
                }

                operationNames.Add(operation.Name);
                operationTags.Add(operation.Tag);
            }

            Session.UndoMarkId updateMark;
            try {
                // The mark scopes DoUpdate and is deleted in the finally block, whether the update
                // succeeds, reports errors or throws.
                updateMark = session.SetUndoMark(Session.MarkVisibility.Visible, "update-electrode-toolpath-dependencies");
            }
            catch (Exception exception) {
                error = "创建刀路依赖更新标记失败：" + exception.Message + exception.StackTrace;
                return false;
            }

            try {
                int updateErrorCount = session.UpdateManager.DoUpdate(updateMark);
                // Any nonzero error count from the update stops the run before any toolpath is
                // generated.
                if (updateErrorCount != 0) {
                    error = "NX 更新刀路依赖时返回 " + updateErrorCount + " 个错误，已停止刀路生成。";
                    return false;
                }
            }
            catch (Exception exception) {
                error = "NX 更新刀路依赖失败：" + exception.Message + exception.StackTrace;
                return false;
            }
            finally {
                try {
                    session.DeleteUndoMark(updateMark, null);
                }
                catch (Exception) {
                    // 标记删除失败时忽略，不影响更新结果。
                }
            }

            // The work part and setup are read again after the update, and the camSetup argument
            // is not used from here on.
            workPart = session.Parts.Work;
            if (workPart == null || workPart.Tag == Tag.Null || workPart.CAMSetup == null) {
                error = "NX 更新后当前工作部件或 CAM 设置无效。";
                return false;
            }
            liveCamSetup = workPart.CAMSetup;
            if (!TryValidateCurrentCamObject(workPart, liveCamSetup, "更新后的 CAM 设置", out error)) {
                return false;
            }

            for (int index = 0; index < operationNames.Count; index++) {
                Operation operation;
                try {
                    operation = liveCamSetup.CAMOperationCollection.FindObject(operationNames[index]);
                }
                catch (Exception exception) {
                    error = "NX 更新后重新获取工序“" + operationNames[index] + "”失败：" + exception.Message + exception.StackTrace;
                    return false;
                }
                if (!TryValidateCurrentCamObject(workPart, operation, "更新后的工序“" + operationNames[index] + "”", out error)) {
                    return false;
                }
                // A different tag means the name now resolves to another object, so generating
                // from it would act on the wrong operation.
                if (operation.Tag != operationTags[index]) {
                    error = "NX 更新后工序“" + operationNames[index] + "”指向了不同对象，已停止刀路生成。";
                    return false;
                }
                liveOperations.Add(operation);
            }

            return true;
        }

        /// <summary>
        /// Gives a display name for messages that does not throw. A null object or a blank name
        /// gives one placeholder, and a Name read that throws, such as on a deleted object, gives
        /// the other.
        /// </summary>
        private string SafeCamObjectName(CAMObject camObject) {
            try {
                return string.IsNullOrWhiteSpace(camObject?.Name) ? "<未命名>" : camObject.Name;
            }
            catch (Exception) {
                return "<已失效>";
            }
        }

        /// <summary>
        /// Looks up the name across the whole group collection, not only under parent. A match must
        /// be an NCGroup that passes the parent checks, or an InvalidOperationException is thrown.
        /// With no match, a program group is created under parent with fixed type and subtype
        /// strings and then checked in the same way.
        /// </summary>
        public NCGroup GetOrCreateNCGroup(CAMSetup camSetup, NCGroup parent, string name) {
            if (camSetup == null || camSetup.Tag == Tag.Null) {
                throw new InvalidOperationException("CAM 设置无效，无法获取程序组。");
            }
            if (parent == null || parent.Tag == Tag.Null) {
                throw new InvalidOperationException("程序组“" + name + "”的父组无效。");
            }
            if (string.IsNullOrWhiteSpace(name)) {
                throw new InvalidOperationException("程序组名称不能为空。");
            }

            TaggedObject existing = null;
            try {
                // An exception here is treated as not found, so creation follows. A genuine read
                // failure is handled the same way.
                existing = camSetup.CAMGroupCollection.FindObject(name);
            }
            catch (Exception) {
                // 新对象第一次创建时 FindObject 会找不到，继续走 CreateProgram。
            }

            if (existing != null) {
                NCGroup existingGroup = existing as NCGroup;
                if (existingGroup == null) {
                    throw new InvalidOperationException("已存在同名对象“" + name + "”，但它不是程序组。");
                }
                ValidateNCGroupForParent(camSetup, existingGroup, parent, name);
                return existingGroup;
            }

            // UseDefaultName.False requests the exact name given, and the check below confirms
            // that the created group carries it.
            NCGroup created = camSetup.CAMGroupCollection.CreateProgram(
                parent,
                "LanrelorCamV1",
                "PROGRAM",
                NCGroupCollection.UseDefaultName.False,
                name);
            ValidateNCGroupForParent(camSetup, created, parent, name);
            return created;
        }

        /// <summary>
        /// Throws on the first failed check: a valid tag, ownership by the work part, presence in
        /// the group collection by tag, a direct parent with the expected tag, and a name equal to
        /// the expected one ignoring case. For example, "r_01" matches "R_01".
        /// </summary>
        private void ValidateNCGroupForParent(CAMSetup camSetup, NCGroup group, NCGroup expectedParent, string expectedName) {
            if (group == null || group.Tag == Tag.Null) {
                throw new InvalidOperationException("程序组“" + expectedName + "”没有有效的 NX Tag。");
            }

            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null || group.OwningPart == null || group.OwningPart.Tag != workPart.Tag) {
                throw new InvalidOperationException("程序组“" + expectedName + "”不属于当前工作部件。");
            }

            Tag groupTag = group.Tag;
            // This scans the full collection each time, so its cost grows with the number of
            // objects in the setup.
            bool existsInCollection = camSetup.CAMGroupCollection.ToArray().OfType<NCGroup>().Any(candidate => candidate != null && candidate.Tag == groupTag);
            if (!existsInCollection) {
                throw new InvalidOperationException("程序组“" + expectedName + "”已经被删除或卸载。");
            }

            // The parent is read without a view argument, and only the direct parent is compared,
            // not any higher ancestor.
            NCGroup actualParent = group.GetParent();
            if (actualParent == null || actualParent.Tag != expectedParent.Tag) {
                throw new InvalidOperationException("程序组“" + expectedName + "”不在预期的父组下。");
            }
            if (!string.Equals(group.Name, expectedName, StringComparison.OrdinalIgnoreCase)) {
                throw new InvalidOperationException("程序组名称不一致，预期“" + expectedName + "”，实际“" + group.Name + "”。");
            }
        }
    }
}
