/*
 * Holds two Block Styler dialogs and a converter for electrode body attributes. The first dialog
 * lists the electrodes held by an IElectrodeAttributeConversionData in a tree, with each row
 * mapped back to its data through AllKeyNodes. Selecting rows highlights their bodies and moves
 * the WCS to the first selected electrode. Its buttons add or remove electrodes, give the selected
 * rows a picked or the absolute coordinate system, or run the batch prt conversion. The second
 * dialog offers built-in attribute types and custom conversion configs, keeps the two choices
 * mutually exclusive, and returns them through properties read after apply.
 * ElectrodeCustomAttributeConvert copies attribute values from source names to target names on
 * bodies the user selects.
 */
using PelvaLio.Properties;
using GalnoZo;
using GalnoZo.Config;
using ValvaNia.Base;
using ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor;
using ValvaNia.ElectrodeInputOut;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// Callers set Data, and optionally DialogTitle and SelectElectrodeLabel, before the dialog is
    /// shown. The tree is filled in dialogShown_cb, not in initialize_cb.
    /// </summary>
    public class OtherElectrodeAttributeToLanrelorDialog : DialogBase
    {
        //对话框控件
        private ScrolledWindow scrolledWindow;
        private Tree tree_control0;
        private Button buttonSelectOtherElectrode;
        private Button buttonDelete;
        private Button buttonCoordinateRedirection;
        private Button buttonCsysAbsolute;
        private Toggle toggleCloseLayerAfterCompletion;
        private Button buttonConvertAndWritePrt;
        //控件定义结束
        /**************************************************************************/
        private readonly UFSession ufs = UFSession.GetUFSession();

        public IElectrodeAttributeConversionData Data { get; set; }
        public string DialogTitle { get; set; }
        public string SelectElectrodeLabel { get; set; }

        /// <summary>
        /// Maps each tree row to the electrode it shows. Selection, deletion and highlighting
        /// ignore rows that are not in this map.
        /// </summary>
        Dictionary<Node, OtherElectrodeData> AllKeyNodes = new Dictionary<Node, OtherElectrodeData>();
        /// <summary>
        /// Rows of the current selection, filtered to those in AllKeyNodes. Highlight and
        /// WcsNameDisplayUpdate work on this list, so it must still hold the old selection when
        /// highlighting is switched off.
        /// </summary>
        List<Node> CurNodes { get; set; } = new List<Node>();

        protected override byte[] DlxResource => Resources.OtherElectrodeAttributeToLanrelorDialog;

        protected override ResourceManager DlxLableResource => OtherElectrodeAttributeToLanrelorRes.ResourceManager;

        //初始化UI内容和属性后的回掉
        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                buttonSelectOtherElectrode = (Button)theDialog.TopBlock.FindBlock("buttonSelectOtherElectrode");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonCoordinateRedirection = (Button)theDialog.TopBlock.FindBlock("buttonCoordinateRedirection");
                buttonCsysAbsolute = (Button)theDialog.TopBlock.FindBlock("buttonCsysAbsolute");
                toggleCloseLayerAfterCompletion = (Toggle)theDialog.TopBlock.FindBlock("toggleCloseLayerAfterCompletion");
                buttonConvertAndWritePrt = (Button)theDialog.TopBlock.FindBlock("buttonConvertAndWritePrt");

                // The button label is overridden only when a caller supplied one. Otherwise the
                // label from the dialog resource stays.
                if (!string.IsNullOrEmpty(SelectElectrodeLabel))
                {
                    buttonSelectOtherElectrode.GetProperties().SetString("Label", SelectElectrodeLabel);
                }

                // Selection changes go directly to OnSelectcallback instead of update_cb.
                tree_control0.SetOnSelectHandler(OnSelectcallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void LoadData()
        {
            // On the first run, the toggle's default from the dialog resource is copied into Data.
            // After an apply, the value kept in Data is pushed back into the toggle, so the choice
            // survives reopening the dialog.
            if (!Data.Applied)
            {
                Data.IsCloseLayerAfterCompletion = toggleCloseLayerAfterCompletion.GetProperties().GetLogical("Value");
            }
            else
            {
                toggleCloseLayerAfterCompletion.GetProperties().SetLogical("Value", Data.IsCloseLayerAfterCompletion);
            }

            // The column indices set here match the SetColumnDisplayText indices used by
            // LoadTreeData and the coordinate buttons.
            tree_control0.InsertColumn(0, "Electrode", 280);
            tree_control0.InsertColumn(1, "Direction", 145);
            tree_control0.InsertColumn(2, "Layer", 70);
            tree_control0.InsertColumn(3, "Quantity", 70);
            tree_control0.InsertColumn(4, "Information", 200);

            LoadTreeData();
            Highlight(false);
            // No row is selected after loading, so deletion starts disabled.
            buttonDelete.Enable = false;
        }

        private void LoadTreeData()
        {
            // Adds one top-level row per electrode in Data.OtherElectrodes, with coordinate name,
            // layer, body count and information in columns 1 to 4. When reloading, update_cb
            // clears the tree first through DelAllNodes.
            foreach (var electrode in Data.OtherElectrodes)
            {
                var node = tree_control0.CreateNode(electrode.BodyName);
                tree_control0.InsertNode(node, null, null, Tree.NodeInsertOption.Append);
                node.DisplayIcon = "Mt_Electrode_Create_Base_a";
                node.SelectedIcon = "Mt_Electrode_Create_Base_a";
                node.SetColumnDisplayText(1, electrode.WcsName);
                node.SetColumnDisplayText(2, electrode.BodyLayer.ToString());
                node.SetColumnDisplayText(3, electrode.ElectrodeBodys.Count.ToString());
                node.SetColumnDisplayText(4, electrode.Information);
                AllKeyNodes.Add(node, electrode);
            }
        }

        private void OnConvertAndWritePrt()
        {
            // Only data of type ElectrodeAttributeToOtherData carries the attribute type the batch
            // needs. For any other data the button does nothing.
            if (Data is not ElectrodeAttributeToOtherData attributeToOtherData) return;
            try
            {
                ElectrodeAttributeToOtherFileBatch.Run(attributeToOtherData.OtherAttributeType);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("批量转外挂属性(prt文件)", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void DelAllNodes()
        {
            CurNodes.Clear();
            buttonDelete.Enable = false;
            // The loop keeps deleting the current root node until the tree reports none left.
            while (tree_control0.RootNode != null)
            {
                var rootNode = tree_control0.RootNode;
                tree_control0.DeleteNode(rootNode);
            }
            AllKeyNodes.Clear();
        }

        bool deletingNodes = false;
        private void DeleteSelectedElectrodes()
        {
            // Only selected rows that still map to an electrode are deleted. A null selection
            // becomes an empty array and returns at once.
            var nodes = tree_control0.GetSelectedNodes()?.Where(node => node != null && AllKeyNodes.ContainsKey(node)).ToArray()
                     ?? Array.Empty<Node>();
            if (nodes.Length == 0) return;

            // Highlight is removed before deleting, while CurNodes and AllKeyNodes can still reach
            // the bodies of the rows being removed.
            Highlight(false);
            // While this is set, OnSelectcallback returns at once, so selection events raised
            // during DeleteNode cannot rebuild CurNodes or move the WCS. The finally block clears
            // it even if a removal throws.
            deletingNodes = true;
            try
            {

                foreach (var node in nodes)
                {
                    // The electrode is looked up and removed from Data before its map entry is
                    // dropped, and only then is the row deleted.
                    Data.RemoveElectrode(AllKeyNodes[node]);
                    AllKeyNodes.Remove(node);
                    tree_control0.DeleteNode(node);
                }
            }
            finally
            {
                deletingNodes = false;
            }
            CurNodes.Clear();
            buttonDelete.Enable = false;
            buttonCoordinateRedirection.Enable = false;
            buttonCsysAbsolute.Enable = false;

            //移除所有节点后，将坐标系切换不至当前的坐标系
            Part workPart = Session.GetSession().Parts.Display;
            // After deletion no row is selected, so the WCS goes back to the work coordinate
            // stored in Data, as OnSelectcallback does for an empty selection.
            workPart.WCS.SetOriginAndMatrix(Data.CurWorkPoint3d, Data.CurWorkMM3X3);
            Data.CurCoordinate = workPart.WCS.CoordinateSystem;
        }

        //点击对话框的确定按钮后的回掉
        public override int apply_cb()
        {
            // The toggle value is saved and Applied is set so that LoadData restores the toggle
            // the next time the dialog opens.
            Data.IsCloseLayerAfterCompletion = toggleCloseLayerAfterCompletion.GetProperties().GetLogical("Value");
            Highlight(false);
            Data.Applied = true;
            return 0;
        }

        public override int Cancel_cb()
        {
            // Highlights are cleared on cancel as well, so selected bodies do not stay highlighted
            // after the dialog closes.
            Highlight(false);
            return base.Cancel_cb();
        }

        //显示对话框之前执行的回掉
        public override void dialogShown_cb()
        {
            // LoadData runs here, after initialize_cb has looked up the blocks it uses.
            if (!string.IsNullOrEmpty(DialogTitle))
            {
                theDialog.TopBlock.GetProperties().SetString("Label", DialogTitle);
            }

            LoadData();
        }

        //在初始化和对话框执行期间调用的回调更新
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonSelectOtherElectrode)
                {
                    //选择其他电极的回掉
                    Highlight(false);
                    // New electrodes are added through Data, and the whole tree is rebuilt from
                    // Data.OtherElectrodes. The rebuild also empties the selection list and the
                    // row map.
                    Data.AddSelectBody();
                    DelAllNodes();
                    LoadTreeData();
                }
                else if (block == buttonDelete)
                {
                    //删除电极的回掉
                    DeleteSelectedElectrodes();
                }
                else if (block == buttonConvertAndWritePrt)
                {
                    //转化并写入prt
                    OnConvertAndWritePrt();
                }
                else if (block == buttonCoordinateRedirection)
                {
                    /*坐标系重定向的回掉*/
                    var customZdl = new SelectCoordinate();
                    var customZdlMT = customZdl.SelectCsys();
                    // If SelectCsys returns null, csys stays null and no row is changed.
                    CartesianCoordinateSystem csys = null;
                    if (customZdlMT != null)
                    {
                        Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(customZdlMT.OriginPoint,
                            customZdlMT.PartM3x3);
                        //将工作坐标系显示到当前坐标系
                        csys = Session.GetSession().Parts.Work.WCS.CoordinateSystem;
                    }
                    if (csys != null)
                    {
                        Data.CurCoordinate = csys;
                        var sNodes = tree_control0.GetSelectedNodes();
                        // Every selected row gets the picked origin and orientation, and its
                        // coordinate name is recomputed from them.
                        foreach (var node in sNodes)
                        {
                            var taTagAttributeElectrodeOther = AllKeyNodes[node];
                            taTagAttributeElectrodeOther.WorkPoint3d = csys.Origin;
                            taTagAttributeElectrodeOther.WorkMM3X3 = csys.Orientation.Element;
                            taTagAttributeElectrodeOther.InitWcsName();
                            node.SetColumnDisplayText(1, taTagAttributeElectrodeOther.WcsName);
                        }
                    }
                }
                else if (block == buttonCsysAbsolute)
                {
                    //设置当前坐标系为绝对坐标系
                    PubTools.SetAbsoluteCoordinate();
                    var csys = Session.GetSession().Parts.Work.WCS.CoordinateSystem;
                    Data.CurCoordinate = csys;
                    var sNodes = tree_control0.GetSelectedNodes();
                    foreach (var node in sNodes)
                    {
                        var taTagAttributeElectrodeOther = AllKeyNodes[node];
                        // An unnamed coordinate system is shown as ABS.
                        taTagAttributeElectrodeOther.WcsName = string.IsNullOrEmpty(csys.Name) ? "ABS" : csys.Name;
                        taTagAttributeElectrodeOther.WorkPoint3d = csys.Origin;
                        taTagAttributeElectrodeOther.WorkMM3X3 = csys.Orientation.Element;
                        node.SetColumnDisplayText(1, taTagAttributeElectrodeOther.WcsName);
                    }
                }
                else if (block == toggleCloseLayerAfterCompletion)
                {
                    // Toggle changes are stored at once, not only on apply.
                    Data.IsCloseLayerAfterCompletion = toggleCloseLayerAfterCompletion.GetProperties().GetLogical("Value");
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Refreshes the coordinate column for the rows in CurNodes from the names held in their
        /// electrode data.
        /// </summary>
        private void WcsNameDisplayUpdate()
        {
            foreach (var node in CurNodes)
            {
                if (AllKeyNodes.ContainsKey(node))
                {
                    var taTagAttributeElectrodeOther = AllKeyNodes[node];
                    node.SetColumnDisplayText(1, taTagAttributeElectrodeOther.WcsName);
                }
            }
        }

        /// <summary>
        /// 树型接点的回掉方法
        /// </summary>
        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            if (deletingNodes) return;

            Part workPart = Session.GetSession().Parts.Display;
            // The previous selection is unhighlighted before CurNodes is replaced. Doing it after
            // the replacement would leave the old bodies highlighted.
            Highlight(false);
            CurNodes.Clear();
            // The tree's whole selection is read rather than only the node argument, so
            // multi-select is handled. Rows without an electrode are dropped.
            CurNodes.AddRange(tree.GetSelectedNodes()?.Where(selectedNode => selectedNode != null && AllKeyNodes.ContainsKey(selectedNode)).ToArray()
                ?? Array.Empty<Node>());

            bool hasSelectedElectrode = CurNodes.Count > 0;
            buttonDelete.Enable = hasSelectedElectrode;
            buttonCoordinateRedirection.Enable = hasSelectedElectrode;
            buttonCsysAbsolute.Enable = hasSelectedElectrode;

            if (hasSelectedElectrode)
            {
                Highlight(true);
                // With several rows selected, the WCS follows only the first one.
                var electrode = AllKeyNodes[CurNodes[0]];
                workPart.WCS.SetOriginAndMatrix(electrode.WorkPoint3d, electrode.WorkMM3X3);
                Data.CurCoordinate = electrode.WorkCoordinate;
            }
            else
            {
                // With nothing selected, the WCS returns to the work coordinate stored in Data.
                workPart.WCS.SetOriginAndMatrix(Data.CurWorkPoint3d, Data.CurWorkMM3X3);
                Data.CurCoordinate = workPart.WCS.CoordinateSystem;
            }
        }

        private void Highlight(bool setHightlight)
        {
            if (CurNodes == null) return;
            // The highlight value is 1 to turn highlighting on and 0 to turn it off. It is applied
            // to every body of each mapped electrode in CurNodes.
            int hight = 0;

            if (setHightlight)
            {
                hight = 1;
            }
            else
            {
                hight = 0;
            }
            foreach (var node in CurNodes)
            {
                if (AllKeyNodes.ContainsKey(node))
                {
                    var taTagAttributeElectrodeOther = AllKeyNodes[node];
                    foreach (var body in taTagAttributeElectrodeOther.ElectrodeBodys)
                    {
                        ufs.Disp.SetHighlight(body.Tag, hight);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Callers may set AvailableTypes and DialogTitle before showing the dialog, then read
    /// OtherAttributeTypeToLanrelor and SelectedAttributeConvertConfig after apply.
    /// </summary>
    public class OtherElectrodeAttributeTypeDialog : DialogBase
    {
        private Enumeration enumEleProperty;
        private Enumeration enumCustomProperties;

        /// <summary>
        /// Types in the order shown from control index 1 onward. Index 0 of the control is the None
        /// entry, so control index i maps to displayTypes[i - 1].
        /// </summary>
        private readonly List<OtherAttributeTypeToLanrelorEnum> displayTypes = [];
        private readonly List<ElectrodeAttributeConvertConfig> displayAttributeConvertConfigs = [];

        protected override byte[] DlxResource => Resources.OtherElectrodeAttributeTypeDialog;

        protected override ResourceManager DlxLableResource => OtherElectrodeAttributeToLanrelorRes.ResourceManager;

        public OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor { get; set; }

        /// <summary>
        /// 可选的属性类型列表。传入 null 表示显示所有类型（兼容旧流程）。
        /// </summary>
        public IList<OtherAttributeTypeToLanrelorEnum> AvailableTypes { get; set; }

        public string DialogTitle { get; set; }

        /// <summary>
        /// 选中的自定义属性转换配置（如果选择了自定义属性）。
        /// </summary>
        public ElectrodeAttributeConvertConfig SelectedAttributeConvertConfig { get; set; }

        public override int apply_cb()
        {
            int eleSelect = enumEleProperty.GetProperties().GetEnum("Value");
            // Example: with AvailableTypes of A, None and B, the control lists None, A, B, and
            // displayTypes holds A and B. Choosing index 2 gives B, while index 0 or an
            // out-of-range index gives None.
            if (eleSelect >= 1 && eleSelect - 1 < displayTypes.Count)
            {
                OtherAttributeTypeToLanrelor = displayTypes[eleSelect - 1];
            }
            else
            {
                OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.None;
            }

            int customSelect = enumCustomProperties.GetProperties().GetEnum("Value");
            // The custom choice uses the same offset of one. Index 0 leaves
            // SelectedAttributeConvertConfig null.
            if (customSelect >= 1 && customSelect - 1 < displayAttributeConvertConfigs.Count)
            {
                SelectedAttributeConvertConfig = displayAttributeConvertConfigs[customSelect - 1];
            }
            else
            {
                SelectedAttributeConvertConfig = null;
            }

            return 0;
        }

        public override void dialogShown_cb()
        {
            if (!string.IsNullOrEmpty(DialogTitle))
            {
                theDialog.TopBlock.GetProperties().SetString("Label", DialogTitle);
            }
        }

        public override void initialize_cb()
        {
            try
            {
                enumEleProperty = (Enumeration)theDialog.TopBlock.FindBlock("enumEleProperty");
                enumCustomProperties = (Enumeration)theDialog.TopBlock.FindBlock("enumCustomProperties");

                var eleList = new List<string>();
                displayTypes.Clear();
                var emumType = typeof(OtherAttributeTypeToLanrelorEnum);
                // The None entry is added first so that it sits at index 0, which apply_cb treats
                // as no choice.
                eleList.Add(PubClass.GetItemDispName(emumType.GetField(OtherAttributeTypeToLanrelorEnum.None.ToString())));

                // A null AvailableTypes shows every enum value. None is skipped in the loop
                // because it is already the first entry.
                var visibleTypes = AvailableTypes ?? Enum.GetValues(emumType).Cast<OtherAttributeTypeToLanrelorEnum>();
                foreach (OtherAttributeTypeToLanrelorEnum type in visibleTypes)
                {
                    if (type == OtherAttributeTypeToLanrelorEnum.None)
                        continue;
                    displayTypes.Add(type);
                    var itemDispName = PubClass.GetItemDispName(emumType.GetField(type.ToString()));
                    eleList.Add(itemDispName);
                }
                enumEleProperty.GetProperties().SetEnumMembers("Value", eleList.ToArray());
                enumEleProperty.GetProperties().SetInteger("NumberOfColumns", 3);

                //自定义属性转换配置
                List<string> customList = [];
                displayAttributeConvertConfigs.Clear();
                // The custom list starts with the same None label at index 0, so both controls
                // treat zero as no choice.
                customList.Add(PubClass.GetItemDispName(emumType.GetField(OtherAttributeTypeToLanrelorEnum.None.ToString())));

                enumCustomProperties.GetProperties().SetEnumMembers("Value", customList.ToArray());
                enumCustomProperties.GetProperties().SetInteger("NumberOfColumns", 1);
                // Both controls start on None, so both stay enabled until the user picks
                // something.
                enumEleProperty.GetProperties().SetEnum("Value", 0);
                enumCustomProperties.GetProperties().SetEnum("Value", 0);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                // Keeps the two choices mutually exclusive. Picking a non-None item in one control
                // disables the other and resets it to None, and once both are back on None, both
                // are enabled again. Example: picking type 2 disables the custom control; setting
                // the type back to 0 then reaches the last branch and re-enables both.
                if (block == enumEleProperty || block == enumCustomProperties)
                {
                    int eleSelect = enumEleProperty.GetProperties().GetEnum("Value");
                    int customSelect = enumCustomProperties.GetProperties().GetEnum("Value");

                    bool hasEleSelect = eleSelect > 0;
                    bool hasCustomSelect = customSelect > 0;

                    if (hasEleSelect && block == enumEleProperty)
                    {
                        enumCustomProperties.GetProperties().SetLogical("Enable", false);
                        enumCustomProperties.GetProperties().SetEnum("Value", 0);
                    }
                    else if (hasCustomSelect && block == enumCustomProperties)
                    {
                        enumEleProperty.GetProperties().SetLogical("Enable", false);
                        enumEleProperty.GetProperties().SetEnum("Value", 0);
                    }
                    else if (!hasEleSelect && !hasCustomSelect)
                    {
                        enumEleProperty.GetProperties().SetLogical("Enable", true);
                        enumCustomProperties.GetProperties().SetLogical("Enable", true);
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }
    }

    /// <summary>
    /// 自定义单向属性转换工具。
    /// 将源属性（CustomProperties）的值转换到目标属性（NxAttributeName）并写回电极 body。
    /// </summary>
    public class ElectrodeCustomAttributeConvert
    {
        private static readonly UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// 执行自定义属性转换：遍历选中电极，将源属性值转换为目标属性并写回。
        /// </summary>
        /// <param name="config">自定义属性转换规则。</param>
        public static void Convert(ElectrodeAttributeConvertConfig config)
        {
            // A missing config, or one without mappings, stops with a prompt before any body is
            // selected.
            if (config == null || config.AttributeConverts == null || config.AttributeConverts.Count == 0)
            {
                UI.GetUI().NXMessageBox.Show(
                    ToolsRes.Prompt,
                    NXMessageBox.DialogType.Information,
                    OtherElectrodeAttributeToLanrelorRes.Please_select_the_attribute_type);
                return;
            }

            // FilterProc accepts every candidate, so the Body type filter alone limits the
            // selection.
            SelectObjtctTools.SelectNxObjectClass sel = new(FilterProc, SelectObjtctTools.SelectTypeEnum.Body);
            Tag[] electrodeBodyTags = sel.SelectNxObjects(
                ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, true);
            if (electrodeBodyTags == null || electrodeBodyTags.Length == 0) return;

            int convertedCount = 0;
            foreach (var electrodeTag in electrodeBodyTags)
            {
                // Tags that do not resolve to a Body are skipped.
                if (ufs.GetObjectManager().GetTaggedObject(electrodeTag) is not Body body) continue;

                // 遍历所有转换定义及其属性映射
                foreach (var customAttributeConvert in config.AttributeConverts)
                {
                    // Mappings missing a source or target name are skipped rather than stopping
                    // the run.
                    if (customAttributeConvert == null
                        || string.IsNullOrEmpty(customAttributeConvert.CustomProperties)
                        || string.IsNullOrEmpty(customAttributeConvert.NxAttributeName))
                        continue;

                    var sourceValue = PropertyTool.GetAttribute(body, customAttributeConvert.CustomProperties);
                    // If GetAttribute returns null for the source, the target is left untouched
                    // for this body.
                    if (sourceValue != null)
                    {
                        PropertyTool.SetAttribute(body, customAttributeConvert.NxAttributeName, sourceValue);
                        // The count is of attribute writes, not bodies. Two bodies that each have
                        // values for three mappings give 6.
                        convertedCount++;
                    }
                }
            }

            // No message is shown when nothing was written.
            if (convertedCount > 0)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt,
                    NXMessageBox.DialogType.Information,
                    string.Format(OtherElectrodeAttributeToLanrelorRes.Convert_Completed_Count, convertedCount));
            }
        }

        /// <summary>
        /// Selection filter callback that returns the accept constant for every object.
        /// </summary>
        private static int FilterProc(Tag _object, int[] type, IntPtr user_data, IntPtr select_)
            => UFConstants.UF_UI_SEL_ACCEPT;
    }
}
