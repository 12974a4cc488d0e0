/*
 * Lets the user choose electrodes and, for each one, which of four data kinds (coordinate, STP
 * graphic, check data, program bills) to send, then uploads them on a BackgroundWorker in the
 * fixed order coordinate, graphic, check, program. Each ListView row carries an
 * UploadElectrodeView in its Tag: the column checkboxes change its four Select flags, SetSubItems
 * shows them, and DoWork reads them. Upload progress and results are appended to
 * WorkInformation.Information.Logs, which is saved to the displayed part when the worker finishes.
 * Column widths and form size are saved through CustomerData when the form closes and restored on
 * the next load.
 */
using GalnoZo;
using GalnoZo.Config;
using GalnoZo.Server;
using DormeTia.Customer;
using DormeTia.Server;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using NXOpenUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeInfo
{
    public partial class UploadForm : Form
    {
        //自定义用户界面存储/读取对象
        private const string CustomizeGUIKey = "85g34sdg-agg5-8fh1-82d2-y45zb1sj6gdr";

        /// <summary>
        /// Loaded on Load and rewritten on close; it is never left null after Load.
        /// </summary>
        public UploadFormCustomizeData CustomizeData { get; set; }
        /// <summary>
        /// Must be assigned before the form loads, because LoadData reads it only once; a null list
        /// just leaves the electrode list empty.
        /// </summary>
        public List<ElectrodeInfoData> Electrodes { get; set; }
        public List<ElectrodeMaterialBill> ElectrodeMaterialBills { get; set; }
        /// <summary>
        /// Reused for every upload: btUpload_Click clears UploadViews and refills it before passing
        /// this object to the worker.
        /// </summary>
        public UploadFormData Data { get; set; } = new UploadFormData();
        public UploadForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order matters: InitForm localises texts and positions the header checkboxes before
        /// any rows exist. Setting cbSelectAll and cbUnCheck to true fires their handlers while
        /// lvElectrodes is still empty, so they only set the four column checkboxes to checked.
        /// That matches the all-true flags LoadData gives each view. WorkInformation must be loaded
        /// before LoadLogs reads its Logs.
        /// </summary>
        private void UploadForm_Load(object sender, EventArgs e)
        {
            CustomizeData = (UploadFormCustomizeData)CustomerData.GetCustomerData(CustomizeGUIKey);
            if (CustomizeData == null)
            {
                CustomizeData = new UploadFormCustomizeData();
            }
            InitForm();
            cbSelectAll.Checked = true;
            cbUnCheck.Checked = true;
            btCancel.Enabled = false;
            Part workPart = Session.GetSession().Parts.Display;
            WorkInformation.LoadInformation(workPart);
            LoadData();
            LoadLogs();
            LoadCustomizeData();
        }

        /// <summary>
        /// Saving happens in FormClosed, not FormClosing, so a close vetoed in FormClosing never
        /// stores the layout.
        /// </summary>
        private void UploadForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if(CustomizeData == null)
            {
                CustomizeData = new UploadFormCustomizeData();
            }
            CustomizeData.FormSize = this.Size;
            CustomizeData.ListWidth_ID = colID.Width;
            CustomizeData.ListWidth_Coordinate = colCoordinate.Width;
            CustomizeData.ListWidth_Stp = colStp.Width;
            CustomizeData.ListWidth_CheckData = colCheckData.Width;
            CustomizeData.ListWidth_Program = colProgramData.Width;
            CustomizeData.ListWidth_Item = colItem.Width;
            CustomizeData.ListWidth_Date = colDate.Width;
            CustomerData.SaveCustomerData(CustomizeGUIKey, CustomizeData);
        }

        /// <summary>
        /// Stored values below the thresholds are ignored and the InitializeComponent sizes stay.
        /// For example, a stored Stp width of 0 or 30 keeps 85, and a form size is used only if
        /// both sides exceed 200.
        /// </summary>
        private void LoadCustomizeData()
        {
            if (CustomizeData == null)
                return;

            if (CustomizeData.FormSize.Width > 200 && CustomizeData.FormSize.Height > 200)
            {
                Size = CustomizeData.FormSize;
            }
            if (CustomizeData.ListWidth_ID > 50)
            {
                colID.Width = CustomizeData.ListWidth_ID;
            }
            if (CustomizeData.ListWidth_Coordinate > 40)
            {
                colCoordinate.Width = CustomizeData.ListWidth_Coordinate;
            }
            if (CustomizeData.ListWidth_Stp > 40)
            {
                colStp.Width = CustomizeData.ListWidth_Stp;
            }
            if (CustomizeData.ListWidth_CheckData > 40)
            {
                colCheckData.Width = CustomizeData.ListWidth_CheckData;
            }
            if (CustomizeData.ListWidth_Program > 40)
            {
                colProgramData.Width = CustomizeData.ListWidth_Program;
            }
            if (CustomizeData.ListWidth_Item > 40)
            {
                colItem.Width = CustomizeData.ListWidth_Item;
            }
            if (CustomizeData.ListWidth_Date > 40)
            {
                colDate.Width = CustomizeData.ListWidth_Date;
            }
        }

        private void InitForm()
        {
            this.Icon = PelvaLio.Properties.Resources.lanrelor_orange;
            this.Text = ElectrodeExplorerRes.Upload;
            btUpload.Text = ElectrodeExplorerRes.Upload;
            btCancel.Text = ElectrodeExplorerRes.Cancel;

            colCoordinate.Text = ElectrodeExplorerRes.Coordinate;
            colCheckData.Text = ElectrodeExplorerRes.Check_Data;
            colProgramData.Text = ElectrodeExplorerRes.Program;
            colItem.Text = ElectrodeExplorerRes.Item;
            colDate.Text = ElectrodeExplorerRes.Date;
            label1.Text= ElectrodeExplorerRes.Update_Log;

            toolTip1.SetToolTip(cbSelectAll, ElectrodeExplorerRes.Select_All);
            toolTip1.SetToolTip(cbUnCheck, ElectrodeExplorerRes.Uncheck);
            toolTip1.SetToolTip(cbSelectCoordinate, ElectrodeExplorerRes.Select_Coordinate);
            toolTip1.SetToolTip(cbSelectStp, ElectrodeExplorerRes.Select_Stp);
            toolTip1.SetToolTip(cbSelectCheck, ElectrodeExplorerRes.Select_Check);
            toolTip1.SetToolTip(cbSelectProgram, ElectrodeExplorerRes.Select_Program);
            InitMoveCKUI();
        }

        /// <summary>
        /// Places each header checkbox at the left edge of its column by adding up the widths of
        /// the columns before it, in Columns order. With the default widths 180, 85, 85 and 85, the
        /// checkboxes land at 0, 180, 265, 350 and 435.
        /// </summary>
        private void InitMoveCKUI()
        {
            int left = 0;
            foreach(ColumnHeader ch in lvElectrodes.Columns)
            {
                if(ch== colID)
                {
                    cbSelectAll.Left = left;
                }
                if (ch == colCoordinate)
                {
                    cbSelectCoordinate.Left = left;
                }
                if (ch == colStp)
                {
                    cbSelectStp.Left = left;
                }
                if (ch == colCheckData)
                {
                    cbSelectCheck.Left = left;
                }
                if (ch == colProgramData)
                {
                    cbSelectProgram.Left = left;
                }
                // Added after the comparisons, so each checkbox gets the sum of the widths of the
                // preceding columns only.
                left += ch.Width;
            }
        }

        /// <summary>
        /// Walks Logs from the last entry to the first, so the most recently appended entry is
        /// shown at the top.
        /// </summary>
        private void LoadLogs()
        {
            lvUpdateLogs.Items.Clear();
            int end = WorkInformation.Information.Logs.Count - 1;
            for(int i = end; i >= 0; i--)
            {
                WorkInformation.Log log = WorkInformation.Information.Logs[i];
                // The Date column shows the log time formatted with the current culture's default
                // DateTime format.
                lvUpdateLogs.Items.Add(log.LogName).SubItems.Add(log.LogDate.ToString());
            }
            lvUpdateLogs.Refresh();
        }

        /// <summary>
        /// Every electrode starts with the row checked and all four kinds selected, matching the
        /// header checkboxes that Load sets to checked.
        /// </summary>
        private void LoadData()
        { 
            if(Electrodes != null)
            {
                foreach(ElectrodeInfoData data in Electrodes)
                {
                    UploadElectrodeView view = new UploadElectrodeView(data);
                    view.SelectProgram = true;
                    view.SelectStp = true;
                    view.SelectCoordinate = true;
                    view.SelectCheck = true;
                    ListViewItem item = lvElectrodes.Items.Add(view.Data.ElectrodeId);
                    item.Tag = view;
                    item.Checked = true;
                    // The key refers to an image in imageList1, which is the SmallImageList of
                    // lvElectrodes.
                    item.ImageKey = "Mt_Electrode";
                    // Four empty sub-items are added so that indexes 1 to 4 exist before
                    // SetSubItems writes to them.
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                    SetSubItems();
                }
            }
        }

        /// <summary>
        /// Redraws columns 1 to 4 of every row from its view. A tick means the kind is selected and
        /// its data exists, a question mark means it is selected but the data is null, and blank
        /// means it is not selected. For the check and program columns, DoWork also needs the inner
        /// CheckBills or ProgramBills list to be non-null, so a tick there does not by itself
        /// guarantee that the item is sent.
        /// </summary>
        private void SetSubItems()
        {
            foreach(ListViewItem item in lvElectrodes.Items)
            {
                UploadElectrodeView view = item.Tag as UploadElectrodeView;
                if (view.SelectCoordinate && view.Data.ElectrodeCoordinate != null)
                {
                    item.SubItems[1].Text = "✓";
                }
                else if(view.SelectCoordinate && view.Data.ElectrodeCoordinate == null)
                {
                    item.SubItems[1].Text = "?";
                }
                else
                {
                    item.SubItems[1].Text = "";
                }
                if (view.SelectStp && view.Data.ElectrodeGraphic != null)
                {
                    item.SubItems[2].Text = "✓";
                }
                else if (view.SelectStp && view.Data.ElectrodeGraphic == null)
                {
                    item.SubItems[2].Text = "?";
                }
                else
                {
                    item.SubItems[2].Text = "";
                }
                if (view.SelectCheck && view.Data.CheckDatas != null)
                {
                    item.SubItems[3].Text = "✓";
                }
                else if (view.SelectCheck && view.Data.CheckDatas == null)
                {
                    item.SubItems[3].Text = "?";
                }
                else
                {
                    item.SubItems[3].Text = "";
                }
                if (view.SelectProgram && view.Data.ProgramBills != null)
                {
                    item.SubItems[4].Text = "✓";
                }
                else if (view.SelectProgram && view.Data.ProgramBills == null)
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
        /// Changes the flag only on rows that are currently checked; unchecked rows keep their
        /// previous Coordinate choice. The same pattern applies to the Stp, Check and Program
        /// handlers below.
        /// </summary>
        private void cbSelectCoordinate_CheckedChanged(object sender, EventArgs e)
        {
            foreach(ListViewItem item in lvElectrodes.CheckedItems)
            {
                UploadElectrodeView view = item.Tag as UploadElectrodeView;
                view.SelectCoordinate = cbSelectCoordinate.Checked;
            }
            SetSubItems();
        }

        private void cbSelectStp_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvElectrodes.CheckedItems)
            {
                UploadElectrodeView view = item.Tag as UploadElectrodeView;
                view.SelectStp = cbSelectStp.Checked;
            }
            SetSubItems();
        }

        private void cbSelectCheck_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvElectrodes.CheckedItems)
            {
                UploadElectrodeView view = item.Tag as UploadElectrodeView;
                view.SelectCheck = cbSelectCheck.Checked;
            }
            SetSubItems();
        }

        private void cbSelectProgram_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvElectrodes.CheckedItems)
            {
                UploadElectrodeView view = item.Tag as UploadElectrodeView;
                view.SelectProgram = cbSelectProgram.Checked;
            }
            SetSubItems();
        }

        /// <summary>
        /// Only toggles the row checkboxes; the per-kind flags in each view stay as they were.
        /// </summary>
        private void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            foreach(ListViewItem item in lvElectrodes.Items)
            {
                item.Checked = cbSelectAll.Checked;
            }
        }

        /// <summary>
        /// Collects the views of the checked rows in list order. If none are checked, the method
        /// shows a message and stops without starting the worker.
        /// </summary>
        private void btUpload_Click(object sender, EventArgs e)
        {
            Data.UploadViews.Clear();
            foreach(ListViewItem item in lvElectrodes.Items)
            {
                if (!item.Checked)
                    continue;
                Data.UploadViews.Add(item.Tag as UploadElectrodeView);
            }
            if(Data.UploadViews.Count == 0)
            {
                MessageBox.Show(ElectrodeExplorerRes.Please_select_the_electrode);
                return;
            }
            cbSelectAll.Enabled = false;
            cbSelectCheck.Enabled = false;
            cbSelectCoordinate.Enabled = false;
            cbSelectProgram.Enabled = false;
            cbSelectStp.Enabled = false;
            // Disabling Upload while the worker runs prevents a second RunWorkerAsync call, which
            // BackgroundWorker rejects while it is busy.
            btUpload.Enabled = false;
            btCancel.Enabled = true;
            // The server configuration is read here on the UI thread and handed to the worker
            // inside Data.
            Data.server = ConfigData.Config.DefaultAutomationServerConfig;
            this.backgroundWorker1.RunWorkerAsync(Data);
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState must be non-null, because ToString is called on it for the status bar
            // text.
            tssLabel.Text = e.UserState.ToString();
        }

        /// <summary>
        /// Runs after every kind of ending: success, a stage failure, cancellation or an exception.
        /// In each case it re-enables the controls, appends the end log and saves WorkInformation
        /// to the displayed part.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            cbSelectAll.Enabled = true;
            cbSelectCheck.Enabled = true;
            cbSelectCoordinate.Enabled = true;
            cbSelectProgram.Enabled = true;
            cbSelectStp.Enabled = true;
            btUpload.Enabled = true;
            btCancel.Enabled = false;
            Part workPart = Session.GetSession().Parts.Display;
            WorkInformation.Information.Logs.Add(new WorkInformation.Log(DateTime.Now, ElectrodeExplorerRes.Upload_task_end));
            LoadLogs();
            WorkInformation.SaveInformation(workPart);
            // Error and Cancelled are checked before Result because
            // RunWorkerCompletedEventArgs.Result throws when either is set. A non-null Result is
            // the ResultInfo text of the stage that failed in DoWork.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, ValvaNia.Utils.ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (e.Cancelled)
            {
                return;
            }
            else if (e.Result != null)
            {
                MessageBox.Show(e.Result.ToString(), ValvaNia.Utils.ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show(ElectrodeExplorerRes.Upload_successful, ValvaNia.Utils.ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It first builds four lists from the selected views, then
        /// uploads them stage by stage. Cancellation is checked only between stages. A stage with a
        /// negative Result writes its ResultInfo to the log and to e.Result and returns, so later
        /// stages are skipped while earlier ones stay uploaded. For example, if coordinates succeed
        /// and graphics fail, the coordinates are stamped and saved, while check and program data
        /// are never sent.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            UploadFormData data = e.Argument as UploadFormData;

            List<ElectrodeCoordinateBill> coordinates = new List<ElectrodeCoordinateBill>();
            List<ElectrodeGraphicFiles> graphics = new List<ElectrodeGraphicFiles>();
            List<CheckDataPacket> checkDatas = new List<CheckDataPacket>();
            List<ProgramBillPacket> programs = new List<ProgramBillPacket>();

            foreach(var item in data.UploadViews)
            {
                if(item.SelectCoordinate && item.Data.ElectrodeCoordinate != null)
                {
                    coordinates.Add(item.Data.ElectrodeCoordinate);
                }
                if(item.SelectStp && item.Data.ElectrodeGraphic != null)
                {
                    graphics.Add(item.Data.ElectrodeGraphic);
                }
                // Check data is included only when both the packet and its CheckBills list exist;
                // program data below needs ProgramBills in the same way.
                if (item.SelectCheck && item.Data.CheckDatas != null && item.Data.CheckDatas.CheckBills != null)
                {
                    checkDatas.Add(item.Data.CheckDatas);
                }
                if (item.SelectProgram && item.Data.ProgramBills != null && item.Data.ProgramBills.ProgramBills != null)
                {
                    programs.Add(item.Data.ProgramBills);
                }
            }

            if (bw.CancellationPending)
            {
                // Setting e.Cancel makes RunWorkerCompleted see Cancelled as true, so it ends
                // without showing a message.
                e.Cancel = true;
                return;
            }

            if (coordinates.Count > 0)
            {
                // This log entry is appended from the worker thread to the same Logs list that the
                // UI thread reads in LoadLogs and extends in RunWorkerCompleted.
                WorkInformation.Information.Logs.Add(new WorkInformation.Log(DateTime.Now, ElectrodeExplorerRes.Upload_Coordinates));
                RunResult ret = GalnoZo.Server.Server.ServerEntrance.UpdateElectrodeCoordinateBill(coordinates, bw, data.server);
                if (ret.Result < 0)
                {
                    WorkInformation.Information.Logs.Add(new WorkInformation.Log(DateTime.Now, ret.ResultInfo));
                    e.Result = ret.ResultInfo;
                    return;
                }
                // Only after the server call succeeds is each item stamped with its upload time
                // and written back to its original local file; the later stages follow the same
                // rule.
                foreach (var item in coordinates)
                {
                    item.UploadAt = DateTime.Now;
                    LocalFileManager.SaveDataToOriginalPath(item);
                }
            }

            if (bw.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            if (graphics.Count > 0)
            {
                WorkInformation.Information.Logs.Add(new WorkInformation.Log(DateTime.Now, ElectrodeExplorerRes.Upload_Electrode_Graphic_Files));
                RunResult ret = GalnoZo.Server.Server.ServerEntrance.UpdateElectrodeGraphicFiles(graphics, bw, data.server);
                if (ret.Result < 0)
                {
                    WorkInformation.Information.Logs.Add(new WorkInformation.Log(DateTime.Now, ret.ResultInfo));
                    e.Result = ret.ResultInfo;
                    return;
                }
                foreach (var item in graphics)
                {
                    item.UploadAt = DateTime.Now;
                    LocalFileManager.SaveDataToOriginalPath(item);
                }
            }

            if (bw.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            if (checkDatas.Count > 0)
            {
                WorkInformation.Information.Logs.Add(new WorkInformation.Log(DateTime.Now, ElectrodeExplorerRes.Upload_Check_Bills));
                RunResult ret = GalnoZo.Server.Server.ServerEntrance.UpdateCheckBill(checkDatas, bw, data.server);
                if (ret.Result < 0)
                {
                    WorkInformation.Information.Logs.Add(new WorkInformation.Log(DateTime.Now, ret.ResultInfo));
                    e.Result = ret.ResultInfo;
                    return;
                }
                foreach (var item in checkDatas)
                {
                    item.UploadAt = DateTime.Now;
                    LocalFileManager.SaveDataToOriginalPath(item);
                }
            }

            if (bw.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            if (programs.Count > 0)
            {
                WorkInformation.Information.Logs.Add(new WorkInformation.Log(DateTime.Now, ElectrodeExplorerRes.Upload_Program_Bills));
                RunResult ret = GalnoZo.Server.Server.ServerEntrance.UpdateProgramBill(programs, bw, data.server);
                if (ret.Result < 0)
                {
                    WorkInformation.Information.Logs.Add(new WorkInformation.Log(DateTime.Now, ret.ResultInfo));
                    e.Result = ret.ResultInfo;
                    return;
                }
                foreach (var item in programs)
                {
                    item.UploadAt = DateTime.Now;
                    LocalFileManager.SaveDataToOriginalPath(item);
                }
            }
        }

        private void SaveUploadDate()
        {

        }

        /// <summary>
        /// Only requests cancellation. The worker stops at its next check between stages, and
        /// RunWorkerCompleted then restores the controls.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            if(MessageBox.Show(ElectrodeExplorerRes.Are_you_sure_to_cancel, "Warning", 
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                this.backgroundWorker1.CancelAsync();
            }
            
        }

        private void lvElectrodes_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// While an upload is running, the user either confirms, which requests cancellation and
        /// lets the form close without waiting for the worker, or declines, which keeps the form
        /// open.
        /// </summary>
        private void UploadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.backgroundWorker1.IsBusy)
            {
                if (MessageBox.Show(ElectrodeExplorerRes.Are_you_sure_to_cancel, "Warning",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    this.backgroundWorker1.CancelAsync();
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// Keeps the header checkboxes aligned with their columns whenever a column is resized.
        /// </summary>
        private void lvElectrodes_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            InitMoveCKUI();
        }

        /// <summary>
        /// Sets all four kind checkboxes to the same state. Each one whose state actually changes
        /// fires its own handler, which updates the currently checked rows and redraws the marks.
        /// </summary>
        private void cbUncheck_CheckedChanged(object sender, EventArgs e)
        {
            cbSelectCoordinate.Checked = cbUnCheck.Checked;
            cbSelectCheck.Checked = cbUnCheck.Checked;
            cbSelectStp.Checked = cbUnCheck.Checked;
            cbSelectProgram.Checked = cbUnCheck.Checked;
        }
    }
}
