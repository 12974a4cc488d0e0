/*
 * Copies the faces picked in one CAM operation's cut area geometry onto other operations. It works
 * either directly from one source to one target, or through a copy step that stores only tags and
 * a paste step that applies them to several targets. Each path validates the work part and
 * operations, opens a builder per operation with TryCreateBuilderContext, reads faces with
 * ReadFaces, and leaves alone any target whose face set already matches. Otherwise it swaps
 * FaceDumb rules through ReplaceCutAreaFaceRules, commits, and destroys each builder. TryCopy must
 * run before Paste, because the snapshot it stores is the only state they share.
 */
using GalnoZo.CAM;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 支持“选面”模式的工序之间同步 Cut Area 的几何 Face。
    /// 源工序的面会同步到目标工序；修改时只替换目标工序几何集中的 FaceDumb 规则，
    /// 不覆盖目标工序原有的其他几何集规则。
    /// </summary>
    internal sealed class CutAreaFaceTransferServiceV2
    {
        /// <summary>
        /// Subtype values, as returned by AskTypeAndSubtype, for which TryCreateBuilderContext can
        /// open a builder; any other subtype is rejected there.
        /// </summary>
        private const int PlanarMillSubtype = 110;
        private const int SurfaceContourSubtype = 210;
        private const int CavityMillSubtype = 260;
        private const int FaceMillingSubtype = 261;
        private const int ZLevelMillSubtype = 263;

        /// <summary>
        /// Assigned only by a successful TryCopy, so a failed copy leaves the previous snapshot in
        /// place. Paste reads it without clearing it, so one copy can be pasted several times.
        /// </summary>
        private CutAreaFaceSnapshotV2 _snapshot;

        /// <summary>
        /// The snapshot constructor already drops null and repeated tags, so this counts distinct
        /// faces.
        /// </summary>
        public bool HasCopiedFaces => _snapshot != null && _snapshot.FaceTags.Count > 0;

        /// <summary>
        /// All three conditions must hold: SetArea.IsSupportedOperation accepts the operation, the
        /// scheme row uses one of the strategies listed below, and the normalized operation name is
        /// not PLANAR_BASE3D, compared ignoring case. A null item or operation gives false.
        /// </summary>
        public static bool IsSupported(OperationItemData item, Operation operation)
        {
            if (item == null || operation == null || !SetArea.IsSupportedOperation(operation)) return false;
            switch (item.SelectionStrategy)
            {
                case ManufacturingSchemeItem.SelectionStrategyEnum.SELECT_FACES_CAVITY_MILL:
                case ManufacturingSchemeItem.SelectionStrategyEnum.SELECT_FACES_FACE_MILLING:
                case ManufacturingSchemeItem.SelectionStrategyEnum.SELECT_FACES_PLANAR_MILLING:
                case ManufacturingSchemeItem.SelectionStrategyEnum.SELECT_FACES_REST_MILLING:
                case ManufacturingSchemeItem.SelectionStrategyEnum.SELECT_FACES_RST_MILL_FLOOR:
                case ManufacturingSchemeItem.SelectionStrategyEnum.SELECT_SURFACE:
                case ManufacturingSchemeItem.SelectionStrategyEnum.CUSTOM_SURFACE_ALONG_CURVE:
                case ManufacturingSchemeItem.SelectionStrategyEnum.AUTOMATIC_FACE_DETECTION:
                case ManufacturingSchemeItem.SelectionStrategyEnum.SELECT_SURFACE_OPTIONS_WITH_SOLID_INPUT:
                case ManufacturingSchemeItem.SelectionStrategyEnum.SELECT_SURFACE_OPTIONS_WITH_CURVE_INPUT:
                case ManufacturingSchemeItem.SelectionStrategyEnum.UF_SCENAR_SEL_CUSTOM_SURF_INDEP_PLANAR:
                    break;
                default:
                    return false;
            }
            return !string.Equals(CamOperationCreateGuardV2.NormalizeGeneratedOperationName(item.OperationName),
                "PLANAR_BASE3D", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 把源工序的区域面同步到目标工序。
        /// 源工序没有区域面或两侧面集合相同时不做修改。
        /// </summary>
        public static bool TrySyncCutAreaFaces(OperationItemData sourceItem, Operation sourceOperation,
            Operation targetOperation, out int syncedFaceCount, out string error)
        {
            syncedFaceCount = 0;
            error = null;
            if (sourceItem == null || sourceOperation == null || targetOperation == null)
            {
                error = "同步区域面的方案行、源工序或目标工序为空。";
                return false;
            }
            // The same scheme row is checked against both operations. An unsupported case is
            // logged and returns true with zero faces, so callers see a skip rather than an error.
            if (!IsSupported(sourceItem, sourceOperation) || !IsSupported(sourceItem, targetOperation))
            {
                ElectrodeProgramLogV2.Write("AREA",
                    "跳过 R/F 区域面同步（非按面策略） | 工序=" + sourceOperation.Name
                    + " | 策略=" + sourceItem.SelectionStrategy);
                return true;
            }
            Part workPart;
            CAMSetup camSetup;
            // The work part, CAM setup and both operations are checked before any builder is
            // opened; the first failing check supplies the error text.
            if (!TryGetCurrentPart(out workPart, out camSetup, out error) ||
                !TryValidateOperation(workPart, camSetup, sourceOperation, "源工序", out error) ||
                !TryValidateOperation(workPart, camSetup, targetOperation, "目标工序", out error))
            {
                return false;
            }

            CutAreaBuilderContextV2 sourceContext = null;
            CutAreaBuilderContextV2 targetContext = null;
            try
            {
                if (!TryCreateBuilderContext(workPart, sourceOperation, out sourceContext, out error))
                {
                    return false;
                }
                // A source with no cut area faces is a no-op that still returns true, and the
                // target builder is never opened.
                var sourceFaces = ReadFaces(sourceContext.CutAreaGeometry);
                if (sourceFaces.Count == 0)
                {
                    return true;
                }

                if (!TryCreateBuilderContext(workPart, targetOperation, out targetContext, out error))
                {
                    return false;
                }
                targetContext.CutAreaGeometry.InitializeData(false);
                var targetFaces = ReadFaces(targetContext.CutAreaGeometry);
                // The tag-set comparison ignores order and repeats, so an identical selection
                // avoids a commit and syncedFaceCount stays 0.
                if (IsSameFaceSet(targetFaces, sourceFaces))
                {
                    return true;
                }
                // One FaceDumb rule holding every source face replaces all FaceDumb rules in the
                // target, while rules of other types stay.
                var faceRule = workPart.ScRuleFactory.CreateRuleFaceDumb(sourceFaces.ToArray());
                ReplaceCutAreaFaceRules(targetContext.CutAreaGeometry, faceRule);
                targetContext.Builder.Commit();
                syncedFaceCount = sourceFaces.Count;
                return true;
            }
            catch (Exception ex)
            {
                // Any NX exception becomes false with message and stack trace, and the finally
                // block still destroys whichever builders were opened.
                error = $"同步工序“{targetOperation.Name}”的区域面失败：{ex.Message}{ex.StackTrace}";
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns; a null context was never
                // created.
                sourceContext?.Destroy();
                targetContext?.Destroy();
            }
        }

        /// <summary>
        /// 只保存区域面的 Tag、源工序的 Tag 和名称、几何父组 Tag 以及工作部件 Tag，
        /// 不保存工序对象本身。
        /// </summary>
        public bool TryCopy(Operation sourceOperation, out int copiedFaceCount, out string error)
        {
            copiedFaceCount = 0;
            error = null;
            Part workPart;
            if (!TryGetCurrentPart(out workPart, out CAMSetup camSetup, out error) ||
                !TryValidateOperation(workPart, camSetup, sourceOperation, "源工序", out error))
            {
                return false;
            }

            CutAreaBuilderContextV2 context = null;
            try
            {
                // The source builder is only read and then destroyed without Commit, so the source
                // operation is not modified.
                if (!TryCreateBuilderContext(workPart, sourceOperation, out context, out error))
                {
                    return false;
                }
                var faces = ReadFaces(context.CutAreaGeometry);
                if (faces.Count == 0)
                {
                    // Fails before _snapshot is assigned, so an earlier snapshot survives a copy
                    // from an empty source.
                    error = $"源工序“{sourceOperation.Name}”没有可复制的区域面。";
                    return false;
                }
                // Tag.Null is stored when the geometry parent cannot be read, and
                // HasSameGeometryParent then accepts any target.
                CAMObject parent = null;
                try { parent = sourceOperation.GetParent(CAMSetup.View.Geometry); }
                catch (Exception) { /* 读取失败时粘贴不限制目标工序的几何组 */ }
                // Faces are kept only as tags and turned back into objects at paste time by
                // ResolveCopiedFaces.
                _snapshot = new CutAreaFaceSnapshotV2(
                    workPart.Tag,
                    sourceOperation.Tag,
                    sourceOperation.Name,
                    parent?.Tag ?? Tag.Null,
                    faces.Select(face => face.Tag));
                copiedFaceCount = _snapshot.FaceTags.Count;
                return true;
            }
            catch (Exception ex)
            {
                error = $"复制区域面失败：{ex.Message}{ex.StackTrace}";
                return false;
            }
            finally
            {
                context?.Destroy();
            }
        }

        /// <summary>
        /// Works in two passes. The first pass validates every target, checks its geometry parent
        /// and opens then destroys a probe builder, returning on the first failure before anything
        /// is changed. The second pass runs under one invisible undo mark. An exception from any
        /// target ends the loop, and UndoToMark reverts the targets already committed, so either
        /// every changed target keeps its new faces or none does.
        /// </summary>
        public CutAreaFacePasteResultV2 Paste(IEnumerable<Operation> targetOperations)
        {
            if (!HasCopiedFaces)
            {
                return CutAreaFacePasteResultV2.Failure("没有已复制的区域面，请先选择源工序并执行“复制区域面”。");
            }

            Part workPart;
            CAMSetup camSetup;
            if (!TryGetCurrentPart(out workPart, out camSetup, out string error))
            {
                return CutAreaFacePasteResultV2.Failure(error);
            }
            // Stored tags belong to the part they were copied from, so a paste into a different
            // work part is refused.
            if (_snapshot.WorkPartTag != workPart.Tag)
            {
                return CutAreaFacePasteResultV2.Failure("复制区域面后工作部件已经改变，请重新复制区域面。");
            }

            // Nulls are removed, repeated operations collapse to their first occurrence by Tag,
            // and the source is dropped. Example: [A, null, A, S, B] with S as source gives [A,
            // B]; [S] alone gives an empty list and the failure below.
            var targets = (targetOperations ?? Enumerable.Empty<Operation>())
                .Where(operation => operation != null)
                .GroupBy(operation => operation.Tag)
                .Select(group => group.First())
                .Where(operation => operation.Tag != _snapshot.SourceOperationTag)
                .ToList();
            if (targets.Count == 0)
            {
                return CutAreaFacePasteResultV2.Failure("请选择至少一个不同于源工序的目标工序。");
            }

            // Resolved once for all targets; a single stale tag fails the whole paste before any
            // change.
            var copiedFaces = ResolveCopiedFaces(workPart, out error);
            if (copiedFaces == null)
            {
                return CutAreaFacePasteResultV2.Failure(error);
            }

            foreach (var target in targets)
            {
                if (!TryValidateOperation(workPart, camSetup, target, "目标工序", out error))
                {
                    return CutAreaFacePasteResultV2.Failure(error);
                }
                if (!HasSameGeometryParent(target, _snapshot.GeometryParentTag))
                {
                    return CutAreaFacePasteResultV2.Failure("目标工序“" + target.Name + "”与源工序不属于同一个加工几何组，已停止粘贴。");
                }
                CutAreaBuilderContextV2 probeContext = null;
                try
                {
                    if (!TryCreateBuilderContext(workPart, target, out probeContext, out error))
                    {
                        return CutAreaFacePasteResultV2.Failure(error);
                    }
                }
                finally
                {
                    probeContext?.Destroy();
                }
            }

            var session = Session.GetSession();
            Session.UndoMarkId markId;
            try
            {
                // Created only after validation, so if it cannot be created nothing has been
                // modified yet.
                markId = session.SetUndoMark(Session.MarkVisibility.Invisible, "粘贴区域面");
            }
            catch (Exception ex)
            {
                return CutAreaFacePasteResultV2.Failure($"创建粘贴区域面的撤销标记失败：{ex.Message}{ex.StackTrace}");
            }

            // applied and unchanged count operations, while totalApplied and totalReplaced count
            // faces. Example: 3 copied faces over two targets, one already holding exactly those
            // faces and one holding 5 others, gives applied 1, unchanged 1, totalApplied 3,
            // totalReplaced 5.
            int applied = 0;
            int unchanged = 0;
            int totalApplied = 0;
            int totalReplaced = 0;
            bool committed = false;
            string boundaryError = null;
            CutAreaFacePasteResultV2 result = null;
            try
            {
                foreach (var target in targets)
                {
                    CutAreaBuilderContextV2 context = null;
                    try
                    {
                        if (!TryCreateBuilderContext(workPart, target, out context, out error))
                        {
                            // Thrown instead of returned so the outer catch rolls back targets
                            // already committed in this loop.
                            throw new InvalidOperationException(error);
                        }
                        context.CutAreaGeometry.InitializeData(false);
                        var currentFaces = ReadFaces(context.CutAreaGeometry);
                        // A target already holding the same tag set is counted as unchanged and
                        // not committed.
                        if (IsSameFaceSet(currentFaces, copiedFaces))
                        {
                            unchanged++;
                            continue;
                        }

                        // 每个目标工序单独创建一份 FaceDumb 规则，
                        // 不跨工序复用同一个规则对象。
                        var faceRule = workPart.ScRuleFactory.CreateRuleFaceDumb(copiedFaces.ToArray());
                        ReplaceCutAreaFaceRules(context.CutAreaGeometry, faceRule);
                        context.Builder.Commit();
                        applied++;
                        totalApplied += copiedFaces.Count;
                        // currentFaces was read before the replacement, so this adds how many
                        // faces the target held beforehand.
                        totalReplaced += currentFaces.Count;
                    }
                    catch (Exception ex)
                    {
                        // Adds the target's name; the original exception is kept as
                        // InnerException.
                        throw new InvalidOperationException("向目标工序“" + target.Name
                            + "”粘贴区域面失败：" + ex.Message + ex.StackTrace, ex);
                    }
                    finally
                    {
                        context?.Destroy();
                    }
                }
                // Reached only after every target has finished; if anything earlier throws,
                // committed stays false and the finally block rolls back.
                committed = true;
                ElectrodeProgramCamNavigatorV2.RequestRefresh();
                result = CutAreaFacePasteResultV2.Success(targets.Count, applied,
                    totalApplied, totalReplaced, unchanged);
            }
            catch (Exception ex)
            {
                // The failure message already names the target, so it becomes the result's error
                // as is.
                boundaryError = $"{ex.Message}{ex.StackTrace}";
            }
            finally
            {
                if (!committed)
                {
                    // Reverts to the mark, undoing commits made for earlier targets. A rollback
                    // failure is appended to the error text instead of thrown.
                    try { session.UndoToMark(markId, "回滚粘贴区域面"); }
                    catch (Exception rollEx) { boundaryError = (boundaryError ?? "粘贴区域面失败。") + "；回滚粘贴区域面失败：" + rollEx.Message + rollEx.StackTrace; }
                    ElectrodeProgramCamNavigatorV2.RequestRefresh();
                }
                // The mark is deleted on both outcomes: on success the commits remain, and on
                // failure they have already been undone.
                try { session.DeleteUndoMark(markId, null); } catch (Exception) { /* 清理标记失败不影响已提交/已回滚结果 */ }
            }
            return committed ? result : CutAreaFacePasteResultV2.Failure(boundaryError);
        }

        /// <summary>
        /// Turns snapshot tags back into Face objects in snapshot order. A tag that no longer
        /// resolves, resolves to something other than a face, or belongs to another part makes the
        /// method return null with an error, which Paste reports as a failure.
        /// </summary>
        private List<Face> ResolveCopiedFaces(Part workPart, out string error)
        {
            error = null;
            var faces = new List<Face>();
            foreach (var tag in _snapshot.FaceTags)
            {
                Face face = null;
                try { face = NXObjectManager.Get(tag) as Face; }
                catch (Exception) { /* 后面统一判断无效 */ }
                if (face == null || face.Tag == Tag.Null || face.OwningPart == null
                    || face.OwningPart.Tag != workPart.Tag)
                {
                    error = "复制的区域面已经失效或模型拓扑发生变化，请重新复制区域面。";
                    return null;
                }
                faces.Add(face);
            }
            return faces;
        }

        /// <summary>
        /// Null-conditional access through the session, part list and setup turns a missing session
        /// or work part into false with an error instead of an exception.
        /// </summary>
        private static bool TryGetCurrentPart(out Part workPart, out CAMSetup camSetup, out string error)
        {
            workPart = Session.GetSession()?.Parts?.Work;
            camSetup = workPart?.CAMSetup;
            if (workPart == null || workPart.Tag == Tag.Null)
            {
                error = "当前工作部件无效。";
                return false;
            }
            if (camSetup == null || camSetup.Tag == Tag.Null)
            {
                error = "当前工作部件没有有效的 CAM Setup。";
                return false;
            }
            error = null;
            return true;
        }

        /// <summary>
        /// role serves only as the prefix of the error text. An operation passes when it is owned
        /// by the current work part, a CAM setup exists, and SetArea.IsSupportedOperation accepts
        /// it.
        /// </summary>
        private static bool TryValidateOperation(Part workPart, CAMSetup camSetup,
            Operation operation, string role, out string error)
        {
            if (operation == null || operation.Tag == Tag.Null ||
                operation.OwningPart == null || operation.OwningPart.Tag != workPart.Tag)
            {
                error = role + "无效或不属于当前工作部件。";
                return false;
            }
            if (camSetup == null || !SetArea.IsSupportedOperation(operation))
            {
                error = $"{role}“{operation.Name}”不支持区域面复制。";
                return false;
            }
            error = null;
            return true;
        }

        /// <summary>
        /// A source parent of Tag.Null means none was recorded, so any target passes. Otherwise the
        /// target's geometry-view parent must have the same Tag, and a read failure counts as a
        /// mismatch.
        /// </summary>
        private static bool HasSameGeometryParent(Operation target, Tag sourceGeometryParentTag)
        {
            if (sourceGeometryParentTag == Tag.Null) return true;
            try
            {
                var current = target.GetParent(CAMSetup.View.Geometry);
                return current != null && current.Tag == sourceGeometryParentTag;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Collects faces from every geometry set of the cut area, skipping null sets and items
        /// that are not faces, and keeps first-seen order with repeated tags removed. Null geometry
        /// yields an empty list. Example: sets {F1, F2} and {F2, a non-face object, F3} give [F1,
        /// F2, F3].
        /// </summary>
        private static List<Face> ReadFaces(Geometry cutAreaGeometry)
        {
            var faces = new List<Face>();
            var seen = new HashSet<Tag>();
            if (cutAreaGeometry == null) return faces;
            cutAreaGeometry.InitializeData(false);
            var geometrySets = cutAreaGeometry.GeometryList;
            for (int i = 0; i < geometrySets.Length; i++)
            {
                var geometrySet = geometrySets.FindItem(i);
                if (geometrySet == null) continue;
                foreach (var face in (geometrySet.GetItems() ?? new TaggedObject[0]).OfType<Face>())
                {
                    if (face.Tag != Tag.Null && seen.Add(face.Tag)) faces.Add(face);
                }
            }
            return faces;
        }

        /// <summary>
        /// Returns item 0, creating and appending a set when the list is empty or item 0 is null.
        /// </summary>
        private static GeometrySet GetOrCreateFirstGeometrySet(Geometry cutAreaGeometry)
        {
            var sets = cutAreaGeometry.GeometryList;
            var set = sets.Length > 0 ? sets.FindItem(0) : null;
            if (set == null)
            {
                set = cutAreaGeometry.CreateGeometrySet();
                sets.Append(set);
            }
            return set;
        }

        /// <summary>
        /// Every set loses its FaceDumb rules and null entries, while other rules keep their order;
        /// the new rule is appended only to set 0. Example: set 0 with [FaceDumb X, R] becomes [R,
        /// new rule], and set 1 with [FaceDumb Y] becomes empty. Null geometry or a null set list
        /// throws.
        /// </summary>
        private static void ReplaceCutAreaFaceRules(Geometry cutAreaGeometry, FaceDumbRule newFaceRule)
        {
            if (cutAreaGeometry == null)
            {
                throw new InvalidOperationException("切削区域对象为空，无法替换区域面。");
            }
            var geometrySets = cutAreaGeometry.GeometryList;
            if (geometrySets == null)
            {
                throw new InvalidOperationException("切削区域的几何集列表为空，无法替换区域面。");
            }
            // Makes sure item 0 exists, since only that set receives the new rule.
            GetOrCreateFirstGeometrySet(cutAreaGeometry);
            for (int i = 0; i < geometrySets.Length; i++)
            {
                GeometrySet geometrySet = geometrySets.FindItem(i);
                if (geometrySet == null) continue;
                geometrySet.ScCollector.GetRules(out SelectionIntentRule[] rules);
                var preservedRules = new List<SelectionIntentRule>();
                foreach (var rule in rules ?? new SelectionIntentRule[0])
                {
                    if (rule == null || rule is FaceDumbRule) continue;
                    preservedRules.Add(rule);
                }
                if (i == 0)
                {
                    preservedRules.Add(newFaceRule);
                }
                geometrySet.ScCollector.ReplaceRules(preservedRules.ToArray(), false);
            }
        }

        /// <summary>
        /// Compares by Tag only, ignoring null faces, null tags, order and repeats; null inputs
        /// count as empty, so two empty inputs match. Example: [A, B] and [B, A, A] are equal.
        /// </summary>
        private static bool IsSameFaceSet(IEnumerable<Face> currentFaces, IEnumerable<Face> copiedFaces)
        {
            var current = new HashSet<Tag>((currentFaces ?? Enumerable.Empty<Face>()).Where(face => face != null && face.Tag != Tag.Null).Select(face => face.Tag));
            var copied = new HashSet<Tag>((copiedFaces ?? Enumerable.Empty<Face>()).Where(face => face != null && face.Tag != Tag.Null).Select(face => face.Tag));
            return current.Count == copied.Count && current.SetEquals(copied);
        }

        /// <summary>
        /// Maps the operation's subtype to the matching builder and pairs that builder with its cut
        /// area geometry. On success the caller owns the context and must call Destroy. On any
        /// failure the builder is destroyed here and context is null.
        /// </summary>
        private static bool TryCreateBuilderContext(Part workPart, Operation operation,
            out CutAreaBuilderContextV2 context, out string error)
        {
            context = null;
            error = null;
            try
            {
                // type is not used; only subtype picks the builder.
                UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out int type, out int subtype);
                var builderCollection = workPart.CAMSetup.CAMOperationCollection;
                switch (subtype)
                {
                    case SurfaceContourSubtype:
                        var surfaceBuilder = builderCollection.CreateSurfaceContourBuilder(operation);
                        context = new CutAreaBuilderContextV2(surfaceBuilder, surfaceBuilder.CutAreaGeometry);
                        break;
                    case FaceMillingSubtype:
                        var faceBuilder = builderCollection.CreateFaceMillingBuilder(operation);
                        context = new CutAreaBuilderContextV2(faceBuilder, faceBuilder.CutAreaGeometry);
                        break;
                    case PlanarMillSubtype:
                        var planarBuilder = builderCollection.CreatePlanarMillingBuilder(operation);
                        context = new CutAreaBuilderContextV2(planarBuilder, planarBuilder.CutAreaGeometry);
                        break;
                    case CavityMillSubtype:
                        var cavityBuilder = builderCollection.CreateCavityMillingBuilder(operation);
                        context = new CutAreaBuilderContextV2(cavityBuilder, cavityBuilder.CutAreaGeometry);
                        break;
                    case ZLevelMillSubtype:
                        var zLevelBuilder = builderCollection.CreateZlevelMillingBuilder(operation);
                        context = new CutAreaBuilderContextV2(zLevelBuilder, zLevelBuilder.CutAreaGeometry);
                        break;
                    default:
                        error = "工序“" + operation.Name + "”不支持区域面复制。";
                        return false;
                }
                // A builder without cut area geometry is destroyed at once, so the caller receives
                // nothing to clean up.
                if (context.CutAreaGeometry == null)
                {
                    context.Destroy();
                    context = null;
                    error = "工序“" + operation.Name + "”没有有效的切削区域几何。";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                context?.Destroy();
                context = null;
                error = $"无法读取工序“{operation?.Name}”的切削区域：{ex.Message}{ex.StackTrace}";
                return false;
            }
        }
    }

    /// <summary>
    /// Holds only tags and the source name, no NX objects. FaceTags keeps first-seen order with
    /// null tags and repeats removed, and a null name becomes empty.
    /// </summary>
    internal sealed class CutAreaFaceSnapshotV2
    {
        public Tag WorkPartTag { get; }
        public Tag SourceOperationTag { get; }
        public string SourceOperationName { get; }
        public Tag GeometryParentTag { get; }
        public List<Tag> FaceTags { get; }

        public CutAreaFaceSnapshotV2(Tag workPartTag, Tag sourceOperationTag,
            string sourceOperationName, Tag geometryParentTag, IEnumerable<Tag> faceTags)
        {
            WorkPartTag = workPartTag;
            SourceOperationTag = sourceOperationTag;
            SourceOperationName = sourceOperationName ?? string.Empty;
            GeometryParentTag = geometryParentTag;
            FaceTags = (faceTags ?? Enumerable.Empty<Tag>()).Where(tag => tag != Tag.Null).Distinct().ToList();
        }
    }

    /// <summary>
    /// Pairs a builder with the cut area geometry it exposes, so callers read faces, commit and
    /// destroy through one object.
    /// </summary>
    internal sealed class CutAreaBuilderContextV2
    {
        public Builder Builder { get; }
        public Geometry CutAreaGeometry { get; }

        public CutAreaBuilderContextV2(Builder builder, Geometry cutAreaGeometry)
        {
            Builder = builder;
            CutAreaGeometry = cutAreaGeometry;
        }

        /// <summary>
        /// Exceptions from Builder.Destroy are swallowed, so calling this from finally blocks never
        /// replaces a result or exception already in progress.
        /// </summary>
        public void Destroy()
        {
            try { Builder?.Destroy(); } catch (Exception) { /* Builder 已经销毁或不可用时忽略 */ }
        }
    }

    /// <summary>
    /// Success fills only the counts and Failure only the error; a null or whitespace error is
    /// replaced by a generic message.
    /// </summary>
    internal sealed class CutAreaFacePasteResultV2
    {
        public bool IsSuccess { get; private set; }
        public int TargetOperationCount { get; private set; }
        public int ChangedOperationCount { get; private set; }
        public int AppliedFaceCount { get; private set; }
        public int ReplacedFaceCount { get; private set; }
        public int UnchangedOperationCount { get; private set; }
        public string Error { get; private set; }

        public static CutAreaFacePasteResultV2 Success(int targetOperationCount,
            int changedOperationCount, int appliedFaceCount, int replacedFaceCount,
            int unchangedOperationCount)
        {
            return new CutAreaFacePasteResultV2
            {
                IsSuccess = true,
                TargetOperationCount = targetOperationCount,
                ChangedOperationCount = changedOperationCount,
                AppliedFaceCount = appliedFaceCount,
                ReplacedFaceCount = replacedFaceCount,
                UnchangedOperationCount = unchangedOperationCount
            };
        }

        public static CutAreaFacePasteResultV2 Failure(string error)
        {
            return new CutAreaFacePasteResultV2
            {
                IsSuccess = false,
                Error = string.IsNullOrWhiteSpace(error) ? "粘贴区域面失败。" : error
            };
        }
    }

    /// <summary>
    /// Both helpers work only on the faces or geometry passed in and hold no state.
    /// </summary>
    internal static class CutAreaGeometryHelperV2
    {
        /// <summary>
        /// Drops null faces, faces whose Tag cannot be read, null tags and repeats, keeping the
        /// first occurrence of each tag in input order. Null input gives an empty list.
        /// </summary>
        internal static List<Face> NormalizeFaces(IEnumerable<Face> faces)
        {
            var result = new List<Face>();
            if (faces == null) return result;
            var seen = new HashSet<Tag>();
            foreach (var face in faces)
            {
                if (face == null) continue;
                Tag tag;
                try { tag = face.Tag; }
                catch (Exception) { continue; }
                if (tag == Tag.Null || !seen.Add(tag)) continue;
                result.Add(face);
            }
            return result;
        }

        /// <summary>
        /// Unlike the service's private version, this throws on null geometry, a null set list, or
        /// when NX returns no set after creation.
        /// </summary>
        internal static GeometrySet GetOrCreateFirstGeometrySet(Geometry cutAreaGeometry)
        {
            if (cutAreaGeometry == null)
            {
                throw new InvalidOperationException("切削区域对象为空，无法写入选面结果。");
            }
            var sets = cutAreaGeometry.GeometryList;
            if (sets == null)
            {
                throw new InvalidOperationException("切削区域的几何集列表为空，无法写入选面结果。");
            }
            GeometrySet set = sets.Length > 0 ? sets.FindItem(0) : null;
            if (set == null)
            {
                set = cutAreaGeometry.CreateGeometrySet();
                sets.Append(set);
            }
            if (set == null)
            {
                throw new InvalidOperationException("NX 未返回可用的切削区域几何集。");
            }
            return set;
        }
    }
}
