namespace ValvaNia.ElectrodeInfo
{
    partial class BatchCheckPointResultForm
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchCheckPointResultForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvElectrodes = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colState = new System.Windows.Forms.ColumnHeader();
            this.ContextMenuA = new System.Windows.Forms.ContextMenuStrip(this.components);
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
            this.tsStyleSizeAndcolor = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.ts3d = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.ContextMenuA.SuspendLayout();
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
            this.splitContainer1.Panel1.Controls.Add(this.lvElectrodes);
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            // 
            // lvElectrodes
            // 
            this.lvElectrodes.CheckBoxes = true;
            this.lvElectrodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colName,
            this.colState});
            this.lvElectrodes.ContextMenuStrip = this.ContextMenuA;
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
            // ContextMenuA
            // 
            this.ContextMenuA.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSelectAll});
            this.ContextMenuA.Name = "contextMenuStrip1";
            resources.ApplyResources(this.ContextMenuA, "ContextMenuA");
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
            this.tsDelete,
            this.tsStyleSizeAndcolor,
            this.ts3d});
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
            this.tsDetailedInformation.Click += new System.EventHandler(this.tsDetailedInformation_Click);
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
            // tsStyleSizeAndcolor
            // 
            this.tsStyleSizeAndcolor.Image = global::ValvaNia.Properties.Resources.Mt_Print;
            resources.ApplyResources(this.tsStyleSizeAndcolor, "tsStyleSizeAndcolor");
            this.tsStyleSizeAndcolor.Name = "tsStyleSizeAndcolor";
            this.tsStyleSizeAndcolor.Click += new System.EventHandler(this.tsStyleSizeAndcolor_Click);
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
            // ts3d
            // 
            this.ts3d.Image = global::ValvaNia.Properties.Resources.Mt_Print;
            resources.ApplyResources(this.ts3d, "ts3d");
            this.ts3d.Name = "ts3d";
            this.ts3d.Click += new System.EventHandler(this.ts3d_Click);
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
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GenerateCheckPointOptionForm_FormClosed);
            this.Load += new System.EventHandler(this.GenerateCheckPointOptionForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ContextMenuA.ResumeLayout(false);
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
        #endregion
    }
}
