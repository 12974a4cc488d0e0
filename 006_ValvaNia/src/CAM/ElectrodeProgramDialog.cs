/*
 * Runs the electrode machining dialog from dialog display to close. The constructor only creates
 * an empty WorkingScheme and caches the UF session. When the dialog is shown, dialogShown_cb
 * refreshes the bodies on the electrode layer and, if there are none, disables every button and
 * stops. Otherwise LoadBaseData builds the tree managers, fills the material, spark gap and tool
 * library controls, and rebuilds the working scheme from CAM operations already in the part.
 * Control then returns to read per-electrode counts and scanning height from the first body, set
 * the title and start the F-key listener. Apply and Cancel both end in RefreshAll followed by
 * saving the program tree's column layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using GalnoZo.CAM;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 电极制造工具对话框实现；
    /// </summary>
    public partial class ElectrodeProgramDialog : DialogBase
    {
        #region Fields

        /// <summary>
        /// LoadBaseData reads ManufacturingSchemes and OperationApplications from this config
        /// without a null check, so it has to be assigned before the dialog is shown.
        /// </summary>
        CamConfig camConfig;
        /// <summary>
        /// Drives the manufacturing scheme library tree: each scheme is a parent node with its
        /// items as children, and a separate "Operations" root holds the operation applications.
        /// </summary>
        public TreeManager<object> treeManager;
        /// <summary>
        /// Drives the program tree, which shows the step groups of _workingScheme; its column
        /// layout is saved on Apply and on Cancel.
        /// </summary>
        public TreeManager<object> treeProgramManager;
        TreeManager<ElectrodeDisplay> treeWorkpieceManager;
        TreeManager<ManufacturingSchemeItem> treeTemplateManager;

        ElectrodeProgramHelper camHelper;

        /// <summary>
        /// Each of these strings is passed as the second TreeManager constructor argument for
        /// exactly one tree, so the four trees are kept apart by distinct keys.
        /// </summary>
        readonly string customizeKey = "3e218bad-3877-4522-8b48-6c2b50f7f799";
        readonly string programCustomizeKey = "77129af1-06a7-45a6-8e07-c3aa59b6cbc3";
        readonly string templateCustomizeKey = "c8a24121-024a-4709-b996-ffdaf26d2dc7";
        readonly string workpieceCustomizeKey = "37a3653e-83f1-47e7-86d1-f12a05bd60d1";
        object _currentSelectedNode = null;

        /// <summary>
        /// In-memory model of the step groups and items listed in the program tree. LoadBaseData
        /// rebuilds it from existing CAM operations when it starts empty.
        /// </summary>
        WorkingScheme _workingScheme;

        bool showDetail = true;
        List<ElectrodeDisplay> displays;
        StepGroup LastAddItems;
        List<OperationItemData> LastDeletedItems = new List<OperationItemData>();
        List<Node> ParentNodes = new List<Node>();

        UFSession theUfSession;
        UFUi theUFUi;
        public DialogResultEnum DialogResult;
        string[] SelectScheme;
        ElectrodeAttribute EleProperty;

        /// <summary>
        /// Set together with _scanningHeightUserValue when a saved Scanning_Height attribute is
        /// loaded, marking the value as one that later loading should keep.
        /// </summary>
        bool _scanningHeightUserSet = false;
        double? _scanningHeightUserValue = null;
        /// <summary>
        /// The electrode ID resolved when the dialog was shown, falling back to the ID block's
        /// Value when no ID was found.
        /// </summary>
        string _originalElectrodeId = null;
        List<GalnoZo.CAM.Tool> _tempTools = new List<GalnoZo.CAM.Tool>();

        // 获取电极程序数据
        ElectrodeProgram _electrodeProgram => ElectrodeProgram.Instance;

        /// <summary>
        /// Exposes the same scheme instance the dialog edits, not a copy of it.
        /// </summary>
        public WorkingScheme WorkingScheme => _workingScheme;

        #endregion

        #region UI Blocks

        TabControl tabControl;
        Group tabPage1;
        Button buttonAnalyze;
        Button buttonAuto;
        Enumeration enumToolLibrary;
        StringBlock stringSparkGap;
        Button buttonPrevious;
        Button buttonNext;
        Button buttonApply;
        Button buttonShowMore;
        Button buttonShowDetailed;
        Group group;
        Button buttonRough;
        Button buttonRestRough;
        Button buttonDatum;
        Button buttonSemiFinish;
        Button buttonFinish;
        Button buttonEngraving;
        Button buttonAddGroup;
        StringBlock stringElectrodeId;
        ScrolledWindow WindowLeft;
        Button buttonDynamicProperty;
        Button buttonDynamicCircle;
        Button buttonSurfaceOffset;
        Button buttonSetArea;
        Button buttonSetCutLevel;
        Button buttonSetCutDirection;
        Button buttonEngagePoint;
        Button buttonCheckBody;
        Button buttonTrimBoundary;
        Button buttonText;
        Tree treeProgram;
        Button buttonCopy;
        Button buttonMore;
        Button buttonEditDefaultTool;
        Button buttonEditReferenceTool;
        Button buttonDelete;
        Button buttonUpProgram;
        Button buttonDownProgram;
        TabControl tabControl1;
        Group tabPage2;
        Tree treeManufacturingScheme;
        ScrolledWindow swImage;
        DrawingArea drawingArea0;
        MultilineString msSchemeDescription;
        ScrolledWindow swSchemeInfo;
        StringBlock stringTool;
        StringBlock stringMachiningMethod;
        StringBlock stringPartSideStock;
        StringBlock stringFloorStock;
        StringBlock stringTolerance;
        Group tabPage4;
        Table table2;
        Label label013;
        Label label012;
        Toggle useRough;
        StringBlock stringRoughMaterials;
        DoubleBlock RoughGap;
        Toggle useSemiFinish;
        StringBlock stringSemiFinishMaterials;
        DoubleBlock SemiFinishGap;
        Toggle useFine;
        StringBlock stringFinishMaterials;
        DoubleBlock FinishGap;
        Enumeration emumMachineType;
        Button btSynchronizeToolLibrary;
        DoubleBlock doubleDatumProtectionAllowance;
        DoubleBlock doubleScanningHeight;
        Enumeration enumProcessingMethod;
        Group tabPage3;
        Toggle toggleShopDocumentation;
        StringBlock stringTemplate;
        Table table1;
        Toggle toggleGougeCheck;
        Toggle toggleToolCollisionCheck;
        Tree treeMachine;
        Group tabPage5;
        Tree treeTemplate;
        Button buttonHide;
        Toggle toggleGroupBy;
        Group tabPage;
        Button buttonOpen;
        Tree treeWorkpiece;
        Enumeration enumMCS;
        IntegerBlock integerRough;
        IntegerBlock integerSemiFinish;
        IntegerBlock integerFinish;
        Group group2;
        Button buttonCreateTool;
        Button buttonGenerate;
        Toggle toggleAllowGeneration;
        Toggle toggleSphericalMillR;

        #endregion

        #region Constructor

        /// <summary>
        /// Only non-UI state is prepared here; the UI blocks are not touched until the dialog is
        /// shown.
        /// </summary>
        public ElectrodeProgramDialog()
        {
            _workingScheme = new WorkingScheme();

            theUfSession = UFSession.GetUFSession();
            theUFUi = theUfSession.Ui;
        }


        #endregion

        #region Dialog apply_cb()

        /// <summary>
        /// Applies pending changes through RefreshAll first, so the saved column layout reflects
        /// the refreshed tree.
        /// </summary>
        public override int apply_cb()
        {
            RefreshAll();

            // Save layout when dialog closes to retain column widths/positions
            treeProgramManager?.SaveColumnLayout(true);

            return 0;
        }

        #endregion

        #region Dialog Cancel_cb()

        /// <summary>
        /// The F-key manager is reset before anything else, so the key handling stops even if the
        /// refresh below fails.
        /// </summary>
        public override int Cancel_cb()
        {
            ElectrodeFKeyManager.Reset();

            // Apply the same updates as OK
            try
            {
                RefreshAll();
                treeProgramManager?.SaveColumnLayout(true);
            }
            catch (Exception)
            {
            }

            return base.Cancel_cb();
        }

        #endregion
        #region Win32 API

        /// <summary>
        /// Standard Win32 nCmdShow values for ShowWindow: 0 hides a window and 5 shows it.
        /// </summary>
        const int SW_HIDE = 0;
        const int SW_SHOW = 5;

        /// <summary>
        /// user32 imports for polling a key's asynchronous state and for enumerating, reading the
        /// titles of, checking the visibility of and showing or hiding top-level windows of a
        /// process.
        /// </summary>
        [DllImport("user32.dll")]
        static extern short GetAsyncKeyState(int vKey);

        [DllImport("user32.dll")]
        static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll")]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        static extern bool IsWindowVisible(IntPtr hWnd);

        #endregion

        #region Dialog dialogShown_cb()

        public override void dialogShown_cb()
        {
            _electrodeProgram.RefreshElectrodeLayerBodies();

            // With no solid on the electrode layer, nothing is loaded and the F-key listener is
            // not started; only the message and the disabled buttons remain.
            if (_electrodeProgram.bodiesOnElectrodeLayer.Length == 0)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(
                    ElectrodeProgramRes.Tip,
                    NXOpen.NXMessageBox.DialogType.Information,
                    ElectrodeProgramRes.NoSolidBodyInElectrode);
                SetButton(false);
                SetGroupButton(false);
                ButtonEnable(false);
            }
            else
            {
                // 电极信息
                LoadBaseData();

                //返回值
                DialogResult = DialogResultEnum.Ok;

                // Indices 0 to 12 match the 13 ColumnInfo entries built in LoadBaseData. Turning
                // sorting off keeps the rows in working scheme order.
                for (int i = 0; i <= 12; i++)
                {
                    treeProgram.SetColumnSortable(i, false);
                }

                // 读取电极属性 - 加工次数 粗光电火花电流
                try
                {
                    // The ID is resolved in order: the first body's ElectrodeAttribute, then
                    // EleProperty, then the text already in the ID block.
                    string electrodeId = null;

                    Part workPart = Session.GetSession().Parts.Work;
                    if (workPart != null)
                    {
                        // 加载属性（版本兼容）
                        var attr = PropertyTool.GetProperty<ElectrodeAttribute>(_electrodeProgram.bodiesOnElectrodeLayer[0]);
                        if (attr != null && !string.IsNullOrEmpty(attr.Electorde_ID))
                        {
                            electrodeId = attr.Electorde_ID;
                        }
                        else
                        {
                            //use EleProperty to get the Electrode ID
                            electrodeId = EleProperty.Electorde_ID;
                        }

                        // Each count attribute is read in its own try, so a missing or unreadable
                        // one does not skip the others. Text that is not an integer leaves the
                        // block's current value; for example, "3" sets 3, while "3.5" changes
                        // nothing.
                        try
                        {
                            var rAttr = PropertyTool.GetAttribute(_electrodeProgram.bodiesOnElectrodeLayer[0].Tag, "ELE_R_COUNT");
                            if (rAttr != null && int.TryParse(rAttr.ToString(), out var rv))
                            {
                                integerRough.Value = rv;
                            }
                        }
                        catch (Exception) { }
                        try
                        {
                            var sAttr = PropertyTool.GetAttribute(_electrodeProgram.bodiesOnElectrodeLayer[0].Tag, "ELE_S_COUNT");
                            if (sAttr != null && int.TryParse(sAttr.ToString(), out var sv))
                            {
                                integerSemiFinish.Value = sv;
                            }
                        }
                        catch (Exception) { }
                        try
                        {
                            var fAttr = PropertyTool.GetAttribute(_electrodeProgram.bodiesOnElectrodeLayer[0].Tag, "ELE_F_COUNT");
                            if (fAttr != null && int.TryParse(fAttr.ToString(), out var fv))
                            {
                                integerFinish.Value = fv;
                            }
                        }
                        catch (Exception) { }

                        // 加载扫描高度（优先用户设置，避免被覆盖）
                        try
                        {
                            var shAttr = PropertyTool.GetAttribute(_electrodeProgram.bodiesOnElectrodeLayer[0].Tag, "Scanning_Height");
                            if (shAttr != null && double.TryParse(shAttr.ToString(), out var shVal))
                            {
                                this.doubleScanningHeight.Value = shVal;

                                // 标记为用户已设置，避免后续加载时覆盖该值
                                _scanningHeightUserSet = true;
                                _scanningHeightUserValue = shVal;
                            }
                            else
                            {
                                // 若无已保存值则基于筛选大小预设默认值
                                InitializeScanningHeight();
                            }
                        }
                        catch (Exception)
                        {
                            // 出错时仍初始化默认值
                            InitializeScanningHeight();
                        }
                    }
                    // A non-empty resolved ID is written into the ID block. Otherwise the block's
                    // own Value is read back, and WideValue is used when Value is blank or
                    // whitespace.
                    if (!string.IsNullOrEmpty(electrodeId))
                    {
                        this.stringElectrodeId.GetProperties().SetString("Value", electrodeId);
                    }

                    if(string.IsNullOrEmpty(electrodeId))
                    {
                        var value = this.stringElectrodeId.GetProperties().GetString("Value");
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            value = this.stringElectrodeId.GetProperties().GetString("WideValue");
                        }
                        electrodeId = value;
                    }

                    // If every source came back null, the block's Value is taken as the original
                    // ID.
                    _originalElectrodeId = electrodeId ?? this.stringElectrodeId.GetProperties().GetString("Value");
                    SetDialogTitle(electrodeId);
                }
                catch (Exception) { }

                // The listener starts only on this path. Cancel_cb resets it through
                // ElectrodeFKeyManager.
                StartFKeyListenerManaged();
            }
        }

        /// <summary>
        /// Builds all four tree managers, initializes the material, gap, toggle and tool library
        /// controls from the first electrode body and the configuration, decides whether analysis
        /// has already happened, and rebuilds _workingScheme from existing CAM operations. It
        /// assumes bodiesOnElectrodeLayer has at least one element.
        /// </summary>
        private void LoadBaseData()
        {
            // Each column binds a property name on the row object to a localized header, a width
            // and a column index. The scheme, program and template trees share this set.
            List<ColumnInfo> columnInfos = new List<ColumnInfo>
            {
                new ColumnInfo("Name", ElectrodeProgramRes.Name, 180, 0),
                new ColumnInfo("DefaultTool", ElectrodeProgramRes.Default_Tool, 50, 1),
                new ColumnInfo("PartSideStock", ElectrodeProgramRes.Side_Stock, 50, 2),
                new ColumnInfo("PartFloorStock", ElectrodeProgramRes.Floor_Stock, 50, 3),
                new ColumnInfo("Cutting", ElectrodeProgramRes.Cutting, 60, 4),
                new ColumnInfo("ReferenceTool", ElectrodeProgramRes.Reference_Tool, 50, 5),
                new ColumnInfo("Tolerance", ElectrodeProgramRes.Tolerance, 50, 6),
                new ColumnInfo("StepoverType", ElectrodeProgramRes.Stepover_Type, 80, 7),
                new ColumnInfo("Stepover", ElectrodeProgramRes.Stepover, 40, 8),
                new ColumnInfo("DepthPerCut", ElectrodeProgramRes.Depth_of_Cut, 40, 9),
                new ColumnInfo("SpindleSpeed", ElectrodeProgramRes.Spindle_Speed, 40, 10),
                new ColumnInfo("FeedRate", ElectrodeProgramRes.Feed_Rate, 40, 11),
                new ColumnInfo("SelectionStrategy", ElectrodeProgramRes.Selection_Strategy, 80, 12)
            };
            treeManager = new TreeManager<object>(this.treeManufacturingScheme, customizeKey, columnInfos.ToArray());

            // Row icons are taken from each object's OperationTypeName value.
            treeManager.ImageField = "OperationTypeName";


            foreach (var ms in camConfig.ManufacturingSchemes)
            {
                var schemeNode = treeManager.CreateNode(null, null, ms, 0, true);
                schemeNode.DisplayIcon = "Mt_Manufacturing_Scheme";
                schemeNode.SelectedIcon = "Mt_Manufacturing_Scheme";

                foreach (var item in ms.ManufacturingSchemeItems)
                {
                    var itemNode = treeManager.CreateNode(schemeNode, null, item, 0, true);
                }
            }

            // An index of -1 means no electrode is selected, so the first one becomes current;
            // MarkCreated further down uses this index.
            if (_electrodeProgram.electrodeState.CurrentIndex == -1)
            {
                _electrodeProgram.electrodeState.CurrentIndex = 0;
            }

            // The first body's attributes become EleProperty. When ReadNxToolAttribute returns
            // something, EleProperty is written back to that body.
            EleProperty = PropertyTool.GetProperty<ElectrodeAttribute>(_electrodeProgram.bodiesOnElectrodeLayer[0]);

            var att = PropertyTool.ReadNxToolAttribute(_electrodeProgram.bodiesOnElectrodeLayer[0], EleProperty);
            if (att != null)
            {
                PropertyTool.SetProperty(EleProperty, _electrodeProgram.bodiesOnElectrodeLayer[0]);
            }

            treeProgramManager = new TreeManager<object>(this.treeProgram, programCustomizeKey, columnInfos.ToArray());

            treeProgramManager.ImageField = "OperationTypeName";

            treeTemplateManager = new TreeManager<ManufacturingSchemeItem>(this.treeTemplate, templateCustomizeKey, columnInfos.ToArray());

            // 电极列表使用独立的 TreeManager，不使用模板
            var pieceColumnInfo = new List<ColumnInfo>();
            pieceColumnInfo.Add(new ColumnInfo("Name", "Name", 150, 0));
            pieceColumnInfo.Add(new ColumnInfo("StateDisplay", ElectrodeProgramRes.StateDisplay, 150, 1));
            treeWorkpieceManager = new TreeManager<ElectrodeDisplay>(this.treeWorkpiece, workpieceCustomizeKey, pieceColumnInfo.ToArray());

            // === 根节点“加工工序” ===
            var fakeScheme = new ManufacturingScheme();
            fakeScheme.Guid = "123456789";
            fakeScheme.Name = "Operations";
            var prcNode = treeManager.CreateNode(null, null, fakeScheme, 0, true);
            prcNode.DisplayIcon = "Mt_Operation";
            prcNode.SelectedIcon = "Mt_Operation";

            foreach (var item in this.camConfig.OperationApplications)
            {
                var itemNode = treeManager.CreateNode(prcNode, null, item, 0, true);
            }

            var toolLibNames = CamConfigData.Config.ToolLibrarys.Select(t => t.Name).ToArray();
            this.enumToolLibrary.SetEnumMembers(toolLibNames);

            // All three material lists offer the same two choices and start on copper; the
            // semi-finish material later drives the default tool library.
            var matItems = new[] { ElectrodeProgramRes.Cu, ElectrodeProgramRes.Graphite };
            this.stringRoughMaterials.SetListItems(matItems);
            this.stringRoughMaterials.GetProperties().SetString("Value", ElectrodeProgramRes.Cu);
            this.stringSemiFinishMaterials.SetListItems(matItems);
            this.stringSemiFinishMaterials.GetProperties().SetString("Value", ElectrodeProgramRes.Cu);
            this.stringFinishMaterials.SetListItems(matItems);
            this.stringFinishMaterials.GetProperties().SetString("Value", ElectrodeProgramRes.Cu);

            // 读取电极属性 - 火花间隙厚度
            this.RoughGap.Value = this.EleProperty.Rough_Gap;
            this.SemiFinishGap.Value = this.EleProperty.Semi_Finish_Gap;
            this.FinishGap.Value = this.EleProperty.Fine_Gap;


            // 当前电极的火花间隙设置
            _electrodeProgram.sparkGapConfig.Rough = useRough.Value;
            _electrodeProgram.sparkGapConfig.SemiFinish = useSemiFinish.Value;
            _electrodeProgram.sparkGapConfig.Fine = useFine.Value;

            _electrodeProgram.sparkGapConfig.RoughGap = EleProperty.Rough_Gap;
            _electrodeProgram.sparkGapConfig.SemiFinishGap = EleProperty.Semi_Finish_Gap;
            _electrodeProgram.sparkGapConfig.FinishGap = EleProperty.Fine_Gap;

            // 根据属性数值设置三开关是否启用（数值>0 视为开启）
            const double tolValue = 0.0001; // 浮点容差
            // A toggle is on only when the magnitude of its gap exceeds 0.0001. For example, a gap
            // of 0.00005 turns it off and -0.1 turns it on. The sparkGapConfig flags are then
            // reassigned so they match these toggles, not the values they held before.
            useRough.Value = Math.Abs(EleProperty.Rough_Gap) > tolValue;       // 荒加工间隙
            useSemiFinish.Value = Math.Abs(EleProperty.Semi_Finish_Gap) > tolValue; // 半精加工间隙
            useFine.Value = Math.Abs(EleProperty.Fine_Gap) > tolValue;       // 精加工间隙

            _electrodeProgram.sparkGapConfig.Rough = useRough.Value;
            _electrodeProgram.sparkGapConfig.SemiFinish = useSemiFinish.Value;
            _electrodeProgram.sparkGapConfig.Fine = useFine.Value;

            // Group-by, generation and both collision checks always start enabled, while the
            // spherical mill option comes from the default template.
            toggleGroupBy.Value = true;
            toggleAllowGeneration.Value = true;
            toggleGougeCheck.Value = true;
            toggleToolCollisionCheck.Value = true;
            this.toggleSphericalMillR.Value = ConfigData.Config.DefaultElectrodeProgramTemplate.SphericalMillR;

            // With no stored library, the default is picked from semi-finish material and machine
            // type; for example, copper on a high-speed machine gives HSCuToolLibrary. If no pair
            // matches, the enum keeps its current value, and that value is stored.
            if (_electrodeProgram.ToolLibraryName == string.Empty || _electrodeProgram.ToolLibraryName == null)
            {
                // 根据材料和机床类型选择默认刀具库
                var template = ConfigData.Config.DefaultElectrodeProgramTemplate;
                if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Cu) && string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                {
                    enumToolLibrary.ValueAsString = template.GenCuToolLibrary;
                }
                else if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Cu) && string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                {
                    enumToolLibrary.ValueAsString = template.HSCuToolLibrary;
                }
                else if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Graphite) && string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                {
                    enumToolLibrary.ValueAsString = template.GenGrToolLibrary;
                }
                else if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Graphite) && string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                {
                    enumToolLibrary.ValueAsString = template.HSGrToolLibrary;
                }
                _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                _workingScheme.ToolLibrary = _electrodeProgram.ToolLibraryName;
            }
            else
            {
                enumToolLibrary.ValueAsString = _electrodeProgram.ToolLibraryName;
                _workingScheme.ToolLibrary = _electrodeProgram.ToolLibraryName;
            }

            // The configured default machining method is turned into the enum's display string
            // through stockTypeMap.
            this.enumProcessingMethod.ValueAsString = stockTypeMap[ConfigData.Config.DefaultElectrodeProgramTemplate.DefaultSparkGapMachiningMethod];

            Session.GetSession().Parts.Work.Preferences.LineVisualization.ShowWidths = false;
            this.doubleDatumProtectionAllowance.Value = ConfigData.Config.DefaultElectrodeProgramTemplate.DatumPlaneProtection;
            // Everything starts disabled. Buttons are enabled again only by Analyze or by finding
            // an existing analysis group.
            SetButton(false);
            SetGroupButton(false);
            ButtonEnable(false);
            if (ConfigData.Config.DefaultElectrodeProgramTemplate.AutoAnalysis)
            {
                Analyze();
            }
            else
            {
                // The group "<electrode ID>-W" counts as proof of an earlier analysis. A throw
                // from FindObject is taken to mean no such group, and the buttons stay disabled.
                try
                {
                    Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.FindObject(EleProperty.Electorde_ID + "-W");
                    ButtonEnable(true);
                    SetGroupButton(true);
                    _electrodeProgram.IsAnalysised = true;
                }
                catch (Exception)
                {
                    _electrodeProgram.IsAnalysised = false;
                }
            }

            // Each time LoadBaseData runs, one more RefreshDisplayList handler is attached to the
            // shared ElectrodeProgram.
            _electrodeProgram.OnElectrodeListUpdated += RefreshDisplayList;

            // Parse existing CAM content and rebuild the working scheme model
            var operations = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.ToArray();

            // 按工序的步骤类型归组（同类型工序放入同一个 StepGroup）
            if (operations.Length != 0 && _workingScheme.CurrentScheme.Count == 0 && !operations[0].Name.Contains("-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName))
            {
                foreach (var p in operations)
                {
                    OperationItemData data = new OperationItemData();
                    GetParamaters(p, data);

                    // The first operation creates the group list; later operations reuse a group
                    // with the same StepType or add a new one.
                    if (_workingScheme.DisplayStepGroups == null)
                    {
                        _workingScheme.DisplayStepGroups = new List<StepGroup>();
                        var newGroup = _workingScheme.AddGroup(GetEnumAttributeOrDefault<OperationStepEnum>(p, "StepType", OperationStepEnum.Roughing));
                        _workingScheme.AddItem(newGroup.Id, data);
                    }
                    else
                    {
                        // 查找相同步骤类型的组，没有则创建
                        var targetStepType = GetEnumAttributeOrDefault<OperationStepEnum>(p, "StepType", OperationStepEnum.Roughing);
                        var existingGroup = _workingScheme.DisplayStepGroups.FirstOrDefault(g => g.StepType == targetStepType);
                        if (existingGroup != null)
                        {
                            _workingScheme.AddItem(existingGroup.Id, data);
                        }
                        else
                        {
                            var newGroup = _workingScheme.AddGroup(targetStepType);
                            _workingScheme.AddItem(newGroup.Id, data);
                        }
                    }
                    // 标记当前电极为已创建状态
                    _electrodeProgram.electrodeState.MarkCreated(_electrodeProgram.electrodeState.CurrentIndex);
                }

                _workingScheme.MarkAsCreated(); // Mark as created so individual changes are tracked
                RefreshNodeShow(); // Refresh working tree to show items
            }
            // 荒加工工序存在，电火花加工工序不存在
            else if (operations.Length != 0 && _workingScheme.CurrentScheme.Count == 0 && operations[0].Name.Contains("-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName))
            {
                this.buttonAnalyze.Enable = false;
                this.buttonAuto.Enable = false;
                this.buttonRough.Enable = false;
                this.buttonRestRough.Enable = false;
                this.buttonDatum.Enable = false;
                this.buttonSemiFinish.Enable = false;
                this.buttonFinish.Enable = false;
                this.buttonEngraving.Enable = false;
                var session = Session.GetSession();
                var camSetup = session.Parts.Work.CAMSetup;
                var roughGroupName = EleProperty.Electorde_ID + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName;
                NCGroup roughGroup = null;
                // If "<ID>-<rough group name>" cannot be found, LoadBaseData returns here. The
                // scheme stays empty, and dialogShown_cb continues with the attribute reading.
                try
                {
                    roughGroup = (NCGroup)camSetup.CAMGroupCollection.FindObject(roughGroupName);
                }
                catch (Exception)
                {
                    return;
                }
                var opByGroup = new Dictionary<string, List<OperationItemData>>();
                var groupOrder = new List<string>();

                // Only child NCGroups whose names start with the rough group name are used, and
                // only their Operation members. Groups with no operations are skipped, so
                // groupOrder keeps NX member order without empty entries.
                foreach (CAMObject member in roughGroup.GetMembers())
                {
                    if (!(member is NCGroup childGroup)) continue; // 只取子层级 NCGroup
                    string childName = childGroup.Name;
                    if (!childName.StartsWith(EleProperty.Electorde_ID + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName)) continue;

                    var list = new List<OperationItemData>();
                    foreach (CAMObject childMember in childGroup.GetMembers())
                    {
                        if (!(childMember is Operation camOp)) continue;
                        OperationItemData item = new OperationItemData();
                        GetParamaters(camOp, item);
                        list.Add(item);
                    }
                    if (list.Count > 0)
                    {
                        opByGroup[childName] = list;
                        groupOrder.Add(childName);
                    }
                }
                _workingScheme.DisplayStepGroups = new List<StepGroup>();
                foreach (var gName in groupOrder)
                {
                    var groupOperations = opByGroup[gName];
                    // Each group takes its step type from its first operation and is labelled with
                    // the NX group name.
                    var newGroup = new StepGroup(groupOperations[0].OperationStep, groupOperations) { DisplayName = gName };
                    _workingScheme.DisplayStepGroups.Add(newGroup);
                }
                
                // The groups were added directly to DisplayStepGroups, not through AddGroup or
                // AddItem, so the flat item list has to be rebuilt before the scheme is marked
                // created and shown.
                _workingScheme.RebuildFlatList();
                _workingScheme.MarkAsCreated();
                _electrodeProgram.electrodeState.MarkCreated(_electrodeProgram.electrodeState.CurrentIndex);
                RefreshNodeShow();
            }
            else if (_workingScheme.CurrentScheme.Count > 0)
            {
                RefreshNodeShow();
            }

        }
        #endregion
    }
}
