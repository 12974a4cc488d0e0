/*
 * Lets the user edit the position and text style of the labels belonging to one of seven drawing
 * templates kept in ConfigData, shown as a checkable tree, and optionally previews them as
 * temporary drafting notes on layer 231 of the work part. dialogShown_cb fills the template enum,
 * restores the last applied key, converts that template's ViewLable list into ViewLabelEditItem
 * objects and builds the tree. update_cb dispatches the buttons: Generate creates notes recorded
 * in the static _previewNotes list, then marks the instance Edit so the ShowDialog loop opens a
 * fresh instance. Read Back copies note origins and lettering into the items and deletes the
 * notes. apply_cb writes the items back into the configuration and saves it. The two static fields
 * are the only state shared between successive dialog instances.
 */
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.Utilities;
using ValvaNia.Base;
using ValvaNia.CreateCamTools;
using ValvaNia.Entity;
using ValvaNia.LabelPositionDesignerDialog;
using DormeTia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ValvaNia.LabelPositionDesigner
{
    public class LabelPositionDesignerDialog : DialogBase
    {
        /// <summary>
        /// Block fields are filled by name in initialize_cb; each name passed to FindBlock must
        /// match a block id in the dialog layout, or the cast yields null and later comparisons in
        /// update_cb never match.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumTemplateType;
        private NXOpen.BlockStyler.Button buttonLoadTemplate;
        private NXOpen.BlockStyler.Tree tree_control0;
        private NXOpen.BlockStyler.Button buttonAdd;
        private NXOpen.BlockStyler.Button buttonDelete;
        private NXOpen.BlockStyler.Button buttonGenerate;
        private NXOpen.BlockStyler.Button buttonReadBack;
        private NXOpen.BlockStyler.Button buttonClear;
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;

        // 编辑条目列表
        private List<ViewLabelEditItem> _editItems;
        /// <summary>
        /// Working copy of the current template's labels; it is replaced wholesale whenever a
        /// template is loaded, and only apply_cb converts it back into configuration.
        /// </summary>
        public List<ViewLabelEditItem> EditItems
        {
            get => _editItems;
            set => _editItems = value;
        }

        // 当前加载的模板
        private string _currentTemplateKey = "A4_EDM";

        // 上次选择的模板（模块级静态，跨对话框实例保持）
        private static string _lastTemplateKey = "A4_EDM";

        // 预览音符跟踪
        private static List<PreviewNoteTrack> _previewNotes = new List<PreviewNoteTrack>();

        // Tree 状态变化标志位（防止 SetState(2) 反向触发 OnTreeStateChange）
        private bool _ignoreStateChange = false;

        // Tree 节点 Tag → ViewLabelEditItem 映射
        private Dictionary<NXOpen.Tag, ViewLabelEditItem> _tagToItem = new Dictionary<NXOpen.Tag, ViewLabelEditItem>();

        /// <summary>
        /// Overrides returning the embedded dialog layout and the resource manager for label text
        /// to the base dialog class.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.LabelPositionDesignerDialog;
        protected override System.Resources.ResourceManager DlxLableResource => CreateNegativeToolRes.ResourceManager;

        /// <summary>
        /// Created once in dialogShown_cb and then owns the tree rows; RefreshTree and the checkbox
        /// handlers dereference it, so they rely on that creation having happened.
        /// </summary>
        private TreeManager<object> _treeManager;

        /// <summary>
        /// Looks up every block and attaches the tree handlers; any failure is reported in a
        /// message box rather than thrown, leaving the unresolved fields null.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                this.scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                this.enumTemplateType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumTemplateType");
                this.buttonLoadTemplate = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonLoadTemplate");
                this.tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
                this.buttonAdd = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonAdd");
                this.buttonDelete = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelete");
                this.buttonGenerate = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonGenerate");
                this.buttonReadBack = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonReadBack");
                this.buttonClear = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonClear");

                this.tree_control0.SetOnSelectHandler(OnTreeSelect);
                this.tree_control0.SetOnStateChangeHandler(OnTreeStateChange);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Order matters here: the enum members must exist before SetSelectedTemplateKey searches
        /// them, and the items must be loaded before RefreshTree builds rows from them. The key
        /// restored is the one from the last successful apply_cb, so an instance reopened after
        /// Generate Preview reloads from configuration under that key.
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                // 先填充Enum下拉列表
                InitEnumTemplateType();

                // 恢复上次选择的模板（没恢复则用默认）
                string lastKey = _lastTemplateKey;
                // Guards the first opening and any blanked static value, falling back to the first
                // template in the enum list.
                if (string.IsNullOrEmpty(lastKey)) lastKey = "A4_EDM";
                _currentTemplateKey = lastKey;

                // 设置Enum默认值为上次选择的模板
                SetSelectedTemplateKey(lastKey);

                // 加载上次的配置
                _editItems = LoadFromConfigByKey(lastKey);

                // 初始化TreeManager（只执行一次）
                if (_treeManager == null && tree_control0 != null)
                {
                    // Each PropertyName string names a property of LabelNodeData, so renaming one
                    // of those properties requires changing the matching column entry.
                    ColumnInfo[] columns = new ColumnInfo[]
                    {
                        new ColumnInfo() { PropertyName = "DisplayText", DisplayText = LabelPositionDesignerRes.Display_text, Index = 0, Width = 120, Visible = true },
                        new ColumnInfo() { PropertyName = "PropertyName", DisplayText = LabelPositionDesignerRes.Property_name, Index = 1, Width = 100, Visible = true },
                        new ColumnInfo() { PropertyName = "X", DisplayText = LabelPositionDesignerRes.X_Coordinate, Index = 2, Width = 70, Visible = true },
                        new ColumnInfo() { PropertyName = "Y", DisplayText = LabelPositionDesignerRes.Y_Coordinate, Index = 3, Width = 70, Visible = true },
                        new ColumnInfo() { PropertyName = "Category", DisplayText = LabelPositionDesignerRes.Category, Index = 4, Width = 60, Visible = true },
                    };

                    // Guarded by the null check above so reopening or re-showing does not build a
                    // second manager on the same tree control.
                    _treeManager = new TreeManager<object>(tree_control0, "LabelPositionDesigner_v1", columns);
                    _treeManager.DisplayIcon = "Mt_Electrode_Create";
                    tree_control0.SetOnStateChangeHandler(OnTreeStateChange);
                    tree_control0.SetOnSelectHandler(OnTreeSelect);
                }

                // 刷新左侧 Tree
                RefreshTree();

                // 检测图纸区是否有残留预览标注
                if (HasPreviewLabelsOnSheet())
                {
                    // Shown when notes from an earlier Generate Preview still resolve in the part,
                    // which is the case after the loop in ShowDialog reopens the dialog.
                    theUI.NXMessageBox.Show(LabelPositionDesignerRes.Prompt, NXMessageBox.DialogType.Information, LabelPositionDesignerRes.preview_label_detected);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Returns 0 on success and 1 after showing the error. Visibility is copied from the tree
        /// rows into the items first, then the items are saved under the template currently loaded,
        /// and only then does that key become the one restored next time.
        /// </summary>
        public override int apply_cb()
        {
            try
            {
                // 同步Tree勾选状态到数据
                SyncTreeStateToData();
                // 保存配置到当前选中的模板key
                SaveToConfigByKey(_currentTemplateKey);
                // 记录本次选择，供下次打开恢复
                _lastTemplateKey = _currentTemplateKey;
                // Marks the instance as confirmed; ShowDialog also sets Ok itself when the Show
                // response is Ok.
                DialogResult = DialogResultEnum.Ok;
                return 0;
            }
            catch (Exception e)
            {
                theUI.NXMessageBox.Show(LabelPositionDesignerRes.error, NXMessageBox.DialogType.Error, e.ToString());
                return 1;
            }
        }

        /// <summary>
        /// Falls through to the base implementation in every case, so closing behaviour stays with
        /// the base class even when clearing the preview throws.
        /// </summary>
        public override int Cancel_cb()
        {
            try
            {
                // Edit means this instance is closing after Generate Preview. Clearing here would
                // delete the notes that ShowDialog is about to reopen the dialog for, and the Edit
                // result stays for ShowDialog to see.
                if (DialogResult != DialogResultEnum.Edit)
                {
                    ClearPreviewLabels();
                    DialogResult = DialogResultEnum.Cancel;
                }
            }
            catch (Exception e)
            {
                theUI.NXMessageBox.Show(LabelPositionDesignerRes.error, NXMessageBox.DialogType.Error, e.ToString());
            }
            return base.Cancel_cb();
        }

        /// <summary>
        /// Compares the changed block against each button reference and runs the matching action;
        /// every path except Generate returns 0, and exceptions are shown in a message box instead
        /// of propagating to NX.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == buttonLoadTemplate)
                {
                    // 从Enum属性读取当前选中的模板key
                    string selectedKey = GetSelectedTemplateKey();
                    // An unreadable selection leaves the current key and items untouched instead
                    // of loading an empty list.
                    if (string.IsNullOrEmpty(selectedKey)) return 0;

                    // 记录当前选择（内存中）
                    _currentTemplateKey = selectedKey;

                    // 加载并刷新
                    _editItems = LoadFromConfigByKey(selectedKey);
                    // Loading discards any unsaved edits made to the previously loaded template,
                    // because _editItems is replaced by a fresh list read from configuration.
                    RefreshTree();
                }
                else if (block == buttonAdd)
                {
                    AddLabelFromPropertyLibrary();
                }
                else if (block == buttonDelete)
                {
                    DeleteSelectedLabel();
                }
                else if (block == buttonGenerate)
                {
                    // Notes are created before the Edit result is set, so ShowDialog and Cancel_cb
                    // both see Edit only once the preview exists.
                    GeneratePreviewLabels();
                    DialogResult = DialogResultEnum.Edit;
                    return 1; // Non-modal: return 1 instead of Close()
                }
                else if (block == buttonReadBack)
                {
                    ReadBackPositions();
                }
                else if (block == buttonClear)
                {
                    // Clears the notes but keeps the dialog open and the edit list unchanged.
                    ClearPreviewLabels();
                    theUI.NXMessageBox.Show(LabelPositionDesignerRes.complete, NXMessageBox.DialogType.Information, LabelPositionDesignerRes.preview_labels_cleared);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        #region Enum和配置操作

        /// <summary>
        /// 初始化Enum下拉列表的选项
        /// </summary>
        private void InitEnumTemplateType()
        {
            try
            {
                var props = enumTemplateType.GetProperties();
                string[] members = new string[] {
                    "A4_EDM", "ProgramBill", "SteelworkpieceBill",
                    "ElectrodeLandscape", "PartLandscape", "PartSymmetry", "PartCheck"
                };
                props.SetEnumMembers("Value", members);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(LabelPositionDesignerRes.initialization_enum_failed, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 从Enum属性读取当前选中的模板key
        /// 在 dialogShown_cb 中设置默认值；update_cb 中读取
        /// </summary>
        private string GetSelectedTemplateKey()
        {
            try
            {
                int index = enumTemplateType.GetProperties().GetEnum("Value");
                string[] members = enumTemplateType.GetProperties().GetEnumMembers("Value");
                if (index >= 0 && index < members.Length)
                {
                    string raw = members[index];
                    // 去掉可能的 "|" 分隔的DisplayName
                    if (raw.Contains("|"))
                        return raw.Split('|')[0];
                    return raw;
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// 设置Enum下拉列表选中项到指定key
        /// </summary>
        private void SetSelectedTemplateKey(string key)
        {
            try
            {
                var props = enumTemplateType.GetProperties();
                string[] members = props.GetEnumMembers("Value");
                for (int i = 0; i < members.Length; i++)
                {
                    string raw = members[i];
                    string value = raw.Contains("|") ? raw.Split('|')[0] : raw;
                    if (value == key)
                    {
                        props.SetEnum("Value", i);
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 根据模板key从ConfigData加载配置坐标
        /// </summary>
        private List<ViewLabelEditItem> LoadFromConfigByKey(string key)
        {
            List<GalnoZo.Config.ViewLable> labels = null;

            switch (key)
            {
                case "A4_EDM":
                    var electrodeConfig = GalnoZo.Config.ConfigData.Config.ElectrodeDrawingConfigs.FirstOrDefault();
                    labels = electrodeConfig?.ViewLabels;
                    break;
                case "ProgramBill":
                    var programBill = GalnoZo.Config.ConfigData.Config.ProgramBillTemplateConfigs
                        .FirstOrDefault(p => p.ProgramType == GalnoZo.Config.SheetProgramTemplateType.Program
                            && p.ProgramTypeUnidirectional == GalnoZo.Config.UnidirectionalProgram.Vertical);
                    labels = programBill?.FirstPageTableHeadLabels;
                    break;
                case "SteelworkpieceBill":
                    var steelBill = GalnoZo.Config.ConfigData.Config.ProgramBillTemplateConfigs
                        .FirstOrDefault(p => p.ProgramType == GalnoZo.Config.SheetProgramTemplateType.Steelworkpiece
                            && p.ProgramTypeUnidirectional == GalnoZo.Config.UnidirectionalProgram.Vertical);
                    labels = steelBill?.FirstPageTableHeadLabels;
                    break;
                case "ElectrodeLandscape":
                    var elecLandscape = GalnoZo.Config.ConfigData.Config.ProgramBillTemplateConfigs
                        .FirstOrDefault(p => p.ProgramType == GalnoZo.Config.SheetProgramTemplateType.Program
                            && p.ProgramTypeUnidirectional == GalnoZo.Config.UnidirectionalProgram.Horizontal);
                    labels = elecLandscape?.FirstPageTableHeadLabels;
                    break;
                case "PartLandscape":
                    var partLandscape = GalnoZo.Config.ConfigData.Config.ProgramBillTemplateConfigs
                        .FirstOrDefault(p => p.ProgramType == GalnoZo.Config.SheetProgramTemplateType.Steelworkpiece
                            && p.ProgramTypeUnidirectional == GalnoZo.Config.UnidirectionalProgram.Horizontal);
                    labels = partLandscape?.FirstPageTableHeadLabels;
                    break;
                case "PartSymmetry":
                case "PartCheck":
                    var partCheckTemplate = GetPartCheckPointTemplate(key);
                    labels = partCheckTemplate?.TableHeadLabels;
                    break;
            }

            return ConvertViewLablesToEditItems(labels);
        }

        /// <summary>
        /// 保存到当前key对应的配置结构
        /// </summary>
        private void SaveToConfigByKey(string key)
        {
            var labels = ConvertEditItemsToViewLables(_editItems);

            switch (key)
            {
                case "A4_EDM":
                    var electrodeConfig = GalnoZo.Config.ConfigData.Config.ElectrodeDrawingConfigs.FirstOrDefault();
                    if (electrodeConfig != null) electrodeConfig.ViewLabels = labels;
                    break;
                case "ProgramBill":
                    var programBill = GalnoZo.Config.ConfigData.Config.ProgramBillTemplateConfigs
                        .FirstOrDefault(p => p.ProgramType == GalnoZo.Config.SheetProgramTemplateType.Program
                            && p.ProgramTypeUnidirectional == GalnoZo.Config.UnidirectionalProgram.Vertical);
                    if (programBill != null) programBill.FirstPageTableHeadLabels = labels;
                    break;
                case "SteelworkpieceBill":
                    var steelBill = GalnoZo.Config.ConfigData.Config.ProgramBillTemplateConfigs
                        .FirstOrDefault(p => p.ProgramType == GalnoZo.Config.SheetProgramTemplateType.Steelworkpiece
                            && p.ProgramTypeUnidirectional == GalnoZo.Config.UnidirectionalProgram.Vertical);
                    if (steelBill != null) steelBill.FirstPageTableHeadLabels = labels;
                    break;
                case "ElectrodeLandscape":
                    var elecLandscape = GalnoZo.Config.ConfigData.Config.ProgramBillTemplateConfigs
                        .FirstOrDefault(p => p.ProgramType == GalnoZo.Config.SheetProgramTemplateType.Program
                            && p.ProgramTypeUnidirectional == GalnoZo.Config.UnidirectionalProgram.Horizontal);
                    if (elecLandscape != null) elecLandscape.FirstPageTableHeadLabels = labels;
                    break;
                case "PartLandscape":
                    var partLandscape = GalnoZo.Config.ConfigData.Config.ProgramBillTemplateConfigs
                        .FirstOrDefault(p => p.ProgramType == GalnoZo.Config.SheetProgramTemplateType.Steelworkpiece
                            && p.ProgramTypeUnidirectional == GalnoZo.Config.UnidirectionalProgram.Horizontal);
                    if (partLandscape != null) partLandscape.FirstPageTableHeadLabels = labels;
                    break;
                case "PartSymmetry":
                case "PartCheck":
                    var partCheckTemplate = GetPartCheckPointTemplate(key);
                    if (partCheckTemplate != null) partCheckTemplate.TableHeadLabels = labels;
                    break;
            }

            // 持久化配置
            GalnoZo.Config.ConfigData.SaveConfig();

        }

        private GalnoZo.Config.PartCheckPointTemplate GetPartCheckPointTemplate(string key)
        {
            // PartSymmetry selects the PartSymmetry template; every other key reaching here selects
            // PartCheck.
            DormeTia.PartCheckTypeEnum checkType = key == "PartSymmetry"
                ? DormeTia.PartCheckTypeEnum.PartSymmetry
                : DormeTia.PartCheckTypeEnum.PartCheck;

            // Returns the first template of the chosen check type, or null when the configuration
            // holds none, which callers handle with null-conditional access.
            return GalnoZo.Config.ConfigData.Config.PartCheckPointTemplates
                .FirstOrDefault(template => template.PartCheckType == checkType);
        }

        /// <summary>
        /// ViewLable 列表 → ViewLabelEditItem 列表
        /// </summary>
        private List<ViewLabelEditItem> ConvertViewLablesToEditItems(List<GalnoZo.Config.ViewLable> labels)
        {
            var result = new List<ViewLabelEditItem>();
            if (labels == null) return result;

            foreach (var label in labels.OrderBy(l => l.ID))
            {
                var item = new ViewLabelEditItem
                {
                    ID = label.ID,
                    PropertyName = label.Name,
                    DisplayText = label.DisplayText,
                    X = label.LabelPositionX,
                    Y = label.LabelPositionY,
                    Category = label.ViewLableType.ToString(),
                    ViewLableType = label.ViewLableType,
                    AlignmentPosition = label.AlignmentPosition,
                    IsVisible = true
                };

                // Style values are copied after the basic fields so a reflection failure only
                // affects font settings, never the position.
                TryLoadTextStyleFromLabel(label, item);
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Copies text style by reflection from a nested TextStyle object when the label has one
        /// that is not null, otherwise from FontSize and FontName directly on the label. A font
        /// size of zero or below is ignored so the item keeps its own value. Any exception,
        /// including a failed cast, stops copying at that property and is swallowed, so earlier
        /// values stay set and later ones keep the item's defaults.
        /// </summary>
        private void TryLoadTextStyleFromLabel(GalnoZo.Config.ViewLable label, ViewLabelEditItem item)
        {
            try
            {
                var textStyleProp = label.GetType().GetProperty("TextStyle");
                if (textStyleProp != null)
                {
                    var textStyle = textStyleProp.GetValue(label);
                    if (textStyle != null)
                    {
                        var type = textStyle.GetType();
                        var prop = type.GetProperty("FontSize");
                        if (prop != null) { var v = (double)prop.GetValue(textStyle); if (v > 0) item.FontSize = v; }
                        prop = type.GetProperty("FontName"); if (prop != null) item.FontName = prop.GetValue(textStyle) as string ?? string.Empty;
                        prop = type.GetProperty("GeneralTextCharSpaceFactor"); if (prop != null) item.TextSpacingFactor = (double)prop.GetValue(textStyle);
                        prop = type.GetProperty("GeneralTextAspectRatio"); if (prop != null) item.AspectRatio = (double)prop.GetValue(textStyle);
                        prop = type.GetProperty("GeneralTextLineSpaceFactor"); if (prop != null) item.LineSpacingFactor = (double)prop.GetValue(textStyle);
                        prop = type.GetProperty("LineWidth"); if (prop != null) item.LineWidth = (int)prop.GetValue(textStyle);
                        prop = type.GetProperty("TextColorId"); if (prop != null) item.TextColor = (int)prop.GetValue(textStyle);
                        // Returning here stops the label-level FontSize and FontName from
                        // overriding values already taken from the nested style.
                        return;
                    }
                }

                var fontSizeProp = label.GetType().GetProperty("FontSize");
                if (fontSizeProp != null)
                {
                    var val = (double)fontSizeProp.GetValue(label);
                    if (val > 0) item.FontSize = val;
                }

                var fontNameProp = label.GetType().GetProperty("FontName");
                if (fontNameProp != null)
                {
                    item.FontName = fontNameProp.GetValue(label) as string ?? string.Empty;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ViewLabelEditItem 列表 → ViewLable 列表
        /// </summary>
        private List<GalnoZo.Config.ViewLable> ConvertEditItemsToViewLables(List<ViewLabelEditItem> items)
        {
            var result = new List<GalnoZo.Config.ViewLable>();
            if (items == null) return result;

            foreach (var item in items.OrderBy(i => i.ID))
            {
                var label = new GalnoZo.Config.ViewLable
                {
                    ID = item.ID,
                    Name = item.PropertyName,
                    DisplayText = item.DisplayText,
                    LabelPositionX = item.X,
                    LabelPositionY = item.Y,
                    ViewLableType = item.ViewLableType,
                    AlignmentPosition = item.AlignmentPosition
                };

                // Operates on the freshly constructed label, so style is written only into a
                // TextStyle object its construction already provides; otherwise label-level
                // FontSize and FontName are set if those properties exist.
                TrySaveTextStyleToLabel(item, label);
                result.Add(label);
            }

            return result;
        }

        /// <summary>
        /// Mirror of TryLoadTextStyleFromLabel. LineWidth is stored in the item as an int and
        /// converted to the AnnotationsLineWidth enum on the way out, while ReadBackPositions fills
        /// it from NX's LineWidth enum cast to int. Exceptions are swallowed, leaving the remaining
        /// properties at the label's defaults.
        /// </summary>
        private void TrySaveTextStyleToLabel(ViewLabelEditItem item, GalnoZo.Config.ViewLable label)
        {
            try
            {
                var textStyleProp = label.GetType().GetProperty("TextStyle");
                if (textStyleProp != null)
                {
                    var textStyle = textStyleProp.GetValue(label);
                    if (textStyle != null)
                    {
                        var type = textStyle.GetType();
                        var prop = type.GetProperty("FontSize");
                        if (prop != null) prop.SetValue(textStyle, item.FontSize);
                        prop = type.GetProperty("FontName"); if (prop != null) prop.SetValue(textStyle, item.FontName);
                        prop = type.GetProperty("GeneralTextCharSpaceFactor"); if (prop != null) prop.SetValue(textStyle, item.TextSpacingFactor);
                        prop = type.GetProperty("GeneralTextAspectRatio"); if (prop != null) prop.SetValue(textStyle, item.AspectRatio);
                        prop = type.GetProperty("GeneralTextLineSpaceFactor"); if (prop != null) prop.SetValue(textStyle, item.LineSpacingFactor);
                        prop = type.GetProperty("LineWidth"); if (prop != null) prop.SetValue(textStyle, (GalnoZo.Config.AnnotationsLineWidth)item.LineWidth);
                        prop = type.GetProperty("TextColorId"); if (prop != null) prop.SetValue(textStyle, item.TextColor);
                        return;
                    }
                }

                var fontSizeProp = label.GetType().GetProperty("FontSize");
                if (fontSizeProp != null)
                {
                    fontSizeProp.SetValue(label, item.FontSize);
                }

                var fontNameProp = label.GetType().GetProperty("FontName");
                if (fontNameProp != null)
                {
                    fontNameProp.SetValue(label, item.FontName);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Tree操作

        /// <summary>
        /// 左侧Tree选中节点
        /// </summary>
        private void OnTreeSelect(Tree tree, Node node, int columnID, bool selected)
        {
            if (node != null && selected)
            {
                _treeManager.CurrentNode = node;
            }
        }

        /// <summary>
        /// Tree节点状态变化回调（checkbox toggle）
        /// 在此回调中更新节点数据和编辑条目的可见性。
        /// </summary>

        private void OnTreeStateChange(Tree tree, Node node, int state)
        {
            if (_ignoreStateChange) return;
            _ignoreStateChange = true;
            try
            {
                _treeManager.CurrentNode = node;

                int currentState = node.GetState();
                int targetState = currentState == 1 ? 2 : 1;
                node.SetState(targetState);

                LabelNodeData data = _treeManager.GetValue(node) as LabelNodeData;
                if (data != null)
                {
                    data.IsVisible = (targetState == 2);
                }

                // The tag lookup reaches the edit item directly, so Generate Preview sees the new
                // visibility without waiting for SyncTreeStateToData.
                if (_tagToItem.TryGetValue(node.Tag, out var item))
                {
                    item.IsVisible = (targetState == 2);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("TreeStateChange Error", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                _ignoreStateChange = false;
            }
        }

        /// <summary>
        /// 刷新左侧Tree显示
        /// </summary>
        private void RefreshTree()
        {
            if (_editItems == null) return;

            _treeManager.ClearNode();
            _tagToItem.Clear();

            foreach (var item in _editItems.OrderBy(i => i.ID))
            {
                var nodeData = new LabelNodeData
                {
                    DisplayText = item.DisplayText,
                    PropertyName = item.PropertyName,
                    X = item.X,
                    Y = item.Y,
                    Category = item.Category,
                    ItemId = item.ID,
                    IsVisible = item.IsVisible
                };

                int nodeState = nodeData.IsVisible ? 2 : 1;

                // 使用 Mt_Electrode_Create 图标
                Node node = _treeManager.CreateNode(null, null, nodeData, "Mt_Electrode_Create", nodeState, true);

                if (node != null)
                {
                    _tagToItem[node.Tag] = item;
                }
            }
        }

        /// <summary>
        /// 同步Tree的checkbox状态到数据模型
        /// </summary>
        private void SyncTreeStateToData()
        {
            if (_treeManager?.NodeObjects == null) return;

            foreach (var kv in _treeManager.NodeObjects)
            {
                LabelNodeData nodeData = kv.Key as LabelNodeData;
                if (nodeData == null)
                {
                    continue;
                }

                var item = _editItems.FirstOrDefault(i => i.ID == nodeData.ItemId);
                if (item != null)
                {
                    item.IsVisible = nodeData.IsVisible;
                }
            }
        }

        /// <summary>
        /// 添加标签 - 使用ConfigForm弹窗（复用模板配置界面）
        /// </summary>
        private void AddLabelFromPropertyLibrary()
        {
            List<GalnoZo.Config.PropertyNameData> libraryList = null;
            object parentConfig = null;
            System.Collections.IList items = null;
            switch (_currentTemplateKey)
            {
                case "A4_EDM":
                    var electrodeConfig = GalnoZo.Config.ConfigData.Config.ElectrodeDrawingConfigs.FirstOrDefault();
                    libraryList = GalnoZo.Config.ConfigData.Config.ElectrodePropertyNames;
                    parentConfig = electrodeConfig;
                    items = electrodeConfig?.ViewLabels;
                    break;
                case "ProgramBill":
                case "SteelworkpieceBill":
                case "ElectrodeLandscape":
                case "PartLandscape":
                    var programBill = GalnoZo.Config.ConfigData.Config.ProgramBillTemplateConfigs.FirstOrDefault();
                    libraryList = GalnoZo.Config.ConfigData.Config.ProgramBillPropertys
                        .Select(p => new GalnoZo.Config.PropertyNameData { Name = p.Name, DisplayText = p.DisplayText })
                        .ToList();
                    parentConfig = programBill;
                    items = programBill?.FirstPageTableHeadLabels;
                    break;
                case "PartSymmetry":
                case "PartCheck":
                    var partCheckTemplate = GetPartCheckPointTemplate(_currentTemplateKey);
                    libraryList = GalnoZo.Config.ConfigData.InitPartCheckPointTableHeadLabelsData()
                        .Select(label => new GalnoZo.Config.PropertyNameData { Name = label.Name, DisplayText = label.DisplayText })
                        .ToList();
                    parentConfig = partCheckTemplate;
                    items = partCheckTemplate?.TableHeadLabels;
                    break;
            }

            // Checked before the existing-name filter so an empty library and a fully used library
            // produce different prompts.
            if (libraryList == null || libraryList.Count == 0)
            {
                theUI.NXMessageBox.Show(LabelPositionDesignerRes.Prompt, NXMessageBox.DialogType.Information, LabelPositionDesignerRes.property_library_empty);
                return;
            }

            // 排除已有属性
            var existing = _editItems.Select(i => i.PropertyName).ToList();
            var available = libraryList.Where(p => !existing.Contains(p.Name)).ToList();
            if (available.Count == 0)
            {
                theUI.NXMessageBox.Show(LabelPositionDesignerRes.Prompt, NXMessageBox.DialogType.Information, LabelPositionDesignerRes.all_properties_added);
                return;
            }

            // Only one candidate is prefilled; the form receives the template's label list and
            // parent configuration, presumably so it can offer other choices, though that
            // behaviour lives in ConfigForm.
            var propertyData = available.First();

            // 创建 ViewLable 新条目，打开 ConfigForm 编辑（复用模板界面）
            var newLabel = new GalnoZo.Config.ViewLable
            {
                ID = _editItems.Count > 0 ? _editItems.Max(i => i.ID) + 1 : 1,
                Name = propertyData.Name,
                DisplayText = propertyData.DisplayText,
                LabelPositionX = 100,
                LabelPositionY = 100,
                ViewLableType = GalnoZo.Config.ViewLableTypeEnum.None,
                AlignmentPosition = GalnoZo.Config.AlignmentPositionNX.BottomLeft
            };

            using (GalnoZo.Config.ConfigForm form = new GalnoZo.Config.ConfigForm())
            {
                form.RootConfig = GalnoZo.Config.ConfigData.Config;
                form.ParentConfig = parentConfig;
                form.Config = newLabel;
                form.Items = items;

                // The form edits newLabel in place, so the values read below are whatever the user
                // confirmed.
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // 项目验证检查功能模板配置按照初始化时的配置赋值
                    if (parentConfig is GalnoZo.Config.PartCheckPointTemplate
                        && newLabel.ViewLableType == GalnoZo.Config.ViewLableTypeEnum.None)
                    {
                        var defaultPartCheckLabel = GalnoZo.Config.ConfigData.InitPartCheckPointTableHeadLabelsData()
                            .FirstOrDefault(label => label.Name == newLabel.Name);
                        if (defaultPartCheckLabel != null
                            && defaultPartCheckLabel.ViewLableType != GalnoZo.Config.ViewLableTypeEnum.None)
                        {
                            newLabel.ViewLableType = defaultPartCheckLabel.ViewLableType;
                        }
                    }

                    // 用户确认，加入编辑列表并 UI 刷新
                    var item = new ViewLabelEditItem
                    {
                        ID = newLabel.ID,
                        PropertyName = newLabel.Name,
                        DisplayText = newLabel.DisplayText,
                        X = newLabel.LabelPositionX,
                        Y = newLabel.LabelPositionY,
                        Category = newLabel.ViewLableType.ToString(),
                        ViewLableType = newLabel.ViewLableType,
                        AlignmentPosition = newLabel.AlignmentPosition,
                        IsVisible = true
                    };

                    // The configuration itself is not changed here; the new label reaches it only
                    // through apply_cb.
                    _editItems.Add(item);
                    RefreshTree();
                }
                // Cancel: 不添加，直接关闭，不刷新
            }
        }

        /// <summary>
        /// 删除选中的条目
        /// </summary>
        private void DeleteSelectedLabel()
        {
            if (_treeManager.CurrentDataRow == null)
            {
                theUI.NXMessageBox.Show(LabelPositionDesignerRes.Prompt, NXMessageBox.DialogType.Information, LabelPositionDesignerRes.select_label_to_delete);
                return;
            }

            var nodeData = _treeManager.CurrentDataRow as LabelNodeData;
            if (nodeData != null)
            {
                var item = _editItems.FirstOrDefault(i => i.ID == nodeData.ItemId);
                if (item != null) _editItems.Remove(item);
            }

            _treeManager.DeleteNodeByData(_treeManager.CurrentDataRow);
        }

        #endregion

        #region 预览音符操作

        /// <summary>
        /// 生成预览音符（创建Note 并交给 NX 渲染）
        /// </summary>
        private void GeneratePreviewLabels()
        {
            // 先清除已有的预览音符
            ClearPreviewLabels();

            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            if (workPart == null)
            {
                theUI.NXMessageBox.Show(LabelPositionDesignerRes.Prompt, NXMessageBox.DialogType.Information, LabelPositionDesignerRes.no_active_part);
                return;
            }

            // The sheet list is only checked for emptiness; notes are created through the work
            // part's annotation manager without choosing a particular sheet.
            var sheets = workPart.DrawingSheets.ToArray();
            if (sheets.Length == 0)
            {
                theUI.NXMessageBox.Show(LabelPositionDesignerRes.Prompt, NXMessageBox.DialogType.Information, LabelPositionDesignerRes.no_drawing_sheets);
                return;
            }

            // Counts each visible item passed to CreatePreviewNote, and that count is reported in
            // the final message.
            int count = 0;

            foreach (var item in _editItems.Where(i => i.IsVisible))
            {
                CreatePreviewNote(item, workPart);
                count++;
            }

            // 确保图层 231 可选
            try
            {
                // Layer 231 is where CreatePreviewNote places every note, so making it selectable
                // lets the user pick and drag the notes.
                workPart.Layers.SetState(231, NXOpen.Layer.State.Selectable);
            }
            catch (Exception layerEx)
            {
                theUI.NXMessageBox.Show(LabelPositionDesignerRes.layer_setting_error, NXMessageBox.DialogType.Error, layerEx.ToString());
            }

            // 强制 NX 显示创建的对象
            try
            {
                // Runs an update against the newest visible undo mark so the new notes are
                // displayed; a failure here is ignored because the notes already exist.
                NXOpen.Session.UndoMarkId markId = NXOpen.Session.GetSession().NewestVisibleUndoMark;
                NXOpen.Session.GetSession().UpdateManager.DoUpdate(markId);
            }
            catch (Exception)
            {
            }

            theUI.NXMessageBox.Show(LabelPositionDesignerRes.complete, NXMessageBox.DialogType.Information, string.Format(LabelPositionDesignerRes.preview_generated, count));
        }

        /// <summary>
        /// 创建Note作为预览标注（置于 Layer 231）
        /// </summary>
        private void CreatePreviewNote(ViewLabelEditItem item, NXOpen.Part workPart)
        {
            try
            {
                // ID 作为 Z 坐标偏移，强制每个 Note 独立创建（防止 AnnotationManager 去重）
                Point3d position = new Point3d(item.X, item.Y, item.ID + 10000.0);

                // Create a basic Note with literal text
                NXOpen.Annotations.Note note = workPart.Annotations.CreateNote(
                    new string[] { item.DisplayText }, position,
                    NXOpen.AxisOrientation.Horizontal,
                    null, null);

                // Without a note nothing is tracked, so Read Back and Clear ignore this item.
                if (note == null)
                    return;

                // Create drafting aid builder to position the note via OriginBuilder
                NXOpen.Annotations.DraftingNoteBuilder draftBuilder = workPart.Annotations.CreateDraftingNoteBuilder(note);

                try
                {
                    // Set position via OriginBuilder (NOT via note.Location)
                    draftBuilder.Origin.OriginPoint = position;
                    draftBuilder.Origin.SetInferRelativeToGeometry(false);
                    // The origin is anchored at mid-left, while items default to BottomLeft
                    // alignment in AddLabelFromPropertyLibrary; read-back takes this origin point
                    // as the new X and Y.
                    draftBuilder.Origin.Anchor = NXOpen.Annotations.OriginBuilder.AlignmentPosition.MidLeft;

                    // Set style via LetteringStyleBuilder
                    try
                    {
                        NXOpen.Annotations.StyleBuilder styleBuilder = draftBuilder.Style;
                        if (styleBuilder != null)
                        {
                            NXOpen.Annotations.LetteringStyleBuilder lettering = styleBuilder.LetteringStyle;
                            if (lettering != null)
                            {
                                // 字体名 → NX 字体表 ID（先通过 AddFont 获取/创建）
                                if (!string.IsNullOrEmpty(item.FontName))
                                {
                                    try
                                    {
                                        int fontId = workPart.Fonts.AddFont(item.FontName);
                                        lettering.GeneralTextFont = fontId;
                                    }
                                    catch (Exception)
                                    {
                                        // 字体添加失败时静默忽略，使用默认字体
                                    }
                                }

                                // A non-positive font size falls back to 3.5 so an item loaded
                                // without style data still produces readable text.
                                double fontSize = item.FontSize > 0 ? item.FontSize : 3.5;
                                lettering.GeneralTextSize = fontSize;
                                lettering.GeneralTextCharSpaceFactor = item.TextSpacingFactor;
                                lettering.GeneralTextAspectRatio = item.AspectRatio;
                                lettering.GeneralTextLineSpaceFactor = item.LineSpacingFactor;
                                lettering.GeneralTextLineWidth = (NXOpen.Annotations.LineWidth)item.LineWidth;

                                // 文字颜色 → 通过 Colors.Find 获取颜色对象
                                try
                                {
                                    var nxColor = workPart.Colors.Find(item.TextColor);
                                    if (nxColor != null)
                                    {
                                        lettering.GeneralTextColor = nxColor;
                                    }
                                }
                                catch (Exception)
                                {
                                    // 颜色查找失败时静默忽略
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Style 设置失败时使用默认样式
                    }

                    // Commit sits inside try so the finally block destroys the builder whether or
                    // not commit succeeds.
                    draftBuilder.Commit();
                }
                finally
                {
                    draftBuilder.Destroy();
                }

                // 通过 UF 保险设置颜色（确保文字颜色应用到渲染）
                var ufSession = NXOpen.UF.UFSession.GetUFSession();
                // Colour is applied again through the UF object API after the builder has been
                // committed and destroyed.
                ufSession.Obj.SetColor(note.Tag, item.TextColor);
                // 设置 Layer 231
                ufSession.Obj.SetLayer(note.Tag, 231);

                // The track stores both ID and property name, and ReadBackPositions requires both
                // to match before updating an item.
                _previewNotes.Add(new PreviewNoteTrack { Tag = note.Tag, ItemId = item.ID, PropertyName = item.PropertyName });
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(LabelPositionDesignerRes.create_preview_label_error, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 从Note读回含小数点位置
        /// </summary>
        private void ReadBackPositions()
        {
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            if (workPart == null) return;

            // Ensure Layer 231 is selectable
            try { workPart.Layers.SetState(231, NXOpen.Layer.State.Selectable); } catch (Exception) { }

            int updatedCount = 0;
            int errorCount = 0;

            // Iterates a copy so the list may be cleared later without disturbing this loop.
            foreach (var track in _previewNotes.ToList())
            {
                NXOpen.Annotations.Note note = null;
                NXOpen.Annotations.DraftingNoteBuilder builder = null;
                try
                {
                    note = NXObjectManager.Get(track.Tag) as NXOpen.Annotations.Note;
                    if (note == null)
                    {
                        errorCount++;
                        continue;
                    }

                    builder = workPart.Annotations.CreateDraftingNoteBuilder(note);
                    NXOpen.Point3d origin = builder.Origin.OriginPoint;

                    var item = _editItems.FirstOrDefault(i => i.ID == track.ItemId && i.PropertyName == track.PropertyName);
                    if (item != null)
                    {
                        item.X = origin.X;
                        item.Y = origin.Y;

                        // Read back text style
                        try
                        {
                            NXOpen.Annotations.StyleBuilder styleBuilder = builder.Style;
                            if (styleBuilder != null)
                            {
                                NXOpen.Annotations.LetteringStyleBuilder lettering = styleBuilder.LetteringStyle;
                                if (lettering != null)
                                {
                                    try
                                    {
                                        int fontTableId = lettering.GeneralTextFont;
                                        string fontName = workPart.Fonts.GetFontName(fontTableId);
                                        if (!string.IsNullOrEmpty(fontName))
                                            item.FontName = fontName;
                                    }
                                    catch (Exception) { }
                                    item.FontSize = lettering.GeneralTextSize;
                                    item.TextSpacingFactor = lettering.GeneralTextCharSpaceFactor;
                                    item.AspectRatio = lettering.GeneralTextAspectRatio;
                                    item.LineSpacingFactor = lettering.GeneralTextLineSpaceFactor;
                                    item.LineWidth = (int)lettering.GeneralTextLineWidth;
                                    try
                                    {
                                        // The note's own colour is read rather than the lettering
                                        // colour, matching the UF SetColor call in
                                        // CreatePreviewNote.
                                        var nxColor = note.Color;
                                        item.TextColor = nxColor;
                                    }
                                    catch (Exception) { }
                                }
                            }
                        }
                        catch (Exception) { }

                        updatedCount++;
                    }
                    else
                    {
                        errorCount++;
                    }
                }
                catch (Exception)
                {
                    errorCount++;
                }
                finally
                {
                    if (builder != null)
                    {
                        try { builder.Destroy(); } catch (Exception) { }
                    }
                }
            }

            // The tree is refreshed before clearing so the updated coordinates are visible, while
            // ClearPreviewLabels only touches the notes and the tracking list.
            RefreshTree();
            ClearPreviewLabels();

            string msg = string.Format(LabelPositionDesignerRes.read_positions_complete, updatedCount);
            if (errorCount > 0)
                msg += $"，{errorCount}" + LabelPositionDesignerRes.labels_invalid;
            theUI.NXMessageBox.Show(LabelPositionDesignerRes.read_complete, NXMessageBox.DialogType.Information, msg);
        }

        /// <summary>
        /// 清除所有预览音符（仅删除用户创建的 Note）
        /// </summary>
        public void ClearPreviewLabels()
        {
            if (_previewNotes.Count == 0) return;

            NXOpen.Session session = NXOpen.Session.GetSession();
            NXOpen.Session.UndoMarkId undoMarkId = session.SetUndoMark(
                NXOpen.Session.MarkVisibility.Visible, "ClearPreviewLabels");
            NXOpen.Update updateManager = session.UpdateManager;

            foreach (var track in _previewNotes.ToList())
            {
                try
                {
                    NXOpen.TaggedObject obj = NXObjectManager.Get(track.Tag);
                    if (obj != null)
                    {
                        updateManager.AddToDeleteList(obj);
                    }
                }
                catch (Exception)
                {
                    // Tag 无效则忽略
                }
            }

            try
            {
                updateManager.DoUpdate(undoMarkId);
            }
            catch (Exception)
            {
            }

            _previewNotes.Clear();
        }

        /// <summary>
        /// 检测图纸区是否已有预览标注（残留状态检测）
        /// </summary>
        private bool HasPreviewLabelsOnSheet()
        {
            // True only when at least one tracked tag still resolves to an object; a tag that
            // throws on lookup counts as gone.
            return _previewNotes.Count > 0 && _previewNotes.Any(t =>
            {
                try { return NXObjectManager.Get(t.Tag) != null; }
                catch (Exception) { return false; }
            });
        }

        #endregion

        #region 对话框入口

        /// <summary>
        /// 显示Non-modal标签位置预览对话框
        /// - OK: 保存配置（保留预览）
        /// - Generate Preview: 重新打开对话框
        /// - Read Back / Clear Preview: 在 update_cb 中处理，保持对话框打开
        /// - 其他: 清除预览标注
        /// </summary>
        public static void ShowDialog()
        {
            try
            {
                // Non-modal 循环：生成预览后重新打开对话框
                while (true)
                {
                    LabelPositionDesignerDialog theDialog = new LabelPositionDesignerDialog();
                    NXOpen.Selection.Response response = theDialog.Show();

                    if (response == NXOpen.Selection.Response.Ok)
                    {
                        // OK - 用户确认，保存配置
                        theDialog.DialogResult = DialogResultEnum.Ok;
                        break;
                    }

                    // Only this combination loops; a Cancel without Edit means the user closed the
                    // dialog.
                    if (response == NXOpen.Selection.Response.Cancel
                        && theDialog.DialogResult == DialogResultEnum.Edit)
                    {
                        // 上次是 Generate Preview，重新打开对话框
                        continue;
                    }

                    // 用户取消或关闭
                    theDialog.ClearPreviewLabels();
                    break;
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(LabelPositionDesignerRes.error, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion

        #region 对话框状态

        /// <summary>
        /// Starts as none for each instance; update_cb sets Edit, Cancel_cb sets Cancel unless Edit
        /// is already set, and apply_cb sets Ok.
        /// </summary>
        public DialogResultEnum DialogResult { get; set; } = DialogResultEnum.none;

        /// <summary>
        /// Links a preview note's NX tag to the edit item it was created from by both ID and
        /// property name.
        /// </summary>
        private class PreviewNoteTrack
        {
            public NXOpen.Tag Tag;
            public int ItemId;
            public string PropertyName;
        }

        /// <summary>
        /// Row object stored in the tree manager; ItemId links a row back to its edit item, and
        /// IsVisible mirrors the checkbox state.
        /// </summary>
        private class LabelNodeData
        {
            public string DisplayText { get; set; }
            public string PropertyName { get; set; }
            public double X { get; set; }
            public double Y { get; set; }
            public string Category { get; set; }
            public int ItemId { get; set; }
            public bool IsVisible { get; set; }
        }

        #endregion
    }
}
