/*
 * Copies one CAM operation into or beside a target object in the program-order view, checking that
 * every input and the result belong to the current work part. Each attempt runs between an undo
 * mark and a rollback, so a failed attempt leaves no partial copy behind. When NX fails with a
 * dependency-style error and the rollback worked, the source and target are found again from their
 * saved Tags (the source can fall back to its name). The toolpath is then updated through the
 * program service and the copy is tried exactly once more. Failures are reported as text through
 * the error out parameter.
 */
using System;
using NXOpen;
using NXOpen.CAM;
using NXOpen.Utilities;

namespace ValvaNia.CAM
{
    internal static class CamOperationCopyGuardV2
    {
        /// <summary>
        /// Returns true with copiedOperation set only when one of at most two attempts yields
        /// exactly one new operation; Inside paste requires the target to be an NCGroup, while
        /// other paste modes accept any CAM object.
        /// </summary>
        internal static bool TryCopySingleOperation(
            Part workPart,
            CAMSetup camSetup,
            Operation sourceOperation,
            CAMObject targetObject,
            CAMSetup.Paste pasteMode,
            out Operation copiedOperation,
            out string error)
        {
            copiedOperation = null;
            error = null;
            if (workPart == null || workPart.Tag == Tag.Null)
            {
                error = "当前工作部件无效。";
                return false;
            }
            // The checks stop at the first failure, so error describes only the first invalid
            // input.
            if (!TryValidateObject(workPart, camSetup, "CAM Setup", out error)
                || !TryValidateObject(workPart, sourceOperation, "源工序", out error)
                || !TryValidateObject(workPart, targetObject, "复制目标", out error))
                return false;
            if (pasteMode == CAMSetup.Paste.Inside && !(targetObject is NCGroup))
            {
                error = "Inside 复制的目标必须是有效的程序组。";
                return false;
            }

            // Names and Tags are captured before the first attempt because the retry re-resolves
            // the objects from these values instead of reusing the references passed in.
            var sourceName = sourceOperation.Name;
            var sourceTag = sourceOperation.Tag;
            var targetName = targetObject.Name;
            var targetTag = targetObject.Tag;

            if (TryCopyOnce(workPart, camSetup, sourceOperation, targetObject, pasteMode,
                    out copiedOperation, out error, out var nxException, out var rollbackSucceeded))
                return true;
            // There is no retry for non-NX exceptions, for NX messages that are not dependency
            // errors, or when undo could not restore the state from before the first attempt.
            if (nxException == null || !IsRetryableDependencyError(nxException) || !rollbackSucceeded)
                return false;

            var firstError = error;
            if (!TryRefreshCopyInputs(workPart, sourceName, sourceTag, targetName, targetTag,
                    pasteMode, out var liveCamSetup, out var liveSourceOperation, out var liveTargetObject,
                    out var refreshError))
            {
                error = firstError + "；依赖更新和对象重新获取失败：" + refreshError;
                return false;
            }
            // The exception and rollback results of the second attempt are discarded; there is no
            // third attempt, and its error is combined with the first one.
            if (TryCopyOnce(workPart, liveCamSetup, liveSourceOperation, liveTargetObject, pasteMode,
                    out copiedOperation, out error, out _, out _))
                return true;
            error = error + "（依赖更新并重新获取对象后重试仍失败；首次错误：" + firstError + "）";
            return false;
        }

