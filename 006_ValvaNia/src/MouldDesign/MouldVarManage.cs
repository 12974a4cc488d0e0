using GalnoZo;
using GalnoZo.Config;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ValvaNia.Utils;
using UI = NXOpen.UI;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// 模具初始化 (menu action Mt_Mould_Init): the mould variables of the settings
    /// (MouldDesignConfig.MouldVarConfigs, e.g. MouldId, Client) are shown with their values for the
    /// work part and, on OK, written to the work part as attributes, where the mould design
    /// commands read them (PropertyTool.GetMouldId reads MouldId).
    /// </summary>
    public static class MouldVarManage
    {
        public static void Main()
        {
            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, PartListRes.Please_Open_A_Part);
                return;
            }
            MouldDesignConfig designConfig = ConfigData.Config.MouldDesignConfigs.FirstOrDefault();
            // Without a mould design config or its variable list, the default variables are used.
            List<MouldVarConfig> vars = designConfig?.MouldVarConfigs ?? ConfigData.InitMouldVarConfigs();

            // Both the form and the grid are disposed when the dialog closes, whether OK was
            // pressed or not.
            using (var form = new Form())
            using (var grid = new DataGridView())
            {
                form.Text = PelvaLio.Language.ResourceManager.GetString("Mt_Mould_Init");
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ClientSize = new System.Drawing.Size(420, 300);
                grid.Dock = DockStyle.Fill;
                grid.AllowUserToAddRows = false;
                grid.AllowUserToDeleteRows = false;
                grid.RowHeadersVisible = false;
                grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                grid.Columns.Add("Name", typeof(MouldVarConfig).GetProperty(nameof(MouldVarConfig.AttributesName)).GetItemDispName());
                grid.Columns.Add("Value", typeof(MouldVarConfig).GetProperty(nameof(MouldVarConfig.AttributesValue)).GetItemDispName());
                // Only the values can be edited. The names become the attribute titles.
                grid.Columns[0].ReadOnly = true;
                // A blank name could not be an attribute title, so it gets no row.
                foreach (MouldVarConfig item in vars.Where(v => !string.IsNullOrWhiteSpace(v.AttributesName)))
                {
                    grid.Rows.Add(item.AttributesName, GetValue(workPart, item));
                }

                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                var cancel = new Button { Text = ToolsRes.Cancel, DialogResult = DialogResult.Cancel };
                var ok = new Button { Text = ToolsRes.OK, DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                form.Controls.Add(grid);
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // Commits a cell that was still being edited when OK was pressed, so its value is
                // written too.
                grid.EndEdit();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // Every row is written, changed or not. An empty value cell writes an empty
                    // string.
                    PropertyTool.SetAttribute(workPart, row.Cells[0].Value.ToString(), row.Cells[1].Value?.ToString() ?? string.Empty);
                }
            }
        }

        /// <summary>
        /// The value the part already has; else the mould id the part's name gives (for MouldId);
        /// else the configured default.
        /// </summary>
        private static string GetValue(Part part, MouldVarConfig item)
        {
            object value = PropertyTool.GetAttribute(part, item.AttributesName);
            // A value the part already has wins over any default.
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                return value.ToString();
            }
            // The match is exact and case-sensitive.
            if (item.AttributesName == "MouldId")
            {
                return PropertyTool.GetMouldId(part, true);
            }
            return item.AttributesValue ?? string.Empty;
        }
    }
}
