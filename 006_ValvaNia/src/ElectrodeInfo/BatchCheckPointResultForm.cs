/*
 * Lets the user gather electrodes into a checkable list, either from a search dialog or by scanned
 * or typed barcodes, and then produce check-point result drawings for the checked rows, print or
 * export them, remove rows, run generation automatically, adjust symbol style values, and open one
 * electrode's part in NX. Every fetch, drawing, print, export and cleanup call goes through one
 * CheckResultHelper created when the form loads, and its IsBusy flag blocks most actions while
 * work is in progress. Generation can run by hand through Generate, or in the background through
 * AutoRunResultHelper while the toolbar and scan tab are locked. On close, the form refuses to
 * shut while the helper is busy or cleanup fails. It cancels the pending function chain only if
 * Generate was never clicked.
 */
using ValvaNia.ElectrodeCheckPoint;
using ValvaNia.PublicForm;
using ValvaNia.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using PelvaLio;
using DormeTia.Server;
using ValvaNia.Properties;

namespace ValvaNia.ElectrodeInfo
{
    public partial class BatchCheckPointResultForm : Form
    {
        #region [DEV] 添加全局变量
        /// <summary>
        /// Public static style values shared by every instance of this form for the life of the
        /// process; the style dialog starts from them and overwrites them only when OK is pressed
        /// with valid sizes.
        /// </summary>
        public static double UserBubbleSize = 10;
        public static double UserFontSize = 3.5;
        /// <summary>
        /// Both color indexes must stay within 1–216, the range of the dialog's NumericUpDown
        /// controls; 211 previews as orange in SystemColorFromNxIndex.
        /// </summary>
        public static int UserTextColor = 211;
        public static int UserLineColor = 211;
        /// <summary>
        /// Set to true once the style dialog is confirmed with valid sizes; nothing in this class
        /// sets it back to false.
        /// </summary>
        public static bool IsTextColorModified = false;
        #endregion
        #region 全局变量
        /// <summary>
        /// Created in InitData; each barcode it reports arrives in keyPost_BarcodeIdChanged.
        /// </summary>
        MtBarcodeKeyPost keyPost;
        /// <summary>
        /// Created in InitData, so handlers that use it without a null check depend on Load having
        /// run first.
        /// </summary>
        CheckResultHelper resultHelper;
        /// <summary>
        /// Tag of the selected list row, or null when no row is selected.
        /// </summary>
        private ElectrodeInformation curElectrodeInfo;
        /// <summary>
        /// Non-null only while automatic generation runs; it is stopped and set to null when the
        /// checkbox is cleared or the form closes.
        /// </summary>
        private AutoRunResultHelper autoRun;
        /// <summary>
        /// Set by the first Generate click; FormClosed reads it to decide whether to cancel the
        /// function chain.
        /// </summary>
        private bool _hasGeneratedResult = false;  // 添加字段
        /// <summary>
        /// Controls built by InitializeComponent; InitData later overwrites their texts with
        /// localized strings.
        /// </summary>
        private ListView lvElectrodes;
        private ColumnHeader colID;
        private ColumnHeader colName;
        private ColumnHeader colState;
        private ContextMenuStrip ContextMenuA;
        private ToolStripMenuItem tsmSelectAll;
        private SplitContainer splitContainer1;
        private ListView lvElectrodePropertys;
        private ImageList imageList1;
        private ToolStrip toolStrip1;
        private ToolStripButton tsGenerate;
        private ToolStripButton tsDetailedInformation;
        private ToolStripButton tsPrint;
        private ColumnHeader colItem;
        private ColumnHeader colValue;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private ToolStripButton tsExportPdf;
        private StatusStrip statusStrip1;
        private CheckBox cbUpload;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripButton tsLoadElectrode;
        private TabPage tabPage3;
        private CheckBox cbAutoGenerateResult;
        private TextBox tbBarcodeID;
        private Label labelBarcode;
        private Button btScanLoad;
        private CheckBox cbAutoPrint;
        private ToolStripButton tsDelete;
        private ToolStripButton tsStyleSizeAndcolor;
        private ToolStripButton ts3d;
        #endregion 
        public BatchCheckPointResultForm()
        {
            // Builds the controls only; helpers and texts are set up later, in the Load handler.
            InitializeComponent();
        }

