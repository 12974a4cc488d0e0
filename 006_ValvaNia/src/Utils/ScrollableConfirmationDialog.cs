/*
 * Asks a yes/no question in a resizable modal window that shows a message with a count and a
 * read-only, scrollable list of detail lines. Confirm cleans the detail lines and finds the
 * working area of the owner's screen. It passes both to the private constructor, which sizes the
 * window to that area and lays out the label, the list and the buttons. The dialog is shown
 * modally and disposed once it returns, so callers only see the DialogResult.
 */
namespace ValvaNia.Utils
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    #endregion

    internal sealed class ScrollableConfirmationDialog : Form
    {
        private ScrollableConfirmationDialog(string title, string message,
            IList<string> details, Rectangle workingArea)
        {
            Text = title;
            ShowIcon = false;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.Sizable;
            AutoScaleMode = AutoScaleMode.Font;

            // Width and height are the screen's working area minus a margin, clamped to 360–520
            // and 280–560; e.g. a 1920 by 1040 area gives 520 by 560, and a 400-pixel-wide area
            // gives 360 rather than 320.
            Int32 width = Math.Min(520, Math.Max(360, workingArea.Width - 80));
            Int32 height = Math.Min(560, Math.Max(280, workingArea.Height - 120));
            ClientSize = new Size(width, height);
            MinimumSize = new Size(Math.Min(420, width), Math.Min(320, height));

            TableLayoutPanel root = new TableLayoutPanel
            {
                ColumnCount = 1,
                RowCount = 3,
                Dock = DockStyle.Fill,
                Padding = new Padding(12)
            };
            root.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            root.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // The middle row takes all space left by the auto-sized label and button rows, so
            // resizing the window only grows or shrinks the list.
            root.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            root.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            Label label = new Label
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                Margin = new Padding(0, 0, 0, 8),
                Text = message + " (" + details.Count + ")"
            };

            TextBox list = new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = true,
                ReadOnly = true,
                WordWrap = false,
                ScrollBars = ScrollBars.Both,
                BackColor = SystemColors.Window,
                Text = string.Join(Environment.NewLine, details)
            };

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.RightToLeft,
                WrapContents = false,
                Margin = new Padding(0, 8, 0, 0)
            };

            Button noButton = new Button
            {
                AutoSize = true,
                DialogResult = DialogResult.No,
                MinimumSize = new Size(84, 28),
                Text = ToolsRes.No
            };

            Button yesButton = new Button
            {
                AutoSize = true,
                DialogResult = DialogResult.Yes,
                MinimumSize = new Size(84, 28),
                Text = ToolsRes.Yes
            };

            // With RightToLeft flow the first control added sits at the right edge, so No ends up
            // rightmost and Yes to its left.
            buttonPanel.Controls.Add(noButton);
            buttonPanel.Controls.Add(yesButton);
            root.Controls.Add(label, 0, 0);
            root.Controls.Add(list, 0, 1);
            root.Controls.Add(buttonPanel, 0, 2);

            Controls.Add(root);
            // Enter picks Yes and Escape picks No, and ShowDialog returns the matching
            // DialogResult.
            AcceptButton = yesButton;
            CancelButton = noButton;
        }
        #region Public Methods and Operators

        public static DialogResult Confirm(IWin32Window owner, string title, string message,
            IEnumerable<string> details)
        {
            // Null details give an empty list. Otherwise null, empty and whitespace-only lines are
            // dropped and the rest are copied into a list once, so the constructor's Count and
            // Join see the same items.
            List<string> detailItems = details == null
                ? new List<string>()
                : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(details,
                    item => !string.IsNullOrWhiteSpace(item)));
            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            // The primary screen is only a fallback; when the owner is a Control, the screen
            // showing it supplies the working area instead.
            Control ownerControl = owner as Control;
            if (ownerControl != null)
            {
                workingArea = Screen.FromControl(ownerControl).WorkingArea;
            }

            using (ScrollableConfirmationDialog dialog = new ScrollableConfirmationDialog(title, message,
                detailItems, workingArea))
            {
                return owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner);
            }
        }
        #endregion
    }
}
