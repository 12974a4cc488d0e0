using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DormeTia;
using GalnoZo.Config;
using NXOpen;
using ValvaNia.ElectrodeCheckPoint;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// The batch point-check window: lists the electrodes, shows the attributes of the selected
    /// one, and creates the check points of every ticked electrode part in turn. A row ends
    /// marked ✓ when its check points were created and saved, X otherwise (the reason is its
    /// tool tip).
    /// </summary>
    public class BatchCheckPointForm : Form
    {
        private readonly ListView lvElectrodes;
        private readonly ListView lvProperties;
        private readonly ToolStripButton tsSelectAll;
        private readonly ToolStripButton tsCheckPoint;

        /// <summary>The part the electrodes were made from; it becomes the work part again on close.</summary>
        public Part MakeElectrodesPart { get; set; }

        /// <summary>The electrodes listed.</summary>
        public List<ElectrodeInfoData> Electrodes { get; set; }

        public BatchCheckPointForm()
        {
            Text = ElectrodeExplorerRes.Check_Point;
            ClientSize = new Size(720, 480);
            Icon = PelvaLio.Properties.Resources.lanrelor_orange;

            var toolStrip = new ToolStrip();
            tsSelectAll = new ToolStripButton(ElectrodeExplorerRes.Select_All);
            tsCheckPoint = new ToolStripButton(ElectrodeExplorerRes.Check_Point);
            tsSelectAll.Click += TsSelectAll_Click;
            tsCheckPoint.Click += TsCheckPoint_Click;
            toolStrip.Items.Add(tsSelectAll);
            toolStrip.Items.Add(tsCheckPoint);

            var split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 360 };
            lvElectrodes = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, CheckBoxes = true, FullRowSelect = true, HideSelection = false, ShowItemToolTips = true };
            lvElectrodes.Columns.Add("ID", 140);
            lvElectrodes.Columns.Add(ElectrodeExplorerRes.Item, 160);
            lvElectrodes.Columns.Add("", 40);
            lvElectrodes.SelectedIndexChanged += LvElectrodes_SelectedIndexChanged;
            lvProperties = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };
            split.Panel1.Controls.Add(lvElectrodes);
            split.Panel2.Controls.Add(lvProperties);

            Controls.Add(split);
            Controls.Add(toolStrip);
            Load += BatchCheckPointForm_Load;
            FormClosed += BatchCheckPointForm_FormClosed;
        }

        private void BatchCheckPointForm_Load(object sender, EventArgs e)
        {
            lvElectrodes.Items.Clear();
            if (Electrodes == null) return;
            foreach (ElectrodeInfoData electrode in Electrodes)
            {
                if (electrode.Attribute == null) continue;
                var item = lvElectrodes.Items.Add(electrode.Attribute.Electorde_ID);
                item.SubItems.Add(electrode.Attribute.Object_Name ?? string.Empty);
                item.SubItems.Add(string.Empty);
                item.Checked = true;
                item.Tag = electrode;
            }
        }

        private void LvElectrodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvElectrodes.SelectedItems.Count < 1) return;
            var electrode = (ElectrodeInfoData)lvElectrodes.SelectedItems[0].Tag;
            LoadProperties(electrode.Attribute, lvProperties);
        }

        private void TsSelectAll_Click(object sender, EventArgs e)
        {
            // Ticks every row, or clears them all when every row is already ticked.
            bool check = lvElectrodes.Items.Cast<ListViewItem>().Any(item => !item.Checked);
            foreach (ListViewItem item in lvElectrodes.Items)
            {
                item.Checked = check;
            }
        }

        private void TsCheckPoint_Click(object sender, EventArgs e)
        {
            string probeStylus = ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.DefaultProbeStylus;
            foreach (ListViewItem item in lvElectrodes.CheckedItems.Cast<ListViewItem>().ToList())
            {
                var electrode = (ElectrodeInfoData)item.Tag;
                if (electrode.ElectrodePart == null)
                {
                    MarkRow(item, false, ElectrodeExplorerRes.Please_select_the_electrode_has_part);
                    continue;
                }
                // Each row runs on its electrode part as the work part, as the single check does.
                Utils.PubTools.SetWorkPart(electrode.ElectrodePart);
                GalnoZo.RunResult result = ElectordeCheckPoint.CheckPoint(electrode.ElectrodePart, probeStylus, false);
                // Check points are saved only when the check dialog is accepted, which returns 1.
                MarkRow(item, result.Result > 0, result.ResultInfo);
            }
        }

        private static void MarkRow(ListViewItem item, bool succeeded, string info)
        {
            item.SubItems[2].Text = succeeded ? "✓" : "X";
            item.BackColor = succeeded ? Color.White : Color.Red;
            item.ToolTipText = info ?? string.Empty;
        }

        private void BatchCheckPointForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (MakeElectrodesPart != null)
            {
                Utils.PubTools.SetWorkPart(MakeElectrodesPart);
            }
        }

        /// <summary>
        /// Lists the public properties of item that carry a MultilingualAttribute, by their
        /// display names in ColumnComparer order, with their values (a DateTime.MinValue shows as
        /// blank). The two columns are added when the list has none.
        /// </summary>
        public static void LoadProperties(object item, ListView listView)
        {
            if (listView.Columns.Count < 1)
            {
                listView.Columns.Add(ElectrodeExplorerRes.Item, 120);
                listView.Columns.Add(ElectrodeExplorerRes.Value, 200);
            }
            listView.Items.Clear();
            if (item == null) return;

            var columnPropertys = new List<ColumnPropertyInfo>();
            foreach (PropertyInfo info in item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (info.GetCustomAttribute(typeof(MultilingualAttribute)) != null)
                {
                    columnPropertys.Add(new ColumnPropertyInfo(info, GalnoZo.PubClass.GetItemDispName(info)));
                }
            }
            columnPropertys.Sort(new ColumnComparer());
            foreach (ColumnPropertyInfo columnProperty in columnPropertys)
            {
                object v = columnProperty.Info.GetValue(item);
                string value = string.Empty;
                if (v != null && (!(v is DateTime) || (DateTime)v != DateTime.MinValue))
                {
                    value = v.ToString();
                }
                var row = listView.Items.Add(columnProperty.Display);
                if (!string.IsNullOrEmpty(value))
                {
                    row.SubItems.Add(value);
                }
            }
        }
    }
}
