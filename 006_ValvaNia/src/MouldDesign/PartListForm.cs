using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DormeTia.Server;
using GalnoZo.Config;
using ValvaNia.Utils;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// The part list window: one editable row per part. The buttons delete rows, drop rows
    /// without a part number, merge rows of the same part number (quantities added), drop parts
    /// the server already lists for the mould, export the list to an Excel workbook, upload it to
    /// the server (ERP) and write the rows back into the parts' attributes.
    /// </summary>
    public class PartListForm : Form
    {
        private readonly PartListData data;
        private readonly DataGridView grid = new DataGridView();
        private readonly TextBox textMouldId = new TextBox();
        private readonly Label labelCount = new Label();

        /// <summary>
        /// These are the grid column names that CellText reads back. They pair by index with the
        /// headers in the constructor, so both lists must keep the same order and length.
        /// </summary>
        private static readonly string[] Columns = { "Id", "PartName", "EnglishName", "Specification", "Material", "HeatTreatment", "MaterialCategory", "Supplier", "Quantity", "Remark" };

        public PartListForm(PartListData data)
        {
            // Without data, the window starts with an empty list.
            this.data = data ?? new PartListData();
            Text = PartListRes.Title;
            Size = new Size(1100, 600);
            StartPosition = FormStartPosition.CenterScreen;

            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, WrapContents = false };
            top.Controls.Add(new Label { Text = PartListRes.Mould_Id, AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            textMouldId.Width = 200;
            textMouldId.Text = this.data.MouldId ?? string.Empty;
            top.Controls.Add(textMouldId);
            top.Controls.Add(MakeButton(PartListRes.Replace_Mould_Id, (s, e) => ReplaceMouldId()));
            labelCount.AutoSize = true;
            labelCount.Padding = new Padding(20, 6, 0, 0);
            top.Controls.Add(labelCount);

            FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            bottom.Controls.Add(MakeButton(PartListRes.Close, (s, e) => Close()));
            bottom.Controls.Add(MakeButton(PartListRes.Save_Attributes, (s, e) => SaveAttributes()));
            bottom.Controls.Add(MakeButton(PartListRes.Upload_ERP, (s, e) => UploadErp()));
            bottom.Controls.Add(MakeButton(PartListRes.Export_Excel, (s, e) => ExportExcel()));
            bottom.Controls.Add(MakeButton(PartListRes.Remove_Existing, (s, e) => RemoveExisting()));
            bottom.Controls.Add(MakeButton(PartListRes.Merge_Duplicates, (s, e) => MergeDuplicates()));
            bottom.Controls.Add(MakeButton(PartListRes.Remove_Blank, (s, e) => RemoveBlank()));
            bottom.Controls.Add(MakeButton(PartListRes.Delete, (s, e) => DeleteSelected()));

            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            string[] headers = { PartListRes.Part_Id, PartListRes.Part_Name, PartListRes.English_Name, PartListRes.Specification, PartListRes.Material, PartListRes.Heat_Treatment, PartListRes.Material_Category, PartListRes.Supplier, PartListRes.Quantity, PartListRes.Remark };
            for (int i = 0; i < Columns.Length; i++)
                grid.Columns.Add(Columns[i], headers[i]);

            // The filled grid is added before the docked bars so it takes only the space they
            // leave.
            Controls.Add(grid);
            Controls.Add(top);
            Controls.Add(bottom);
            FillGrid();
        }

        private static Button MakeButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        /// <summary>Shows the items as rows.</summary>
        private void FillGrid()
        {
            grid.Rows.Clear();
            foreach (PartListItem item in data.Items)
            {
                // Quantities show up to three decimals: 2.5 as "2.5", 3 as "3" and 1.23456 as
                // "1.235". ReadGrid parses this text back, so any button keeps a quantity to that
                // precision.
                int row = grid.Rows.Add(item.Id, item.PartName, item.EnglishName, item.Specification, item.Material, item.HeatTreatment, item.MaterialCategory, item.Supplier, item.Quantity.ToString("0.###", CultureInfo.InvariantCulture), item.Remark);
                // The row's Tag links it to its item. ReadGrid and DeleteSelected go through it.
                grid.Rows[row].Tag = item;
            }
            labelCount.Text = PartListRes.Part_Count + data.Items.Count.ToString(CultureInfo.InvariantCulture);
        }

        private static string CellText(DataGridViewRow row, string column)
        {
            // An empty cell reads as an empty string, and the text is trimmed.
            return Convert.ToString(row.Cells[column].Value, CultureInfo.InvariantCulture)?.Trim() ?? string.Empty;
        }

        /// <summary>
        /// Takes the edited cells back into the items; false (with a message) when a quantity is
        /// not a number above 0.
        /// </summary>
        private bool ReadGrid()
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (!(row.Tag is PartListItem item))
                    continue;
                // Invariant culture: "1,000.5" reads as 1000.5 and "2,5" as 25. Zero and negative
                // quantities are refused.
                if (!decimal.TryParse(CellText(row, "Quantity"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal quantity) || quantity <= 0)
                {
                    MessageBox.Show(this, PartListRes.Invalid_Quantity + " " + CellText(row, "Id"), PartListRes.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Rows above this one have already been copied into their items.
                    return false;
                }
                item.Id = CellText(row, "Id");
                item.PartName = CellText(row, "PartName");
                item.EnglishName = CellText(row, "EnglishName");
                item.Specification = CellText(row, "Specification");
                item.Material = CellText(row, "Material");
                item.HeatTreatment = CellText(row, "HeatTreatment");
                item.MaterialCategory = CellText(row, "MaterialCategory");
                item.Supplier = CellText(row, "Supplier");
                item.Quantity = quantity;
                item.Remark = CellText(row, "Remark");
            }
            return true;
        }

        private void ReplaceMouldId()
        {
            // Only this button applies the text box. Upload, export, saving attributes and Remove
            // Existing all use data.MouldId.
            data.MouldId = textMouldId.Text.Trim();
        }

        private void DeleteSelected()
        {
            if (!ReadGrid())
                return;
            foreach (DataGridViewRow row in grid.SelectedRows)
                if (row.Tag is PartListItem item)
                    data.Items.Remove(item);
            FillGrid();
        }

        private void RemoveBlank()
        {
            if (!ReadGrid())
                return;
            // A part number of only spaces counts as blank.
            data.Items.RemoveAll(item => string.IsNullOrWhiteSpace(item.Id));
            FillGrid();
        }

        /// <summary>Rows with the same trimmed part number (any case) become the first of them, with the quantities added.</summary>
        private void MergeDuplicates()
        {
            if (!ReadGrid())
                return;
            MergeDuplicates(data.Items);
            FillGrid();
        }

        internal static void MergeDuplicates(List<PartListItem> items)
        {
            Dictionary<string, PartListItem> first = new Dictionary<string, PartListItem>(StringComparer.OrdinalIgnoreCase);
            // Loops over a copy because merged items are removed from the list, and blank part
            // numbers are never merged. For example, "A1 " with 2 and "a1" with 3 leave one row
            // "A1 " with 5. The later row's other fields are dropped.
            foreach (PartListItem item in items.ToList())
            {
                string key = (item.Id ?? string.Empty).Trim();
                if (key.Length == 0)
                    continue;
                if (first.TryGetValue(key, out PartListItem kept))
                {
                    kept.Quantity += item.Quantity;
                    items.Remove(item);
                }
                else
                {
                    first.Add(key, item);
                }
            }
        }

        private bool ServerAvailable()
        {
            // Without a server entrance, no server call can be made.
            if (GalnoZo.Server.Server.ServerEntrance == null)
            {
                MessageBox.Show(this, PartListRes.Server_Not_Available, PartListRes.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>Drops the rows whose part number the server already lists for the mould.</summary>
        private void RemoveExisting()
        {
            if (!ReadGrid() || !ServerAvailable())
                return;
            if (MessageBox.Show(this, PartListRes.Remove_Existing_Confirm, PartListRes.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Uses the applied mould number, not the text box.
            var result = GalnoZo.Server.Server.ServerEntrance.GetPartListIds(data.MouldId, ConfigData.Config.DefaultAutomationServerConfig);
            if (result == null || result.Result < 0)
            {
                MessageBox.Show(this, result?.ResultInfo ?? PartListRes.Server_Not_Available, PartListRes.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Ids are trimmed and compared in any case. If the server returns no ids, nothing is
            // removed.
            HashSet<string> existing = new HashSet<string>((result.Tags ?? new List<string>()).Select(id => id.Trim()), StringComparer.OrdinalIgnoreCase);
            int removed = data.Items.RemoveAll(item => existing.Contains((item.Id ?? string.Empty).Trim()));
            if (removed == 0)
                MessageBox.Show(this, PartListRes.No_Existing, PartListRes.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            FillGrid();
        }

        private void ExportExcel()
        {
            if (!ReadGrid())
                return;
            // The file name defaults to the mould number, or the title when there is none, with
            // ".xlsx".
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = PartListRes.Excel_Filter, FileName = (string.IsNullOrEmpty(data.MouldId) ? PartListRes.Title : data.MouldId) + ".xlsx" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                WriteWorkbook(dialog.FileName, PartListRes.Excel_Sheet, data.Items);
            }
            MessageBox.Show(this, PartListRes.Export_Success, PartListRes.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>Writes a workbook of one sheet: the column titles, then one row per item.</summary>
        internal static void WriteWorkbook(string path, string sheetName, IList<PartListItem> items)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                SheetData sheetData = new SheetData();
                worksheetPart.Worksheet = new Worksheet(sheetData);
                // The sheet points to the worksheet part by its relationship id.
                workbookPart.Workbook.AppendChild(new Sheets()).AppendChild(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = sheetName });
                sheetData.AppendChild(TextRow(PartListRes.Part_Id, PartListRes.Part_Name, PartListRes.English_Name, PartListRes.Specification, PartListRes.Material, PartListRes.Heat_Treatment, PartListRes.Material_Category, PartListRes.Supplier, PartListRes.Quantity, PartListRes.Remark));
                foreach (PartListItem item in items)
                {
                    Row row = TextRow(item.Id, item.PartName, item.EnglishName, item.Specification, item.Material, item.HeatTreatment, item.MaterialCategory, item.Supplier);
                    // A number cell, written with the invariant "." decimal point whatever the
                    // user's culture, so 2.5 becomes "2.5".
                    row.AppendChild(new Cell { DataType = CellValues.Number, CellValue = new CellValue(item.Quantity.ToString(CultureInfo.InvariantCulture)) });
                    // Remark comes after Quantity, so the ten cells line up with the ten titles.
                    row.AppendChild(new Cell { DataType = CellValues.String, CellValue = new CellValue(item.Remark ?? string.Empty) });
                    sheetData.AppendChild(row);
                }
                workbookPart.Workbook.Save();
            }
        }

        private static Row TextRow(params string[] values)
        {
            Row row = new Row();
            foreach (string value in values)
                row.AppendChild(new Cell { DataType = CellValues.String, CellValue = new CellValue(value ?? string.Empty) });
            return row;
        }

        /// <summary>Uploads the rows (with the mould number) to the server's part list.</summary>
        private void UploadErp()
        {
            if (!ReadGrid())
                return;
            // Upload refuses rows without a part number. Remove Blank drops them.
            if (data.Items.Any(item => string.IsNullOrWhiteSpace(item.Id)))
            {
                MessageBox.Show(this, PartListRes.Missing_Part_Id, PartListRes.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!ServerAvailable())
                return;
            if (MessageBox.Show(this, PartListRes.Upload_Confirm, PartListRes.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // ComponentName is the component's display name, else the part's leaf name, else null.
            List<PartListRecord> records = data.Items.Select(item => new PartListRecord
            {
                PartId = item.Id,
                MouldId = data.MouldId,
                PartName = item.PartName,
                EnglishName = item.EnglishName,
                ComponentName = item.Component != null ? item.Component.DisplayName : item.Part?.Leaf,
                Specification = item.Specification,
                Material = item.Material,
                HeatTreatment = item.HeatTreatment,
                MaterialCategory = item.MaterialCategory,
                Quantity = item.Quantity,
                Remark = item.Remark,
            }).ToList();
            var result = GalnoZo.Server.Server.ServerEntrance.UpdatePartList(records, null, ConfigData.Config.DefaultAutomationServerConfig);
            // A null result is reported as no server.
            if (result == null || result.Result < 0)
            {
                MessageBox.Show(this, result?.ResultInfo ?? PartListRes.Server_Not_Available, PartListRes.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBox.Show(this, PartListRes.Upload_Success, PartListRes.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>Writes every row into its part's attributes, with the mould number.</summary>
        private void SaveAttributes()
        {
            if (!ReadGrid())
                return;
            foreach (PartListItem item in data.Items)
            {
                // A row without a part has nowhere to write, so it is skipped.
                if (item.Part == null)
                    continue;
                // The row's values go into Property before it is written to the part.
                item.WriteToProperty();
                PropertyTool.SetProperty(item.Property, item.Part);
                // A blank mould number leaves the part's mould number as it is.
                if (!string.IsNullOrWhiteSpace(data.MouldId))
                    PropertyTool.SetMouldId(item.Part, data.MouldId);
            }
            MessageBox.Show(this, PartListRes.Save_Success, PartListRes.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
