/*
 * Shows one electrode material bill in an editable grid and lets the user open, save, sort,
 * filter, delete, print, export and upload it. On load, configuration is reloaded and columns are
 * built by reflection over ElectrodeMaterialBillList properties. LoadData then binds the header
 * controls to Bill, and binds the grid to a filtered list whose row objects are the bill's own
 * electrodes. CellDoubleClick, CellBeginEdit and CellEndEdit share a batch-target set that copies
 * one edited value to other selected rows and recalculates them. Print, preview, export and upload
 * each work on a bill built by CreateOperationBill from the rows passing the material filter.
 */
using GalnoZo;
using GalnoZo.Base;
using GalnoZo.Config;
using GalnoZo.Config.Report;
using static GalnoZo.Server.Server;
using DormeTia;
using DormeTia.Server;
using ValvaNia;
using ValvaNia.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.IO;
using ValvaNia.Upload;
using System.Diagnostics;
using NXOpen;
using ElectrodeReport;

////电极材料清单界面
namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Bill must be set before the form loads, because LoadData iterates Bill.Electrodes without a
    /// null check. The form ends with DialogResult OK after a successful save or upload.
    /// </summary>
    public class ElectrodeMaterialListForm : Form
    {
        // Customize@SaveLayout key for this form
        private const string CustomizeGuiKey = "cm68cnu5-nt5e-9sm1-824r-1y547kzdt7en";

        /// <summary>
        /// Backing field for Report; stays null until the property is first read.
        /// </summary>
        private ElectrodeBillPrinter report;
        /// <summary>
        /// Built once, on first use, with the template selected at that moment. PrintPreview and
        /// tsPrint_ButtonClick assign the selected Template again each time.
        /// </summary>
        private ElectrodeBillPrinter Report
        {
            get
            {
                if (report == null)
                {
                    // With no templates configured SelectedItem is null, and the printer is then
                    // constructed with a null template.
                    var template = tsPrintTemplate.SelectedItem as ElectrodeReportTemplate;
                    report = new ElectrodeBillPrinter(template);
                }
                return report;
            }
        }

        /// <summary>
        /// Replaced by Open when a file loads; LoadData must run after each replacement to rebind
        /// labels and grid.
        /// </summary>
        public ElectrodeMaterialBill Bill { get; set; }

        /// <summary>
        /// Set by cell edits, checkbox sync, delete and header sort; cleared after a successful
        /// save, open or upload. Checked before opening another file and when the form closes.
        /// </summary>
        public bool NeedSave { get; set; } = false;

        /// <summary>
        /// Becomes true only after a successful save or upload; while false, a completed close
        /// cancels the function chain.
        /// </summary>
        private bool _hasCommitted = false;

        /// <summary>
        /// Name of the property last sorted on, compared in the header click handler to decide
        /// whether to flip _sortDirection or restart at ascending.
        /// </summary>
        private string _sortPropertyName = null;
        private ListSortDirection _sortDirection = ListSortDirection.Ascending;

        // 批量编辑：对多个选中行同步编辑
        private HashSet<int> _batchEditTargetRows = new HashSet<int>();
        /// <summary>
        /// -1 means no batch edit is pending. CellEndEdit applies _batchEditTargetRows only when
        /// the ended cell's column equals this index, and then resets both fields.
        /// </summary>
        private int _batchEditColumnIndex = -1;

        public ElectrodeMaterialListForm()
        {
            // CustomizeKey is set after InitializeComponent because the designer code assigns it
            // null.
            InitializeComponent();
            
            // Set Customize Key before loading
            dataGridView1.CustomizeKey = CustomizeGuiKey;
        }

        private void ElectrodeMaterialListForm_Load(object sender, EventArgs e)
        {
            // Config must be current before InitForm reads templates, remarks and the material
            // list from ConfigData.Config.
            ConfigData.ReloadConfig();
            dataGridView1.LoadColumnSettings();
            InitForm();
            this.dataGridView1.DataError += dataGridView1_DataError;
        }

        /// <summary>
        /// Suppresses grid data errors, such as a combo cell holding a value missing from its item
        /// list or text that cannot convert to the bound type. The pending change is cancelled
        /// instead of an exception dialog appearing.
        /// </summary>
        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            e.Cancel = true;
        }

        private void ElectrodeMaterialListForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Sets localized captions, builds columns before LoadData binds rows so the reflected
        /// columns are used, then loads templates. Double-click and begin-edit handlers are
        /// attached here; the other grid handlers are wired in InitializeComponent.
        /// </summary>
        private void InitForm()
        {
            this.Text = ElectrodeExplorerRes.Electrode_Material_List;
            tsOpen.Text = ElectrodeExplorerRes.Open;
            tsSave.Text = ElectrodeExplorerRes.Save;
            tsUpload.Text = ElectrodeExplorerRes.Upload;
            tsPrint.Text = ElectrodeExplorerRes.Print;
            tsPrintPreview.Text = ElectrodeExplorerRes.Print_Preview;
            tsExport.Text = ElectrodeExplorerRes.Excel_Export;
            tsDelete.Text = ElectrodeExplorerRes.Delete;

            labOrderID.Text = ElectrodeExplorerRes.Order_ID;
            labCreator.Text = ElectrodeExplorerRes.Creater;
            labCreateAt.Text = ElectrodeExplorerRes.Create_At;
            labCustomer.Text = ElectrodeExplorerRes.Customer;
            labMoldNumber.Text = ElectrodeExplorerRes.Mold_number;
            labUploadAt.Text = ElectrodeExplorerRes.Upload_At;
            labRemark.Text = ElectrodeExplorerRes.Remark;
            labDemandDate.Text = ElectrodeExplorerRes.Demand_Date;
            this.tsMaterialFilterLabel.Text = ElectrodeExplorerRes.Materials;
            this.Icon = PelvaLio.Properties.Resources.lanrelor_orange;

            InitDataGrid(typeof(ElectrodeMaterialBillList));

            LoadData();
            LoadReportTemplates();

            // 添加双击单元格编辑事件
            dataGridView1.CellDoubleClick += dataGridView1_CellDoubleClick;
            // CellBeginEdit 中区分 双击(批量编辑) 和 普通编辑(清空旧目标)
            dataGridView1.CellBeginEdit += dataGridView1_CellBeginEdit;
        }

        /// <summary>
        /// 加载报表模板
        /// </summary>
        private void LoadReportTemplates()
        {
            // Fills the template picker from config and selects the first entry; Report, print,
            // preview and export all read this selection.
            tsPrintTemplate.Items.Clear();
            foreach (var template in ConfigData.Config.ElectrodeReportTemplates)
            {
                tsPrintTemplate.Items.Add(template);
            }
            if (tsPrintTemplate.Items.Count > 0)
            {
                tsPrintTemplate.SelectedIndex = 0;
            }

            // 加载备注模板
            cmbRemark.Items.Clear();
            // CommonRemarks is a semicolon-separated list whose empty pieces are dropped, e.g.
            // "A;;B" gives A and B. Entries are not trimmed.
            var remarks = ConfigData.Config.DefaultElectrodeReportTemplate.CommonRemarks.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            // The blank first item lets the user choose an empty remark.
            cmbRemark.Items.Add("");
            cmbRemark.Items.AddRange(remarks.ToArray());
        }

        /// <summary>
        /// Runs on load and again after Open. Old bindings are cleared first, because adding a
        /// second binding to the same control property throws.
        /// </summary>
        private void LoadData()
        {
            // 先清除之前的数据绑定
            labOrderID2.DataBindings.Clear();
            labCreator2.DataBindings.Clear();
            labCreateAt2.DataBindings.Clear();
            labCustomer2.DataBindings.Clear();
            labMoldNumber2.DataBindings.Clear();
            labUploadAt2.DataBindings.Clear();
            cmbRemark.DataBindings.Clear();
            dateTimePicker1.DataBindings.Clear();

            // 设置新的数据绑定
            labOrderID2.DataBindings.Add("Text", Bill, "OrderNumber", true);
            labCreator2.DataBindings.Add("Text", Bill, "Creator", true);
            labCreateAt2.DataBindings.Add("Text", Bill, "CreateAt", true);
            labCustomer2.DataBindings.Add("Text", Bill, "Customer", true);
            labMoldNumber2.DataBindings.Add("Text", Bill, "Mould_ID", true);
            labUploadAt2.DataBindings.Add("Text", Bill, "UploadAt", true);
            // Both bindings are two-way with formatting, so picking a date or remark writes back
            // to Bill.DemandDate and Bill.Remark; the labels only display.
            dateTimePicker1.DataBindings.Add("Value", Bill, "DemandDate", true);
            cmbRemark.DataBindings.Add("Text", Bill, "Remark", true);

            // Weights and other derived values are computed for every row before binding so the
            // grid opens showing current results.
            foreach (var item in this.Bill.Electrodes)
            {
                ElectrodeMaterialWeightCalculator.Calculate(item);
            }
            // This binding is replaced a few lines later by ApplyMaterialFilter, which binds the
            // filtered list.
            var bind = new BindingSource();
            bind.DataSource = Bill.Electrodes;
            dataGridView1.DataSource = bind;

            // Material names already present in the bill but missing from the configured list are
            // appended to the Materials combo items so those cells can display them. Only the
            // Materials column is extended; the three per-process combo columns keep just the
            // configured list.
            if (dataGridView1.Columns["Materials"] is DataGridViewComboBoxColumn materialsComboBoxColumn)
            {
                foreach (var item in Bill.Electrodes)
                {
                    if (!string.IsNullOrEmpty(item.Materials) && !materialsComboBoxColumn.Items.Contains(item.Materials))
                        materialsComboBoxColumn.Items.Add(item.Materials);
                    if (!string.IsNullOrEmpty(item.Rough_Materials) && !materialsComboBoxColumn.Items.Contains(item.Rough_Materials))
                        materialsComboBoxColumn.Items.Add(item.Rough_Materials);
                    if (!string.IsNullOrEmpty(item.Semi_Finish_Materials) && !materialsComboBoxColumn.Items.Contains(item.Semi_Finish_Materials))
                        materialsComboBoxColumn.Items.Add(item.Semi_Finish_Materials);
                    if (!string.IsNullOrEmpty(item.Fine_Materials) && !materialsComboBoxColumn.Items.Contains(item.Fine_Materials))
                        materialsComboBoxColumn.Items.Add(item.Fine_Materials);
                }
            }

            // Filter items are rebuilt before filtering so a material chosen before a reload stays
            // selected if the new bill still contains it.
            RefreshMaterialFilterItems();
            ApplyMaterialFilter();
        }

        /// <summary>
        /// 初始化DataGrid
        /// </summary>
        /// <param name="itemType"></param>
        private void InitDataGrid(Type itemType)
        {
            var dgView = dataGridView1;
            dgView.Columns.Clear();
            // Only public instance properties carrying ShowOnColumnAttribute become columns; the
            // attribute supplies the column index and whether the column is editable.
            PropertyInfo[] propertys = itemType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            int i = 0;
            var propertyNames = new List<ColumnPropertyInfo>();
            foreach (var propertyInfo in propertys)
            {
                Attribute attribute = propertyInfo.GetCustomAttribute(typeof(ShowOnColumnAttribute));
                if (attribute != null)
                {
                    // 中文列头显示不可用，显示Item的Name
                    string columnName = PubClass.GetItemDispName(propertyInfo);
                    var columnAttribute = (ShowOnColumnAttribute)attribute;
                    propertyNames.Add(new ColumnPropertyInfo(propertyInfo, columnName, columnAttribute.ColumnIndex, columnAttribute.AllowEdit));
                }
            }
            var columnComparer = new ColumnComparer();
            // After sorting with ColumnComparer, each column's DisplayIndex is its position in
            // this sorted list.
            propertyNames.Sort(columnComparer);
            foreach (var item in propertyNames)
            {
                string columnName = PubClass.GetItemDispName(item.Info);

                DataGridViewColumn newColumn;

                // Materials and the three per-process material properties get combo columns filled
                // from the configured semicolon-separated material list, trimmed and without blank
                // entries; e.g. " Cu; Graphite ;" gives Cu and Graphite.
                if (item.Info.Name == "Materials")
                {
                    var comboBox = new DataGridViewComboBoxColumn();
                    comboBox.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;

                    // 从配置中读取材料基础信息
                    string materialBaseInfo = ConfigData.Config.DefaultElectrodeBaseConfig.ElectrodeMaterialsBaseInformation;
                    if (!string.IsNullOrEmpty(materialBaseInfo))
                    {
                        string[] materialArray = materialBaseInfo.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string material in materialArray)
                        {
                            if (!string.IsNullOrWhiteSpace(material))
                                comboBox.Items.Add(material.Trim());
                        }
                    }
                    newColumn = comboBox;
                }
                else if (item.Info.Name == "Rough_Materials" || item.Info.Name == "Semi_Finish_Materials" || item.Info.Name == "Fine_Materials")
                {
                    var comboBox = new DataGridViewComboBoxColumn();
                    comboBox.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;

                    // 从配置中读取材料基础信息
                    string materialBaseInfo = ConfigData.Config.DefaultElectrodeBaseConfig.ElectrodeMaterialsBaseInformation;
                    if (!string.IsNullOrEmpty(materialBaseInfo))
                    {
                        string[] materialArray = materialBaseInfo.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string material in materialArray)
                        {
                            if (!string.IsNullOrWhiteSpace(material))
                                comboBox.Items.Add(material.Trim());
                        }
                    }
                    newColumn = comboBox;
                }
                else
                {
                    // All other properties get a column type chosen from the property type by
                    // GetDataGridViewColumn.
                    newColumn = GetDataGridViewColumn(item.Info.PropertyType);
                }
                newColumn.HeaderText = columnName;
                newColumn.DataPropertyName = item.Info.Name;
                if (!item.AllowEdit)
                {
                    newColumn.ReadOnly = true;
                }
                newColumn.DisplayIndex = i;
                // Non-image columns use Programmatic sorting so header clicks reach the custom
                // sort handler, which returns early for any column whose mode is not Programmatic.
                if (!(newColumn is DataGridViewImageColumn))
                {
                    newColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
                }
                dgView.Columns.Add(newColumn);
                i++;
            }
            // Auto-generation stays on only when no property qualified; otherwise it is off so
            // data binding adds no extra columns beside the reflected ones.
            dgView.AutoGenerateColumns = i < 1;
            dgView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgView.AllowUserToAddRows = false;
            // Overrides the designer's row height of 23.
            dgView.RowTemplate.Height = 32;
        }

        /// <summary>
        /// Exact type match: bool gives a checkbox column, Image gives a zoomed image column, and
        /// everything else, including nullable bool and Image subclasses, gives a text column.
        /// </summary>
        private DataGridViewColumn GetDataGridViewColumn(Type type)
        {
            if (type == typeof(bool))
            {
                return new DataGridViewCheckBoxColumn();
            }
            else if (type == typeof(Image))
            {
                DataGridViewImageColumn column = new DataGridViewImageColumn();
                column.ImageLayout = DataGridViewImageCellLayout.Zoom;
                return column;
            }
            else
            {
                return new DataGridViewTextBoxColumn();
            }
        }

        /// <summary>
        /// Prints the filtered rows as a separate bill. The template is reassigned only when one is
        /// selected, and page settings are applied before the dialog takes Report.Document.
        /// Printing happens only when the dialog returns OK.
        /// </summary>
        private void tsPrint_ButtonClick(object sender, EventArgs e)
        {
            if (tsPrintTemplate.SelectedItem != null)
                Report.Template = (ElectrodeReportTemplate)tsPrintTemplate.SelectedItem;
            Report.MaterialBill = CreateOperationBill(GetFilteredElectrodes());
            Report.ApplyPageSettings();
            var print = new PrintDialog();
            print.Document = Report.Document;
            if (print.ShowDialog() == DialogResult.OK)
            {
                Report.Print();
            }
        }

        private void tsPrintPreview_Click(object sender, EventArgs e)
        {
            // Preview covers only the rows passing the current material filter.
            PrintPreview();
        }

        private void PrintPreview()
        {
            PrintPreview(CreateOperationBill(GetFilteredElectrodes()));
        }

        /// <summary>
        /// Does nothing when no template is selected. Called both from the preview menu item and by
        /// upload with the subset about to be sent.
        /// </summary>
        private void PrintPreview(ElectrodeMaterialBill data)
        {
            if (tsPrintTemplate.SelectedItem != null)
            {
                Report.Template = (ElectrodeReportTemplate)tsPrintTemplate.SelectedItem;
                Report.MaterialBill = data;
                Report.ApplyPageSettings();
                Report.ShowPreview();
            }
        }

        /// <summary>
        /// On success, marks the bill saved and committed and sets DialogResult to OK, which closes
        /// the form when it was shown with ShowDialog.
        /// </summary>
        private void tsSave_Click(object sender, EventArgs e)
        {
            if (saveBill())
            {
                NeedSave = false;
                _hasCommitted = true;
                // 保存成功后关闭窗口并返回成功结果
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Yes runs the save handler first; Cancel aborts the open; No discards unsaved edits once
        /// a new file loads.
        /// </summary>
        private void tsOpen_Click(object sender, EventArgs e)
        {
            if (NeedSave)
            {
                DialogResult dialogResult = MessageBox.Show(ElectrodeExplorerRes.Do_you_want_to_save_this_data, "Save", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                switch (dialogResult)
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        tsSave_Click(sender, e);
                        break;
                    case DialogResult.No:
                        break;
                    default:
                        break;
                }
            }

            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Display;
            // The dialog starts in a folder derived from the full path and journal identifier of
            // the part displayed in the NX session.
            var directoryPath = LocalFileManager.GetElectrodeOtherFilePath(workPart.FullPath, workPart.JournalIdentifier, "");

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Mat files (*.mat)|*.mat";
            openFileDialog.InitialDirectory = directoryPath;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // 加载材料清单
                var bill = LocalFileManager.GetElectrodeMaterialBill(openFileDialog.FileName);
                // A null result leaves the current Bill and NeedSave unchanged and shows a
                // warning.
                if (bill != null)
                {
                    this.Bill = bill;
                    LoadData();
                    NeedSave = false;
                }
                else
                {
                    MessageBox.Show(ValvaNia.Utils.ToolsRes.Template_file_does_not_exist, ValvaNia.Utils.ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Uploads the filtered rows flagged for material or production demand. In order, it
        /// commits pending edits, selects rows, queries the server for demand ids already recorded
        /// for this mould, optionally previews, and asks about ids already submitted. It then saves
        /// the whole bill locally and uploads the built subset with the saved path attached.
        /// </summary>
        private void tsUpdate_Click(object sender, EventArgs e)
        {
            // Ending both the grid edit and the BindingSource edit makes a value still being typed
            // reach the bound objects before the demand flags are read.
            dataGridView1.EndEdit();
            var bind = dataGridView1.DataSource as BindingSource;
            if (bind != null)
            {
                bind.EndEdit();
            }

            // 只上传选中的电极
            var electrodesToUpload = GetFilteredElectrodes()
                .Where(ele => ele.MaterialsDemand || ele.ProduceDemand)
                .ToList();

            // With no flagged rows the upload stops here, before any server call or save.
            if (electrodesToUpload.Count == 0)
            {
                MessageBox.Show(EditElectrodeInformationRes.NoElectrodeCheckedForUpload, "Prompt", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var billToUpload = CreateOperationBill(electrodesToUpload);

            // 检查服务器上是否已存在同名电极需求
            var result = ServerEntrance.GetMk_MouldResDemandIds("Pole", Bill.Mould_ID, ConfigData.Config.DefaultAutomationServerConfig);
            // A negative Result means the server query failed; the user sees its ResultInfo and
            // nothing is saved or uploaded.
            if (result.Result < 0)
            {
                MessageBox.Show(result.ResultInfo, ValvaNia.Utils.ToolsRes.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // 上传前自动预览打印本次上传的移交单
            if (ConfigData.Config.UploadMaterialsAndPrint)
            {
                // The preview runs before the duplicate check, so it appears even if the user then
                // declines to continue.
                PrintPreview(billToUpload);
            }

            // 已提交的电极仅作提示，确认后允许继续上传
            var demandedTags = result.Tags ?? Enumerable.Empty<string>();
            // A null Tags list counts as empty. Matching is case-insensitive, and blank electrode
            // ids are never reported as existing.
            var demandedResIds = new HashSet<string>(demandedTags, StringComparer.OrdinalIgnoreCase);
            var existingResIds = electrodesToUpload
                .Select(item => item.Electorde_ID)
                .Where(electrodeId => !string.IsNullOrWhiteSpace(electrodeId) && demandedResIds.Contains(electrodeId))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            if (existingResIds.Count > 0)
            {
                var warningLines = new List<string>();
                // At most five ids are listed under the question line, which ends with the full
                // count; e.g. 8 matches show five ids and the number 8.
                if (existingResIds.Count > 5)
                {
                    warningLines.AddRange(existingResIds.Take(5));
                }
                else
                {
                    warningLines.AddRange(existingResIds);
                }
                warningLines.Insert(0, $"{ElectrodeExplorerRes.The_following_materials_have_been_submitted_Whether_to_continue}{existingResIds.Count.ToString()}");
                var nextResult = MessageBox.Show(string.Join(System.Environment.NewLine, warningLines.ToArray()), ValvaNia.Utils.ToolsRes.Prompt, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (nextResult != DialogResult.Yes)
                {
                    return;
                }
            }

            // The full Bill is saved, not only the upload subset; an empty path stops the upload
            // with an error message.
            var filePath = LocalFileManager.SaveElectrodeMaterialBill(Bill);
            if (!string.IsNullOrEmpty(filePath))
            {
                billToUpload.LastSavedPath = filePath;

                var manager = new UploadManager();
                UploadData data = new UploadData();

                data.ElectrodePropertys = billToUpload.ElectrodePropertys;
                data.ElectrodeMaterialBills = new List<ElectrodeMaterialBill>() { billToUpload };

                data.DeleteLocalExportFilesAfterUpload = ConfigData.Config.DeleteLocalExportFilesAfterUpload;
                manager.UploadBills(data);
                // After UploadBills returns, the form is marked saved and committed and closes
                // with OK.
                NeedSave = false; // 上传成功后保存文件标记为false
                _hasCommitted = true;
                // 上传成功后关闭窗口并返回成功结果
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("Save" + ValvaNia.Utils.ToolsRes.The_upload_of_the_bill_of_materials_failed, ValvaNia.Utils.ToolsRes.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Returns true only when LocalFileManager gives back a non-empty path. Explorer then opens
        /// with the saved file selected.
        /// </summary>
        private bool saveBill()
        {
            var filePath = LocalFileManager.SaveElectrodeMaterialBill(Bill);
            if (!string.IsNullOrEmpty(filePath))
            {
                FileInfo fi = new FileInfo(filePath);
                ProcessStartInfo processStartInfo = new ProcessStartInfo("explorer.exe");
                processStartInfo.Arguments = @"/select, " + filePath;
                Process.Start(processStartInfo);
                return true;
            }
            else  return false;
        }

        private void tsExport_Click(object sender, EventArgs e)
        {
            // Pending edits are committed first so the export reflects a value still being typed.
            dataGridView1.EndEdit();
            var bind = dataGridView1.DataSource as BindingSource;
            if (bind != null)
            {
                bind.EndEdit();
            }
            var template = tsPrintTemplate.SelectedItem as ElectrodeReportTemplate;
            if (template == null)
            {
                MessageBox.Show(ValvaNia.Utils.ToolsRes.Template_file_does_not_exist, ValvaNia.Utils.ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Exports the filtered rows to a path built from the order number, and reveals the
            // file in Explorer only when ExportToExcel returns true.
            ElectrodeMaterialBill bill = CreateOperationBill(GetFilteredElectrodes());

            ElectrodeMaterialExcelExporter exporter = new ElectrodeMaterialExcelExporter(template, bill);
            var filePath = LocalFileManager.GetElectrodeMaterialBillExcelFilePath(Bill.OrderNumber);
            if (exporter.ExportToExcel(filePath, true))
            {
                FileInfo fi = new FileInfo(filePath);
                ProcessStartInfo processStartInfo = new ProcessStartInfo("explorer.exe");
                processStartInfo.Arguments = @"/select, " + filePath;
                Process.Start(processStartInfo);
            }
        }

        /// <summary>
        /// Runs after each cell edit. It marks the bill unsaved and recalculates the row when a
        /// formula input changed. When a batch edit for this column is pending, it then copies the
        /// edited value to the target rows and clears the batch state.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            NeedSave = true;
            var column = dataGridView1.Columns[e.ColumnIndex];
            string propertyName = column.DataPropertyName;
            if (string.IsNullOrEmpty(propertyName)) return;

            var row = dataGridView1.Rows[e.RowIndex];
            var item = row.DataBoundItem as ElectrodeMaterialBillList;
            if (item == null) return;

            // 已知影响公式的属性触发完整重算
            if (propertyName == "Count" || propertyName == "RoughString" ||
                propertyName == "Semi_FinishString" || propertyName == "FineString" ||
                propertyName == "Material_Spec" ||
                propertyName == "Rough_Materials" || propertyName == "Fine_Materials" ||
                propertyName == "Semi_Finish_Materials")
            {
                // RecalculateBillItem rebuilds Materials and the weight; RefreshComputedCells
                // writes the results into this row's cells so they show without rebinding.
                RecalculateBillItem(item);
                RefreshComputedCells(row, item);
            }
            else if (propertyName == "Materials")
            {
                // 统一材料传播：将 Materials 变更应用到所有已有工序材料
                // 仅更新有工序数量(>0)的行 — 没有工序数量的行不影响质量计算，用户可手动设置
                if (item.Rough_Count > 0) item.Rough_Materials = item.Materials;
                // Only processes with a count above zero take the new material. E.g. setting Cu
                // with Rough_Count 2, Semi_Finish_Count 0 and Fine_Count 1 sets rough and fine to
                // Cu; the recalculation finds one distinct value, so Materials stays Cu.
                if (item.Semi_Finish_Count > 0) item.Semi_Finish_Materials = item.Materials;
                if (item.Fine_Count > 0) item.Fine_Materials = item.Materials;
                RecalculateBillItem(item);
                RefreshComputedCells(row, item);
            }

            // 批量编辑：如果本次编辑是批量编辑模式，同步应用到 _batchEditTargetRows
            if (_batchEditTargetRows.Count > 0 && _batchEditColumnIndex == e.ColumnIndex)
            {
                // 从编辑好的行获取新值
                var newValue = row.Cells[e.ColumnIndex].Value?.ToString() ?? "";

                // The new value is read as text and converted with Convert.ChangeType to each
                // target property's type. A failed conversion, such as letters into a numeric
                // property or an empty string into an int, is caught and that row is left
                // unchanged.
                foreach (var targetIndex in _batchEditTargetRows)
                {
                    var targetRow = dataGridView1.Rows[targetIndex];
                    var targetItem = targetRow.DataBoundItem as ElectrodeMaterialBillList;
                    if (targetItem == null) continue;

                    // 通过反射设置同名属性值
                    var targetProperty = typeof(ElectrodeMaterialBillList).GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                    if (targetProperty != null && targetProperty.CanWrite)
                    {
                        try
                        {
                            targetProperty.SetValue(targetItem, Convert.ChangeType(newValue, targetProperty.PropertyType));

                            // 材料传播：将 Materials 变更应用到该行已有工序材料
                            if (propertyName == "Materials")
                            {
                                if (targetItem.Rough_Count > 0) targetItem.Rough_Materials = targetItem.Materials;
                                if (targetItem.Semi_Finish_Count > 0) targetItem.Semi_Finish_Materials = targetItem.Materials;
                                if (targetItem.Fine_Count > 0) targetItem.Fine_Materials = targetItem.Materials;
                            }

                            // 对受公式影响的属性触发完整重算
                            if (propertyName == "Count" || propertyName == "RoughString" ||
                                propertyName == "Semi_FinishString" || propertyName == "FineString" ||
                                propertyName == "Material_Spec" || propertyName == "Materials" ||
                                propertyName == "Rough_Materials" || propertyName == "Fine_Materials" ||
                                propertyName == "Semi_Finish_Materials")
                            {
                                // For targets, Materials is also in this list, so the propagation
                                // above runs first and the recalculation then derives Materials
                                // from the per-process values.
                                RecalculateBillItem(targetItem);
                                RefreshComputedCells(targetRow, targetItem);
                            }
                        }
                        catch { }
                    }
                }

                // 刷新所有可见行的计算列，确保全部行一致（含自身和目标行）
                foreach (DataGridViewRow gridRow in dataGridView1.Rows)
                {
                    // Every row's computed cells are refreshed, not only the edited ones, so the
                    // whole grid shows consistent values before repainting.
                    var gridItem = gridRow.DataBoundItem as ElectrodeMaterialBillList;
                    if (gridItem != null) RefreshComputedCells(gridRow, gridItem);
                }
                dataGridView1.Invalidate();
                dataGridView1.Update();

                // 恢复多选高亮
                foreach (var idx in _batchEditTargetRows)
                {
                    // Indexes are bounds-checked before reselecting, keeping the multi-row
                    // highlight after the edit ends.
                    if (idx >= 0 && idx < dataGridView1.Rows.Count)
                        dataGridView1.Rows[idx].Selected = true;
                }
                dataGridView1.Rows[e.RowIndex].Selected = true;
            }
            // Reset on every path that gets past the early returns, so the next edit starts
            // without stale targets.
            _batchEditTargetRows.Clear();
            _batchEditColumnIndex = -1;
        }

        /// <summary>
        /// Yes runs the save handler and Cancel keeps the form open. When closing goes ahead
        /// without a successful save or upload, the function chain is cancelled.
        /// </summary>
        private void ElectrodeMaterialListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (NeedSave)
            {
                DialogResult dialogResult = MessageBox.Show(ElectrodeExplorerRes.Do_you_want_to_save_this_data, ElectrodeExplorerRes.Save, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                switch (dialogResult)
                {
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                    case DialogResult.Yes:
                        tsSave_Click(sender, e);
                        break;
                    case DialogResult.No:
                        break;
                    default:
                        break;
                }
            }

            // If form is being closed without committing, cancel the function chain
            if (!e.Cancel && !_hasCommitted)
            {
                FunctionChainBridge.CancelFunctionChain();
            }
        }

        /// <summary>
        /// Checkbox clicks are committed at once instead of when the cell loses focus. When more
        /// than one row is selected, the clicked row's new value is copied through reflection to
        /// every other selected row; failed sets are skipped.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // 复选框：处理多行同步
            if (e.ColumnIndex >= 0 &&
                dataGridView1.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                // Committing first pushes the toggled value into the bound object, so the value
                // read below is the new state, not the old one.
                dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
                var bind = dataGridView1.DataSource as BindingSource;
                if (bind != null)
                {
                    bind.EndEdit();
                }

                if (dataGridView1.SelectedRows.Count > 1 && e.RowIndex >= 0)
                {
                    object val = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    var column = dataGridView1.Columns[e.ColumnIndex];
                    string propertyName = column.DataPropertyName;
                    if (!string.IsNullOrEmpty(propertyName))
                    {
                        var property = typeof(ElectrodeMaterialBillList).GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                        if (property != null && property.CanWrite)
                        {
                            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
                            {
                                if (row.Index == e.RowIndex) continue;
                                var item = row.DataBoundItem as ElectrodeMaterialBillList;
                                if (item == null) continue;
                                try { property.SetValue(item, val); }
                                catch { }
                            }
                            dataGridView1.Refresh();
                            NeedSave = true;
                        }
                    }
                }
            }
        }

        private void dataGridView1_ColumnHeadersHeightSizeModeChanged(object sender, DataGridViewAutoSizeModeEventArgs e)
        {

        }

        /// <summary>
        /// Bound items from both selected cells and selected rows are gathered into a set so each
        /// is removed once. After removal from Bill.Electrodes, filter items are rebuilt and the
        /// grid rebound, because the grid shows a separate filtered list.
        /// </summary>
        private void tsDelete_Click(object sender, EventArgs e)
        {
            if (this.Bill != null && this.Bill.Electrodes != null && dataGridView1.SelectedCells.Count > 0)
            {
                HashSet<ElectrodeMaterialBillList> items = new HashSet<ElectrodeMaterialBillList>();
                foreach (DataGridViewCell eachCell in dataGridView1.SelectedCells)
                {
                    if (eachCell.RowIndex >= 0 && eachCell.OwningRow.DataBoundItem is ElectrodeMaterialBillList item)
                    {
                        items.Add(item);
                    }
                }
                foreach (DataGridViewRow row in dataGridView1.SelectedRows)
                {
                    if (row.DataBoundItem is ElectrodeMaterialBillList item)
                    {
                        items.Add(item);
                    }
                }
                if (items.Count == 0)
                {
                    return;
                }
                if (MessageBox.Show(ElectrodeExplorerRes.Do_you_want_to_delete_this_data, ValvaNia.Utils.ToolsRes.Prompt, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    foreach (var item in items)
                    {
                        this.Bill.Electrodes.Remove(item);
                    }
                    RefreshMaterialFilterItems();
                    ApplyMaterialFilter();
                    NeedSave = true;
                }
            }
        }

        /// <summary>
        /// Sorts Bill.Electrodes itself rather than only the view, so the order carries into save,
        /// print and export, which is why NeedSave is set. Values are compared through object keys
        /// with the default comparer, and nulls sort first in ascending order.
        /// </summary>
        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (this.Bill != null && this.Bill.Electrodes != null && e.ColumnIndex >= 0)
            {
                var column = dataGridView1.Columns[e.ColumnIndex];
                if (column.SortMode != DataGridViewColumnSortMode.Programmatic)
                {
                    return;
                }

                string propertyName = column.DataPropertyName;
                if (string.IsNullOrEmpty(propertyName))
                {
                    return;
                }

                PropertyInfo pi = typeof(ElectrodeMaterialBillList).GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                if (pi == null)
                {
                    return;
                }

                // E.g. clicking Weight twice gives ascending then descending; clicking Count next
                // starts Count at ascending.
                if (_sortPropertyName == propertyName)
                {
                    _sortDirection = _sortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                }
                else
                {
                    _sortPropertyName = propertyName;
                    _sortDirection = ListSortDirection.Ascending;
                }

                var sortedList = _sortDirection == ListSortDirection.Ascending
                    ? this.Bill.Electrodes.OrderBy(x => pi.GetValue(x, null)).ToList()
                    : this.Bill.Electrodes.OrderByDescending(x => pi.GetValue(x, null)).ToList();

                // Clear then AddRange keeps the same list instance, so any other holder of
                // Bill.Electrodes sees the new order.
                this.Bill.Electrodes.Clear();
                this.Bill.Electrodes.AddRange(sortedList);
                ApplyMaterialFilter();

                foreach (DataGridViewColumn col in dataGridView1.Columns)
                {
                    // Only the clicked column shows a sort glyph; the others are reset.
                    col.HeaderCell.SortGlyphDirection = SortOrder.None;
                }
                column.HeaderCell.SortGlyphDirection = _sortDirection == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
                NeedSave = true;
            }
        }

        private void RefreshMaterialFilterItems()
        {
            // Rebuilds the filter choices: index 0 is the all-materials entry, followed by each
            // distinct material token from the four material fields in first-seen order. Tokens
            // are split on backslash, slash, ideographic enumeration comma, full-width comma and
            // comma, trimmed, and compared case-insensitively. E.g. Materials "Cu\Graphite" and
            // Rough "cu" give Cu and Graphite.
            if (tsMaterialFilter == null) return;

            // The previous choice is restored only if IndexOf finds an item with identical case;
            // otherwise selection falls back to index 0. Setting SelectedIndex raises
            // SelectedIndexChanged, which already rebinds the grid.
            string currentFilter = tsMaterialFilter.SelectedItem as string;
            tsMaterialFilter.Items.Clear();
            tsMaterialFilter.Items.Add(ElectrodeExplorerRes.All_Materials);

            if (Bill != null && Bill.Electrodes != null)
            {
                var materials = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                foreach (var electrode in Bill.Electrodes)
                {
                    foreach (var source in new[] { electrode.Materials, electrode.Rough_Materials,
                        electrode.Semi_Finish_Materials, electrode.Fine_Materials })
                    {
                        if (string.IsNullOrWhiteSpace(source)) continue;
                        foreach (var m in source.Split(new[] { '\\', '/', '、', '，', ',' },
                            StringSplitOptions.RemoveEmptyEntries))
                        {
                            var trimmed = m.Trim();
                            if (trimmed.Length > 0 && materials.Add(trimmed))
                                tsMaterialFilter.Items.Add(trimmed);
                        }
                    }
                }
            }

            // 恢复之前的选中项
            if (!string.IsNullOrEmpty(currentFilter))
            {
                int idx = tsMaterialFilter.Items.IndexOf(currentFilter);
                if (idx >= 0)
                {
                    tsMaterialFilter.SelectedIndex = idx;
                    return;
                }
            }
            tsMaterialFilter.SelectedIndex = 0;
        }

        private void ApplyMaterialFilter()
        {
            // Returns without change until the grid and a bill with an electrode list exist.
            // Because AutoGenerateColumns is off after InitDataGrid, each rebind keeps the
            // reflected columns.
            if (dataGridView1 == null || Bill == null || Bill.Electrodes == null) return;

            // 设置 dataGridView1 数据源为过滤后的集合
            // 行数据引用与 Bill.Electrodes 共享，修改直接写回源数据
            var bind = new BindingSource();
            bind.DataSource = GetFilteredElectrodes(); // 可能为空(没有符合条件的)或非空
            dataGridView1.DataSource = bind;
        }

	        private List<ElectrodeMaterialBillList> GetFilteredElectrodes()
	        {
	            // Always returns a new list, never null. No selection or index 0 returns every
	            // electrode in current order; otherwise it returns only electrodes with a material
	            // token equal to the chosen item.
	            if (Bill == null || Bill.Electrodes == null) return new List<ElectrodeMaterialBillList>();

	            // No filter: returns all electrodes
	            if (tsMaterialFilter == null || tsMaterialFilter.SelectedIndex <= 0) return Bill.Electrodes.ToList();

		            string material = tsMaterialFilter.SelectedItem as string;
		            if (string.IsNullOrEmpty(material)) return Bill.Electrodes.ToList();

		            return Bill.Electrodes
		                .Where(e => ElectrodeMatchesMaterial(e, material))
		                .ToList();
		        }

		        /// <summary>
		        /// Builds a separate bill for print, preview, export and upload. Header fields come
		        /// from Bill through ReflectionTool.Clone, the electrodes are clones of the given
		        /// rows, and ElectrodePropertys keeps only entries whose id matches a given row's
		        /// id case-insensitively. Rows with blank ids bring no properties, and null input
		        /// gives an empty electrode list.
		        /// </summary>
		        private ElectrodeMaterialBill CreateOperationBill(IEnumerable<ElectrodeMaterialBillList> electrodes)
		        {
		            var selectedElectrodes = electrodes?.ToList() ?? new List<ElectrodeMaterialBillList>();
		            ElectrodeMaterialBill operationBill = null;
		            // ReflectionTool.Clone fills operationBill through the ref parameter; the next
		            // line dereferences it.
		            ReflectionTool.Clone(Bill, ref operationBill);
		            operationBill.Electrodes = selectedElectrodes.Select(CloneOperationData).ToList();

		            var electrodeIds = new HashSet<string>(selectedElectrodes
		                .Select(item => item.Electorde_ID)
		                .Where(id => !string.IsNullOrWhiteSpace(id)), StringComparer.OrdinalIgnoreCase);
		            operationBill.ElectrodePropertys = (Bill.ElectrodePropertys ?? new List<ElectrodeAttribute>())
		                .Where(item => item != null && !string.IsNullOrWhiteSpace(item.Electorde_ID) && electrodeIds.Contains(item.Electorde_ID))
		                .Select(CloneOperationData)
		                .ToList();

		            return operationBill;
		        }

		        /// <summary>
		        /// Generic wrapper so ReflectionTool.Clone can be used as a Select projection for
		        /// both electrode rows and attributes.
		        /// </summary>
		        private static T CloneOperationData<T>(T source)
		        {
		            T clone = default(T);
		            ReflectionTool.Clone(source, ref clone);
		            return clone;
		        }

	        /// <summary>
	        /// Splits and trims with the same separators as RefreshMaterialFilterItems, so every
	        /// filter entry matches the rows it came from. E.g. "Cu/Graphite" matches a filter of
	        /// "graphite".
	        /// </summary>
	        private bool ElectrodeMatchesMaterial(ElectrodeMaterialBillList item, string material)
	        {
	            var sources = new[]
	            {
	                item.Materials,
	                item.Rough_Materials,
	                item.Semi_Finish_Materials,
	                item.Fine_Materials
	            };
	            foreach (var source in sources)
            {
                if (string.IsNullOrWhiteSpace(source)) continue;

                var materials = source.Split(new[] { '\\', '/', '、', '，', ',' },
                    StringSplitOptions.RemoveEmptyEntries);

		                foreach (var m in materials)
		                {
		                    if (string.Equals(m.Trim(), material, StringComparison.OrdinalIgnoreCase))
		                        return true;
		                }
		            }
		            return false;
		        }

        private void tsMaterialFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyMaterialFilter();
        }

        /// <summary>
        /// Rebuilds Materials from the per-process materials of processes with a count above zero,
        /// then recalculates the weight. One distinct value gives that value, several give all of
        /// them joined by backslash, and none gives an empty string. E.g. rough Cu, semi-finish Cu
        /// and fine Graphite, all counted, give "Cu\Cu\Graphite", because the join keeps repeats.
        /// </summary>
        private void RecalculateBillItem(ElectrodeMaterialBillList item)
        {
            // 工序数量大于0的才计入清单
            var materials = new List<string>();
            if (item.Rough_Count > 0 && !string.IsNullOrEmpty(item.Rough_Materials))
                materials.Add(item.Rough_Materials);
            if (item.Semi_Finish_Count > 0 && !string.IsNullOrEmpty(item.Semi_Finish_Materials))
                materials.Add(item.Semi_Finish_Materials);
            if (item.Fine_Count > 0 && !string.IsNullOrEmpty(item.Fine_Materials))
                materials.Add(item.Fine_Materials);

            if (materials.Count > 0)
            {
                // Distinct here is case-sensitive, so "Cu" and "cu" count as two values and are
                // joined.
                if (materials.Distinct().Count() == 1)
                    item.Materials = materials[0];
                else
                    item.Materials = string.Join("\\", materials);
            }
            else
            {
                item.Materials = string.Empty;
            }

            ElectrodeMaterialWeightCalculator.Calculate(item);
        }

        /// <summary>
        /// Writes the row's current derived values straight into the cells of matching columns;
        /// columns not named here keep whatever binding shows.
        /// </summary>
        private void RefreshComputedCells(DataGridViewRow row, ElectrodeMaterialBillList item)
        {
            for (int c = 0; c < dataGridView1.Columns.Count; c++)
            {
                var column = dataGridView1.Columns[c];
                switch (column.DataPropertyName)
                {
                    case "Count":
                        row.Cells[c].Value = item.Count;
                        break;
                    case "RoughString":
                        row.Cells[c].Value = item.RoughString;
                        break;
                    case "Semi_FinishString":
                        row.Cells[c].Value = item.Semi_FinishString;
                        break;
                    case "FineString":
                        row.Cells[c].Value = item.FineString;
                        break;
                    case "Materials":
                        row.Cells[c].Value = item.Materials;
                        break;
                    case "Weight":
                        row.Cells[c].Value = item.Weight;
                        break;
                    case "HorizontalRivet":
                        row.Cells[c].Value = item.HorizontalRivet;
                        break;
                }
            }
        }

        /// <summary>
        /// 双击单元格进入编辑状态
        /// 同时编辑所有已选中行（多选批量编辑）
        /// </summary>
        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            var cell = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (cell.ReadOnly) return;

            // 收集已选中行（含焦点行）
            var selectedRows = new HashSet<int>();
            // Rows come from both row and cell selection, so several selected cells in one column
            // also count as a multi-row edit.
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
                selectedRows.Add(row.Index);
            foreach (DataGridViewCell c in dataGridView1.SelectedCells)
                selectedRows.Add(c.RowIndex);

            // The clicked row is left out of the targets because it is edited directly;
            // CellBeginEdit keeps these targets because the column index matches.
            _batchEditTargetRows.Clear();
            _batchEditColumnIndex = e.ColumnIndex;

            foreach (var rowIndex in selectedRows)
            {
                if (rowIndex == e.RowIndex) continue;
                if (rowIndex >= 0 && rowIndex < dataGridView1.Rows.Count &&
                    !dataGridView1.Rows[rowIndex].IsNewRow)
                {
                    _batchEditTargetRows.Add(rowIndex);
                }
            }

            dataGridView1.CurrentCell = cell;
            // Passing true selects all text in the cell when editing starts.
            dataGridView1.BeginEdit(true);

            // 恢复多选高亮
            if (selectedRows.Count > 1)
            {
                foreach (var idx in selectedRows)
                {
                    if (idx >= 0 && idx < dataGridView1.Rows.Count)
                        dataGridView1.Rows[idx].Selected = true;
                }
            }
        }

        /// <summary>
        /// 单元格开始编辑前的处理
        /// 双击(批量编辑) 时 CellDoubleClick 已设置了目标行，此处保留；
        /// 其它编辑时重新收集当前选中行作为批量编辑目标
        /// </summary>
        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // batch edit via double click (CellDoubleClick populated targets) — keep
            if (_batchEditTargetRows.Count > 0 && _batchEditColumnIndex == e.ColumnIndex)
                return;

            // normal edit — clear stale targets and prepare for multi-selection
            _batchEditTargetRows.Clear();
            // Normal edit: every other selected row, plus rows of selected cells in this column,
            // become targets. A single-row edit therefore ends with no targets.
            _batchEditColumnIndex = e.ColumnIndex;

            // multi-selection edit: all selected rows become batch targets
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                if (!row.IsNewRow && row.Index != e.RowIndex)
                    _batchEditTargetRows.Add(row.Index);
            }

            // single cell selection (SelectedCells) — same column mode
            foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
            {
                if (cell.ColumnIndex == e.ColumnIndex && !cell.OwningRow.IsNewRow && cell.RowIndex != e.RowIndex)
                    _batchEditTargetRows.Add(cell.RowIndex);
            }
        }

        /// <summary>
        /// Designer component container; Dispose releases it when non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The toolstrip holds open, save, upload, template picker, material
        /// filter, a print split button with preview, export and delete. Below it sits a header
        /// panel of caption and value labels, the demand date picker and remark box, and the grid
        /// fills the rest. Upload is wired to tsUpdate_Click. Captions set here are replaced by
        /// localized text in InitForm, the grid's CustomizeKey is set afterwards in the
        /// constructor, and its sum-column list is read from resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElectrodeMaterialListForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsOpen = new System.Windows.Forms.ToolStripButton();
            this.tsSave = new System.Windows.Forms.ToolStripButton();
            this.tsUpload = new System.Windows.Forms.ToolStripButton();
            this.tsPrintTemplate = new System.Windows.Forms.ToolStripComboBox();
            this.tsMaterialFilterLabel = new System.Windows.Forms.ToolStripLabel();
            this.tsMaterialFilter = new System.Windows.Forms.ToolStripComboBox();
            this.tsPrint = new System.Windows.Forms.ToolStripSplitButton();
            this.tsPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExport = new System.Windows.Forms.ToolStripButton();
            this.tsDelete = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labRemark = new System.Windows.Forms.Label();
            this.labDemandDate = new System.Windows.Forms.Label();
            this.cmbRemark = new System.Windows.Forms.ComboBox();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.labCustomer2 = new System.Windows.Forms.Label();
            this.labMoldNumber2 = new System.Windows.Forms.Label();
            this.labCreator2 = new System.Windows.Forms.Label();
            this.labUploadAt2 = new System.Windows.Forms.Label();
            this.labCreateAt2 = new System.Windows.Forms.Label();
            this.labMoldNumber = new System.Windows.Forms.Label();
            this.labUploadAt = new System.Windows.Forms.Label();
            this.labCustomer = new System.Windows.Forms.Label();
            this.labCreateAt = new System.Windows.Forms.Label();
            this.labCreator = new System.Windows.Forms.Label();
            this.labOrderID2 = new System.Windows.Forms.Label();
            this.labOrderID = new System.Windows.Forms.Label();
            this.dataGridView1 = new GalnoZo.Base.MtDataGridView();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsOpen,
            this.tsSave,
            this.tsUpload,
            this.tsPrintTemplate,
            this.tsMaterialFilterLabel,
            this.tsMaterialFilter,
            this.tsPrint,
            this.tsExport,
            this.tsDelete});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(944, 39);
            this.toolStrip1.TabIndex = 2;
            // 
            // tsOpen
            // 
            this.tsOpen.Image = ValvaNia.Properties.Resources.Mt_Open_File_A;
            this.tsOpen.Name = "tsOpen";
            this.tsOpen.Size = new System.Drawing.Size(76, 36);
            this.tsOpen.Text = "Open";
            this.tsOpen.Click += new System.EventHandler(this.tsOpen_Click);
            // 
            // tsSave
            // 
            this.tsSave.Image = ValvaNia.Properties.Resources.Mt_Save;
            this.tsSave.Name = "tsSave";
            this.tsSave.Size = new System.Drawing.Size(71, 36);
            this.tsSave.Text = "Save";
            this.tsSave.Click += new System.EventHandler(this.tsSave_Click);
            // 
            // tsUpload
            // 
            this.tsUpload.Image = ValvaNia.Properties.Resources.Mt_Export1;
            this.tsUpload.Name = "tsUpload";
            this.tsUpload.Size = new System.Drawing.Size(87, 36);
            this.tsUpload.Text = "Upload";
            this.tsUpload.Click += new System.EventHandler(this.tsUpdate_Click);
            // 
            // tsPrintTemplate
            // 
            this.tsPrintTemplate.Name = "tsPrintTemplate";
            this.tsPrintTemplate.Size = new System.Drawing.Size(121, 39);
            // 
            // tsMaterialFilterLabel
            // 
            this.tsMaterialFilterLabel.Name = "tsMaterialFilterLabel";
            this.tsMaterialFilterLabel.Text = "Material:";
            // 
            // tsMaterialFilter
            // 
            this.tsMaterialFilter.AutoSize = false;
            this.tsMaterialFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsMaterialFilter.Name = "tsMaterialFilter";
            this.tsMaterialFilter.Size = new System.Drawing.Size(150, 39);
            this.tsMaterialFilter.SelectedIndexChanged += new System.EventHandler(this.tsMaterialFilter_SelectedIndexChanged);
            // 
            // tsPrint
            // 
            this.tsPrint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsPrintPreview});
            this.tsPrint.Image = ValvaNia.Properties.Resources.Mt_Print;
            this.tsPrint.Name = "tsPrint";
            this.tsPrint.Size = new System.Drawing.Size(82, 36);
            this.tsPrint.Text = "Print";
            this.tsPrint.ButtonClick += new System.EventHandler(this.tsPrint_ButtonClick);
            // 
            // tsPrintPreview
            // 
            this.tsPrintPreview.Image = ValvaNia.Properties.Resources.Mt_Page_Preview;
            this.tsPrintPreview.Name = "tsPrintPreview";
            this.tsPrintPreview.Size = new System.Drawing.Size(150, 22);
            this.tsPrintPreview.Text = "Print Preview";
            this.tsPrintPreview.Click += new System.EventHandler(this.tsPrintPreview_Click);
            // 
            // tsExport
            // 
            this.tsExport.Image = ValvaNia.Properties.Resources.Mt_Export_Excel;
            this.tsExport.Name = "tsExport";
            this.tsExport.Size = new System.Drawing.Size(115, 36);
            this.tsExport.Text = "Export Excel";
            this.tsExport.Click += new System.EventHandler(this.tsExport_Click);
            // 
            // tsDelete
            // 
            this.tsDelete.Image = ValvaNia.Properties.Resources.Mt_Delete;
            this.tsDelete.Name = "tsDelete";
            this.tsDelete.Size = new System.Drawing.Size(81, 36);
            this.tsDelete.Text = "Delete";
            this.tsDelete.Click += new System.EventHandler(this.tsDelete_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labRemark);
            this.panel1.Controls.Add(this.labDemandDate);
            this.panel1.Controls.Add(this.cmbRemark);
            this.panel1.Controls.Add(this.dateTimePicker1);
            this.panel1.Controls.Add(this.labCustomer2);
            this.panel1.Controls.Add(this.labMoldNumber2);
            this.panel1.Controls.Add(this.labCreator2);
            this.panel1.Controls.Add(this.labUploadAt2);
            this.panel1.Controls.Add(this.labCreateAt2);
            this.panel1.Controls.Add(this.labMoldNumber);
            this.panel1.Controls.Add(this.labUploadAt);
            this.panel1.Controls.Add(this.labCustomer);
            this.panel1.Controls.Add(this.labCreateAt);
            this.panel1.Controls.Add(this.labCreator);
            this.panel1.Controls.Add(this.labOrderID2);
            this.panel1.Controls.Add(this.labOrderID);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 39);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(944, 68);
            this.panel1.TabIndex = 1;
            // 
            // labRemark
            // 
            this.labRemark.AutoSize = true;
            this.labRemark.Location = new System.Drawing.Point(607, 38);
            this.labRemark.Name = "labRemark";
            this.labRemark.Size = new System.Drawing.Size(47, 12);
            this.labRemark.TabIndex = 19;
            this.labRemark.Text = "Remark:";
            // 
            // labDemandDate
            // 
            this.labDemandDate.AutoSize = true;
            this.labDemandDate.Location = new System.Drawing.Point(607, 10);
            this.labDemandDate.Name = "labDemandDate";
            this.labDemandDate.Size = new System.Drawing.Size(77, 12);
            this.labDemandDate.TabIndex = 20;
            this.labDemandDate.Text = "Demand Date:";
            // 
            // cmbRemark
            // 
            this.cmbRemark.FormattingEnabled = true;
            this.cmbRemark.Location = new System.Drawing.Point(692, 35);
            this.cmbRemark.Name = "cmbRemark";
            this.cmbRemark.Size = new System.Drawing.Size(200, 20);
            this.cmbRemark.TabIndex = 18;
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Location = new System.Drawing.Point(692, 4);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(200, 21);
            this.dateTimePicker1.TabIndex = 17;
            // 
            // labCustomer2
            // 
            this.labCustomer2.AutoSize = true;
            this.labCustomer2.Location = new System.Drawing.Point(77, 38);
            this.labCustomer2.Name = "labCustomer2";
            this.labCustomer2.Size = new System.Drawing.Size(53, 12);
            this.labCustomer2.TabIndex = 16;
            this.labCustomer2.Text = "Customer";
            // 
            // labMoldNumber2
            // 
            this.labMoldNumber2.AutoSize = true;
            this.labMoldNumber2.Location = new System.Drawing.Point(492, 38);
            this.labMoldNumber2.Name = "labMoldNumber2";
            this.labMoldNumber2.Size = new System.Drawing.Size(71, 12);
            this.labMoldNumber2.TabIndex = 15;
            this.labMoldNumber2.Text = "Mold Number";
            // 
            // labCreator2
            // 
            this.labCreator2.AutoSize = true;
            this.labCreator2.Location = new System.Drawing.Point(492, 10);
            this.labCreator2.Name = "labCreator2";
            this.labCreator2.Size = new System.Drawing.Size(47, 12);
            this.labCreator2.TabIndex = 14;
            this.labCreator2.Text = "Creator";
            // 
            // labUploadAt2
            // 
            this.labUploadAt2.AutoSize = true;
            this.labUploadAt2.Location = new System.Drawing.Point(279, 38);
            this.labUploadAt2.Name = "labUploadAt2";
            this.labUploadAt2.Size = new System.Drawing.Size(59, 12);
            this.labUploadAt2.TabIndex = 13;
            this.labUploadAt2.Text = "Upload At";
            // 
            // labCreateAt2
            // 
            this.labCreateAt2.AutoSize = true;
            this.labCreateAt2.Location = new System.Drawing.Point(282, 10);
            this.labCreateAt2.Name = "labCreateAt2";
            this.labCreateAt2.Size = new System.Drawing.Size(53, 12);
            this.labCreateAt2.TabIndex = 12;
            this.labCreateAt2.Text = "CreateAt";
            // 
            // labMoldNumber
            // 
            this.labMoldNumber.AutoSize = true;
            this.labMoldNumber.Location = new System.Drawing.Point(409, 38);
            this.labMoldNumber.Name = "labMoldNumber";
            this.labMoldNumber.Size = new System.Drawing.Size(77, 12);
            this.labMoldNumber.TabIndex = 0;
            this.labMoldNumber.Text = "Mold Number:";
            // 
            // labUploadAt
            // 
            this.labUploadAt.AutoSize = true;
            this.labUploadAt.Location = new System.Drawing.Point(211, 38);
            this.labUploadAt.Name = "labUploadAt";
            this.labUploadAt.Size = new System.Drawing.Size(65, 12);
            this.labUploadAt.TabIndex = 2;
            this.labUploadAt.Text = "Upload At:";
            // 
            // labCustomer
            // 
            this.labCustomer.AutoSize = true;
            this.labCustomer.Location = new System.Drawing.Point(12, 38);
            this.labCustomer.Name = "labCustomer";
            this.labCustomer.Size = new System.Drawing.Size(59, 12);
            this.labCustomer.TabIndex = 4;
            this.labCustomer.Text = "Customer:";
            // 
            // labCreateAt
            // 
            this.labCreateAt.AutoSize = true;
            this.labCreateAt.Location = new System.Drawing.Point(211, 10);
            this.labCreateAt.Name = "labCreateAt";
            this.labCreateAt.Size = new System.Drawing.Size(65, 12);
            this.labCreateAt.TabIndex = 6;
            this.labCreateAt.Text = "Create At:";
            // 
            // labCreator
            // 
            this.labCreator.AutoSize = true;
            this.labCreator.Location = new System.Drawing.Point(409, 10);
            this.labCreator.Name = "labCreator";
            this.labCreator.Size = new System.Drawing.Size(53, 12);
            this.labCreator.TabIndex = 8;
            this.labCreator.Text = "Creator:";
            // 
            // labOrderID2
            // 
            this.labOrderID2.AutoSize = true;
            this.labOrderID2.Location = new System.Drawing.Point(77, 10);
            this.labOrderID2.Name = "labOrderID2";
            this.labOrderID2.Size = new System.Drawing.Size(47, 12);
            this.labOrderID2.TabIndex = 10;
            this.labOrderID2.Text = "OrderID";
            // 
            // labOrderID
            // 
            this.labOrderID.AutoSize = true;
            this.labOrderID.Location = new System.Drawing.Point(12, 10);
            this.labOrderID.Name = "labOrderID";
            this.labOrderID.Size = new System.Drawing.Size(59, 12);
            this.labOrderID.TabIndex = 11;
            this.labOrderID.Text = "Order ID:";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.CustomizeKey = null;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 107);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.ShowSumRow = false;
            this.dataGridView1.Size = new System.Drawing.Size(944, 531);
            this.dataGridView1.SumColumns = ((System.Collections.Generic.List<string>)(resources.GetObject("dataGridView1.SumColumns")));
            this.dataGridView1.SumRowHeaderText = "合计";
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.ColumnHeadersHeightSizeModeChanged += new System.Windows.Forms.DataGridViewAutoSizeModeEventHandler(this.dataGridView1_ColumnHeadersHeightSizeModeChanged);
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            // 
            // ElectrodeMaterialListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(944, 638);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ElectrodeMaterialListForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Electrode Material List";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ElectrodeMaterialListForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ElectrodeMaterialListForm_FormClosed);
            this.Load += new System.EventHandler(this.ElectrodeMaterialListForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsOpen;
        private System.Windows.Forms.ToolStripButton tsSave;
        private System.Windows.Forms.ToolStripSplitButton tsPrint;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// The grid is an MtDataGridView, which supplies CustomizeKey, LoadColumnSettings and the
        /// sum-row settings used by this form.
        /// </summary>
        private GalnoZo.Base.MtDataGridView dataGridView1;
        private System.Windows.Forms.ToolStripMenuItem tsPrintPreview;
        private System.Windows.Forms.ToolStripComboBox tsPrintTemplate;
        private System.Windows.Forms.ToolStripLabel tsMaterialFilterLabel;
        /// <summary>
        /// DropDownList style, so its only choices are the items added by
        /// RefreshMaterialFilterItems.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox tsMaterialFilter;
        private System.Windows.Forms.ToolStripButton tsUpload;
        private System.Windows.Forms.Label labOrderID2;
        private System.Windows.Forms.Label labOrderID;
        private System.Windows.Forms.Label labCustomer;
        private System.Windows.Forms.Label labCreateAt;
        private System.Windows.Forms.Label labCreator;
        private System.Windows.Forms.Label labUploadAt;
        private System.Windows.Forms.Label labMoldNumber;
        private System.Windows.Forms.ToolStripButton tsExport;
        private System.Windows.Forms.ToolStripButton tsDelete;
        private System.Windows.Forms.Label labCustomer2;
        private System.Windows.Forms.Label labMoldNumber2;
        private System.Windows.Forms.Label labCreator2;
        private System.Windows.Forms.Label labUploadAt2;
        private System.Windows.Forms.Label labCreateAt2;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Label labRemark;
        private System.Windows.Forms.Label labDemandDate;
        /// <summary>
        /// Keeps the default editable style, so typed free text binds to Bill.Remark as well as the
        /// preset remarks.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbRemark;
    }
}
