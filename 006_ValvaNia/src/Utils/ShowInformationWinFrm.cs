/*
 * Keeps one shared, topmost text window that collects log messages. ShowInfo creates the window on
 * first use, stores it in the static field, and appends text through WriteLine, which rebuilds the
 * box from TotalInfo and shows the form. Closing the form clears the static field, so the next
 * ShowInfo opens a fresh, empty window. CloseFrm only drops the static reference.
 */
using PelvaLio.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ValvaNia.Utils
{
    public class ShowInformationWinFrm : Form
    {
        /// <summary>
        /// The single live window; null means the next ShowInfo must create one.
        /// </summary>
        public static ShowInformationWinFrm showInformationWinFrm;

        private System.ComponentModel.IContainer components = null;
        private TextBox tbInfo;

        public static void ShowInfo(string[] msg)
        {
            // The lines are joined into one block, so they arrive as a single write.
            ShowInfo(string.Join(Environment.NewLine, msg));
        }

        public static void ShowInfo(string log)
        {
            // Null or empty text is ignored and does not open a window.
            if (string.IsNullOrEmpty(log))
                return;
            if (showInformationWinFrm == null) {
                showInformationWinFrm = new ShowInformationWinFrm();
            }
            showInformationWinFrm.WriteLine(log);
        }

        public static void CloseFrm()
        {
            if (showInformationWinFrm != null)
            {
                showInformationWinFrm = null;
            }
        }

        /// <summary>
        /// Holds all text written so far, because each write replaces the whole box content.
        /// </summary>
        private string TotalInfo { get; set; }

        public ShowInformationWinFrm()
        {
            InitializeComponent();
        }

        private void ShowInformationWinFrm_Load(object sender, EventArgs e)
        {
            Text = ToolsRes.Information;
            //顯示具有橙色方塊的 ICON
            Icon = Resources.lanrelor_orange;
            //視窗最上層
            TopMost = true;
        }

        private void ShowInformationWinFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A form closed after Show() is disposed, so the reference is cleared to force a new
            // one next time.
            showInformationWinFrm = null;
        }

        public void WriteLine(string log)
        {
            // For example, writing "a" and then "b" leaves "a", newline, "b", newline.
            TotalInfo += log + Environment.NewLine;
            tbInfo.Text = TotalInfo;
            Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tbInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // tbInfo
            // 
            this.tbInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbInfo.Location = new System.Drawing.Point(0, 0);
            this.tbInfo.Multiline = true;
            this.tbInfo.Name = "tbInfo";
            this.tbInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbInfo.Size = new System.Drawing.Size(800, 450);
            this.tbInfo.TabIndex = 0;
            // 
            // ShowInformationWinFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.tbInfo);
            this.Name = "ShowInformationWinFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ShowInformationWinFrm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ShowInformationWinFrm_FormClosing);
            this.Load += new System.EventHandler(this.ShowInformationWinFrm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
