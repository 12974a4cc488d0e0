/*
 * Supports the electrode programming dialog: two lookup tables convert between stock-type labels
 * and stock-type values, and a third turns NX stepover codes into stepover kinds. Adding a
 * manufacturing step packs the tree selection, scheme, program and tool library into one
 * generation request whose callbacks let the generation service fill the template tree, extend a
 * loaded program, record the added group, refresh nodes and toggle buttons; skipped operations are
 * handled once it returns. The snapshot classes are plain data holders for a page's settings and
 * its step groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using ValvaNia.Base;
using GalnoZo.CAM;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;

using NXOpen.CAM;
using GalnoZo.Config;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialogV2 : DialogBase
    {
        #region ── Constants ──────────────────────────────────────────────────

        /// <summary>
        /// Keys are resource label texts matched case-insensitively, so a label read back from the
        /// dialog resolves regardless of case; the no-gap label maps to None.
        /// </summary>
        private static readonly Dictionary<string, AutoCamStockTypeEnum> StockTypeMap = new Dictionary<string, AutoCamStockTypeEnum>(StringComparer.OrdinalIgnoreCase)
        {
            { ElectrodeProgramRes.NoGap, AutoCamStockTypeEnum.None },
            { ElectrodeProgramRes.Stock_Allowance, AutoCamStockTypeEnum.NegativeStock },
            { ElectrodeProgramRes.Tool_Path_Offset, AutoCamStockTypeEnum.NegativeTool },
            { ElectrodeProgramRes.NegativeToolZ, AutoCamStockTypeEnum.NegativeToolZ }
        };

        /// <summary>
        /// Runs the other way, from fixed stock-type names to labels. It has no entry for a no-gap
        /// name, and the Z variant is keyed as "NegativeTool_Z", so any other spelling misses.
        /// </summary>
        private static readonly Dictionary<string, string> stockTypeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "NegativeStock", ElectrodeProgramRes.Stock_Allowance },
            { "NegativeTool", ElectrodeProgramRes.Tool_Path_Offset },
            { "NegativeTool_Z", ElectrodeProgramRes.NegativeToolZ }
        };

        /// <summary>
        /// One level of an explicit stack walk over CAM groups: Members is the level's children and
        /// Index is the cursor, starting at 0.
        /// </summary>
        private sealed class CamGroupTraversalFrame
        {
            public CamGroupTraversalFrame(CAMObject[] members)
            {
                // A null member array becomes empty, so a walk over that level ends at once
                // instead of failing.
                Members = members ?? new CAMObject[0];
            }

            public CAMObject[] Members { get; }
            public int Index { get; set; }
        }

        /// <summary>
        /// Codes 1, 3 and 7 all map to Constant. Codes not listed have no entry, so callers must
        /// handle a missed lookup.
        /// </summary>
        private static readonly Dictionary<int, StepoverTypeEnum> StepoverTypeNXToEnum =
            new Dictionary<int, StepoverTypeEnum>()
            {
                { 1, StepoverTypeEnum.Constant },
                { 4, StepoverTypeEnum.ToolFlat },
                { 3, StepoverTypeEnum.Constant },
                { 7, StepoverTypeEnum.Constant },
            };

        #endregion

        #region ── Step generation ────────────────────────────────────────────

        /// <summary>
        /// Cleared first so that, if generation never calls SetLastAddedGroup, no group from an
        /// earlier add is left behind.
        /// </summary>
        private void AddManufacturingStepCore(OperationStepEnum stepName)
        {
            LastAddItems = null;

            var currentNode = treeProgramManager?.CurrentNode;
            var currentItem = treeProgramManager?.CurrentDataRow;
            // With an item selected this is its parent group node; a node with no parent is taken
            // as the group itself.
            var currentGroupNode = currentNode?.ParentNode ?? currentNode;
            var selectedGroup = TryGetGroup(currentGroupNode);

            var result = _generationService.Generate(new ElectrodeProgramGenerationRequestV2()
            {
                CamConfig = camConfig,
                Step = stepName,
                WorkingScheme = _workingScheme,
                Program = _electrodeProgram,
                ToolLibraryName = enumToolLibrary.ValueAsString,
                IsLoadedProgram = _loadedProgramService.IsLoadedGeneratedProgram,
                SelectedGroup = selectedGroup,
                CurrentRow = currentItem,
                ShowTemplateItems = items =>
                {
                    // The items are copied into a new list before becoming the data source, then
                    // the template tree is refreshed to show them.
                    treeTemplateManager.DataSource = items.ToList();
                    treeTemplateManager.RefreshNode(true, 2);
                },
                AddItemsToLoadedProgram = (items) =>
                    AddManufacturingStepToLoadedProgram(stepName, items),
                SetLastAddedGroup = group => LastAddItems = group,
                RefreshNodes = RefreshNodeShow,
                RefreshAndReselect = RefreshAndReselect,
                SyncScanningHeight = SyncScanningHeightFromTopRough,
                SetApplyEnabled = SetCompletionButtonsEnabled,
                SetAddGroupEnabled = enabled => buttonAddGroup.Enable = enabled,
            });

            // Runs after generation has finished and all callbacks have fired, so it sees the
            // final result.
            HandleSkippedOperations(result);
        }

        #endregion

        #region ── Standard buttons ───────────────────────────────────────────

        /// <summary>
        /// Buttons are looked up by block name and a missing one is skipped; any exception is
        /// swallowed, so the caller never fails over button state.
        /// </summary>
        private void SetDialogStandardButtonsEnabled(bool enabled)
        {
            try
            {
                var okButton = theDialog?.TopBlock.FindBlock("OK") as NXOpen.BlockStyler.Button;
                var cancelButton = theDialog?.TopBlock.FindBlock("Cancel") as NXOpen.BlockStyler.Button;
                if (okButton != null)
                {
                    okButton.Enable = enabled;
                }
                if (cancelButton != null)
                {
                    cancelButton.Enable = enabled;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Node kind is decided by the type of the data bound to the node, not by its position in
        /// the tree.
        /// </summary>
        bool IsGroupNode(Node n) => treeProgramManager.GetValue(n) is StepGroupPlaceholder;
        bool IsItemNode(Node n) => treeProgramManager.GetValue(n) is OperationItemData;
        /// <summary>
        /// Exact, case-sensitive comparison with the scheme's tool library name.
        /// </summary>
        bool MatchByToolLibrary(ToolLibrary t) => t.Name == _workingScheme.ToolLibrary;

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);
    }

    /// <summary>
    /// Defaults give a new snapshot version 1, MCS "WCS", rough enabled, grouping by tool, and
    /// generation, both checks, post and shop documentation all on. A null scan height field means
    /// none was recorded.
    /// </summary>
    public sealed class ElectrodeProgramPageSnapshotV2
    {
        public int Version = 1;
        public string ElectrodeId;
        public string ToolLibrary;
        public string ProcessingMethodKey;
        public string McsName = "WCS";
        public string RoughMaterial;
        public string SemiFinishMaterial;
        public string FinishMaterial;
        public string MachineTypeKey;
        public double RoughGap;
        public bool EnableRough = true;
        public bool EnableSemiFinish;
        public double SemiFinishGap;
        public bool EnableFinish;
        public double FinishGap;
        public bool SphericalMillR;
        public bool GroupByTool = true;
        public bool UpLoad;
        public string ElectrodePostTemplate;
        public string PostMachineNames;
        public bool AllowGeneration = true;
        public bool GougeCheck = true;
        public bool ToolCollisionCheck = true;
        public bool Post = true;
        public bool ShopDocumentation = true;
        public double DatumPlaneProtection;
        public bool? ScanHeightUserSet;
        public double? ScanHeightUserValue;
        public List<ElectrodeProgramStepGroupSnapshotV2> Groups = new List<ElectrodeProgramStepGroupSnapshotV2>();
    }

    /// <summary>
    /// One step group of a snapshot: its step type, the name shown for it, and its operation items,
    /// empty by default.
    /// </summary>
    public sealed class ElectrodeProgramStepGroupSnapshotV2
    {
        public OperationStepEnum StepType;
        public string DisplayName;
        public List<OperationItemData> Items = new List<OperationItemData>();
    }
}
