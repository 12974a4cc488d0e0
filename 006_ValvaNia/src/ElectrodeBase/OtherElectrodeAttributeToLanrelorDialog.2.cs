/*
 * Shows the other electrodes held by the bound data in a five-column tree and lets the user assign
 * each one a working coordinate system. A dictionary ties every tree node to its electrode data.
 * Selecting nodes highlights their bodies and moves the display part's WCS to the clicked
 * electrode's stored origin and matrix. Clearing the selection removes the highlight and restores
 * the data's current WCS. The buttons reselect electrodes (rebuilding the tree), redirect the
 * coordinate system, or set it to absolute, writing the result to every selected node's data and
 * its Direction column. The tree is filled in dialogShown_cb, after initialize_cb has looked up
 * the blocks, and apply and cancel both clear the highlight.
 */
namespace ValvaNia.ElectrodeBase
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Resources;
    using NXOpen;
    using NXOpen.BlockStyler;
    using NXOpen.Preferences;
    using NXOpen.UF;
    using GalnoZo;
    using ValvaNia.Utils;
    using ValvaNia.Utils.DocStyle;
    using ValvaNia.ElectrodeInputOut;
    using ValvaNia.Base;
    using PelvaLio.Properties;
    using ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor;

    #endregion

    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// 他电极设置方向对话框
    /// </summary>
    public class OtherElectrodeAttributeToLanrelorDialog : DialogBase
    {
        #region Member Variables

        private ScrolledWindow scrolledWindow;
        private Tree tree_controlEle;
        // -----------------UI控件区域-----------------
        private Button buttonSelectEle;
        private Button buttonEleCoordinate;
        private Button buttonCsysAbsolute;
        private Toggle toggleCloseLayerAfterCompletion;

        // -----------------用户数据区域-----------------
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private OtherElectrodeAttributeToLanrelorData _Data;
        UFSession theUFSession;
        /// <summary>
        /// Maps each tree node to the electrode data it displays; it is filled by AddEleInfo and
        /// emptied together with the nodes in ClearAllNodes, so lookups by node only hold for nodes
        /// currently in the tree.
        /// </summary>
        private Dictionary<Node, OtherElectrodeData> _DicNode_OtherElectrodeData;

        /// <summary>
        /// Nodes whose bodies are highlighted; gathered on selection and cleared when the selection
        /// is removed or the tree is rebuilt.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Node> SelectedNode;


        /// <summary>
        /// 当前绑定的数据
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public OtherElectrodeAttributeToLanrelorData Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        /// <summary>
        /// 当前块样式加载的dlx资源
        /// </summary>
        protected override byte[] DlxResource => Resources.OtherElectrodeAttributeToLanrelorDialog;
        /// <summary>
        /// 当前块样式加载的i18ln资源[OtherElectrodeAttributeToLanrelorDialog.cs多语言资源macros.i18ln]
        /// </summary>
        protected override ResourceManager DlxLableResource => OtherElectrodeAttributeToLanrelorRes.ResourceManager;

        #endregion

        public OtherElectrodeAttributeToLanrelorDialog()
        {
            theUFSession = UFSession.GetUFSession();
            _DicNode_OtherElectrodeData = new Dictionary<Node, OtherElectrodeData>();
            SelectedNode = new List<Node>();
        }

        public override void initialize_cb()
        {
            try
            {
                //1、通过dlx工具确认对象名称
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");

                //他电极通用div区域
                tree_controlEle = (Tree)theDialog.TopBlock.FindBlock("tree_control0");

                // These block ids must match the ones in the dlx resource loaded through
                // DlxResource.
                buttonSelectEle = (Button)theDialog.TopBlock.FindBlock("buttonSelectOtherElectrode");
                buttonEleCoordinate = (Button)theDialog.TopBlock.FindBlock("buttonCoordinateRedirection");
                buttonCsysAbsolute = (Button)theDialog.TopBlock.FindBlock("buttonCsysAbsolute");

                toggleCloseLayerAfterCompletion = (Toggle)theDialog.TopBlock.FindBlock("toggleCloseLayerAfterCompletion");

                //树点选的时候显示和隐藏
                tree_controlEle.SetOnSelectHandler(OnSelectcallback);
            }
            catch (Exception es)
            {
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, es.ToString());
            }
        }

        /// <summary>
        /// node节点对象
        /// </summary>
        private List<Node> _ListNode
        {
            get { return SelectedNode; }
            set { SelectedNode = value; }
        }

        /// <summary>
        /// 初始化tree树控件
        /// </summary>
        private void InitData()
        {
            // Before the first apply, the toggle's default from the dlx is copied into the data;
            // once applied, the data's stored choice is put back on the toggle, so the setting
            // carries over between openings that share the data.
            if (!Data.Applied)
            {
                Data.IsCloseLayerAfterCompletion = toggleCloseLayerAfterCompletion.GetProperties().GetLogical("Value");
            }
            else
            {
                toggleCloseLayerAfterCompletion.GetProperties().SetLogical("Value", Data.IsCloseLayerAfterCompletion);
            }

            // Columns 0 to 4 are the indexes AddEleInfo and the refresh code write to: 1
            // direction, 2 layer, 3 body count, 4 information.
            tree_controlEle.InsertColumn(0, "Electrode", 280);
            tree_controlEle.InsertColumn(1, "Direction", 145);
            tree_controlEle.InsertColumn(2, "Layer", 70);
            tree_controlEle.InsertColumn(3, "Quantity", 70);
            tree_controlEle.InsertColumn(4, "Information", 200);

            AddEleInfo();

            HighlightSelectedBodies(false);
        }

        private void AddEleInfo()
        {

            foreach (OtherElectrodeData thisEleData in Data.OtherElectrodes)
            {
                // Each electrode becomes a root node appended last, so the tree order follows
                // Data.OtherElectrodes; the body name is the node text, shown in column 0.
                Node node = tree_controlEle.CreateNode(thisEleData.BodyName);

                tree_controlEle.InsertNode(node, null, null, Tree.NodeInsertOption.AlwaysLast);

                node.DisplayIcon = "Mt_Electrode_Create_Base_a";
                node.SelectedIcon = "Mt_Electrode_Create_Base_a";

                node.SetColumnDisplayText(1, thisEleData.WcsName);
                node.SetColumnDisplayText(2, thisEleData.BodyLayer.ToString());
                node.SetColumnDisplayText(3, thisEleData.ElectrodeBodys.Count.ToString());
                node.SetColumnDisplayText(4, thisEleData.Information);

                _DicNode_OtherElectrodeData.Add(node, thisEleData);
            }
        }

        /// <summary>
        /// 清除节点
        /// </summary>
        private void ClearAllNodes()
        {
            _ListNode.Clear();
            // Deleting the root node exposes the next one as RootNode, so the loop runs until the
            // tree is empty.
            while (tree_controlEle.RootNode != null)
            {
                Node node = tree_controlEle.RootNode;
                tree_controlEle.DeleteNode(node);
            }

            _DicNode_OtherElectrodeData.Clear();
        }

        public override int apply_cb()
        {
            // Reading the toggle here as well keeps the data matching the control at apply time;
            // Applied then makes InitData restore this value on the next opening.
            Data.IsCloseLayerAfterCompletion = toggleCloseLayerAfterCompletion.GetProperties().GetLogical("Value");

            HighlightSelectedBodies(false);
            Data.Applied = true;
            return (0);
        }

        /// <summary>
        /// 刷新节点方向显示
        /// </summary>
        private void RefreshTreeNodes()
        {
            // Only nodes still in the dictionary are refreshed, so nodes left over after a rebuild
            // are skipped.
            foreach (Node node in _ListNode)
            {
                if (_DicNode_OtherElectrodeData.ContainsKey(node))
                {
                    OtherElectrodeData eleData = _DicNode_OtherElectrodeData[node];

                    node.SetColumnDisplayText(1, eleData.WcsName);
                }
            }
        }

        /// <summary>
        /// 点击和移除时切换
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="Selected"></param>
        public void OnSelectcallback(Tree tree,                                   // in
            Node node,                                   // in
            int columnID,                                // in
            bool Selected                                // in
            )
        {
            // Selection moves the display part's WCS, while the redirect and absolute buttons read
            // the work part's WCS.
            Part displayPart = NXOpen.Session.GetSession().Parts.Display;

            if (Selected)
            {
                // The whole current selection is added, so a multi-select highlights every
                // selected electrode, but the WCS follows only the clicked node.
                foreach (Node nodeSelected in tree.GetSelectedNodes())
                {
                    _ListNode.Add(nodeSelected);
                }

                buttonEleCoordinate.Enable = true;
                buttonCsysAbsolute.Enable = true;
                HighlightSelectedBodies(true);

                // The clicked node must be in the dictionary; every node created by AddEleInfo is.
                OtherElectrodeData eleData = _DicNode_OtherElectrodeData[node];
                displayPart.WCS.SetOriginAndMatrix(eleData.WorkPoint3d, eleData.WorkMM3X3);
                Data.CurCoordinate = _DicNode_OtherElectrodeData[node].WorkCoordinate;
            }
            else
            {
                HighlightSelectedBodies(false);

                //恢复坐标系
                _ListNode.Clear();
                // Deselecting restores the WCS held in the data and records the resulting
                // coordinate system as current.
                displayPart.WCS.SetOriginAndMatrix(Data.CurWorkPoint3d, Data.CurWorkMM3X3);
                Data.CurCoordinate = displayPart.WCS.CoordinateSystem;

            }
        }

        /// <summary>
        /// 高亮或取消高亮选中节点的电极体
        /// </summary>
        /// <param name="isHighLight"></param>
        private void HighlightSelectedBodies(bool isHighLight)
        {
            if (_ListNode == null)
                return;
            // SetHighlight takes 1 to highlight and 0 to remove the highlight.
            int i = 0;
            if (isHighLight)
            {
                i = 1;
            }
            else
            {
                i = 0;
            }
            foreach (Node thisnode in _ListNode)
            {
                if (_DicNode_OtherElectrodeData.ContainsKey(thisnode))
                {
                    OtherElectrodeData eleData = _DicNode_OtherElectrodeData[thisnode];
                    foreach (var thisBody in eleData.ElectrodeBodys)
                    {
                        theUFSession.Disp.SetHighlight(thisBody.Tag, i);
                    }
                }
            }
        }

        public override void dialogShown_cb()
        {
            InitData();
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == buttonSelectEle)
                {
                    // Highlights are cleared before the tree is rebuilt, because the old nodes and
                    // their list entries are discarded.
                    HighlightSelectedBodies(false);
                    Data.AddSelectBody();

                    ClearAllNodes();
                    AddEleInfo();
                }
                else if (block == buttonEleCoordinate)
                {
                    var rds = new RedirectionDialog();
                    // A null result leaves the WCS and every electrode unchanged.
                    var cs = rds.Redirection();

                    CartesianCoordinateSystem csys = null;
                    if (cs != null)
                    {
                        NXOpen.Part displayPart = NXOpen.Session.GetSession().Parts.Work;
                        WCS displayCsys = displayPart.WCS;

                        // The new origin and matrix are applied to the work part's WCS, and its
                        // coordinate system is then copied into every selected electrode's origin
                        // and matrix, with InitWcsName rebuilding the name shown in column 1.
                        displayCsys.SetOriginAndMatrix(cs.OriginPoint,
                            cs.PartM3x3);
                        csys = displayCsys.CoordinateSystem;

                    }
                    if (csys != null)
                    {
                        Data.CurCoordinate = csys;

                        foreach (Node node in tree_controlEle.GetSelectedNodes())
                        {
                            OtherElectrodeData eleData = _DicNode_OtherElectrodeData[node];
                            eleData.WorkPoint3d = csys.Origin;
                            eleData.WorkMM3X3 = csys.Orientation.Element;
                            eleData.InitWcsName();
                            node.SetColumnDisplayText(1, eleData.WcsName);
                        }
                    }
                }

                else if (block == buttonCsysAbsolute)
                {
                    // After switching to absolute, an unnamed coordinate system is listed as ABS
                    // for each selected electrode.
                    PubTools.SetAbsoluteCoordinate();
                    NXOpen.CartesianCoordinateSystem Csys = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem;

                    Data.CurCoordinate = Csys;

                    foreach (Node node in tree_controlEle.GetSelectedNodes())
                    {
                        OtherElectrodeData eleData = _DicNode_OtherElectrodeData[node];

                        eleData.WcsName = string.IsNullOrEmpty(Csys.Name) ? "ABS" : Csys.Name;
                        eleData.WorkPoint3d = Csys.Origin;
                        eleData.WorkMM3X3 = Csys.Orientation.Element;
                        node.SetColumnDisplayText(1, eleData.WcsName);
                    }
                }
                else if (block == toggleCloseLayerAfterCompletion)
                {
                    Data.IsCloseLayerAfterCompletion = toggleCloseLayerAfterCompletion.GetProperties().GetLogical("Value");
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        public override int Cancel_cb()
        {
            // Cancel, like apply, clears the highlight before the base handling runs.
            HighlightSelectedBodies(false);

            return base.Cancel_cb();
        }
    }
}
