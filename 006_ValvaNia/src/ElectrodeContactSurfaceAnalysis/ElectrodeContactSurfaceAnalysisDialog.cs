/*
 * Presents the analysis options and the electrode list in an NX Block Styler dialog and writes
 * each change straight into the shared Data object. After initialize_cb binds the blocks,
 * dialogShown_cb fills the controls and builds a two-level tree: one root node for the workpiece
 * and one child per sheet. The keyValues map links each child node to its sheet. update_cb routes
 * each control change either into Data or to the add and delete actions; these edit
 * Data.ElectrodeData.Sheets and keep the tree and keyValues in step. Selecting nodes highlights
 * the matching electrode objects, or the steel bodies when the root is selected, and closing,
 * cancelling, adding and deleting all clear that highlight.
 */
using PelvaLio.Properties;
using GalnoZo.Config;
using ValvaNia.Base;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 电极曲面贴合分析对话框
    /// </summary>
    public class ElectrodeContactSurfaceAnalysisDialog : DialogBase
    {


        #region 自动生成属性

        private ScrolledWindow scrolledWindow;
        private Tree tree_control0;
        private ScrolledWindow scrolledWindow1;
        private NXOpen.BlockStyler.Group group2;
        private ObjectColorPicker colorPickerElectrode;
        private ObjectColorPicker colorPickerPart;
        private Label label0;
        private Toggle togglePartSetColor;
        private Toggle toggleElectrodeInterferenceCheck;
        private Enumeration enumAnalysisType;
        private Button buttonAdd;
        private Button buttonDelete;

        /// <summary>
        /// The dialog layout bytes come from the project resources; the label texts come from the
        /// resource manager on the next property.
        /// </summary>
        protected override byte[] DlxResource { get { return Resources.ElectrodeContactSurfaceAnalysisDialog; } }

        protected override ResourceManager DlxLableResource { get { return ElectrodeContactSurfaceAnalysisRes.ResourceManager; } }

        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                group2 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group2");
                colorPickerElectrode = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerElectrode");
                colorPickerPart = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerPart");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");
                togglePartSetColor = (Toggle)theDialog.TopBlock.FindBlock("togglePartSetColor");
                toggleElectrodeInterferenceCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeInterferenceCheck");
                enumAnalysisType = (Enumeration)theDialog.TopBlock.FindBlock("enumAnalysisType");
                buttonAdd = (Button)theDialog.TopBlock.FindBlock("buttonAdd");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                // Delete starts disabled because nothing is selected yet; OnSelectcallback enables
                // it once a non-root node is selected.
                buttonDelete.Enable = false;

                // Tree selection changes go to OnSelectcallback, which drives highlighting and the
                // Delete button.
                tree_control0.SetOnSelectHandler(OnSelectcallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion
        /// <summary>
        /// 数据
        /// </summary>
        public ElectrodeContactSurfaceAnalysisData Data { get; set; }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            //数据初始化
            colorPickerElectrode.GetProperties().SetIntegerVector("Value", new int[] { this.Data.ElectrodeFaceColorID });
            // Colors and the interference flag flow from Data into the controls, so the dialog
            // opens with the configured defaults.
            colorPickerPart.GetProperties().SetIntegerVector("Value", new int[] { this.Data.PartFaceColorID });
            toggleElectrodeInterferenceCheck.GetProperties().SetLogical("Value", this.Data.IsCheckInterference);
            //togglePartSetColor
            Data.IsPartFaceSetColor = this.togglePartSetColor.GetProperties().GetLogical("Value");
            // The part-coloring toggle and the analysis type flow the other way, from the controls
            // into Data, so their starting values come from the dialog layout; the Dialog Show
            // line in Main only runs these after LoadData.
            Data.ContactFaceType = (GalnoZo.ContactFaceTypeEnum)enumAnalysisType.GetProperties().GetEnum("Value");

            tree_control0.InsertColumn(0, "Name", 300);
            // The root label is all workpiece component names joined by commas; the root has no
            // keyValues entry, so it never maps to a sheet.
            parentNode = tree_control0.CreateNode(string.Join(",", this.Data.ElectrodeData.Workpiece.ComponentNames));
            parentNode.DisplayIcon = "Mt_Part_Q";
            parentNode.SelectedIcon = "Mt_Part_Q";
            tree_control0.InsertNode(parentNode, null, null, Tree.NodeInsertOption.AlwaysLast);
            parentNode.Expand(Node.ExpandOption.Expand);
            // One child node is added for each sheet present when the dialog is shown.
            foreach (var sheet in this.Data.ElectrodeData.Sheets)
            {
                LoadDataToListView(sheet, parentNode);
            }
        }

        /// <summary>
        /// 加载电极预览树
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="parent"></param>
        private void LoadDataToListView(SheetData sheet, Node parent)
        {
            string name = sheet.Attribute.Electorde_ID;
            // Label example: a sheet with three electrode objects shows as its id followed by " ×
            // 3", while a sheet with one object shows just the id.
            if (sheet.ElectrodeNxObjects.Count > 1)
            {
                name += " × " + sheet.ElectrodeNxObjects.Count.ToString();
            }
            var node = tree_control0.CreateNode(name);
            node.DisplayIcon = "Mt_Electrode_Create";
            node.SelectedIcon = "Mt_Electrode_Create";
            tree_control0.InsertNode(node, parent, null, Tree.NodeInsertOption.AlwaysLast);
            // Highlight, DeleteElectrode and ReloadElectrodeNodes all use this map to get from a
            // tree node back to its sheet, so a node without an entry is ignored by all three.
            keyValues.Add(node, sheet);
        }

        /// <summary>
        /// 树节点
        /// </summary>
        private Dictionary<Node, SheetData> keyValues = new Dictionary<Node, SheetData>();
        /// <summary>
        /// Workpiece root node, created in LoadData; DeleteElectrode skips it, and selecting it
        /// highlights the steel bodies.
        /// </summary>
        private Node parentNode = null;

        /// <summary>
        /// 添加电极
        /// </summary>
        private void AddElectrode()
        {
            // Highlight is removed and the stored selection emptied before the interactive pick,
            // since the tree may be rebuilt afterwards.
            this.Highlight(false);
            this.CurNodes.Clear();
            bool isRefresh = this.Data.ElectrodeData.ManualSelectElectrodesObjects();
            // The parent's recorded original part state is restored after picking, whether or not
            // the selection changed anything; a missing parent or state is skipped by the null
            // checks.
            Data.ElectrodeData.ParentData?.OriginalPartState?.ToOrigianlState();
            // The tree is rebuilt only when the selection step reports a change.
            if (isRefresh)
            {
                ReloadElectrodeNodes();
            }
            // After a pick no node is selected, so Delete is disabled again.
            buttonDelete.Enable = false;
            this.Highlight(false);
        }

        /// <summary>
        /// 删除电极
        /// </summary>

        private void DeleteElectrode()
        {
            //获取当前选中的行
            var enums = tree_control0.GetSelectedNodes();
            //没有选中
            if (enums == null || enums.Length == 0)
            {
                // With nothing selected only an information box is shown and nothing changes.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Information, ToolsRes.Please_select_electrodes);
                return;
            }
            this.Highlight(false);
            foreach (var node in enums)
            {
                // The root can be selected along with electrodes but is never deleted.
                if (node == parentNode)
                {
                    continue;
                }
                // Removing the sheet from Data.ElectrodeData.Sheets is what leaves that electrode
                // out of the later analysis; the map entry and the tree node are removed with it.
                if (keyValues.ContainsKey(node))
                {
                    var sheet = keyValues[node];
                    //删除电极集合中的电极
                    Data.ElectrodeData.Sheets.Remove(sheet);
                    //删除临时集合中的电极
                    keyValues.Remove(node);
                    //删除UI
                    tree_control0.DeleteNode(node);
                }
            }
            // The highlight was already cleared above, so the stored selection can simply be
            // emptied.
            CurNodes.Clear();
            buttonDelete.Enable = false;
        }

        /// <summary>
        /// 重新加载所有电极树的信息
        /// </summary>
        private void ReloadElectrodeNodes()
        {
            // Takes the current first child each time until none remain, dropping each node's map
            // entry along with the node.
            while (parentNode.FirstChildNode != null)
            {
                var node = parentNode.FirstChildNode;
                keyValues.Remove(node);
                tree_control0.DeleteNode(node);
            }
            foreach (var sheet in this.Data.ElectrodeData.Sheets)
            {
                LoadDataToListView(sheet, parentNode);
            }
            // The root is expanded again so the rebuilt children are visible.
            parentNode.Expand(Node.ExpandOption.Expand);
        }

        /// <summary>
        /// 关闭时：点击X，点击确定按钮
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            // Closing with OK or the X only clears the highlight, because update_cb has already
            // written every option into Data.
            this.Highlight(false);
            return 0;
        }
        /// <summary>
        /// 取消关闭
        /// </summary>
        /// <returns></returns>
        public override int Cancel_cb()
        {
            // Cancel also clears the highlight and calls FunctionChainBridge.CancelFunctionChain
            // before the base handling.
            this.Highlight(false);
            FunctionChainBridge.CancelFunctionChain();
            return base.Cancel_cb();
        }
        /// <summary>
        /// 出现在所有者小部件之上之后和呈现所有小部件之前
        /// </summary>
        public override void dialogShown_cb()
        {
            // The controls and tree are filled here, after initialize_cb has bound the block
            // fields that LoadData uses.
            LoadData();
        }

        /// <summary>
        /// 修改数据的地方
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Color pickers return an integer vector; only its first entry is used, and a null
                // or empty result keeps the previous value.
                if (block == colorPickerElectrode)
                {
                    var colors = colorPickerElectrode.GetProperties().GetIntegerVector("Value");
                    if (colors != null && colors.Length > 0)
                    {
                        this.Data.ElectrodeFaceColorID = colors[0];
                    }
                }
                else if (block == colorPickerPart)
                {
                    var colors = colorPickerPart.GetProperties().GetIntegerVector("Value");
                    if (colors != null && colors.Length > 0)
                    {
                        this.Data.PartFaceColorID = colors[0];
                    }
                }
                else if (block == this.togglePartSetColor)
                {
                    Data.IsPartFaceSetColor = this.togglePartSetColor.GetProperties().GetLogical("Value");
                }
                else if (block == toggleElectrodeInterferenceCheck)
                {
                    Data.IsCheckInterference = toggleElectrodeInterferenceCheck.GetProperties().GetLogical("Value");
                }
                else if (block == enumAnalysisType)
                {
                    Data.ContactFaceType = (GalnoZo.ContactFaceTypeEnum)enumAnalysisType.GetProperties().GetEnum("Value");
                }
                else if (block == buttonAdd)
                {
                    // Adding and deleting change the sheet list in Data directly, not a copy, so
                    // the analysis sees the result.
                    AddElectrode();
                }
                else if (block == buttonDelete)
                {
                    DeleteElectrode();
                }
            }
            catch (Exception ex)
            {
                // An exception in any branch is shown in a message box, and the callback still
                // returns 0.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Nodes whose objects are currently highlighted; OnSelectcallback fills the list, and it
        /// is emptied whenever the highlight is removed.
        /// </summary>
        private List<Node> CurNodes { get; set; } = new List<Node>();

        /// <summary>
        /// The UF session is used only for setting display highlight by tag.
        /// </summary>
        private UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// Sets highlight 1 (on) or 0 (off) on every electrode object of every stored node that has
        /// a keyValues entry, and on every steel body when the root is among the stored nodes.
        /// </summary>
        private void Highlight(bool setHightlight)
        {
            if (CurNodes == null)
            {
                return;
            }
            int highIndex;
            if (setHightlight)
            {
                highIndex = 1;
            }
            else
            {
                highIndex = 0;
            }
            foreach (var node in CurNodes)
            {
                if (keyValues.ContainsKey(node))
                {
                    var sheet = keyValues[node];
                    //实体电极高亮
                    foreach (var nx in sheet.ElectrodeNxObjects)
                    {
                        ufs.Disp.SetHighlight(nx.Tag, highIndex);
                    }
                }

            }
            // The root has no sheet, so it is handled here by highlighting the workpiece bodies
            // instead.
            if (CurNodes.Contains(parentNode))
            {
                //钢料高亮
                foreach (var bodyTag in Data.ElectrodeData.Workpiece.PartsBodyTags)
                {
                    ufs.Disp.SetHighlight(bodyTag, highIndex);
                }
            }


        }

        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            if (Selected)
            {
                // Every currently selected node is appended, not only the clicked one.
                foreach (var item in tree.GetSelectedNodes())
                {
                    CurNodes.Add(item);
                }
                this.Highlight(true);
            }
            else
            {
                // Deselecting any node removes the highlight from all stored nodes and empties the
                // list.
                this.Highlight(false);
                CurNodes.Clear();
            }
            // Example: with only the root selected, Delete stays disabled; selecting one electrode
            // node as well enables it.
            buttonDelete.Enable =
                            tree.GetSelectedNodes().Any(item => !ReferenceEquals(item, parentNode));
        }


    }
}