        /// <summary>
        /// Performs one buffer-and-copy inside its own undo mark; nxException is set only for an
        /// NXException, and rollbackSucceeded turns false if the mark cannot be created or the undo
        /// fails, which the caller uses to decide on a retry.
        /// </summary>
        private static bool TryCopyOnce(
            Part workPart,
            CAMSetup camSetup,
            Operation sourceOperation,
            CAMObject targetObject,
            CAMSetup.Paste pasteMode,
            out Operation copiedOperation,
            out string error,
            out NXException nxException,
            out bool rollbackSucceeded)
        {
            copiedOperation = null;
            error = null;
            nxException = null;
            rollbackSucceeded = true;
            var session = Session.GetSession();
            Session.UndoMarkId rollbackMark;
            try
            {
                // Without a mark nothing could be rolled back, so the attempt is abandoned before
                // touching the CAM setup and reported as a failed rollback.
                rollbackMark = session.SetUndoMark(
                    Session.MarkVisibility.Visible, "copy-cam-operation-attempt-v2");
            }
            catch (Exception ex)
            {
                rollbackSucceeded = false;
                error = "创建复制工序撤销标记失败：" + ex.Message + ex.StackTrace;
                return false;
            }

            var copyFinished = false;
            try
            {
                // The source is buffered in the same program-order view before CopyObjects is
                // called.
                camSetup.BufferObjects(CAMSetup.View.ProgramOrder,
                    new CAMObject[] { sourceOperation });
                var results = camSetup.CopyObjects(CAMSetup.View.ProgramOrder,
                    new CAMObject[] { sourceOperation }, targetObject, pasteMode);
                if (results == null || results.Length == 0)
                {
                    error = "NX CopyObjects 没有返回任何复制对象。";
                    return false;
                }
                Operation actualResult = null;
                var operationCount = 0;
                // Non-operation results are skipped, so [group, operation] counts as 1 and passes,
                // while [operation, operation] counts as 2 and fails.
                foreach (var result in results)
                {
                    if (!(result is Operation operation)) continue;
                    actualResult = operation;
                    operationCount++;
                }
                if (operationCount != 1)
                {
                    error = $"NX CopyObjects 返回了 {operationCount} 个工序对象，预期为 1 个。";
                    return false;
                }
                if (!TryValidateObject(workPart, actualResult, "复制后的工序", out error))
                {
                    return false;
                }
                // A result sharing the source Tag would be the source itself, not a copy.
                if (actualResult.Tag == sourceOperation.Tag)
                {
                    error = "NX 返回的复制工序与源工序使用相同 Tag。";
                    return false;
                }
                copiedOperation = actualResult;
                copyFinished = true;
                return true;
            }
            catch (NXException ex)
            {
                nxException = ex;
                error = "NX 复制工序失败：" + ex.Message + ex.StackTrace;
                return false;
            }
            catch (Exception ex)
            {
                error = "复制工序失败：" + ex.Message + ex.StackTrace;
                return false;
            }
            finally
            {
                // Runs on every return path except the final success, including validation
                // failures after CopyObjects returned, so any objects NX created are undone;
                // writes to the out parameters here still reach the caller.
                if (!copyFinished)
                {
                    copiedOperation = null;
                    try { session.UndoToMark(rollbackMark, "rollback-copy-cam-operation-attempt-v2"); }
                    catch (Exception ex)
                    {
                        rollbackSucceeded = false;
                        error = (error ?? "复制工序失败。") + "；回滚复制尝试失败：" + ex.Message
                                + ex.StackTrace;
                    }
                }
                // The mark is deleted whether or not the copy succeeded, and failures to delete it
                // are ignored.
                try { session.DeleteUndoMark(rollbackMark, null); }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Re-obtains live inputs for the retry: the work part must be unchanged, the source must
        /// resolve to the same Tag and pass the program service's toolpath update and validation,
        /// and the target must resolve by Tag after a navigator refresh.
        /// </summary>
        private static bool TryRefreshCopyInputs(
            Part originalWorkPart,
            string sourceName,
            Tag sourceTag,
            string targetName,
            Tag targetTag,
            CAMSetup.Paste pasteMode,
            out CAMSetup liveCamSetup,
            out Operation liveSourceOperation,
            out CAMObject liveTargetObject,
            out string error)
        {
            liveCamSetup = null;
            liveSourceOperation = null;
            liveTargetObject = null;
            error = null;
            var workPart = Session.GetSession().Parts.Work;
            if (workPart == null || originalWorkPart == null
                || workPart.Tag == Tag.Null || workPart.Tag != originalWorkPart.Tag
                || workPart.CAMSetup == null)
            {
                error = "当前工作部件或 CAM 设置在复制恢复期间发生变化。";
                return false;
            }

            Operation operation = null;
            // A Tag lookup that throws is treated like a miss and falls back to a search by name.
            try { operation = NXObjectManager.Get(sourceTag) as Operation; }
            catch (Exception) { /* Tag驻留对象可能已被NX释放；继续用名称重新查找。 */ }
            if (operation == null)
            {
                try { operation = workPart.CAMSetup.CAMOperationCollection.FindObject(sourceName); }
                catch (Exception ex)
                {
                    error = "重新获取源工序“" + sourceName + "”失败：" + ex.Message + ex.StackTrace;
                    return false;
                }
            }
            // A name match with a different Tag is rejected, so the retry never copies a
            // look-alike operation.
            if (!TryValidateObject(workPart, operation, "重新获取的源工序“" + sourceName + "”", out error)
                || operation.Tag != sourceTag)
            {
                if (string.IsNullOrWhiteSpace(error))
                    error = "重新获取的源工序“" + sourceName + "”不是原始对象。";
                return false;
            }

            var service = new ElectrodeProgramCamProgramServiceV2();
            if (!service.TryUpdateAndResolveToolpathOperations(workPart.CAMSetup, new[] { operation },
                    out liveCamSetup, out var resolved, out error))
                return false;
            // The single operation passed to the service is read back as the first resolved entry
            // and becomes the source for the second attempt.
            liveSourceOperation = resolved[0];
            if (!service.TryValidateToolpathOperation(workPart, liveSourceOperation,
                    null, false, out error))
                return false;

            try
            {
                // The navigator refresh is requested before the target is looked up, and the
                // target has no name fallback, only its Tag.
                ElectrodeProgramCamNavigatorV2.RequestRefresh();
                liveTargetObject = NXObjectManager.Get(targetTag) as CAMObject;
            }
            catch (Exception ex)
            {
                error = "刷新并重新获取复制目标“" + targetName + "”失败："
                        + ex.Message + ex.StackTrace;
                return false;
            }
            if (!TryValidateObject(workPart, liveTargetObject, "重新获取的复制目标“" + targetName + "”",
                    out error) || liveTargetObject.Tag != targetTag)
            {
                if (string.IsNullOrWhiteSpace(error))
                    error = "重新获取的复制目标“" + targetName + "”不是原始对象。";
                return false;
            }
            if (pasteMode == CAMSetup.Paste.Inside && !(liveTargetObject is NCGroup))
            {
                error = "更新后 Inside 复制的目标不再是有效程序组。";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Treats an NX failure as retryable when its message mentions not-loaded objects or an
        /// out-of-range input parameter, in Chinese or English; the English range case needs both
        /// "input parameter" and "range" somewhere in the text, compared case-insensitively.
        /// </summary>
        private static bool IsRetryableDependencyError(NXException exception)
        {
            var text = exception?.Message ?? string.Empty;
            return text.IndexOf("未加载", StringComparison.OrdinalIgnoreCase) >= 0
                   || text.IndexOf("unloaded", StringComparison.OrdinalIgnoreCase) >= 0
                   || text.IndexOf("输入参数超出范围", StringComparison.OrdinalIgnoreCase) >= 0
                   || (text.IndexOf("input parameter", StringComparison.OrdinalIgnoreCase) >= 0
                       && text.IndexOf("range", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// Accepts an object only if it is non-null, has a non-null Tag and is owned by a part
        /// whose Tag equals the work part's; an exception while reading these properties counts as
        /// an invalid object.
        /// </summary>
        private static bool TryValidateObject(
            Part workPart,
            CAMObject camObject,
            string description,
            out string error)
        {
            error = null;
            if (camObject == null)
            {
                error = description + "为空。";
                return false;
            }
            try
            {
                if (camObject.Tag == Tag.Null)
                {
                    error = description + "的 NX Tag 无效。";
                    return false;
                }
                var owner = camObject.OwningPart;
                if (owner == null || owner.Tag == Tag.Null)
                {
                    error = description + "没有有效的所属部件。";
                    return false;
                }
                if (owner.Tag != workPart.Tag)
                {
                    error = description + "不属于当前工作部件。";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                error = description + "已经失效或无法访问：" + ex.Message + ex.StackTrace;
                return false;
            }
        }
    }
}
