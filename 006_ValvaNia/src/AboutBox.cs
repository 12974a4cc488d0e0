using System;
using System.Drawing;
using System.Windows.Forms;
using ValvaNia.About;

namespace ValvaNia
{
    /// <summary>
    /// The add-in's About window (menu action Mt_About_Ims): the software's title, the version of
    /// the add-in's assemblies and the copyright line, with the texts of AboutRes.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Text = AboutRes.About_Pritarix_Software__.Trim();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 140);

            var info = new Label
            {
                AutoSize = false,
                Location = new Point(12, 12),
                Size = new Size(336, 80),
                Text = Text + Environment.NewLine
                    + AboutRes.Version + ": " + typeof(AboutBox).Assembly.GetName().Version + Environment.NewLine
                    + AboutRes.Copyright
            };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(273, 105), Size = new Size(75, 23) };
            Controls.Add(info);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
