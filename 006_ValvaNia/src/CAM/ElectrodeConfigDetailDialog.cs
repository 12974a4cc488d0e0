/*
 * Lets the user choose which operations of one manufacturing scheme make up each of six preset
 * machining steps, then saves the result into the CAM configuration. ShowDetail hands in the
 * scheme, and field initializers clone the six preset step lists from the configuration.
 * dialogShown_cb then trims each list to operations the scheme also has and copies the scheme's
 * settings into them. The step enumeration picks which list editSchemeItems points at, and
 * treeTemple shows only the scheme's operations not yet in that list, recomputed by
 * RefreshTempleNode after every change. Ticked nodes feed selectSchemeItems or selectTempleItems
 * for the Remove and Add buttons, Up and Down move the current row, and apply_cb writes all six
 * lists back and saves.
 */
using GalnoZo;
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    public class ElectrodeConfigDetailDialog : DialogBase
    {
        const string customizeKey = "9abb3811-d325-4e57-b756-0ddc60c05d81";
        public TreeManager<ManufacturingSchemeItem> treeSchemeManager;
        public TreeManager<ManufacturingSchemeItem> treeTempleManger;
        /// <summary>
        /// Entry point: the scheme must be set before Show, because dialogShown_cb,
        /// RefreshTempleNode and apply_cb read templeScheme without a null check. Failures while
        /// constructing or showing the dialog appear in an NX error box instead of reaching the
        /// caller.
        /// </summary>
        public static void ShowDetail(ManufacturingScheme scheme)
        {
            try
            {
                var config = new ElectrodeConfigDetailDialog();
                config.templeScheme = scheme;
                config.Show();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #region Private Property

        /// <summary>
        /// ЯюФПРраЭЗНАИ
        /// </summary>
        private ManufacturingScheme templeScheme { get; set; }
        /// <summary>
        /// Items whose check box is ticked in treeScheme, filled by OnStateChangeSchemecallback and
        /// consumed by the Remove button; it is cleared whenever the trees are rebuilt so it never
        /// holds rows from a list no longer shown.
        /// </summary>
        private List<ManufacturingSchemeItem> selectSchemeItems { get; set; } = new List<ManufacturingSchemeItem>();
        /// <summary>
        /// Items ticked in treeTemple, filled by OnStateChangeTempleCallback and consumed by the
        /// Add button; cleared alongside selectSchemeItems.
        /// </summary>
        private List<ManufacturingSchemeItem> selectTempleItems { get; set; } = new List<ManufacturingSchemeItem>();
        /// <summary>
        /// Each step list is a clone of the preset entry with the matching Step, taken when the
        /// dialog object is constructed; a step missing from the preset starts as an empty list.
        /// Edits touch only these clones until apply_cb assigns them back.
        /// </summary>
        private List<ManufacturingSchemeItem> roughItems { get; set; } = CamConfigData.Config.ConfigPreset.ConfigurationPreset.FirstOrDefault(i => i.Step == OperationStepEnum.Roughing)?.Items.ToClone() ?? new List<ManufacturingSchemeItem>();
        private List<ManufacturingSchemeItem> restRoughItems { get; set; } = CamConfigData.Config.ConfigPreset.ConfigurationPreset.FirstOrDefault(i => i.Step == OperationStepEnum.RestRoughing)?.Items.ToClone() ?? new List<ManufacturingSchemeItem>();
        private List<ManufacturingSchemeItem> datumItems { get; set; } = CamConfigData.Config.ConfigPreset.ConfigurationPreset.FirstOrDefault(i => i.Step == OperationStepEnum.Datum)?.Items.ToClone() ?? new List<ManufacturingSchemeItem>();
        private List<ManufacturingSchemeItem> semiFinishItems { get; set; } = CamConfigData.Config.ConfigPreset.ConfigurationPreset.FirstOrDefault(i => i.Step == OperationStepEnum.SemiFinishing)?.Items.ToClone() ?? new List<ManufacturingSchemeItem>();
        private List<ManufacturingSchemeItem> finishItems { get; set; } = CamConfigData.Config.ConfigPreset.ConfigurationPreset.FirstOrDefault(i => i.Step == OperationStepEnum.Finishing)?.Items.ToClone() ?? new List<ManufacturingSchemeItem>();
        private List<ManufacturingSchemeItem> textItems { get; set; } = CamConfigData.Config.ConfigPreset.ConfigurationPreset.FirstOrDefault(i => i.Step == OperationStepEnum.TextEngraving)?.Items.ToClone() ?? new List<ManufacturingSchemeItem>();
        /// <summary>
        /// Points at one of the six step lists rather than a copy, so Add, Remove, Up and Down
        /// change that step's list directly.
        /// </summary>
        private List<ManufacturingSchemeItem> editSchemeItems { get; set; }
        /// <summary>
        /// A fresh clone of the scheme's items minus those whose OperationName already appears in
        /// editSchemeItems; this is what treeTemple displays and where ticked template items come
        /// from.
        /// </summary>
        private List<ManufacturingSchemeItem> editTempleItems { get; set; }
        #endregion

        #region Block Ui
        /// <summary>
        /// ЕчМЋРраЭПђ
        /// </summary>
        private StringBlock stringTempleScheme;

        /// <summary>
        /// ЗНАИУћУћПђ
        /// </summary>
        private Enumeration enumScheme;
        private NXOpen.BlockStyler.Tree treeScheme;
        private NXOpen.BlockStyler.Button buttonRemove;
        private NXOpen.BlockStyler.Button buttonUp;
        private NXOpen.BlockStyler.Button buttonDown;
        private NXOpen.BlockStyler.Tree treeTemple;
        private NXOpen.BlockStyler.Button buttonAdd;

        #endregion

        #region dialog block

        /// <summary>
        /// Supplies the dialog layout bytes from the project's embedded resources.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.ElectrodeConfigDetailDialog;
            }
        }
        /// <summary>
        /// Label strings for the dialog come from the generated ElectrodeConfigDetailRes class.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return ElectrodeConfigDetailRes.ResourceManager;
            }
        }
        #endregion
        /// <summary>
        /// State is set up by the field initializers, which read the CAM configuration at
        /// construction; the blocks are bound later in initialize_cb.
        /// </summary>
        public ElectrodeConfigDetailDialog()
        {
        }
        /// <summary>
        /// The dialog's own list objects become the preset's Items, so any later change to them
        /// also changes the configuration in memory.
        /// </summary>
        public override int apply_cb()
        {
            treeSchemeManager.SaveColumnLayout(true);
            treeTempleManger.SaveColumnLayout(true);
            // The six lists are written back by position 0 to 5 in the order Roughing,
            // RestRoughing, Datum, SemiFinishing, Finishing, TextEngraving, while they were read
            // by matching Step, so the preset list must hold at least six entries in that order.
            CamConfigData.Config.ConfigPreset.ConfigurationPreset[0].Items = roughItems;
            CamConfigData.Config.ConfigPreset.ConfigurationPreset[1].Items = restRoughItems;
            CamConfigData.Config.ConfigPreset.ConfigurationPreset[2].Items = datumItems;
            CamConfigData.Config.ConfigPreset.ConfigurationPreset[3].Items = semiFinishItems;
            CamConfigData.Config.ConfigPreset.ConfigurationPreset[4].Items = finishItems;
            CamConfigData.Config.ConfigPreset.ConfigurationPreset[5].Items = textItems;
            // Records which scheme and tool library the saved preset was built from.
            CamConfigData.Config.ConfigPreset.SchemeGuid = templeScheme.Guid;
            CamConfigData.Config.ConfigPreset.ToolLibraryName = templeScheme.ToolLibraryName;

            CamConfigData.SaveConfig();
            return 0;
        }
        /// <summary>
        /// ЖдЛАПђЯдЪОЪТМў
        /// </summary>
        public override void dialogShown_cb()
        {
            // Distinct suffixes on the same key keep the two trees' saved column layouts apart.
            // Both trees' nodes are made with state 1, an unticked check box: items are added and
            // removed by ticking them (the state change callbacks).
            treeSchemeManager = new TreeManager<ManufacturingSchemeItem>(treeScheme, customizeKey + "_scheme");
            treeSchemeManager.ImageField = "OperationTypeName";
            treeTempleManger = new TreeManager<ManufacturingSchemeItem>(treeTemple, customizeKey + "_temple");
            treeTempleManger.ImageField = "OperationTypeName";
            stringTempleScheme.GetProperties().SetString("Value", templeScheme.Name);

            // Fills the step selector with display names, then selects Roughing's display name so
            // the first view matches editSchemeItems = roughItems set below.
            var list = ManufacturingSchemeItemEditDialog.GetEnumDisplayOptions();
            enumScheme.SetEnumMembers(list);
            // Reads the display name attached to the Roughing field via reflection;
            // GetEnumValueByDisplayText later maps that same text back to a step.
            enumScheme.ValueAsString = OperationStepEnum.Roughing.GetType().GetField(OperationStepEnum.Roughing.ToString()).GetItemDispName();
            // This clone is only a lookup source; with isModifyUnique false it is never trimmed,
            // so all six steps are matched against the full scheme.
            var templeItems = templeScheme.ManufacturingSchemeItems.ToClone() ?? new List<ManufacturingSchemeItem>();
            // Drops from each preset list every operation whose OperationName the scheme lacks.
            // Example: the scheme has A, B, C and roughItems holds A and D, so roughItems becomes
            // just A.
            SeparateCommonAndUniqueItems(roughItems, templeItems, false);
            SeparateCommonAndUniqueItems(restRoughItems, templeItems, false);
            SeparateCommonAndUniqueItems(datumItems, templeItems, false);
            SeparateCommonAndUniqueItems(semiFinishItems, templeItems, false);
            SeparateCommonAndUniqueItems(finishItems, templeItems, false);
            SeparateCommonAndUniqueItems(textItems, templeItems, false);
            // Must run after the trimming above: Update looks up each item's OperationName in
            // templeItems and would dereference null for a name the scheme lacks. It overwrites
            // the preset's tool, stock and tolerance settings with the scheme's and renumbers
            // StepIndex.
            Update(roughItems, templeItems);
            Update(restRoughItems, templeItems);
            Update(datumItems, templeItems);
            Update(semiFinishItems, templeItems);
            Update(finishItems, templeItems);
            Update(textItems, templeItems);
            // RefreshTempleNode needs editSchemeItems set before it can work out which scheme
            // operations remain for treeTemple.
            editSchemeItems = roughItems;
            RefreshTempleNode();

            treeSchemeManager.DataSource = editSchemeItems;
            treeSchemeManager.RefreshNode(true, 1);
        }
        /// <summary>
        /// Runs the apply logic; any exception it throws is shown in an error box and turns the
        /// return code into 1.
        /// </summary>
        public override int ok_cb()
        {
            int errorCode = 0;
            try
            {
                errorCode = apply_cb();
            }
            catch (Exception ex)
            {
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return errorCode;
        }
        /// <summary>
        /// Column layouts are saved on cancel too, but none of the step list edits reach the
        /// configuration.
        /// </summary>
        public override int Cancel_cb()
        {
            treeSchemeManager.SaveColumnLayout(true);
            treeTempleManger.SaveColumnLayout(true);
            return base.Cancel_cb();
        }
        /// <summary>
        /// ПиМўИќаТЪТМў
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == stringTempleScheme)
                {
                }
                else if (block == enumScheme)
                {
                    // Maps the selected display text back to a step and points editSchemeItems at
                    // that step's list; a step not listed in the switch falls back to Roughing.
                    var enviromentType = enumScheme.ValueAsString;
                    var step = GalnoZo.PubClass.GetEnumValueByDisplayText<OperationStepEnum>(enviromentType);
                    switch (step)
                    {
                        case OperationStepEnum.Roughing:
                            editSchemeItems = roughItems;
                            break;
                        case OperationStepEnum.RestRoughing:
                            editSchemeItems = restRoughItems;
                            break;
                        case OperationStepEnum.Datum:
                            editSchemeItems = datumItems;
                            break;
                        case OperationStepEnum.SemiFinishing:
                            editSchemeItems = semiFinishItems;
                            break;
                        case OperationStepEnum.Finishing:
                            editSchemeItems = finishItems;
                            break;
                        case OperationStepEnum.TextEngraving:
                            editSchemeItems = textItems;
                            break;
                        default:
                            editSchemeItems = roughItems;
                            break;
                    }
                    // The template tree is rebuilt against the newly chosen list, and both tick
                    // selections are dropped because their items belong to trees that have just
                    // been refilled.
                    RefreshTempleNode();
                    treeSchemeManager.DataSource = editSchemeItems;
                    treeSchemeManager.RefreshNode(true, 1);
                    selectTempleItems.Clear();
                    selectSchemeItems.Clear();
                }

                else if (block == buttonRemove)
                {
                    // Removes the ticked rows from the current step's list; List.Remove takes out
                    // the first item equal to each one.
                    foreach (var item in selectSchemeItems)
                    {
                        editSchemeItems.Remove(item);
                    }

                    // StepIndex is renumbered from 1 after every change to the list, so it always
                    // equals the item's position plus one.
                    for (int i = 0; i < editSchemeItems.Count; i++)
                    {
                        editSchemeItems[i].StepIndex = i + 1;
                    }
                    // Rebuilding the template tree makes the removed operations appear there
                    // again, since their names are no longer in editSchemeItems.
                    RefreshTempleNode();
                    treeSchemeManager.RefreshNode(true, 1);
                    selectSchemeItems.Clear();
                    selectTempleItems.Clear();

                }

                else if (block == buttonUp)
                {
                    // Nothing moves when the tree manager has no current row.
                    if (treeSchemeManager.CurrentDataRow != null)
                    {
                        var index = editSchemeItems.IndexOf(treeSchemeManager.CurrentDataRow);
                        if (index > 0)
                        {
                            editSchemeItems.Remove(treeSchemeManager.CurrentDataRow);
                            // Example: with A, B, C and B current at index 1, B is removed and
                            // reinserted at 0, giving B, A, C with StepIndex 1, 2, 3. The first
                            // row (index 0) and a row not found (-1) are left alone.
                            editSchemeItems.Insert(index - 1, treeSchemeManager.CurrentDataRow);
                            for (int i = 0; i < editSchemeItems.Count; i++)
                            {
                                editSchemeItems[i].StepIndex = i + 1;
                            }
                            treeSchemeManager.RefreshNode(true, 1);
                            // RefreshNode rebuilds the nodes, so the moved item's new node is
                            // looked up through NodeObjects and selected again.
                            var node = treeSchemeManager.NodeObjects[treeSchemeManager.CurrentDataRow];
                            treeScheme.SelectNode(node, true, true);
                        }
                    }
                }

                else if (block == buttonDown)
                {
                    if (treeSchemeManager.CurrentDataRow != null)
                    {
                        int index = editSchemeItems.IndexOf(treeSchemeManager.CurrentDataRow);
                        // The last row and a row not found in the list are skipped. Example: A, B,
                        // C with B current becomes A, C, B.
                        if (index >= 0 && index < editSchemeItems.Count - 1)
                        {
                            editSchemeItems.Remove(treeSchemeManager.CurrentDataRow);
                            editSchemeItems.Insert(index + 1, treeSchemeManager.CurrentDataRow);
                            for (int i = 0; i < editSchemeItems.Count; i++)
                            {
                                editSchemeItems[i].StepIndex = i + 1;
                            }
                            treeSchemeManager.RefreshNode(true, 1);
                            var node = treeSchemeManager.NodeObjects[treeSchemeManager.CurrentDataRow];
                            treeScheme.SelectNode(node, true, true);
                        }
                    }
                }

                else if (block == buttonAdd)
                {
                    // Ticked template items are stamped with the step now selected and appended
                    // after the existing rows; with three rows present, two added items get
                    // StepIndex 4 and 5.
                    var step = GalnoZo.PubClass.GetEnumValueByDisplayText<OperationStepEnum>(enumScheme.ValueAsString);
                    foreach (var item in selectTempleItems)
                    {
                        item.OperationStep = step;
                    }
                    editSchemeItems.AddRange(selectTempleItems);
                    for (int i = 0; i < editSchemeItems.Count; i++)
                    {
                        editSchemeItems[i].StepIndex = i + 1;
                    }
                    // The added items' names now appear in editSchemeItems, so the rebuilt
                    // template tree no longer offers them.
                    RefreshTempleNode();
                    treeSchemeManager.RefreshNode(true, 1);
                    selectTempleItems.Clear();
                    selectSchemeItems.Clear();
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        /// <summary>
        /// On selection, enables Up and Down except Up on the first node and Down on the last, and
        /// records the node as current; on deselection, clears the current node and disables both
        /// buttons.
        /// </summary>
        private void OnSelectSchemeCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool selected)
        {
            try
            {
                if (!selected)
                {
                    treeSchemeManager.CurrentNode = null;
                    SetSchemeButton(false);
                    return;
                }
                SetSchemeButton(true);
                // The blanket enable above is narrowed by the node's neighbours: no next node
                // disables Down, no previous node disables Up.
                if (node.NextNode == null)
                {
                    buttonDown.Enable = false;
                }
                else
                {
                    buttonDown.Enable = true;
                }
                if (node.PreviousNode == null)
                {
                    buttonUp.Enable = false;
                }
                else
                {
                    buttonUp.Enable = true;
                }
                // Only a node backed by an item becomes the current node.
                var item = treeSchemeManager.GetValue(node);
                if (item != null)
                {
                    treeSchemeManager.CurrentNode = node;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Scheme Select", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// Toggles the tick of a treeScheme node and mirrors it into selectSchemeItems. State 1 is
        /// read as unticked, so it becomes 2 and the item is added; any other state becomes 1 and
        /// the item is removed.
        /// </summary>
        private void OnStateChangeSchemecallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int state)
        {
            // ввЛёееЧАбЁжаЕФЫљга Node
            var selectedNodes = tree.GetSelectedNodes();

            // If other nodes are selected but not the clicked one, the clicked node is selected
            // and the emptied array makes only it toggle. When the clicked node is among the
            // selected ones, every selected node takes the same new state.
            if (selectedNodes.Length != 0 && !selectedNodes.Contains(node))
            {
                // ШчЙћУЛбЁжазѓМќНкЕуЛђДЅЗЂМўЬЌИФБфЕФВЛЪЧбЁжаНкЕуЃЌдђздЖЏбЁжаИУНкЕу
                tree.SelectNode(node, true, true);
                selectedNodes = new NXOpen.BlockStyler.Node[] { };
            }

            // ЕБЧАНкЕуДІгкбЁжаЕФ Node СаБэжа

            bool isSelectState = (state == 1);

            // Жд node ЫљгаЦфЫћДІгкбЁжаЕФ Node ЕндкЯрЭЌеЙПЊзДЬЌ
            if (selectedNodes.Length > 0)
            {
                foreach (var s_node in selectedNodes)
                {
                    var item = treeSchemeManager.GetValue(s_node);
                    // state: 1 ЦкЭћЯдЪОЙиЯЕ  2 ЦкЭћЯдЪОЪЕЯп 3 вўВиЙиЯЕ 4 вўВиЪЕЯп
                    if (isSelectState)
                    {
                        s_node.SetState(2);
                        // The Contains check keeps an item from being listed twice; Remove on an
                        // item that is not listed does nothing.
                        if (!selectSchemeItems.Contains(item)) selectSchemeItems.Add(item);
                    }
                    else
                    {
                        s_node.SetState(1);
                        selectSchemeItems.Remove(item);
                    }
                }
            }
            else
            {
                // With no selection at all, only the clicked node is toggled.
                var item = treeSchemeManager.GetValue(node);
                if (isSelectState)
                {
                    node.SetState(2); // ЦкЭћЯдЪОЪЕЯп
                    if (!selectSchemeItems.Contains(item)) selectSchemeItems.Add(item);
                }
                else
                {
                    node.SetState(1);
                    selectSchemeItems.Remove(item);
                }
            }
        }
        /// <summary>
        /// Same toggling as OnStateChangeSchemecallback, applied to treeTemple and
        /// selectTempleItems.
        /// </summary>
        private void OnStateChangeTempleCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int state)
        {
            // ввЛёееЧАбЁжаЕФЫљга Node
            var selectedNodes = tree.GetSelectedNodes();

            if (selectedNodes.Length != 0 && !selectedNodes.Contains(node))
            {
                // ШчЙћУЛбЁжазѓМќНкЕуЛђДЅЗЂМўЬЌИФБфЕФВЛЪЧбЁжаНкЕуЃЌдђздЖЏбЁжаИУНкЕу
                tree.SelectNode(node, true, true);
                selectedNodes = new NXOpen.BlockStyler.Node[] { };
            }

            // ЕБЧАНкЕуДІгкбЁжаЕФ Node СаБэжа

            bool isSelectState = (state == 1);

            // Жд node ЫљгаЦфЫћДІгкбЁжаЕФ Node ЕндкЯрЭЌеЙПЊзДЬЌ
            if (selectedNodes.Length > 0)
            {
                foreach (var s_node in selectedNodes)
                {
                    var item = treeTempleManger.GetValue(s_node);
                    // state: 1 ЦкЭћЯдЪОЙиЯЕ  2 ЦкЭћЯдЪОЪЕЯп 3 вўВиЙиЯЕ 4 вўВиЪЕЯп
                    if (isSelectState)
                    {
                        s_node.SetState(2);
                        if (!selectTempleItems.Contains(item)) selectTempleItems.Add(item);
                    }
                    else
                    {
                        s_node.SetState(1);
                        selectTempleItems.Remove(item);
                    }
                }
            }
            else
            {
                var item = treeTempleManger.GetValue(node);
                if (isSelectState)
                {
                    node.SetState(2); // ЦкЭћЯдЪОЪЕЯп
                    if (!selectTempleItems.Contains(item)) selectTempleItems.Add(item);
                }
                else
                {
                    node.SetState(1);
                    selectTempleItems.Remove(item);
                }
            }
        }
        private void SetSchemeButton(bool isEnable)
        {
            buttonUp.Enable = isEnable;
            buttonDown.Enable = isEnable;
        }
        /// <summary>
        /// Rebuilds from a fresh clone of the scheme on every call, so the result always equals the
        /// scheme's operations minus those named in editSchemeItems. Example: scheme A, B, C with
        /// editSchemeItems holding A gives B and C.
        /// </summary>
        private void RefreshTempleNode()
        {
            editTempleItems = templeScheme.ManufacturingSchemeItems.ToClone() ?? new List<ManufacturingSchemeItem>();
            // With isModifyUnique true this also drops from editSchemeItems any item whose name
            // the scheme lacks.
            SeparateCommonAndUniqueItems(editSchemeItems, editTempleItems, true);
            treeTempleManger.DataSource = editTempleItems;
            treeTempleManger.RefreshNode(true, 1);

        }
        /// <summary>
        /// Matches by OperationName only. common keeps just the items whose name also occurs in
        /// unique; when isModifyUnique is true, unique loses every item whose name occurs in
        /// common. Intersect yields each shared name once, but every item carrying that name is
        /// kept or removed.
        /// </summary>
        public void SeparateCommonAndUniqueItems(List<ManufacturingSchemeItem> common, List<ManufacturingSchemeItem> unique, bool isModifyUnique)
        {
            List<string> commonNames = common.Select(c => c.OperationName).Intersect(unique.Select(u => u.OperationName)).ToList();
            common.RemoveAll(item => !commonNames.Contains(item.OperationName));
            if (isModifyUnique)
            {
                unique.RemoveAll(item => commonNames.Contains(item.OperationName));
            }
        }
        /// <summary>
        /// Copies ten settings onto each item in items from the entry in Items with the same
        /// OperationName, then numbers items from 1. Every name in items must exist in Items, or c
        /// is null and the copy throws. OperationStep and StepIndex are not copied, and a null or
        /// empty list returns before renumbering.
        /// </summary>
        private void Update(List<ManufacturingSchemeItem> items, List<ManufacturingSchemeItem> Items)
        {
            if (items == null || items.Count == 0) { return; }
            foreach (var item in items)
            {
                var c = Items.FirstOrDefault(i => i.OperationName == item.OperationName);
                item.Name = c.Name;
                item.DefaultTool = c.DefaultTool;
                item.Cutting = c.Cutting;
                item.ReferenceTool = c.ReferenceTool;
                item.PartSideStock = c.PartSideStock;
                item.PartFloorStock = c.PartFloorStock;
                item.Tolerance = c.Tolerance;
                item.SelectionStrategy = c.SelectionStrategy;
                item.OperationTypeName = c.OperationTypeName;
                item.isSetReferenceTool = c.isSetReferenceTool;
            }

            for (int i = 0; i < items.Count; i++)
            {
                items[i].StepIndex = i + 1;

            }
        }
        /// <summary>
        /// Binds the blocks by their layout names and registers the tree handlers; treeTemple gets
        /// no select handler, so the current row that Up and Down act on only ever comes from
        /// treeScheme.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {

                stringTempleScheme = (StringBlock)theDialog.TopBlock.FindBlock("stringTempleScheme");
                enumScheme = (Enumeration)theDialog.TopBlock.FindBlock("enumScheme");
                treeScheme = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("treeScheme");
                buttonRemove = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonRemove");
                buttonUp = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonUp");
                buttonDown = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDown");
                treeTemple = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("treeTemple");
                buttonAdd = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonAdd");
                treeScheme.SetOnSelectHandler(OnSelectSchemeCallback);
                treeScheme.SetOnStateChangeHandler(OnStateChangeSchemecallback);
                treeTemple.SetOnStateChangeHandler(OnStateChangeTempleCallback);

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }

}
