namespace ValvaNia.ElectrodeInfo
{
    partial class UcElectrodeInfoFilter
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcElectrodeInfoFilter));
            this.label1 = new System.Windows.Forms.Label();
            this.tbKeyword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dateTimeStart = new System.Windows.Forms.DateTimePicker();
            this.dateTimeEnd = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbState = new System.Windows.Forms.ComboBox();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.rbToday = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbLastMonth = new System.Windows.Forms.RadioButton();
            this.rbThisMonth = new System.Windows.Forms.RadioButton();
            this.rbLastWeek = new System.Windows.Forms.RadioButton();
            this.rbThisWeek = new System.Windows.Forms.RadioButton();
            this.rbYesterday = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbKeyword
            // 
            resources.ApplyResources(this.tbKeyword, "tbKeyword");
            this.tbKeyword.Name = "tbKeyword";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // dateTimeStart
            // 
            resources.ApplyResources(this.dateTimeStart, "dateTimeStart");
            this.dateTimeStart.Name = "dateTimeStart";
            // 
            // dateTimeEnd
            // 
            resources.ApplyResources(this.dateTimeEnd, "dateTimeEnd");
            this.dateTimeEnd.Name = "dateTimeEnd";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cmbState
            // 
            this.cmbState.FormattingEnabled = true;
            resources.ApplyResources(this.cmbState, "cmbState");
            this.cmbState.Name = "cmbState";
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // rbToday
            // 
            resources.ApplyResources(this.rbToday, "rbToday");
            this.rbToday.Name = "rbToday";
            this.rbToday.UseVisualStyleBackColor = true;
            this.rbToday.CheckedChanged += new System.EventHandler(this.btn_day_click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.rbLastMonth);
            this.panel1.Controls.Add(this.rbThisMonth);
            this.panel1.Controls.Add(this.rbLastWeek);
            this.panel1.Controls.Add(this.rbThisWeek);
            this.panel1.Controls.Add(this.rbYesterday);
            this.panel1.Controls.Add(this.rbToday);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rbLastMonth
            // 
            resources.ApplyResources(this.rbLastMonth, "rbLastMonth");
            this.rbLastMonth.Name = "rbLastMonth";
            this.rbLastMonth.TabStop = true;
            this.rbLastMonth.UseVisualStyleBackColor = true;
            this.rbLastMonth.CheckedChanged += new System.EventHandler(this.btn_day_click);
            // 
            // rbThisMonth
            // 
            resources.ApplyResources(this.rbThisMonth, "rbThisMonth");
            this.rbThisMonth.Checked = true;
            this.rbThisMonth.Name = "rbThisMonth";
            this.rbThisMonth.TabStop = true;
            this.rbThisMonth.UseVisualStyleBackColor = true;
            this.rbThisMonth.CheckedChanged += new System.EventHandler(this.btn_day_click);
            // 
            // rbLastWeek
            // 
            resources.ApplyResources(this.rbLastWeek, "rbLastWeek");
            this.rbLastWeek.Name = "rbLastWeek";
            this.rbLastWeek.TabStop = true;
            this.rbLastWeek.UseVisualStyleBackColor = true;
            this.rbLastWeek.CheckedChanged += new System.EventHandler(this.btn_day_click);
            // 
            // rbThisWeek
            // 
            resources.ApplyResources(this.rbThisWeek, "rbThisWeek");
            this.rbThisWeek.Name = "rbThisWeek";
            this.rbThisWeek.TabStop = true;
            this.rbThisWeek.UseVisualStyleBackColor = true;
            this.rbThisWeek.CheckedChanged += new System.EventHandler(this.btn_day_click);
            // 
            // rbYesterday
            // 
            resources.ApplyResources(this.rbYesterday, "rbYesterday");
            this.rbYesterday.Name = "rbYesterday";
            this.rbYesterday.TabStop = true;
            this.rbYesterday.UseVisualStyleBackColor = true;
            this.rbYesterday.CheckedChanged += new System.EventHandler(this.btn_day_click);
            // 
            // UcElectrodeInfoFilter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.cmbState);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dateTimeEnd);
            this.Controls.Add(this.dateTimeStart);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbKeyword);
            this.Name = "UcElectrodeInfoFilter";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbKeyword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dateTimeStart;
        private System.Windows.Forms.DateTimePicker dateTimeEnd;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbState;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.RadioButton rbToday;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbYesterday;
        private System.Windows.Forms.RadioButton rbLastMonth;
        private System.Windows.Forms.RadioButton rbThisMonth;
        private System.Windows.Forms.RadioButton rbLastWeek;
        private System.Windows.Forms.RadioButton rbThisWeek;
    }
}
