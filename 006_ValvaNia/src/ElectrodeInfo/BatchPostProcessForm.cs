/*
 * Lets the user pick electrode parts and other NX parts, choose machine post-processors for each,
 * and run post-processing on the checked rows one after another. On load, rows come from
 * Electrodes and the machine checklist comes from ConfigData.Config.MachineTemplates. The
 * checklist and the MachineTemplates list are filled in the same order, so checklist index i
 * always means MachineTemplates[i]. When the row selection changes, the machine checks are rebuilt
 * from each row's stored Postprocess_Name. A run makes each part active, calls
 * PostProcess.ToPostProcessNoUI, and writes the result into the row. When the form closes, the
 * function chain may be cancelled and passed-in electrodes are saved or closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;

using ValvaNia.PostProcess;
using NXOpenUI;
using NXOpen.Assemblies;
using DormeTia;
using GalnoZo;
using GalnoZo.Config;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 批量后处理窗体
    /// </summary>
    public class BatchPostProcessForm : Form
    {
        /// <summary>
        /// True only while tsPostProcess_Click is running a batch. It stops a second run from
        /// starting, and OnFormClosing reads it to refuse closing the window during a run.
        /// </summary>
        private bool _isProcessing;
        /// <summary>
        /// Holds the electrode whose attributes are shown in lvProperties. It is null when nothing
        /// is selected, when a Part row is selected, or after rows are deleted. After a run, its
        /// ElectrodeErrorInfo is copied back into tbErrorInformation.
        /// </summary>
        private ElectrodeInfoData curElectrodeInfo;

        public BatchPostProcessForm()
        {
            // Only builds the controls and wires events. Rows and machines are filled later by
            // PostProcessForm_Load, so Electrodes and MakeElectrodesPart can still be set between
            // construction and showing the form.
            InitializeComponent();
        }
        /// <summary>
        /// The part made active again in PostProcessForm_FormClosed. When it is null, or cannot be
        /// activated, the passed-in electrodes are neither saved nor closed on exit.
        /// </summary>
        public Part MakeElectrodesPart { get; set; }
        // 标记是否已执行过后处理（用于关闭窗口时的逻辑判断）
        private bool _hasExecutedPostProcess = false;

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        private void PostProcessForm_Load(object sender, EventArgs e)
        {
            // When DefaultProgramBillTemplate is null, gouge and collision checks both default to
            // true. LoadPostPrecess has to run before RefreshMachineListForCurrentSelection
            // because the refresh looks up MachineTemplates by checklist index.
            Icon = PelvaLio.Properties.Resources.lanrelor_orange;
            cbUpload.Checked = ConfigData.Config.UploadElectrodeData;
            cbGougeCheck.Checked = ConfigData.Config.DefaultProgramBillTemplate?.GougeCheck ?? true;
            cbToolCollisionCheck.Checked = ConfigData.Config.DefaultProgramBillTemplate?.ToolCollisionCheck ?? true;
            HideBarProgress();
            LoadElectrodes(Electrodes);
            LoadPostPrecess();

            lvElectrodes.ItemChecked += lvElectrodes_ItemChecked;

            // Selecting the first row makes the refresh take its single-selection path. With an
            // empty list, the refresh falls to AutoSelectMachinesUnion; no row is checked, so no
            // type flag is set and every machine ends up unchecked.
            if (lvElectrodes.Items.Count > 0)
            {
                lvElectrodes.Items[0].Selected = true;
                lvElectrodes.Items[0].Focused = true;
            }
            RefreshMachineListForCurrentSelection();
        }
        /// <summary>
        /// Sets captions from ElectrodeExplorerRes; tabPage1 and tabPage2 both get the Program
        /// text.
        /// </summary>
        private void InitFrm()
        {
            this.Text = ElectrodeExplorerRes.Post_Process;
            tsPostProcess.Text = ElectrodeExplorerRes.Post_Process;
            colPostProcessName.Text = ElectrodeExplorerRes.Program;

            tabPage1.Text = ElectrodeExplorerRes.Program;
            tabPage2.Text = ElectrodeExplorerRes.Program;
            tsmSelectAll.Text = ElectrodeExplorerRes.Select_All;
        }
        /// <summary>
        /// Appends each template to MachineTemplates and to the checklist in the same pass. This
        /// keeps the index alignment that clbPostPrecessList_ItemCheck and both refresh loops
        /// depend on. Calling it a second time would add every machine again.
        /// </summary>
        private void LoadPostPrecess()
        {
            foreach (var machine in ConfigData.Config.MachineTemplates)
            {
                MachineTemplates.Add(machine);
                clbPostPrecessList.Items.Add(new MachineListItem
                {
                    Template = machine
                });
            }
        }
        /// <summary>
        /// Electrodes passed in by the caller. PostProcessForm_FormClosed enumerates this list
        /// whenever MakeElectrodesPart activates. Rows added later through tsLoadElectrode_Click
        /// are not added to it.
        /// </summary>
        public List<ElectrodeInfoData> Electrodes { get; set; }
        /// <summary>
        /// 加载电极列表
        /// </summary>
        /// <param name="electrodes"></param>
        private void LoadElectrodes(List<ElectrodeInfoData> electrodes)
        {
            // The "select all" menu state starts checked even when electrodes is null, which
            // matches new rows being added checked.
            tsmSelectAll.Checked = true;
            if (electrodes == null) return;
            foreach (var electrode in electrodes)
            {
                // Re-reads the ElectrodeAttribute from the part before each row is built, so the
                // row shows what is stored in the file now.
                electrode.SetAttribute(ValvaNia.Utils.PropertyTool.GetProperty<ElectrodeAttribute>(electrode.ElectrodePart));
                // Electorde_ID is the row key (item.Name). A second electrode with the same ID,
                // for example the same file loaded twice, is skipped.
                if (lvElectrodes.Items.ContainsKey(electrode.Attribute.Electorde_ID)) continue;
                var item = lvElectrodes.Items.Add(electrode.Attribute.Electorde_ID);
                item.Name = electrode.Attribute.Electorde_ID;
                item.Checked = true;
                // Sub-item layout is 0 = ID, 1 = resource names, 2 = state, 3 = gouge check.
                // ExecutePostProcess and MarkPartSwitchFailed write SubItems[2] and [3] by these
                // positions.
                item.SubItems.Add(GetResNameFromPart(electrode.ElectrodePart));
                item.SubItems.Add("");
                item.SubItems.Add("");
                item.Tag = electrode;
                // An electrode that already has ProgramBills is shown as done: "✓" in state and
                // "-" in the gouge column.
                if (electrode.ProgramBills != null)
                {
                    item.SubItems[2].Text = "✓";
                    item.SubItems[3].Text = "-";
                    item.BackColor = Color.White;
                }
                else
                {
                    item.Checked = true;
                }
                // Pictures are cached in imageList1 under the electrode ID. Rows without a picture
                // use the "Mt_Electrode" key set in InitializeComponent.
                if (electrode.ElectrodePicture != null)
                {
                    if (!imageList1.Images.ContainsKey(electrode.Attribute.Electorde_ID))
                    {
                        imageList1.Images.Add(electrode.Attribute.Electorde_ID, electrode.ElectrodePicture);
                    }
                    // 图片到位，切换新图片
                    item.ImageKey = electrode.Attribute.Electorde_ID;
                }
                else
                {
                    item.ImageKey = "Mt_Electrode";
                }
            }
        }
        /// <summary>
        /// 加载工具列表（钢料文件）
        /// </summary>
        /// <param name="parts"></param>
        private void LoadSteelParts(List<Part> parts)
        {
            // Rows are keyed by the file name without extension. A part whose name matches an
            // existing key, including an electrode ID, is skipped. Tag holds the Part itself, and
            // the other handlers use that to tell these rows apart from ElectrodeInfoData rows.
            if (parts == null) return;
            foreach (var part in parts)
            {
                string partID = Path.GetFileNameWithoutExtension(part.FullPath);
                if (lvElectrodes.Items.ContainsKey(partID)) continue;
                var item = lvElectrodes.Items.Add(partID);
                item.Name = partID;
                item.Checked = true;
                item.SubItems.Add(GetResNameFromPart(part));
                item.SubItems.Add("");
                item.SubItems.Add("-");  // 钢料工序进度
                item.Tag = part;
                item.ImageKey = "Mt_Electrode";
            }
        }

        /// <summary>
        /// A part counts as an electrode when it has a non-empty Electorde_ID; if reading the
        /// attribute throws, it counts as a non-electrode. Electrodes take the
        /// ProgramBillTemplateConfig with ProgramType 0 and others take type 1, falling back to
        /// DefaultProgramBillTemplate. Any later exception returns "".
        /// </summary>
        private string GetResNameFromPart(Part part)
        {
            if (part == null) return "";
            try
            {
                bool isElectrode = false;
                try
                {
                    var attr = ValvaNia.Utils.PropertyTool.GetProperty<ElectrodeAttribute>(part);
                    if (attr != null && !string.IsNullOrEmpty(attr.Electorde_ID))
                        isElectrode = true;
                }
                catch (Exception)
                {
                }
                var config = ConfigData.Config.ProgramBillTemplateConfigs.FirstOrDefault(t => (int)t.ProgramType == (isElectrode ? 0 : 1)) ?? ConfigData.Config.DefaultProgramBillTemplate;
                return PostPart.GetResNamesForPart(part, config);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Makes part both the display and the work part. When a switch is needed, the call is
        /// wrapped in BeginPartSwitch and then either EndPartSwitch or AbortPartSwitch. Returns
        /// false for a null part, a navigator that cannot be confirmed open, a switch that did not
        /// take effect, or any exception.
        /// </summary>
        private static bool TryActivateCamPart(Part part)
        {
            if (part == null) return false;
            try
            {
                PostProcessDiagnostics.State("激活图档前", part);
                Session workSession = Session.GetSession();
                CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：准备激活部件 | Tag=" + part.Tag + " | 当前模块=" + workSession.ApplicationName);
                // A switch is needed if either role differs. For example, if the display part
                // already matches but the work part is another part, switchingPart is true.
                bool switchingPart = workSession.Parts.Display?.Tag != part.Tag ||
                                    workSession.Parts.Work?.Tag != part.Tag;
                if (switchingPart)
                    CAM.ElectrodeProgramCamNavigatorV2.BeginPartSwitch();
                bool switchCompleted = false;
                try
                {
                    // In the manufacturing application the part navigator is opened and confirmed
                    // before anything else, even when no switch is needed. If it cannot be
                    // confirmed, the method returns false and the finally block aborts the switch.
                    if (string.Equals(workSession.ApplicationName, "UG_APP_MANUFACTURING", StringComparison.OrdinalIgnoreCase))
                    {
                        CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：打开部件导航器");
                        PostProcessDiagnostics.Run("打开部件导航器", () => workSession.OpenPartNavigator());
                        if (!PostProcessDiagnostics.Run("确认部件导航器已打开", () => workSession.IsPartNavigatorOpen()))
                            return false;
                    }
                    if (!switchingPart)
                    {
                        CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：目标部件已激活 | Tag=" + part.Tag);
                        return true;
                    }
                    // loadStatus is disposed in finally even if SetActiveDisplay throws. The
                    // null-conditional call covers the case where it was never assigned.
                    PartLoadStatus loadStatus = null;
                    try
                    {
                        CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：SetActiveDisplay 开始 | Tag=" + part.Tag);
                        workSession.Parts.SetActiveDisplay(part, DisplayPartOption.AllowAdditional,
                            PartDisplayPartWorkPartOption.SameAsDisplay, out loadStatus);
                    }
                    finally
                    {
                        PostProcessDiagnostics.Run("释放切换图档加载状态", () => loadStatus?.Dispose());
                    }
                    // The switch is checked after the call instead of being trusted. If display or
                    // work is not the target part, false is returned and the switch is aborted.
                    if (workSession.Parts.Display?.Tag != part.Tag || workSession.Parts.Work?.Tag != part.Tag)
                    {
                        CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：目标部件未成为显示及工作部件 | Tag=" + part.Tag);
                        return false;
                    }
                    // Set only after the check passes, so the finally block calls EndPartSwitch
                    // only for a confirmed switch. Early returns and exceptions lead to
                    // AbortPartSwitch.
                    switchCompleted = true;
                    CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：SetActiveDisplay 完成 | Tag=" + part.Tag);
                    PostProcessDiagnostics.State("激活图档后", part);
                    return true;
                }
                finally
                {
                    if (switchingPart)
                    {
                        if (switchCompleted)
                            CAM.ElectrodeProgramCamNavigatorV2.EndPartSwitch(part, null, true);
                        else
                            CAM.ElectrodeProgramCamNavigatorV2.AbortPartSwitch();
                    }
                }
            }
            catch (Exception ex)
            {
                CAM.ElectrodeProgramBugLogV2.WriteException("POST", "切换批量后处理部件失败", ex);
                System.Diagnostics.Debug.WriteLine("切换批量后处理部件失败: " + ex);
                return false;
            }
        }

        /// <summary>
        /// Stays in index step with clbPostPrecessList. selectedMachineNames holds the machine
        /// names currently checked; both refresh methods rebuild it and
        /// clbPostPrecessList_ItemCheck adds or removes single names.
        /// </summary>
        List<MachineTemplate> MachineTemplates = new List<MachineTemplate>();
        List<string> selectedMachineNames = new List<string>();
        private bool _isAutoSelectingMachines = false;

        /// <summary>
        /// ItemCheck fires before the check state changes, so e.NewValue is used instead of reading
        /// the checklist. The change is written into a row only when exactly one row is selected
        /// and that row is checked. Otherwise only the in-memory name list changes.
        /// </summary>
        private void clbPostPrecessList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_isAutoSelectingMachines) return;
            var machine = MachineTemplates[e.Index];
            if (e.NewValue == CheckState.Checked)
            {
                selectedMachineNames.Add(machine.Name);
            }
            else
            {
                selectedMachineNames.Remove(machine.Name);
            }

            if (lvElectrodes.SelectedItems.Count == 1)
            {
                var selectedItem = lvElectrodes.SelectedItems[0];
                if (selectedItem.Checked)
                {
                    SaveMachineSelectionToItem(selectedItem);
                }
            }
        }

        /// <summary>
        /// Keeps only the selected machines that fit the row's type and stores them comma-joined.
        /// For example, with A (graphite) and B (copper) checked, a graphite electrode stores "A".
        /// Electrodes get the value in memory, which the run later writes to the part. Part rows
        /// get the part attribute written straight away.
        /// </summary>
        private void SaveMachineSelectionToItem(ListViewItem item)
        {
            if (item.Tag is ElectrodeInfoData infoData)
            {
                bool isGraphite = IsGraphiteElectrode(infoData);
                var selectedForThis = selectedMachineNames.Where(name =>
                {
                    var machine = ConfigData.Config.MachineTemplates.FirstOrDefault(m => m.Name == name || m.PostName == name);
                    if (machine == null) return false;
                    if (isGraphite) return machine.IsGraphite;
                    else return machine.IsCopper;
                }).ToList();
                infoData.Attribute.Postprocess_Name = string.Join(",", selectedForThis);
            }
            else if (item.Tag is Part part)
            {
                var selectedForThis = selectedMachineNames.Where(name =>
                {
                    var machine = ConfigData.Config.MachineTemplates.FirstOrDefault(m => m.Name == name || m.PostName == name);
                    return machine?.IsSteel == true;
                }).ToList();
                Utils.PropertyTool.SetAttribute(part, "Postprocess_Name", string.Join(",", selectedForThis));
            }
        }

        /// <summary>
        /// Subscribed in PostProcessForm_Load after the rows are added; the handler has no body.
        /// </summary>
        private void lvElectrodes_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
        }

        /// <summary>
        /// 多选状态下：取所有选中电极的机床合集
        /// </summary>
        private void AutoSelectMachinesUnion()
        {
            // Walks the checked rows, not the selected ones, and gathers the machines each row
            // names. It also records which of the three kinds (copper, graphite, steel) are
            // present, for the fallback below.
            var machinesToSelect = new HashSet<string>();
            bool hasCopperElectrode = false;
            bool hasGraphiteElectrode = false;
            bool hasSteelPart = false;
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                if (!item.Checked) continue;
                if (item.Tag is ElectrodeInfoData infoData)
                {
                    bool isGraphite = IsGraphiteElectrode(infoData);
                    if (isGraphite)
                        hasGraphiteElectrode = true;
                    else
                        hasCopperElectrode = true;

                    string postName = infoData.Attribute?.Postprocess_Name ?? string.Empty;
                    AddMachinesByPostName(postName, machinesToSelect, isGraphite);
                }
                else if (item.Tag is Part part)
                {
                    hasSteelPart = true;
                    var attr = Utils.PropertyTool.GetProperty<ProgramBillAttribute>(part);
                    // Non-electrode parts are read through ProgramBillAttribute, and
                    // Postprocess_Name is taken from it. A null attribute gives an empty name,
                    // which adds no machines.
                    string postName = ((ElectrodeAttribute)attr)?.Postprocess_Name ?? string.Empty;
                    AddMachinesByPostName(postName, machinesToSelect, isGraphite: false, isSteel: true);
                }
            }

            // The fallback applies only when no checked row named a usable machine. It then checks
            // every machine of each kind present. For example, a copper electrode with an empty
            // name plus a steel part selects all IsCopper and all IsSteel machines. A machine that
            // is both appears once because the set is a HashSet.
            if (machinesToSelect.Count == 0)
            {
                foreach (var m in ConfigData.Config.MachineTemplates)
                {
                    if (hasSteelPart && m.IsSteel)
                        machinesToSelect.Add(m.Name);
                    if (hasCopperElectrode && m.IsCopper)
                        machinesToSelect.Add(m.Name);
                    if (hasGraphiteElectrode && m.IsGraphite)
                        machinesToSelect.Add(m.Name);
                }
            }

            // Must unsubscribe during programmatic update — otherwise clbPostPrecessList_ItemCheck
            // would re-add machines to selectedMachineNames after we clear it below.
            clbPostPrecessList.ItemCheck -= clbPostPrecessList_ItemCheck;
            // The finally block resubscribes the handler even if SetItemChecked throws, so user
            // clicks keep updating selectedMachineNames.
            try
            {
                selectedMachineNames.Clear();
                // Matches by machine Name only; AddMachinesByPostName has already turned PostName
                // matches into Name.
                for (int i = 0; i < clbPostPrecessList.Items.Count; i++)
                {
                    var machine = MachineTemplates[i];
                    bool shouldCheck = machinesToSelect.Contains(machine.Name);
                    clbPostPrecessList.SetItemChecked(i, shouldCheck);
                    if (shouldCheck) selectedMachineNames.Add(machine.Name);
                }
            }
            finally
            {
                clbPostPrecessList.ItemCheck += clbPostPrecessList_ItemCheck;
            }
        }

        /// <summary>
        /// 按逗号分隔的 PostName 列表，将匹配的机床名添加到 requiredMachines
        /// </summary>
        private void AddMachinesByPostName(string postNames, HashSet<string> requiredMachines, bool isGraphite, bool isSteel = false)
        {
            // Splits on commas, trims each entry, and takes the first template whose Name or
            // PostName matches. For example, "P1, ,M2" yields "P1" and "M2"; the blank entry trims
            // to empty and is skipped. Steel filtering wins over graphite, and graphite over
            // copper. Unknown names are dropped.
            if (string.IsNullOrEmpty(postNames)) return;
            foreach (var postName in postNames.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var trimmed = postName.Trim();
                if (string.IsNullOrEmpty(trimmed)) continue;
                var machine = ConfigData.Config.MachineTemplates
                    .FirstOrDefault(m => m.Name == trimmed || m.PostName == trimmed);
                if (machine == null) continue;
                if (isSteel)
                {
                    if (!machine.IsSteel) continue;
                }
                else if (isGraphite)
                {
                    if (!machine.IsGraphite) continue;
                }
                else
                {
                    if (!machine.IsCopper) continue;
                }
                requiredMachines.Add(machine.Name);
            }
        }

        /// <summary>
        /// With no selection, the detail panel is cleared but the machine checks are left as they
        /// were. With several rows selected, the first one feeds the panel, and the refresh then
        /// takes the union path.
        /// </summary>
        private void lvElectrodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvElectrodes.SelectedItems.Count < 1)
            {
                curElectrodeInfo = null;
                lvProperties.Items.Clear();
            }
            else
            {
                object objtag = lvElectrodes.SelectedItems[0].Tag;
                if (objtag is Part part)
                {
                    curElectrodeInfo = null;
                    lvProperties.Items.Clear();
                    // For Part rows, the tooltip and the text box show the file path, because
                    // there is no electrode error text to show.
                    toolTip1.SetToolTip(lvElectrodes, part.FullPath);
                    tbErrorInformation.Text = part.FullPath;

                    RefreshMachineListForCurrentSelection();
                }
                else
                {
                    // The error text stored by the last run is shown both as the list tooltip and
                    // in the text box.
                    curElectrodeInfo = objtag as ElectrodeInfoData;
                    BatchCheckPointForm.LoadProperties(curElectrodeInfo.Attribute, lvProperties);
                    toolTip1.SetToolTip(lvElectrodes, curElectrodeInfo.ElectrodeErrorInfo);
                    tbErrorInformation.Text = curElectrodeInfo.ElectrodeErrorInfo;

                    RefreshMachineListForCurrentSelection();
                }
            }
        }

        /// <summary>
        /// 刷新机床列表，根据当前选中图档高亮
        /// </summary>
        private void RefreshMachineListForCurrentSelection()
        {
            // Exactly one selected row gets its own machine set; any other count goes to the union
            // over checked rows.
            if (lvElectrodes.SelectedItems.Count != 1)
            {
                AutoSelectMachinesUnion();
                return;
            }

            var selectedItem = lvElectrodes.SelectedItems[0];
            var requiredMachines = new HashSet<string>();

            if (selectedItem.Tag is ElectrodeInfoData infoData)
            {
                // 石墨判断逻辑：基于材料字段
                bool isGraphite = IsGraphiteElectrode(infoData);

                // 获取后处理名称 (PostName)
                string postName = infoData.Attribute?.Postprocess_Name ?? string.Empty;

                // 先按具体机床筛选
                AddMachinesByPostName(postName, requiredMachines, isGraphite);

                // Fallback: No machines found, use type matching
                if (requiredMachines.Count == 0)
                {
                    // Fallback by kind. For example, a copper electrode whose stored name matches
                    // no copper machine gets every IsCopper machine checked.
                    foreach (var machine in ConfigData.Config.MachineTemplates)
                    {
                        if (isGraphite && machine.IsGraphite)
                            requiredMachines.Add(machine.Name);
                        else if (!isGraphite && machine.IsCopper)
                            requiredMachines.Add(machine.Name);
                    }
                }
            }
            else if (selectedItem.Tag is Part part)
            {
                // Same lookup as in AutoSelectMachinesUnion, restricted to steel machines. If
                // nothing matches, every IsSteel machine is checked.
                var attr = Utils.PropertyTool.GetProperty<ProgramBillAttribute>(part);
                string postName = ((ElectrodeAttribute)attr)?.Postprocess_Name ?? string.Empty;
                AddMachinesByPostName(postName, requiredMachines, isGraphite: false, isSteel: true);

                if (requiredMachines.Count == 0)
                {
                    foreach (var machine in ConfigData.Config.MachineTemplates)
                    {
                        if (machine.IsSteel)
                            requiredMachines.Add(machine.Name);
                    }
                }
            }

            // SetItemChecked raises ItemCheck. Without unsubscribing, each programmatic check
            // would change selectedMachineNames and write the set back into the selected row's
            // Postprocess_Name.
            clbPostPrecessList.ItemCheck -= clbPostPrecessList_ItemCheck;
            try
            {
                selectedMachineNames.Clear();
                for (int i = 0; i < clbPostPrecessList.Items.Count; i++)
                {
                    var machine = MachineTemplates[i];
                    bool shouldCheck = requiredMachines.Contains(machine.Name);
                    clbPostPrecessList.SetItemChecked(i, shouldCheck);
                    if (shouldCheck) selectedMachineNames.Add(machine.Name);
                }
            }
            finally
            {
                clbPostPrecessList.ItemCheck += clbPostPrecessList_ItemCheck;
            }
        }

        /// <summary>
        /// 判断是否为石墨电极
        /// </summary>
        private bool IsGraphiteElectrode(ElectrodeInfoData infoData)
        {
            // A null attribute counts as copper. The match is a case-sensitive substring test on
            // any of the three material fields. For example, "GR-5" matches, "gr-5" does not, and
            // a copper material in all fields returns false.
            if (infoData?.Attribute == null) return false;
            var attr = infoData.Attribute;
            // 检查所有材料字段是否包含 GR（石墨）
            string[] materials = { attr.Rough_Materials, attr.Semi_Finish_Materials, attr.Fine_Materials };
            foreach (var material in materials)
            {
                if (!string.IsNullOrEmpty(material) && (material.Contains("GR") || material.Contains("石墨") || material.Contains("Graphite")))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Toggles the menu check and then copies it to every row. Because LoadElectrodes sets the
        /// menu to checked, the first click after loading unchecks all rows.
        /// </summary>
        private void tsmSelectAll_Click(object sender, EventArgs e)
        {
            tsmSelectAll.Checked = !tsmSelectAll.Checked;
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                item.Checked = tsmSelectAll.Checked;
            }
        }

        /// <summary>
        /// Removes the unchecked rows and keeps the checked ones. Iterating from the end keeps the
        /// remaining indices valid while removing. The detail panel is cleared and machines are
        /// recomputed from what is left.
        /// </summary>
        private void tsDelete_Click(object sender, EventArgs e)
        {
            for (int i = lvElectrodes.Items.Count - 1; i >= 0; i--)
            {
                if (!lvElectrodes.Items[i].Checked)
                {
                    lvElectrodes.Items.RemoveAt(i);
                }
            }
            curElectrodeInfo = null;
            lvProperties.Items.Clear();
            tbErrorInformation.Clear();
            AutoSelectMachinesUnion();
        }

        /// <summary>
        /// With no rows left, the union has no kinds present, so every machine ends up unchecked.
        /// </summary>
        private void tsDeleteAll_Click(object sender, EventArgs e)
        {
            lvElectrodes.Items.Clear();
            curElectrodeInfo = null;
            lvProperties.Items.Clear();
            tbErrorInformation.Clear();
            AutoSelectMachinesUnion();
        }

        /// <summary>
        /// Uses the same red "X" as a failed post so the summary in ExecutePostProcess counts it as
        /// an error. The tooltip text is also added to the collected log.
        /// </summary>
        private static void MarkPartSwitchFailed(ListViewItem item, string partName)
        {
            item.SubItems[2].Text = "X";
            item.BackColor = Color.Red;
            item.ToolTipText = "无法安全切换到部件 " + partName + "，已跳过后处理。";
        }

        /// <summary>
        /// 开始批量后处理
        /// </summary>
        private void tsPostProcess_Click(object sender, EventArgs e)
        {
            // The form is disabled and the flag is set before logging starts. In the finally
            // block, the flag is cleared and the form re-enabled in a nested finally, so this
            // happens even if progress cleanup throws. Rows finished before an exception keep the
            // status they were given.
            if (_isProcessing) return;

            _isProcessing = true;
            Enabled = false;
            CAM.ElectrodeProgramBugLogV2.Initialize("批量后处理执行");
            CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：开始执行");
            try
            {
                ExecutePostProcess();
            }
            catch (Exception ex)
            {
                CAM.ElectrodeProgramBugLogV2.WriteException("POST", "批量后处理中止", ex);
                tbErrorInformation.Text = ex.ToString();
                MessageBox.Show(this, "批量后处理已中止：" + ex.Message + Environment.NewLine + "排查日志：" + CAM.ElectrodeProgramBugLogV2.LogFilePath);
            }
            finally
            {
                try
                {
                    PostProcessDiagnostics.Run("批量进度窗口清理", () => ValvaNia.PublicForm.ProgressManager.CloseAll());
                    HideBarProgress();
                }
                finally
                {
                    _isProcessing = false;
                    Enabled = true;
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The base handler runs first, then closing is cancelled during a run. In that case
            // PostProcessForm_FormClosed does not run.
            base.OnFormClosing(e);
            if (_isProcessing)
            {
                e.Cancel = true;
                CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：阻止执行期间关闭窗口");
            }
        }

        /// <summary>
        /// The checked rows are copied into a list first, so the run works on a fixed set. batchId
        /// is a 32-hex-digit GUID ("N" format) that tags every log line of this run. itemStep
        /// counts from 1; three checked rows log as 1/3, 2/3 and 3/3.
        /// </summary>
        private void ExecutePostProcess()
        {
            var checkedItems = new List<ListViewItem>();
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                if (!item.Checked) continue;
                checkedItems.Add(item);
            }

            int curIndex = 0;
            int count = checkedItems.Count;
            string batchId = Guid.NewGuid().ToString("N");
            CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理 RUN-BEGIN | 批次=" + batchId + " | 图档数=" + count + " | 上传=" + cbUpload.Checked + " | 过切=" + cbGougeCheck.Checked + " | 碰撞=" + cbToolCollisionCheck.Checked + " | 车间文档=" + cbShopDocumentation.Checked);

            foreach (ListViewItem item in checkedItems)
            {
                int itemStep = ++curIndex;
                object objTag = item.Tag;
                string itemPrefix = "批次=" + batchId + " | 图档=" + itemStep + "/" + count + " | " + item.Text;
                PostProcessDiagnostics.State(itemPrefix + " 开始", objTag as Part ?? (objTag as ElectrodeInfoData)?.ElectrodePart);
                // Part rows are posted without changing or saving any attribute; only activation
                // and the post call happen.
                if (objTag is Part steelPart)
                {
                    string prtFile = Path.GetFileNameWithoutExtension(steelPart.FullPath);
                    CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：开始处理 " + prtFile);
                    PostProcessDiagnostics.Run(itemPrefix + " 更新进度",
                        () => ValvaNia.PublicForm.ProgressManager.SetProgress(ElectrodeExplorerRes.Post_Process, prtFile, count, itemStep));
                    if (!TryActivateCamPart(steelPart))
                    {
                        MarkPartSwitchFailed(item, prtFile);
                        continue;
                    }
                    CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：内核调用 BEGIN | 部件=" + prtFile);
                    var listLog = PostProcess.PostProcess.ToPostProcessNoUI(steelPart, cbUpload.Checked, gougeCheck: cbGougeCheck.Checked, toolCollisionCheck: cbToolCollisionCheck.Checked, shopDocumentation: cbShopDocumentation.Checked);
                    CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：内核调用 END | 部件=" + prtFile + " | 消息数=" + listLog.Count);
                    CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：处理返回 " + prtFile);
                    PostProcessDiagnostics.State(itemPrefix + " 完成", steelPart);
                    // Every message either does not start with "[Skip]", which makes it a process
                    // error, or does, and then contains it. So any non-empty log marks the row "X"
                    // and only an empty log gives "✓". For example, {"[Skip] gouge"} gives X, plus
                    // "×" in the gouge column when that check is on.
                    bool hasProcessError = listLog.Any(err => !err.StartsWith("[Skip]"));
                    bool hasGougeCheckIssue = listLog.Any(err => err.Contains("[Skip]"));
                    if (hasProcessError || hasGougeCheckIssue)
                    {
                        item.SubItems[2].Text = "X";
                        item.BackColor = Color.Red;
                        item.ToolTipText = string.Join(Environment.NewLine, listLog);
                    }
                    else
                    {
                        item.SubItems[2].Text = "✓";
                        item.BackColor = Color.White;
                        item.ToolTipText = string.Empty;
                    }
                    // The gouge column shows "-" whenever gouge checking was off for the run,
                    // whatever the log contains.
                    if (!cbGougeCheck.Checked)
                    {
                        item.SubItems[3].Text = "-";
                    }
                    else
                    {
                        item.SubItems[3].Text = hasGougeCheckIssue ? "×" : "✓";
                    }
                }
                else if (objTag is ElectrodeInfoData infoData)
                {
                    // Electrode order: progress, activation, stamping DateModified and writing the
                    // attribute back, saving the PRT (components not saved, part left open), then
                    // posting. The save comes first, so the Postprocess_Name picked in this form
                    // is in the file when the post runs.
                    CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：开始处理 " + infoData.Attribute.Electorde_ID);
                    PostProcessDiagnostics.Run(itemPrefix + " 更新进度",
                        () => ValvaNia.PublicForm.ProgressManager.SetProgress(ElectrodeExplorerRes.Post_Process, infoData.Attribute.Electorde_ID, count, itemStep));
                    if (!item.Checked) continue;
                    if (!TryActivateCamPart(infoData.ElectrodePart))
                    {
                        MarkPartSwitchFailed(item, infoData.Attribute.Electorde_ID);
                        // The failure text goes to ElectrodeErrorInfo, and IsPostProcessed is set
                        // false, so the part is closed without saving when the form closes.
                        infoData.ElectrodeErrorInfo = item.ToolTipText;
                        infoData.IsPostProcessed = false;
                        continue;
                    }
                    PostProcessDiagnostics.Run(itemPrefix + " 更新电极属性", () =>
                    {
                        infoData.Attribute.DateModified = DateTime.Now;
                        Utils.PropertyTool.SetProperty(infoData.Attribute, infoData.ElectrodePart);
                    });
                    PostProcessDiagnostics.Run(itemPrefix + " 保存电极PRT", () =>
                    {
                        // The using block disposes the status object that Save returns; the body
                        // is empty on purpose.
                        using (infoData.ElectrodePart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False))
                        {
                        }
                    });
                    CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：内核调用 BEGIN | 部件=" + infoData.Attribute.Electorde_ID);
                    var listLog = PostProcess.PostProcess.ToPostProcessNoUI(infoData.ElectrodePart, cbUpload.Checked, gougeCheck: cbGougeCheck.Checked, toolCollisionCheck: cbToolCollisionCheck.Checked, shopDocumentation: cbShopDocumentation.Checked);
                    CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：内核调用 END | 部件=" + infoData.Attribute.Electorde_ID + " | 消息数=" + listLog.Count);
                    CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：处理返回 " + infoData.Attribute.Electorde_ID);
                    PostProcessDiagnostics.State(itemPrefix + " 完成", infoData.ElectrodePart);
                    // Same classification as the Part branch, but the marker is "[跳过]".
                    // IsPostProcessed becomes true only when the log is empty.
                    bool hasProcessError = listLog.Any(err => !err.StartsWith("[跳过]"));
                    bool hasGougeCheckIssue = listLog.Any(err => err.Contains("[跳过]"));
                    if (hasProcessError || hasGougeCheckIssue)
                    {
                        item.SubItems[2].Text = "X";
                        item.BackColor = Color.Red;
                        infoData.ElectrodeErrorInfo = string.Join(Environment.NewLine, listLog);
                        item.ToolTipText = infoData.ElectrodeErrorInfo;
                        infoData.IsPostProcessed = false;
                        // The tooltip is set on the whole list view, so after the loop it shows
                        // the text of the last electrode processed.
                        toolTip1.SetToolTip(lvElectrodes, infoData.ElectrodeErrorInfo);
                    }
                    else
                    {
                        item.SubItems[2].Text = "✓";
                        item.BackColor = Color.White;
                        infoData.ElectrodeErrorInfo = string.Empty;
                        item.ToolTipText = string.Empty;
                        infoData.IsPostProcessed = true;
                        toolTip1.SetToolTip(lvElectrodes, string.Empty);
                    }
                    if (!cbGougeCheck.Checked)
                    {
                        item.SubItems[3].Text = "-";
                    }
                    else
                    {
                        item.SubItems[3].Text = hasGougeCheckIssue ? "×" : "✓";
                    }
                }
            }

            // Only the electrode shown in the property panel has its text refreshed. A selected
            // Part row keeps showing its path.
            if (curElectrodeInfo != null)
            {
                tbErrorInformation.Text = curElectrodeInfo.ElectrodeErrorInfo;
            }
            // 汇总错误信息并写入日志
            var aggregateErrors = new List<string>();
            bool hasAnyProcessError = false;
            // Walks all checked rows in the list, not the earlier copy. A row with two messages
            // adds four lines: a header, the two messages, and a blank separator.
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                if (!item.Checked) continue;
                if (item.SubItems.Count > 2 && string.Equals(item.SubItems[2].Text, "X", StringComparison.OrdinalIgnoreCase))
                {
                    hasAnyProcessError = true;
                }
                string itemError = item.ToolTipText;
                if (!string.IsNullOrEmpty(itemError))
                {
                    aggregateErrors.Add("========== " + item.Text + " ==========");
                    aggregateErrors.AddRange(itemError.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
                    aggregateErrors.Add("");
                }
            }
            // The collected text is written to the listing log whenever there is any. The listing
            // window opens only if some row shows "X".
            if (aggregateErrors.Count > 0)
            {
                Utils.PubTools.WriteListingLog(aggregateErrors.ToArray());
                if (hasAnyProcessError)
                {
                    Utils.PubTools.ShowListingWindow(aggregateErrors.ToArray());
                }
            }
            // 标记已执行后处理
            _hasExecutedPostProcess = true;
            CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：执行结束");
            CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理 RUN-END | 批次=" + batchId);
        }

        /// <summary>
        /// The chain is cancelled only if no run has finished. After MakeElectrodesPart is
        /// activated, each passed-in electrode that posted successfully is saved and closed; the
        /// others are closed with modifications discarded. Errors for one electrode are ignored,
        /// and ElectrodePart is cleared for every electrode either way. Last, the session switches
        /// back to modeling.
        /// </summary>
        private void PostProcessForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            CAM.ElectrodeProgramBugLogV2.WriteStep("批量后处理：窗体关闭收尾");
            // 只在没有执行过后处理时才取消来源动作
            // 如果已经执行了后处理（用户点击过开始后处理按钮），则保留生成的来源动作
            if (!_hasExecutedPostProcess)
            {
                Utils.FunctionChainBridge.CancelFunctionChain();
            }

            if (MakeElectrodesPart != null && TryActivateCamPart(MakeElectrodesPart))
            {
                foreach (var electrode in Electrodes)
                {
                    try
                    {
                        if (electrode.IsPostProcessed)
                        {
                            // IsPostProcessed is reset before saving, so the electrode object does
                            // not carry a success flag into a later use.
                            electrode.IsPostProcessed = false;
                            electrode.ElectrodePart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);
                        }
                        else
                        {
                            electrode.ElectrodePart.Close(
                                        BasePart.CloseWholeTree.False,
                                        BasePart.CloseModified.CloseModified,
                                        null);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        electrode.ElectrodePart = null;
                    }
                }
                ValvaNia.Utils.NXOpenAPI.NoUI_ToUG_APP_MODELING();
            }
        }

        /// <summary>
        /// 设置进度条值
        /// </summary>
        /// <param name="maxNum">总数</param>
        /// <param name="value">当前值</param>
        /// <param name="message">状态栏文本</param>
        private void SetBarProgressValue(int maxNum, int value, string message)
        {
            // Percentage is truncated: value 3 of maxNum 8 gives 0.375 × 100 = 37.5, stored as 37,
            // and the label reads "3/8 37% message".
            int curvalue = (int)(((double)value / (double)maxNum) * 100);
            string smessage = string.Format("{0}/{1} {2}% {3}", value, maxNum, curvalue, message);

            this.tpBarProgress.Value = curvalue;
            this.lbBarProgress.Text = smessage;
        }
        private void ShowBarProgress()
        {
            this.tpBarProgress.Visible = true;
            this.lbBarProgress.Visible = true;
        }
        private void HideBarProgress()
        {
            // Called on load and after each run, so the status-strip bar stays hidden whenever no
            // batch is running.
            this.tpBarProgress.Visible = false;
            this.lbBarProgress.Visible = false;
        }
        private void tsLoadElectrode_Click(object sender, EventArgs e)
        {
            // The dialog opens in the work part's folder if there is one. Files already open in
            // the session are reused, and the rest are opened through Parts.Open.
            string workFile = string.Empty;
            if (Session.GetSession().Parts.Work != null)
            {
                workFile = Session.GetSession().Parts.Work.FullPath;
            }
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Multiselect = true;
            if (!string.IsNullOrEmpty(workFile))
            {
                FileInfo finfo = new FileInfo(workFile);
                openFileDlg.InitialDirectory = finfo.DirectoryName;
            }
            openFileDlg.Filter = "part files (*.prt)|*.prt";
            if (openFileDlg.ShowDialog() != DialogResult.OK) return;
            List<ElectrodeInfoData> electrodes = new List<ElectrodeInfoData>();
            List<Part> steelParts = new List<Part>();
            foreach (string file in openFileDlg.FileNames)
            {
                Part part = GetPart(file);
                if (part == null)
                {
                    PartLoadStatus loadStatus = null;
                    try
                    {
                        PostProcessDiagnostics.Run("打开图档 | " + file, () =>
                        {
                            part = Session.GetSession().Parts.Open(file, out loadStatus);
                        });
                    }
                    finally
                    {
                        loadStatus?.Dispose();
                    }
                }
                // A file that could not be opened is skipped. A non-empty Electorde_ID makes the
                // file an electrode row; any other file becomes a Part row.
                if (part == null) continue;
                ElectrodeAttribute electrodeAttribute = ValvaNia.Utils.PropertyTool.GetProperty<ElectrodeAttribute>(part);
                if (electrodeAttribute != null && !string.IsNullOrEmpty(electrodeAttribute.Electorde_ID))
                {
                    // Built with two empty strings; the file path, attribute and open part are
                    // then set directly.
                    ElectrodeInfoData electrode = new ElectrodeInfoData("", "");
                    electrode.SetElectrodePartFilePath(file);
                    electrode.SetAttribute(electrodeAttribute);
                    electrode.ElectrodePart = part;
                    electrodes.Add(electrode);
                }
                else
                {
                    steelParts.Add(part);
                }
            }
            LoadElectrodes(electrodes);
            LoadSteelParts(steelParts);
            // 加载元素列表后，根据选中图档自动选择机床
            AutoSelectMachinesUnion();
        }

        /// <summary>
        /// Returns the loaded part whose FullPath equals file by exact, case-sensitive string
        /// comparison, or null if none matches.
        /// </summary>
        private Part GetPart(string file)
        {
            foreach (Part prt in Session.GetSession().Parts)
            {
                if (prt.FullPath == file) return prt;
            }
            return null;
        }

        private void cbGougeCheck_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 机床列表项
        /// </summary>
        private class MachineListItem
        {
            public MachineTemplate Template { get; set; }

            public override string ToString()
            {
                return Template.Name + "  (" + Template.PostName + ")";
            }
        }

        /// <summary>
        /// Container for the ImageList, ToolTip and context menu created in InitializeComponent;
        /// Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container only on an explicit dispose, then lets the base form
        /// release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls from resources. It wires the SelectedIndexChanged,
        /// ItemCheck, Load and FormClosed handlers this form depends on. It also registers the
        /// "Mt_Electrode" image key and turns shop documentation on by default.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchPostProcessForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvElectrodes = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colPostProcessName = new System.Windows.Forms.ColumnHeader();
            this.colState = new System.Windows.Forms.ColumnHeader();
            this.colGougeCheck = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.clbPostPrecessList = new System.Windows.Forms.CheckedListBox();
            this.tbErrorInformation = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lvProperties = new System.Windows.Forms.ListView();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.cbShopDocumentation = new System.Windows.Forms.CheckBox();
            this.cbToolCollisionCheck = new System.Windows.Forms.CheckBox();
            this.cbGougeCheck = new System.Windows.Forms.CheckBox();
            this.cbUpload = new System.Windows.Forms.CheckBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsLoadElectrode = new System.Windows.Forms.ToolStripButton();
            this.tsPostProcess = new System.Windows.Forms.ToolStripButton();
            this.tsDelete = new System.Windows.Forms.ToolStripButton();
            this.tsDeleteAll = new System.Windows.Forms.ToolStripButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tpBarProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.lbBarProgress = new System.Windows.Forms.ToolStripLabel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.lvElectrodes);
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            // 
            // lvElectrodes
            // 
            this.lvElectrodes.CheckBoxes = true;
            this.lvElectrodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colPostProcessName,
            this.colState,
            this.colGougeCheck});
            this.lvElectrodes.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.lvElectrodes, "lvElectrodes");
            this.lvElectrodes.FullRowSelect = true;
            this.lvElectrodes.HideSelection = false;
            this.lvElectrodes.Name = "lvElectrodes";
            this.lvElectrodes.ShowItemToolTips = true;
            this.lvElectrodes.SmallImageList = this.imageList1;
            this.lvElectrodes.UseCompatibleStateImageBehavior = false;
            this.lvElectrodes.View = System.Windows.Forms.View.Details;
            this.lvElectrodes.SelectedIndexChanged += new System.EventHandler(this.lvElectrodes_SelectedIndexChanged);
            // 
            // colID
            // 
            resources.ApplyResources(this.colID, "colID");
            // 
            // colPostProcessName
            // 
            resources.ApplyResources(this.colPostProcessName, "colPostProcessName");
            // 
            // colState
            // 
            resources.ApplyResources(this.colState, "colState");
            // 
            // colGougeCheck
            // 
            resources.ApplyResources(this.colGougeCheck, "colGougeCheck");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSelectAll});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // tsmSelectAll
            // 
            resources.ApplyResources(this.tsmSelectAll, "tsmSelectAll");
            this.tsmSelectAll.Name = "tsmSelectAll";
            this.tsmSelectAll.Click += new System.EventHandler(this.tsmSelectAll_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Mt_Electrode");
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.clbPostPrecessList);
            this.tabPage1.Controls.Add(this.tbErrorInformation);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // clbPostPrecessList
            // 
            this.clbPostPrecessList.CheckOnClick = true;
            resources.ApplyResources(this.clbPostPrecessList, "clbPostPrecessList");
            this.clbPostPrecessList.FormattingEnabled = true;
            this.clbPostPrecessList.Name = "clbPostPrecessList";
            this.clbPostPrecessList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbPostPrecessList_ItemCheck);
            // 
            // tbErrorInformation
            // 
            resources.ApplyResources(this.tbErrorInformation, "tbErrorInformation");
            this.tbErrorInformation.Name = "tbErrorInformation";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lvProperties);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lvProperties
            // 
            resources.ApplyResources(this.lvProperties, "lvProperties");
            this.lvProperties.HideSelection = false;
            this.lvProperties.Name = "lvProperties";
            this.lvProperties.UseCompatibleStateImageBehavior = false;
            this.lvProperties.View = System.Windows.Forms.View.Details;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.cbShopDocumentation);
            this.tabPage3.Controls.Add(this.cbToolCollisionCheck);
            this.tabPage3.Controls.Add(this.cbGougeCheck);
            this.tabPage3.Controls.Add(this.cbUpload);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // cbShopDocumentation
            // 
            resources.ApplyResources(this.cbShopDocumentation, "cbShopDocumentation");
            this.cbShopDocumentation.Name = "cbShopDocumentation";
            this.cbShopDocumentation.Checked = true;
            this.cbShopDocumentation.UseVisualStyleBackColor = true;
            // 
            // cbToolCollisionCheck
            // 
            resources.ApplyResources(this.cbToolCollisionCheck, "cbToolCollisionCheck");
            this.cbToolCollisionCheck.Name = "cbToolCollisionCheck";
            // 
            // cbGougeCheck
            // 
            resources.ApplyResources(this.cbGougeCheck, "cbGougeCheck");
            this.cbGougeCheck.Name = "cbGougeCheck";
            this.cbGougeCheck.UseVisualStyleBackColor = true;
            this.cbGougeCheck.CheckedChanged += new System.EventHandler(this.cbGougeCheck_CheckedChanged);
            // 
            // cbUpload
            // 
            resources.ApplyResources(this.cbUpload, "cbUpload");
            this.cbUpload.Name = "cbUpload";
            this.cbUpload.UseVisualStyleBackColor = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLoadElectrode,
            this.tsPostProcess,
            this.tsDelete,
            this.tsDeleteAll});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsLoadElectrode
            // 
            this.tsLoadElectrode.Image = global::ValvaNia.Properties.Resources.Mt_In;
            resources.ApplyResources(this.tsLoadElectrode, "tsLoadElectrode");
            this.tsLoadElectrode.Name = "tsLoadElectrode";
            this.tsLoadElectrode.Click += new System.EventHandler(this.tsLoadElectrode_Click);
            // 
            // tsPostProcess
            // 
            resources.ApplyResources(this.tsPostProcess, "tsPostProcess");
            this.tsPostProcess.Name = "tsPostProcess";
            this.tsPostProcess.Click += new System.EventHandler(this.tsPostProcess_Click);
            // 
            // tsDelete
            // 
            this.tsDelete.Image = global::ValvaNia.Properties.Resources.Mt_Delete;
            resources.ApplyResources(this.tsDelete, "tsDelete");
            this.tsDelete.Name = "tsDelete";
            this.tsDelete.Click += new System.EventHandler(this.tsDelete_Click);
            // 
            // tsDeleteAll
            // 
            this.tsDeleteAll.Image = global::ValvaNia.Properties.Resources.Mt_Delete;
            resources.ApplyResources(this.tsDeleteAll, "tsDeleteAll");
            this.tsDeleteAll.Name = "tsDeleteAll";
            this.tsDeleteAll.Click += new System.EventHandler(this.tsDeleteAll_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tpBarProgress,
            this.lbBarProgress});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // tpBarProgress
            // 
            this.tpBarProgress.Name = "tpBarProgress";
            resources.ApplyResources(this.tpBarProgress, "tpBarProgress");
            // 
            // lbBarProgress
            // 
            this.lbBarProgress.Name = "lbBarProgress";
            resources.ApplyResources(this.lbBarProgress, "lbBarProgress");
            // 
            // BatchPostProcessForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "BatchPostProcessForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PostProcessForm_FormClosed);
            this.Load += new System.EventHandler(this.PostProcessForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        /// <summary>
        /// Entries are MachineListItem objects in the same order as MachineTemplates.
        /// </summary>
        private System.Windows.Forms.CheckedListBox clbPostPrecessList;
        private System.Windows.Forms.ToolStripButton tsPostProcess;
        /// <summary>
        /// Check boxes pick which rows a run processes; selection drives the detail panel and the
        /// machine checks.
        /// </summary>
        private System.Windows.Forms.ListView lvElectrodes;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.ColumnHeader colPostProcessName;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ListView lvProperties;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmSelectAll;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ColumnHeader colState;
        private System.Windows.Forms.ColumnHeader colGougeCheck;
        private System.Windows.Forms.TextBox tbErrorInformation;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar tpBarProgress;
        private System.Windows.Forms.ToolStripLabel lbBarProgress;
        private System.Windows.Forms.ToolStripButton tsLoadElectrode;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.CheckBox cbUpload;
        private System.Windows.Forms.ToolStripButton tsDelete;
        private System.Windows.Forms.ToolStripButton tsDeleteAll;
        private System.Windows.Forms.CheckBox cbGougeCheck;
        private System.Windows.Forms.CheckBox cbToolCollisionCheck;
        private System.Windows.Forms.CheckBox cbShopDocumentation;
    }
}