        private void GenerateCheckPointOptionForm_Load(object sender, EventArgs e)
        {
            // Marks the batch result form as shown; FormClosed clears the flag again.
            BatchMeasurementResult.IsShowBMResultForm = true;
            InitData();
            // Generate, Print and Export stay disabled until LoadElectrodes or a successful
            // GetData turns them on.
            ShowBtEnable(false);  // 初始时不允许打印和报告输出
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            this.Icon = PelvaLio.Properties.Resources.lanrelor_orange;
            // keyPost is bound to this form, and its barcode event feeds GetData through the same
            // path the Load button uses.
            keyPost = new MtBarcodeKeyPost(this);
            keyPost.IsNeedPost = true;
            keyPost.BarcodeIdChanged += keyPost_BarcodeIdChanged;
            resultHelper = new CheckResultHelper();

            // When the global config requires upload, the box is forced on and locked, so
            // ReadSetting always hands true to the helper.
            if (GalnoZo.Config.ConfigData.Config.UploadElectrodeData)
            {
                this.cbUpload.Checked = true;
                this.cbUpload.Enabled = false;
            }
            // Starts from the helper's configured auto-print flag; the user may change it before
            // generating.
            this.cbAutoPrint.Checked = resultHelper.ResultConfig.IsAutoPrintResult;

            this.Text = ElectrodeExplorerRes.Measurement_Result;// "测量结果";

            // Starts checked to match LoadElectrodes, which checks every row that has no result
            // yet.
            this.tsmSelectAll.Checked = true;
            // Checked means the property panel in Panel2 is visible.
            this.tsDetailedInformation.Checked = true;          

            this.tsLoadElectrode.Text = ElectrodeExplorerRes.Load_Electrode;// "载入";
            this.tsGenerate.Text = ElectrodeExplorerRes.Generate_result;// "生成";
            this.tsPrint.Text = ElectrodeExplorerRes.Print;// "打印";
            this.tsExportPdf.Text = ElectrodeExplorerRes.Export_PDF;// "输出PDF";
            this.tsDelete.Text = ElectrodeExplorerRes.Delete;// "删除";

            this.cbAutoPrint.Text = ElectrodeExplorerRes.Auto_print;// "自动打印";
            this.cbAutoGenerateResult.Text = ElectrodeExplorerRes.Auto_Generate_Result;// "自动生成结果";
            this.tsDetailedInformation.Text = ElectrodeExplorerRes.Property;// "属性";

            this.labelBarcode.Text = ElectrodeExplorerRes.Barcode_ID; //"条码号:";
            this.btScanLoad.Text = ElectrodeExplorerRes.Load;

            // The column order is barcode, ID, state; LoadElectrodes and GenerateResultDrawing
            // write the state mark into sub-item 2.
            this.colID.Text = ElectrodeExplorerRes.Barcode_ID;// "条码号";
            this.colName.Text = ElectrodeExplorerRes.ID; // "拆件号";
            this.colState.Text = ElectrodeExplorerRes.State; // "生成状态";
            this.tabPage1.Text = ElectrodeExplorerRes.Property;//"属性";
            this.tabPage2.Text = ElectrodeExplorerRes.Scan; // "扫描";
            this.tabPage3.Text = ElectrodeExplorerRes.Setting;//"设置";

            this.colItem.Text = ElectrodeExplorerRes.Attribute;//"属性";
            this.colValue.Text = ElectrodeExplorerRes.Value; // "值";
            this.cbUpload.Text = ElectrodeExplorerRes.Upload_Data;// "上传数据";
            this.tsmSelectAll.Text = ElectrodeExplorerRes.Select_All;// "全选";

        }
        /// <summary>
        /// 显示按钮的状态
        /// </summary>
        private void ShowBtEnable(bool enable)
        {
            // Only these three buttons are toggled; Load, Delete and the other tools keep their
            // current state.
            this.tsGenerate.Enabled = enable;
            this.tsPrint.Enabled = enable;
            this.tsExportPdf.Enabled = enable;
        }
        #region 键盘事件
        void keyPost_BarcodeIdChanged(object sender, MtBarcodeKeyPost.KeyValueEventArgs e)
        {
            // Clears and focuses the box before writing, so it ends up holding exactly the scanned
            // value; the fetch then runs as if Load had been clicked.
            this.tbBarcodeID.Text = string.Empty;
            this.tbBarcodeID.Focus();
            this.tbBarcodeID.Text = e.Value;
            GetData(e.Value);
        }
        /// <summary>
        ///选择某一行
        /// </summary>
        private void lvElectrodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection, the current electrode is reset and the property list keeps its
            // old rows.
            if (this.lvElectrodes.SelectedItems.Count < 1)
            {
                curElectrodeInfo = null;
                return;
            }
            // Tag holds the ElectrodeInformation stored by LoadElectrodes; any other tag yields
            // null.
            var info = this.lvElectrodes.SelectedItems[0].Tag as ElectrodeInformation;
            if (info != curElectrodeInfo)
            {
                curElectrodeInfo = info;
            }
            // The property list is refilled on every selection change, even when the same
            // electrode is selected again.
            BatchCheckPointForm.LoadProperties(curElectrodeInfo, lvElectrodePropertys);
        }
        /// <summary>
        /// 全选
        /// </summary>
        private void tsmSelectAll_Click(object sender, EventArgs e)
        {
            // The menu flag flips first and is then copied to every row. After a load it is
            // checked, so the first click unchecks all rows and the second checks them all;
            // checking single rows by hand never updates the flag.
            this.tsmSelectAll.Checked = !this.tsmSelectAll.Checked;
            foreach (ListViewItem item in this.lvElectrodes.Items)
            {
                item.Checked = this.tsmSelectAll.Checked;
            }
        }
        /// <summary>
        /// 详细信息选择框
        /// </summary>
        private void tsDetailedInformation_Click(object sender, EventArgs e)
        {
            this.tsDetailedInformation.Checked = !this.tsDetailedInformation.Checked;
            // Unchecking the tool hides the property panel by collapsing Panel2.
            this.splitContainer1.Panel2Collapsed = !this.tsDetailedInformation.Checked;
        }
        /// <summary>
        /// 当没有批量生成时,关闭窗体的时候,清除预定参数
        /// </summary>
        private void GenerateCheckPointOptionForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // If Generate was never clicked while this form was open, the pending function chain
            // is cancelled; after any generation it is left in place.
            if (!_hasGeneratedResult)
            {
                //清除函数链
                FunctionChainBridge.CancelFunctionChain();
            }
            BatchMeasurementResult.IsShowBMResultForm = false;
        }
        #endregion
        /// <summary>
        /// 关闭窗体的时候
        /// </summary>
        private void BatchCheckPointResultForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while the helper is busy.
            if (resultHelper.IsBusy) { e.Cancel = true; return; }

            // ClearPrt runs on each close attempt that passes the busy check; if it returns false,
            // the form stays open.
            if (!resultHelper.ClearPrt())
            {
                e.Cancel = true;
            }
            // Any running automatic generation is stopped and released.
            if (autoRun != null)
            {
                autoRun.Stop();
                autoRun = null;
            }
        }
        /// <summary>
        /// 加载电极
        /// </summary>
        private void tsLoadElectrode_Click(object sender, EventArgs e)
        {
            ElectrodeInfoSearchListFrm frm = new ElectrodeInfoSearchListFrm();
            // Only an OK result from the search dialog loads its selection.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                LoadElectrodes(frm.SelectElectrodeInfoLists);
            }
        }
        /// <summary>
        /// 加载电极
        /// </summary>
        void LoadElectrodes(List<ElectrodeInformation> electrodes)
        {
            // A null or empty selection changes nothing, and the buttons keep their state.
            if (electrodes == null || electrodes.Count == 0) return;
            // Buttons are enabled even if every entry turns out to be a duplicate.
            ShowBtEnable(true);
            foreach (var item in electrodes)
            {
                // Rows are keyed by BarcodeId through Name, so a barcode already listed is
                // skipped; loading A,B and then A,C adds only C.
                if (this.lvElectrodes.Items.ContainsKey(item.BarcodeId)) continue;
                var lvitem = this.lvElectrodes.Items.Add(item.BarcodeId);
                lvitem.Name = item.BarcodeId;
                lvitem.SubItems.Add(item.ShowInfo);
                // An empty third sub-item is kept for the state mark.
                lvitem.SubItems.Add("");

                lvitem.Tag = item;

                // Electrodes that already have a result get ✓ and stay unchecked; the rest are
                // checked so the next Generate picks them up.
                if (item.IsCreatedResult)
                {
                    lvitem.SubItems[2].Text = "✓";
                    lvitem.BackColor = System.Drawing.Color.White;
                }
                else { lvitem.Checked = true; }

                // Uses the key that the designer gives the only image in imageList1.
                lvitem.ImageKey = "Mt_Electrode";
            }
        }
        /// <summary>
        /// 生成结果
        /// </summary>
        private void tsGenerate_Click(object sender, EventArgs e)
        {
            // ReadSetting must run first so the helper's flags match the checkboxes. The button
            // stays disabled during the whole synchronous run.
            this.tsGenerate.Enabled = false;
            ReadSetting();
            // First draws whatever data the helper holds from the last barcode fetch, then
            // processes each checked row.
            resultHelper.ToDrawing();
            GenerateResultDrawing();
            // Set even when some rows fail, so closing will no longer cancel the function chain.
            _hasGeneratedResult = true;  // 标记已生成
            this.tsGenerate.Enabled = true;
        }
        /// <summary>
        /// 打印
        /// </summary>
        private void tsPrint_Click(object sender, EventArgs e)
        {
            // Skipped while busy; the button is disabled for the duration of the synchronous
            // print.
            if (resultHelper.IsBusy) { return; }
            this.tsPrint.Enabled = false;
            resultHelper.PrintResult();
            this.tsPrint.Enabled = true;
        }
        /// <summary>
        /// 输出PDF
        /// </summary>
        private void tsExportPdf_Click(object sender, EventArgs e)
        {
            if (resultHelper.IsBusy) { return; }
            this.tsExportPdf.Enabled = false;
            resultHelper.ExportPdf();
            this.tsExportPdf.Enabled = true;
        }
        /// <summary>
        /// 删除
        /// </summary>
        private void tsDelete_Click(object sender, EventArgs e)
        {
            // Selected rows are copied to a separate list before removal, because removing rows
            // while enumerating SelectedItems changes that collection.
            if (resultHelper.IsBusy) { return; }
            List<ListViewItem> selectedRows = new List<ListViewItem>();
            if (lvElectrodes.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in lvElectrodes.SelectedItems) { selectedRows.Add(item); }
                foreach (ListViewItem item in selectedRows) { lvElectrodes.Items.Remove(item); }            
            }

            // Buttons are refreshed only when ClearPrt succeeds; with no rows left, Generate,
            // Print and Export become disabled.
            if (resultHelper.ClearPrt())
            {
                ShowBtEnable(lvElectrodes.Items.Count>0);
            }
            // The barcode box is cleared every time the busy check passes, whether or not rows
            // were removed.
            tbBarcodeID.Text = string.Empty;
        }
        /// <summary>
        /// 载入
        /// </summary>
        private void btScanLoad_Click(object sender, EventArgs e)
        {
            // Disabled for the synchronous fetch to prevent a second click.
            btScanLoad.Enabled=false;
            GetData(tbBarcodeID.Text);
            btScanLoad.Enabled = true;
        }
        private void GetData(string barcodeID)
        {
            // A negative Result means failure: the message is shown with the false flag and the
            // buttons are left alone. Otherwise the buttons are enabled. No list row is added
            // here.
            if (resultHelper.IsBusy) { return; }
            var result= resultHelper.GetData(barcodeID);
            if(result.Result<0)
            {
                resultHelper.ShowMsn(result.ResultInfo,false);
                return;
            }
            ShowBtEnable(true);
        }
        /// <summary>
        /// 读取设置
        /// </summary>
        private void ReadSetting()
        {
            // Copies the three checkboxes into the helper; Generate calls this before any drawing.
            resultHelper.IsUploadData = cbUpload.Checked;
            resultHelper.IsAutoPrint = cbAutoPrint.Checked;
            resultHelper.IsAutomatic = cbAutoGenerateResult.Checked;
        }
        /// <summary>
        /// 生成结果
        /// </summary>
        private void GenerateResultDrawing()
        {
            // Checked rows are collected first. index runs from 1 to count for the progress
            // display, so three checked rows report 1/3, 2/3 and 3/3.
            List<ListViewItem> checkedRows = new List<ListViewItem>();
            foreach (ListViewItem item in this.lvElectrodes.Items)
            {
                if (!item.Checked) continue;
                checkedRows.Add(item);
            }
            int index = 0;
            int count = checkedRows.Count;
            foreach (var item in checkedRows)
            {
                index++;
                // Assumes every checked row carries an ElectrodeInformation tag.
                var info = item.Tag as ElectrodeInformation;
                ProgressManager.SetProgress(ElectrodeExplorerRes.Auto_Generate_Result,
                    info.ShowInfo, count, index);
                var runResult = ToResultDrawing(info);
                // A failed row is marked X on red and stays checked, so the next Generate retries
                // it; a successful row is unchecked, marked ✓ and turned white.
                if (runResult.Result < 0)
                {
                    item.SubItems[2].Text = "X";
                    item.BackColor = System.Drawing.Color.Red;
                }
                else
                {
                    item.Checked = false;
                    item.SubItems[2].Text = "✓";
                    item.BackColor = System.Drawing.Color.White;
                }
            }
            // Also reached when no row is checked.
            ProgressManager.Close();
        }
        /// <summary>
        /// 获取结果并进行输出图纸
        /// </summary>
        private GalnoZo.RunResult ToResultDrawing(ElectrodeInformation infoData)
        {
            // Forces the helper into automatic mode for one electrode. The finally block sets it
            // to false rather than restoring an earlier value; while automatic mode is on, the
            // toolbar is locked, so Generate cannot reach this method.
            GalnoZo.RunResult result = new GalnoZo.RunResult();
            resultHelper.IsAutomatic = true;
            try
            {
                // Fetches by barcode; on a negative result the message is stored on the electrode
                // and drawing is skipped.
                result = resultHelper.GetData(infoData.BarcodeId);
                if (result.Result < 0)
                {
                    infoData.ResultInfo = result.ResultInfo;
                    return result;
                }
                resultHelper.ToDrawing();
            }
            catch (Exception ex)
            {
                // An exception is shown with the true flag and turned into Result -1, so
                // GenerateResultDrawing marks the row as failed.
                resultHelper.ShowMsn(ex.Message + ex.StackTrace, true);
                result.Result = -1;
                result.ResultInfo = ex.Message;
                infoData.ResultInfo = ex.Message;
            }
            finally
            {
                resultHelper.IsAutomatic = false;
            }
            return result;
        }
        /// <summary>
        /// 自动运行选择框状态改变
        /// </summary>
        private void cbAutoGenerateResult_CheckedChanged(object sender, EventArgs e)
        {
            //用于判断读档路径是否存在
            if (cbAutoGenerateResult.Checked && !CheckExistPath())
            {
                // Clearing the box raises CheckedChanged again, and that second call takes the
                // else branch, which only clears the status text because autoRun is still null.
                cbAutoGenerateResult.Checked = false;
                return;
            }
            // While automatic mode is on, the toolbar and scan tab are locked; the settings tab
            // stays usable so the box can be cleared.
            resultHelper.IsAutomatic = cbAutoGenerateResult.Checked;
            LockFrm(cbAutoGenerateResult.Checked);

            if (resultHelper.IsAutomatic)
            {
                // A new runner is created each time automatic mode is switched on, and its
                // progress messages go to the status label.
                autoRun = new AutoRunResultHelper(resultHelper);
                autoRun.RunChange += autoRun_RunChange;
                this.toolStripStatusLabel1.Text = "自动运行中...";
                autoRun.Run();
            }
            else
            {
                // Stops and drops the runner, if one exists, when automatic mode is switched off.
                if (autoRun != null)
                {
                    autoRun.Stop();
                    autoRun = null;
                }
                this.toolStripStatusLabel1.Text = string.Empty;
            }
        }

        private void autoRun_RunChange(object sender, EventArgs e)
        {
            // Expects ResultEventArgs and shows its Msg in the status bar.
            var ev = e as AutoRunResultHelper.ResultEventArgs;
            this.toolStripStatusLabel1.Text = ev.Msg;
        }
        /// <summary>
        ///用于判断读档路径是否存在
        /// </summary>
        private bool CheckExistPath()
        {
            // An empty path or a path to a missing directory fails. The message puts the
            // configured path in front of the localized hint, and the method returns false.
            if (string.IsNullOrEmpty(resultHelper.ResultConfig.ReadThePathOfTheMeasuredBarcode) ||
                !Directory.Exists(resultHelper.ResultConfig.ReadThePathOfTheMeasuredBarcode))
            {
                string msg = resultHelper.ResultConfig.ReadThePathOfTheMeasuredBarcode +
                    ElectrodeExplorerRes.The_path_does_not_exist_Please_set_the_path_for_reading_the_measured_barcodes;
                MessageBox.Show(msg, ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        private void LockFrm(bool lockFrm)
        {
            // Only the toolbar and the scan tab are switched; the list and the other tabs keep
            // their state.
            if (lockFrm)
            {
                this.toolStrip1.Enabled = false;
                this.tabPage2.Enabled = false;
            }
            else
            {
                this.toolStrip1.Enabled = true;
                this.tabPage2.Enabled = true;
            }
        }
        /// <summary>
        /// 样式、大小和颜色设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsStyleSizeAndcolor_Click(object sender, EventArgs e)
        {
            // Without a helper or its config, the dialog does not open.
            if (resultHelper == null || resultHelper.ResultConfig == null) return;
            // Local copies of the static values seed the dialog controls.
            double tempFontSize = UserFontSize;
            double tempBubbleSize = UserBubbleSize;
            int tempTextColor = UserTextColor;
            int tempLineColor = UserLineColor;

            // The dialog is built in code and disposed by the using block after ShowDialog
            // returns.
            using (Form frm = new Form())
            {
                // 基本属性
                frm.Text = BatchCheckPointResultForm2.Symbol_Style_Settings;
                frm.Size = new System.Drawing.Size(400, 280);
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.FormBorderStyle = FormBorderStyle.FixedDialog;
                frm.MaximizeBox = false;
                frm.MinimizeBox = false;

                // 字体大小
                Label lblFont = new Label { Text = BatchCheckPointResultForm2.Font_Size, Left = 20, Top = 20, Width = 100 };
                // Shown with one decimal place: 3.5 appears as "3.5" and 10 as "10.0".
                TextBox txtFont = new TextBox { Text = tempFontSize.ToString("0.0"), Left = 130, Top = 18, Width = 60 };

                // 文本颜色
                Label lblTextColor = new Label { Text = BatchCheckPointResultForm2.Text_Color, Left = 20, Top = 55, Width = 120 };
                // Minimum and Maximum are set before Value in the initializer; a Value outside
                // 1–216 makes NumericUpDown throw, so UserTextColor must stay in that range.
                NumericUpDown numTextColor = new NumericUpDown
                {
                    Minimum = 1,
                    Maximum = 216,
                    Value = tempTextColor,
                    Left = 150,
                    Top = 52,
                    Width = 60,
                    DecimalPlaces = 0,
                    ThousandsSeparator = false
                };
                Label lblTextColorPreview = new Label
                {
                    Text = BatchCheckPointResultForm2.Preview,
                    Left = 220,
                    Top = 55,
                    Width = 30,
                    Height = 23,
                    BorderStyle = BorderStyle.FixedSingle,
                    BackColor = SystemColorFromNxIndex(tempTextColor)
                };

                // 气泡大小
                Label lblBubble = new Label { Text = BatchCheckPointResultForm2.Bubble_Size, Left = 20, Top = 95, Width = 100 };
                TextBox txtBubble = new TextBox { Text = tempBubbleSize.ToString("0.0"), Left = 130, Top = 93, Width = 60 };

                // 线条颜色
                Label lblLineColor = new Label { Text = BatchCheckPointResultForm2.Line_Color, Left = 20, Top = 130, Width = 100 };
                // Same range rule as the text color control; UserLineColor must lie within 1–216.
                NumericUpDown numLineColor = new NumericUpDown
                {
                    Minimum = 1,
                    Maximum = 216,
                    Value = tempLineColor,
                    Left = 150,
                    Top = 127,
                    Width = 60,
                    DecimalPlaces = 0,
                    ThousandsSeparator = false
                };
                Label lblLineColorPreview = new Label
                {
                    Text = BatchCheckPointResultForm2.Preview,
                    Left = 220,
                    Top = 130,
                    Width = 30,
                    Height = 23,
                    BorderStyle = BorderStyle.FixedSingle,
                    BackColor = SystemColorFromNxIndex(tempLineColor)
                };

                // 按钮
                Button btnOK = new Button { Text = BatchCheckPointResultForm2.OK, Left = 120, Top = 180, Width = 70, DialogResult = DialogResult.OK };
                Button btnCancel = new Button { Text = BatchCheckPointResultForm2.Cancel, Left = 210, Top = 180, Width = 70, DialogResult = DialogResult.Cancel };

                frm.Controls.AddRange(new Control[] {
                    lblFont, txtFont,
                    lblTextColor, numTextColor, lblTextColorPreview,
                    lblBubble, txtBubble,
                    lblLineColor, numLineColor, lblLineColorPreview,
                    btnOK, btnCancel });

                // Enter triggers OK and Esc triggers Cancel; each button's DialogResult closes the
                // dialog with that result.
                frm.AcceptButton = btnOK;
                frm.CancelButton = btnCancel;

                // 事件绑定
                numTextColor.ValueChanged += (s, ev) =>
                {
                    // Refreshes the preview swatch each time the index changes.
                    int idx = (int)numTextColor.Value;
                    lblTextColorPreview.BackColor = SystemColorFromNxIndex(idx);
                };
                numLineColor.ValueChanged += (s, ev) =>
                {
                    int idx = (int)numLineColor.Value;
                    lblLineColorPreview.BackColor = SystemColorFromNxIndex(idx);
                };

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // 验证输入值
                    double newFontSize, newBubbleSize;
                    // Both sizes must parse in the current culture and be greater than 0; "0" or
                    // "abc" in either box discards all four values, colors included.
                    if (double.TryParse(txtFont.Text, out newFontSize) && newFontSize > 0 &&
                        double.TryParse(txtBubble.Text, out newBubbleSize) && newBubbleSize > 0)
                    {
                        // 保存到静态变量
                        UserFontSize = newFontSize;
                        // The color indexes are only saved together with valid sizes.
                        UserBubbleSize = newBubbleSize;
                        UserTextColor = (int)numTextColor.Value;
                        UserLineColor = (int)numLineColor.Value;
                        IsTextColorModified = true;

                        // 更新配置对象
                        var lineData = resultHelper.ResultConfig.DefaultLineArrowStyleClass;
                        // Only the two sizes go into the config's line-arrow style; the color
                        // indexes stay in the static fields.
                        lineData.FontSize = newFontSize;
                        lineData.BubbleSize = newBubbleSize;
                    }
                    else
                    {
                        // Invalid input closes the dialog without a message, and the old values
                        // remain.
                        return;
                    }
                }                  
            }
        }
        /// <summary>
        /// 将 NX 颜色索引转换为 WinForms 的 Color 对象
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        System.Drawing.Color SystemColorFromNxIndex(int idx)
        {
            // Indexes 1–8 and 211 have their own colors; every other value, including 9–210 and
            // 212–216 from the dialog, previews as blue, the same as index 6.
            switch (idx)
            {
                case 1: return System.Drawing.Color.White;
                case 2: return System.Drawing.Color.Green;
                case 3: return System.Drawing.Color.Cyan;
                case 4: return System.Drawing.Color.Yellow;
                case 5: return System.Drawing.Color.Red;
                case 6: return System.Drawing.Color.Blue;
                case 7: return System.Drawing.Color.Magenta;
                case 8: return System.Drawing.Color.Black;
                case 211: return System.Drawing.Color.Orange;
                default: return System.Drawing.Color.Blue;
            }
        }
        /// <summary>
        /// 3D检测加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ts3d_Click(object sender, EventArgs e)
        {
            // 1. 获取选中项
            ElectrodeInformation selected = null;
            // Exactly one selected row is required; none or several lead to the message below.
            if (lvElectrodes.SelectedItems.Count == 1)
            {
                selected = lvElectrodes.SelectedItems[0].Tag as ElectrodeInformation;
            }
            if (selected == null)
            {
                MessageBox.Show("请先选择一个电极。", "加载3D报告", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // 2. 获取路径配置
            var config = resultHelper?.ResultConfig;
            // Both the read-only root path and the electrode folder name must be configured.
            if (config == null || string.IsNullOrWhiteSpace(config.ReadOnlyFilePath) ||
                string.IsNullOrWhiteSpace(config.ElectrodeFolder))
            {
                MessageBox.Show("请先配置检测图档读取路径和电极文件夹。", "加载3D报告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // 3. 防御性拼接路径
            if (string.IsNullOrWhiteSpace(selected.MouldId) || string.IsNullOrWhiteSpace(selected.PoleId) ||
                Path.GetFileName(selected.MouldId) != selected.MouldId || Path.GetFileName(selected.PoleId) != selected.PoleId)
            {
                // Mould and pole ids must be non-blank and must equal their own Path.GetFileName,
                // so neither contains a directory separator; "M1\x" yields "x" and is rejected.
                MessageBox.Show("电极或模具编号无效。", "加载3D报告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The part path is root, mould id, electrode folder, then pole id plus ".prt"; root
            // "R", mould "M01", folder "EL" and pole "P3" give R\M01\EL\P3.prt.
            try
            {
                // 4. 拆解拼装：读取根路径 + 模具号 + 电极文件夹 + 极号.prt
                string prtPath = Path.Combine(config.ReadOnlyFilePath, selected.MouldId,
                    config.ElectrodeFolder, selected.PoleId + ".prt");

                // 5. 文件不存在时直接返回
                if (!File.Exists(prtPath))
                {
                    // A missing file is reported with its full path, and nothing is opened.
                    MessageBox.Show($"图档不存在：{prtPath}", "加载3D报告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // 6. 加载
                NXOpen.Part loadedPart;
                // Starts as null so the finally block disposes the status only if OpenBaseDisplay
                // assigned it.
                NXOpen.PartLoadStatus loadStatus = null;
                try
                {
                    NXOpen.Session session = NXOpen.Session.GetSession();
                    // Opens the file as the base displayed part of the running NX session; the as
                    // cast yields null if the opened object is not an NXOpen.Part.
                    loadedPart = session.Parts.OpenBaseDisplay(prtPath, out loadStatus) as NXOpen.Part;
                }
                finally
                {
                    loadStatus?.Dispose(); // 释放 PartLoadStatus
                }
            }
            catch (Exception ex)
            {
                // Any failure, including errors raised by NX, is shown in an error box, and the
                // form stays open.
                MessageBox.Show($"打开3D报告失败：{ex.Message}", "加载3D报告", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
