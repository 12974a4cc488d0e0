/*
 * Runs batch generation of measurement results for electrodes. Electrodes come in from a search
 * dialog and are listed as checkable rows. A barcode can also be typed or scanned to load data
 * straight into the helper. Every action goes through one CheckResultHelper, which holds the
 * loaded data and an IsBusy flag that most handlers check before doing anything. Generate draws
 * whatever data the helper holds, then loads and draws each checked row in turn, marking the row
 * as succeeded or failed. The auto-generate checkbox starts an AutoRunResultHelper on the same
 * helper and locks the toolbar and scan tab until it is unchecked.
 */
using PelvaLio.Plugins;
using GalnoZo;
using GalnoZo.Config.ConfigData;
using DormeTia.Server;
using ValvaNia.Dialog;
using ValvaNia.ElectrodeCheckPoint;
using ValvaNia.Properties;
using ValvaNia.Utils;
using NXOpenUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 批量测点界面
    /// </summary>
    public class BatchCheckPointResultForm : Form
    {
        /// <summary>
        /// Scanner wrapper bound to this form; its BarcodeIdChanged event takes the same load path
        /// as the Load button.
        /// </summary>
        private MtBarcodeKeyPost _barCode;
        /// <summary>
        /// Shared by generate, print, export, delete, scan load and auto-run, so its IsBusy flag
        /// gates all of them.
        /// </summary>
        private CheckResultHelper _resultHelper;
        /// <summary>
        /// Electrode of the first selected row, or null when nothing is selected; only the
        /// selection handler writes it.
        /// </summary>
        private ElectrodeInformation _curEle;
        /// <summary>
        /// Non-null only while auto generation is on; it is stopped and cleared when the box is
        /// unchecked or the form closes.
        /// </summary>
        private AutoRunResultHelper _autoRunHelper = null;
        private IContainer components = null;
        private ListView lvElectrodes;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem tsmSelectAll;
        private SplitContainer splitContainer1;
        private ListView lvElectrodePropertys;
        private ImageList imageList1;
        private ToolStrip toolStrip1;
        private ToolStripButton tsGenerate;
        private ToolStripButton tsDetailedInformation;
        private ToolStripButton tsPrint;
        private ColumnHeader colID;
        private ColumnHeader colName;
        private ColumnHeader colState;
        private ColumnHeader colItem;
        private ColumnHeader colValue;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private ToolStripButton tsExportPdf;
        private StatusStrip statusStrip1;
        private ToolStripButton tsLoadElectrode;
        private TabPage tabPage3;
        private CheckBox cbUpload;
        private CheckBox cbAutoGenerateResult;
        private TextBox tbBarcodeID;
        private Label labelBarcode;
        private Button btScanLoad;
        private CheckBox cbAutoPrint;
        private ToolStripButton tsDelete;
        private ToolStripStatusLabel toolStripStatusLabel1;

        public BatchCheckPointResultForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        private void BatchCheckPointResultForm_Load(object sender, EventArgs e)
        {
            // Set first so that BatchMeasurementResult.Main will not open a second window while
            // this one exists; FormClosed clears it.
            BatchMeasurementResult.IsShowBMResultForm = true;
            this.Initialize();
            // Generate, print and export stay disabled until electrodes or a barcode's data have
            // been loaded.
            this.EnableControl(false);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Initialize()
        {
            this.Icon = PelvaLio.Properties.Resources.lanrelor_orange;
            this._barCode = new MtBarcodeKeyPost(this);
            this._barCode.IsNeedPost = true;
            // A scanned code is written into the barcode box and loaded as if Load had been
            // pressed.
            this._barCode.BarcodeIdChanged += new EventHandler<MtBarcodeKeyPost.KeyValueEventArgs>(BarCode_BarcodeIdChanged);
            this._resultHelper = new CheckResultHelper();
            // When the configuration forces upload, the box is locked on, so GetSetting always
            // passes true to the helper.
            if(ConfigData.Config.UploadElectrodeData)
            {
                this.cbUpload.Checked = true;
                this.cbUpload.Enabled = false;
            }
            // Only the initial state comes from the result config; GetSetting reads the box again
            // at each Generate.
            this.cbAutoPrint.Checked = this._resultHelper.ResultConfig.IsAutoPrintResult;

            // 初始化控件
            this.Text = ElectrodeExplorerRes.Measurement_Result;
            // Starts checked, to match AddToListView checking rows that have no result yet, so the
            // first Select All click unchecks every row.
            this.tsmSelectAll.Checked = true;
            // The property panel starts visible; TsDetailedInformation_Click toggles this flag and
            // collapses the panel to match.
            this.tsDetailedInformation.Checked = true;
            this.tsLoadElectrode.Text = ElectrodeExplorerRes.Load_Electrode;
            this.tsGenerate.Text = ElectrodeExplorerRes.Generate_result;
            this.tsPrint.Text = ElectrodeExplorerRes.Print;
            this.tsExportPdf.Text = ElectrodeExplorerRes.Export_PDF;
            this.tsDelete.Text = ElectrodeExplorerRes.Delete;
            this.cbAutoPrint.Text = ElectrodeExplorerRes.Auto_print;
            this.cbAutoGenerateResult.Text = ElectrodeExplorerRes.Auto_Generate_Result;
            this.tsDetailedInformation.Text = ElectrodeExplorerRes.Property;
            this.labelBarcode.Text = ElectrodeExplorerRes.Barcode_ID;
            this.btScanLoad.Text = ElectrodeExplorerRes.Load;
            this.colID.Text = ElectrodeExplorerRes.Barcode_ID;
            this.colName.Text = ElectrodeExplorerRes.ID;
            this.colState.Text = ElectrodeExplorerRes.State;
            this.tabPage1.Text = ElectrodeExplorerRes.Property;
            this.tabPage2.Text = ElectrodeExplorerRes.Scan;
            this.tabPage3.Text = ElectrodeExplorerRes.Setting;
            this.colItem.Text = ElectrodeExplorerRes.Attribute;
            this.colValue.Text = ElectrodeExplorerRes.Value;
            this.cbUpload.Text = ElectrodeExplorerRes.Upload_Data;
            this.tsmSelectAll.Text = ElectrodeExplorerRes.Select_All;
        }

        /// <summary>
        /// 启用禁用控件
        /// </summary>
        /// <param name="enable">开启</param>
        private void EnableControl(bool enable)
        {
            // Only the output buttons are switched; load, delete and the property toggle stay
            // usable.
            this.tsGenerate.Enabled = enable;
            this.tsPrint.Enabled = enable;
            this.tsExportPdf.Enabled = enable;
        }

        /// <summary>
        /// BarCode_BarcodeIdChanged
        /// </summary>
        private void BarCode_BarcodeIdChanged(object sender, MtBarcodeKeyPost.KeyValueEventArgs e)
        {
            // The box is emptied and focused before the scanned value is written, and the value is
            // passed straight to the string overload rather than read back from the box.
            this.tbBarcodeID.Text = string.Empty;
            this.tbBarcodeID.Focus();
            this.tbBarcodeID.Text = e.Value;
            this.btScanLoad_Click(e.Value);
        }

        private void lvElectrodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lvElectrodes.SelectedItems.Count < 1)
            {
                // Clearing the selection does not reload the property list, so it keeps showing
                // the last electrode.
                _curEle = null;
            }
            else
            {
                // Tag holds the ElectrodeInformation that AddToListView attached to the row.
                ElectrodeInformation curEle = this.lvElectrodes.SelectedItems[0].Tag as ElectrodeInformation;
                if(!object.ReferenceEquals(curEle,_curEle))
                {
                    _curEle = curEle;
                }
                // Properties are reloaded on every selection change, even when the same electrode
                // is selected again.
                BatchCheckPointForm.LoadProperties(_curEle, this.lvElectrodePropertys);
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void TsmSelectAll_Click(object sender, EventArgs e)
        {
            // The new menu state is applied to every row, overwriting checks the user set on
            // individual rows.
            this.tsmSelectAll.Checked = !this.tsmSelectAll.Checked;
            foreach(ListViewItem item in this.lvElectrodes.Items)
            {
                item.Checked = this.tsmSelectAll.Checked;
            }
        }

        /// <summary>
        /// 详细信息显示
        /// </summary>
        private void TsDetailedInformation_Click(object sender, EventArgs e)
        {
            this.tsDetailedInformation.Checked = !this.tsDetailedInformation.Checked;
            // Unchecking the button gives Panel2Collapsed = true, which hides the tab control;
            // checking it again shows the tabs.
            this.splitContainer1.Panel2Collapsed = !this.tsDetailedInformation.Checked;
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        private void BatchCheckPointResultForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs only after a close that was not cancelled, so Main can open a fresh window
            // afterwards.
            BatchMeasurementResult.IsShowBMResultForm = false;
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        private void BatchCheckPointResultForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while the helper is busy, and also when ClearPrt returns false.
            if(this._resultHelper.IsBusy)
            {
                e.Cancel = true;
            }
            else
            {
                if (!this._resultHelper.ClearPrt())
                {
                    e.Cancel = true;
                }
                if(this._autoRunHelper != null)
                {
                    // The auto-run helper is stopped before its reference is dropped.
                    this._autoRunHelper.Stop();
                    this._autoRunHelper = null;
                }
            }
        }

        /// <summary>
        /// 加载电极条码
        /// </summary>
        private void tsLoadElectrode_Click(object sender, EventArgs e)
        {
            ElectrodeInfoSearchListFrm frm = new ElectrodeInfoSearchListFrm();
            // Only an OK result adds electrodes; a null or empty selection is ignored by
            // AddToListView.
            if(frm.ShowDialog() == DialogResult.OK)
            {
                this.AddToListView(frm.SelectElectrodeInfoLists);
            }
        }

        /// <summary>
        /// 添加电极
        /// </summary>
        private void AddToListView(List<ElectrodeInformation> eles)
        {
            // An empty load returns before the output buttons are enabled.
            if(eles == null || eles.Count == 0)
            {
                return;
            }
            this.EnableControl(true);
            foreach (ElectrodeInformation info in eles)
            {
                // The row key is the barcode (Name is set just below), so loading the same
                // electrode twice keeps the first row and its state.
                if (this.lvElectrodes.Items.ContainsKey(info.BarcodeId))
                {
                    continue;
                }
                ListViewItem item = this.lvElectrodes.Items.Add(info.BarcodeId);
                item.Name = info.BarcodeId;
                // Sub-item 1 shows ShowInfo and sub-item 2 is the state column that later shows a
                // check mark or X.
                item.SubItems.Add(info.ShowInfo);
                item.SubItems.Add(string.Empty);
                item.Tag = info;
                // Electrodes that already have a result show a check mark and stay unchecked; the
                // others are checked so the next Generate includes them.
                if (info.IsCreatedResult)
                {
                    item.SubItems[2].Text = "✓";
                    item.BackColor = Color.White;
                }
                else
                {
                    item.Checked = true;
                }
                // This matches the only key set on imageList1 in InitializeComponent.
                item.ImageKey = "Mt_Electrode";
            }
        }

        /// <summary>
        /// 生成结果
        /// </summary>
        private void tsGenerate_Click(object sender, EventArgs e)
        {
            // The button is disabled for the duration of these calls and enabled again at the end.
            this.tsGenerate.Enabled = false;
            // Checkbox states are copied into the helper first, so the following calls see the
            // current settings.
            this.GetSetting();
            // Draws whatever data the helper already holds, such as a barcode loaded on the scan
            // tab, before the checked rows are processed.
            this._resultHelper.ToDrawing();
            this.YesOrNullToDrawing();
            this.tsGenerate.Enabled = true;
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void tsPrint_Click(object sender, EventArgs e)
        {
            // Output is skipped without a message while the helper is busy.
            if(this._resultHelper.IsBusy)
            {
                return;
            }
            this.tsPrint.Enabled = false;
            this._resultHelper.PrintResult();
            this.tsPrint.Enabled = true;
        }

        private void tsExportPdf_Click(object sender, EventArgs e)
        {
            if (this._resultHelper.IsBusy)
            {
                return;
            }
            this.tsExportPdf.Enabled = false;
            this._resultHelper.ExportPdf();
            this.tsExportPdf.Enabled = true;
        }

        
        /// <summary>
        /// 删除
        /// </summary>
        private void tsDelete_Click(object sender, EventArgs e)
        {
            if(this._resultHelper.IsBusy)
            {
                return;
            }
            // Selected rows are copied out first, because removing rows while enumerating
            // SelectedItems would change that collection.
            List<ListViewItem> items = new List<ListViewItem>();
            if (this.lvElectrodes.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in this.lvElectrodes.SelectedItems)
                {
                    items.Add(item);
                }
                foreach (ListViewItem item in items)
                {
                    this.lvElectrodes.Items.Remove(item);
                }
            }
            // ClearPrt runs even when nothing was selected; buttons are updated only if it
            // succeeds, e.g. removing the last row then disables generate, print and export.
            if (this._resultHelper.ClearPrt())
            {
                this.EnableControl(this.lvElectrodes.Items.Count > 0);
            }
            this.tbBarcodeID.Text = string.Empty;
        }
        
        /// <summary>
        /// 按钮加载条码
        /// </summary>
        private void btScanLoad_Click(object sender, EventArgs e)
        {
            // The button is disabled during the load so repeated clicks do nothing.
            this.btScanLoad.Enabled = false;
            this.btScanLoad_Click(this.tbBarcodeID.Text);
            this.btScanLoad.Enabled = true;
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void btScanLoad_Click(string barcode)
        {
            if(this._resultHelper.IsBusy)
            {
                return;
            }
            // A negative Result means the load failed, and its ResultInfo is shown; on success the
            // output buttons are enabled even with an empty list, because the data lives in the
            // helper.
            RunResult result = this._resultHelper.GetData(barcode);
            if (result.Result < 0)
            {
                this._resultHelper.ShowMsn(result.ResultInfo, false);
            }
            else
            {
                this.EnableControl(true);
            }
        }

        /// <summary>
        /// 获取设置
        /// </summary>
        private void GetSetting()
        {
            this._resultHelper.IsUploadData = this.cbUpload.Checked;
            this._resultHelper.IsAutoPrint = this.cbAutoPrint.Checked;
            this._resultHelper.IsAutomatic = this.cbAutoGenerateResult.Checked;
        }

        /// <summary>
        /// 将未生成的图纸生成
        /// </summary>
        private void YesOrNullToDrawing()
        {
            // Checked rows are collected up front because the loop below unchecks the rows that
            // succeed.
            List<ListViewItem> items = new List<ListViewItem>();
            foreach(ListViewItem item in this.lvElectrodes.Items)
            {
                if (item.Checked)
                {
                    items.Add(item);
                }
            }
            int count = 0;
            int total = items.Count;
            foreach (ListViewItem item in items)
            {
                // The count is raised before reporting, so 3 checked rows report progress 1/3, 2/3
                // and 3/3.
                count++;
                ElectrodeInformation info = item.Tag as ElectrodeInformation;
                ValvaNia.PublicForm.ProgressManager.SetProgress(ElectrodeExplorerRes.Auto_Generate_Result, info.ShowInfo, total, count);
                RunResult result = this.YesOrNullToDrawing(info);
                // A failed row turns red with X and stays checked, so the next Generate retries
                // it; a row that succeeds is unchecked, marked with a check mark and turned white.
                if (result.Result < 0)
                {
                    item.SubItems[2].Text = "X";
                    item.BackColor = Color.Red;
                }
                else
                {
                    item.Checked = false;
                    item.SubItems[2].Text = "✓";
                    item.BackColor = Color.White;
                }
            }
            // The progress window is closed once, after all rows are done.
            PublicForm.ProgressManager.Close();
        }

        /// <summary>
        /// 将未生成的图纸生成
        /// </summary>
        private RunResult YesOrNullToDrawing(ElectrodeInformation info)
        {
            RunResult result = new RunResult();
            // IsAutomatic is forced on for this electrode's GetData and ToDrawing calls, and the
            // finally block sets it back to false.
            this._resultHelper.IsAutomatic = true;
            try
            {
                // GetData loads this barcode into the helper, and ToDrawing then draws that loaded
                // data; on failure the message is kept on the electrode instead.
                result = this._resultHelper.GetData(info.BarcodeId);
                if(result.Result < 0)
                {
                    info.ResultInfo = result.ResultInfo;
                }
                else
                {
                    this._resultHelper.ToDrawing();
                }
            }
            catch(Exception ex)
            {
                // Exceptions are reported and swallowed; the returned result is marked as failed.
                this._resultHelper.ShowMsn(ex.Message, true);
                // -1 makes the caller's Result < 0 test mark the row red, and the message is
                // copied onto the electrode as well.
                result.Result = -1;
                result.ResultInfo = ex.Message;
                info.ResultInfo = ex.Message;
            }
            finally
            {
                this._resultHelper.IsAutomatic = false;
            }
            return result;
        }

        /// <summary>
        /// 自动生成状态修改
        /// </summary>
        private void cbAutoGenerateResult_CheckedChanged(object sender, EventArgs e)
        {
            // Auto mode needs the measured-barcode folder to exist; otherwise the box is set back
            // to unchecked and the method returns before touching the helper or the buttons.
            if(!IsAutoRead())
            {
                this.cbAutoGenerateResult.Checked = false;
                return;
            }
            this._resultHelper.IsAutomatic = this.cbAutoGenerateResult.Checked;
            // Locks the toolbar and scan tab while auto mode is on; the settings tab stays usable
            // so the box can be unchecked.
            this.LockButton(this.cbAutoGenerateResult.Checked);
            // 自动处理图纸生成图纸
            if(this._resultHelper.IsAutomatic)
            {
                // A new helper is created each time the box is checked, and its RunChange messages
                // are shown in the status bar.
                this._autoRunHelper = new AutoRunResultHelper(this._resultHelper);
                this._autoRunHelper.RunChange += new EventHandler(AutoRunHelper_RunChange);
                this.toolStripStatusLabel1.Text = "自动运行中...";
                this._autoRunHelper.Run();
            }
            else
            {
                if(this._autoRunHelper != null)
                {
                    this._autoRunHelper.Stop();
                    this._autoRunHelper = null;
                }
                this.toolStripStatusLabel1.Text = string.Empty;
            }
        }

        /// <summary>
        /// 自动运行回调
        /// </summary>
        private void AutoRunHelper_RunChange(object sender, EventArgs e)
        {
            // The event args are expected to be ResultEventArgs carrying the status text.
            AutoRunResultHelper.ResultEventArgs arg = e as AutoRunResultHelper.ResultEventArgs;
            this.toolStripStatusLabel1.Text = arg.Msg;
        }

        /// <summary>
        /// 自动读取文件夹是否计算了
        /// </summary>
        private bool IsAutoRead()
        {
            // An empty or missing folder both fail; with an empty path the message begins directly
            // with the resource text.
            string fileDirPath = this._resultHelper.ResultConfig.ReadThePathOfTheMeasuredBarcode;
            if (string.IsNullOrEmpty(fileDirPath) || !Directory.Exists(fileDirPath))
            {
                string msg = fileDirPath + ElectrodeExplorerRes.The_path_does_not_exist_Please_set_the_path_for_reading_the_measured_barcodes;
                MessageBox.Show(msg,
                    ToolsRes.Prompt,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 锁定控件
        /// </summary>
        private void LockButton(bool isLock)
        {
            if(isLock)
            {
                // Only the toolbar and scan tab are switched; the settings tab is never locked
                // here.
                this.toolStrip1.Enabled = false;
                this.tabPage2.Enabled = false;
            }
            else
            {
                this.toolStrip1.Enabled = true;
                this.tabPage2.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns the context menu and the image list.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout: the scan tab is added first and so shows by default, and the
        /// texts applied here are overwritten later by Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchCheckPointResultForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvElectrodes = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colState = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btScanLoad = new System.Windows.Forms.Button();
            this.tbBarcodeID = new System.Windows.Forms.TextBox();
            this.labelBarcode = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lvElectrodePropertys = new System.Windows.Forms.ListView();
            this.colItem = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.cbAutoPrint = new System.Windows.Forms.CheckBox();
            this.cbAutoGenerateResult = new System.Windows.Forms.CheckBox();
            this.cbUpload = new System.Windows.Forms.CheckBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsLoadElectrode = new System.Windows.Forms.ToolStripButton();
            this.tsGenerate = new System.Windows.Forms.ToolStripButton();
            this.tsDetailedInformation = new System.Windows.Forms.ToolStripButton();
            this.tsPrint = new System.Windows.Forms.ToolStripButton();
            this.tsExportPdf = new System.Windows.Forms.ToolStripButton();
            this.tsDelete = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage1.SuspendLayout();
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
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvElectrodes);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            // 
            // lvElectrodes
            // 
            this.lvElectrodes.CheckBoxes = true;
            this.lvElectrodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colName,
            this.colState});
            this.lvElectrodes.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.lvElectrodes, "lvElectrodes");
            this.lvElectrodes.FullRowSelect = true;
            this.lvElectrodes.HideSelection = false;
            this.lvElectrodes.Name = "lvElectrodes";
            this.lvElectrodes.SmallImageList = this.imageList1;
            this.lvElectrodes.UseCompatibleStateImageBehavior = false;
            this.lvElectrodes.View = System.Windows.Forms.View.Details;
            this.lvElectrodes.SelectedIndexChanged += new System.EventHandler(this.lvElectrodes_SelectedIndexChanged);
            // 
            // colID
            // 
            resources.ApplyResources(this.colID, "colID");
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            // 
            // colState
            // 
            resources.ApplyResources(this.colState, "colState");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSelectAll});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "ContextMenuA");
            // 
            // tsmSelectAll
            // 
            resources.ApplyResources(this.tsmSelectAll, "tsmSelectAll");
            this.tsmSelectAll.Name = "tsmSelectAll";
            this.tsmSelectAll.Click += new System.EventHandler(this.TsmSelectAll_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Mt_Electrode");
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage3);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btScanLoad);
            this.tabPage2.Controls.Add(this.tbBarcodeID);
            this.tabPage2.Controls.Add(this.labelBarcode);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // btScanLoad
            // 
            this.btScanLoad.Image = global::ValvaNia.Properties.Resources.Mt_In;
            resources.ApplyResources(this.btScanLoad, "btScanLoad");
            this.btScanLoad.Name = "btScanLoad";
            this.btScanLoad.UseVisualStyleBackColor = true;
            this.btScanLoad.Click += new System.EventHandler(this.btScanLoad_Click);
            // 
            // tbBarcodeID
            // 
            resources.ApplyResources(this.tbBarcodeID, "tbBarcodeID");
            this.tbBarcodeID.Name = "tbBarcodeID";
            // 
            // labelBarcode
            // 
            resources.ApplyResources(this.labelBarcode, "labelBarcode");
            this.labelBarcode.Name = "labelBarcode";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lvElectrodePropertys);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lvElectrodePropertys
            // 
            this.lvElectrodePropertys.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colItem,
            this.colValue});
            resources.ApplyResources(this.lvElectrodePropertys, "lvElectrodePropertys");
            this.lvElectrodePropertys.HideSelection = false;
            this.lvElectrodePropertys.Name = "lvElectrodePropertys";
            this.lvElectrodePropertys.UseCompatibleStateImageBehavior = false;
            this.lvElectrodePropertys.View = System.Windows.Forms.View.Details;
            // 
            // colItem
            // 
            resources.ApplyResources(this.colItem, "colItem");
            // 
            // colValue
            // 
            resources.ApplyResources(this.colValue, "colValue");
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.cbAutoPrint);
            this.tabPage3.Controls.Add(this.cbAutoGenerateResult);
            this.tabPage3.Controls.Add(this.cbUpload);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // cbAutoPrint
            // 
            resources.ApplyResources(this.cbAutoPrint, "cbAutoPrint");
            this.cbAutoPrint.Name = "cbAutoPrint";
            this.cbAutoPrint.UseVisualStyleBackColor = true;
            // 
            // cbAutoGenerateResult
            // 
            resources.ApplyResources(this.cbAutoGenerateResult, "cbAutoGenerateResult");
            this.cbAutoGenerateResult.Name = "cbAutoGenerateResult";
            this.cbAutoGenerateResult.UseVisualStyleBackColor = true;
            this.cbAutoGenerateResult.CheckedChanged += new System.EventHandler(this.cbAutoGenerateResult_CheckedChanged);
            // 
            // cbUpload
            // 
            resources.ApplyResources(this.cbUpload, "cbUpload");
            this.cbUpload.Name = "cbUpload";
            this.cbUpload.UseVisualStyleBackColor = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLoadElectrode,
            this.tsGenerate,
            this.tsDetailedInformation,
            this.tsPrint,
            this.tsExportPdf,
            this.tsDelete});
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
            // tsGenerate
            // 
            resources.ApplyResources(this.tsGenerate, "tsGenerate");
            this.tsGenerate.Name = "tsGenerate";
            this.tsGenerate.Click += new System.EventHandler(this.tsGenerate_Click);
            // 
            // tsDetailedInformation
            // 
            this.tsDetailedInformation.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.tsDetailedInformation, "tsDetailedInformation");
            this.tsDetailedInformation.Name = "tsDetailedInformation";
            this.tsDetailedInformation.Click += new System.EventHandler(this.TsDetailedInformation_Click);
            // 
            // tsPrint
            // 
            this.tsPrint.Image = global::ValvaNia.Properties.Resources.Mt_Print;
            resources.ApplyResources(this.tsPrint, "tsPrint");
            this.tsPrint.Name = "tsPrint";
            this.tsPrint.Click += new System.EventHandler(this.tsPrint_Click);
            // 
            // tsExportPdf
            // 
            this.tsExportPdf.Image = global::ValvaNia.Properties.Resources.Mt_Export_PDF;
            resources.ApplyResources(this.tsExportPdf, "tsExportPdf");
            this.tsExportPdf.Name = "tsExportPdf";
            this.tsExportPdf.Click += new System.EventHandler(this.tsExportPdf_Click);
            // 
            // tsDelete
            // 
            resources.ApplyResources(this.tsDelete, "tsDelete");
            this.tsDelete.Name = "tsDelete";
            this.tsDelete.Click += new System.EventHandler(this.tsDelete_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // BatchCheckPointResultForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "BatchCheckPointResultForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BatchCheckPointResultForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BatchCheckPointResultForm_FormClosed);
            this.Load += new System.EventHandler(this.BatchCheckPointResultForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
