namespace ValvaNia.ElectrodeInfo {
    partial class OperationSelectionForm {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改此
        /// 方法的內容。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OperationSelectionForm));
            this.cbPart = new System.Windows.Forms.CheckBox();
            this.cbPDF = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ctOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.cbOverwrite = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbPart
            // 
            resources.ApplyResources(this.cbPart, "cbPart");
            this.cbPart.Name = "cbPart";
            this.cbPart.UseVisualStyleBackColor = true;
            // 
            // cbPDF
            // 
            resources.ApplyResources(this.cbPDF, "cbPDF");
            this.cbPDF.Name = "cbPDF";
            this.cbPDF.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ctOK);
            this.panel1.Controls.Add(this.btCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // ctOK
            // 
            resources.ApplyResources(this.ctOK, "ctOK");
            this.ctOK.Name = "ctOK";
            this.ctOK.UseVisualStyleBackColor = true;
            this.ctOK.Click += new System.EventHandler(this.ctOK_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // cbOverwrite
            // 
            resources.ApplyResources(this.cbOverwrite, "cbOverwrite");
            this.cbOverwrite.Name = "cbOverwrite";
            this.cbOverwrite.UseVisualStyleBackColor = true;
            // 
            // OperationSelectionForm
            // 
            this.AcceptButton = this.ctOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.cbPDF);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.cbPart);
            this.Controls.Add(this.cbOverwrite);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OperationSelectionForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OperationSelectionForm_FormClosed);
            this.Load += new System.EventHandler(this.OperationSelectionForm_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox cbPart;
        private System.Windows.Forms.CheckBox cbPDF;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button ctOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.CheckBox cbOverwrite;
    }
}
