/*
 * Watches a set of batch part Tags through NX work-part-changed and part-closed handlers. After
 * each event it uses a 200 ms WinForms timer to poll until the work part is a watched part, shown
 * as the display part in the manufacturing application, with a stable CAM setup. It then asks the
 * CAM navigator helper to switch back to the part navigator. Start replaces any earlier watch, and
 * Stop unregisters the handlers, disposes the timer and clears the set. All of this state is
 * static, so only one batch can be watched at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NXOpen;
using NXOpen.CAM;

namespace ValvaNia.CAM
{
    // Follows NX part switches during a batch and keeps the part navigator shown.
    internal static class ElectrodeBatchNavigatorMonitorV2
    {
        /// <summary>
        /// Holds the Tags still expected in the batch; closing a part removes it, and an empty set
        /// stops the monitor on the next tick.
        /// </summary>
        private static readonly HashSet<Tag> WatchedParts = new HashSet<Tag>();
        private static readonly ElectrodeBatchNavigatorRequestV2 Request =
            new ElectrodeBatchNavigatorRequestV2();
        private static Timer timer;
        private static int? workChangedHandler, closedHandler;
        /// <summary>
        /// restoring blocks overlapping ticks while a restore runs, and commandRunning keeps the
        /// setup reported as not ready until SetCommandRunning(false) is called.
        /// </summary>
        private static bool restoring, commandRunning;
        private static string trigger;

        /// <summary>
        /// The timer is created here but not started; it starts only when RequestRefresh is called.
        /// An empty or all-null Tag list leaves the monitor stopped with no handlers.
        /// </summary>
        internal static void Start(IEnumerable<Tag> partTags)
        {
            Stop();
            foreach (var tag in partTags) if (tag != Tag.Null) WatchedParts.Add(tag);
            if (WatchedParts.Count == 0) return;
            try
            {
                var parts = Session.GetSession().Parts;
                workChangedHandler = parts.AddWorkPartChangedHandler(WorkPartChanged);
                closedHandler = parts.AddPartClosedHandler(PartClosed);
                // A single deferred tick avoids reentering NXOpen from an open-document callback.
                timer = new Timer { Interval = 200 };
                timer.Tick += Tick;
                ElectrodeProgramBugLogV2.WriteStep("批量导航器跟随：启动 | 图档数=" + WatchedParts.Count);
            }
            catch { Stop(); throw; }
        }

        internal static void Stop()
        {
            Request.Cancel();
            if (timer != null) { timer.Stop(); timer.Tick -= Tick; timer.Dispose(); timer = null; }
            try
            {
                var parts = Session.GetSession().Parts;
                if (workChangedHandler.HasValue) parts.RemoveWorkPartChangedHandler(workChangedHandler.Value);
                if (closedHandler.HasValue) parts.RemovePartClosedHandler(closedHandler.Value);
            }
            catch (Exception ex) { ElectrodeProgramBugLogV2.WriteStep("批量导航器跟随：注销事件失败 | " + ex.Message); }
            workChangedHandler = closedHandler = null;
            WatchedParts.Clear();
        }

        /// <summary>
        /// Ignored while stopped. Each call resets the request's attempt count and stored context
        /// and restarts the timer, so a burst of events collapses into one wait.
        /// </summary>
        internal static void RequestRefresh(string reason)
        {
            if (timer == null) return;
            trigger = reason;
            Request.Request();
            timer.Stop();
            timer.Start();
        }

        internal static void SetCommandRunning(bool running)
        {
            commandRunning = running;
            if (!running && timer != null) RequestRefresh("批量窗口命令已结束");
        }

        private static void WorkPartChanged(BasePart previousWorkPart)
        {
            try { RequestRefresh("NX工作部件变化"); }
            catch (Exception ex) { ElectrodeProgramBugLogV2.WriteStep("批量导航器跟随：切图事件失败 | " + ex.Message); }
        }

        private static void PartClosed(BasePart closingPart)
        {
            // Only closing a watched part triggers a refresh, and each watched Tag can trigger it
            // only once.
            try { if (closingPart != null && WatchedParts.Remove(closingPart.Tag)) RequestRefresh("NX批量图档关闭"); }
            catch (Exception ex) { ElectrodeProgramBugLogV2.WriteStep("批量导航器跟随：关闭事件失败 | " + ex.Message); }
        }

        private static void Tick(object sender, EventArgs args)
        {
            // A tick does nothing unless a request is pending and no restore is running; the timer
            // stays stopped during the work and is restarted in finally only if a request is still
            // pending.
            if (restoring || !Request.Pending) return;
            timer?.Stop();
            try
            {
                if (WatchedParts.Count == 0) { Stop(); return; }
                var session = Session.GetSession();
                var work = session.Parts.Work;
                var display = session.Parts.Display;
                // A work part outside the batch drops the request instead of waiting for it.
                if (work == null || !WatchedParts.Contains(work.Tag)) { Request.Cancel(); return; }
                // Any blocking condition yields a null setup, which the request treats as not
                // ready, so polling continues.
                var camSetup = commandRunning
                               || display == null || display.Tag != work.Tag
                               || ElectrodeProgramCamNavigatorV2.IsPartSwitchInProgress
                               || !string.Equals(session.ApplicationName, "UG_APP_MANUFACTURING",
                                   StringComparison.OrdinalIgnoreCase)
                               || !ElectrodeProgramCamNavigatorV2.TryConfirmInteractionReady(out _)
                    ? null
                    : work.CAMSetup;
                var ready = camSetup != null && camSetup.Tag != Tag.Null
                            && camSetup.OwningPart != null && camSetup.OwningPart.Tag == work.Tag;
                // The context pairs the work part and CAM setup Tags so the request can tell
                // whether two ticks saw the same state.
                var context = ready ? work.Tag + ":" + camSetup.Tag : null;
                if (!Request.Observe(context, ready))
                {
                    // Attempts counts every tick since the last request, so 40 ticks of 200 ms
                    // give up after about 8 seconds of a not-ready or changing state.
                    if (Request.Attempts >= 40)
                    {
                        Request.Cancel();
                        ElectrodeProgramCamNavigatorV2.WriteInteractionState("批量导航器跟随：等待超时");
                    }
                    return;
                }

                restoring = true;
                ElectrodeProgramBugLogV2.WriteStep("批量导航器跟随 BEGIN | 触发=" + trigger
                                                  + " | 部件=" + work.Name + " | Tag=" + work.Tag);
                // By this point Observe has already consumed the request, so a failure here is not
                // retried until a new event arrives.
                if (!ElectrodeProgramCamNavigatorV2.TryHideNavigatorForCamMutation(out var reason))
                {
                    ElectrodeProgramBugLogV2.WriteStep("批量导航器跟随：无法切回部件导航器 | 部件="
                                                        + work.Name + " | " + reason);
                    return;
                }
                ElectrodeProgramBugLogV2.WriteStep("批量导航器跟随：已保留部件导航器，"
                                                  + "NX12 原生加工树刷新已停用 | 部件=" + work.Name);
            }
            catch (Exception ex)
            {
                Request.Cancel();
                ElectrodeProgramBugLogV2.WriteStep("批量导航器跟随：异常 | " + ex);
            }
            finally
            {
                restoring = false;
                // A newer NX event requested refresh while this scoped transaction was running.
                if (Request.Pending) timer?.Start();
            }
        }
    }
}
