/*
 * Decides when and whether the NX operation navigator (the UiOnt tree) may be switched to
 * program-order view or refreshed after the work part changes, and keeps all of that decision
 * state in static fields guarded by one lock. A part switch is bracketed by BeginPartSwitch and
 * then EndPartSwitch or AbortPartSwitch. EndPartSwitch records the expected part and setup and may
 * queue a deferred rebind or refresh, which a WinForms timer later runs through TryFlushNow once
 * the context checks pass. The synchronous paths apply similar gates: no switch in progress, the
 * manufacturing application active, the work part equal to the bound part, and at least one
 * operation in the setup. A failed SwitchView or Refresh in the deferred rebind and the order-view
 * sync paths marks the part as blocked, and several paths open the part navigator instead. The
 * class also passes the UF interaction lock through a lock helper object and logs binding and
 * interaction state at each stage.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ValvaNia.CAM
{
    /// <summary>
    /// All members are static, so every caller shares one binding state. Fields that change
    /// together are read and written under Gate, while the UiOnt calls themselves run outside it.
    /// </summary>
    internal static class ElectrodeProgramCamNavigatorV2
    {
        /// <summary>
        /// Interval between timer ticks that retry a deferred flush. The WinForms timer ticks on
        /// the UI thread, so each flush runs from the message loop rather than inside the caller
        /// that queued it.
        /// </summary>
        private const int FlushDelayMs = 200;
        /// <summary>
        /// Limit on Retry results before pending work is dropped. Because deferCount must exceed
        /// 40, the 41st Retry since the last reset gives up, about 41 × 200 ms ≈ 8.2 s after the
        /// timer starts.
        /// </summary>
        private const int MaxDeferCount = 40;

        /// <summary>
        /// The single lock object for every mutable static field below; both timer swaps and flag
        /// updates take it.
        /// </summary>
        private static readonly object Gate = new object();
        /// <summary>
        /// Work part tag recorded by EndPartSwitch or by the batch restore. Zero means there is no
        /// expectation, and TryGetCurrentContext then skips the work-part match check.
        /// </summary>
        private static NXOpen.Tag expectedPartTag = (NXOpen.Tag)0;
        private static NXOpen.Tag expectedSetupTag = (NXOpen.Tag)0;
        /// <summary>
        /// Wraps the UF interaction lock. The helper receives the two callbacks below, which call
        /// LockUgAccess and UnlockUgAccess. This class uses only its Acquire, ReleaseIfIdle, IsHeld
        /// and State members.
        /// </summary>
        private static readonly ElectrodeProgramUiLockV2 UiAccess =
            new ElectrodeProgramUiLockV2(TryAcquireUiAccess, TryUnlockUiAccess);
        /// <summary>
        /// Non-null only while a deferred flush is scheduled. ScheduleFlush creates it once and
        /// DisposeTimer clears it, so repeated requests never stack timers.
        /// </summary>
        private static Timer flushTimer;
        private static bool refreshPending;
        private static bool rebindPending;
        /// <summary>
        /// Nesting count of part switches. Each Begin adds one, and End or Abort subtract one
        /// without going below zero. While it is positive, the refresh and sync paths return early.
        /// </summary>
        private static int partSwitchDepth;
        /// <summary>
        /// Counts Retry results in TryFlushNow. Every path that clears pending work also zeroes it.
        /// </summary>
        private static int deferCount;
        /// <summary>
        /// Set after an activation abort or a failed navigator call, so no further navigator access
        /// is tried for the same part. It is cleared by the next part switch, by Reset, by
        /// ClearBlockedState, or by a successful sync.
        /// </summary>
        private static bool navigatorBlockedForCurrentPart;
        /// <summary>
        /// True once the bound part is known to be stale (part changed, abort, batch-restore
        /// mismatch or failure). While it is true, EndPartSwitch will not re-adopt an unchanged
        /// part, and SyncNowForCurrentPart refuses to touch the navigator.
        /// </summary>
        private static bool navigatorBindingInvalidated;

        // NX 12 下换图后对加工导航器执行显式 UiOnt.Refresh 会熔断宿主，
        // 因此批量完成后不直接刷新加工导航器，而是保留部件导航器。
        private static bool EnableNativeBatchOntRefresh => false;

        /// <summary>换图收尾时，在下一个 UI 自然空闲点重绑一次工序导航器。</summary>
        public static bool RebindOnPartSwitch { get; set; }

        /// <summary>
        /// NX 12 上对加工导航器执行 ONT 刷新即便吞掉异常也会直接闪退，
        /// 因此自动化 NC 输出链上的主动刷新默认关闭。
        /// </summary>
        public static bool RefreshEnabled { get; set; }

        // 记录上一次成功绑定工序导航器的部件 Tag，访问导航器前用它核对当前工作部件。
        private static NXOpen.Tag navigatorBoundPartTag = (NXOpen.Tag)0;

        /// <summary>
        /// 为 true 时，即使当前 CAM 组装没有任何工序也允许同步工序导航器。
        /// </summary>
        public static bool AllowSyncOnEmptyCamTree { get; set; }

        /// <summary>
        /// Reads the nesting count under Gate so that callers outside the lock see a consistent
        /// value.
        /// </summary>
        public static bool IsPartSwitchInProgress
        {
            get
            {
                lock (Gate)
                {
                    return partSwitchDepth > 0;
                }
            }
        }

        /// <summary>
        /// Opens a part switch. It increments the nesting count and discards queued refresh and
        /// rebind work and the blocked flag. The timer is left running, and TryFlushNow returns
        /// early while the count is positive.
        /// </summary>
        public static void BeginPartSwitch()
        {
            lock (Gate)
            {
                partSwitchDepth++;
                refreshPending = false;
                rebindPending = false;
                navigatorBlockedForCurrentPart = false;
                deferCount = 0;
            }
        }

        /// <summary>
        /// Closes a part switch and decides what deferred navigator work the new part needs. It
        /// records the target part and setup tags, then either invalidates the binding (part
        /// changed) or keeps the bound tag pointing at the same part. Queued work is allowed only
        /// when both tags are non-zero, and the timer is started after the lock is released.
        /// </summary>
        public static void EndPartSwitch(NXOpen.Part part, NXOpen.CAM.CAMSetup setup, bool partChanged)
        {
            bool hasPending;
            lock (Gate)
            {
                if (partSwitchDepth > 0)
                {
                    partSwitchDepth--;
                }

                expectedPartTag = part == null ? (NXOpen.Tag)0 : part.Tag;
                expectedSetupTag = setup == null ? (NXOpen.Tag)0 : setup.Tag;
                navigatorBlockedForCurrentPart = false;
                deferCount = 0;

                // A real change clears the bound tag, so no sync path matches the new part. An
                // unchanged part keeps its binding unless the binding was already invalidated.
                if (partChanged && part != null)
                {
                    navigatorBoundPartTag = (NXOpen.Tag)0;
                    navigatorBindingInvalidated = true;
                }
                else if (!partChanged && part != null && !navigatorBindingInvalidated)
                {
                    // 部件未切换时，绑定关系仍有效，保留原绑定标记。
                    navigatorBoundPartTag = part.Tag;
                }

                // Example: partChanged true, RebindOnPartSwitch true and RefreshEnabled false give
                // rebindPending true and refreshPending false, so hasPending is true and a flush
                // is scheduled. A null part or setup leaves both flags false and schedules
                // nothing.
                if (expectedPartTag != (NXOpen.Tag)0 && expectedSetupTag != (NXOpen.Tag)0)
                {
                    // 导航器访问延迟到下一个空闲点执行，不在此处直接操作 UiOnt。
                    rebindPending = partChanged && RebindOnPartSwitch;
                    refreshPending = RefreshEnabled;
                }
                else
                {
                    rebindPending = false;
                    refreshPending = false;
                }

                hasPending = rebindPending || refreshPending;
            }

            // Logged after leaving the lock. WriteBindingState takes Gate itself to read a
            // consistent snapshot.
            WriteBindingState("激活完成", partChanged);
            if (hasPending)
            {
                ScheduleFlush();
            }
        }

        /// <summary>
        /// Cancels a part switch after a failed activation. It drops pending work and expectations,
        /// invalidates the binding and blocks navigator access. No timer is disposed here; once no
        /// switch is in progress, a running timer finds nothing pending and disposes itself on its
        /// next tick.
        /// </summary>
        public static void AbortPartSwitch()
        {
            lock (Gate)
            {
                if (partSwitchDepth > 0)
                {
                    partSwitchDepth--;
                }

                refreshPending = false;
                rebindPending = false;
                expectedPartTag = (NXOpen.Tag)0;
                expectedSetupTag = (NXOpen.Tag)0;
                navigatorBoundPartTag = (NXOpen.Tag)0;
                navigatorBindingInvalidated = true;

                // 激活失败时封锁当前部件的导航器访问。
                navigatorBlockedForCurrentPart = true;
                deferCount = 0;
            }

            WriteBindingState("激活中止", true);
        }

        /// <summary>
        /// Writes one step-log line with the current binding fields, read under Gate so the values
        /// belong to the same moment.
        /// </summary>
        private static void WriteBindingState(string stage, bool partChanged)
        {
            lock (Gate)
            {
                ElectrodeProgramBugLogV2.WriteStep(
                    "导航器绑定 | 阶段=" + stage +
                    " | 换图=" + partChanged +
                    " | 目标部件=" + expectedPartTag +
                    " | 已绑定部件=" + navigatorBoundPartTag +
                    " | 已失效=" + navigatorBindingInvalidated +
                    " | 已阻止=" + navigatorBlockedForCurrentPart +
                    " | 切图深度=" + partSwitchDepth);
            }
        }

        /// <summary>
        /// Queues a deferred refresh, and does nothing unless RefreshEnabled is set and the current
        /// part is not blocked. The flag is set under the lock and the timer is started afterwards;
        /// ScheduleFlush ignores the call if a timer already exists.
        /// </summary>
        public static void RequestRefresh()
        {
            if (!RefreshEnabled)
            {
                Debug.WriteLine("跳过加工导航器主动刷新（RefreshEnabled=false）");
                return;
            }

            lock (Gate)
            {
                if (navigatorBlockedForCurrentPart)
                {
                    return;
                }

                refreshPending = true;
            }

            ScheduleFlush();
        }

        /// <summary>
        /// Runs queued rebind and refresh work once the NX context allows it; the timer tick calls
        /// it with reason "timer". Each outcome either keeps the timer for another try (switch in
        /// progress, or a Retry context) or clears the pending flags and disposes the timer. Rebind
        /// runs before refresh, and a rebind failure blocks the part and skips the refresh.
        /// </summary>
        public static void TryFlushNow(string reason)
        {
            bool needRebind;
            bool needRefresh;
            bool blocked;
            int localSwitchDepth;
            lock (Gate)
            {
                // The flags are copied under the lock and acted on outside it, so NX calls here
                // never run while Gate is held.
                localSwitchDepth = partSwitchDepth;
                blocked = navigatorBlockedForCurrentPart;
                needRebind = rebindPending;
                needRefresh = refreshPending;
            }

            // Returns without disposing the timer, so a later tick tries again after the switch
            // ends.
            if (localSwitchDepth > 0)
            {
                return;
            }

            // Nothing is left to do (for example after an abort, or after a direct sync cleared
            // the flags), so the timer stops.
            if (!needRebind && !needRefresh)
            {
                DisposeTimer();
                return;
            }

            // A blocked part drops the request instead of retrying it.
            if (blocked)
            {
                ClearPending();
                DisposeTimer();
                return;
            }

            string detail;
            // Drop means the request belongs to another part or setup. Retry means the context is
            // not ready yet (not in manufacturing, no work part, no setup), and the timer keeps
            // ticking.
            var state = TryGetCurrentContext(out detail);
            if (state == ContextState.Drop)
            {
                ClearPending();
                DisposeTimer();
                Log("丢弃刷新请求", "来源=" + reason + " | " + detail);
                return;
            }

            if (state == ContextState.Retry)
            {
                bool tryExceeded;
                lock (Gate)
                {
                    deferCount++;
                    // Example: with MaxDeferCount 40, ticks 1 through 40 raise deferCount to 40
                    // and keep waiting. The 41st tick sets it to 41, clears both flags and the
                    // counter, and the timer is disposed below.
                    tryExceeded = deferCount > MaxDeferCount;
                    if (tryExceeded)
                    {
                        refreshPending = false;
                        rebindPending = false;
                        deferCount = 0;
                    }
                }

                if (tryExceeded)
                {
                    DisposeTimer();
                    Log("放弃刷新请求", "来源=" + reason + " | " + detail);
                }

                return;
            }

            // 当前电极没有工序树时不访问 UiOnt。
            string camDetail;
            // An empty setup is treated as final, so pending work is cleared rather than retried.
            if (!TryConfirmNavigatorHasContent(out camDetail))
            {
                ClearPending();
                DisposeTimer();
                Log("跳过刷新（工序导航器为空）", "来源=" + reason + " | " + camDetail);
                return;
            }

            NXOpen.UF.UFSession ufSession;
            try
            {
                // If the UF session cannot be obtained, the pending work is also discarded instead
                // of retried.
                ufSession = NXOpen.UF.UFSession.GetUFSession();
            }
            catch (Exception ex)
            {
                ClearPending();
                DisposeTimer();
                Log("获取 UFSession 失败", ex.Message + ex.StackTrace);
                return;
            }

            // SwitchView to program-order view is the rebind step, and it must succeed before any
            // refresh is attempted.
            if (needRebind)
            {
                try
                {
                    // 重绑被延迟到 UI 空闲点执行，而不是在换图回调内同步访问 ONT 程序顺序树。
                    ElectrodeProgramBugLogV2.WriteStep(
                        "访问工序导航器：SwitchView(Order) 重绑 | 来源=" + reason +
                        " | 部件=" + SafePartName());
                    ufSession.UiOnt.SwitchView(
                        NXOpen.UF.UFUiOnt.TreeMode.UFUiOnt_TreeOrderView);
                }
                catch (Exception ex)
                {
                    // A failed rebind clears both flags and blocks the part, so neither the
                    // pending refresh nor later timer requests touch the navigator again for this
                    // part.
                    lock (Gate)
                    {
                        rebindPending = false;
                        refreshPending = false;
                        deferCount = 0;
                        navigatorBlockedForCurrentPart = true;
                    }
                    DisposeTimer();
                    Log("重绑工序导航器失败（本部件内不再尝试）", ex.Message + ex.StackTrace);
                    return;
                }

                // Only rebindPending is cleared here; refreshPending is kept for the step below.
                lock (Gate)
                {
                    rebindPending = false;
                }
                Log("重绑工序导航器", "来源=" + reason + " | 部件=" + SafePartName());
            }

            // For a rebind-only request, clean up and stop.
            if (!needRefresh)
            {
                ClearPending();
                DisposeTimer();
                return;
            }

            // A refresh failure is only logged. Unlike a rebind failure, it does not block the
            // part, and the finally block clears pending work and disposes the timer either way.
            try
            {
                try
                {
                    ElectrodeProgramBugLogV2.WriteStep(
                        "访问工序导航器：Refresh（延迟刷新） | 来源=" + reason +
                        " | 部件=" + SafePartName());
                    ufSession.UiOnt.Refresh();
                }
                catch (Exception ex)
                {
                    Log("刷新工序导航器失败", ex.Message + ex.StackTrace);
                }
            }
            finally
            {
                ClearPending();
                DisposeTimer();
            }
        }

        /// <summary>
        /// 确保当前部件的工序导航器处于程序顺序视图并刷新。
        /// 返回 true 表示成功执行了一次 SwitchView+Refresh。
        /// clearBlockedFlag 为 true 时先清除“本部件已阻止”标记。
        /// </summary>
        public static bool TryEnsureOrderView(bool clearBlockedFlag)
        {
            lock (Gate)
            {
                // A switch in progress makes this return false without touching the pending flags.
                if (partSwitchDepth > 0)
                {
                    return false;
                }

                if (clearBlockedFlag)
                {
                    navigatorBlockedForCurrentPart = false;
                }

                if (navigatorBlockedForCurrentPart)
                {
                    // 本部件 SwitchView 已失败过，不再重试。
                    return false;
                }

                // Queued work is cleared first, so a synchronous attempt replaces any deferred one
                // even when the binding check below then fails.
                rebindPending = false;
                refreshPending = false;
                deferCount = 0;

                // 绑定守卫：只有当前工作部件仍是已绑定的部件时才允许访问导航器。
                NXOpen.Tag expectedBoundTag;
                // The work part is read while Gate is held. A failed read counts as no part, which
                // fails the binding check.
                try
                {
                    var partCheck = NXOpen.Session.GetSession().Parts.Work;
                    expectedBoundTag = partCheck == null ? (NXOpen.Tag)0 : partCheck.Tag;
                }
                catch (Exception)
                {
                    expectedBoundTag = (NXOpen.Tag)0;
                }

                // Example: after EndPartSwitch with partChanged true, navigatorBoundPartTag is
                // zero, so every work part fails this check.
                if (expectedBoundTag == (NXOpen.Tag)0 || expectedBoundTag != navigatorBoundPartTag)
                {
                    Log("跳过 ONT 顺序视图确保（未绑定当前部件）", "部件=" + SafePartName());
                    return false;
                }
            }

            string detail;
            var state = TryGetCurrentContext(out detail);
            if (state != ContextState.Ok)
            {
                Log("跳过同步重绑", detail);
                return false;
            }

            // 没有工序的 CAM 组装不访问导航器。
            string camDetail;
            // The context and content checks run outside the lock because they call into NX.
            if (!TryConfirmNavigatorHasContent(out camDetail))
            {
                Log("跳过同步重绑（工序导航器为空）", camDetail);
                return false;
            }

            try
            {
                var ufSession = NXOpen.UF.UFSession.GetUFSession();
                ElectrodeProgramBugLogV2.WriteStep(
                    "访问工序导航器：同步重绑 SwitchView(Order)+Refresh | 部件=" + SafePartName());
                // Both calls are in one try block. A throw from either one blocks the part, and
                // true is returned only after both complete.
                ufSession.UiOnt.SwitchView(NXOpen.UF.UFUiOnt.TreeMode.UFUiOnt_TreeOrderView);
                ufSession.UiOnt.Refresh();
                return true;
            }
            catch (Exception ex)
            {
                lock (Gate)
                {
                    navigatorBlockedForCurrentPart = true;
                }
                Log("同步重绑工序导航器失败", ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Returns the class to an idle state. It stops the timer and clears the switch depth and
        /// all pending work. It keeps the existing binding only when the bound part is still the
        /// work part and was never invalidated. It then asks the UI lock helper to release if idle
        /// and logs the interaction state.
        /// </summary>
        public static void Reset()
        {
            DisposeTimer();

            // A session failure leaves the tag at zero, which forces the binding to be
            // invalidated.
            NXOpen.Tag currentPartTag = (NXOpen.Tag)0;
            try
            {
                var workPart = NXOpen.Session.GetSession().Parts.Work;
                if (workPart != null)
                    currentPartTag = workPart.Tag;
            }
            catch (Exception)
            {
                // NX session unavailable — treat as no valid part
            }

            lock (Gate)
            {
                // 只有当前工作部件确实是上一轮已绑定的部件时才保留绑定状态，否则必须失效。
                bool keepBinding = !navigatorBindingInvalidated
                                   && currentPartTag != (NXOpen.Tag)0
                                   && navigatorBoundPartTag == currentPartTag;

                refreshPending = false;
                rebindPending = false;
                // Depth is forced to zero, so a Begin without a matching End no longer blocks
                // access after a reset.
                partSwitchDepth = 0;
                deferCount = 0;
                expectedPartTag = (NXOpen.Tag)0;
                expectedSetupTag = (NXOpen.Tag)0;
                // Example: bound tag T, current work part T and a binding that is not invalidated
                // keep T and leave invalidated false. A current part U, or zero, gives a bound tag
                // of zero and invalidated true.
                navigatorBoundPartTag = keepBinding ? currentPartTag : (NXOpen.Tag)0;
                navigatorBindingInvalidated = !keepBinding;
                navigatorBlockedForCurrentPart = false;
            }

            // The helper's return value is ignored here.
            UiAccess.ReleaseIfIdle("项目状态复位");
            WriteInteractionState("导航器状态复位");
        }

        /// <summary>
        /// Clears only the blocked flag; the binding and pending work are unchanged.
        /// </summary>
        public static void ClearBlockedState()
        {
            lock (Gate)
            {
                navigatorBlockedForCurrentPart = false;
            }
        }

        /// <summary>
        /// Classifies whether navigator access can go ahead in the current NX state. Transient
        /// conditions (no session, wrong application, no work part, no setup, read errors) return
        /// Retry. A work part that differs from the expected tag, or a setup owned by another part,
        /// returns Drop. A consistent state returns Ok, the only result that leaves reason null.
        /// </summary>
        private static ContextState TryGetCurrentContext(out string reason)
        {
            reason = null;

            NXOpen.Session session;
            string applicationName;
            NXOpen.Part workPart;
            NXOpen.Tag expectedPartSnapshot;
            NXOpen.CAM.CAMSetup setup;

            try
            {
                session = NXOpen.Session.GetSession();
            }
            catch (Exception ex)
            {
                reason = "无法获取 NX 会话：" + ex.Message + ex.StackTrace;
                return ContextState.Retry;
            }

            try
            {
                applicationName = session.ApplicationName;
            }
            catch (Exception ex)
            {
                reason = "读取当前应用模块失败：" + ex.Message + ex.StackTrace;
                return ContextState.Retry;
            }

            // The application name is compared case-insensitively with the manufacturing module
            // name. Any other module returns Retry.
            if (!string.Equals(applicationName, "UG_APP_MANUFACTURING", StringComparison.OrdinalIgnoreCase))
            {
                reason = "当前应用模块为 " + applicationName + "，工序导航器未激活。";
                return ContextState.Retry;
            }

            try
            {
                workPart = session.Parts.Work;
            }
            catch (Exception ex)
            {
                reason = "读取工作部件失败：" + ex.Message + ex.StackTrace;
                return ContextState.Retry;
            }

            if (workPart == null || workPart.Tag == (NXOpen.Tag)0)
            {
                reason = "当前没有有效工作部件。";
                return ContextState.Retry;
            }

            lock (Gate)
            {
                expectedPartSnapshot = expectedPartTag;
            }

            // The expectation is read under the lock and compared outside it. A zero expectation
            // skips the check, so requests without a recorded target still go ahead.
            if (expectedPartSnapshot != (NXOpen.Tag)0 && workPart.Tag != expectedPartSnapshot)
            {
                reason = "工作部件已切换，刷新请求已作废。";
                return ContextState.Drop;
            }

            // NXException and other exceptions both map to Retry; only their messages differ.
            try
            {
                setup = workPart.CAMSetup;
            }
            catch (NXOpen.NXException ex)
            {
                reason = "当前工作部件没有有效 CAM 组装：" + ex.Message + ex.StackTrace;
                return ContextState.Retry;
            }
            catch (Exception ex)
            {
                reason = "读取 CAM 组装失败：" + ex.Message + ex.StackTrace;
                return ContextState.Retry;
            }

            if (setup == null || setup.Tag == (NXOpen.Tag)0)
            {
                reason = "当前工作部件没有有效 CAM 组装。";
                return ContextState.Retry;
            }

            try
            {
                // An ownership mismatch returns Drop, while a failure to read ownership returns
                // Retry.
                if (setup.OwningPart == null || setup.OwningPart.Tag != workPart.Tag)
                {
                    reason = "CAM 组装不属于当前工作部件。";
                    return ContextState.Drop;
                }
            }
            catch (Exception ex)
            {
                reason = "校验 CAM 组装归属失败：" + ex.Message + ex.StackTrace;
                return ContextState.Retry;
            }

            return ContextState.Ok;
        }

        /// <summary>
        /// UiOnt 访问门卫：只有“当前电极具备至少一道 CAM 工序”时才允许操作 UiOnt。
        /// </summary>
        private static bool TryConfirmNavigatorHasContent(out string reason)
        {
            // Returns true as soon as the setup's operation collection yields one non-null entry.
            // A missing setup, an empty or all-null collection, or any exception returns false
            // with a reason; it never throws.
            reason = null;
            try
            {
                var workPart = NXOpen.Session.GetSession().Parts.Work;
                // A null work part gives a null setup, which takes the no-setup branch.
                var setup = workPart == null ? null : workPart.CAMSetup;
                if (setup == null || setup.Tag == (NXOpen.Tag)0)
                {
                    reason = "当前部件没有有效 CAM 组装。";
                    return false;
                }

                foreach (NXOpen.CAM.Operation op in setup.CAMOperationCollection)
                {
                    if (op != null)
                    {
                        // 至少一道工序就绪导航器即可显示，无需遍历全部。
                        return true;
                    }
                }

                reason = "当前电极的工序导航器为空（没有任何工序）。";
                return false;
            }
            catch (NXOpen.NXException ex)
            {
                reason = "读取 CAM 工序集合失败：" + ex.Message + ex.StackTrace;
                return false;
            }
            catch (Exception ex)
            {
                reason = "读取 CAM 工序集合异常：" + ex.Message + ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// Applies the state flags, the context check, the bound-part match and the content check
        /// in that order, and returns false with a reason at the first gate that fails.
        /// SyncToolViewForCurrentPart uses it as its entry gate.
        /// </summary>
        public static bool CanSynchronizeCurrentPart(out string reason)
        {
            lock (Gate)
            {
                if (navigatorBindingInvalidated || partSwitchDepth > 0 || navigatorBlockedForCurrentPart)
                {
                    reason = "工序导航器绑定已失效或正在切换图档。";
                    return false;
                }
            }

            // The reason from TryGetCurrentContext is passed through unchanged, so a Retry or Drop
            // message reaches the caller as is.
            var state = TryGetCurrentContext(out reason);
            if (state != ContextState.Ok)
            {
                return false;
            }

            var workPart = NXOpen.Session.GetSession().Parts.Work;
            // The work part must carry the tag recorded as bound.
            if (workPart == null || workPart.Tag == (NXOpen.Tag)0 || workPart.Tag != navigatorBoundPartTag)
            {
                reason = "工序导航器未绑定当前工作部件。";
                return false;
            }

            return TryConfirmNavigatorHasContent(out reason);
        }

        /// <summary>
        /// 批量输出收口：校验最终部件和 CAM 组装后退出部件导航器，
        /// 并按需刷新工序导航器、绑定当前部件。
        /// 原生刷新关闭时直接保留部件导航器并返回 false。
        /// </summary>
        public static bool TryRestoreAfterCompletedBatch(
            NXOpen.Part expectedPart, NXOpen.CAM.CAMSetup expectedSetup,
            out string reason, bool allowEmptySetup = false)
        {
            reason = null;

            // EnableNativeBatchOntRefresh returns false, so the method opens the part navigator,
            // appends any hide-failure text to the reason and returns false. The checks below
            // apply only when that property returns true.
            if (!EnableNativeBatchOntRefresh)
            {
                string hideReason;
                TryHideNavigatorForCamMutation(out hideReason);
                reason = "NX12 切图后直接刷新加工导航器会导致闪退；已保留部件导航器。" +
                         (string.IsNullOrWhiteSpace(hideReason) ? string.Empty : " " + hideReason);
                return false;
            }

            lock (Gate)
            {
                // A switch in progress, or a held UI lock, ends the restore before any NX read.
                if (partSwitchDepth != 0 || UiAccess.IsHeld)
                {
                    reason = "正在切换图档或 NX 界面仍被锁定。";
                    return false;
                }
            }

            // TryConfirmInteractionReady calls the helper's ReleaseIfIdle and checks the NX lock
            // status; if either check fails, the restore stops here.
            if (!TryConfirmInteractionReady(out reason))
            {
                WriteInteractionState("导航器恢复被交互锁阻止");
                return false;
            }

            var session = NXOpen.Session.GetSession();
            var workPart = session.Parts.Work;
            var display = session.Parts.Display;
            // The work part, the display part and the setup owner must all be the expected part,
            // and both tags must be non-zero.
            if (expectedPart == null || expectedSetup == null || workPart == null || display == null ||
                expectedPart.Tag == (NXOpen.Tag)0 || expectedSetup.Tag == (NXOpen.Tag)0 ||
                workPart.Tag != expectedPart.Tag || display.Tag != expectedPart.Tag ||
                expectedSetup.OwningPart == null || expectedSetup.OwningPart.Tag != expectedPart.Tag)
            {
                reason = "最终显示部件、工作部件或 CAM 组装不一致。";
                return false;
            }

            lock (Gate)
            {
                // If the expectation from the last EndPartSwitch differs, the old binding and
                // pending work are discarded before the new expectation is stored.
                if (expectedPartTag != workPart.Tag || expectedSetupTag != expectedSetup.Tag)
                {
                    navigatorBoundPartTag = (NXOpen.Tag)0;
                    navigatorBindingInvalidated = true;
                    navigatorBlockedForCurrentPart = false;
                    refreshPending = false;
                    rebindPending = false;
                }

                expectedPartTag = workPart.Tag;
                expectedSetupTag = expectedSetup.Tag;
            }

            string contextReason;
            // allowEmptySetup skips only the content check; the context check is always required.
            if (TryGetCurrentContext(out contextReason) != ContextState.Ok ||
                (!allowEmptySetup && !TryConfirmNavigatorHasContent(out contextReason)))
            {
                reason = contextReason;
                return false;
            }

            try
            {
                ElectrodeProgramBugLogV2.WriteStep(
                    "批量完成：NX 原生恢复加工导航器 BEGIN | 部件=" + SafePartName());
                WriteInteractionState("导航器重建 BEGIN");

                // After the part navigator is exited, part, display, setup and module are read
                // again and compared against the expected values.
                session.ExitPartNavigator();
                if (session.IsPartNavigatorOpen())
                {
                    reason = "NX 仍停留在部件导航器。";
                    return false;
                }

                var finalPart = session.Parts.Work;
                var finalDisplay = session.Parts.Display;
                var finalSetup = finalPart == null ? null : finalPart.CAMSetup;
                if (finalPart == null || finalDisplay == null || finalSetup == null ||
                    finalSetup.Tag == (NXOpen.Tag)0 ||
                    finalPart.Tag != expectedPart.Tag || finalDisplay.Tag != expectedPart.Tag ||
                    finalSetup.Tag != expectedSetup.Tag ||
                    !string.Equals(session.ApplicationName, "UG_APP_MANUFACTURING",
                        StringComparison.OrdinalIgnoreCase))
                {
                    reason = "退出部件导航器时 NX 改变了当前图档或加工环境。";
                    return false;
                }

                int countedOperations = 0;
                int toolBindings = 0;
                // Every operation must be live, owned by the final part and have a valid
                // program-order parent; a single bad operation ends the restore without any
                // refresh. toolBindings counts the operations whose machine-tool parent is a Tool.
                foreach (NXOpen.CAM.Operation op in finalSetup.CAMOperationCollection)
                {
                    if (op == null || op.Tag == (NXOpen.Tag)0 || op.OwningPart == null ||
                        op.OwningPart.Tag != finalPart.Tag)
                    {
                        reason = "当前 CAM 工序集合包含失效或其他图档的工序，未刷新导航器。";
                        return false;
                    }

                    var group = op.GetParent(NXOpen.CAM.CAMSetup.View.ProgramOrder);
                    if (group == null || group.Tag == (NXOpen.Tag)0 || group.OwningPart == null ||
                        group.OwningPart.Tag != finalPart.Tag)
                    {
                        reason = "工序的程序组无效：" + op.Name;
                        return false;
                    }

                    if (op.GetParent(NXOpen.CAM.CAMSetup.View.MachineTool) is NXOpen.CAM.Tool)
                        toolBindings++;
                    countedOperations++;
                }

                // 空 CAM 设置不触发 UiOnt.Refresh。
                if (countedOperations > 0)
                {
                    // With at least one operation, the current tree is refreshed first, then the
                    // machine-tool view if any tool binding exists, and finally the program-order
                    // view, each followed by a Refresh.
                    var ufSession = NXOpen.UF.UFSession.GetUFSession();
                    ElectrodeProgramBugLogV2.WriteStep(
                        "导航器重建：Refresh 当前树 BEGIN | 部件=" + SafePartName() +
                        " | 工序数=" + countedOperations + " | 刀具绑定数=" + toolBindings);
                    ufSession.UiOnt.Refresh();
                    ElectrodeProgramBugLogV2.WriteStep("导航器重建：Refresh 当前树 END");

                    // 有刀具绑定时先刷新刀具视图，再回到程序顺序视图。
                    if (toolBindings > 0)
                    {
                        ufSession.UiOnt.SwitchView(
                            NXOpen.UF.UFUiOnt.TreeMode.UFUiOnt_TreeMachineToolView);
                        ufSession.UiOnt.Refresh();
                        ElectrodeProgramBugLogV2.WriteStep("导航器重建：刀具视图 END");
                    }

                    ufSession.UiOnt.SwitchView(
                        NXOpen.UF.UFUiOnt.TreeMode.UFUiOnt_TreeOrderView);
                    ufSession.UiOnt.Refresh();
                    ElectrodeProgramBugLogV2.WriteStep("导航器重建：程序顺序视图 END");

                    // NX must report NotLocked after the rebuild; otherwise the exception path
                    // below invalidates the binding and blocks the part.
                    if (NXOpen.UI.GetUI().AskLockStatus() != NXOpen.UI.Status.NotLocked)
                        throw new InvalidOperationException("导航器重建后 NX 仍处于交互锁定状态。");

                    // Only a successful rebuild binds the final part and clears the invalidated
                    // and blocked flags. With zero operations the method still returns true but
                    // leaves the binding state as it was.
                    lock (Gate)
                    {
                        navigatorBoundPartTag = finalPart.Tag;
                        navigatorBindingInvalidated = false;
                        navigatorBlockedForCurrentPart = false;
                        expectedPartTag = finalPart.Tag;
                        expectedSetupTag = finalSetup.Tag;
                        refreshPending = false;
                        rebindPending = false;
                        deferCount = 0;
                    }
                }

                ElectrodeProgramBugLogV2.WriteStep(
                    "批量完成：NX 原生退出部件导航器 END | 部件=" + SafePartName() +
                    " | CAM工序数=" + countedOperations +
                    " | 部件导航器打开=" + session.IsPartNavigatorOpen());
                WriteInteractionState("导航器重建 END");
                return true;
            }
            catch (Exception ex)
            {
                // Any exception invalidates the binding and blocks the part. The reason carries
                // only the message, while the log also gets the stack trace.
                lock (Gate)
                {
                    navigatorBoundPartTag = (NXOpen.Tag)0;
                    navigatorBindingInvalidated = true;
                    navigatorBlockedForCurrentPart = true;
                }

                reason = "NX 恢复加工导航器失败：" + ex.Message;
                Log("批量完成后恢复加工导航器失败", ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>同步当前部件的工序导航器（程序顺序视图）；无法同步时切回部件导航器。</summary>
        public static bool SyncNowForCurrentPart(out string message)
        {
            // message stays null only on success.
            message = null;

            bool bindingInvalidated;
            lock (Gate)
            {
                bindingInvalidated = navigatorBindingInvalidated;
            }
            // An invalidated binding falls back to the part navigator, while a switch in progress
            // only skips and does not open the part navigator.
            if (bindingInvalidated)
            {
                message = "工序导航器绑定已失效，保留部件导航器。";
                HideNavigatorSafely();
                return false;
            }

            if (IsPartSwitchInProgress)
            {
                message = "正在切换部件，已跳过导航器同步。";
                return false;
            }

            string detail;
            var state = TryGetCurrentContext(out detail);
            if (state != ContextState.Ok)
            {
                message = detail;
                HideNavigatorSafely();
                Log("同步导航器失败，已切回部件导航器", detail);
                return false;
            }

            // A failed work-part read becomes zero, which fails the bound-part check below.
            NXOpen.Tag currentPartTag;
            try
            {
                var workPart = NXOpen.Session.GetSession().Parts.Work;
                currentPartTag = workPart == null ? (NXOpen.Tag)0 : workPart.Tag;
            }
            catch (Exception)
            {
                currentPartTag = (NXOpen.Tag)0;
            }

            if (currentPartTag == (NXOpen.Tag)0 || currentPartTag != navigatorBoundPartTag)
            {
                message = "当前工作部件与工序导航器绑定的部件不一致（刚发生过换图），已跳过 ONT 访问。";
                HideNavigatorSafely();
                Log("跳过程序导航器同步（未绑定当前部件）", message);
                return false;
            }

            // ── ONT 顺序视图只呈现程序绑定树；没有 CAM 工序时不得访问 ──
            // 空电极只切回部件导航器，不继续访问 ONT 节点。
            string camDetail;
            // AllowSyncOnEmptyCamTree bypasses the content check entirely.
            if (!AllowSyncOnEmptyCamTree && !TryConfirmNavigatorHasContent(out camDetail))
            {
                message = camDetail;
                HideNavigatorSafely();
                Log("导航器为空，同步改为隐藏", camDetail);
                return false;
            }

            try
            {
                ElectrodeProgramBugLogV2.WriteStep(
                    "访问工序导航器：SwitchView(Order)+Refresh | 部件=" + SafePartName());
                var ufSession = NXOpen.UF.UFSession.GetUFSession();
                ufSession.UiOnt.SwitchView(NXOpen.UF.UFUiOnt.TreeMode.UFUiOnt_TreeOrderView);
                ufSession.UiOnt.Refresh();

                // Success also clears pending deferred work, so a later timer tick finds nothing
                // to do and stops.
                lock (Gate)
                {
                    refreshPending = false;
                    rebindPending = false;
                    deferCount = 0;
                    navigatorBlockedForCurrentPart = false;
                    navigatorBoundPartTag = currentPartTag;
                    navigatorBindingInvalidated = false;
                }

                Log("同步工序导航器", "部件=" + SafePartName());
                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message + ex.StackTrace;
                lock (Gate)
                {
                    // The failure blocks the part, so TryEnsureOrderView refuses this part unless
                    // its caller clears the flag.
                    navigatorBlockedForCurrentPart = true;
                }

                // 同步失败后立刻切回部件导航器。
                HideNavigatorSafely();
                Log("同步工序导航器失败，已切回部件导航器", ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 当已绑定工序包含刀具时，切到刀具视图并刷新，再切回程序顺序视图并刷新。
        /// </summary>
        public static bool SyncToolViewForCurrentPart(out string message)
        {
            // Refreshes the tool view only when every gate of CanSynchronizeCurrentPart passes and
            // at least one operation has a Tool as its machine-tool parent.
            message = null;
            if (!CanSynchronizeCurrentPart(out message))
            {
                return false;
            }

            var workPart = NXOpen.Session.GetSession().Parts.Work;
            var setup = workPart.CAMSetup;

            // 仅当已绑定工序带有刀具时才值得刷新刀具视图，否则安全跳过。
            int boundToolOpCount = 0;
            try
            {
                // An NXException on one operation is skipped, so the remaining operations are
                // still checked. Any other failure, including one while enumerating the
                // collection, returns false.
                foreach (NXOpen.CAM.Operation op in setup.CAMOperationCollection)
                {
                    try
                    {
                        if (op != null && op.Tag != (NXOpen.Tag)0 &&
                            op.GetParent(NXOpen.CAM.CAMSetup.View.MachineTool) is NXOpen.CAM.Tool)
                        {
                            boundToolOpCount++;
                        }
                    }
                    catch (NXOpen.NXException)
                    {
                        // 跳过本道无法访问的工序，继续检查其余工序是否带刀具。
                    }
                }
            }
            catch (Exception ex)
            {
                message = "校验工序刀具绑定失败：" + ex.Message;
                return false;
            }

            // If no operation is bound to a tool, the method returns false without touching the
            // navigator.
            if (boundToolOpCount == 0)
            {
                message = "当前部件没有绑定刀具的工序，未访问刀具导航器。";
                return false;
            }

            ElectrodeProgramBugLogV2.WriteStep(
                "访问刀具导航器：SwitchView(MachineTool)+Refresh | 已绑定工序=" + boundToolOpCount +
                " | 部件=" + SafePartName());

            // A failure here is logged, but unlike the order-view sync paths it does not set the
            // blocked flag or open the part navigator.
            try
            {
                var ufSession = NXOpen.UF.UFSession.GetUFSession();

                // 1) 切到刀具视图并刷新。
                ufSession.UiOnt.SwitchView(
                    NXOpen.UF.UFUiOnt.TreeMode.UFUiOnt_TreeMachineToolView);
                ufSession.UiOnt.Refresh();

                // 2) 切回程序顺序视图并刷新，恢复“工序导航器”显示。
                ElectrodeProgramBugLogV2.WriteStep(
                    "刀具导航器已刷新，恢复程序顺序视图 | 部件=" + SafePartName());
                ufSession.UiOnt.SwitchView(
                    NXOpen.UF.UFUiOnt.TreeMode.UFUiOnt_TreeOrderView);
                ufSession.UiOnt.Refresh();

                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message + ex.StackTrace;
                Log("同步刀具导航器失败", message);
                return false;
            }
        }

        /// <summary>
        /// Discards the reason; TryHideNavigatorForCamMutation still logs any failure.
        /// </summary>
        public static void HideNavigatorSafely()
        {
            string hideReason;
            TryHideNavigatorForCamMutation(out hideReason);
        }

        /// <summary>
        /// 以 NX 原生部件导航器代替已绑定 CAM 树，不触发 UiOnt 刷新。
        /// </summary>
        public static bool TryHideNavigatorForCamMutation(out string reason)
        {
            // Opens the part navigator and confirms that it is open. reason stays null on success,
            // and every failure path is logged before returning false.
            reason = null;
            try
            {
                var session = NXOpen.Session.GetSession();
                session.OpenPartNavigator();
                if (session.IsPartNavigatorOpen())
                    return true;

                // If the call raises no error but the navigator is still not open, the resource
                // text becomes the reason.
                reason = ElectrodeProgramRes.PartNavigatorNotOpen;
            }
            catch (Exception ex)
            {
                reason = ex.Message + ex.StackTrace;
            }

            Log("切回部件导航器失败", reason);
            return false;
        }

        /// <summary>
        /// Returns the helper's disposable object for the caller to dispose.
        /// </summary>
        public static IDisposable AcquireUiLock(string reason)
        {
            return UiAccess.Acquire(reason);
        }

        /// <summary>
        /// Lock callback for the helper: it calls LockUgAccess with ufUiLockAll and maps the
        /// status. ufUiAlreadyLocked returns true, ufUiGuardLocked or ufUiWrongState return false,
        /// and any other status throws. Every exception is logged and rethrown.
        /// </summary>
        private static bool TryAcquireUiAccess(string reason)
        {
            try
            {
                // UF_UI_lock_ug_access 返回整数状态。
                const int ufUiLockAll = 1;
                const int ufUiAlreadyLocked = 5;
                const int ufUiGuardLocked = 6;
                const int ufUiWrongState = 11;

                int ufStatus = NXOpen.UF.UFSession.GetUFSession().Ui.LockUgAccess(ufUiLockAll);
                ElectrodeProgramBugLogV2.WriteStep(
                    "NX交互锁 获取 | 原因=" + reason + " | 返回=" + ufStatus +
                    " | 本次取得=" + (ufStatus == ufUiAlreadyLocked));
                if (ufStatus == ufUiAlreadyLocked) return true;   // UF_UI_ALREADY_LOCKED
                if (ufStatus == ufUiGuardLocked || ufStatus == ufUiWrongState) return false;
                throw new InvalidOperationException("NX 交互锁获取失败，状态=" + ufStatus);
            }
            catch (Exception ex)
            {
                Log("锁定 NX 界面失败", reason + " | " + ex.Message + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Unlock callback: a success or partial-unlock status returns true. Any other status, or
        /// any exception, is logged and returns false; the method never throws.
        /// </summary>
        private static bool TryUnlockUiAccess(string reason)
        {
            try
            {
                const int ufUiLockAll = 1;
                const int ufUiUnlockSuccess = 8;
                const int ufUiUnlockPartial = 9;
                int ufStatus = NXOpen.UF.UFSession.GetUFSession().Ui.UnlockUgAccess(ufUiLockAll);
                ElectrodeProgramBugLogV2.WriteStep(
                    "NX交互锁 释放 | 原因=" + reason + " | 返回=" + ufStatus +
                    " | NX状态=" + NXOpen.UI.GetUI().AskLockStatus());
                if (ufStatus != ufUiUnlockSuccess && ufStatus != ufUiUnlockPartial)
                    throw new InvalidOperationException("NX 交互锁释放失败，状态=" + ufStatus);
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("解锁 NX 界面失败(" + reason + "): " + ex);
                Log("解锁 NX 界面失败", reason + " | " + ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Logs a diagnostic snapshot of the NX lock status, the helper state, the work and display
        /// parts and the module. Any failure goes only to Debug output.
        /// </summary>
        internal static void WriteInteractionState(string stage)
        {
            try
            {
                var session = NXOpen.Session.GetSession();
                var workPart = session.Parts.Work;
                var display = session.Parts.Display;
                ElectrodeProgramBugLogV2.WriteStep(
                    "NX交互状态 | 阶段=" + stage +
                    " | NX锁=" + NXOpen.UI.GetUI().AskLockStatus() +
                    " | " + UiAccess.State +
                    " | 工作部件=" + (workPart == null ? "<无>" : workPart.Name + ":" + workPart.Tag) +
                    " | 显示部件=" + (display == null ? "<无>" : display.Name + ":" + display.Tag) +
                    " | 模块=" + session.ApplicationName);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("记录 NX 交互状态失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Both gates must pass before navigator display work: the helper's ReleaseIfIdle must
        /// return true, and NX itself must report NotLocked.
        /// </summary>
        internal static bool TryConfirmInteractionReady(out string reason)
        {
            if (!UiAccess.ReleaseIfIdle("恢复 NX 交互前检查"))
            {
                reason = "自动编程的交互锁尚未释放，已停止导航器显示操作。";
                return false;
            }
            if (NXOpen.UI.GetUI().AskLockStatus() != NXOpen.UI.Status.NotLocked)
            {
                reason = "NX 交互命令尚未退出。请结束当前命令后再操作图档。";
                return false;
            }
            reason = null;
            return true;
        }

        /// <summary>
        /// Creates the flush timer only if none exists. A creation failure leaves the field null,
        /// so a later request can try again.
        /// </summary>
        private static void ScheduleFlush()
        {
            lock (Gate)
            {
                if (flushTimer != null)
                {
                    return;
                }

                try
                {
                    flushTimer = new Timer { Interval = FlushDelayMs };
                    flushTimer.Tick += FlushTimerTick;
                    flushTimer.Start();
                }
                catch (Exception ex)
                {
                    flushTimer = null;
                    Debug.WriteLine("创建加工导航器刷新定时器失败: " + ex.Message + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Tick handler. Exceptions from TryFlushNow are caught so they do not leave the handler,
        /// and the timer is disposed on failure.
        /// </summary>
        private static void FlushTimerTick(object sender, EventArgs e)
        {
            try
            {
                TryFlushNow("timer");
            }
            catch (Exception ex)
            {
                Debug.WriteLine("加工导航器刷新定时器回调失败: " + ex.Message + ex.StackTrace);
                DisposeTimer();
            }
        }

        /// <summary>
        /// Resets the queued work and the retry counter together.
        /// </summary>
        private static void ClearPending()
        {
            lock (Gate)
            {
                refreshPending = false;
                rebindPending = false;
                deferCount = 0;
            }
        }

        /// <summary>
        /// Detaches the timer under the lock, then stops, unhooks and disposes it outside the lock.
        /// A concurrent caller sees null and returns at once, so each timer is disposed only once.
        /// </summary>
        private static void DisposeTimer()
        {
            Timer localTimer;
            lock (Gate)
            {
                localTimer = flushTimer;
                flushTimer = null;
            }

            if (localTimer == null)
            {
                return;
            }

            try
            {
                localTimer.Stop();
                localTimer.Tick -= FlushTimerTick;
                localTimer.Dispose();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("释放加工导航器刷新定时器失败: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns "&lt;无&gt;" when there is no work part and "&lt;未知&gt;" if the session read
        /// throws, so log lines never fail while naming the part.
        /// </summary>
        private static string SafePartName()
        {
            try
            {
                return NXOpen.Session.GetSession().Parts.Work?.Name ?? "<无>";
            }
            catch (Exception)
            {
                return "<未知>";
            }
        }

        /// <summary>
        /// Logging failures are swallowed, so logging never changes control flow.
        /// </summary>
        private static void Log(string stage, string message)
        {
            try
            {
                ElectrodeProgramLogV2.Write("ONT", stage + " | " + message);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Result of TryGetCurrentContext. In TryFlushNow, Ok goes ahead, Retry waits for another
        /// tick and counts toward MaxDeferCount, and Drop discards pending work. The synchronous
        /// paths treat any result other than Ok as failure.
        /// </summary>
        private enum ContextState
        {
            Ok,
            Retry,
            Drop
        }
    }
}
