/*
 * Block Styler dialog that shows the computed hole table as a tree before it is drawn. On show it
 * builds a PartPinHoleListCalcHelper over the shared data and computes the holes. It then adds
 * columns from the matching hole class's described properties and fills one row per hole. The edit
 * button reopens hole selection and refreshes the rows, and two buttons create or delete leader
 * notes through Calc. After Ok, CreateHoleList draws the table through Calc.
 */
using PelvaLio;
using ValvaNia.Base;
using ValvaNia.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace ValvaNia.MouldDesign
{
    class PartHoleListDialog : DialogBase
    {
        NXOpen.BlockStyler.ScrolledWindow scrolledWindow;            // block type: ScrolledWindow
        NXOpen.BlockStyler.Label labelHoleName;// Block type: Label
        NXOpen.BlockStyler.Tree treeControl0;// Block type: Tree Control

        NXOpen.BlockStyler.Button btEditHole;
        NXOpen.BlockStyler.Button btCreateEID;
        NXOpen.BlockStyler.Button btDeleteEID;
        /// <summary>
        /// 符号主表数据
        /// </summary>
        public PartHoleListData Data { get; set; }
        public PartPinHoleListCalcHelper Calc { get; private set; }
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.PartHoleListDialog;
        protected override System.Resources.ResourceManager DlxLableResource =>
            PartDrawingRes.ResourceManager;
        public override void initialize_cb()
        {
            scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            labelHoleName = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelHoleName");
            treeControl0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
            btEditHole = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("btEditHole");
            btCreateEID = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("btCreateEID");
            btDeleteEID = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("btDeleteEID");
        }
        public override void dialogShown_cb()
        {
            if (Data == null)
                return;
            Calc = new PartPinHoleListCalcHelper(Data);
            Calc.CalcHoleList();
            InitializeTree();
            LoadTreeData();
        }


        public override int apply_cb()
        {
  
            return 0;
        }
        /// <summary>
        /// Since CreateHoleList set edit state before opening this dialog, the edit button runs
        /// only the selection dialog. Its result is ignored, holes are recalculated anyway, and
        /// columns are not rebuilt because the hole type is locked there.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            if (Data == null || Calc == null)
                return 0;
            if (block == btEditHole)
            {
                DrawingHoleListManage.HoleListSelect(Data, out _);
                Calc.CalcHoleList();
                LoadTreeData();
            }
            else if (block == btCreateEID)
            {
                Calc.CreateLeaderNotes();
            }
            else if (block == btDeleteEID)
            {
                Calc.DeleteLeaderNotes();
            }
            return 0;
        }

        /// <summary>
        /// 初始化树结构
        /// </summary>
        private void InitializeTree()
        {
            labelHoleName.GetProperties().SetString("Label", Data.HoleTitle ?? string.Empty);
            switch (Data.SelectPinHoleState)
            {
                case PinHoleTypeEnum.EjectorPinHole:
                    Data.ColumnNames = GetColumnNames<EjectorPinHole>();
                    break;
                case PinHoleTypeEnum.InsertPinHole:
                    Data.ColumnNames = GetColumnNames<InsertPinHole>();
                    break;
                case PinHoleTypeEnum.EmptyEjPinHole:
                    Data.ColumnNames = GetColumnNames<CbEjectorPinHole>();
                    break;
            }
            int columns = 1;
            foreach (var item in Data.ColumnNames)
            {
                treeControl0.InsertColumn(columns, item.Key, 60);
                columns++;
            }
        }

        /// <summary>
        /// 获取带标题名称和属性名称
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private static Dictionary<string, string> GetColumnNames<T>() where T : PinHoleBase, new()
        {
            var item = new T();
            PropertyDescriptorCollection properties =
                TypeDescriptor.GetProperties(item);
            var keyValuePairs = new SortedList<string, string>(StringComparer.Ordinal);
            foreach (PropertyDescriptor prop in properties)
            {
                if (string.IsNullOrEmpty(prop.Description))
                    continue;
                keyValuePairs[prop.Description] = prop.Name;
            }
            var result = new Dictionary<string, string>();
            foreach (var pair in keyValuePairs)
            {
                result[Regex.Replace(pair.Key, @"^\d+", string.Empty)] = pair.Value;
            }
            return result;
        }

        /// <summary>
        ///  加载树数据
        /// </summary>
        private void LoadTreeData()
        {
            DeleteAllNodes();
            switch (Data.SelectPinHoleState)
            {
                case PinHoleTypeEnum.EjectorPinHole:
                    foreach (var item in Data.EjPinHoleS)
                    {
                        var node = InsertNode(item.Id);
                        node.SetColumnDisplayText(2, "￠" + item.Diameter.ToString("0.00"));
                        node.SetColumnDisplayText(3, item.X.ToString("0.00"));
                        node.SetColumnDisplayText(4, item.Y.ToString("0.00"));
                        node.SetColumnDisplayText(5, item.HoleLength);
                        node.SetColumnDisplayText(6, item.EmptyLength);
                    }
                    break;
                case PinHoleTypeEnum.InsertPinHole:
                    foreach (var item in Data.InsPinHoleS)
                    {
                        var node = InsertNode(item.Id);
                        node.SetColumnDisplayText(2, "￠" + item.Diameter.ToString("0.00"));
                        node.SetColumnDisplayText(3, item.X.ToString("0.00"));
                        node.SetColumnDisplayText(4, item.Y.ToString("0.00"));
                        node.SetColumnDisplayText(5, item.HoleLength);
                        node.SetColumnDisplayText(6, item.EmptyLength);
                        node.SetColumnDisplayText(7, item.CbDiameter);
                        node.SetColumnDisplayText(8, item.CbHoleLnegth);
                    }
                    break;
                case PinHoleTypeEnum.EmptyEjPinHole:
                    foreach (var item in Data.CbEjPinHoleS)
                    {
                        var node = InsertNode(item.Id);
                        node.SetColumnDisplayText(2, "￠" + item.Diameter.ToString("0.00"));
                        node.SetColumnDisplayText(3, item.X.ToString("0.00"));
                        node.SetColumnDisplayText(4, item.Y.ToString("0.00"));
                        node.SetColumnDisplayText(5, item.EmptyLength);
                        node.SetColumnDisplayText(6, item.CbDiameter);
                        node.SetColumnDisplayText(7, item.CbHoleLnegth);

                    }
                    break;
            }
        }
        /// <summary>
        /// Appends a top-level node after all existing ones, so rows keep the order of the data
        /// list.
        /// </summary>
        private NXOpen.BlockStyler.Node InsertNode(string text)
        {
            var node = treeControl0.CreateNode(text);
            treeControl0.InsertNode(node, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.AlwaysLast);
            node.Expand(NXOpen.BlockStyler.Node.ExpandOption.Expand);
            return node;
        }
        /// <summary>
        /// Deletes the current root node until the tree reports none, so a reload starts empty.
        /// </summary>
        private void DeleteAllNodes()
        {
            while (treeControl0.RootNode != null)
            {
                treeControl0.DeleteNode(treeControl0.RootNode);
            }
        }
    }

}
