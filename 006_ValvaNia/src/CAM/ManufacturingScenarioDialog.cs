using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using GalnoZo.CAM;
using NXOpen;
using NXOpen.BlockStyler;
using ValvaNia.Base;
using ValvaNia.Entity;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Dialog over the manufacturing scenarios of the CAM settings: a scenario is picked in one
    /// tree, its scheme items are listed in the other, and the tool library of the scenario becomes
    /// Data.CurrentToolLibrary. The default tool of an item is chosen outside the dialog: the button
    /// closes it with Cancel and the SelectTool flag, the entrance runs the tool picker, writes the
    /// tool into treeManufacturingSchemeItemManager.CurrentDataRow and shows the dialog again with
    /// the same Data, so edits survive. OK writes the scenarios back to the settings and saves them.
    /// </summary>
    public class ManufacturingScenarioDialog : DialogBase
    {
        /// <summary>Each tree manager is keyed on this value plus "_scenario" or "_schemeItem".</summary>
        public const string customizeKey = "5f0d3c1e-7a2b-4c8e-9d41-6b2a8e3f9c07";

        public DialogResultEnum DialogResult { get; set; }

        public ManufacturingScenarioData Data { get; } = new ManufacturingScenarioData();

        public TreeManager<ManufacturingScenario> treeManufacturingScenarioManager;

        public TreeManager<ManufacturingSchemeItem> treeManufacturingSchemeItemManager;

        private Tree treeScenario;
        private Tree treeSchemeItems;
        private Button btSelectDefaultTool;

        /// <summary>The scenario and item selected when the dialog was last closed, selected again when it reopens.</summary>
        private ManufacturingScenario selectedScenario;
        private ManufacturingSchemeItem selectedItem;

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ManufacturingScenarioDialog;

        protected override ResourceManager DlxLableResource => ManufacturingRes.ResourceManager;

        public override void initialize_cb()
        {
            treeScenario = (Tree)theDialog.TopBlock.FindBlock("treeScenario");
            treeSchemeItems = (Tree)theDialog.TopBlock.FindBlock("treeSchemeItems");
            btSelectDefaultTool = (Button)theDialog.TopBlock.FindBlock("btSelectDefaultTool");
            treeScenario.SetOnSelectHandler(OnSelectScenarioCallback);
            treeSchemeItems.SetOnSelectHandler(OnSelectSchemeItemCallback);
        }

        public override void dialogShown_cb()
        {
            DialogResult = DialogResultEnum.Ok;
            // The first show copies the scenarios from the settings; later shows keep the copy.
            Data.LoadData();
            treeManufacturingScenarioManager = new TreeManager<ManufacturingScenario>(treeScenario, customizeKey + "_scenario");
            treeManufacturingScenarioManager.DataSource = Data.Scenarios;
            treeManufacturingScenarioManager.RefreshNode(true);
            treeManufacturingSchemeItemManager = new TreeManager<ManufacturingSchemeItem>(treeSchemeItems, customizeKey + "_schemeItem");
            treeManufacturingSchemeItemManager.DataSource = new List<ManufacturingSchemeItem>();
            treeManufacturingSchemeItemManager.RefreshNode(true);
            btSelectDefaultTool.Enable = false;

            ManufacturingScenario scenario = selectedScenario ?? Data.Scenarios.FirstOrDefault();
            if (scenario != null)
            {
                Node node = treeManufacturingScenarioManager.GetNode(scenario);
                if (node != null) treeScenario.SelectNode(node, true, true);
            }
        }

        private void OnSelectScenarioCallback(Tree tree, Node node, int columnID, bool selected)
        {
            if (!selected) return;
            treeManufacturingScenarioManager.CurrentNode = node;
            ManufacturingScenario scenario = treeManufacturingScenarioManager.CurrentDataRow;
            if (!ReferenceEquals(scenario, selectedScenario)) selectedItem = null;
            selectedScenario = scenario;
            Data.CurrentToolLibrary = scenario == null ? null
                : CamConfigData.Config.ToolLibrarys.FirstOrDefault(library => library.Guid == scenario.ToolLibraryGuid);
            treeManufacturingSchemeItemManager.DataSource = scenario?.ManufacturingSchemeItems ?? new List<ManufacturingSchemeItem>();
            treeManufacturingSchemeItemManager.RefreshNode(true);
            btSelectDefaultTool.Enable = false;
            if (selectedItem != null)
            {
                Node itemNode = treeManufacturingSchemeItemManager.GetNode(selectedItem);
                if (itemNode != null) treeSchemeItems.SelectNode(itemNode, true, true);
            }
        }

        private void OnSelectSchemeItemCallback(Tree tree, Node node, int columnID, bool selected)
        {
            if (!selected) return;
            treeManufacturingSchemeItemManager.CurrentNode = node;
            selectedItem = treeManufacturingSchemeItemManager.CurrentDataRow;
            btSelectDefaultTool.Enable = selectedItem != null;
        }

        public override int update_cb(UIBlock block)
        {
            if (block == btSelectDefaultTool && treeManufacturingSchemeItemManager.CurrentDataRow != null)
            {
                // The entrance tells this close apart from a plain Cancel by the flag.
                DialogResult = DialogResultEnum.SelectTool;
                theDialog.PerformCancel();
            }
            return 0;
        }

        /// <summary>Writes the edited scenarios back to the settings and saves them.</summary>
        public override int apply_cb()
        {
            try
            {
                CamConfigData.Config.ManufacturingScenarios.Clear();
                CamConfigData.Config.ManufacturingScenarios.AddRange(Data.Scenarios);
                CamConfigData.SaveConfig();
                return 0;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
                return 1;
            }
        }
    }
}
