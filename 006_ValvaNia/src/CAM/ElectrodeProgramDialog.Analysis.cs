/*
 * Runs the electrode analysis from the dialog's input values and then updates the dialog's
 * buttons. It also lets the user create temporary CAM tools, checking each chosen name against the
 * work part's CAM groups and the dialog's own temporary list before building the tool in NX. A
 * tool joins _tempTools only after CreateToolInNX returns; that method reports an error and
 * rethrows, so a failed build never reaches the list. Static tables map display labels and stored
 * strategy names to stock types, and numeric NX stepover codes to StepoverTypeEnum values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.BlockStyler;
using ValvaNia.Base;
using ValvaNia.PublicDialog;
using NXOpen;
using NXOpen.UF;
using NXOpen.CAM;
using GalnoZo.CAM;
using Tool = GalnoZo.CAM.Tool;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialog : DialogBase
    {
        #region 基本代码
        /// <summary>
        /// 刷新节点树
        /// </summary>
        private void RefreshAll()
        {
            // Each tree mode is switched to and refreshed in turn, so all five navigator views
            // show current data; the navigator is left in the machine coordinate view, the last
            // one switched to.
            this.theUfSession.UiOnt.SwitchView(UFUiOnt.TreeMode.MachinTool);
            this.theUfSession.UiOnt.Refresh();
            this.theUfSession.UiOnt.SwitchView(UFUiOnt.TreeMode.Geometry);
            this.theUfSession.UiOnt.Refresh();
            this.theUfSession.UiOnt.SwitchView(UFUiOnt.TreeMode.Method);
            this.theUfSession.UiOnt.Refresh();
            this.theUfSession.UiOnt.SwitchView(UFUiOnt.TreeMode.Program);
            this.theUfSession.UiOnt.Refresh();
            this.theUfSession.UiOnt.SwitchView(UFUiOnt.TreeMode.MachineCoordinate);
            this.theUfSession.UiOnt.Refresh();
        }
        #endregion

        #region 实现接口
        /// <summary>
        /// Supplies the embedded dialog layout bytes that the DialogBase base class loads.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ElectrodeProgramDialog;

        /// <summary>
        /// Supplies the resource manager the base class uses for the dialog's label text.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeProgramRes.ResourceManager;
        #endregion

        #region 分析
        /// <summary>
        /// 单击分析按钮、分析重置按钮
        /// </summary>
        private void Analyze()
        {
            // Both values are read from the dialog controls at the moment of the click, so any
            // edit made before Analyze or a reset is used.
            double datumProtectionAllowance = this.doubleDatumProtectionAllowance.Value;
            double scanningHeight = this.doubleScanningHeight.Value;
            _electrodeProgram.EleAnalysis(datumProtectionAllowance, scanningHeight);
            // Geometry is set up with the selected MCS name, and only after EleAnalysis has run on
            // the current allowance and height.
            _electrodeProgram.InitGeometry(this.enumMCS.ValueAsString);

            // The buttons are enabled first; the check below then turns Apply and Add Group back
            // off when the current scheme is empty, so those two stay disabled until a scheme has
            // entries.
            this.ButtonEnable(true);
            this.SetGroupButton(true);
            if (this._workingScheme.CurrentScheme.Count == 0)
            {
                this.buttonApply.Enable = false;
                this.buttonAddGroup.Enable = false;
            }
        }
        #endregion


        /// <summary>
        /// 创建临时刀，通过获取对话框填入后，NXOpen创建刀具，最后关闭对话框时再删除刀具
        /// </summary>
        private void CreateTempTool()
        {
            try
            {
                // The input box offers "TEMP_1" as the default name; an empty or whitespace-only
                // answer cancels without any message.
                string toolName = InputStringDialog.GetString(
                    ElectrodeProgramRes.Please_enter_the_name_of_the_temporary_tool, "TEMP_1");
                if (string.IsNullOrWhiteSpace(toolName)) return;
                //查看当前NX刀具库中是否已存在同名刀具
                CAMSetup camSetup = Session.GetSession().Parts.Work.CAMSetup;
                // With no CAM setup in the work part, the part-level name check is skipped and
                // only the temporary list is checked.
                if (camSetup != null)
                {
                    // Any exception from the lookup is treated as the name being free, so a failed
                    // lookup never stops creation.
                    try
                    {
                        NCGroup existingTool = camSetup.CAMGroupCollection.FindObject(toolName);
                        if (existingTool != null)
                        {
                            theUI.NXMessageBox.Show(
                                ElectrodeProgramRes.Tip,
                                NXMessageBox.DialogType.Warning,
                                string.Format(ElectrodeProgramRes.ToolNameExistsInPart, toolName));
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        //找不到同名刀具，可继续创建刀具
                    }
                }
                //查看当前临时刀具列表中中是否已存在同名刀具
                if (this._tempTools.Any(t => t.ToolName == toolName))
                {
                    // The temporary list uses ordinal, case-sensitive equality, so "TEMP_1" and
                    // "temp_1" are treated as different names at this step.
                    theUI.NXMessageBox.Show(
                        ElectrodeProgramRes.Tip,
                        NXMessageBox.DialogType.Warning,
                        string.Format(ElectrodeProgramRes.TempToolSameNameExists, toolName));
                    return;
                }
                //创建新刀具实体
                Tool newTool = new Tool
                {
                    ToolName = toolName,
                    ToolType = ToolTypeEnum.MILL,
                    ToolNumber = 0,
                    AdjustRegister = 0,
                    CutcomRegister = 0,
                    Diameter = 30.0,
                    Length = 75.0,
                    FluteLength = 50.0,
                    Flutes = 2,
                    ShankDiameter = 45.0,
                    ShankLength = 75.0,
                    ShankTaperLength = 18.75,
                    Guid = Guid.NewGuid().ToString()
                };
                // The dialog opens on a prefilled MILL tool with diameter 30.0, length 75.0, flute
                // length 50.0, two flutes, tool number and registers 0, and a new Guid;
                // AllowEditName lets the user rename it.
                CreateToolDialog toolDialog = new CreateToolDialog();
                toolDialog.tool = newTool;
                toolDialog.ToolType = ToolTypeEnum.MILL;
                toolDialog.AllowEditName = true;
                NXOpen.Selection.Response response = toolDialog.Show();
                // Only an OK response goes further; any other response creates nothing and leaves
                // _tempTools unchanged.
                if (response == NXOpen.Selection.Response.Ok)
                {
                    // 再做一次保险校验
                    if (toolDialog.tool == null || string.IsNullOrEmpty(toolDialog.tool.ToolName))
                        return; // 工具为空或名称为空，直接返回

                    // 获取最终使用的名称（可能是用户在对话框中修改过的）
                    string finalName = toolDialog.tool.ToolName;
                    // 只有当名字改变时才需要重新查重
                    if (finalName != toolName)
                    {
                        // 检查 NX 零件中是否已存在
                        try
                        {
                            // This check runs only when the user renamed the tool in the dialog,
                            // since the original name has already passed both checks above.
                            NCGroup existingTool = camSetup.CAMGroupCollection.FindObject(finalName);
                            if (existingTool != null)
                            {
                                // Returning here leaves both the part and the temporary list as
                                // they were.
                                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning, $"刀具名称 [{finalName}] 已存在于当前部件中");
                                return; // 没创建也没加入列表，什么都不丢失
                            }
                        }
                        catch (Exception) { /* 不存在，可继续 */ }
                        // 检查临时列表
                        if (this._tempTools.Any(t => t.ToolName == finalName))
                        {
                            // The renamed tool also clashes with an entry in the temporary list,
                            // so creation stops.
                            theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning, string.Format(ElectrodeProgramRes.TempToolSameNameExists, finalName));
                            return;
                        }
                    }

                    // 通过所有检查，调用实际的NX创建逻辑
                    CreateToolInNX(toolDialog.tool);
                    // 加入临时列表，记录临时刀具信息（只有创建成功后才加入）
                    this._tempTools.Add(toolDialog.tool);
                }
            }
            catch (Exception ex)
            {
                // This catch also receives exceptions rethrown by CreateToolInNX; in that case the
                // tool is not added to _tempTools, and the user sees this error box after the one
                // shown by CreateToolInNX.
                theUI.NXMessageBox.Show(ElectrodeProgramRes.CreateTempTool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// 根据Tool实体创建NX刀具，内部方法
        /// </summary>
        /// <param name="tool"></param>
        private void CreateToolInNX(Tool tool)
        {
            try
            {
                // The list starts empty, so if the holder library fails to load, the empty catch
                // leaves no holders and the tool is built with a null holder.
                List<Holder> holders = new List<Holder>();
                try
                {
                    // 创建对象并加载数据
                    HolderLibraryData holderLibraryData = new HolderLibraryData();
                    holderLibraryData.LoadData();
                    // 通过属性获取 List<Holder>
                    holders = holderLibraryData.Holders;
                }
                catch (Exception) { }
                // 匹配刀柄
                Holder matchedHolder = null;
                // A holder is looked up only when the library has entries and the tool names a
                // holder; the first case-insensitive name match wins, and no match leaves
                // matchedHolder null.
                if (holders.Any() && !String.IsNullOrEmpty(tool.HolderName))
                {
                    // 使用精确匹配（忽略大小写）
                    matchedHolder = holders.FirstOrDefault(h =>
                        h.HolderName.Equals(tool.HolderName, StringComparison.OrdinalIgnoreCase));
                }
                // 根据刀具类型分发到不同的创建方法
                switch (tool.ToolType)
                {
                    // Each supported tool type has its own ToolHelper builder; any other type
                    // throws NotSupportedException, which the catch below reports and rethrows.
                    case ToolTypeEnum.MILL:
                        ToolHelper.CreateMillTool(tool, matchedHolder);
                        break;
                    case ToolTypeEnum.CHAMFER_MILL:
                        ToolHelper.CreateChamferMill(tool, matchedHolder);
                        break;
                    case ToolTypeEnum.BALL_MILL:
                        ToolHelper.CreateBallMill(tool, matchedHolder);
                        break;
                    case ToolTypeEnum.SPHERICAL_MILL:
                        ToolHelper.CreateSphericalMill(tool, matchedHolder);
                        break;
                    case ToolTypeEnum.T_CUTTER:
                        ToolHelper.CreateTcutter(tool, matchedHolder);
                        break;
                    case ToolTypeEnum.STD_DRILL:
                        ToolHelper.CreateStdDrill(tool, matchedHolder);
                        break;
                    case ToolTypeEnum.SPOT_DRILL:
                        ToolHelper.CreateSpotDrill(tool, matchedHolder);
                        break;
                    case ToolTypeEnum.REAMER:
                        ToolHelper.CreateReamer(tool, matchedHolder);
                        break;
                    default:
                        throw new NotSupportedException(string.Format(ElectrodeProgramRes.UnsupportedToolType, tool.ToolType));
                }

                // The current navigator view is saved, the machine tool view is refreshed so the
                // new tool appears, and then the saved view is restored, so the user's view does
                // not change.
                UFSession theUfSession = UFSession.GetUFSession();
                theUfSession.UiOnt.AskView(out UFUiOnt.TreeMode oldView);
                theUfSession.UiOnt.SwitchView(UFUiOnt.TreeMode.MachinTool);
                theUfSession.UiOnt.Refresh();
                theUfSession.UiOnt.SwitchView(oldView);
            }
            catch (Exception ex)
            {
                // The message and stack trace are shown, then the exception is rethrown so
                // CreateTempTool can skip adding the tool to its temporary list.
                theUI.NXMessageBox.Show(ElectrodeProgramRes.CreateToolInNX, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                throw; // 重新抛出
            }

        }

        #region 字符串映射
        /// <summary>
        /// NX导出加工策略字符串映射
        /// </summary>
        private static readonly Dictionary<string, AutoCamStockTypeEnum> StockTypeMap = new Dictionary<string, AutoCamStockTypeEnum>(StringComparer.OrdinalIgnoreCase)
        {
            [ElectrodeProgramRes.NoGap] = AutoCamStockTypeEnum.None,
            [ElectrodeProgramRes.Stock_Allowance] = AutoCamStockTypeEnum.NegativeStock,
            [ElectrodeProgramRes.Tool_Path_Offset] = AutoCamStockTypeEnum.NegativeTool,
            [ElectrodeProgramRes.NegativeToolZ] = AutoCamStockTypeEnum.NegativeToolZ,
        };
        /// <summary>
        /// Memento.json 中加工策略 → 显示标签的映射
        /// </summary>
        private static readonly Dictionary<string, string> stockTypeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["NegativeStock"] = ElectrodeProgramRes.Stock_Allowance,
            ["NegativeTool"] = ElectrodeProgramRes.Tool_Path_Offset,
            ["NegativeTool_Z"] = ElectrodeProgramRes.NegativeToolZ,
        };

        /// <summary>
        /// 步距类型映射：NX CAM 枚举值 → StepoverTypeEnum
        /// </summary>
        private static readonly Dictionary<int, StepoverTypeEnum> StepoverTypeNXToEnum = new Dictionary<int, StepoverTypeEnum>()
        {
            { 1, StepoverTypeEnum.Constant },
            { 4, StepoverTypeEnum.ToolFlat },
            { 3, StepoverTypeEnum.Constant },
            { 7, StepoverTypeEnum.Constant }
        };
        #endregion

        /// <summary>
        /// 枚举窗口回调
        /// </summary>
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);
    }
}
