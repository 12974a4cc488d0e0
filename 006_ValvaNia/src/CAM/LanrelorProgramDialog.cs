/*
 * Runs a Block Styler dialog that lists the items of a LanrelorProgramData in a program tree and
 * shows the content window that matches the type of the selected item. Two overridden properties
 * return the embedded layout bytes and the label resources for DialogBase. initialize_cb binds the
 * blocks by name, hooks TreeProgram to the tree's select event and fills the scenario list from
 * CamConfigData; dialogShown_cb then hides the three content windows and builds the tree from
 * DataContext. TreeManagerProgram is the state shared between tree building and selection: it
 * holds the selected node, from which TreeProgram reads the bound item to choose a window.
 * DataContext must therefore be set, with at least one ProgramData, before Show.
 */
using GalnoZo;
using GalnoZo.CAM;
using ValvaNia.Base;
using ValvaNia.CAM;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    internal class LanrelorProgramDialog : ValvaNia.Base.DialogBase
    {
        /// <summary>
        /// Must hold at least one ProgramData before Show: InitializeTree reads ProgramDatas[0] and
        /// would throw on a null context or an empty list.
        /// </summary>
        public ValvaNia.CAM.LanrelorProgramData DataContext { get; set; }
        #region 初始化

        public LanrelorProgramDialog()
        {
            // Kept in dialogFile and later passed to the TreeManager created in InitializeTree.
            this.dialogFile = "d99d7799-9aaf-4511-a990-838a4421be2f";
        }
        /// <summary>
        /// Returns the embedded layout bytes for this dialog, taken from the PelvaLio resources.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.LanrelorProgramDialog;
            }
        }


        /// <summary>
        /// Supplies the resource manager that holds this dialog's label texts.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return ValvaNia.CAM.LanrelorProgramRes.ResourceManager;
            }
        }

        /// <summary>
        /// 按压"应用"或"确定"时发生的回调
        /// 返回0，关闭对话框
        /// 返回1，不关闭对话框
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {

            return 0;
        }

        /// <summary>
        /// 对话框显示控件相关内容
        /// </summary>
        public override void dialogShown_cb()
        {
            // All three content windows start hidden; selecting a tree node turns exactly one of
            // them back on.
            this.winWorkpieceElectrodeSetup.Show = false;
            this.winManufacturingScheme.Show = false;
            this.winPostProcessing.Show = false;
            // Must come after the hiding above: the root-node selection inside InitializeTree can
            // reopen the first item's window, and hiding afterwards would leave all three closed.
            this.InitializeTree();
        }

        /// <summary>
        /// Select handler for treeProgram, registered in initialize_cb. It records the node in
        /// TreeManagerProgram, reads the bound item back through CurrentDataRow, and shows one of
        /// the three content windows according to that item's ProgramDataType.
        /// </summary>
        private void TreeProgram(NXOpen.BlockStyler.Tree tree_control, NXOpen.BlockStyler.Node node, int mouse_button, bool isSelected)
        {
            // On deselection the current node is cleared and the method returns before the switch,
            // so the windows stay as they were.
            if (isSelected)
            {
                TreeManagerProgram.CurrentNode = node;
            }
            else
            {
                TreeManagerProgram.CurrentNode = null;
                return;
            }
            // With the items built by LanrelorProgramData, the first item
            // (WorkpieceElectrodeSetup) shows winWorkpieceElectrodeSetup, the third
            // (MachineConfiguration) shows winPostProcessing, and the second falls to the default
            // case.
            switch (TreeManagerProgram.CurrentDataRow.ProgramDataType)
            {
                case GalnoZo.CAM.ProgramDataTypeEnum.WorkpieceElectrodeSetup:
                    this.winWorkpieceElectrodeSetup.Show = true;
                    this.winManufacturingScheme.Show = false;
                    this.winPostProcessing.Show = false;
                    break;
                // A MachineConfiguration node shows the post-processing window.
                case GalnoZo.CAM.ProgramDataTypeEnum.MachineConfiguration:
                    this.winWorkpieceElectrodeSetup.Show = false;
                    this.winManufacturingScheme.Show = false;
                    this.winPostProcessing.Show = true;
                    break;
                // Every other type, ManufacturingScheme included, ends up here and shows
                // winManufacturingScheme.
                default:
                    this.winWorkpieceElectrodeSetup.Show = false;
                    this.winManufacturingScheme.Show = true;
                    this.winPostProcessing.Show = false;
                    break;
            }
        }

        /// <summary>
        /// UI控件update回调
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(UIBlock block)
        {
            // An exception from any branch is caught and shown in an NX error box, and the method
            // still returns 0.
            try
            {
                if (block == this.enumScenario)
                {

                }
                else if (block == this.buttonAuto)
                {
                }
                else if (block == this.buttonRough)
                {
                }
                else if (block == this.buttonBasis)
                {
                }
                else if (block == this.buttonFine)
                {
                }
                else if (block == this.buttonEngraving)
                {
                }
                else if (block == this.buttonPrevious)
                {
                }
                else if (block == this.buttonNext)
                {
                }
                else if (block == this.buttonApply)
                {
                }
                else if (block == this.buttonShowMore)
                {
                    // Each press flips the right-hand panel between shown and hidden, starting
                    // from whatever state the layout gave it.
                    this.WindowRight.Show = !this.WindowRight.Show;
                }
                else if (block == this.label013)
                {
                }
                else if (block == this.label012)
                {
                }
                else if (block == this.useRough)
                {
                }
                else if (block == this.stringRoughMaterials)
                {
                }
                else if (block == this.RoughGap)
                {
                }
                else if (block == this.useSemiFinish)
                {
                }
                else if (block == this.stringSemiFinishMaterials)
                {
                }
                else if (block == this.SemiFinishGap)
                {
                }
                else if (block == this.useFine)
                {
                }
                else if (block == this.stringFinishMaterials)
                {
                }
                else if (block == this.FinishGap)
                {
                }
                else if (block == this.enumProcessingMethod)
                {
                }
                else if (block == this.doubleDatum_Plane_Safety_Distance)
                {
                }
                else if (block == this.doubleTop_Residual_Height)
                {
                }
                else if (block == this.toggleShopDocumentation)
                {
                }
                else if (block == this.stringTemplate)
                {
                }
                else if (block == this.toggleGougeCheck)
                {
                }
                else if (block == this.toggleToolCollisionCheck)
                {
                }
                else if (block == this.buttonOpen)
                {
                }
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type and stack trace, so the user sees the
                // full text, not just the message.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 对话框初始化，获取控件
        /// </summary>
        public override void initialize_cb()
        {
            // Each name must match a block id in the layout. If a cast throws, the error box shows
            // it, the fields after it stay null and the tree handler is never registered.
            try
            {
                tabControl = (NXOpen.BlockStyler.TabControl)theDialog.TopBlock.FindBlock("tabControl");
                tabPage1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage1");
                enumScenario = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumScenario");
                buttonAuto = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonAuto");
                buttonRough = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonRough");
                buttonBasis = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonBasis");
                buttonFine = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonFine");
                buttonEngraving = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonEngraving");
                buttonPrevious = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonPrevious");
                buttonNext = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonNext");
                buttonApply = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonApply");
                buttonShowMore = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonShowMore");
                WindowLeft = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("WindowLeft");
                treeProgram = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("treeProgram");
                WindowRight = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("WindowRight");
                winManufacturingScheme = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("winManufacturingScheme");
                treeManufacturingScheme = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("treeManufacturingScheme");
                winWorkpieceElectrodeSetup = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("winWorkpieceElectrodeSetup");
                table2 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table2");
                label013 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label013");
                label012 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label012");
                useRough = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("useRough");
                stringRoughMaterials = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringRoughMaterials");
                RoughGap = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
                useSemiFinish = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
                stringSemiFinishMaterials = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringSemiFinishMaterials");
                SemiFinishGap = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
                useFine = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("useFine");
                stringFinishMaterials = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringFinishMaterials");
                FinishGap = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");
                enumProcessingMethod = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumProcessingMethod");
                doubleDatum_Plane_Safety_Distance = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleDatum_Plane_Safety_Distance");
                doubleTop_Residual_Height = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleTop_Residual_Height");
                winPostProcessing = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("winPostProcessing");
                toggleShopDocumentation = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleShopDocumentation");
                stringTemplate = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringTemplate");
                table1 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table1");
                toggleGougeCheck = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleGougeCheck");
                toggleToolCollisionCheck = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleToolCollisionCheck");
                treeMachine = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("treeMachine");
                tabPage = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage");
                buttonOpen = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonOpen");
                treeWorkpiece = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("treeWorkpiece");
                // The handler is hooked here, before the dialog is shown, so the root-node
                // selection made later in dialogShown_cb can reach TreeProgram.
                treeProgram.SetOnSelectHandler(new NXOpen.BlockStyler.Tree.OnSelectCallback(TreeProgram));
                // Runs last because it needs enumScenario, which is bound above.
                this.InitializeScenarioList();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Builds one node per item of the first ProgramData, binds that list as the manager's
        /// DataSource, then selects the root node.
        /// </summary>
        private void InitializeTree()
        {
            // Created here, so TreeManagerProgram stays null until dialogShown_cb runs;
            // TreeProgram relies on it having been set.
            TreeManagerProgram = new TreeManager<GalnoZo.CAM.ProgramDataItem>(treeProgram, dialogFile);
            TreeManagerProgram.DataSource = DataContext.ProgramDatas[0].Items;
            foreach (GalnoZo.CAM.ProgramDataItem item in DataContext.ProgramDatas[0].Items)
            {
                // The icon name comes from the enum member, e.g. MachineConfiguration gives
                // Mt_MachineConfiguration.
                string icon = "Mt_" + item.ProgramDataType.ToString();
                Type camType = typeof(GalnoZo.CAM.ProgramDataTypeEnum);
                // Reflection fetches the enum member's FieldInfo by its name, and the display name
                // read from it overwrites the item's Name, so the tree never shows the names
                // LanrelorProgramData set.
                item.Name = GalnoZo.PubClass.GetItemDispName(camType.GetField(item.ProgramDataType.ToString()));
                TreeManagerProgram.CreateNode(null, null, item, icon, 0, false);
            }
            // With no items there may be no root node; the check then skips selection and all
            // content windows stay hidden.
            if (treeProgram.RootNode != null)
            {
                // Selecting the first node lets TreeProgram show that item's window once the
                // select handler is notified.
                treeProgram.SelectNode(treeProgram.RootNode, true, true);
            }
        }
        /// <summary>
        /// 初始化加工场景列表
        /// </summary>
        private void InitializeScenarioList()
        {
            // Names and bitmaps are filled in one loop, so index i of each array describes the
            // same scenario, which is what pairs each label with its icon.
            List<string> templet_names_list = new List<string>();
            List<string> templet_bitmaps_list = new List<string>();
            foreach (var item in CamConfigData.Config.ManufacturingScenarios)
            {
                // The bitmap name joins the scenario type with a fixed prefix and suffix, e.g. a
                // type named X gives Mt_ScenarioX.24.
                templet_bitmaps_list.Add("Mt_Scenario" + item.ScenarioType.ToString() + ".24");
                templet_names_list.Add(item.Name);
            }
            // Members and bitmaps are set as two separate properties; with no configured scenarios
            // both arrays are empty.
            this.enumScenario.GetProperties().SetEnumMembers("Value", templet_names_list.ToArray());
            this.enumScenario.GetProperties().SetStrings("Bitmaps", templet_bitmaps_list.ToArray());
        }


        #region 变量声明
        /// <summary>
        /// 对话框文件标识
        /// </summary>
        private string dialogFile;
        /// <summary>
        /// 加工程序树管理器
        /// </summary>
        private TreeManager<GalnoZo.CAM.ProgramDataItem> TreeManagerProgram;
        /// <summary>
        /// 标签页控件
        /// </summary>
        private NXOpen.BlockStyler.TabControl tabControl;
        /// <summary>
        /// 左侧面板
        /// </summary>
        private NXOpen.BlockStyler.Group tabPage1;
        /// <summary>
        /// 加工场景
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumScenario;
        /// <summary>
        /// 快捷按键-level0
        /// </summary>
        private NXOpen.BlockStyler.Button buttonAuto;
        /// <summary>
        /// 快捷按键-level1
        /// </summary>
        private NXOpen.BlockStyler.Button buttonRough;
        /// <summary>
        /// 快捷按键-level2
        /// </summary>
        private NXOpen.BlockStyler.Button buttonBasis;
        /// <summary>
        /// 快捷按键-level3
        /// </summary>
        private NXOpen.BlockStyler.Button buttonFine;
        /// <summary>
        /// 快捷按键-level4
        /// </summary>
        private NXOpen.BlockStyler.Button buttonEngraving;
        /// <summary>
        /// 快捷按键-上一组数据
        /// </summary>
        private NXOpen.BlockStyler.Button buttonPrevious;
        /// <summary>
        /// 快捷按键-下一组数据
        /// </summary>
        private NXOpen.BlockStyler.Button buttonNext;
        /// <summary>
        /// 快捷按键-数据生成NX程序
        /// </summary>
        private NXOpen.BlockStyler.Button buttonApply;
        /// <summary>
        /// 显示右侧面板按键
        /// </summary>
        private NXOpen.BlockStyler.Button buttonShowMore;
        /// <summary>
        /// 左侧面板窗口
        /// </summary>
        private NXOpen.BlockStyler.ScrolledWindow WindowLeft;
        /// <summary>
        /// 加工程序树
        /// </summary>
        private NXOpen.BlockStyler.Tree treeProgram;
        /// <summary>
        /// 右侧面板窗口
        /// </summary>
        private NXOpen.BlockStyler.ScrolledWindow WindowRight;
        /// <summary>
        /// 加工配置窗口
        /// </summary>
        private NXOpen.BlockStyler.ScrolledWindow winManufacturingScheme;
        /// <summary>
        /// Bound in initialize_cb from the block named treeManufacturingScheme.
        /// </summary>
        private NXOpen.BlockStyler.Tree treeManufacturingScheme;
        /// <summary>
        /// 工件电极设置内容
        /// </summary>
        private NXOpen.BlockStyler.ScrolledWindow winWorkpieceElectrodeSetup;
        /// <summary>
        /// 下料构成预览表格
        /// </summary>
        private NXOpen.BlockStyler.Table table2;
        /// <summary>
        /// 公差标签
        /// </summary>
        private NXOpen.BlockStyler.Label label013;
        /// <summary>
        /// 粗加工标签
        /// </summary>
        private NXOpen.BlockStyler.Label label012;
        /// <summary>
        /// 启用粗放电
        /// </summary>
        private NXOpen.BlockStyler.Toggle useRough;
        /// <summary>
        /// 粗加工——电极材料编号
        /// </summary>
        private NXOpen.BlockStyler.StringBlock stringRoughMaterials;
        /// <summary>
        /// 粗加工——间隙
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock RoughGap;
        /// <summary>
        /// 启用半精加工
        /// </summary>
        private NXOpen.BlockStyler.Toggle useSemiFinish;
        /// <summary>
        /// 半精加工——电极材料编号
        /// </summary>
        private NXOpen.BlockStyler.StringBlock stringSemiFinishMaterials;
        /// <summary>
        /// 半精加工——间隙
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock SemiFinishGap;
        /// <summary>
        /// 启用精加工
        /// </summary>
        private NXOpen.BlockStyler.Toggle useFine;
        /// <summary>
        /// 精加工——电极材料编号
        /// </summary>
        private NXOpen.BlockStyler.StringBlock stringFinishMaterials;
        /// <summary>
        /// 精加工——间隙
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock FinishGap;
        /// <summary>
        /// 加工顺序选择菜单
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumProcessingMethod;
        /// <summary>
        /// 电极基准平面与工件上表面安全距离（mm）
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock doubleDatum_Plane_Safety_Distance;
        /// <summary>
        ///上电极残留高度
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock doubleTop_Residual_Height;
        /// <summary>
        /// 后处理窗口
        /// </summary>
        private NXOpen.BlockStyler.ScrolledWindow winPostProcessing;
        /// <summary>
        /// 生成加工说明
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleShopDocumentation;
        /// <summary>
        /// 明细表模板
        /// </summary>
        private NXOpen.BlockStyler.StringBlock stringTemplate;
        /// <summary>
        /// Bound in initialize_cb from the block named table1.
        /// </summary>
        private NXOpen.BlockStyler.Table table1;
        /// <summary>
        /// 过切检查
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleGougeCheck;
        /// <summary>
        /// 碰撞检测
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleToolCollisionCheck;
        /// <summary>
        /// 加工配置选择树
        /// </summary>
        private NXOpen.BlockStyler.Tree treeMachine;
        /// <summary>
        /// 配置管理器面板
        /// </summary>
        private NXOpen.BlockStyler.Group tabPage;
        /// <summary>
        /// 打开已有配置文件按键
        /// </summary>
        private NXOpen.BlockStyler.Button buttonOpen;
        /// <summary>
        /// 工作区
        /// </summary>
        private NXOpen.BlockStyler.Tree treeWorkpiece;
        #endregion
    }
}
