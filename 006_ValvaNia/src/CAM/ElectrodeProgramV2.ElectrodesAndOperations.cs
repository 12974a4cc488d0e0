/*
 * Handles three jobs for the electrode CAM program: switching the active electrode part in NX,
 * loading electrode files into the electrode list, and creating preview and project CAM operations
 * on the current part. ActivateElectrode sets the shared electrodeState index and calls
 * TryActivateCurrentElectrode. That method wraps ActivateCurrentElectrodeCore in a navigator
 * part-switch bracket, and the core closes other plugin-owned parts, enters Manufacturing and
 * rebuilds camSetup. CreatePreviewOperation runs the generator under an undo mark and rolls back
 * anything not committed. CreateOperation builds one program group per enabled spark-gap stage
 * through CreateStageOperations and GetOrCreateStageGroup. Fields such as camSetup, camHelper,
 * batchWindowMode and batchDisplaySwitchPending are shared across these paths and are reset or
 * replaced at each part switch.
 */
using GalnoZo.CAM;
using GalnoZo.Config;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Operation = NXOpen.CAM.Operation;
using NXObject = NXOpen.NXObject;
using NXOpen.SIM;
using WinForms = System.Windows.Forms;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 电极加工程序 V2：作业上下文、部件切换和组装均由本类拥有。
    /// </summary>
    public partial class ElectrodeProgramV2
    {
        /// <summary>
        /// Activates the electrode at CurrentIndex and returns false for an invalid index or a
        /// closed part. The core work sits between BeginPartSwitch and exactly one closing call.
        /// EndPartSwitch runs only when the core succeeded and both the work part and camSetup are
        /// non-null. In every other case, including an exception thrown by the core,
        /// AbortPartSwitch runs instead.
        /// </summary>
        private bool TryActivateCurrentElectrode()
        {
            if (!electrodeState.IsCurrentIndexValid) return false;

            NXOpen.Part targetPart = electrodeState.ElectrodeList[electrodeState.CurrentIndex];
            if (!IsPartOpen(targetPart))
            {
                ShowMessageSafe("当前电极部件已关闭，请重新选择。", NXOpen.NXMessageBox.DialogType.Warning);
                return false;
            }

            ElectrodeProgramCamNavigatorV2.BeginPartSwitch();
            bool success = false;
            NXOpen.Part completedPart = null;
            // Computed before the core runs, because the core changes the display and work parts.
            // A pending switch left by a batch-mode open counts as a switch even when NX already
            // shows the target part.
            bool partOrApplicationSwitching = batchDisplaySwitchPending
                                              || !IsSamePart(NXOpen.Session.GetSession().Parts.Display, targetPart)
                                              || !IsSamePart(NXOpen.Session.GetSession().Parts.Work, targetPart);
            // The pending flag is cleared before the attempt, so one batch open feeds exactly one
            // activation, whether that activation succeeds or fails.
            batchDisplaySwitchPending = false;
            ElectrodeProgramBugLogV2.WriteStep("激活图档 | 序号=" + electrodeState.CurrentIndex.ToString(CultureInfo.InvariantCulture)
                                                    + " | 部件=" + SafePartName(targetPart)
                                                    + " | 换图=" + (partOrApplicationSwitching ? "是" : "否"));
            try
            {
                success = ActivateCurrentElectrodeCore(targetPart, out completedPart);
                return success;
            }
            finally
            {
                if (success && completedPart != null && camSetup != null)
                    ElectrodeProgramCamNavigatorV2.EndPartSwitch(completedPart, camSetup, partOrApplicationSwitching);
                else ElectrodeProgramCamNavigatorV2.AbortPartSwitch();
            }
        }

        /// <summary>
        /// Does nothing for null or for a part that is already fully loaded. Otherwise it calls
        /// LoadFully and disposes the returned status. Any exception is logged and swallowed, so
        /// callers go on as if the load had worked. If the failure happens before the name is read,
        /// the log shows "&lt;未知&gt;".
        /// </summary>
        private static void EnsurePartFullyLoaded(NXOpen.Part part)
        {
            if (part == null) return;
            string partName = null;
            try
            {
                if (part.IsFullyLoaded) return;
                partName = part.Name;
                ElectrodeProgramLogV2.Write("PART", "部件处于部分加载状态，执行 LoadFully | 部件=" + partName);
                NXOpen.PartLoadStatus loadStatus = part.LoadFully();
                loadStatus?.Dispose();
                ElectrodeProgramLogV2.Write("PART", "LoadFully 完成 | 部件=" + partName + " | IsFullyLoaded=" + part.IsFullyLoaded);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("确保电极部件完全加载失败: " + ex);
                ElectrodeProgramLogV2.WriteException("PART", "确保电极部件完全加载失败 | 部件=" + (partName ?? "<未知>"), ex);
            }
        }

        /// <summary>
        /// The order matters. Other managed parts are closed first (outside the batch window).
        /// Outside Manufacturing, the target is displayed and its CAM setup is created before the
        /// module switch. After the switch, cached state is reset, the target is activated if
        /// still needed, and the work part is checked again after every step that could change it.
        /// </summary>
        private bool ActivateCurrentElectrodeCore(NXOpen.Part currentPart, out NXOpen.Part activeWorkPart)
        {
            // Set to null first, so every early false return leaves it null and
            // TryActivateCurrentElectrode then aborts the navigator switch.
            activeWorkPart = null;
            NXOpen.Session session = NXOpen.Session.GetSession();
            // Captured before any part is closed. If the first SetActiveDisplay (outside
            // Manufacturing) completes, the flag is cleared so the second activation after the
            // module switch is skipped.
            bool needActivate = !IsSamePart(session.Parts.Display, currentPart)
                                || !IsSamePart(session.Parts.Work, currentPart);

            // Every managed part except the target is closed, but not in the batch window, whose
            // list keeps its parts open. A close failure is logged and the loop moves on.
            NXOpen.Part[] managedPartsToClose = electrodeState.GetOwnedPartsSnapshot()
                .Where(part => !batchWindowMode && !ReferenceEquals(part, currentPart))
                .ToArray();
            // Each still-open part is closed on its own, with a response list that names only that
            // part and uses CloseModified, so a modified part is closed too. Both NX status
            // objects are disposed whether or not the close throws.
            foreach (NXOpen.Part managedPart in managedPartsToClose)
            {
                if (!IsPartOpen(managedPart)) continue;
                NXOpen.PartCloseResponses responses = null;
                NXOpen.PartCloseStatus closeStatus = null;
                try
                {
                    responses = session.Parts.NewPartCloseResponses();
                    responses.Add(managedPart, NXOpen.BasePart.CloseModified.CloseModified, managedPart);
                    ElectrodeProgramLogV2.Write("PART", "关闭上一电极图档 | 插件托管=是 | 部件=" + SafePartName(managedPart));
                    session.Parts.CloseAll(responses, out closeStatus);
                }
                catch (Exception ex)
                {
                    ElectrodeProgramLogV2.WriteException("PART", "关闭上一电极图档失败 | 部件=" + SafePartName(managedPart), ex);
                }
                finally
                {
                    closeStatus?.Dispose();
                    responses?.Dispose();
                }
            }
            // In batch window mode the predicate is false for every part, so no owned part is
            // removed from the state.
            electrodeState.RemoveOwnedParts(part => !batchWindowMode && IsPartOpen(part) && !ReferenceEquals(part, currentPart));

            // Activation before the module switch happens only outside Manufacturing. Batch mode
            // uses AllowAdditional so earlier windows stay open; otherwise ReplaceExisting is
            // used. An exception here is not caught in this method and propagates to the caller.
            if (needActivate
                && !string.Equals(session.ApplicationName, "UG_APP_MANUFACTURING", StringComparison.OrdinalIgnoreCase))
            {
                NXOpen.PartLoadStatus loadStatus = null;
                try
                {
                    session.Parts.SetActiveDisplay(currentPart, batchWindowMode
                        ? NXOpen.DisplayPartOption.AllowAdditional
                        : NXOpen.DisplayPartOption.ReplaceExisting,
                        NXOpen.PartDisplayPartWorkPartOption.UseLast, out loadStatus);
                    needActivate = false;
                }
                finally
                {
                    loadStatus?.Dispose();
                }
            }

            // Outside Manufacturing the target must already be both work and display part. It is
            // then fully loaded and gets a valid CAM setup before the module switch. A failure
            // throws out of this method instead of returning false.
            if (!string.Equals(session.ApplicationName, "UG_APP_MANUFACTURING", StringComparison.OrdinalIgnoreCase))
            {
                if (!IsSamePart(session.Parts.Work, currentPart)
                    || !IsSamePart(session.Parts.Display, currentPart))
                    throw new InvalidOperationException("初始化加工环境前，目标电极未成为当前工作图档。");
                EnsurePartFullyLoaded(currentPart);
                ElectrodeProgramBugLogV2.WriteStep("进入加工前准备 CAM 组装 | 部件=" + SafePartName(currentPart));
                NXOpen.CAM.CAMSetup readyCamSetup = EnsureCamSetup();
                if (readyCamSetup == null || readyCamSetup.Tag == NXOpen.Tag.Null)
                    throw new InvalidOperationException("进入加工前无法创建有效的 CAM 组装。");
                ElectrodeProgramBugLogV2.WriteStep("进入加工前 CAM 组装已就绪 | 部件=" + SafePartName(currentPart));
            }

            // 完整初始化 Manufacturing，使 LIST_VIEW_HOST 拥有活动外部主机；
            // 此后只能在 HOST_DETACHED 事务中释放及恢复整个导航器主机。
            try { SwitchApplicationAndVerify("UG_APP_MANUFACTURING"); }
            catch (Exception ex)
            {
                ShowMessageSafe("无法进入加工模块：" + ex.Message, NXOpen.NXMessageBox.DialogType.Error);
                return false;
            }

            // After the switch into Manufacturing, every cached analysis result and CAM object is
            // dropped, so nothing from the previous part is reused. Because camSetup is null from
            // here on, any later false return makes TryActivateCurrentElectrode abort the
            // navigator switch.
            ResetAnalysisState();
            bodiesOnElectrodeLayer = Array.Empty<NXOpen.Body>();
            camSetup = null;
            camHelper = null;
            kinematicConfigurator = null;

            // 此时目标部件仍未成为列表当前图档；OpenActive 可立即分配动态窗口及视图，
            // 后续换图不会擦除 新建列表。
            NXOpen.PartLoadStatus loadStatus2 = null;
            try
            {
                // This branch runs only when the first activation was skipped, which happens when
                // the session was already in Manufacturing. The navigator is prepared before the
                // display changes.
                if (needActivate)
                {
                    PrepareNavigatorForCamPartSwitch(session);
                    session.Parts.SetActiveDisplay(currentPart, batchWindowMode
                        ? NXOpen.DisplayPartOption.AllowAdditional
                        : NXOpen.DisplayPartOption.ReplaceExisting,
                        NXOpen.PartDisplayPartWorkPartOption.UseLast, out loadStatus2);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("激活当前电极部件失败: " + ex);
                ShowMessageSafe("无法激活当前电极部件：" + ex.Message + ex.StackTrace, NXOpen.NXMessageBox.DialogType.Error);
                return false;
            }
            finally
            {
                loadStatus2?.Dispose();
            }

            // Confirms that NX actually made the target the work part. A different part, or none,
            // stops the activation with an error message.
            if (!TryGetWorkPart(out activeWorkPart, false)
                || !IsSamePart(activeWorkPart, currentPart))
            {
                ShowMessageSafe("当前电极未能成为工作部件，操作已停止。", NXOpen.NXMessageBox.DialogType.Error);
                return false;
            }

            // V2 使用活动图档 + 显式 CAMSetup；禁止调用 new_part 以免离开图档驱动上下文
            EnsurePartFullyLoaded(currentPart);
            RefreshElectrodeLayerBodies();
            // The template name is fixed here before EnsureCamSetup runs. Every CreateProgram call
            // in this file later reads it.
            config.AutoCamTemplateFileName = "LanrelorCamV1";

            try
            {
                // The setup is created first, Manufacturing is entered and verified again, and the
                // work part is rechecked because the switch could change it. The final setup
                // prefers the work part's own CAMSetup and falls back to EnsureCamSetup when that
                // is null.
                camSetup = EnsureCamSetup();
                if (camSetup == null || camSetup.Tag == NXOpen.Tag.Null)
                {
                    throw new InvalidOperationException("NX 未能为当前电极创建有效的 CAM Setup。");
                }

                SwitchApplicationAndVerify("UG_APP_MANUFACTURING");
                if (!TryGetWorkPart(out activeWorkPart, false)
                    || !IsSamePart(activeWorkPart, currentPart))
                {
                    throw new InvalidOperationException("进入加工模块后当前工作部件发生变化。");
                }

                camSetup = activeWorkPart.CAMSetup ?? EnsureCamSetup();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("初始化当前电极 CAM 失败: " + ex);
                ShowMessageSafe("当前电极 CAM 初始化失败：" + ex.Message + ex.StackTrace, NXOpen.NXMessageBox.DialogType.Error);
                return false;
            }

            // The tool library name is cleared and the text config of the newly active index is
            // loaded. The result is true only when a CAM setup exists.
            ToolLibraryName = string.Empty;
            TextConfig = electrodeState.GetTextConfig(electrodeState.CurrentIndex);
            return camSetup != null;
        }
        /// <summary>
        /// Changes the display and work part to a list entry without changing the application
        /// module. It returns false for an out-of-range index or a closed part. A navigator bracket
        /// is opened only for a real part change, and it always ends with AbortPartSwitch, never
        /// EndPartSwitch. Caches and analysis state are reset only when the part actually changed.
        /// </summary>
        internal bool SelectElectrodeForDisplay(int index)
        {
            if (index < 0 || index >= electrodeState.ElectrodeList.Count) return false;
            NXOpen.Part part = electrodeState.ElectrodeList[index];
            if (!IsPartOpen(part)) return false;
            NXOpen.Session session = NXOpen.Session.GetSession();
            bool partSwitch = !IsSamePart(session.Parts.Work, part)
                              || !IsSamePart(session.Parts.Display, part);
            if (partSwitch) ElectrodeProgramCamNavigatorV2.BeginPartSwitch();
            try
            {
                if (partSwitch) PrepareNavigatorForCamPartSwitch(session);
                ElectrodeListPartActivationV2.Activate(session, part);
                if (partSwitch) { ResetAnalysisState(); InvalidateNxObjectCaches(); }
                electrodeState.CurrentIndex = index;
                TextConfig = electrodeState.GetTextConfig(electrodeState.CurrentIndex);
                ElectrodeProgramBugLogV2.WriteStep("列表选中电极（不切换应用模块） | 部件=" + SafePartName(part)
                                                    + " | 模块=" + session.ApplicationName);
                return true;
            }
            catch (Exception ex)
            {
                // After a failed switch, CurrentIndex is realigned to whichever listed part NX now
                // has as work part, so the index does not point at a part that was never shown.
                electrodeState.CurrentIndex = electrodeState.IndexOfPart(session.Parts.Work);
                WriteHostException("列表切换图档失败", ex);
                ShowMessageSafe("无法切换所选图档：" + ex.Message, NXOpen.NXMessageBox.DialogType.Error);
                return false;
            }
            finally
            {
                if (partSwitch) ElectrodeProgramCamNavigatorV2.AbortPartSwitch();
            }
        }

        /// <summary>
        /// 根据索引加载电极
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool ActivateElectrode(int index)
        {
            if (index < 0 || index >= electrodeState.ElectrodeList.Count)
            {
                return false;
            }

            // CurrentIndex is set before activation because TryActivateCurrentElectrode reads it.
            // If activation returns false or throws, the finally block resyncs the index to the
            // work part and clears the object caches and analysis state, so the state again
            // matches what NX shows.
            electrodeState.CurrentIndex = index;
            bool success = false;
            try
            {
                success = TryActivateCurrentElectrode();
                return success;
            }
            finally
            {
                if (!success)
                {
                    electrodeState.CurrentIndex = electrodeState.IndexOfPart(NXOpen.Session.GetSession().Parts.Work);
                    InvalidateNxObjectCaches();
                    ResetAnalysisState();
                }
            }
        }

        /// <summary>
        /// 加载下一个电极
        /// </summary>
        public void GetNextElectrode()
        {
            // An empty list does nothing. A CurrentIndex of -1 marks the state where no electrode
            // has been loaded yet.
            if (electrodeState.ElectrodeList.Count == 0) return;
            if (electrodeState.CurrentIndex == -1)
            {
                electrodeState.MoveNext();
                electrodeState.MoveNext();
                GetCurrentElectrode();
            }
            else if (electrodeState.CurrentIndex >= electrodeState.MaxIndex)
            {
                // At or past MaxIndex only a warning is shown; the index and the loaded part stay
                // unchanged.
                NXOpen.UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip,
                    NXMessageBox.DialogType.Warning, ElectrodeProgramRes.Already_at_the_end);
            }
            else
            {
                electrodeState.MoveNext();
                GetCurrentElectrode();
            }
        }

        /// <summary>
        /// 加载上一个电极
        /// </summary>
        public void GetPreviousElectrode()
        {
            if (!electrodeState.HasElectrodes) return;
            // From index 0 (0 - 1 < 0), or from -1, only a warning is shown and nothing moves.
            if (electrodeState.CurrentIndex - 1 < 0)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip,
                    NXMessageBox.DialogType.Warning, ElectrodeProgramRes.Already_at_the_first);
            }
            else
            {
                electrodeState.MovePrevious();
                GetCurrentElectrode();
            }
        }

        /// <summary>
        /// 获取电极体的文件
        /// </summary>
        public void GetElectrodeBodyFile()
        {
            // The dialog starts in the folder of the current work part when one exists. Selected
            // files are only queued in PendingFiles and are not opened here. Cancelling returns
            // before the list-updated event fires. When the list is empty, CurrentIndex is set
            // back to -1.
            NXOpen.Part part = null;
            TryGetWorkPart(out part, false);
            string startPath = part?.FullPath;

            string[] files = ShowOpenFileDialog(startPath);
            if (files == null)
            {
                return;
            }

            foreach (var file in files)
            {
                electrodeState.PendingFiles.Enqueue(file);
            }

            if (electrodeState.ElectrodeList.Count == 0)
            {
                electrodeState.CurrentIndex = -1;
            }
            OnElectrodeListUpdated?.Invoke();
        }

        /// <summary>
        /// 选择电极文件（多选）
        /// </summary>
        private static string[] ShowOpenFileDialog(string startPath)
        {
            // Allows multiple .prt files to be selected. Returns null for any result other than
            // OK. An empty or null start path gives an empty InitialDirectory.
            using (OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Multiselect = true,
                Filter = "part files (*.prt)|*.prt"
            })
            {
                openFileDialog.InitialDirectory = string.IsNullOrEmpty(startPath)
                    ? ""
                    : new FileInfo(startPath).DirectoryName;

                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                return openFileDialog.FileNames;
            }
        }

        /// <summary>
        /// 处理电极
        /// </summary>
        /// <param name="file"></param>
        public void ProcessSingleElectrode(string file)
        {
            // A blank or missing path is only written to the debug log, and the caller gets no
            // signal.
            if (string.IsNullOrWhiteSpace(file) || !File.Exists(file))
            {
                Debug.WriteLine("电极文件不存在: " + file);
                return;
            }

            // openedByPlugin is true only for files that were not already open. Only those parts
            // become owned, and ActivateCurrentElectrodeCore later closes owned parts when it
            // switches away outside batch mode.
            NXOpen.Part part = GetPart(file);
            bool openedByPlugin = part == null;
            NXOpen.PartLoadStatus loadStatus = null;
            try
            {
                // There are three open modes. Batch mode opens the file into an extra window. The
                // very first electrode, with no display part, replaces the display to create one.
                // Any other new file is opened in the background with OpenBase, leaving the
                // current display untouched.
                if (part == null && batchWindowMode)
                {
                    // 批处理：AllowAdditional 新开窗口，OpenActiveDisplay 返回已分配窗口与视图的新部件
                    if (string.Equals(NXOpen.Session.GetSession().ApplicationName, "UG_APP_MANUFACTURING",
                        StringComparison.OrdinalIgnoreCase))
                        PrepareNavigatorForCamPartSwitch(NXOpen.Session.GetSession());
                    part = NXOpen.Session.GetSession().Parts.OpenActiveDisplay(file,
                        NXOpen.DisplayPartOption.AllowAdditional, out loadStatus) as NXOpen.Part;
                    // Makes the next TryActivateCurrentElectrode treat activation as a part
                    // switch, even if the new window already left this part displayed.
                    batchDisplaySwitchPending = true;
                }
                else if (part == null && electrodeState.ElectrodeList.Count == 0
                         && NXOpen.Session.GetSession().Parts.Display == null)
                {
                    // 首次打开必须建立活动显示窗口
                    part = NXOpen.Session.GetSession().Parts.OpenActiveDisplay(file,
                        NXOpen.DisplayPartOption.ReplaceExisting, out loadStatus) as NXOpen.Part;
                }
                else if (part == null)
                {
                    // 手动追加：不切换当前显示
                    part = NXOpen.Session.GetSession().Parts.OpenBase(file, out loadStatus) as NXOpen.Part;
                }

                // A null part is turned into an exception. That exception, like any open failure,
                // is only logged to debug output, and the file is not added to the electrode list.
                if (part == null)
                    throw new InvalidOperationException("NX 未返回已打开的部件。");
                if (openedByPlugin)
                    electrodeState.RegisterOwnedPart(part);
                electrodeState.AddElectrode(part);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string.Concat("异常 ", file, ": ", ex.Message, ex.StackTrace));
            }
            finally
            {
                loadStatus?.Dispose();
            }
        }

        /// <summary>
        /// 获取已打开的部件
        /// </summary>
        public static NXOpen.Part GetPart(string file)
        {
            // Matches the full path without regard to case and returns the first open part that
            // matches, or null when none does.
            foreach (NXOpen.Part part in NXOpen.Session.GetSession().Parts)
            {
                if (string.Equals(part.FullPath, file, StringComparison.OrdinalIgnoreCase))
                {
                    return part;
                }
            }

            return null;
        }

        /// <summary>
        /// 创建粗工步加工
        /// </summary>
        /// <param name="workingScheme"></param>
        public OperationBatchResultV2 CreatePreviewOperation(WorkingScheme workingScheme, bool showFailureMessage = false, bool keepSuccessfulOperationsOnFailure = false, bool skipDisabledOperations = false)
        {
            // With skipDisabledOperations, only items marked GenerateEnabled are requested. If
            // that filter leaves nothing, NoChanges is returned before any CAM object is touched.
            // A null scheme leaves requestedItems null, and CanGenerateOperations then decides the
            // outcome.
            List<OperationItemData> requestedItems = skipDisabledOperations
                ? workingScheme?.CurrentScheme?.Where(item => item != null && item.Generate == OperationItemData.GenerateEnabled).ToList()
                : workingScheme?.CurrentScheme;
            if (skipDisabledOperations && requestedItems != null && requestedItems.Count == 0)
            {
                return SetLastBatchResult(OperationBatchResultV2.NoChanges());
            }

            if (!CanGenerateOperations(workingScheme))
            {
                OperationBatchResultV2 result = OperationBatchResultV2.Failure("当前加工方案不能生成预览工序。");
                if (showFailureMessage) ShowBatchFailure("预览工序创建未完成", result);
                return SetLastBatchResult(result);
            }

            camSetup = EnsureCamSetup();
            if (camSetup == null)
            {
                OperationBatchResultV2 result = OperationBatchResultV2.Failure("当前工作部件无法初始化 CAM。");
                if (showFailureMessage) ShowBatchFailure("预览工序创建未完成", result);
                return SetLastBatchResult(result);
            }

            try
            {
                // A fresh helper, tool list, kinematic configurator and text config are built from
                // the current scheme and work part on every call.
                camHelper = new ElectrodeProgramHelperV2(workingScheme);
                InitToolList(workingScheme, requestedItems);
                kinematicConfigurator = NXOpen.Session.GetSession().Parts.Work.CreateKinematicConfigurator();
                EnsureTextConfig();

                ElectrodeProgramGeneratorV2 generator = new ElectrodeProgramGeneratorV2(electrode, workingScheme, requestedItems);
                generator.TextConfig = TextConfig;
                generator.StockType = AutoCamStockTypeEnum.None;

                // FindObject throws when the group is missing. That exception is the signal to
                // create "PROGRAM" under NC_PROGRAM from the template.
                try
                {
                    camSetup.CAMGroupCollection.FindObject("PROGRAM");
                }
                catch (Exception)
                {
                    NXOpen.CAM.NCGroup parent = camSetup.CAMGroupCollection.FindObject("NC_PROGRAM");
                    camSetup.CAMGroupCollection.CreateProgram(parent, config.AutoCamTemplateFileName, "PROGRAM", NXOpen.CAM.NCGroupCollection.UseDefaultName.False, "PROGRAM");
                }

                generator.NcGroup = camSetup.CAMGroupCollection.FindObject("PROGRAM");
                NXOpen.Session session = NXOpen.Session.GetSession();
                // Everything the generator creates falls after this mark. The finally block undoes
                // back to it unless the result was committed, and then always deletes the mark.
                // Errors from rolling back or deleting the mark are only logged.
                NXOpen.Session.UndoMarkId operationMark = session.SetUndoMark(NXOpen.Session.MarkVisibility.Visible,
                    "create-electrode-preview-v2");
                bool committed = false;
                try
                {
                    OperationBatchResultV2 result = generator.Generate();
                    // A partial result is kept only when the caller opts in and at least one
                    // operation succeeded. For example, with 3 requested, 1 failing and keep set,
                    // the 2 successes are kept and no rollback happens. The electrode is then
                    // marked created and after that marked failed, and the scheme is not marked as
                    // created.
                    bool retainSuccessfulSubset = !result.IsSuccess
                                                 && keepSuccessfulOperationsOnFailure
                                                 && result.SuccessfulOperations.Any();
                    if (result.IsSuccess || retainSuccessfulSubset)
                    {
                        // Every successful item and operation pair is recorded, so the item can
                        // later be tied to the NX operation built for it.
                        foreach (OperationGenerationResultV2 success in result.Results.Where(item => item != null
                                                                                             && item.IsSuccess
                                                                                             && item.Item != null
                                                                                             && item.Operation != null))
                            CamOperationIdentityResolverV2.Remember(success.Item, success.Operation);
                        // If this throws, committed is still false. The finally block therefore
                        // rolls the preview back, and the outer catch turns the exception into a
                        // Failure result.
                        UpdatePreviewDependencies();
                        committed = true;
                        electrodeState.MarkCreated(electrodeState.CurrentIndex);
                        if (result.IsSuccess) workingScheme.MarkAsCreated();
                        else
                        {
                            electrodeState.MarkFailed(electrodeState.CurrentIndex);
                            if (showFailureMessage)
                                ShowBatchFailure("预览工序部分创建失败（成功工序已保留）", result);
                        }
                    }
                    else
                    {
                        electrodeState.MarkFailed(electrodeState.CurrentIndex);
                        if (showFailureMessage) ShowBatchFailure("预览工序创建未完成", result);
                    }
                    return SetLastBatchResult(result);
                }
                finally
                {
                    if (!committed)
                    {
                        try { session.UndoToMark(operationMark, "rollback-electrode-preview-v2"); }
                        catch (Exception ex) { Debug.WriteLine("回滚预览工序失败: " + ex.Message + ex.StackTrace); }
                        InvalidateNxObjectCaches();
                        ElectrodeProgramCamNavigatorV2.RequestRefresh();
                    }
                    try { session.DeleteUndoMark(operationMark, null); }
                    catch (Exception ex) { Debug.WriteLine("删除预览工序撤销标记失败: " + ex.Message + ex.StackTrace); }
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions from any step after the CAM setup check, including the
                // rollback path. The message and stack trace go into a Failure result, and the
                // electrode is marked failed.
                OperationBatchResultV2 result = OperationBatchResultV2.Failure("预览工序创建异常：" + ex.Message + ex.StackTrace);
                electrodeState.MarkFailed(electrodeState.CurrentIndex);
                if (showFailureMessage) ShowBatchFailure("预览工序创建未完成", result);
                return SetLastBatchResult(result);
            }
        }

        /// <summary>
        /// 刷新预览父子依赖而不重新拓扑化。循环依赖仍由调用方受事务保护。
        /// </summary>
        private static void UpdatePreviewDependencies()
        {
            // This mark only bounds the DoUpdate range and is deleted afterwards in every case; it
            // is never undone here. A non-zero error count throws, so with 2 errors the message
            // reports 2. Rollback is left to the caller's own mark.
            NXOpen.Session session = NXOpen.Session.GetSession();
            NXOpen.Session.UndoMarkId updateMark = session.SetUndoMark(
                NXOpen.Session.MarkVisibility.Visible,
                "update-electrode-preview-dependencies");
            try
            {
                int errorCount = session.UpdateManager.DoUpdate(updateMark);
                if (errorCount != 0)
                {
                    throw new InvalidOperationException(string.Format("NX 更新预览工序依赖时返回 {0} 个错误。", errorCount));
                }
            }
            finally
            {
                try
                {
                    session.DeleteUndoMark(updateMark, null);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("删除预览依赖更新撤销标记失败: " + ex.Message + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// 生成项目工序
        /// </summary>
        /// <param name="workingScheme"></param>
        public OperationBatchResultV2 CreateOperation(WorkingScheme workingScheme, CreateOperationScheme createOperationScheme, bool showFailureMessage = true)
        {
            // A null configuration fails at once, before the scheme or FinishGenerate is stored.
            // Both are stored before the remaining checks, so they change even when those checks
            // later fail.
            if (createOperationScheme == null)
            {
                return SetLastBatchResult(OperationBatchResultV2.Failure("工序生成配置为空。"));
            }

            this.CreateOperationScheme = createOperationScheme;
            FinishGenerate = this.CreateOperationScheme.AllowGeneration;
            if (!CanGenerateOperations(workingScheme))
            {
                return SetLastBatchResult(OperationBatchResultV2.Failure("当前加工方案不能生成工序。"));
            }

            camSetup = EnsureCamSetup();
            if (camSetup == null)
            {
                return SetLastBatchResult(OperationBatchResultV2.Failure("当前工作部件无法初始化 CAM。"));
            }

            try
            {
                camHelper = new ElectrodeProgramHelperV2(workingScheme);
                EnsureTextConfig();

                // Looks up the program group named by the electrode ID. If it is missing, it is
                // created under NC_PROGRAM. CreateStageOperations later looks this group up as the
                // parent of every stage group.
                NXOpen.CAM.NCGroup ncGroup = camSetup.CAMGroupCollection.FindObject("NC_PROGRAM");
                try
                {
                    ncGroup = camSetup.CAMGroupCollection.FindObject(electrodeAttribute.Electorde_ID);
                }
                catch (Exception)
                {
                    camSetup.CAMGroupCollection.CreateProgram(ncGroup, config.AutoCamTemplateFileName, "PROGRAM", NXOpen.CAM.NCGroupCollection.UseDefaultName.False, electrodeAttribute.Electorde_ID);
                }

                // Stages run in the fixed order rough, semi-finish, fine. Each runs only when its
                // flag is set and uses its own gap. Their results are merged into one batch
                // result.
                OperationBatchResultV2 cumulativeResult = new OperationBatchResultV2(false);
                if (sparkGapConfig.Rough)
                {
                    cumulativeResult.Merge(CreateStageOperations(ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName, sparkGapConfig.RoughGap,
                        workingScheme));
                }
                if (sparkGapConfig.SemiFinish)
                {
                    cumulativeResult.Merge(CreateStageOperations(ConfigData.Config.DefaultElectrodeProgramTemplate.SemiFinishOperationGroupName, sparkGapConfig.SemiFinishGap, workingScheme));
                }
                if (sparkGapConfig.Fine)
                {
                    cumulativeResult.Merge(CreateStageOperations(ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName, sparkGapConfig.FinishGap, workingScheme));
                }

                OperationBatchResultV2 result = cumulativeResult;
                // A total request count of zero, for example when all three stage flags are off,
                // replaces the merged result with a failure. Toolpaths are generated and checked
                // only when something was requested and AllowGeneration was set.
                if (result.RequestedCount == 0)
                {
                    result = OperationBatchResultV2.Failure("没有启用可生成的粗工、中光或精工阶段，或方案中没有标记为生成的工序。");
                }
                else if (FinishGenerate)
                {
                    GenerateAndValidateToolpaths(result);
                }

                // This method sets no undo mark, so operations created before a failure stay in
                // the part. Only the electrode and scheme status flags record the outcome.
                if (result.IsSuccess)
                {
                    electrodeState.MarkSuccess(electrodeState.CurrentIndex);
                    workingScheme.MarkAsGenerated();
                }
                else
                {
                    electrodeState.MarkFailed(electrodeState.CurrentIndex);
                    if (showFailureMessage)
                    {
                        ShowBatchFailure("项目工序生成未完成", result);
                    }
                }

                return SetLastBatchResult(result);
            }
            catch (Exception ex)
            {
                OperationBatchResultV2 result = OperationBatchResultV2.Failure("项目工序生成异常：" + ex.Message + ex.StackTrace);
                electrodeState.MarkFailed(electrodeState.CurrentIndex);
                if (showFailureMessage)
                {
                    ShowBatchFailure("项目工序生成未完成", result);
                }

                return SetLastBatchResult(result);
            }
        }

        /// <summary>
        /// 创建突破阶段与加工路线工序
        /// </summary>
        /// <param name="stage"></param>
        /// <param name="sparkGap"></param>
        /// <param name="workingScheme"></param>
        private OperationBatchResultV2 CreateStageOperations(string stage, double sparkGap, WorkingScheme workingScheme)
        {
            // Stage groups are named "<electrode ID>-<stage>". For example, ID "E01" and stage
            // "ROUGH" give "E01-ROUGH", created under the electrode ID group.
            if (string.IsNullOrWhiteSpace(stage) || workingScheme?.CurrentScheme == null)
            {
                return OperationBatchResultV2.Failure("工序阶段或加工方案无效。");
            }

            string parentGroupName = electrodeAttribute.Electorde_ID;
            string stageGroupName = parentGroupName + "-" + stage;
            ElectrodeProgramBugLogV2.WriteStep("创建工序阶段 | 阶段=" + stage + " | 程序组=" + stageGroupName
                                                    + " | 部件=" + SafePartName(NXOpen.Session.GetSession().Parts.Work));

            // Tools are created for the stage's spark gap only when a stock type is set.
            if (stockType != AutoCamStockTypeEnum.None)
            {
                BatchCreateTools(workingScheme, GetSparkGapByStage(stage));
            }

            // The work part is read again after tool creation and camSetup is replaced by its
            // setup. This is needed because GetOrCreateStageGroup and the later lookups go through
            // the camSetup field.
            NXOpen.Part activePartAfterTool = NXOpen.Session.GetSession().Parts.Work;
            if (activePartAfterTool == null || activePartAfterTool.CAMSetup == null)
            {
                return OperationBatchResultV2.Failure("创建刀具后当前 CAM 设置无效。");
            }

            camSetup = activePartAfterTool.CAMSetup;
            NXOpen.CAM.NCGroup rootGroupAfterTool = camSetup.CAMGroupCollection.FindObject(parentGroupName);
            NXOpen.CAM.NCGroup stageGroup = GetOrCreateStageGroup(rootGroupAfterTool, stageGroupName);

            // Only items marked GenerateEnabled are used. GroupByTool decides whether operations
            // go into per-tool subgroups or all sit directly in the stage group.
            List<OperationItemData> items = workingScheme.CurrentScheme.Where(item => item != null && item.Generate == OperationItemData.GenerateEnabled).ToList();
            OperationBatchResultV2 result = workingScheme.GroupByTool
                ? CreateOperationsByToolGroup(items, stage, workingScheme, stageGroup)
                : CreateOperationsFlat(items, stage, workingScheme, stageGroup);
            // The logged request count and names, together with the operation dump that follows,
            // show what was asked for next to what now exists in the part.
            ElectrodeProgramLogV2.Write("DUMP", "阶段请求 | 阶段=" + stage + " | 请求=" + items.Count.ToString()
                                                + " | 名称=" + string.Join(", ", items.Select(i => i?.OperationName ?? "<空>")));
            DumpCamOperations("阶段结束 | 阶段=" + stage);

            // The gouge check runs once per stage, after that stage's operations exist. Its
            // outcome is not merged into the stage result.
            if (CreateOperationScheme.GougeCheck)
            {
                GougeCheck();
            }
            return result;
        }

        /// <summary>
        /// 输出当前 CAM 工序清单，专门定位快速检查和加工模块切换后的工序状态。
        /// </summary>
        internal void DumpCamOperations(string reason)
        {
            // Logs each non-null operation with its program-order parent. A failed parent lookup
            // leaves "<无>", and a failure of the whole dump is logged rather than thrown.
            try
            {
                NXOpen.Part work = NXOpen.Session.GetSession().Parts.Work;
                NXOpen.CAM.CAMSetup setup = work?.CAMSetup;
                if (setup == null)
                {
                    ElectrodeProgramLogV2.Write("DUMP", reason + " | 当前部件没有 CAM 组装");
                    return;
                }

                int count = 0;
                foreach (Operation operation in setup.CAMOperationCollection.ToArray().OfType<Operation>())
                {
                    if (operation == null) continue;
                    string parent = "<无>";
                    try { parent = operation.GetParent(NXOpen.CAM.CAMSetup.View.ProgramOrder)?.Name ?? "<无>"; }
                    catch (Exception) { }
                    ElectrodeProgramLogV2.Write("DUMP", reason + " | 工序=" + operation.Name + " | 程序组=" + parent
                                                        + " | 部件=" + SafePartName(work));
                    count++;
                }

                ElectrodeProgramLogV2.Write("DUMP", reason + " | 工序总数=" + count.ToString());
            }
            catch (Exception ex)
            {
                ElectrodeProgramLogV2.WriteException("DUMP", "导出 CAM 工序清单失败 | " + reason, ex);
            }
        }

        /// <summary>
        /// 获取工艺火花间隙
        /// </summary>
        /// <param name="stage"></param>
        private double GetSparkGapByStage(string stage)
        {
            // Compares the stage with the configured group names by ordinal string equality. An
            // unrecognized stage gets a gap of 0.
            if(stage == ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName) return this.sparkGapConfig.RoughGap;
            if(stage == ConfigData.Config.DefaultElectrodeProgramTemplate.SemiFinishOperationGroupName) return this.sparkGapConfig.SemiFinishGap;
            if(stage == ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName) return this.sparkGapConfig.FinishGap;
            return 0;
        }

        /// <summary>
        /// 获取或创建阶段程序组
        /// </summary>
        private NXOpen.CAM.NCGroup GetOrCreateStageGroup(NXOpen.CAM.NCGroup rootGroup, string groupName)
        {
            // FindObject throws when the group is missing, and the catch then creates it under
            // rootGroup from the template and looks it up again. Because it uses the camSetup
            // field, the caller must point camSetup at the current part's setup first.
            try
            {
                return camSetup.CAMGroupCollection.FindObject(groupName);
            }
            catch (Exception)
            {
                camSetup.CAMGroupCollection.CreateProgram(rootGroup, config.AutoCamTemplateFileName, "PROGRAM",
                    NXOpen.CAM.NCGroupCollection.UseDefaultName.False, groupName);
                return camSetup.CAMGroupCollection.FindObject(groupName);
            }
        }

        /// <summary>
        /// 按刀号连续分组创建工序，遇到同一换刀组再次出现也形成独立程序组
        /// </summary>
        private OperationBatchResultV2 CreateOperationsByToolGroup(List<OperationItemData> items,
            string stage, WorkingScheme workingScheme, NXOpen.CAM.NCGroup stageGroup)
        {
            // Consecutive items with the same DefaultTool share one subgroup, but a tool that
            // comes back later starts a new one. For example, tools T1, T1, T2, T1 in stage group
            // "E01-ROUGH" give "E01-ROUGH1" with 2 items, then "E01-ROUGH2" and "E01-ROUGH3".
            OperationBatchResultV2 cumulative = new OperationBatchResultV2(true);
            var groups = items.ToClone().GroupByContiguous(op => op.DefaultTool);
            int groupIndex = 1;
            int step = 1;

            foreach (var toolGroup in groups)
            {
                string groupName = string.Format("{0}{1}", stageGroup.Name, groupIndex++);
                NXOpen.CAM.NCGroup childGroup = GetOrCreateStageGroup(stageGroup, groupName);
                // The step counter is never reset between groups, so numbering runs through the
                // whole stage. For example, "Pocket" as the third rough item becomes
                // "Pocket-ROUGH3", after StripAllStageSuffixes has first removed any stage suffix
                // already on the name.
                var stageItems = toolGroup.Select(data =>
                {
                    string baseName = CamOperationAttributeNamesV2.StripAllStageSuffixes(
                        data.OperationName);
                    data.OperationName = string.Format("{0}-{1}{2}", baseName, stage, step);
                    step++;
                    return data;
                }).ToList();

                // Each subgroup runs the generator with the stage's spark gap, and its results are
                // merged into the cumulative result.
                cumulative.Merge(RunGenerator(stageItems, workingScheme, childGroup,
                    GetSparkGapByStage(stage), stage));
            }

            return cumulative;
        }
    }
}
