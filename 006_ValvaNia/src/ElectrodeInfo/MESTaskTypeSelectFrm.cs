using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DormeTia;
using DormeTia.Server;
using GalnoZo;
using GalnoZo.Config;
using GalnoZo.Server;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Lets the user pick the MES task (tooling task or part production task, as the system
    /// config's MESTaskType says) that a mould's electrode material bill is filed under.
    /// </summary>
    public class MESTaskTypeSelectFrm : Form
    {
        private readonly ListView lvTasks;
        private readonly List<MESTaskInfo> tasks;
        private readonly List<PropertyInfo> columns;

        /// <summary>
        /// The task picked with OK; null when the window was cancelled.
        /// </summary>
        public MESTaskInfo SelectedTask { get; private set; }

        public MESTaskTypeSelectFrm(List<MESTaskInfo> taskInfos)
        {
            tasks = taskInfos ?? new List<MESTaskInfo>();
            // Columns: the properties marked visible by ShowOnColumn, in their column order.
            columns = typeof(MESTaskInfo).GetProperties()
                .Select(p => new { Property = p, Column = p.GetCustomAttribute<ShowOnColumnAttribute>() })
                .Where(c => c.Column != null && c.Column.Visible)
                .OrderBy(c => c.Column.ColumnIndex)
                .Select(c => c.Property)
                .ToList();

            Text = PubClass.GetItemDispName(typeof(MESTaskTypeEnum).GetField(ConfigData.Config.MESTaskType.ToString()));
            StartPosition = FormStartPosition.CenterScreen;
            Width = 720;
            Height = 420;

            lvTasks = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                MultiSelect = false,
                HideSelection = false
            };
            foreach (var property in columns)
            {
                var column = property.GetCustomAttribute<ShowOnColumnAttribute>();
                lvTasks.Columns.Add(PubClass.GetItemDispName(property), column.ColumnWidth);
            }
            foreach (var task in tasks)
            {
                var values = columns.Select(p => Convert.ToString(p.GetValue(task)) ?? string.Empty).ToArray();
                lvTasks.Items.Add(new ListViewItem(values) { Tag = task });
            }
            lvTasks.DoubleClick += (s, e) => Confirm();

            var btOK = new Button { Text = "OK", Dock = DockStyle.Right, Width = 90 };
            btOK.Click += (s, e) => Confirm();
            var btCancel = new Button { Text = "Cancel", Dock = DockStyle.Right, Width = 90, DialogResult = DialogResult.Cancel };
            var panel = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            panel.Controls.Add(btOK);
            panel.Controls.Add(btCancel);

            Controls.Add(lvTasks);
            Controls.Add(panel);
            AcceptButton = btOK;
            CancelButton = btCancel;
        }

        private void Confirm()
        {
            if (lvTasks.SelectedItems.Count == 0) return;
            SelectedTask = (MESTaskInfo)lvTasks.SelectedItems[0].Tag;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Reads the mould's MES tasks of the configured type from the automation server and lets
        /// the user pick one. Returns null when the query fails, no task is found or the user
        /// cancels.
        /// </summary>
        public static MESTaskInfo GetMESTaakInfo(string mouldId)
        {
            var server = ConfigData.Config.DefaultAutomationServerConfig;
            var result = ConfigData.Config.MESTaskType == MESTaskTypeEnum.ProductionTask
                ? Server.ServerEntrance.GetProductionTaskInfos(mouldId, server)
                : Server.ServerEntrance.GetToolingTaskInfos(mouldId, server);
            if (result == null || result.Result < 0 || result.Tag == null || result.Tag.Count == 0)
            {
                MessageBox.Show(result?.ResultInfo ?? string.Empty);
                return null;
            }

            using (var frm = new MESTaskTypeSelectFrm(result.Tag))
            {
                return frm.ShowDialog() == DialogResult.OK ? frm.SelectedTask : null;
            }
        }
    }
}
