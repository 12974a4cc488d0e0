using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalnoZo.CAM;
using GalnoZo.Config;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Members the electrode program dialog's callbacks call: tool edits and deletion of the
    /// selected operations, the scanning height kept in step with the top rough operation, the
    /// dialog title and the hide shortcut key.
    /// </summary>
    public partial class ElectrodeProgramDialog
    {
        /// <summary>Scanning height shown when the part has none stored (as the batch flow uses).</summary>
        private const double DefaultScanningHeight = 3.0;

        /// <summary>
        /// The operations of the selection: every operation of a selected step group, then each
        /// selected operation whose group is not itself selected; each once, in that order.
        /// </summary>
        private List<OperationItemData> GetSelectedOperationItems()
        {
            Node[] nodes = treeProgram.GetSelectedNodes() ?? new Node[0];
            var groupNodes = nodes.Where(n => treeProgramManager.GetValue(n) is StepGroupPlaceholder).ToList();
            var items = new List<OperationItemData>();
            foreach (Node groupNode in groupNodes)
            {
                StepGroup group = TryGetGroup(groupNode);
                if (group != null) items.AddRange(group.Items.Where(i => i != null));
            }
            foreach (Node node in nodes)
            {
                if (groupNodes.Contains(node.ParentNode)) continue;
                OperationItemData item = TryGetItem(node);
                if (item != null) items.Add(item);
            }
            return items.Distinct().ToList();
        }

        /// <summary>
        /// Lets the user pick a new default tool for the selected operations; each operation is
        /// then moved under its new tool and takes the tool's cutting data named by its Cutting
        /// entry. Nothing changes when the tool dialog is cancelled.
        /// </summary>
        public void EditDefaultToolSelectedOperation()
        {
            if (treeProgramManager.CurrentDataRow == null) return;
            object editDataRow = treeProgramManager.CurrentDataRow;
            List<OperationItemData> items = GetSelectedOperationItems();
            if (items.Count == 0) return;
            if (!ManufacturingSchemeItemSelectToolDialog.SelectTool(_workingScheme.ToolLibrary, items.Cast<ManufacturingSchemeItem>().ToList(), true, _tempTools))
                return;

            ToolLibrary library = CamConfigData.Config.ToolLibrarys?.FirstOrDefault(t => t.Name == _workingScheme.ToolLibrary);
            foreach (OperationItemData item in items)
            {
                _electrodeProgram.OperationEdit(item, _workingScheme.ToolLibrary);
                var cutting = library?.Tools?.FirstOrDefault(t => t.ToolName == item.DefaultTool)?.CuttingParameters?.FirstOrDefault(c => c.Name == item.Cutting);
                if (cutting == null) continue;
                item.StepoverType = cutting.StepoverType;
                item.Stepover = OperationItemData.GetStepoverValue(cutting);
                item.DepthPerCut = cutting.Depth;
                item.SpindleSpeed = cutting.Speed;
                item.FeedRate = cutting.Feed;
                item.EngageFeed = cutting.EngageFeed;
                item.EngageUnitType = cutting.EngageUnitType;
                item.TransferFeed = cutting.TransferFeed;
                item.TransferUnitType = cutting.TransferUnitType;
            }
            RefreshAndReselect(editDataRow);
        }

        /// <summary>
        /// Lets the user pick a reference tool for the selected operations and sets it on each
        /// operation found in the work part.
        /// </summary>
        public void EditReferenceToolSelectedOperation()
        {
            if (treeProgramManager.CurrentDataRow == null) return;
            List<OperationItemData> items = GetSelectedOperationItems();
            if (items.Count == 0) return;
            if (ManufacturingSchemeItemSelectToolDialog.SelectTool(_workingScheme.ToolLibrary, items.Cast<ManufacturingSchemeItem>().ToList(), false, _tempTools))
            {
                if (camHelper == null) camHelper = new ElectrodeProgramHelper(_workingScheme);
                foreach (OperationItemData item in items)
                {
                    Operation operation = OperationHelper.FindOperation(item.OperationName);
                    if (operation != null) camHelper.SetReferenceTool(operation, item.ReferenceTool);
                }
            }
            RefreshNodeShow();
        }

        /// <summary>
        /// Deletes the selected operations from the work part and the scheme; selected step
        /// groups go with their operations.
        /// </summary>
        private void DeleteSelectedOperation()
        {
            Node[] nodes = treeProgram.GetSelectedNodes() ?? new Node[0];
            List<Guid> groupIds = nodes.Select(TryGetGroup).Where(g => g != null).Select(g => g.Id).Distinct().ToList();
            List<OperationItemData> items = GetSelectedOperationItems();
            if (groupIds.Count == 0 && items.Count == 0)
            {
                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst);
                return;
            }
            _electrodeProgram.SafeDeleteOperations(items.Select(i => i.OperationName));
            _workingScheme.DeleteItems(items);
            _workingScheme.DeleteGroups(groupIds);
            _workingScheme.MarkAsCreated();
            RefreshNodeShow();
            treeProgramManager.CurrentNode = null;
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

        /// <summary>No stored height: the default is shown and counts as not set by the user.</summary>
        private void InitializeScanningHeight()
        {
            _scanningHeightUserSet = false;
            _scanningHeightUserValue = null;
            doubleScanningHeight.Value = DefaultScanningHeight;
        }

        private void SetDialogTitle(string electrodeId)
        {
            SetTitle(theDialog, electrodeId);
        }

        /// <summary>The dialog title names the electrode being programmed (the V2 dialog's too).</summary>
        internal static void SetTitle(BlockDialog dialog, string electrodeId)
        {
            string title = string.IsNullOrWhiteSpace(electrodeId)
                ? ElectrodeProgramRes.Electrode_Program
                : ElectrodeProgramRes.Electrode_Program + " - " + electrodeId;
            dialog.TopBlock.GetProperties().SetString("Label", title);
        }

        private void ToggleDialogVisibility()
        {
            ToggleWindow(theDialog);
        }

        /// <summary>
        /// Hides the dialog's window, or shows it again when hidden: the top-level window of this
        /// process whose title is the dialog's title (see SetDialogTitle). The V2 dialog's too.
        /// </summary>
        internal static void ToggleWindow(BlockDialog dialog)
        {
            string title = dialog.TopBlock.GetProperties().GetString("Label");
            if (string.IsNullOrEmpty(title)) title = ElectrodeProgramRes.Electrode_Program;
            uint processId = (uint)System.Diagnostics.Process.GetCurrentProcess().Id;
            EnumWindows((hWnd, lParam) =>
            {
                GetWindowThreadProcessId(hWnd, out uint windowProcessId);
                if (windowProcessId != processId) return true;
                var text = new StringBuilder(512);
                GetWindowText(hWnd, text, text.Capacity);
                if (text.ToString() != title) return true;
                ShowWindow(hWnd, IsWindowVisible(hWnd) ? SW_HIDE : SW_SHOW);
                return false;
            }, IntPtr.Zero);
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
