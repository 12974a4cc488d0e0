namespace GalnoZo.Config
{
    partial class ConfigForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btCancel = new System.Windows.Forms.Button();
            this.btEnter = new System.Windows.Forms.Button();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpMainAttributes = new System.Windows.Forms.TabPage();
            this.tcSub = new System.Windows.Forms.TabControl();
            this.tpAttributesLibrary = new System.Windows.Forms.TabPage();
            this.tcSubLibrary = new System.Windows.Forms.TabControl();
            this.panel1.SuspendLayout();
            this.tcMain.SuspendLayout();
            this.tpMainAttributes.SuspendLayout();
            this.tpAttributesLibrary.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btCancel);
            this.panel1.Controls.Add(this.btEnter);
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
            resources.ApplyResources(this.tcMain, "tcMain");
            this.tcMain.Controls.Add(this.tpMainAttributes);
            this.tcMain.Multiline = true;
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.SelectedIndexChanged += new System.EventHandler(this.tcMain_SelectedIndexChanged);
            // 
            // tpMainAttributes
            // 
            resources.ApplyResources(this.tpMainAttributes, "tpMainAttributes");
            this.tpMainAttributes.Controls.Add(this.tcSub);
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
            // tpAttributesLibrary
            // 
            resources.ApplyResources(this.tpAttributesLibrary, "tpAttributesLibrary");
            this.tpAttributesLibrary.Controls.Add(this.tcSubLibrary);
            this.tpAttributesLibrary.Name = "tpAttributesLibrary";
            this.tpAttributesLibrary.UseVisualStyleBackColor = true;
            // 
            // tcSubLibrary
            // 
            resources.ApplyResources(this.tcSubLibrary, "tcSubLibrary");
            this.tcSubLibrary.Name = "tcSubLibrary";
            this.tcSubLibrary.SelectedIndex = 0;
            this.tcSubLibrary.SelectedIndexChanged += new System.EventHandler(this.tcSubLibrary_SelectedIndexChanged);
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
            this.tpAttributesLibrary.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btEnter;
        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tpMainAttributes;
        private System.Windows.Forms.TabControl tcSub;
        private System.Windows.Forms.TabPage tpAttributesLibrary;
        private System.Windows.Forms.TabControl tcSubLibrary;
    }
}
