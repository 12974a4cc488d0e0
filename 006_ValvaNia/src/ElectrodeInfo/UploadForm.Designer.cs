namespace ValvaNia.ElectrodeInfo
{
    partial class UploadForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadForm));
            this.lvElectrodes = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colCoordinate = new System.Windows.Forms.ColumnHeader();
            this.colStp = new System.Windows.Forms.ColumnHeader();
            this.colCheckData = new System.Windows.Forms.ColumnHeader();
            this.colProgramData = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvUpdateLogs = new System.Windows.Forms.ListView();
            this.colItem = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tssLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbUnCheck = new System.Windows.Forms.CheckBox();
            this.btCancel = new System.Windows.Forms.Button();
            this.btUpload = new System.Windows.Forms.Button();
            this.cbSelectProgram = new System.Windows.Forms.CheckBox();
            this.cbSelectCheck = new System.Windows.Forms.CheckBox();
            this.cbSelectStp = new System.Windows.Forms.CheckBox();
            this.cbSelectCoordinate = new System.Windows.Forms.CheckBox();
            this.cbSelectAll = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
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
            this.lvElectrodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colCoordinate,
            this.colStp,
            this.colCheckData,
            this.colProgramData});
            this.lvElectrodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvElectrodes.FullRowSelect = true;
            this.lvElectrodes.HideSelection = false;
            this.lvElectrodes.Location = new System.Drawing.Point(0, 0);
            this.lvElectrodes.Name = "lvElectrodes";
            this.lvElectrodes.Size = new System.Drawing.Size(598, 428);
            this.lvElectrodes.SmallImageList = this.imageList1;
            this.lvElectrodes.TabIndex = 1;
            this.lvElectrodes.UseCompatibleStateImageBehavior = false;
            this.lvElectrodes.View = System.Windows.Forms.View.Details;
            this.lvElectrodes.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvElectrodes_ColumnWidthChanged);
            this.lvElectrodes.SelectedIndexChanged += new System.EventHandler(this.lvElectrodes_SelectedIndexChanged);
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 180;
            // 
            // colCoordinate
            // 
            this.colCoordinate.Text = "Coordinate";
            this.colCoordinate.Width = 85;
            // 
            // colStp
            // 
            this.colStp.Text = "Stp";
            this.colStp.Width = 85;
            // 
            // colCheckData
            // 
            this.colCheckData.Text = "Check Data";
            this.colCheckData.Width = 85;
            // 
            // colProgramData
            // 
            this.colProgramData.Text = "Program";
            this.colProgramData.Width = 85;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Mt_Electrode");
            this.imageList1.Images.SetKeyName(1, "Mt_Bom");
            this.imageList1.Images.SetKeyName(2, "Mt_Information");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 46);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvElectrodes);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvUpdateLogs);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Size = new System.Drawing.Size(890, 428);
            this.splitContainer1.SplitterDistance = 598;
            this.splitContainer1.TabIndex = 2;
            // 
            // lvUpdateLogs
            // 
            this.lvUpdateLogs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colItem,
            this.colDate});
            this.lvUpdateLogs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvUpdateLogs.HideSelection = false;
            this.lvUpdateLogs.Location = new System.Drawing.Point(0, 12);
            this.lvUpdateLogs.Name = "lvUpdateLogs";
            this.lvUpdateLogs.Size = new System.Drawing.Size(288, 416);
            this.lvUpdateLogs.TabIndex = 1;
            this.lvUpdateLogs.UseCompatibleStateImageBehavior = false;
            this.lvUpdateLogs.View = System.Windows.Forms.View.Details;
            // 
            // colItem
            // 
            this.colItem.Text = "Item";
            this.colItem.Width = 120;
            // 
            // colDate
            // 
            this.colDate.Text = "Date";
            this.colDate.Width = 150;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Update log";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 474);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(890, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tssLabel
            // 
            this.tssLabel.Name = "tssLabel";
            this.tssLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.cbUnCheck);
            this.panel1.Controls.Add(this.btCancel);
            this.panel1.Controls.Add(this.btUpload);
            this.panel1.Controls.Add(this.cbSelectProgram);
            this.panel1.Controls.Add(this.cbSelectCheck);
            this.panel1.Controls.Add(this.cbSelectStp);
            this.panel1.Controls.Add(this.cbSelectCoordinate);
            this.panel1.Controls.Add(this.cbSelectAll);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(890, 46);
            this.panel1.TabIndex = 2;
            // 
            // cbUnCheck
            // 
            this.cbUnCheck.Image = ((System.Drawing.Image)(resources.GetObject("cbUnCheck.Image")));
            this.cbUnCheck.Location = new System.Drawing.Point(98, 3);
            this.cbUnCheck.Name = "cbUnCheck";
            this.cbUnCheck.Size = new System.Drawing.Size(55, 40);
            this.cbUnCheck.TabIndex = 7;
            this.cbUnCheck.UseVisualStyleBackColor = true;
            this.cbUnCheck.CheckedChanged += new System.EventHandler(this.cbUncheck_CheckedChanged);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.Image = ((System.Drawing.Image)(resources.GetObject("btCancel.Image")));
            this.btCancel.Location = new System.Drawing.Point(797, 3);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(90, 40);
            this.btCancel.TabIndex = 6;
            this.btCancel.Text = "Cancel";
            this.btCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btUpload
            // 
            this.btUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btUpload.Image = ((System.Drawing.Image)(resources.GetObject("btUpload.Image")));
            this.btUpload.Location = new System.Drawing.Point(701, 3);
            this.btUpload.Name = "btUpload";
            this.btUpload.Size = new System.Drawing.Size(90, 40);
            this.btUpload.TabIndex = 5;
            this.btUpload.Text = "Upload";
            this.btUpload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btUpload.UseVisualStyleBackColor = true;
            this.btUpload.Click += new System.EventHandler(this.btUpload_Click);
            // 
            // cbSelectProgram
            // 
            this.cbSelectProgram.Image = ((System.Drawing.Image)(resources.GetObject("cbSelectProgram.Image")));
            this.cbSelectProgram.Location = new System.Drawing.Point(441, 3);
            this.cbSelectProgram.Name = "cbSelectProgram";
            this.cbSelectProgram.Size = new System.Drawing.Size(50, 40);
            this.cbSelectProgram.TabIndex = 4;
            this.cbSelectProgram.UseVisualStyleBackColor = true;
            this.cbSelectProgram.CheckedChanged += new System.EventHandler(this.cbSelectProgram_CheckedChanged);
            // 
            // cbSelectCheck
            // 
            this.cbSelectCheck.Image = ((System.Drawing.Image)(resources.GetObject("cbSelectCheck.Image")));
            this.cbSelectCheck.Location = new System.Drawing.Point(355, 3);
            this.cbSelectCheck.Name = "cbSelectCheck";
            this.cbSelectCheck.Size = new System.Drawing.Size(55, 40);
            this.cbSelectCheck.TabIndex = 3;
            this.cbSelectCheck.UseVisualStyleBackColor = true;
            this.cbSelectCheck.CheckedChanged += new System.EventHandler(this.cbSelectCheck_CheckedChanged);
            // 
            // cbSelectStp
            // 
            this.cbSelectStp.Image = ((System.Drawing.Image)(resources.GetObject("cbSelectStp.Image")));
            this.cbSelectStp.Location = new System.Drawing.Point(270, 3);
            this.cbSelectStp.Name = "cbSelectStp";
            this.cbSelectStp.Size = new System.Drawing.Size(50, 40);
            this.cbSelectStp.TabIndex = 2;
            this.cbSelectStp.UseVisualStyleBackColor = true;
            this.cbSelectStp.CheckedChanged += new System.EventHandler(this.cbSelectStp_CheckedChanged);
            // 
            // cbSelectCoordinate
            // 
            this.cbSelectCoordinate.Image = ((System.Drawing.Image)(resources.GetObject("cbSelectCoordinate.Image")));
            this.cbSelectCoordinate.Location = new System.Drawing.Point(188, 3);
            this.cbSelectCoordinate.Name = "cbSelectCoordinate";
            this.cbSelectCoordinate.Size = new System.Drawing.Size(50, 40);
            this.cbSelectCoordinate.TabIndex = 1;
            this.cbSelectCoordinate.UseVisualStyleBackColor = true;
            this.cbSelectCoordinate.CheckedChanged += new System.EventHandler(this.cbSelectCoordinate_CheckedChanged);
            // 
            // cbSelectAll
            // 
            this.cbSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("cbSelectAll.Image")));
            this.cbSelectAll.Location = new System.Drawing.Point(12, 3);
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.Size = new System.Drawing.Size(55, 40);
            this.cbSelectAll.TabIndex = 0;
            this.cbSelectAll.UseVisualStyleBackColor = true;
            this.cbSelectAll.CheckedChanged += new System.EventHandler(this.cbSelectAll_CheckedChanged);
            // 
            // UploadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(890, 496);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "UploadForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Upload";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UploadForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.UploadForm_FormClosed);
            this.Load += new System.EventHandler(this.UploadForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListView lvElectrodes;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.ColumnHeader colCoordinate;
        private System.Windows.Forms.ColumnHeader colStp;
        private System.Windows.Forms.ColumnHeader colCheckData;
        private System.Windows.Forms.ColumnHeader colProgramData;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView lvUpdateLogs;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ColumnHeader colItem;
        private System.Windows.Forms.ColumnHeader colDate;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tssLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbSelectAll;
        private System.Windows.Forms.CheckBox cbSelectCoordinate;
        private System.Windows.Forms.CheckBox cbSelectCheck;
        private System.Windows.Forms.CheckBox cbSelectStp;
        private System.Windows.Forms.CheckBox cbSelectProgram;
        private System.Windows.Forms.Button btUpload;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox cbUnCheck;
    }
}
