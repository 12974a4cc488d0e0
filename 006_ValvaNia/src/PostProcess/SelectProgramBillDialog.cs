/*
 * Gets the program bills for a resource id from the server, shows them as checkable rows in a
 * Block Styler tree, and returns the bills the user checked. GetSelectBills creates the dialog and
 * shows it. Each time the dialog opens, dialogShown_cb runs LoadData, which builds one node per
 * bill and records it in NodeBills. When a check box changes, OnStateChangecallback uses NodeBills
 * to write the new state back to each bill's Selected flag. After apply_cb sets IsApplyed, reloads
 * keep the user's own checks instead of checking every bill with the same ResName.
 */
using DormeTia;
using DormeTia.Server;
using ValvaNia.Base;
using ValvaNia.Utils;
using ValvaNia.ElectrodeInfo;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.PostProcess
{
    public class SelectProgramBillDialog : DialogBase
    {
        /// <summary>
        /// This key is passed to TreeManager with the columns, and apply_cb asks the manager to
        /// save the column layout.
        /// </summary>
        public const string customizeKey = "SelectProgramBillDialog-TreeControl";
        public TreeManager<object> treeManager;
        private ScrolledWindow scrolledWindow;
        private Tree tree_control0;

        /// <summary>
        /// Returns null when the server call fails, an exception occurs, or the dialog closes with
        /// any response other than Ok. An Ok with no checked bill opens the dialog again.
        /// </summary>
        public static List<ProgramBill> GetSelectBills(string resid,string resName)
        {
            SelectProgramBillDialog dlg = null;
            try
            {
                // A negative Result means the server call failed, and ResultInfo holds the message
                // shown. Otherwise Tag carries the bill list.
                var getResult = GalnoZo.Server.Server.ServerEntrance.GetProgramBills(resid, GalnoZo.Config.ConfigData.Config.DefaultAutomationServerConfig);
                if(getResult.Result < 0)
                {
                    //从接口上获取数据报错！
                    PubTools.ShowListingWindow(getResult.ResultInfo);
                    return null;
                }
                dlg = new SelectProgramBillDialog();
                dlg.Resid = resid;
                dlg.ResName = resName;
                dlg.Bills = getResult.Tag;
                // The Selected flags persist on Bills between shows, so reopening the dialog
                // restores the previous checks.
                while (dlg.Show() == Selection.Response.Ok)
                {
                    // Selected is set only by LoadData and OnStateChangecallback, so this list
                    // mirrors the tree's check marks.
                    var bills = dlg.Bills.Where(b => b.Selected).ToList();
                    if (bills.Count > 0) return bills;
                }
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("SelectProgramBillDialog GetSelectBills" + ex.Message + ex.StackTrace);
            }
            finally { dlg?.Dispose(); }
            return null;
        }

        /// <summary>
        /// 是否已点击「应用」；点击后不再按 ResName 批量勾选
        /// </summary>
        private bool IsApplyed { get; set; }

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.SelectProgramBillDialog;

        protected override System.Resources.ResourceManager DlxLableResource=> PostProcessRes.ResourceManager;

        public List<ProgramBill> Bills { get; set; }

        public string Resid { get; set; }

        public string ResName { get; set; }

        /// <summary>
        /// Builds the four columns (bill id, resource id, resource name, creation time) with their
        /// widths and order. It then creates one top-level node per bill from a dynamic object that
        /// holds those four values.
        /// </summary>
        private void LoadData()
        {
            List<ColumnInfo> ColumnInfos = new List<ColumnInfo>();
            ColumnInfos.Add(new ColumnInfo("Bill", PostProcessRes.Bill_ID, 200, 0));
            ColumnInfos.Add(new ColumnInfo(nameof(ProgramBill.ResId), PostProcessRes.Res_ID, 120, 1));
            ColumnInfos.Add(new ColumnInfo(nameof(ProgramBill.ResName), PostProcessRes.ResName, 120, 2));
            ColumnInfos.Add(new ColumnInfo(nameof(ProgramBill.CreateAt), PostProcessRes.CreateAt, 120, 3));
            treeManager = new TreeManager<object>(tree_control0, customizeKey, ColumnInfos.ToArray());
            foreach (var item in Bills)
            {
                // The property names must match the ColumnInfo keys above, so that each value
                // lands in its own column.
                var data = ReflectionTool.GetDynamic("BillNodeData", new List<string> { "Bill", nameof(ProgramBill.ResId), nameof(ProgramBill.ResName), nameof(ProgramBill.CreateAt) });
                ReflectionTool.SetDynamicProperty(data, "Bill", item.BillId);
                ReflectionTool.SetDynamicProperty(data, nameof(ProgramBill.ResId), item.ResId);
                ReflectionTool.SetDynamicProperty(data, nameof(ProgramBill.ResName), item.ResName);
                ReflectionTool.SetDynamicProperty(data, nameof(ProgramBill.CreateAt), item.CreateAt);
                var dataNode = treeManager?.CreateNode(null, null, data, "Mt_Program_Group", 0, true);
                // NodeBills is the only link the state handler has from a clicked node back to its
                // bill.
                NodeBills.Add(dataNode, item);
                // For example, with ResName "A" and no Apply yet, every bill whose ResName is "A"
                // is checked and marked Selected. After Apply, only bills already marked Selected
                // come up checked. State 2 shows a checked row and state 1 an unchecked one.
                if ((ResName == item.ResName && !this.IsApplyed) //「应用」前：同组批量勾选
                    || item.Selected)
                {
                    item.Selected = true;
                    dataNode.SetState(2);
                }
                else
                {
                    dataNode.SetState(1);
                }
                dataNode.Expand(Node.ExpandOption.Expand);
            }
        }

        /// <summary>
        /// Records that Apply was pressed, so later loads skip the ResName bulk check, and saves
        /// the current column layout.
        /// </summary>
        public override int apply_cb()
        {
            this.IsApplyed = true;
            treeManager?.SaveColumnLayout(true);
            return 0;
        }

        /// <summary>
        /// Runs after initialize_cb has bound tree_control0, and again on every Show from
        /// GetSelectBills.
        /// </summary>
        public override void dialogShown_cb()
        {
            LoadData();
        }

        /// <summary>
        /// Does nothing with the block and always returns 0.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// These block names must match the ids in the dialog resource. A failed lookup is reported
        /// in a message box, and the handler is then not registered.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                tree_control0.SetOnStateChangeHandler(OnStateChangecallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

       

        #region "变量"
        Dictionary<Node,ProgramBill> NodeBills { get; set; } = new Dictionary<Node, ProgramBill>(); 
        #endregion

        #region "私有事件"
        /// <summary>
        /// If the clicked node is outside the current multi-selection, it becomes the only node
        /// changed. Otherwise every selected node gets the same new state. For example, with three
        /// rows selected, clicking the unchecked box of one of them checks all three and marks
        /// their bills Selected.
        /// </summary>
        private void OnStateChangecallback(Tree tree, Node node, int state)
        {
            //如果是多选的情况，要把其他选中的节点的状态反转
            Node[] nodes = tree.GetSelectedNodes();
            if (nodes.Length > 0 && !nodes.Contains(node))
            {
                // Selects the clicked node and empties nodes, so the single-node branch below
                // changes only this node.
                tree.SelectNode(node, true, true);
                nodes = new Node[] { };
            }

            // A node still at state 1 becomes checked (2), and any other state becomes unchecked
            // (1), so each click flips the box.
            bool isCheck = node.GetState() == 1;
            if (nodes.Length > 0)
            {
                foreach (var n in nodes)
                {
                    if (isCheck)
                    {
                        n.SetState(2);
                        NodeBills[n].Selected = true;
                    }
                    else
                    {
                        n.SetState(1);
                        NodeBills[n].Selected = false;
                    }
                }
            }
            else
            {
                if (isCheck)
                {
                    node.SetState(2);
                    NodeBills[node].Selected = true;
                }
                else
                {
                    node.SetState(1);
                    NodeBills[node].Selected = false;
                }
            }
        }
        #endregion
    }
}
