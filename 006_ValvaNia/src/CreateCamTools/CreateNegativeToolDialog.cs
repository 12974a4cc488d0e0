/*
 * Drives a Block Styler dialog where the user picks a tool library, filters its tools by name,
 * selects tools in a tree and can set negative rough, semi-finish and finish gaps. initialize_cb
 * binds the blocks, loads the libraries into the template enumeration and caps each gap field at
 * zero. dialogShown_cb builds the tree manager from the Tool properties marked for display, then
 * fills the tree through Seltemplate. update_cb writes each block change into Data and usually
 * calls SyncUIToData, which keeps toggles, enable states and gap values consistent with Data.
 * apply_cb copies the final values and the selected tool names into Data.
 */
namespace ValvaNia.CreateCamTools
{
    using GalnoZo;
    using GalnoZo.CAM;
    using GalnoZo.Utils;
    using DormeTia;
    using ValvaNia.Base;
    using ValvaNia.CAM;
    using ValvaNia.Utils;
    using NXOpen;
    using NXOpen.Assemblies;
    using NXOpen.BlockStyler;
    using NXOpen.UF;
    using NXOpen.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using static ValvaNia.CAM.ToolHelper;

    public class CreateNegativeToolDialog : DialogBase
    {
        /// <summary>
        /// Created in dialogShown_cb, so it is null before the dialog is shown; it ties tree nodes
        /// to Tool objects, and apply_cb reads a node's tool back through GetValue.
        /// </summary>
        public ValvaNia.Base.TreeManager<Tool> treeToolManager;
        private List<ColumnInfo> displayColumns;
        public const string customizeKey = "4a3f6b08-e30f-47d0-a0df-7b3fd6ecaa2b";
        private Enumeration enumToolTemplate;
        private StringBlock stringSearch;
        private Button buttonSearch;
        private Tree tree_control0;
        private Toggle toggleNotGap;
        private Table tableGap;
        private Label label0111;
        private Label label012;
        private Toggle useRough;
        private Label label019;
        private DoubleBlock RoughGap;
        private Toggle useSemiFinish;
        private Label label020;
        private DoubleBlock SemiFinishGap;
        private Toggle useFinish;
        private Label label021;
        private DoubleBlock FinishGap;
        private Button btnGetEleData;
        private SelectObject selection0;

        /// <summary>
        /// Reads the final block values into Data and collects the names of the selected leaf
        /// nodes. It returns 1 when no usable name was collected; otherwise it computes _Gap and
        /// returns 0. On the early return _Gap keeps whatever value it had before.
        /// </summary>
        public override int apply_cb()
        {
            Data.ToolTemplate = enumToolTemplate.GetProperties().GetEnumAsString("Value");
            Data.FinishGap = FinishGap.GetProperties().GetDouble("Value");
            Data.RoughGap = RoughGap.GetProperties().GetDouble("Value");
            Data.SemiFinishGap = SemiFinishGap.GetProperties().GetDouble("Value");
            Data.ToggleNotGap = toggleNotGap.GetProperties().GetLogical("Value");
            List<string> list = new List<string>();
            var nodes = tree_control0.GetSelectedNodes();
            foreach (var childNode in nodes)
            {
                // Nodes with children are the type group nodes built by CreateToolTypeNode, and
                // only leaves carry real tools. Every group gets at least one child, because
                // Seltemplate creates groups only for types present among the listed tools.
                if (childNode.FirstChildNode != null)
                    continue;
                var tool = treeToolManager.GetValue(childNode);
                if (tool == null)
                    continue;
                if (!string.IsNullOrWhiteSpace(tool.ToolName))
                {
                    list.Add(tool.ToolName);
                }
            }

            Data.Listbox = list.ToArray();
            if (Data.Listbox == null || Data.Listbox.Length == 0)
            {
                return 1;
            }

            Data._Gap = Data.GetSelectedGaps();

            return 0;
        }

