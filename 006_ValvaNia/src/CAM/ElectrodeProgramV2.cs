/*
 * Runs the NX electrode CAM programming session through one shared instance that keeps the
 * electrode list, the pending files, the current index and the last batch result. Main is the
 * modal entry point: it opens queued electrode parts, activates the current one, shows the
 * programming dialog, and then acts on how the dialog closed, either looping back or leaving
 * through a finally block that chooses how to release parts and restore the navigator. BatchMain
 * is the non-modal entry point: it shows a persistent WinForm whose generate and post-process
 * events call ExecuteBatchNonModal, and it cleans up when that form closes. Both entry points call
 * Initialize before they touch Instance. The remaining methods select, synchronise, remove and
 * close batch electrode parts and build display rows, and nearly every NX call is wrapped so that
 * failures go to the bug log instead of reaching NX.
 */
using GalnoZo.Config;
using DormeTia;
using ValvaNia.CAM.Data;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;
using NXOpen.SIM;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
// 使用别名
using UI = NXOpen.UI;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramV2
    {
        /// <summary>
        /// Name of the NX CAM setup template used as the default (the planar-milling template set).
        /// </summary>
        private const string DefaultCamSetupTemplateName = "mill_planar";

        /// <summary>
        /// Stays null until Initialize runs, and Instance checks it on every read.
        /// </summary>
        private static ElectrodeProgramV2 _instance;
        /// <summary>
        /// Instance never creates the object; it only returns the one made by Initialize.
        /// </summary>
        public static ElectrodeProgramV2 Instance
        {
            get
            {
                // Any use before Main or BatchMain has called Initialize fails here with
                // InvalidOperationException rather than returning null.
                if (_instance == null)
                {
                    throw new InvalidOperationException("ElectrodeProgramV2 must be initialized in Main() first.");
                }
                return _instance;
            }
        }

        /// <summary>
        /// Double-checked lazy creation: it returns the existing instance, or creates one under
        /// _lock, so concurrent callers all get the same object.
        /// </summary>
        public static ElectrodeProgramV2 Initialize()
        {
            // The unlocked first check avoids taking the lock on every call after the instance
            // exists.
            if (_instance == null)
            {
                lock (_lock)
                {
                    // The second check inside the lock stops a caller that waited on the lock from
                    // creating a second instance.
                    if (_instance == null)
                    {
                        _instance = new ElectrodeProgramV2();
                    }
                }
            }
            return _instance;
        }

        /// <summary>
        /// 安全读取 NX 当前工作部件 (Work Part)。
        /// </summary>
        public static bool TryGetWorkPart(out Part workPart, bool showMessage = true)
        {
            // The out value is set to null first so it is defined on every path, including when
            // reading the session throws.
            workPart = null;
            // A failure to read the work part is only written to debug output and is then treated
            // the same as having no work part.
            try
            {
                workPart = Session.GetSession().Parts.Work;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("获取工作部件失败: " + ex.Message + ex.StackTrace);
            }

            if (workPart != null)
            {
                return true;
            }


            // Callers pass showMessage false to probe for a work part silently, and they still get
            // false back.
            if (showMessage)
            {
                ShowMessageSafe("请先打开一个有效的工作部件。", NXMessageBox.DialogType.Information);
            }
            return false;
        }


        public static void WriteHostException(string context, Exception ex)
        {
            // Forwards to the bug log under the fixed "EXCEPTION" category, with the given context
            // text.
            ElectrodeProgramBugLogV2.WriteException("EXCEPTION", context, ex);
        }

        public static void InitializeCrashLog(string trigger)
        {
            // The trigger text is passed to the bug log as the label for this logging session.
            ElectrodeProgramBugLogV2.Initialize(trigger);
        }

        /// <summary>
        /// Read from the configuration on every access, so a changed template layer is picked up
        /// without restarting.
        /// </summary>
        private static int ElectrodeLayerNumber => ConfigData.Config.DefaultElectrodeProgramTemplate.ElectrodeLayer;
        private List<CompletedBatchElectrodeState> completedBatchProjectState;
        private string completedBatchCurrentPartPath;
        private string completedBatchCurrentPartName;
        public DormeTia.ElectrodeAttribute electrodeAttribute;
        private CAMSetup camSetup;
        private KinematicConfigurator kinematicConfigurator;
        // 每个电极对应一个 ElectrodeProgramData
        public ElectrodeProgramData electrode;
        // 每个电极对应一个 ElectrodeProgramAnalysis
        public ElectrodeProgramAnalysisV2 dataAnalysis;
        private ElectrodeProgramHelperV2 camHelper;
        /// <summary>多图批量场景：生成 / 后处理操作期间临时复制的刀库文件。</summary>
        public string ToolLibraryName;

        /// <summary>
        /// Static so that the open batch form outlives a single BatchMain call, and a second call
        /// can find it and bring it to the front.
        /// </summary>
        static ElectrodeBatchProgramFormV2 activeBatchForm;
        /// <summary>独立批量编程窗口模式：页面为常驻界面，不能调用 DialogResult / Dispose / Cleanup 终止路径。</summary>
        bool batchWindowMode = false;
        bool batchDisplaySwitchPending = false;

        public event Action OnElectrodeListUpdated;
        public CreateTextNodeData TextConfig { get; set; }

        /// <summary>最近一次批量操作的结果（为 null 表示尚未执行过批量生成/后处理）。</summary>
        public OperationBatchResultV2 LastOperationBatchResult { get; private set; }

        /// <summary>当前选中电极刚执行的批量操作是否失败（用于导航器节点标红提示）。</summary>
        public bool CurrentOperationBatchFailed =>
            LastOperationBatchResult != null
            && lastOperationBatchElectrodeIndex == electrodeState.CurrentIndex
            && !LastOperationBatchResult.IsSuccess;

        private bool FinishGenerate { get; set; }
        private CreateOperationScheme CreateOperationScheme { get; set; }

        /// <summary>
        /// 执行
        /// </summary>
        public static void Main()
        {
            // Stops the batch navigator monitor before the modal flow starts; BatchMain also stops
            // it on entry.
            ElectrodeBatchNavigatorMonitorV2.Stop();
            // A null dialog means no live dialog exists. The loop sets it back to null after every
            // Dispose, so the finally block only cleans up a dialog that is still open.
            var dialog = (ElectrodeProgramDialogV2)null;
            // The display and work parts are captured before any batch file is opened, so that
            // ReleaseBatchPartsAndReset can return NX to them when the session ends.
            Part displayPartBeforeBatch = null;
            Part originalWorkPart = null;
            // Together these two flags pick one of three exits in finally: batchCompleted resets
            // caches but keeps parts open, keepBatchSession leaves everything open, and if neither
            // is set the batch parts are released.
            bool batchCompleted = false;
            bool keepBatchSession = false;

            // The material trace log and the bug log both start with the same entry label.
            ElectrodeMaterialTraceLogV2.Begin("电极自动编程入口");
            ElectrodeProgramBugLogV2.Initialize("电极自动编程入口");
            try
            {

                displayPartBeforeBatch = Session.GetSession().Parts.Display;
                originalWorkPart = Session.GetSession().Parts.Work;
                Initialize();
                // A completed batch project is restored before the work part is added, so
                // SetCurrentByPart can point at that part inside the restored list.
                var restoredBatch = Instance.TryRestoreCompletedBatchProject();
                // An open work part joins the electrode list and becomes current after a restore.
                // With no work part and nothing restored, the user picks files instead, and an
                // empty pick returns at once. The finally block still runs on that return and
                // releases parts, because neither flag has been set.
                if (originalWorkPart != null)
                {
                    Instance.electrodeState.AddElectrode(originalWorkPart, false);
                    if (restoredBatch) Instance.electrodeState.SetCurrentByPart(originalWorkPart);
                }
                else if (!restoredBatch)
                {
                    Instance.GetElectrodeBodyFile();
                    if (Instance.electrodeState.PendingFiles.Count == 0)
                    {
                        return;
                    }
                }
                // Each pass opens any queued files, makes sure the current index is valid,
                // activates the current electrode when needed, shows the dialog and then
                // dispatches on the result. A continue shows the dialog again; a break goes to
                // finally.
                do
                {
                    var batchDisplayMoved = false;
                    // The whole queue is drained, including files added by the BatchElectrode
                    // branch on the previous pass. batchDisplayMoved records that opening files
                    // may have changed the displayed part.
                    while (Instance.electrodeState.PendingFiles.Count > 0)
                    {
                        var file = Instance.electrodeState.PendingFiles.Dequeue();
                        Instance.ProcessSingleElectrode(file);
                        batchDisplayMoved = true;
                    }
                    // This stops when every queued file failed to become an electrode and the list
                    // is still empty.
                    if (!Instance.electrodeState.HasElectrodes)
                    {
                        ShowMessageSafe("未能打开任何有效的批量电极部件。", NXMessageBox.DialogType.Information);
                        break;
                    }
                    // After deletions the current index can point past the end of the list. For
                    // example, with index 4 and a list of 3 items, the index is reset to 0.
                    if (!Instance.electrodeState.IsCurrentIndexValid)
                    {
                        Instance.electrodeState.CurrentIndex = 0;
                    }

                    // The current electrode is activated again only after new files were opened or
                    // when no dialog exists. The shortcut branch keeps a fresh dialog, so it skips
                    // activation. A failed activation ends the session.
                    if (batchDisplayMoved || dialog == null)
                    {
                        if (!Instance.TryActivateCurrentElectrode())
                        {
                            break;
                        }
                    }

                    // A dialog left alive by the Cancel or shortcut branches is reused; otherwise
                    // a new one is built.
                    dialog = dialog ?? new ElectrodeProgramDialogV2();
                    ElectrodeProgramBugLogV2.WriteStep("打开自动编程页面 | 电极数=" + Instance.electrodeState.ElectrodeList.Count.ToString(System.Globalization.CultureInfo.InvariantCulture)
                        + " | 当前图档=" + SafePartName(Session.GetSession().Parts.Work)
                        + " | 批量=" + (Instance.electrodeState.ElectrodeList.Count > 1 ? "是" : "否"));
                    // Show blocks until the user closes the dialog, and the flags read below
                    // describe what the user asked for.
                    var response = dialog.Show();
                    ElectrodeProgramBugLogV2.WriteStep("自动编程页面返回 | 响应=" + response
                        + " | 对话框结果=" + dialog.DialogResult
                        + " | 批量完成请求=" + dialog.BatchCompletionRequested
                        + " | 单件保存请求=" + dialog.SingleCompletionRequested
                        + " | 后处理请求=" + dialog.PostProcessRequested);

                    // 批量会话中途不做 CAM 写操作（SetProgramData/NavigatorRefresh 会在换图后访问已释放的 ONT）。
                    // 仅在真正退出时才同步导航器，避免一进入就闪退。
                    var isBatchMidSession = dialog.PendingElectrodeIndex >= 0
                        || dialog.PendingElectrodeDeletionIndices != null
                        || dialog.BatchCompletionRequested
                        || dialog.ShouldFinalizeSingleCompletion;  // 后处理完成请求也不在此处创建工序导航器
                    // In the middle of a batch session the navigator is only hidden. Outside one,
                    // TryHideNavigatorForCamMutation runs, and the text it returns is logged only
                    // when it is non-blank. Both paths run under the same UI lock.
                    if (isBatchMidSession)
                    {
                        ElectrodeProgramBugLogV2.WriteStep("跳过程序导航器同步（批量会话中途，避免换图后访问 ONT 闪退） | 部件=" + SafePartName(Session.GetSession().Parts.Work));
                        using (ElectrodeProgramCamNavigatorV2.AcquireUiLock("对话框关闭收尾"))
                        {
                            ElectrodeProgramCamNavigatorV2.HideNavigatorSafely();
                        }
                    }
                    else
                    {
                        using (ElectrodeProgramCamNavigatorV2.AcquireUiLock("对话框关闭收尾"))
                        {
                            ElectrodeProgramCamNavigatorV2.TryHideNavigatorForCamMutation(out var autoNavigatorRefreshed);
                            if (!string.IsNullOrWhiteSpace(autoNavigatorRefreshed))
                            {
                                ElectrodeProgramBugLogV2.Write("ONT", "对话框关闭收尾未同步工序导航器 | " + autoNavigatorRefreshed);
                            }
                        }
                    }

                    // A completion that was finished inside the dialog but closed with a response
                    // other than Ok is finalized against the current work part, and then the
                    // session ends. The dialog is disposed before the finalize step.
                    if (dialog.CompletedInCurrentDialog
                        && dialog.ShouldFinalizeSingleCompletion
                        && response != NXOpen.Selection.Response.Ok)
                    {
                        var completedPart = Session.GetSession().Parts.Work;
                        dialog.Dispose();
                        dialog = null;
                        if (!Instance.TryFinalizeSinglePreviewProgram(completedPart, out var finalizeIssue))
                        {
                            ShowMessageSafe("完成项目的预览清理或导航器刷新未完成：" + finalizeIssue,
                                NXMessageBox.DialogType.Warning);
                        }
                        break;
                    }

                    // Under an Ok response with the Ok flag, the requests are checked in a fixed
                    // order: deletions, batch completion, single finalize, post-process, electrode
                    // switch, shortcut, and otherwise plain finish. Any response that matches none
                    // of the branches below loops again with the same dialog.
                    if (response == NXOpen.Selection.Response.Ok && (dialog.DialogResult & DialogResultEnum.Ok) == DialogResultEnum.Ok)
                    {
                        // Deletion is checked first, so a dialog that also raised other requests
                        // only applies its removals on this pass.
                        if (dialog.PendingElectrodeDeletionIndices != null)
                        {
                            var deletionIndices = dialog.PendingElectrodeDeletionIndices;
                            // Dispose failures are swallowed so that a broken dialog cannot block
                            // the removal of electrodes.
                            try { dialog.Dispose(); }
                            catch (Exception) { }
                            dialog = null;
                            Instance.electrodeState.RemoveElectrodes(deletionIndices);
                            // The last batch result is cleared because removing electrodes shifts
                            // indices, and the stored electrode index would then mark the wrong
                            // node.
                            Instance.LastOperationBatchResult = null;
                            Instance.lastOperationBatchElectrodeIndex = -1;
                            // Deleting every electrode ends the session; otherwise the loop shows
                            // the dialog again.
                            if (!Instance.electrodeState.HasElectrodes)
                            {
                                break;
                            }
                            continue;
                        }

                        //项目图档完成(批量)
                        if (dialog.BatchCompletionRequested)
                        {
                            // The post-process request is read now because the dialog is disposed
                            // below, before the batch runs.
                            var postProcessRequested = dialog.PostProcessRequested;
                            NotifyBatchStart(Instance.electrodeState.ElectrodeList.Count);

                            ElectrodeBatchProjectResultV2 completedResult = null;
                            string prepareIssue = null;
                            try
                            {
                                // Batch generation needs the manufacturing application. If
                                // switching to it fails, an error is shown and the loop stops
                                // without disposing the dialog here; finally disposes it.
                                SwitchApplicationAndVerify("UG_APP_MANUFACTURING");
                            }
                            catch (Exception ex)
                            {
                                prepareIssue = ex.Message + ex.StackTrace;
                                ElectrodeProgramLogV2.WriteException("PROJECT", "批量生成前切换加工模块失败", ex);
                            }
                            if (prepareIssue != null)
                            {
                                ShowMessageSafe("批量生成前无法进入加工模块：" + prepareIssue,
                                    NXMessageBox.DialogType.Error);
                                break;
                            }

                            // The dialog is disposed and the navigator is released under one UI
                            // lock. If the release fails, the code throws out of the lock to the
                            // outer catch, which shows the message, and finally still runs.
                            using (ElectrodeProgramCamNavigatorV2.AcquireUiLock("完成项目收尾"))
                            {
                                try { dialog.Dispose(); }
                                catch (Exception) { }
                                dialog = null;
                                if (!ElectrodeProgramCamNavigatorV2.TryHideNavigatorForCamMutation(out var navigatorReleaseIssue))
                                {
                                    throw new InvalidOperationException(
                                        "无法在完成项目前释放工序导航器旧节点：" + navigatorReleaseIssue);
                                }
                                try
                                {
                                    // Exceptions from CompleteBatchProject are stored in
                                    // prepareIssue instead of being rethrown, so the abort is
                                    // reported through the listing window and a message box.
                                    completedResult = Instance.CompleteBatchProject();
                                }
                                catch (Exception ex)
                                {
                                    prepareIssue = ex.Message + ex.StackTrace;
                                    Debug.WriteLine("批量生成异常中止: " + ex);
                                    ElectrodeProgramLogV2.WriteException("PROJECT", "批量生成异常中止", ex);
                                }
                            }
                            if (prepareIssue != null)
                            {
                                WriteToListingWindow(
                                    new[] { "电极自动编程：批量生成异常中止。", "异常：" + prepareIssue });
                                ShowMessageSafe("电极自动编程 - 批量中止",
                                    "批量生成过程中出现异常，已停止：" + prepareIssue + Environment.NewLine
                                    + "详情见 NX 信息窗口与 ElectrodeProgramDebug.log。",
                                    NXMessageBox.DialogType.Error);
                                break;
                            }

                            // On failure the session stays open on the electrode that failed.
                            // FirstFailedIndex is used when it is 0 or more; otherwise the current
                            // index is used, clamped to at least 0, so an index of -1 becomes 0.
                            // With dialog null, the next pass activates that electrode.
                            if (!completedResult.IsSuccess)
                            {
                                NotifyBatchFinished(completedResult);
                                var failedIndex = completedResult.FirstFailedIndex >= 0
                                    ? completedResult.FirstFailedIndex
                                    : Math.Max(0, Instance.electrodeState.CurrentIndex);
                                Instance.electrodeState.CurrentIndex = failedIndex;
                                using (ElectrodeProgramCamNavigatorV2.AcquireUiLock("失败后续处理"))
                                {
                                    ElectrodeProgramCamNavigatorV2.HideNavigatorSafely();
                                }
                                continue;
                            }

                            // 主程序最终项目保存已由 CompleteBatchProject 执行。
                            // 后处理只按磁盘保存后的程序读取，避免未保存内存程序导致节点标红或安全关闭。
                            if (postProcessRequested)
                            {
                                ElectrodeProgramBugLogV2.WriteStep("批量后处理：进入 | 图档数="
                                    + Instance.electrodeState.ElectrodeList.Count);
                                var postProcessService = new ElectrodeProgramPostProcessServiceV2();
                                var postProcessResult = postProcessService.ProcessBatch(
                                    Instance.electrodeState.ElectrodeList,
                                    Instance.GetPageSnapshots(),
                                    ConfigData.Config.UploadElectrodeData,
                                    index => Instance.ActivateElectrode(index));
                                ElectrodeProgramBugLogV2.WriteStep("批量后处理：返回 | 成功="
                                    + postProcessResult.SuccessCount
                                    + " | 失败=" + postProcessResult.FailedCount);
                                NotifyBatchFinished(completedResult, postProcessResult.BuildSummary());
                            }
                            else
                            {
                                NotifyBatchFinished(completedResult);
                            }

                            // Setting batchCompleted makes finally keep the parts open, reset only
                            // the NX and CAM caches, and restore the navigator on the work part.
                            batchCompleted = true;
                            break;
                        }
                        // Captured before the single-finalize step below disposes the dialog.
                        var postProcessRequestedFromDialog = dialog.PostProcessRequested;
                        // 槽学习项目完成时可能已经在对话框流程中完成了项目保存。
                        // 只要该保存成功，即使还要打开后处理对话框，预览状态也不用于后续完成。
                        if (dialog.ShouldFinalizeSingleCompletion)
                        {
                            var completedPart = Session.GetSession().Parts.Work;
                            dialog.Dispose();
                            dialog = null;
                            var finalized = Instance.TryFinalizeSinglePreviewProgram(completedPart, out var finalizeIssue);
                            if (!finalized)
                            {
                                ShowMessageSafe("完成项目的预览清理或导航器刷新未完成：" + finalizeIssue,
                                    NXMessageBox.DialogType.Warning);
                            }
                            if (!finalized || !postProcessRequestedFromDialog)
                            {
                                break;
                            }
                        }

                        if (postProcessRequestedFromDialog)
                        {
                            // The index, the part and the page snapshot are all captured before
                            // the dialog is disposed. An invalid index falls back to the current
                            // work part.
                            var currentIndex = Instance.electrodeState.CurrentIndex;
                            var currentPart = Instance.electrodeState.IsCurrentIndexValid
                                ? Instance.electrodeState.ElectrodeList[currentIndex]
                                : Session.GetSession().Parts.Work;
                            var pageSnapshot = Instance.LoadPageState();
                            try { dialog?.Dispose(); } catch (Exception) { }
                            dialog = null;
                            bool postProcessActivated;
                            // The navigator is hidden and the target part is activated under one
                            // UI lock, so that post-processing starts from that part.
                            using (ElectrodeProgramCamNavigatorV2.AcquireUiLock("单图后处理激活图档"))
                            {
                                ElectrodeProgramCamNavigatorV2.HideNavigatorSafely();
                                postProcessActivated = Instance.ActivateElectrode(currentIndex);
                            }
                            if (!postProcessActivated)
                            {
                                ShowMessageSafe("后处理已停止：无法安全激活当前电极图档。",
                                    NXMessageBox.DialogType.Error);
                                break;
                            }
                            var postProcessResult = new ElectrodeProgramPostProcessServiceV2().Process(
                                currentIndex,
                                currentPart,
                                pageSnapshot,
                                GalnoZo.Config.ConfigData.Config.UploadElectrodeData);
                            // Only a result that succeeded with no warnings goes quietly to the
                            // listing log; any failure or warning is shown in a warning box.
                            // Either way the session ends.
                            if (postProcessResult.IsSuccess && !postProcessResult.HasWarnings)
                            {
                                PubTools.WriteListingLog(postProcessResult.BuildSummary());
                            }
                            else
                            {
                                ShowMessageSafe(postProcessResult.BuildSummary(), NXMessageBox.DialogType.Warning);
                            }
                            break;
                        }

                        // Switching electrodes only changes CurrentIndex. Because dialog is null,
                        // the next pass activates the new electrode before showing the dialog.
                        if (dialog.PendingElectrodeIndex >= 0)
                        {
                            var targetIndex = dialog.PendingElectrodeIndex;
                            try { dialog.Dispose(); }
                            catch (Exception) { }
                            dialog = null;

                            Instance.electrodeState.CurrentIndex = targetIndex;
                            continue;
                        }

                        // The shortcut runs before the old dialog is disposed, and a new dialog is
                        // built at once, so the next pass does not activate the electrode again.
                        if (dialog.HasPendingShortcutAction)
                        {
                            dialog.ExecutePendingShortcutAction();
                            try { dialog.Dispose(); }
                            catch (Exception) { }
                            dialog = new ElectrodeProgramDialogV2();
                            continue;
                        }

                        // A plain Ok finish keeps the batch parts open only when more than one
                        // electrode is loaded. With a single electrode, finally releases parts and
                        // restores the original display.
                        keepBatchSession = Instance.electrodeState.ElectrodeList.Count > 1;

                        break;
                    }
                    else if (response == NXOpen.Selection.Response.Ok && (dialog.DialogResult & DialogResultEnum.Edit) == DialogResultEnum.Edit)
                    {
                        // The program-order editor opens with the dialog's pending item. The loop
                        // then shows a new dialog and activates the electrode again, because
                        // dialog is null.
                        dialog.OpenProgramOrderViewEdit(dialog.PendingEditItem);
                        try { dialog.Dispose(); }
                        catch (Exception) { }
                        dialog = null;
                    }
                    else if (response == NXOpen.Selection.Response.Ok && (dialog.DialogResult & DialogResultEnum.BatchElectrode) == DialogResultEnum.BatchElectrode)
                    {
                        //批量加入选择的电极
                        try { dialog.Dispose(); }
                        catch (Exception) { }
                        dialog = null;
                        // Newly picked files go into the pending queue, and the next pass opens
                        // them before showing the dialog.
                        Instance.GetElectrodeBodyFile();
                    }
                    else if (response == NXOpen.Selection.Response.Ok && (dialog.DialogResult & DialogResultEnum.ColumnSetting) == DialogResultEnum.ColumnSetting)
                    {
                        // Both column-setting branches open their tree's settings only when the
                        // manager exists, then loop with a fresh dialog.
                        dialog.treeProgramManager?.ToSetting();
                        try { dialog.Dispose(); }
                        catch (Exception) { }
                        dialog = null;
                    }
                    else if (response == NXOpen.Selection.Response.Ok && (dialog.DialogResult & DialogResultEnum.ManuColumnSetting) == DialogResultEnum.ManuColumnSetting)
                    {
                        dialog.treeManager?.ToSetting();
                        try { dialog.Dispose(); }
                        catch (Exception) { }
                        dialog = null;
                    }
                    else if (response == NXOpen.Selection.Response.Cancel)
                    {//关闭

                        // Cancel with an empty working scheme exits without asking. Otherwise the
                        // user is asked to confirm: a result of 1 ends the session, and any other
                        // answer reopens a fresh dialog with the analysis flag cleared.
                        if (dialog.WorkingScheme?.CurrentScheme == null || dialog.WorkingScheme.CurrentScheme.Count == 0)
                        {
                            break;
                        }
                        UI theUI = UI.GetUI();
                        int resultSave = theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Question, ElectrodeProgramRes.Choosing_Cancel_Will_Not_Save_The_Operation);
                        if (resultSave == 1)
                        {
                            break;
                        }
                        dialog.Dispose();
                        dialog = new ElectrodeProgramDialogV2();
                        Instance.IsAnalysised = false;
                    }

                } while (true);
            }
            catch (Exception ex)
            {
                // The outer catch logs the error and shows it. Even a failure while showing the
                // message is swallowed, so nothing reaches NX; finally still runs after the
                // return.
                Debug.WriteLine("电极编程入口异常: " + ex);
                ElectrodeProgramBugLogV2.WriteException("EXCEPTION", "电极编程入口异常（已兜住，未抛给 NX）", ex);
                try
                {
                    ShowMessageSafe("电极编程已安全停止：" + ex.Message + ex.StackTrace, NXMessageBox.DialogType.Error);
                }
                catch (Exception) { }
                return;
            }
            finally
            {
                // Cleanup and Dispose are guarded separately, so a failure in one does not skip
                // the other.
                ElectrodeProgramBugLogV2.WriteStep("收尾：开始（批量完成=" + batchCompleted + "）");
                try
                {
                    dialog?.Cleanup();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("清理电极编程对话框失败: " + ex.Message + ex.StackTrace);
                    ElectrodeProgramBugLogV2.WriteException("EXCEPTION", "收尾：清理对话框失败（已兜住）", ex);
                }

                try { dialog?.Dispose(); }
                catch (Exception ex)
                {
                    Debug.WriteLine("释放电极编程对话框失败: " + ex.Message + ex.StackTrace);
                    ElectrodeProgramBugLogV2.WriteException("EXCEPTION", "收尾：释放对话框失败（已兜住）", ex);
                }

                ElectrodeProgramBugLogV2.WriteStep("收尾：对话框已释放，准备释放批量图档并复位");
                // A completed batch keeps the project list snapshot and the opened parts, and only
                // the session state is reset.
                if (batchCompleted)
                {
                    try
                    {
                        _instance?.ResetSessionStateAfterCompletedBatch();
                        ElectrodeProgramBugLogV2.WriteStep("收尾：批量完成，保留项目列表快照与已打开图档，仅复位 NX/CAM 缓存 | 当前显示部件="
                            + SafePartName(Session.GetSession().Parts.Display));
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("复位电极编程会话状态失败: " + ex);
                        ElectrodeProgramBugLogV2.WriteException("EXCEPTION", "收尾：复位会话状态失败（已兜住，未抛给 NX）", ex);
                    }
                }
                else if (!keepBatchSession)
                {
                    // Releases the batch parts and returns display and work to the parts captured
                    // at entry; those can be null if the session had none.
                    try
                    {
                        _instance?.ReleaseBatchPartsAndReset(displayPartBeforeBatch, originalWorkPart);
                        ElectrodeProgramBugLogV2.WriteStep("收尾：批量图档释放完成 | 当前显示部件="
                            + SafePartName(Session.GetSession().Parts.Display)
                            + " | 当前工作部件=" + SafePartName(Session.GetSession().Parts.Work));
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("收尾释放批量图档失败: " + ex);
                        ElectrodeProgramBugLogV2.WriteException("EXCEPTION", "收尾释放批量图档失败（已兜住，未抛给 NX）", ex);
                    }
                }
                else
                {
                    ElectrodeProgramBugLogV2.WriteStep("收尾：保留批量会话（不释放批量图档）");
                }

                ElectrodeProgramBugLogV2.WriteStep("收尾：补刷挂起的导航器刷新");
                // Any navigator refresh that was deferred during the session is flushed here, for
                // every exit path.
                try { ElectrodeProgramCamNavigatorV2.TryFlushNow("main-finally"); }
                catch (Exception ex)
                {
                    Debug.WriteLine("收尾刷新工序导航器失败: " + ex);
                    ElectrodeProgramBugLogV2.WriteException("EXCEPTION", "收尾刷新工序导航器失败（已兜住，未抛给 NX）", ex);
                }

                // After a completed batch, the operation navigator is restored only when the work
                // part has a CAM setup with a non-null tag; otherwise it is hidden. A failed or
                // throwing restore becomes a warning, because the project has already been saved.
                if (batchCompleted)
                {
                    try
                    {
                        var ownerPart = Session.GetSession().Parts.Work;
                        var camSetup = ownerPart?.CAMSetup;
                        ElectrodeProgramBugLogV2.WriteStep("收尾：批量完成后显示工序树 | 部件=" + SafePartName(ownerPart)
                            + " | 有CAM组装=" + (camSetup != null && camSetup.Tag != NXOpen.Tag.Null ? "是" : "否"));
                        if (ownerPart != null && camSetup != null && camSetup.Tag != NXOpen.Tag.Null)
                        {
                            if (!ElectrodeProgramCamNavigatorV2.TryRestoreAfterCompletedBatch(ownerPart, camSetup, out var issue))
                            {
                                ShowMessageSafe("批量项目已保存，但工序导航器未能自动显示：" + issue,
                                    NXMessageBox.DialogType.Warning);
                            }
                        }
                        else
                        {
                            ElectrodeProgramCamNavigatorV2.HideNavigatorSafely();
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("批量完成后进入加工模块失败: " + ex);
                        ElectrodeProgramBugLogV2.WriteException("EXCEPTION", "批量完成后显示工序树失败（已兜住，未抛给 NX）", ex);
                        ShowMessageSafe("批量项目已保存，但工序导航器未能自动显示：" + ex.Message,
                            NXMessageBox.DialogType.Warning);
                    }
                }
                ElectrodeProgramBugLogV2.WriteStep("收尾：结束，自动编程流程返回 NX");
            }
        }

        /// <summary>
        /// 独立非模态批量编程入口。初始化 V2 后显示常驻 WinForm，绝不打开 NX 对话框。
        /// </summary>
        public static void BatchMain()
        {
            // Only one batch form exists at a time. A repeat call brings it to the front when it
            // is visible, and otherwise returns without doing anything.
            if (activeBatchForm != null && !activeBatchForm.IsDisposed)
            {
                if (activeBatchForm.Visible) activeBatchForm.BringToFront();
                return;
            }
            ElectrodeMaterialTraceLogV2.Begin("批量电极自动编程入口");
            ElectrodeBatchNavigatorMonitorV2.Stop();
            ElectrodeProgramBugLogV2.Initialize("批量电极自动编程入口");
            try
            {
                var session = Session.GetSession();
                var originalDisplayPart = session.Parts.Display;
                var originalWorkPart = session.Parts.Work;
                // Batch window mode is switched on before the form is built, and the close handler
                // switches it off again.
                Initialize();
                Instance.batchWindowMode = true;
                // The restore and work-part steps match Main. No file picker is shown here, so an
                // empty list stays empty.
                var restored = Instance.TryRestoreCompletedBatchProject();
                if (originalWorkPart != null)
                {
                    Instance.electrodeState.AddElectrode(originalWorkPart, false);
                    if (restored) Instance.electrodeState.SetCurrentByPart(originalWorkPart);
                }

                var form = new ElectrodeBatchProgramFormV2(Instance);
                activeBatchForm = form;
                // Both values are captured by the event handlers and the close handler, so closing
                // sees the result of the last generate or post-process run. For example, a
                // successful generate followed by a failed post-process leaves completed false.
                var completed = false;
                ElectrodeBatchProjectResultV2 completedProjectResult = null;
                form.EditSchemeRequested += OpenBatchSchemeEditor;
                form.GenerateRequested += requestedGenerationIndices =>
                {
                    // A null index set becomes an empty array. Generate starts completion without
                    // post-processing, and PostProcess does the reverse.
                    completed = ExecuteBatchNonModal(requestedGenerationIndices ?? new int[0],
                        postProcessRequested: false, beginCompletion: true,
                        completedResult: out completedProjectResult, hostForm: form);
                };
                form.PostProcessRequested += postProcessIndices =>
                {
                    completed = ExecuteBatchNonModal(postProcessIndices ?? new int[0],
                        postProcessRequested: true, beginCompletion: false,
                        completedResult: out completedProjectResult, hostForm: form);
                };
                form.FormClosed += OnBatchWindowClosed;
                // Show is non-modal, so BatchMain returns while the form stays open, and the
                // cleanup runs later in OnBatchWindowClosed.
                form.Show();
                // When the form closes, its handlers are detached and the last batch result is
                // cleared. After a completed run, the Teamcenter export is finalized first and
                // then the session state is reset.
                void OnBatchWindowClosed(object sender, EventArgs args)
                {
                    form.EditSchemeRequested -= OpenBatchSchemeEditor;
                    form.FormClosed -= OnBatchWindowClosed;
                    Instance.LastOperationBatchResult = null;
                    Instance.lastOperationBatchElectrodeIndex = -1;
                    try
                    {
                        if (completed)
                        {
                            ElectrodeProgramBugLogV2.WriteStep("独立批量窗口关闭前完成 Teamcenter 导出收口");
                            ElectrodeTeamcenterExportBatchSession.FinalizeCompletedBatch(completedProjectResult);
                        }
                        if (completed)
                        {
                            // The mode check makes the reset run at most once, because the flag is
                            // cleared before ResetSessionStateAfterCompletedBatch.
                            if (Instance.batchWindowMode)
                            {
                                Instance.batchWindowMode = false;
                                Instance.ResetSessionStateAfterCompletedBatch();
                            }
                            Instance.AddDebugLine("方案编辑: 生成完成，批量窗口关闭前保持项目与图档打开 | 部件="
                                + SafePartName(Session.GetSession().Parts.Work));
                        }
                        else
                        {
                            Instance.AddDebugLine("方案编辑: 关闭批量窗口，保持现有项目/图档/导航器不变");
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("关闭独立批量窗口失败: " + ex.Message + ex.StackTrace);
                        ElectrodeProgramBugLogV2.WriteException("EXCEPTION", "关闭独立批量窗口失败（已兜住，未抛给 NX）", ex);
                    }
                    finally
                    {
                        // The static form reference and the mode are cleared even when finalizing
                        // throws, so the next BatchMain call opens a new form.
                        activeBatchForm = null;
                        Instance.batchWindowMode = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors during setup are logged and shown, and the static form and mode are
                // cleared so that BatchMain can be tried again.
                ElectrodeProgramBugLogV2.WriteException("EXCEPTION", "独立批量编程入口异常", ex);
                ShowMessageSafe(string.Format(ElectrodeProgramRes.BatchGenerationStopped, ex.Message),
                    NXMessageBox.DialogType.Error);
                Instance.batchWindowMode = false;
                activeBatchForm = null;
            }
        }

        /// <summary>独立批量窗口请求编辑方案：激活同一电极并复用主编程页面。</summary>
        internal bool PrepareElectrodeForSchemeEditing(int index)
        {
            // Returns false when the electrode cannot be selected for display. Otherwise the work
            // part is fully loaded and its CAM setup is ensured, in that order.
            if (!SelectElectrodeForDisplay(index)) return false;
            var workPart = Session.GetSession().Parts.Work;
            EnsurePartFullyLoaded(workPart);
            var camSetup = EnsureCamSetup();
            // A missing CAM setup throws instead of returning false, so the caller sees a
            // preparation error rather than a simple refusal.
            if (camSetup == null || camSetup.Tag == Tag.Null)
                throw new InvalidOperationException(ElectrodeProgramRes.BatchPrepareAssembly);
            ElectrodeProgramBugLogV2.WriteStep("方案编辑：目标图档和 CAM 组装已就绪 | 部件=" + SafePartName(workPart));
            return true;
        }

        /// <summary>同步批量窗口看到的 NX 打开图档；根部件与用户显示位置保持不变。</summary>
        internal int[] SynchronizeBatchOpenParts()
        {
            var session = Session.GetSession();
            var before = electrodeState.CurrentIndex;
            // Every part open in the session, plus the work part, is passed in, and the indices of
            // electrodes no longer open come back.
            var removed = electrodeState.SynchronizeOpenParts(session.Parts.Cast<Part>().ToArray(), session.Parts.Work);
            // Caches, analysis and TextConfig are rebuilt only when something was removed or the
            // current index moved, so a no-op sync leaves the current state alone.
            if (removed.Length > 0 || before != electrodeState.CurrentIndex)
            {
                InvalidateNxObjectCaches();
                ResetAnalysisState();
                TextConfig = electrodeState.GetTextConfig(electrodeState.CurrentIndex);
                ElectrodeProgramBugLogV2.WriteStep("批量图档同步 | 移除序号=" + string.Join(",", removed)
                    + " | 当前序号=" + electrodeState.CurrentIndex);
            }
            return removed;
        }

        /// <summary>
        /// 从独立编程窗口删除电极时逐个关闭 V2 独占打开且最终未改变的图档，
        /// 避免残留的 CAM root 驱动已退役的工序导航器。
        /// </summary>
        public IReadOnlyList<string> RemoveBatchElectrodesAndClose(IEnumerable<int> indices)
        {
            // The indices are normalized: a null set becomes empty, duplicates and out-of-range
            // values are dropped, and the rest are sorted. For example, {3,1,3,-2,9} with 5
            // electrodes becomes [1,3].
            var orderedIndices = (indices ?? Enumerable.Empty<int>())
                .Distinct()
                .Where(index => index >= 0 && index < electrodeState.ElectrodeList.Count)
                .OrderBy(index => index)
                .ToArray();
            var issues = new List<string>();
            // An empty selection returns an empty issue list without touching NX.
            if (orderedIndices.Length == 0) return issues;

            var selectedSet = new HashSet<int>(orderedIndices);
            // When a selected part is the display or work part, the first open electrode that is
            // not selected is activated first. If no such electrode exists, the value is -1 and
            // the code goes on without switching; a failed activation cancels the whole removal.
            if (orderedIndices.Any(index => IsDisplayOrWorkPart(electrodeState.ElectrodeList[index])))
            {
                var retainedIndex = Enumerable.Range(0, electrodeState.ElectrodeList.Count)
                    .Where(index => !selectedSet.Contains(index) && IsPartOpen(electrodeState.ElectrodeList[index]))
                    .DefaultIfEmpty(-1)
                    .First();
                if (retainedIndex >= 0 && !ActivateElectrode(retainedIndex))
                {
                    issues.Add("无法先切换到保留的电极图档，已取消删除。");
                    return issues;
                }
            }
            // The navigator has to be released before any part is closed; otherwise nothing is
            // removed.
            if (!ElectrodeProgramCamNavigatorV2.TryHideNavigatorForCamMutation(out var navigatorIssue))
            {
                issues.Add("无法切回部件导航器，已取消删除：" + navigatorIssue);
                return issues;
            }

            var removable = new List<int>();
            // Each part is handled on its own: a tag read failure keeps it listed with an issue,
            // and a part that is already closed is forgotten and removed without a Close call.
            foreach (var index in orderedIndices)
            {
                var part = electrodeState.ElectrodeList[index];
                var name = SafePartName(part) ?? "序号 " + index;
                NXOpen.Tag tag;
                try { tag = part?.Tag ?? NXOpen.Tag.Null; }
                catch (Exception ex)
                {
                    issues.Add(name + "：无法读取图档标识：" + ex.Message);
                    continue;
                }
                if (tag == NXOpen.Tag.Null || !IsPartTagOpen(tag))
                {
                    electrodeState.ForgetClosedOwnedPart(part, tag);
                    removable.Add(index);
                    continue;
                }
                try
                {
                    ElectrodeProgramBugLogV2.WriteStep("批量窗口删除电极：关闭图档 BEGIN | " + name);
                    // The whole tree is not closed, and modified parts follow the session's saved
                    // responses, so the user can be prompted or refuse.
                    part.Close(BasePart.CloseWholeTree.False,
                        BasePart.CloseModified.UseResponses, null);
                }
                catch (Exception ex)
                {
                    // If Close throws but the part is no longer open, that counts as closed and
                    // the code carries on. Only a part that is still open is kept with an issue.
                    if (IsPartTagOpen(tag))
                    {
                        issues.Add(name + "：NX 未关闭图档，可能已取消保存提示或存在引用。 " + ex.Message);
                        ElectrodeProgramBugLogV2.WriteException("PART", "批量窗口删除电极：关闭失败 | " + name, ex);
                        continue;
                    }
                }
                // Even a Close that does not throw is checked again, because the part may still be
                // open.
                if (IsPartTagOpen(tag))
                {
                    issues.Add(name + "：图档仍处于打开状态，已保留在列表中。");
                    continue;
                }
                ElectrodeProgramBugLogV2.WriteStep("批量窗口删除电极：图档已关闭 | " + name);
                electrodeState.ForgetClosedOwnedPart(part, tag);
                removable.Add(index);
            }
            // Removals are applied together after the loop, so the indices stay valid while the
            // loop runs. The returned list is empty when every selected part was removed.
            if (removable.Count > 0) electrodeState.RemoveElectrodes(removable);
            return issues;
        }

        /// <summary>
        /// Scans the parts open in the session for a matching tag. If the scan throws, it returns
        /// true, so the caller keeps that part as still open.
        /// </summary>
        private static bool IsPartTagOpen(NXOpen.Tag tag)
        {
            try
            {
                foreach (Part part in (TaggedObjectCollection)Session.GetSession().Parts)
                {
                    if (part != null && part.Tag == tag) return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ElectrodeProgramBugLogV2.WriteException("PART", "批量窗口删除电极：核验图档关闭状态失败", ex);
                return true;
            }
        }

        /// <summary>
        /// One list instance is reused and cleared on every call, so earlier returned results
        /// change too.
        /// </summary>
        public List<ElectrodeDisplay> GetElectrodeDisplays()
        {
            if (displays == null)
            {
                this.displays = new List<ElectrodeDisplay>();
            }
            displays.Clear();
            for (int i = 0; i < electrodeState.ElectrodeList.Count; i++)
            {
                var electrode = electrodeState.ElectrodeList[i];
                // Closed parts are skipped, so row positions can differ from electrode indices.
                // For example, with electrodes 0, 1 and 2 and part 1 closed, the result has two
                // rows, for 0 and 2.
                if (!IsPartOpen(electrode)) continue;  // 已关闭的图档自动跳过
                var electrodeDisplay = new ElectrodeDisplay()
                {
                    Name = electrode.Name,
                    Part = electrode,
                    State = electrodeState.GetStatus(i),
                    IsConfigured = !string.IsNullOrWhiteSpace(electrodeState.GetPageState(i)),
                };
                displays.Add(electrodeDisplay);
            }
            return displays;
        }

        public void GetCurrentElectrode()
        {
            // Activates the current electrode and ignores whether the activation succeeded.
            TryActivateCurrentElectrode();
        }
    }
}
