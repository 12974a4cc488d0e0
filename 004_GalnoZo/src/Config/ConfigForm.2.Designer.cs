namespace GalnoZo.Config
{
    partial class ConfigForm
    {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btEnter;
        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tpMainAttributes;
        private System.Windows.Forms.TabControl tcSub;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btCancel = new System.Windows.Forms.Button();
            this.btEnter = new System.Windows.Forms.Button();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpMainAttributes = new System.Windows.Forms.TabPage();
            this.tcSub = new System.Windows.Forms.TabControl();
            this.panel1.SuspendLayout();
            this.tcMain.SuspendLayout();
            this.tpMainAttributes.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btCancel);
            this.panel1.Controls.Add(this.btEnter);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btEnter
            // 
            resources.ApplyResources(this.btEnter, "btEnter");
            this.btEnter.Name = "btEnter";
            this.btEnter.UseVisualStyleBackColor = true;
            this.btEnter.Click += new System.EventHandler(this.btEnter_Click);
            // 
            // tcMain
            // 
            this.tcMain.Controls.Add(this.tpMainAttributes);
            resources.ApplyResources(this.tcMain, "tcMain");
            this.tcMain.Multiline = true;
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.SelectedIndexChanged += new System.EventHandler(this.tcMain_SelectedIndexChanged);
            // 
            // tpMainAttributes
            // 
            this.tpMainAttributes.Controls.Add(this.tcSub);
            resources.ApplyResources(this.tpMainAttributes, "tpMainAttributes");
            this.tpMainAttributes.Name = "tpMainAttributes";
            this.tpMainAttributes.UseVisualStyleBackColor = true;
            // 
            // tcSub
            // 
            resources.ApplyResources(this.tcSub, "tcSub");
            this.tcSub.Multiline = true;
            this.tcSub.Name = "tcSub";
            this.tcSub.SelectedIndex = 0;
            this.tcSub.SelectedIndexChanged += new System.EventHandler(this.tcSub_SelectedIndexChanged);
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.btEnter;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.tcMain);
            this.Controls.Add(this.panel1);
            this.Name = "ConfigForm";
            this.Load += new System.EventHandler(this.ConfigForm_Load);
            this.panel1.ResumeLayout(false);
            this.tcMain.ResumeLayout(false);
            this.tpMainAttributes.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