        /// <summary>
        /// 根据用户选中的刀具模板和输入的搜索字符串，过滤并更新刀具信息树形结构。
        /// 1. 获取用户选中的刀具模板
        /// 2. 查找模板对象，未找到则清空刀具信息
        /// 3. 若搜索框为空，直接克隆全部刀具
        /// 4. 搜索框非空，按名称模糊匹配刀具并克隆
        /// 5. 提取匹配刀具的类型（去重并排序）
        /// 6. 清空树形节点，重新按工具类型分组并添加匹配刀具
        /// </summary>
        private void Seltemplate()
        {
            // The library is matched by name, ignoring case. FirstOrDefault gives null when
            // nothing matches, which clears ToolInfoTemplate below, and it throws if ToolLibraries
            // is null.
            var selectedTemplate = ToolData.ToolLibraries.FirstOrDefault(lib => lib.Name.Equals(Data.ToolTemplate, StringComparison.OrdinalIgnoreCase));

            if (selectedTemplate != null)
            {
                if (string.IsNullOrWhiteSpace(Data.Search))
                {
                    // Builds a new list from CloneTool.ToClone results, so adding or removing
                    // entries here leaves the library's own Tools list unchanged.
                    Data.ToolInfoTemplate = new ToolTemplate
                    {
                        TemplateName = selectedTemplate.Name,
                        Tools = selectedTemplate.Tools
                            .Select(tool => CloneTool.ToClone(tool))
                            .ToList()
                    };
                }
                else
                {
                    // This is a case-insensitive substring match: a search for "d10" keeps
                    // "D10R0.5" and "ED10". Tools with a null name are filtered out before IndexOf
                    // is reached.
                    Data.ToolInfoTemplate = new ToolTemplate
                    {
                        TemplateName = selectedTemplate.Name,
                        Tools = selectedTemplate.Tools
                            .Where(a => a.ToolName != null && a.ToolName.IndexOf(Data.Search, StringComparison.OrdinalIgnoreCase) >= 0)
                            .Select(tool => CloneTool.ToClone(tool))
                            .ToList()
                    };
                }
            }
            else
            {
                Data.ToolInfoTemplate = null;
            }

            // When no library matched, this block is skipped and the tree keeps the nodes it
            // already had.
            if (Data.ToolInfoTemplate != null)
            {
                List<ToolTypeEnum> _toolTypes;
                if (string.IsNullOrWhiteSpace(Data.Search))
                {
                    // OrderBy on an enum sorts by its underlying value, so groups appear in that
                    // order and each type appears once.
                    _toolTypes = Data.ToolInfoTemplate.Tools
                        .Select(tool => tool.ToolType)
                        .Distinct()
                        .OrderBy(t => t)
                        .ToList();
                }
                else
                {
                    _toolTypes = Data.ToolInfoTemplate.Tools.Where(a => a.ToolName != null && a.ToolName.IndexOf(Data.Search, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(a => a.ToolType)
                    .Distinct()
                    .OrderBy(t => t)
                    .ToList();
                }

                // The old nodes are cleared before rebuilding, so a new template or search
                // replaces the tree contents instead of adding to them.
                treeToolManager?.ClearNode();

                foreach (var tp in _toolTypes)
                {
                    CreateToolTypeNode(tp, Data.Search, Data.ToolInfoTemplate.Tools);
                }
            }
        }

        public override void dialogShown_cb()
        {
            try
            {
                // The columns must exist before the TreeManager is built, and CreateToolTypeNode
                // uses their count when blanking group rows.
                displayColumns = GetDisplayColumns();

                treeToolManager = new ValvaNia.Base.TreeManager<Tool>(tree_control0, customizeKey, displayColumns.ToArray());
                treeToolManager.ImageField = "IconName";
                // Reads the enumeration's current value, whose members initialize_cb filled, so
                // that Seltemplate can find the matching library.
                Data.ToolTemplate = enumToolTemplate.GetProperties().GetEnumAsString("Value");
                Seltemplate();

                toggleNotGap.Value = Data.ToggleNotGap;

                // Init writes the toggles and gap fields from Data.EleProperty, and SyncUIToData
                // then overwrites them from Data. The values left showing are therefore Data's.
                Init();
                SyncUIToData();
            }
            catch (Exception ex)
            {
                // Any failure during setup is only reported in a message box, and the dialog stays
                // open.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Fills the template enumeration with library names in load order. If the list is null or
        /// empty, the enumeration keeps the members it already had.
        /// </summary>
        private void InitToolLibraryEnum()
        {
            if (ToolData.ToolLibraries == null)
                return;

            string[] enumMembers = ToolData.ToolLibraries
                .Select(lib => lib.Name)
                .ToArray();

            if (enumMembers.Length > 0)
            {
                this.enumToolTemplate.SetEnumMembers(enumMembers);
            }
        }

        private bool _isUpdating = false;

        /// <summary>
        /// Dispatches on the block that changed. Typing in stringSearch stores nothing; the search
        /// text is read only when buttonSearch is pressed. Edits to the gap values are stored
        /// without calling SyncUIToData.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enumToolTemplate)
                {
                    Data.ToolTemplate = enumToolTemplate.GetProperties().GetEnumAsString("Value");
                    Seltemplate();
                }
                else if (block == stringSearch)
                {
                }
                else if (block == buttonSearch)
                {
                    // A blank search makes Seltemplate list every tool of the library again.
                    Data.Search = stringSearch.GetProperties().GetString("Value");
                    Seltemplate();
                }
                else if (block == toggleNotGap)
                {
                    // Both branches store the toggle's value and call SyncUIToData. Turning it on
                    // clears the three stage flags and zeroes all gaps. Turning it off leaves the
                    // stage flags as Data holds them, and SyncUIToData then enables the stage
                    // toggles.
                    Data.ToggleNotGap = toggleNotGap.GetProperties().GetLogical("Value");
                    Init();

                    bool _ToggleNotGap = toggleNotGap.GetProperties().GetLogical("Value");

                    if (_ToggleNotGap)
                    {
                        Data.ToggleNotGap = true;
                        SyncUIToData();
                    }
                    else
                    {
                        Data.ToggleNotGap = false;
                        SyncUIToData();
                    }
                }
                else if (block == label0111) { }
                else if (block == label012) { }
                else if (block == useRough)
                {
                    // Ticking a stage while no-gap mode is on switches that mode off. For example,
                    // with ToggleNotGap true, ticking rough gives ToggleNotGap false and UseRough
                    // true. SyncUIToData then zeroes the semi-finish and finish gaps, since those
                    // stages are off, and enables only the RoughGap field.
                    bool newValue = useRough.GetProperties().GetLogical("Value");

                    if (newValue && Data.ToggleNotGap)
                    {
                        Data.ToggleNotGap = false;
                        Data.UseRough = true;
                    }
                    else
                    {
                        Data.UseRough = newValue;
                    }
                    SyncUIToData();
                }
                else if (block == label019) { }
                else if (block == RoughGap)
                {
                    // The value is stored directly; its field is enabled only while rough is in
                    // use.
                    Data.RoughGap = RoughGap.GetProperties().GetDouble("Value");
                }
                else if (block == useSemiFinish)
                {
                    bool newValue = useSemiFinish.GetProperties().GetLogical("Value");

                    if (newValue && Data.ToggleNotGap)
                    {
                        Data.ToggleNotGap = false;
                        Data.UseSemiFinish = true;
                    }
                    else
                    {
                        Data.UseSemiFinish = newValue;
                    }
                    SyncUIToData();
                }
                else if (block == label020) { }
                else if (block == SemiFinishGap)
                {
                    Data.SemiFinishGap = SemiFinishGap.GetProperties().GetDouble("Value");
                }
                else if (block == useFinish)
                {
                    bool newValue = useFinish.GetProperties().GetLogical("Value");

                    if (newValue && Data.ToggleNotGap)
                    {
                        Data.ToggleNotGap = false;
                        Data.UseFinish = true;
                    }
                    else
                    {
                        Data.UseFinish = newValue;
                    }
                    SyncUIToData();
                }
                else if (block == label021) { }
                else if (block == FinishGap)
                {
                    Data.FinishGap = FinishGap.GetProperties().GetDouble("Value");
                }
                else if (block == btnGetEleData)
                {
                    // Stores the button's Label text, then reads the electrode picked in the
                    // graphics window into Data.
                    Data.GetEleData = btnGetEleData.GetProperties().GetString("Label");
                    GetEleDataAndApply();
                }
                else if (block == selection0)
                {
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                _isUpdating = false;
            }
            // Always returns 0; errors reach the user only through the message box in the catch.
            return 0;
        }

        /// <summary>
        /// Filled by ToolData.LoadData in initialize_cb; Seltemplate and InitToolLibraryEnum read
        /// its ToolLibraries.
        /// </summary>
        public ToolLibraryData ToolData { get; set; } = new ToolLibraryData();

        public CreateNegativeToolData Data { get; set; } = new CreateNegativeToolData();

        public override void initialize_cb()
        {
            try
            {
                // Each block is found by its ID in the dialog layout. A block of a different type
                // makes the cast throw, which the catch below reports.
                enumToolTemplate = (Enumeration)theDialog.TopBlock.FindBlock("enumToolTemplate");
                stringSearch = (StringBlock)theDialog.TopBlock.FindBlock("stringSearch");
                buttonSearch = (Button)theDialog.TopBlock.FindBlock("buttonSearch");
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                toggleNotGap = (Toggle)theDialog.TopBlock.FindBlock("toggleNotGap");
                tableGap = (Table)theDialog.TopBlock.FindBlock("tableGap");
                label0111 = (Label)theDialog.TopBlock.FindBlock("label0111");
                label012 = (Label)theDialog.TopBlock.FindBlock("label012");
                useRough = (Toggle)theDialog.TopBlock.FindBlock("useRough");
                label019 = (Label)theDialog.TopBlock.FindBlock("label019");
                RoughGap = (DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
                useSemiFinish = (Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
                label020 = (Label)theDialog.TopBlock.FindBlock("label020");
                SemiFinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
                useFinish = (Toggle)theDialog.TopBlock.FindBlock("useFinish");
                label021 = (Label)theDialog.TopBlock.FindBlock("label021");
                FinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");
                btnGetEleData = (Button)theDialog.TopBlock.FindBlock("btnGetEleData");
                selection0 = (SelectObject)theDialog.TopBlock.FindBlock("selection0");
                // Must run before InitToolLibraryEnum, which builds the enumeration from the
                // loaded libraries.
                ToolData.LoadData();
                InitToolLibraryEnum();

                // 限定间隙输入为负值或零
                SetNegativeOnly(RoughGap);
                // Gaps are entered as zero or negative values; CreateNegativeToolHelper adds twice
                // the gap to the diameter.
                SetNegativeOnly(SemiFinishGap);
                SetNegativeOnly(FinishGap);

                // The dialog starts in no-gap mode, where SyncUIToData disables the stage toggles,
                // the gap table and the gap fields, and sets every gap to 0.
                Data.ToggleNotGap = true;
                SyncUIToData();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
                // With the reference cleared, update_cb's comparison against btnGetEleData no
                // longer matches the button.
                btnGetEleData = null;
            }
        }

        /// <summary>
        /// Normalises Data first and only then pushes it to the blocks, so the blocks never show a
        /// stale gap. Afterwards, any gap whose stage is off, or every gap in no-gap mode, is 0. A
        /// gap field is editable only when no-gap mode is off and its stage is on. Example:
        /// UseRough true, UseFinish false, RoughGap -0.1, FinishGap -0.05 gives RoughGap -0.1,
        /// FinishGap 0, and only the RoughGap field enabled.
        /// </summary>
        private void SyncUIToData()
        {
            if (Data.ToggleNotGap)
            {
                Data.UseRough = false;
                Data.UseSemiFinish = false;
                Data.UseFinish = false;

                Data.RoughGap = 0;
                Data.SemiFinishGap = 0;
                Data.FinishGap = 0;
            }
            else
            {
                if (!Data.UseRough) // 未勾选粗加工
                {
                    Data.RoughGap = 0;
                }
                if (!Data.UseSemiFinish) // 未勾选半精加工
                {
                    Data.SemiFinishGap = 0;
                }
                if (!Data.UseFinish) // 未勾选精加工
                {
                    Data.FinishGap = 0;
                }
            }

            toggleNotGap.Value = Data.ToggleNotGap;
            useRough.Value = Data.UseRough;
            useSemiFinish.Value = Data.UseSemiFinish;
            useFinish.Value = Data.UseFinish;

            useRough.Enable = !Data.ToggleNotGap;
            useSemiFinish.Enable = !Data.ToggleNotGap;
            useFinish.Enable = !Data.ToggleNotGap;
            tableGap.Enable = !Data.ToggleNotGap;

            RoughGap.Enable = !Data.ToggleNotGap && Data.UseRough;
            SemiFinishGap.Enable = !Data.ToggleNotGap && Data.UseSemiFinish;
            FinishGap.Enable = !Data.ToggleNotGap && Data.UseFinish;

            RoughGap.Value = Data.RoughGap;
            SemiFinishGap.Value = Data.SemiFinishGap;
            FinishGap.Value = Data.FinishGap;
        }

        /// <summary>
        /// Each check that fails shows a warning and returns, leaving Data and the blocks
        /// unchanged. Only an electrode with attributes and a non-empty ID reaches
        /// ApplyElectrodeDataToUI.
        /// </summary>
        private void GetEleDataAndApply()
        {
            try
            {
                NXObject electrodeObj = GetSelectedElectrode();
                if (electrodeObj == null)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, CreateNegativeToolRes.Please_select_electrode);
                    return;
                }
                ElectrodeAttribute eleAttr = Electrode.ElectrodeMethod.GetElectrodeAttribute(electrodeObj);
                if (eleAttr == null)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, CreateNegativeToolRes.Electrode_attribute_missing);
                    return;
                }
                if (string.IsNullOrEmpty(eleAttr.Electorde_ID))
                {
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, CreateNegativeToolRes.Electrode_id_empty);
                    return;
                }

                ApplyElectrodeDataToUI(eleAttr);
            }
            catch (Exception ex)
            {
                // The title comes from the resource string, and the body holds the exception
                // message followed by its stack trace.
                theUI.NXMessageBox.Show(CreateNegativeToolRes.Get_electrode_data_failed, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads the first object of NX's global selection through UI.SelectionManager, not the
        /// dialog's selection0 block. The "as" cast gives null for a tagged object that is not an
        /// NXObject.
        /// </summary>
        private NXObject GetSelectedElectrode()
        {
            try
            {
                UI ui = UI.GetUI();
                Selection selMgr = ui.SelectionManager;

                int numSelected = selMgr.GetNumSelectedObjects();
                if (numSelected > 0)
                {
                    TaggedObject selectedObj = selMgr.GetSelectedTaggedObject(0);
                    if (selectedObj != null)
                    {
                        return selectedObj as NXObject;
                    }
                }

                //选择电极
                ui.NXMessageBox.Show("", NXMessageBox.DialogType.Information, CreateNegativeToolRes.Please_select_electrode_in_graphics);
                // With nothing selected, the user sees this information box and then the caller's
                // warning.
                return null;
            }
            catch (Exception)
            {
                // Exceptions are swallowed, so the caller treats them as no selection.
                return null;
            }
        }

        private void ApplyElectrodeDataToUI(ElectrodeAttribute electrodeAttr)
        {
            if (electrodeAttr == null)
                return;

            // A stage counts as present when its count is above zero; the counts decide which gaps
            // are used.
            bool hasRough = electrodeAttr.Rough_Count > 0;
            bool hasSemiFinish = electrodeAttr.Semi_Finish_Count > 0;
            bool hasFine = electrodeAttr.Fine_Count > 0;

            // 若没有任何粗加工/半精加工/精加工数据，则都不启用，并设置不区分加工量的状态
            if (!hasRough && !hasSemiFinish && !hasFine)
            {
                Data.ToggleNotGap = true;
                Data.UseRough = false;
                Data.UseSemiFinish = false;
                Data.UseFinish = false;
            }
            else
            {
                // Gaps of absent stages are not copied here. SyncUIToData then sets them to 0.
                // Example: Rough_Count 2 with Rough_Gap -0.15, Semi_Finish_Count 0, and Fine_Count
                // 1 with Fine_Gap -0.05 gives RoughGap -0.15, SemiFinishGap 0 and FinishGap -0.05.
                Data.ToggleNotGap = false;
                Data.UseRough = hasRough;
                Data.UseSemiFinish = hasSemiFinish;
                Data.UseFinish = hasFine;

                // 填充对应的加工量
                if (hasRough)
                    Data.RoughGap = electrodeAttr.Rough_Gap;
                if (hasSemiFinish)
                    Data.SemiFinishGap = electrodeAttr.Semi_Finish_Gap;
                if (hasFine)
                    Data.FinishGap = electrodeAttr.Fine_Gap;
            }
            SyncUIToData();
        }

        /// <summary>
        /// Builds one column per public instance property of Tool that carries
        /// ShowOnColumnAttribute, using its width and index. Reflection does not promise any
        /// property order, so the list order can vary; the attribute's ColumnIndex is passed along
        /// with each column.
        /// </summary>
        public List<ColumnInfo> GetDisplayColumns()
        {
            List<ColumnInfo> _displayColumns = new List<ColumnInfo>();

            var toolType = typeof(Tool);
            var props = toolType.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (var prop in props)
            {
                if (prop.GetCustomAttribute<ShowOnColumnAttribute>() is ShowOnColumnAttribute attr)
                {
                    string dispName = PubClass.GetItemDispName(prop);
                    ColumnInfo colInfo = new ColumnInfo(prop.Name, dispName, attr.ColumnWidth, attr.ColumnIndex);
                    _displayColumns.Add(colInfo);
                }
            }

            return _displayColumns.ToList();
        }

        /// <summary>
        /// 创建刀具类型分组节点并将匹配的刀具添加为子节点。
        /// 若传入搜索关键字（_searchString 非空），则自动展开分组节点以便查看。
        /// </summary>
        /// <param name="toolType">刀具类型（分组依据）。</param>
        /// <param name="_searchString">搜索关键字（影响节点展开行为）。</param>
        /// <param name="tools">待匹配的刀具列表。</param>
        private void CreateToolTypeNode(ToolTypeEnum toolType, string _searchString, List<Tool> tools)
        {
            Node toolTypeNode;
            // The display name is looked up on the enum member's field through reflection, so it
            // comes from that member's own metadata.
            var typeName = PubClass.GetItemDispName(toolType.GetType().GetField(toolType.ToString()));

            Tool _Tool = new Tool
            {
                ToolName = typeName
            };

            // The group row holds a placeholder Tool with only ToolName set to the type name.
            // apply_cb skips it because it has children.
            toolTypeNode = treeToolManager.CreateNode(null, null, _Tool , 0);

            toolTypeNode.DisplayIcon = "group";
            toolTypeNode.SelectedIcon = "group"; // 选中时显示组图标
            // Column 0 keeps the type name. The other columns are blanked so the placeholder's
            // remaining property values do not show on the group row.
            for (int i = 1; i < displayColumns.Count; i++) // 从第二列开始清空显示文本
            {
                toolTypeNode.SetColumnDisplayText(i, string.Empty);
            }

            // Scans the whole list once per type, so building the tree costs types × tools
            // comparisons.
            foreach (var tool in tools)
            {
                if (tool.ToolType == toolType)
                {
                    treeToolManager.CreateNode(toolTypeNode, null, tool, 0);
                }
            }

            // While a search is active, groups open so the matches are visible without clicking.
            if (!string.IsNullOrWhiteSpace(_searchString))
            {
                toolTypeNode.Expand(Node.ExpandOption.Expand);
            }
        }

        /// <summary>
        /// Depth-first search for the component whose Tag equals the given tag, checking the
        /// component itself before its children. An exception while reading children ends the
        /// search under that component and returns null for it.
        /// </summary>
        private NXObject FindObjectInComponent(Component comp, Tag tag)
        {
            if (comp == null) return null;
            if (comp.Tag == tag) return comp;

            try
            {
                foreach (Component child in comp.GetChildren())
                {
                    NXObject found = FindObjectInComponent(child, tag);
                    if (found != null) return found;
                }
            }
            catch (Exception)
            {
                // 读取子组件时的异常忽略即可
            }

            return null;
        }

        /// <summary>
        /// 设置 DoubleBlock 控件的最大值为0，间接限制其只能输入负数或0。
        /// </summary>
        /// <param name="doubleBlock">目标 DoubleBlock 控件</param>
        private void SetNegativeOnly(NXOpen.BlockStyler.DoubleBlock doubleBlock)
        {
            // Sets the block's maximum to 0, which limits entries to zero or negative values.
            doubleBlock.GetProperties().SetDouble("MaximumValue", 0);
        }

        /// <summary>
        /// Supplies the dialog layout as embedded bytes, plus the resource manager used for its
        /// labels.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CreateNegativeToolDialog;
        protected override ResourceManager DlxLableResource => CreateNegativeToolRes.ResourceManager;

        /// <summary>
        /// Sets the gap table's enabled state from ToggleNotGap and shows Data.EleProperty's stage
        /// flags and gaps in the blocks. Data.UseRough and the other stage flags are not changed
        /// here. EleProperty must be non-null.
        /// </summary>
        private void Init()
        {
            if (Data.ToggleNotGap)
            {
                tableGap.Enable = false;
            }
            else
            {
                tableGap.Enable = true;
            }

            useRough.Value = Data.EleProperty.Rough_Count > 0;
            RoughGap.Value = Data.EleProperty.Rough_Gap;

            useSemiFinish.Value = Data.EleProperty.Semi_Finish_Count > 0;
            SemiFinishGap.Value = Data.EleProperty.Semi_Finish_Gap;

            useFinish.Value = Data.EleProperty.Fine_Count > 0;
            FinishGap.Value = Data.EleProperty.Fine_Gap;
        }
    }
}
