using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GalnoZo.CAM;
using GalnoZo.Config;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using ValvaNia.Entity;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Members the V2 dialog's parts call: error display and logging helpers, button groups,
    /// the display list refresh, the scanning height kept in step with the top rough operation,
    /// title and hide key, and the clean-up ElectrodeProgramV2 runs when the dialog closes.
    /// </summary>
    public partial class ElectrodeProgramDialogV2
    {
        /// <summary>An action a shortcut asked for, run by ElectrodeProgramV2 after the dialog closes.</summary>
        Action _pendingShortcutAction;

        public bool HasPendingShortcutAction => _pendingShortcutAction != null;

        public void ExecutePendingShortcutAction()
        {
            Action action = _pendingShortcutAction;
            _pendingShortcutAction = null;
            action?.Invoke();
        }

        public override int apply_cb()
        {
            PersistCurrentPageState();
            treeProgramManager?.SaveColumnLayout(true);
            return 0;
        }

        /// <summary>
        /// Loads the page (as the V1 dialog does once it is shown): scheme, program and workpiece
        /// trees from the current electrode. A failed load is reported and leaves the buttons off.
        /// </summary>
        public override void dialogShown_cb()
        {
            _baseDataLoadedSuccessfully = false;
            try
            {
                LoadBaseDataCore();
                _baseDataLoadedSuccessfully = true;
                DialogResult = DialogResultEnum.Ok;
                // The ID field shows the electrode's ID, as the V1 page fills it; the empty-ID
                // check of update_cb restores it from _originalElectrodeId.
                if (!string.IsNullOrEmpty(EleProperty?.Electorde_ID))
                    stringElectrodeId.GetProperties().SetString("Value", EleProperty.Electorde_ID);
                _originalElectrodeId = stringElectrodeId.GetProperties().GetString("Value");
                SetDialogTitle(EleProperty?.Electorde_ID);
                StartFKeyListenerManaged();
            }
            catch (Exception ex)
            {
                ElectrodeProgramLogV2.WriteException("PAGE", "加载电极页面失败 | 部件=" + SafeWorkPartName(), ex);
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
                SetButton(false);
                SetGroupButton(false);
                ButtonEnable(false);
            }
        }

        /// <summary>Stops the dialog's timers and listeners; runs once the dialog has closed.</summary>
        public void Cleanup()
        {
            DisposeBatchOpenTimer();
            DisposeMaterialTraceTimer();
            DisposeRefreshDisplayTimer();
            ElectrodeFKeyManager.HideKeyPressed -= OnHideKeyPressed;
            ElectrodeFKeyManager.Reset();
            if (_electrodeProgram != null) _electrodeProgram.OnElectrodeListUpdated -= RefreshDisplayList;
            _drawingAreaImagePresenter?.Dispose();
        }

        /// <summary>Shows an error from a callback; a failure to show it is only logged.</summary>
        private void ShowCallbackErrorSafely(string title, Exception ex)
        {
            TraceCallbackFailure(title, ex);
            try
            {
                theUI.NXMessageBox.Show(title, NXMessageBox.DialogType.Error, ex?.Message ?? string.Empty);
            }
            catch (Exception)
            {
            }
        }

        private static void TraceCallbackFailure(string context, Exception ex)
        {
            ElectrodeProgramLogV2.WriteException("CALLBACK", context, ex);
        }

        private static string SafeWorkPartName()
        {
            try { return Session.GetSession().Parts.Work?.Name ?? string.Empty; }
            catch (Exception) { return string.Empty; }
        }

        private string SafeElectrodeId()
        {
            return EleProperty?.Electorde_ID ?? string.Empty;
        }

        private void SetButton(bool _isEnabled)
        {
            // 设置按钮可用状态
            buttonCopy.Enable = _isEnabled;
            buttonDelete.Enable = _isEnabled;
            buttonEditDefaultTool.Enable = _isEnabled;
            buttonEditReferenceTool.Enable = _isEnabled;
            buttonMore.Enable = _isEnabled;
            buttonDownProgram.Enable = _isEnabled;
            buttonUpProgram.Enable = _isEnabled;
            buttonSurfaceOffset.Enable = _isEnabled;
            buttonSetArea.Enable = _isEnabled;
            buttonSetCutLevel.Enable = _isEnabled;
            buttonSetCutDirection.Enable = _isEnabled;
            buttonEngagePoint.Enable = _isEnabled;
            buttonCheckBody.Enable = _isEnabled;
            buttonTrimBoundary.Enable = _isEnabled;
            buttonGenerate.Enable = _isEnabled;
        }

        private void SetGroupButton(bool _isEnabled)
        {
            // 设置组按钮可用状态
            buttonDynamicProperty.Enable = _isEnabled;
            buttonDynamicCircle.Enable = _isEnabled;
            buttonCreateTool.Enable = _isEnabled;
            buttonText.Enable = _isEnabled;
        }

        /// <summary>Rebuilds the workpiece list once, 500 ms after the electrode list changed.</summary>
        private void RefreshDisplayList()
        {
            DisposeRefreshDisplayTimer();
            _refreshDisplayTimer = new Timer { Interval = 500 };
            _refreshDisplayTimer.Tick += RefreshDisplayTimerTick;
            _refreshDisplayTimer.Start();
        }

        private void RefreshDisplayTimerTick(object sender, EventArgs e)
        {
            DisposeRefreshDisplayTimer();
            try
            {
                displays = _electrodeProgram.GetElectrodeDisplays();
                treeWorkpieceManager.DataSource = displays;
                treeWorkpieceManager.RefreshNode(true, 0);
            }
            catch (Exception ex)
            {
                TraceCallbackFailure("刷新工件列表失败", ex);
            }
        }

        /// <summary>Tells the user which operations were skipped, if any.</summary>
        private void HandleSkippedOperations(OperationBatchResultV2 result)
        {
            if (result == null || !result.HasSkipped) return;
            theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning,
                result.BuildSkipSummary(string.Format(ElectrodeProgramRes.BatchCalculationSkipped, result.SkippedCount)));
        }

        /// <summary>Unchecks the rows whose operations failed, so they are not generated again.</summary>
        private void TurnOffFailedOperationChecks(OperationBatchResultV2 result)
        {
            if (result == null) return;
            foreach (OperationGenerationResultV2 failure in result.Failures)
            {
                if (failure?.Item == null) continue;
                failure.Item.Generate = (int)GenerateState.未生成;
                treeProgramManager?.GetNode(failure.Item)?.SetState((int)GenerateState.未生成);
            }
        }

        /// <summary>The operation of a row whose cut area faces can be copied or replaced.</summary>
        private bool TryResolveAreaTransferOperation(OperationItemData item, out Operation operation, out string error)
        {
            operation = OperationHelper.FindOperation(item?.OperationName);
            if (operation == null)
            {
                error = ElectrodeProgramRes.SelectOperationFirst;
                return false;
            }
            if (!CutAreaFaceTransferServiceV2.IsSupported(item, operation))
            {
                error = "工序 " + operation.Name + " 不支持区域面复制。";
                operation = null;
                return false;
            }
            error = null;
            return true;
        }

        private bool CanTransferArea(OperationItemData item)
        {
            return TryResolveAreaTransferOperation(item, out _, out _);
        }

        /// <summary>A read-back row without a stored default tool takes the one its page state saved.</summary>
        private static void RestoreSavedDefaultTool(ElectrodeProgramPageSnapshotV2 pageState, OperationItemData value)
        {
            if (pageState?.Groups == null || value == null || !string.IsNullOrEmpty(value.DefaultTool)) return;
            OperationItemData saved = pageState.Groups
                .Where(g => g?.Items != null)
                .SelectMany(g => g.Items)
                .FirstOrDefault(i => i != null && i.OperationName == value.OperationName);
            if (saved != null) value.DefaultTool = saved.DefaultTool;
        }

        /// <summary>The first TOP_ROUGH operation of the current scheme.</summary>
        private OperationItemData FindTopRoughOperation()
        {
            return OperationHelper.FindTopRoughOperation(_workingScheme?.CurrentScheme);
        }

        private void SyncScanningHeightFromTopRough()
        {
            OperationHelper.SyncScanningHeight(_workingScheme?.CurrentScheme, doubleScanningHeight, _scanningHeightUserSet, _scanningHeightUserValue);
        }

        /// <summary>Every member of a CAM group, subgroups before their contents, depth first.</summary>
        private void GetAllMembersRecursive(NCGroup group, List<TaggedObject> members)
        {
            foreach (CAMObject member in group.GetMembers())
            {
                members.Add(member);
                if (member is NCGroup subGroup) GetAllMembersRecursive(subGroup, members);
            }
        }

        /// <summary>Generates the toolpaths of the selected rows (a selected group stands for all its rows).</summary>
        private void GenerateSelectOperation()
        {
            Node[] nodes = treeProgram.GetSelectedNodes() ?? new Node[0];
            var groupNodes = nodes.Where(n => treeProgramManager.GetValue(n) is StepGroupPlaceholder).ToList();
            var items = new List<OperationItemData>();
            foreach (Node groupNode in groupNodes)
            {
                StepGroup group = TryGetGroup(groupNode);
                if (group != null) items.AddRange(group.Items.Where(i => i != null));
            }
            foreach (Node node in nodes.Where(n => treeProgramManager.GetValue(n) is OperationItemData))
            {
                if (!groupNodes.Contains(node.ParentNode)) items.Add(TryGetItem(node));
            }
            List<Operation> operations = items.Select(i => OperationHelper.FindOperation(i?.OperationName)).Where(o => o != null).Distinct().ToList();
            if (operations.Count == 0) return;
            CAMSetup camSetup = Session.GetSession().Parts.Work.CAMSetup;
            if (!_camProgramService.TryGenerateToolpathsSafely(camSetup, operations, out string error))
            {
                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Error, error);
            }
        }

        private void SetDialogTitle(string electrodeId)
        {
            ElectrodeProgramDialog.SetTitle(theDialog, electrodeId);
        }

        private void ToggleDialogVisibility()
        {
            ElectrodeProgramDialog.ToggleWindow(theDialog);
        }

        /// <summary>Listens for the template's hide key, which then does what the Hide button does.</summary>
        private void StartFKeyListenerManaged()
        {
            ElectrodeFKeyManager.HideKeyPressed -= OnHideKeyPressed;
            ElectrodeFKeyManager.HideKeyPressed += OnHideKeyPressed;
            ElectrodeFKeyManager.Start(ConfigData.Config.DefaultElectrodeProgramTemplate);
        }

        private void OnHideKeyPressed()
        {
            try
            {
                ElectrodeFKeyManager.Stop();
                ToggleDialogVisibility();
            }
            catch (Exception) { }
            finally { ElectrodeFKeyManager.Start(ConfigData.Config.DefaultElectrodeProgramTemplate); }
        }
    }
}
