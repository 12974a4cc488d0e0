using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DormeTia.Server;
using GalnoZo.Config;
using GalnoZo.Server;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Searches the automation server's electrode list with the electrode list filter and lets the
    /// user tick the electrodes to load. After OK, SelectElectrodeInfoLists holds the ticked ones.
    /// </summary>
    public class ElectrodeInfoSearchListFrm : Form
    {
        private readonly UcElectrodeInfoFilter ucFilter;
        private readonly ListView lvElectrodes;
        private readonly Button btSearch;
        private readonly Button btOK;
        private readonly Button btCancel;

        /// <summary>The electrodes ticked when OK was pressed.</summary>
        public List<ElectrodeInformation> SelectElectrodeInfoLists { get; private set; } = new List<ElectrodeInformation>();

        public ElectrodeInfoSearchListFrm()
        {
            Text = ElectrodeExplorerRes.ElectrodeExplorer;
            ClientSize = new Size(560, 480);
            StartPosition = FormStartPosition.CenterParent;

            ucFilter = new UcElectrodeInfoFilter { Dock = DockStyle.Top, Visible = false };
            // The date pickers are bound to the filter's dates, so they start as today's range.
            ucFilter.ElectrodeListFilterDTO = new ElectrodeInfoListFilter { StartDate = DateTime.Today, EndDate = DateTime.Today.AddDays(1).AddSeconds(-1) };
            ucFilter.GetData += UcFilter_GetData;

            lvElectrodes = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, CheckBoxes = true, FullRowSelect = true };
            lvElectrodes.Columns.Add("ID", 160);
            lvElectrodes.Columns.Add(ElectrodeExplorerRes.Item, 360);

            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            btCancel = new Button { Text = Utils.ToolsRes.Cancel, DialogResult = DialogResult.Cancel };
            // OK has no DialogResult of its own. BtOK_Click sets it after collecting the ticked
            // rows, so pressing Enter through AcceptButton also collects them.
            btOK = new Button { Text = Utils.ToolsRes.OK };
            btSearch = new Button { Text = ElectrodeExplorerRes.Select };
            btOK.Click += BtOK_Click;
            // Search only shows the filter. The query runs when the filter raises GetData.
            btSearch.Click += (s, e) => ucFilter.Visible = true;
            bottom.Controls.Add(btCancel);
            bottom.Controls.Add(btOK);
            bottom.Controls.Add(btSearch);

            // Docked controls added later are laid out first. The filled list is added first, so
            // it gets only the space the filter and the button bar leave.
            Controls.Add(lvElectrodes);
            Controls.Add(ucFilter);
            Controls.Add(bottom);
            AcceptButton = btOK;
            CancelButton = btCancel;

            ucFilter.Init();
        }

        /// <summary>The filter's OK: asks the server for the electrodes that pass the filter.</summary>
        private void UcFilter_GetData(object sender, EventArgs e)
        {
            // The filter passes its filter object as sender. Any other sender makes this cast
            // throw.
            var filter = (ElectrodeInfoListFilter)sender;
            var result = Server.ServerEntrance.GetElectrodeInfoList(filter, ConfigData.Config.DefaultAutomationServerConfig);
            // A negative Result is a failure. Its text is shown and the list keeps the rows it
            // had.
            if (result.Result < 0)
            {
                MessageBox.Show(result.ResultInfo);
                return;
            }
            // A null list clears the rows.
            ShowElectrodes(result.Tag ?? new List<ElectrodeInformation>());
        }

        private void ShowElectrodes(List<ElectrodeInformation> electrodes)
        {
            lvElectrodes.BeginUpdate();
            lvElectrodes.Items.Clear();
            foreach (var electrode in electrodes)
            {
                var item = lvElectrodes.Items.Add(electrode.BarcodeId);
                item.SubItems.Add(electrode.ShowInfo ?? electrode.PoleName);
                item.Tag = electrode;
            }
            lvElectrodes.EndUpdate();
        }

        private void BtOK_Click(object sender, EventArgs e)
        {
            // A new list is made on each OK, so a list taken after an earlier OK stays as it was.
            SelectElectrodeInfoLists = new List<ElectrodeInformation>();
            foreach (ListViewItem item in lvElectrodes.CheckedItems)
            {
                SelectElectrodeInfoLists.Add((ElectrodeInformation)item.Tag);
            }
            DialogResult = DialogResult.OK;
        }
    }
}
