/*
 * Shows an upload dialog inside an NX session. It lists the electrodes the caller puts in
 * Electrodes and lets the user pick rows and up to four data kinds per electrode: coordinates, STP
 * graphics, check data and program bills. Clicking upload copies the checked rows' views into Data
 * and passes Data to a BackgroundWorker. The worker sends the chosen data to the default
 * automation server in four stages, in a fixed order. After each successful stage it stamps the
 * items with an upload time and saves them back locally. Form size and column widths are saved
 * under a fixed key when the form closes and restored when it loads.
 */
using GalnoZo;
using ValvaNia.Utils;
using NXOpen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Part = NXOpen.Part;
using Server = GalnoZo.Server.Server;
using Session = NXOpen.Session;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// The caller must assign Electrodes before the form loads, because UploadForm_Load fills the
    /// list from it only once. Every row's Tag holds the UploadElectrodeView that the checkbox
    /// handlers and the upload read back.
    /// </summary>
    public class UploadForm: Form
    {
        #region Field
        /// <summary>
        /// 客户自定义资料的存取键
        /// </summary>
        private const string CustomerDataKey = "85g34sdg-agg5-8fh1-82d2-y45zb1sj6gdr";
        /// <summary>
        /// 客户自定义资料
        /// </summary>
        UploadFormCustomizeData customizeData;
        /// <summary>
        /// 上传窗口资料
        /// </summary>
        UploadFormData data;
        /// <summary>
        /// 主窗口加载的电极信息
        /// </summary>
        List<ElectrodeInfoData> electrodes;
        /// <summary>
        /// 主窗口加载的图档信息
        /// </summary>
        List<DormeTia.Server.ElectrodeMaterialBill> electrodeMaterialBills;
        /// <summary>
        /// 客户自定义资料
        /// </summary>
        public UploadFormCustomizeData CustomizeData { get => customizeData; set => customizeData = value; }
        /// <summary>
        /// 上传窗口资料
        /// </summary>
        public UploadFormData Data { get => data; set => data = value; }

        /// <summary>
        /// 主窗口加载的电极信息
        /// </summary>
        public List<ElectrodeInfoData> Electrodes { get => electrodes; set => electrodes = value; }
        /// <summary>
        /// 主窗口加载的图档信息
        /// </summary>
        public List<DormeTia.Server.ElectrodeMaterialBill> ElectrodeMaterialBills { get => electrodeMaterialBills; set => electrodeMaterialBills = value; }

        #endregion


        #region 构造对象
        /// <summary>
        /// 创建对象
        /// </summary>
        public UploadForm()
        {
            // Data is created once here and reused by every upload. btUpload_Click clears and
            // refills its UploadViews, then hands the same object to the worker as its argument.
            Data = new UploadFormData();
            // InitializeComponent replaces this with a new Container. Dispose only disposes
            // components when it is not null.
            this.components = null;
            InitializeComponent();
        }
        #endregion

        #region 界面操作

        #region 界面初始化和关闭
        /// <summary>
        /// 加载窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadForm_Load(object sender, EventArgs e)
        {


            // Reads the saved layout under the fixed key and casts it to UploadFormCustomizeData.
            // When nothing is stored, a new instance is used, and its values must still pass the
            // minimum checks in LoadCustomizeData before they are applied.
            CustomizeData = (UploadFormCustomizeData)DormeTia.Customer.CustomerData.GetCustomerData(CustomerDataKey);
            if (CustomizeData == null)
            {
                CustomizeData = new UploadFormCustomizeData();
            }
            // Localized resource texts replace the English texts set by the designer on the title,
            // buttons, column headers, log label and header checkbox tooltips.
            this.Icon = PelvaLio.Properties.Resources.lanrelor_orange;
            this.Text = ElectrodeExplorerRes.Upload;
            this.btUpload.Text = ElectrodeExplorerRes.Upload;
            this.btCancel.Text = ElectrodeExplorerRes.Cancel;
            this.columnHeaderCoordinate.Text = ElectrodeExplorerRes.Coordinate;
            this.columnHeaderCheckData.Text = ElectrodeExplorerRes.Check_Data;
            this.columnHeaderProgram.Text = ElectrodeExplorerRes.Program;
            this.columnHeaderItem.Text = ElectrodeExplorerRes.Item;
            this.columnHeaderDate.Text = ElectrodeExplorerRes.Date;
            this.label1.Text = ElectrodeExplorerRes.Update_Log;
            this.toolTip1.SetToolTip(this.cbSelectAll, ElectrodeExplorerRes.Select_All);
            this.toolTip1.SetToolTip(this.cbUnCheck, ElectrodeExplorerRes.Uncheck);
            this.toolTip1.SetToolTip(this.cbSelectCoordinate, ElectrodeExplorerRes.Select_Coordinate);
            this.toolTip1.SetToolTip(this.cbSelectStp, ElectrodeExplorerRes.Select_Stp);
            this.toolTip1.SetToolTip(this.cbSelectCheck, ElectrodeExplorerRes.Select_Check);
            this.toolTip1.SetToolTip(this.cbSelectProgram, ElectrodeExplorerRes.Select_Program);
            // Aligns the header checkboxes with the designer column widths. LoadCustomizeData
            // later changes widths, and the ColumnWidthChanged handler realigns them.
            SetCheckPositions();


            // Setting these to true raises their CheckedChanged handlers while lvElectrodes is
            // still empty, so no rows or flags change yet. The cbUnCheck handler also sets the
            // four data-kind checkboxes to true, so they start checked to match the flags
            // LoadFormData gives each new row.
            cbSelectAll.Checked = true;
            cbUnCheck.Checked = true;
            // Cancel stays disabled until btUpload_Click starts the worker.
            btCancel.Enabled = false;
            // The displayed part is passed to NxSessionHelper.Loaded before ListUpdateLogs reads
            // NxSessionHelper.Information.
            var part = Session.GetSession().Parts.Display;
            NxSessionHelper.Loaded(part);
            // Order matters: rows are added first, then the log is listed, then saved widths are
            // applied last so the header checkboxes move with them.
            LoadFormData();
            ListUpdateLogs();
            LoadCustomizeData();
        }

        /// <summary>
        /// 设置表头中复选框的位置
        /// </summary>
        private void SetCheckPositions()
        {
            // left is the running sum of the widths of the columns before the current one, so each
            // checkbox lands on its column's left edge. With the designer widths 180, 85, 85, 85,
            // 85, the positions are ID 0, Coordinate 180, Stp 265, Check Data 350 and Program 435.
            int left = 0;
            foreach (ColumnHeader ch in lvElectrodes.Columns)
            {
                if (ch == columnHeaderId)
                {
                    cbSelectAll.Left = left;
                }
                if (ch == columnHeaderCoordinate)
                {
                    cbSelectCoordinate.Left = left;
                }
                if (ch == columnHeaderStp)
                {
                    cbSelectStp.Left = left;
                }
                if (ch == columnHeaderCheckData)
                {
                    cbSelectCheck.Left = left;
                }
                if (ch == columnHeaderProgram)
                {
                    cbSelectProgram.Left = left;
                }

                // The width is added only after the comparisons, so a column's checkbox gets that
                // column's start, not its end.
                left += ch.Width;
            }
        }

        /// <summary>
        /// 加载更新日志列表
        /// </summary>
        private void ListUpdateLogs()
        {
            // Clearing is needed because RunWorkerCompleted calls this again after each upload,
            // and old rows would otherwise be repeated.
            this.lvUpdateLogs.Items.Clear();
            // Walks the messages from last to first, so the most recently added message appears at
            // the top. The count is read once at the start of the loop.
            for (int i = NxSessionHelper.Information.GetUpdateMessages().Count - 1; i >= 0; i--)
            {
                var um = NxSessionHelper.Information.GetUpdateMessages()[i];
                // The first column shows the message item and the second shows its update time as
                // text.
                this.lvUpdateLogs.Items.Add(um.GetItem()).SubItems.Add(um.GetUpdateTime().ToString());
            }
            this.lvUpdateLogs.Refresh();
        }





        /// <summary>
        /// 加载窗口数据
        /// </summary>
        private void LoadFormData()
        {
            // A null Electrodes list leaves the grid empty, and btUpload_Click then reports that
            // nothing is selected.
            if (electrodes != null)
            {
                foreach (var e in electrodes)
                {
                    // Each electrode starts checked, with all four data kinds selected. The row
                    // text is the electrode id, and the view is kept in Tag for every later
                    // handler.
                    UploadElectrodeView uploadElectrodeView = new UploadElectrodeView(e);
                    uploadElectrodeView.SelectProgram = true;
                    uploadElectrodeView.SelectStp = true;
                    uploadElectrodeView.SelectCoordinate = true;
                    uploadElectrodeView.SelectCheck = true;
                    var item = lvElectrodes.Items.Add(uploadElectrodeView.Data.ElectrodeId);
                    item.Tag = uploadElectrodeView;
                    item.Checked = true;
                    item.ImageKey = "Mt_Electrode";
                    // Four empty sub-items create columns 1 to 4, which ReloadListData addresses
                    // as SubItems[1] to SubItems[4]. Without them those indexes would be out of
                    // range.
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                    // Refreshes the marks of every row added so far, not only the new one.
                    ReloadListData();
                }
            }
        }

        /// <summary>
        /// 重新加载列表
        /// </summary>
        private void ReloadListData()
        {
            // For each column, shows a check mark when the kind is selected and its data exists,
            // "?" when it is selected but the data is null, and blank when it is not selected. For
            // example, a row with SelectStp true and ElectrodeGraphic null shows "?" under Stp.
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                // Every row is expected to carry the UploadElectrodeView that LoadFormData put in
                // Tag.
                var uploadElectrodeView = item.Tag as UploadElectrodeView;
                if (uploadElectrodeView.SelectCoordinate && uploadElectrodeView.Data.ElectrodeCoordinate != null)
                {
                    item.SubItems[1].Text = "\u2713";
                }
                else if (uploadElectrodeView.SelectCoordinate && uploadElectrodeView.Data.ElectrodeCoordinate == null)
                {
                    item.SubItems[1].Text = "?";
                }
                else
                {
                    item.SubItems[1].Text = "";
                }

                if (uploadElectrodeView.SelectStp && uploadElectrodeView.Data.ElectrodeGraphic != null)
                {
                    item.SubItems[2].Text = "\u2713";
                }
                else if (uploadElectrodeView.SelectStp && uploadElectrodeView.Data.ElectrodeGraphic == null)
                {
                    item.SubItems[2].Text = "?";
                }
                else
                {
                    item.SubItems[2].Text = "";
                }

                // The mark tests only CheckDatas. DoWork also requires CheckDatas.CheckBills to be
                // non-null, so a row marked here can still be left out of the check stage. Program
                // bills follow the same rule with ProgramBills.ProgramBills.
                if (uploadElectrodeView.SelectCheck && uploadElectrodeView.Data.CheckDatas != null)
                {
                    item.SubItems[3].Text = "\u2713";
                }
                else if (uploadElectrodeView.SelectCheck && uploadElectrodeView.Data.CheckDatas == null)
                {
                    item.SubItems[3].Text = "?";
                }
                else
                {
                    item.SubItems[3].Text = "";
                }

                if (uploadElectrodeView.SelectProgram && uploadElectrodeView.Data.ProgramBills != null)
                {
                    item.SubItems[4].Text = "\u2713";
                }
                else if (uploadElectrodeView.SelectProgram && uploadElectrodeView.Data.ProgramBills == null)
                {
                    item.SubItems[4].Text = "?";
                }
                else
                {
                    item.SubItems[4].Text = "";
                }
            }
        }

        /// <summary>
        /// 保存加自定义资料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Falls back to a new instance if the field was never set, so closing always has an
            // object to save.
            if (customizeData == null)
            {
                customizeData = new UploadFormCustomizeData();
            }
            // Saves the form size and all seven column widths, including the two log columns,
            // under the same key that UploadForm_Load reads.
            customizeData.FormSize = this.Size;
            customizeData.ListWidth_ID = columnHeaderId.Width;
            customizeData.ListWidth_Coordinate = columnHeaderCoordinate.Width;
            customizeData.ListWidth_Stp = columnHeaderStp.Width;
            customizeData.ListWidth_CheckData = columnHeaderCheckData.Width;
            customizeData.ListWidth_Program = columnHeaderProgram.Width;
            customizeData.ListWidth_Item = columnHeaderItem.Width;
            customizeData.ListWidth_Date = columnHeaderDate.Width;
            DormeTia.Customer.CustomerData.SaveCustomerData(CustomerDataKey, customizeData);
        }


        /// <summary>
        /// 加载自定义资料
        /// </summary>
        private void LoadCustomizeData()
        {
            // Restored values are only taken when they are large enough, so zero or tiny saved
            // values leave the designer sizes in place.
            if (customizeData == null)
            {
                return;
            }
            // The form size is applied only when both width and height exceed 200. For example, a
            // saved size of 150 x 600 is ignored entirely.
            if (customizeData.FormSize.Width > 200 && customizeData.FormSize.Height > 200)
            {
                this.Size = customizeData.FormSize;
            }
            if (customizeData.ListWidth_ID > 50)
            {
                // The ID column needs more than 50. Each change here raises ColumnWidthChanged on
                // lvElectrodes, which realigns the header checkboxes.
                columnHeaderId.Width = customizeData.ListWidth_ID;
            }

            // The other columns need more than 40. For example, a saved width of 0 keeps the
            // designer width of 85.
            if (customizeData.ListWidth_Coordinate > 40)
            {
                columnHeaderCoordinate.Width = customizeData.ListWidth_Coordinate;
            }

            if (customizeData.ListWidth_Stp > 40)
            {
                columnHeaderStp.Width = customizeData.ListWidth_Stp;
            }

            if (customizeData.ListWidth_CheckData > 40)
            {
                columnHeaderCheckData.Width = customizeData.ListWidth_CheckData;
            }

            if (customizeData.ListWidth_Program > 40)
            {
                columnHeaderProgram.Width = customizeData.ListWidth_Program;
            }
            // Item and Date belong to lvUpdateLogs, which has no width handler, so these changes
            // move no checkboxes.
            if (customizeData.ListWidth_Item > 40)
            {
                columnHeaderItem.Width = customizeData.ListWidth_Item;
            }
            if (customizeData.ListWidth_Date > 40)
            {
                columnHeaderDate.Width = customizeData.ListWidth_Date;
            }
        }
        #endregion

        #region 列表默认事件
        /// <summary>
        /// 调整了表格宽度后，重新设置表头的复选框位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvElectrodes_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Without this, the header checkboxes would stay at their old x positions after the
            // user drags a column edge.
            SetCheckPositions();
        }

        /// <summary>
        /// 列表项被选中或取消选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvElectrodes_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region 其他控件事件

        #region 复选框事件
        /// <summary>
        /// 全部选中和全部取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbUnCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Copies this checkbox's state to all four data-kind checkboxes. Each one whose value
            // actually changes runs its own handler on the checked rows.
            cbSelectCoordinate.Checked = cbUnCheck.Checked;
            cbSelectCheck.Checked = cbUnCheck.Checked;
            cbSelectStp.Checked = cbUnCheck.Checked;
            cbSelectProgram.Checked = cbUnCheck.Checked;
        }

        /// <summary>
        /// 选择坐标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbSelectCoordinate_CheckedChanged(object sender, EventArgs e)
        {
            // Only checked rows are changed. Unchecked rows keep their earlier flags, so if row B
            // is unchecked when Coordinate is cleared, B still has SelectCoordinate true if it is
            // checked again later.
            foreach (ListViewItem item in lvElectrodes.CheckedItems)
            {
                var uploadElectrodeView = item.Tag as UploadElectrodeView;
                uploadElectrodeView.SelectCoordinate = cbSelectCoordinate.Checked;
            }
            // Redraws the marks so the grid matches the new flags.
            ReloadListData();
        }

        /// <summary>
        /// 选择STP图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbSelectStp_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvElectrodes.CheckedItems)
            {
                var uploadElectrodeView = item.Tag as UploadElectrodeView;
                uploadElectrodeView.SelectStp = cbSelectStp.Checked;
            }
            ReloadListData();
        }

        /// <summary>
        /// 选择检验数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbSelectCheck_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvElectrodes.CheckedItems)
            {
                var uploadElectrodeView = item.Tag as UploadElectrodeView;
                uploadElectrodeView.SelectCheck = cbSelectCheck.Checked;
            }
            ReloadListData();
        }

        /// <summary>
        /// 选择加工程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbSelectProgram_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvElectrodes.CheckedItems)
            {
                var uploadElectrodeView = item.Tag as UploadElectrodeView;
                uploadElectrodeView.SelectProgram = cbSelectProgram.Checked;
            }
            ReloadListData();
        }

        /// <summary>
        /// 选择后全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Changes only which rows are checked. The per-row data-kind flags are left as they
            // are.
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                item.Checked = cbSelectAll.Checked;
            }
        }
        #endregion
        #region 按钮事件
        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btUpload_Click(object sender, EventArgs e)
        {
            // Clearing stops views from an earlier upload from being sent again.
            Data.UploadViews.Clear();
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                if (item.Checked)
                {
                    Data.UploadViews.Add(item.Tag as UploadElectrodeView);
                }
            }
            // With no checked rows the user is told and the worker is not started.
            if (Data.UploadViews.Count == 0)
            {
                MessageBox.Show(ElectrodeExplorerRes.Please_select_the_electrode);
                return;
            }
            // The checkboxes and the Upload button stay disabled while the worker runs, and
            // RunWorkerCompleted re-enables them. Keeping Upload disabled avoids calling
            // RunWorkerAsync on a busy worker, which throws InvalidOperationException.
            cbSelectAll.Enabled = false;
            cbSelectCheck.Enabled = false;
            cbSelectCoordinate.Enabled = false;
            cbSelectProgram.Enabled = false;
            cbSelectStp.Enabled = false;
            btUpload.Enabled = false;
            btCancel.Enabled = true;

            // The server setting is read at click time and stored in Data, which the worker
            // receives as e.Argument.
            Data.server = GalnoZo.Config.ConfigData.Config.DefaultAutomationServerConfig;
            backgroundWorker1.RunWorkerAsync(Data);
        }

        /// <summary>
        /// 更新状态信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Shows the UserState text from progress reports. The reports come from whatever
            // receives bgWorker in DoWork.
            tssLabel.Text = e.UserState.ToString();
        }

        /// <summary>
        /// 上传完毕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Controls are restored whatever the outcome, so the form can be used again after a
            // success, failure or cancel.
            cbSelectAll.Enabled = true;
            cbSelectCheck.Enabled = true;
            cbSelectCoordinate.Enabled = true;
            cbSelectProgram.Enabled = true;
            cbSelectStp.Enabled = true;
            btUpload.Enabled = true;
            btCancel.Enabled = false;

            // The end message, the log refresh and saving the displayed part run before the result
            // checks, so they also happen on cancel and on error.
            Part part = Session.GetSession().Parts.Display;
            NxSessionHelper.Information.GetUpdateMessages().Add(new NxSessionHelper.UpdateMessage(DateTime.Now, ElectrodeExplorerRes.Upload_task_end));
            ListUpdateLogs();
            NxSessionHelper.SavePart(part);

            // A cancelled run shows no dialog. Returning here also avoids reading e.Result, which
            // throws for a cancelled run.
            if (e.Cancelled)
            {
                return;
            }

            // An exception thrown in DoWork arrives in e.Error and is checked before e.Result,
            // which would throw when Error is set. A failed stage leaves its ResultInfo in
            // e.Result and shows a warning. When both are null, every stage that had data
            // succeeded.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (e.Result != null)
            {
                MessageBox.Show(e.Result.ToString(), ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show(ElectrodeExplorerRes.Upload_successful, ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 进行上传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread and uses only formData and bgWorker, not the form's
            // controls.
            var bgWorker = sender as BackgroundWorker;

            var formData = e.Argument as UploadFormData;

            // Collects the data for each of the four stages from the views that btUpload_Click
            // placed in UploadViews.
            List<DormeTia.Server.ElectrodeCoordinateBill> electrodeCoordinateBills = new List<DormeTia.Server.ElectrodeCoordinateBill>();

            List<DormeTia.Server.ElectrodeGraphicFiles> electrodeGraphicFiles = new List<DormeTia.Server.ElectrodeGraphicFiles>();

            List<DormeTia.Server.CheckDataPacket> checkDataPackets = new List<DormeTia.Server.CheckDataPacket>();

            List<DormeTia.Server.ProgramBillPacket> programBillPackets = new List<DormeTia.Server.ProgramBillPacket>();

            // An item joins a stage only when its kind is selected and its data is non-null. Check
            // data also needs CheckBills, and program data also needs the inner ProgramBills list.
            foreach (var item in formData.UploadViews)
            {

                if (item.SelectCoordinate && item.Data.ElectrodeCoordinate != null)
                {
                    electrodeCoordinateBills.Add(item.Data.ElectrodeCoordinate);
                }

                if (item.SelectStp && item.Data.ElectrodeGraphic != null)
                {
                    electrodeGraphicFiles.Add(item.Data.ElectrodeGraphic);

                }

                if (item.SelectCheck && item.Data.CheckDatas != null && item.Data.CheckDatas.CheckBills != null)
                {
                    checkDataPackets.Add(item.Data.CheckDatas);
                }

                if (item.SelectProgram && item.Data.ProgramBills != null && item.Data.ProgramBills.ProgramBills != null)
                {
                    programBillPackets.Add(item.Data.ProgramBills);
                }
            }
            // DoWork checks CancellationPending only here and between stages. A request made
            // during a server call is seen at the next check, and stages already finished stay
            // uploaded.
            if (bgWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // Stages run in the order coordinates, graphics, check bills, program bills. A stage
            // with an empty list is skipped without a log message.
            if (electrodeCoordinateBills.Count > 0)
            {
                NxSessionHelper.Information.GetUpdateMessages().Add(new NxSessionHelper.UpdateMessage(DateTime.Now, ElectrodeExplorerRes.Upload_Coordinates));
                GalnoZo.RunResult result = Server.ServerEntrance.UpdateElectrodeCoordinateBill(electrodeCoordinateBills, bgWorker, formData.server);
                // A negative Result counts as failure. Its ResultInfo is logged and returned
                // through e.Result, and the later stages are skipped. For example, if the graphics
                // stage fails, the coordinates are already uploaded and saved, while check and
                // program data are not sent.
                if (result.Result < 0)
                {
                    NxSessionHelper.Information.GetUpdateMessages().Add(new NxSessionHelper.UpdateMessage(DateTime.Now, result.ResultInfo));
                    e.Result = result.ResultInfo;
                    return;
                }
                // After the server call succeeds, each item gets the current time in UploadAt and
                // is written back to its original local path.
                foreach (var item in electrodeCoordinateBills)
                {
                    item.UploadAt = DateTime.Now;
                    LocalFileManager.SaveDataToOriginalPath(item);
                }
            }
            // Cancellation point between the coordinate and graphic stages.
            if (bgWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            if (electrodeGraphicFiles.Count > 0)
            {
                NxSessionHelper.Information.GetUpdateMessages().Add(new NxSessionHelper.UpdateMessage(DateTime.Now, ElectrodeExplorerRes.Upload_Electrode_Graphic_Files));
                GalnoZo.RunResult result = Server.ServerEntrance.UpdateElectrodeGraphicFiles(electrodeGraphicFiles, bgWorker, formData.server);
                // Failure handling is the same as in the coordinate stage: log the message, set
                // e.Result and return.
                if (result.Result < 0)
                {
                    NxSessionHelper.Information.GetUpdateMessages().Add(new NxSessionHelper.UpdateMessage(DateTime.Now, result.ResultInfo));
                    e.Result = result.ResultInfo;
                    return;
                }
                // The same stamping and local save as the coordinate stage, applied to the graphic
                // files.
                foreach (var item in electrodeGraphicFiles)
                {
                    item.UploadAt = DateTime.Now;
                    LocalFileManager.SaveDataToOriginalPath(item);
                }
            }
            // Cancellation point before the check-bill stage.
            if (bgWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            if (checkDataPackets.Count > 0)
            {
                NxSessionHelper.Information.GetUpdateMessages().Add(new NxSessionHelper.UpdateMessage(DateTime.Now, ElectrodeExplorerRes.Upload_Check_Bills));
                GalnoZo.RunResult result = Server.ServerEntrance.UpdateCheckBill(checkDataPackets, bgWorker, formData.server);
                // A failure here leaves coordinates and graphics uploaded while program bills are
                // not sent.
                if (result.Result < 0)
                {
                    NxSessionHelper.Information.GetUpdateMessages().Add(new NxSessionHelper.UpdateMessage(DateTime.Now, result.ResultInfo));
                    e.Result = result.ResultInfo;
                    return;
                }
                // Only packets that passed the CheckBills filter are stamped and saved.
                foreach (var item in checkDataPackets)
                {
                    item.UploadAt = DateTime.Now;
                    LocalFileManager.SaveDataToOriginalPath(item);
                }
            }
            // Last cancellation point, before the program-bill stage.
            if (bgWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            if (programBillPackets.Count > 0)
            {
                NxSessionHelper.Information.GetUpdateMessages().Add(new NxSessionHelper.UpdateMessage(DateTime.Now, ElectrodeExplorerRes.Upload_Program_Bills));

                GalnoZo.RunResult result = Server.ServerEntrance.UpdateProgramBill(programBillPackets, bgWorker, formData.server);
                // On failure, e.Result carries the message. On success, e.Result stays null and
                // RunWorkerCompleted reports success.
                if (result.Result < 0)
                {
                    NxSessionHelper.Information.GetUpdateMessages().Add(new NxSessionHelper.UpdateMessage(DateTime.Now, result.ResultInfo));
                    e.Result = result.ResultInfo;
                    return;
                }
                foreach (var item in programBillPackets)
                {
                    item.UploadAt = DateTime.Now;
                    LocalFileManager.SaveDataToOriginalPath(item);
                }
            }
        }

        #endregion


        #region 取消
        /// <summary>
        /// 取消工作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btCancel_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending. The worker stops at its next check, and
            // RunWorkerCompleted then restores the controls.
            var ret = MessageBox.Show(ElectrodeExplorerRes.Are_you_sure_to_cancel, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (ret == DialogResult.Yes)
            {
                backgroundWorker1.CancelAsync();
            }
        }
        #endregion


        #endregion

        #endregion

        /// <summary>
        /// 关闭窗口事件
        /// 检查是否有任务在运行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing while an upload runs asks first. Yes requests cancellation and lets the form
            // close without waiting for the worker. No sets e.Cancel, which keeps the form open.
            if (backgroundWorker1.IsBusy == true)
            {
                var result = MessageBox.Show(ElectrodeExplorerRes.Are_you_sure_to_cancel, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    backgroundWorker1.CancelAsync();
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        #region 窗体设计
        /// <summary>
        /// components owns imageList1 and toolTip1, which are created with it in
        /// InitializeComponent and released by Dispose.
        /// </summary>
        private IContainer components;
        private ListView lvElectrodes;
        private ColumnHeader columnHeaderId;
        private ColumnHeader columnHeaderCoordinate;
        private ColumnHeader columnHeaderStp;
        private ColumnHeader columnHeaderCheckData;
        private ColumnHeader columnHeaderProgram;
        private SplitContainer splitContainer1;
        private ListView lvUpdateLogs;
        private Label label1;
        private ColumnHeader columnHeaderItem;
        private ColumnHeader columnHeaderDate;
        private ImageList imageList1;
        private BackgroundWorker backgroundWorker1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tssLabel;
        private Panel panel1;
        private CheckBox cbSelectAll;
        private CheckBox cbSelectCoordinate;
        private CheckBox cbSelectCheck;
        private CheckBox cbSelectStp;
        private CheckBox cbSelectProgram;
        private Button btUpload;
        private Button btCancel;
        private ToolTip toolTip1;
        private CheckBox cbUnCheck;

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Frees the container's components only on an explicit dispose, then lets the base
            // Form release its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UploadForm));
            this.lvElectrodes = new ListView();
            this.columnHeaderId = new ColumnHeader();
            this.columnHeaderCoordinate = new ColumnHeader();
            this.columnHeaderStp = new ColumnHeader();
            this.columnHeaderCheckData = new ColumnHeader();
            this.columnHeaderProgram = new ColumnHeader();
            this.imageList1 = new ImageList(this.components);
            this.splitContainer1 = new SplitContainer();
            this.lvUpdateLogs = new ListView();
            this.columnHeaderItem = new ColumnHeader();
            this.columnHeaderDate = new ColumnHeader();
            this.label1 = new Label();
            this.backgroundWorker1 = new BackgroundWorker();
            this.statusStrip1 = new StatusStrip();
            this.tssLabel = new ToolStripStatusLabel();
            this.panel1 = new Panel();
            this.cbUnCheck = new CheckBox();
            this.btCancel = new Button();
            this.btUpload = new Button();
            this.cbSelectProgram = new CheckBox();
            this.cbSelectCheck = new CheckBox();
            this.cbSelectStp = new CheckBox();
            this.cbSelectCoordinate = new CheckBox();
            this.cbSelectAll = new CheckBox();
            this.toolTip1 = new ToolTip(this.components);
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvElectrodes
            // 
            this.lvElectrodes.CheckBoxes = true;
            this.lvElectrodes.Columns.AddRange(new ColumnHeader[] {
            this.columnHeaderId,
            this.columnHeaderCoordinate,
            this.columnHeaderStp,
            this.columnHeaderCheckData,
            this.columnHeaderProgram});
            this.lvElectrodes.Dock = DockStyle.Fill;
            this.lvElectrodes.FullRowSelect = true;
            this.lvElectrodes.HideSelection = false;
            this.lvElectrodes.Location = new Point(0, 0);
            this.lvElectrodes.Name = "lvElectrodes";
            this.lvElectrodes.Size = new Size(598, 428);
            this.lvElectrodes.SmallImageList = this.imageList1;
            this.lvElectrodes.TabIndex = 1;
            this.lvElectrodes.UseCompatibleStateImageBehavior = false;
            this.lvElectrodes.View = View.Details;
            this.lvElectrodes.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.lvElectrodes_ColumnWidthChanged);
            this.lvElectrodes.SelectedIndexChanged += new EventHandler(this.lvElectrodes_SelectedIndexChanged);
            // 
            // columnHeaderId
            // 
            this.columnHeaderId.Text = "ID";
            this.columnHeaderId.Width = 180;
            // 
            // columnHeaderCoordinate
            // 
            this.columnHeaderCoordinate.Text = "Coordinate";
            this.columnHeaderCoordinate.Width = 85;
            // 
            // columnHeaderStp
            // 
            this.columnHeaderStp.Text = "Stp";
            this.columnHeaderStp.Width = 85;
            // 
            // columnHeaderCheckData
            // 
            this.columnHeaderCheckData.Text = "Check Data";
            this.columnHeaderCheckData.Width = 85;
            // 
            // columnHeaderProgram
            // 
            this.columnHeaderProgram.Text = "Program";
            this.columnHeaderProgram.Width = 85;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Mt_Electrode");
            this.imageList1.Images.SetKeyName(1, "Mt_Bom");
            this.imageList1.Images.SetKeyName(2, "Mt_Information");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 46);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.lvElectrodes);
            this.splitContainer1.Panel2.Controls.Add(this.lvUpdateLogs);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Size = new Size(890, 428);
            this.splitContainer1.SplitterDistance = 598;
            this.splitContainer1.TabIndex = 2;
            // 
            // lvUpdateLogs
            // 
            this.lvUpdateLogs.Columns.AddRange(new ColumnHeader[] {
            this.columnHeaderItem,
            this.columnHeaderDate});
            this.lvUpdateLogs.Dock = DockStyle.Fill;
            this.lvUpdateLogs.HideSelection = false;
            this.lvUpdateLogs.Location = new Point(0, 12);
            this.lvUpdateLogs.Name = "lvUpdateLogs";
            this.lvUpdateLogs.Size = new Size(288, 416);
            this.lvUpdateLogs.TabIndex = 1;
            this.lvUpdateLogs.UseCompatibleStateImageBehavior = false;
            this.lvUpdateLogs.View = View.Details;
            // 
            // columnHeaderItem
            // 
            this.columnHeaderItem.Text = "Item";
            this.columnHeaderItem.Width = 120;
            // 
            // columnHeaderDate
            // 
            this.columnHeaderDate.Text = "Date";
            this.columnHeaderDate.Width = 150;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = DockStyle.Top;
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Update log";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.tssLabel});
            this.statusStrip1.Location = new Point(0, 474);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(890, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tssLabel
            // 
            this.tssLabel.Name = "tssLabel";
            this.tssLabel.Size = new Size(0, 17);
            // 
            // panel1
            // 
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.Controls.Add(this.cbUnCheck);
            this.panel1.Controls.Add(this.btCancel);
            this.panel1.Controls.Add(this.btUpload);
            this.panel1.Controls.Add(this.cbSelectProgram);
            this.panel1.Controls.Add(this.cbSelectCheck);
            this.panel1.Controls.Add(this.cbSelectStp);
            this.panel1.Controls.Add(this.cbSelectCoordinate);
            this.panel1.Controls.Add(this.cbSelectAll);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(890, 46);
            this.panel1.TabIndex = 2;
            // 
            // cbUnCheck
            // 
            this.cbUnCheck.Image = (Image)resources.GetObject("cbUnCheck.Image");
            this.cbUnCheck.Location = new Point(98, 3);
            this.cbUnCheck.Name = "cbUnCheck";
            this.cbUnCheck.Size = new Size(55, 40);
            this.cbUnCheck.TabIndex = 7;
            this.cbUnCheck.UseVisualStyleBackColor = true;
            this.cbUnCheck.CheckedChanged += new EventHandler(this.cbUnCheck_CheckedChanged);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btCancel.Image = (Image)resources.GetObject("btCancel.Image");
            this.btCancel.Location = new Point(797, 3);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(90, 40);
            this.btCancel.TabIndex = 6;
            this.btCancel.Text = "Cancel";
            this.btCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // btUpload
            // 
            this.btUpload.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btUpload.Image = (Image)resources.GetObject("btUpload.Image");
            this.btUpload.Location = new Point(701, 3);
            this.btUpload.Name = "btUpload";
            this.btUpload.Size = new Size(90, 40);
            this.btUpload.TabIndex = 5;
            this.btUpload.Text = "Upload";
            this.btUpload.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btUpload.UseVisualStyleBackColor = true;
            this.btUpload.Click += new EventHandler(this.btUpload_Click);
            // 
            // cbSelectProgram
            // 
            this.cbSelectProgram.Image = (Image)resources.GetObject("cbSelectProgram.Image");
            this.cbSelectProgram.Location = new Point(441, 3);
            this.cbSelectProgram.Name = "cbSelectProgram";
            this.cbSelectProgram.Size = new Size(50, 40);
            this.cbSelectProgram.TabIndex = 4;
            this.cbSelectProgram.UseVisualStyleBackColor = true;
            this.cbSelectProgram.CheckedChanged += new EventHandler(this.cbSelectProgram_CheckedChanged);
            // 
            // cbSelectCheck
            // 
            this.cbSelectCheck.Image = (Image)resources.GetObject("cbSelectCheck.Image");
            this.cbSelectCheck.Location = new Point(355, 3);
            this.cbSelectCheck.Name = "cbSelectCheck";
            this.cbSelectCheck.Size = new Size(55, 40);
            this.cbSelectCheck.TabIndex = 3;
            this.cbSelectCheck.UseVisualStyleBackColor = true;
            this.cbSelectCheck.CheckedChanged += new EventHandler(this.cbSelectCheck_CheckedChanged);
            // 
            // cbSelectStp
            // 
            this.cbSelectStp.Image = (Image)resources.GetObject("cbSelectStp.Image");
            this.cbSelectStp.Location = new Point(270, 3);
            this.cbSelectStp.Name = "cbSelectStp";
            this.cbSelectStp.Size = new Size(50, 40);
            this.cbSelectStp.TabIndex = 2;
            this.cbSelectStp.UseVisualStyleBackColor = true;
            this.cbSelectStp.CheckedChanged += new EventHandler(this.cbSelectStp_CheckedChanged);
            // 
            // cbSelectCoordinate
            // 
            this.cbSelectCoordinate.Image = (Image)resources.GetObject("cbSelectCoordinate.Image");
            this.cbSelectCoordinate.Location = new Point(188, 3);
            this.cbSelectCoordinate.Name = "cbSelectCoordinate";
            this.cbSelectCoordinate.Size = new Size(50, 40);
            this.cbSelectCoordinate.TabIndex = 1;
            this.cbSelectCoordinate.UseVisualStyleBackColor = true;
            this.cbSelectCoordinate.CheckedChanged += new EventHandler(this.cbSelectCoordinate_CheckedChanged);
            // 
            // cbSelectAll
            // 
            this.cbSelectAll.Image = (Image)resources.GetObject("cbSelectAll.Image");
            this.cbSelectAll.Location = new Point(12, 3);
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.Size = new Size(55, 40);
            this.cbSelectAll.TabIndex = 0;
            this.cbSelectAll.UseVisualStyleBackColor = true;
            this.cbSelectAll.CheckedChanged += new EventHandler(this.cbSelectAll_CheckedChanged);
            // 
            // UploadForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(890, 496);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "UploadForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Upload";
            this.FormClosing += new FormClosingEventHandler(this.UploadForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.UploadForm_FormClosed);
            this.Load += new EventHandler(this.UploadForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
