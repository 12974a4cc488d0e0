using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Lets the user tick the named workpieces to draw (the ones already chosen start ticked).
    /// OK returns the ticked items in SelectedWorkpieces; "Manual" closes with ManualRequested set
    /// so the caller falls back to picking the part by hand.
    /// </summary>
    internal sealed class QuickWorkpieceSelectionDialog : Form
    {
        private readonly List<QuickWorkpieceItem> _workpieces;
        private readonly CheckedListBox _list = new CheckedListBox();

        public bool ManualRequested { get; private set; }

        public List<QuickWorkpieceItem> SelectedWorkpieces { get; private set; } = new List<QuickWorkpieceItem>();

        public QuickWorkpieceSelectionDialog(List<QuickWorkpieceItem> workpieces, List<QuickWorkpieceItem> selected, int unmatchedElectrodeCount)
        {
            // A null list is treated as empty, so the form still opens with no rows.
            _workpieces = workpieces ?? new List<QuickWorkpieceItem>();
            Text = ElectrodeDrawingRes.Quick_select_workpiece;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(420, 360);

            var info = new Label
            {
                Dock = DockStyle.Top,
                Height = 24,
                Text = unmatchedElectrodeCount > 0 ? "Electrodes without a workpiece: " + unmatchedElectrodeCount : string.Empty,
            };
            _list.Dock = DockStyle.Fill;
            _list.CheckOnClick = true;
            foreach (var item in _workpieces)
            {
                // Rows follow _workpieces order, so a checked index maps straight back to its
                // item. Contains uses item equality to decide the initial tick.
                _list.Items.Add(item.DisplayText, selected != null && selected.Contains(item));
            }

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK" };
            var manual = new Button { Text = "Manual" };
            ok.Click += (s, e) =>
            {
                // Ticking rows 0 and 2 of three returns the first and third items in that order.
                SelectedWorkpieces = _list.CheckedIndices.Cast<int>().Select(i => _workpieces[i]).ToList();
                DialogResult = DialogResult.OK;
            };
            manual.Click += (s, e) =>
            {
                ManualRequested = true;
                // Manual also closes as Cancel, and only ManualRequested tells it apart from a
                // plain cancel.
                DialogResult = DialogResult.Cancel;
            };
            // The right-to-left flow puts Cancel at the right edge, then OK, then Manual.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            buttons.Controls.Add(manual);
            AcceptButton = ok;
            CancelButton = cancel;

            // Docking lays out the last-added control first, so the buttons and the label take
            // their edges and the list, added first, fills what remains.
            Controls.Add(_list);
            Controls.Add(info);
            Controls.Add(buttons);
        }
    }
}
