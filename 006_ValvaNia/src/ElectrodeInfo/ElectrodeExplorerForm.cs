/*
 * Shows the electrodes from ElectrodeExplorerFormData in an owner-drawn, checkable list. Each row
 * has a picture and five status icon columns, and a side panel shows the selected electrode's
 * picture and tagged properties. Checked rows become selection lists on the shared Data object,
 * which feed PDF and part exports, an upload dialog, or an operation handed back to the caller.
 * For that hand-back, AfterClosedOperate and related properties are set and the dialog closes with
 * DialogResult.OK. Load fills texts, columns and rows, then restores saved GUI settings, and
 * FormClosed saves them again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DormeTia;
using NXOpen;
using PelvaLio;
using ValvaNia.Utils;
using ValvaNia.ElectrodeInfo;


namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Modal dialog; after it closes with OK, the caller reads AfterClosedOperate,
    /// AfterClosedOpenPartName and MakeElectrodesPart to decide what to do next.
    /// </summary>
    public class ElectrodeExplorerForm : Form
    {
        /// <summary>
        /// Gives outside code read access to the designer's split container between the electrode
        /// list and the detail tabs.
        /// </summary>
        public SplitContainer SplitContainer1 { get { return splitContainer1; } }

        /// <summary>
        /// Fetched during Load from ElectrodeInfoEntrance; GetBill reads the mould number from it,
        /// so it is null until Load has run.
        /// </summary>
        private DormeTia.ElectrodeProjectInformaion informaion { get; set; }

        /// <summary>
        /// Key handed to the customize manager to identify this form's saved settings.
        /// </summary>
        private const string CustomizeGuiKey = "69442efa-cdb3-4e64-a9d5-1c3c45f98eaf";
        /// <summary>
        /// Created in the constructor after InitializeComponent, so the controls exist when the
        /// manager receives the form. It loads settings at the end of Load and saves them in
        /// FormClosed.
        /// </summary>
        private ElectrodeExplorerFormManager _customizeManager;
        public ElectrodeExplorerForm()
        {
            InitializeComponent();
            _customizeManager = new ElectrodeExplorerFormManager(this, CustomizeGuiKey);
        }
        private ElectrodeExplorerFormData data;
        /// <summary>
        /// Created lazily on first read. LoadData's loop reads through this getter, so after Load
        /// the methods that use the field directly (GetSelectRows, Export, ToPost, the upload
        /// handler) find it non-null.
        /// </summary>
        public ElectrodeExplorerFormData Data
        {
            get
            {
                if (data == null)
                {
                    data = new ElectrodeExplorerFormData();
                }
                return data;
            }
        }

        /// <summary>
        /// The order matters: InitListView must add the six columns before LoadData adds five empty
        /// subitems per row. OwnerDraw must be on for the Draw handlers below to paint the status
        /// icons. Settings are restored last, once the columns and rows exist.
        /// </summary>
        private void ExportForm_Load(object sender, EventArgs e)
        {
            initForm();
            lvElectrodes.OwnerDraw = true;
            this.Icon = PelvaLio.Properties.Resources.lanrelor_orange;
            informaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            InitListView();
            LoadData();
            _customizeManager.LoadElectrodeExplorerSettings(this);
        }

        private void ElectrodeExplorerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            _customizeManager.SaveElectrodeExplorerSettings(this);
        }
        /// <summary>
        /// Applies the localized captions. The progress bar stays hidden here; it is passed to
        /// ToExportPDF during a PDF export.
        /// </summary>
        private void initForm()
        {
            this.Text = ElectrodeExplorerRes.ElectrodeExplorer;
            tsDisplayPart.Text = ElectrodeExplorerRes.Display_part;
            tsOpenFolder.Text = ElectrodeExplorerRes._Open_Folder;
            tsExportPDF.Text=ElectrodeExplorerRes.Export_PDF;
            tsExportPart.Text = ElectrodeExplorerRes.Export_Part;
            tsElectrodeDrawing.Text = ElectrodeExplorerRes.Electrode_Drawing;
            tsUpload.Text = ElectrodeExplorerRes.Upload;
            tsDetailedInformation.Text = ElectrodeExplorerRes.Detailed_Information;
            tsMaterials.Text = ElectrodeExplorerRes.Materials;
            tsCheckPoint.Text = ElectrodeExplorerRes.Check_Point;
            tsPostProcess.Text = ElectrodeExplorerRes.Post_Process;
            tpGeneral.Text = ElectrodeExplorerRes.General;
            tpMoreProperties.Text = ElectrodeExplorerRes.More_Properties;
            tsSelect.Text = ElectrodeExplorerRes.Select;
            tsmSelectAll.Text = ElectrodeExplorerRes.Select_All;
            tsmDisplayPart.Text = ElectrodeExplorerRes.Display_part;
            tpBarProgress.Visible = false;
            statusStrip1.Text = "";
        }

        /// <summary>
        /// Rebuilds every row from Data.Electrodes. The electrode ID serves as both the row text
        /// and the image key. A picture already stored under that key is removed first, so the key
        /// resolves to the current picture. Rows without any picture fall back to "Mt_Electrode",
        /// the key registered for image 0 in InitializeComponent. Every row starts checked, and the
        /// select-all menu item is checked to match.
        /// </summary>
        private void LoadData()
        {
            lvElectrodes.Items.Clear();
            foreach (ElectrodeInfoData item in this.Data.Electrodes)
            {
                ListViewItem listViewItem = lvElectrodes.Items.Add(item.Attribute.Electorde_ID);
                if (item.ElectrodePicture != null)
                {
                    if (imageListElectrodes.Images.ContainsKey(item.Attribute.Electorde_ID))
                    {
                        imageListElectrodes.Images.RemoveByKey(item.Attribute.Electorde_ID);
                    }
                    imageListElectrodes.Images.Add(item.Attribute.Electorde_ID, item.ElectrodePicture);
                }

                if (imageListElectrodes.Images.ContainsKey(item.Attribute.Electorde_ID))
                {
                    listViewItem.ImageKey = item.Attribute.Electorde_ID;
                }
                else
                {
                    listViewItem.ImageKey = "Mt_Electrode";
                }
                // Placeholders for columns 1 to 5; their cells are never given text and are
                // painted by listView1_DrawSubItem from the data in Tag.
                listViewItem.SubItems.Add("");
                listViewItem.SubItems.Add("");
                listViewItem.SubItems.Add("");
                listViewItem.SubItems.Add("");
                listViewItem.SubItems.Add("");
                listViewItem.Tag = item;
                listViewItem.Checked = true;
            }
            // The status bar shows only the count, e.g. "12" for twelve electrodes.
            tsStatus.Text = data.Electrodes.Count.ToString();
            tsmSelectAll.Checked = true;
        }
        /// <summary>
        /// Export calls this afterwards so that pictures present on checked electrodes at that
        /// point replace whatever image the row showed. Unchecked rows, and rows whose
        /// ElectrodePicture is still null, keep their current image.
        /// </summary>
        private void UpdateListViewImage()
        {
            foreach (ListViewItem listViewItem in lvElectrodes.Items)
            {
                if(listViewItem.Checked)
                {
                    ElectrodeInfoData ele = listViewItem.Tag as ElectrodeInfoData;
                    if (ele.ElectrodePicture != null)
                    {
                        if (imageListElectrodes.Images.ContainsKey(ele.Attribute.Electorde_ID))
                        {
                            imageListElectrodes.Images.RemoveByKey(ele.Attribute.Electorde_ID);
                        }
                        imageListElectrodes.Images.Add(ele.Attribute.Electorde_ID, ele.ElectrodePicture);
                        listViewItem.ImageKey = ele.Attribute.Electorde_ID;
                    }
                }
            }
        }
        /// <summary>
        /// Column order defines the indices used in listView1_DrawSubItem: 0 ID, 1 drafting, 2 PDF,
        /// 3 part, 4 check data, 5 post process. The ID column is 200 pixels wide and each status
        /// column 60.
        /// </summary>
        private void InitListView()
        {
            ColumnHeader clmH = new ColumnHeader();
            clmH.Text = ElectrodeExplorerRes.Electrode_ID;
            clmH.Width = 200;
            this.lvElectrodes.Columns.Add(clmH);

            clmH = new ColumnHeader();
            clmH.Text = ElectrodeExplorerRes.Drafting;
            clmH.Width = 60;
            this.lvElectrodes.Columns.Add(clmH);

            clmH = new ColumnHeader();
            clmH.Text = ElectrodeExplorerRes.PDF;
            clmH.Width = 60;
            this.lvElectrodes.Columns.Add(clmH);

            clmH = new ColumnHeader();
            clmH.Text = ElectrodeExplorerRes.Part;
            clmH.Width = 60;
            this.lvElectrodes.Columns.Add(clmH);

            clmH = new ColumnHeader();
            clmH.Text = ElectrodeExplorerRes.Check_Data;
            clmH.Width = 60;
            this.lvElectrodes.Columns.Add(clmH);

            clmH = new ColumnHeader();
            clmH.Text = ElectrodeExplorerRes.Post_Process;
            clmH.Width = 60;
            this.lvElectrodes.Columns.Add(clmH);
        }

        #region 右健菜单
        /// <summary>
        /// Syncs the menu's check mark with the first selected row before the menu shows, so
        /// tsSelect_Click toggles from the row's real state. With no selection the mark is left as
        /// it was.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.lvElectrodes.SelectedItems.Count < 1)
            {
                return;
            }
            tsSelect.Checked = lvElectrodes.SelectedItems[0].Checked;
        }

        #endregion

        /// <summary>
        /// Tells the caller which follow-up operation to run after this dialog closes with OK; None
        /// is the default value of the property.
        /// </summary>
        public enum AfterClosedOperateEnum
        {
            None,
            OpenPart,
            CheckPoint,
            PostProcess,
            EditInformation,
            ElectrodeDrawing,
            EDMDirection
        }
        public AfterClosedOperateEnum AfterClosedOperate { get; set; }
        public string AfterClosedOpenPartName { get; set; }
        public NXOpen.Body EDMDirectionBody { get; set; }
        /// <summary>
        /// Set by ToPost to the part displayed in the NX session at the moment a check point or
        /// post process was requested.
        /// </summary>
        public NXOpen.Part MakeElectrodesPart { get; set; }
        #region 导出工业套件
        /// <summary>
        /// Part-export button: opens the operation dialog without the PDF preset.
        /// </summary>
        private void sbExport_Click(object sender, EventArgs e)
        {
            Export(false);
        }

        private void sbElectrodeMaterials_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Builds a material bill from the checked rows. The creator name comes from configuration,
        /// the mould number from informaion, and the order number from the displayed part's
        /// JournalIdentifier. Each row adds its attribute with the spec normalized by
        /// CloneChangeMaterial_Spec, plus its graphic picture if it has one. The attribute is then
        /// split by CloneElectrodeMaterialBills into per-material entries, and each entry is
        /// weighed before being added. When the split returns nothing, the unsplit entry is weighed
        /// and added instead, so every checked row contributes at least one entry.
        /// </summary>
        private DormeTia.Server.ElectrodeMaterialBill GetBill()
        {
            DormeTia.Server.ElectrodeMaterialBill bill = new DormeTia.Server.ElectrodeMaterialBill();
            bill.Creator = GalnoZo.Config.ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            bill.CreateAt = DateTime.Now;
            bill.Mould_ID = informaion.Mold_Number;
            bill.OrderNumber = LocalFileManager.GetElectrodeMaterialBillID(NXOpen.Session.GetSession().Parts.Display.JournalIdentifier);
            foreach (ListViewItem listViewItem in lvElectrodes.CheckedItems)
            {
                // This local shadows the form's data field; it is the row's ElectrodeInfoData.
                ElectrodeInfoData data = listViewItem.Tag as ElectrodeInfoData;
                ElectrodeAttribute att = CloneChangeMaterial_Spec(data.Attribute);
                bill.ElectrodePropertys.Add(att);
                if (data.ElectrodeGraphic?.Picture!=null)
                {
                    bill.Pictures.Add(data.ElectrodeGraphic.Picture);
                }
                
                DormeTia.Server.ElectrodeMaterialBillList electrodeMaterial = new DormeTia.Server.ElectrodeMaterialBillList( att);
                List<DormeTia.Server.ElectrodeMaterialBillList> electrodeMaterials = ElectrodeMaterialList.CloneElectrodeMaterialBills(electrodeMaterial);
                foreach (DormeTia.Server.ElectrodeMaterialBillList mat in electrodeMaterials)
                {
                    ElectrodeMaterialWeightCalculator.Calculate(mat);
                    bill.Electrodes.Add(mat);
                }
                if (electrodeMaterials.Count==0)
                {
                    ElectrodeMaterialWeightCalculator.Calculate(electrodeMaterial);
                    bill.Electrodes.Add(electrodeMaterial);
                }
            }
            return bill;
        }
        /// <summary>
        /// Returns the clone produced by ReflectionTool.Clone. When the configuration flag is set
        /// and Material_Spec has exactly three "*"-separated non-empty parts, the first two values
        /// are reordered larger first and formatted with "n0". The third part keeps its original
        /// text. For example, "30*45.6*20" becomes "46*30*20". A part that fails to parse counts as
        /// 0, and a spec such as "30**20", which yields only two parts, is left unchanged.
        /// </summary>
        private DormeTia.ElectrodeAttribute CloneChangeMaterial_Spec(DormeTia.ElectrodeAttribute attribute)
        {
            ElectrodeAttribute newatt = null;
            ReflectionTool.Clone(attribute, ref newatt);
            if (GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.IsMaterialLengthBeforWidth)
            {
                double x = 0;
                double y = 0;
                double z = 0;
                string[] strings = newatt.Material_Spec.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
                if (strings.Length == 3)
                {
                    double.TryParse(strings[0], out x);
                    double.TryParse(strings[1], out y);
                    double.TryParse(strings[2], out z);
                    double big = Math.Max(x, y);
                    double small = Math.Min(x, y);
                    newatt.Material_Spec = string.Format("{0}*{1}*{2}", big.ToString("n0"), small.ToString("n0"), strings[2]);
                }

            }
            return newatt;
        }
        /// <summary>
        /// Builds target from the first stage (rough, semi-finish, fine) whose material name
        /// matches the regex; that stage also sets Materials. Later matching stages copy their
        /// count, material and gap into the same target. Example: rough fails and semi and fine
        /// match, so target is cloned and reset, Materials takes Semi_Finish_Materials, and both
        /// semi and fine fields are copied. When no stage matches, target is returned as it was
        /// passed in.
        /// </summary>
        private void CloneElectrodeMaterialBillList(DormeTia.Server.ElectrodeMaterialBillList source, ref DormeTia.Server.ElectrodeMaterialBillList target, string pattern)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(source.Rough_Materials, pattern))
            {
                // The rough branch clones unconditionally, replacing any target passed in; the
                // semi and fine branches clone only when target is still null.
                ReflectionTool.Clone(source, ref target);
                target.ResetMat();
                target.Rough_Count = source.Rough_Count;
                target.Rough_Materials = source.Rough_Materials;
                target.Rough_Gap = source.Rough_Gap;
                target.Materials = source.Rough_Materials;
            }

            if (System.Text.RegularExpressions.Regex.IsMatch(source.Semi_Finish_Materials, pattern))
            {
                if (target == null)
                {
                    ReflectionTool.Clone(source, ref target);
                    target.ResetMat();
                    target.Materials = source.Semi_Finish_Materials;
                }

                target.Semi_Finish_Count = source.Semi_Finish_Count;
                target.Semi_Finish_Materials = source.Semi_Finish_Materials;
                target.Semi_Finish_Gap = source.Semi_Finish_Gap;
            }

            if (System.Text.RegularExpressions.Regex.IsMatch(source.Fine_Materials, pattern))
            {
                if (target == null)
                {
                    ReflectionTool.Clone(source, ref target);
                    target.ResetMat();
                    target.Materials = source.Fine_Materials;
                }
                target.Fine_Count = source.Fine_Count;
                target.Fine_Materials = source.Fine_Materials;
                target.Fine_Gap = source.Fine_Gap;
            }
        }

        /// <summary>
        /// Rebuilds SelectElectrodes from the checked rows in list order; it replaces the previous
        /// list rather than appending to it.
        /// </summary>
        private void GetSelectRows()
        {
            data.SelectElectrodes = new List<ElectrodeInfoData >();
            foreach (ListViewItem listViewItem in lvElectrodes.Items)
            {
                if (listViewItem.Checked)
                {
                    data.SelectElectrodes.Add((ElectrodeInfoData)listViewItem.Tag);
                }
            }
        }
        #endregion
        /// <summary>
        /// Shows or hides the detail panel on the right.
        /// </summary>
        private void tsDetailedInformation_Click(object sender, EventArgs e)
        {
            splitContainer1.Panel2Collapsed = !splitContainer1.Panel2Collapsed;
        }
        /// <summary>
        /// Uses only the first selected row. The preview falls back to the first image of
        /// imageList2 when the electrode has no picture, and the property list is refilled for the
        /// General tab.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvElectrodes.SelectedItems.Count > 0)
            {
                ElectrodeInfoData item = lvElectrodes.SelectedItems[0].Tag as ElectrodeInfoData;
                this.pBox.Image = item.ElectrodePicture;
                if (this.pBox.Image == null)
                {
                    this.pBox.Image = this.imageList2.Images[0];
                }
                LoadPropertiesA(item, this.lvProperties2);
            }
        }
        /// <summary>
        /// Adds the two columns only on first use, so repeated calls keep the header. Only public
        /// instance properties carrying MultilingualAttribute are listed, under names from
        /// GetItemDispName and in ColumnComparer order. A null value or DateTime.MinValue gives a
        /// row with the name but no value subitem, so an unset date shows as a blank value instead
        /// of 01/01/0001.
        /// </summary>
        private void LoadPropertiesA(object item, ListView listView)
        {
            if (listView.Columns.Count < 1)
            {
                int itemColumnWidth = 120, valueColumnWidth = 200;
                listView.Columns.Add(ElectrodeExplorerRes.Item, itemColumnWidth);
                listView.Columns.Add(ElectrodeExplorerRes.Value, valueColumnWidth);
            }

            Type t = item.GetType();
            PropertyInfo[] ps = t.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            List<ColumnPropertyInfo> columnPropertys = new List<ColumnPropertyInfo>();

            foreach (PropertyInfo info in ps)
            {
                DormeTia.MultilingualAttribute att = (DormeTia.MultilingualAttribute)System.Reflection.CustomAttributeExtensions.GetCustomAttribute(info, typeof(DormeTia.MultilingualAttribute));
                if (att != null)
                {
                    string name = GalnoZo.PubClass.GetItemDispName(info);
                    columnPropertys.Add(new ColumnPropertyInfo(info, name));
                }
            }
            ColumnComparer columnComparer = new ColumnComparer();
            columnPropertys.Sort(columnComparer);
            listView.Items.Clear();
            foreach (ColumnPropertyInfo columnProperty in columnPropertys)
            {
                object v = columnProperty.Info.GetValue(item);
                string value = string.Empty;
                if (v != null)
                {
                    if (!(v is DateTime) || (DateTime)v != DateTime.MinValue)
                    {
                        value = v.ToString();
                    }

                }
                if (string.IsNullOrEmpty(value))
                {
                    listView.Items.Add(columnProperty.Display);
                }
                else
                {
                    listView.Items.Add(columnProperty.Display).SubItems.Add(value); ;
                }
            }
        }
        /// <summary>
        /// Export enables the timer, and this tick disables it again, so each export causes one
        /// repaint after the designer's 5000 ms interval. That repaint redraws the status icons.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            lvElectrodes.Refresh();
        }
        #region 导出
        /// <summary>
        /// Exports act on checked rows, not selected ones. An empty selection shows a message and
        /// returns before the timer is started. PDF and part export are independent options and may
        /// both run, PDF first. The image refresh and timer run whether the dialog returned OK or
        /// not.
        /// </summary>
        private void Export(bool exportPdf)
        {
            GetSelectRows();
            if (data.SelectElectrodes.Count < 1)
            {
                System.Windows.Forms.MessageBox.Show(ElectrodeExplorerRes.Please_select_the_electrode);
                return;
            }
            OperationSelectionForm selectionForm = new OperationSelectionForm();
            selectionForm.ExportPDF = exportPdf;
            if (selectionForm.ShowDialog() == DialogResult.OK)
            {
                if (selectionForm.Operation.PDF)
                {
                    data.ToExportPDF(tpBarProgress,tsStatus);
                }
                if (selectionForm.Operation.Part)
                {
                    data.ToExportPart(selectionForm.Operation,tsStatus);
                }
            }
            UpdateListViewImage();

            timer1.Enabled = true;
        }
        #endregion
        private void tsExport_Click(object sender, EventArgs e)
        {
            Export(true);
        }

        /// <summary>
        /// Delegates to PubTools to open the part's folder.
        /// </summary>
        private void tsOpenFolder_ButtonClick(object sender, EventArgs e)
        {
            PubTools.OpenPartPath();
        }

        /// <summary>
        /// Acts only when the first selected row's part has been created (PartCreated differs from
        /// DateTime.MinValue). It stores the OpenPart operation and file path, then closes the
        /// modal dialog by setting DialogResult; otherwise the click does nothing.
        /// </summary>
        private void tsDisplayPart_Click(object sender, EventArgs e)
        {
            if (lvElectrodes.SelectedItems.Count > 0)
            {
                ListViewItem listViewItem = lvElectrodes.SelectedItems[0];

                ElectrodeInfoData item = listViewItem.Tag as ElectrodeInfoData;
                if (item.PartCreated != DateTime.MinValue)
                {
                    AfterClosedOperate = AfterClosedOperateEnum.OpenPart;
                    AfterClosedOpenPartName = item.ElectrodePartFilePath;
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Toggles the menu's own check mark first, then gives every selected row that new state.
        /// </summary>
        private void tsSelect_Click(object sender, EventArgs e)
        {
            tsSelect.Checked = !tsSelect.Checked;
            foreach (ListViewItem listViewItem in lvElectrodes.SelectedItems)
            {
                listViewItem.Checked = tsSelect.Checked;
            }

        }

        /// <summary>
        /// Same toggle pattern as tsSelect_Click, applied to every row.
        /// </summary>
        private void tsmSelectAll_Click(object sender, EventArgs e)
        {
            tsmSelectAll.Checked = !tsmSelectAll.Checked;
            foreach (ListViewItem listViewItem in lvElectrodes.Items)
            {
                listViewItem.Checked = tsmSelectAll.Checked;
            }
        }

        /// <summary>
        /// The context menu entry reuses the toolbar handler.
        /// </summary>
        private void tsmDisplayPart_Click(object sender, EventArgs e)
        {
            tsDisplayPart_Click(sender, e);
        }
        /// <summary>
        /// Draws the image unscaled at the cell's top-left corner; nothing else is painted in the
        /// cell.
        /// </summary>
        private void DrawSubItem(Graphics Graphics, Image image, Rectangle rectangle, String text)
        {
            Graphics.DrawImage(image, rectangle.X, rectangle.Y);
        }

        /// <summary>
        /// Headers keep the standard look.
        /// </summary>
        private void listView1_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Turning off default row drawing means each cell is painted through
        /// listView1_DrawSubItem.
        /// </summary>
        private void listView1_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = false;
        }

        /// <summary>
        /// Column 0 gets default drawing, so the ID, image and checkbox appear as usual. Columns 1
        /// to 5 show at most one icon from imageList3, chosen from the row's data. The "_UP_"
        /// variants mean an upload time is set, i.e. UploadAt is not DateTime.MinValue. For
        /// example, CheckDatas present with no upload time gives "Mt_Check_Status". When the data
        /// is missing, the cell is left blank. The keys must match the names registered on
        /// imageList3 in InitializeComponent.
        /// </summary>
        private void listView1_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            if (e.ColumnIndex > 0)
            {

                ElectrodeInfoData data = e.Item.Tag as ElectrodeInfoData;
                Image image = null;
                switch (e.ColumnIndex)
                {
                    case 1:
                        if (data.DrawingExist)
                        {
                            image = imageList3.Images["Mt_Drafting"];
                        }
                        else
                        {
                            image = null;
                        }
                        break;
                    case 2:
                        // The PDF icon needs a coordinate record with at least one PDF file;
                        // without files the cell stays empty even if an upload time is set.
                        if (data.ElectrodeCoordinate != null && data.ElectrodeCoordinate.UploadAt != DateTime.MinValue && data.ElectrodeCoordinate.PdfFiles.Count > 0)
                        {
                            image = imageList3.Images["Mt_PDF_UP_Status"];
                        }
                        else if (data.ElectrodeCoordinate != null && data.ElectrodeCoordinate.UploadAt == DateTime.MinValue && data.ElectrodeCoordinate.PdfFiles.Count > 0)
                        {
                            image = imageList3.Images["Mt_PDF_Status"];
                        }
                        else
                        {
                            image = null;

                        }
                        break;
                    case 3:
                        if (data.PartCreated != DateTime.MinValue)
                        {
                            image = imageList3.Images["Mt_Part_Status"];
                        }
                        else
                        {
                            image = null;
                        }
                        break;
                    case 4:
                        if (data.CheckDatas != null && data.CheckDatas.UploadAt != DateTime.MinValue)
                        {
                            image = imageList3.Images["Mt_Check_UP_Status"];
                        }
                        else if (data.CheckDatas != null && data.CheckDatas.UploadAt == DateTime.MinValue)
                        {
                            image = imageList3.Images["Mt_Check_Status"];
                        }
                        else
                        {
                            image = null;

                        }
                        break;
                    case 5:
                        if (data.ProgramBills != null && data.ProgramBills.UploadAt != DateTime.MinValue)
                        {
                            image = imageList3.Images["Mt_Program_UP_Status"];
                        }
                        else if (data.ProgramBills != null && data.ProgramBills.UploadAt == DateTime.MinValue)
                        {
                            image = imageList3.Images["Mt_Program_Status"];
                        }
                        else
                        {
                            image = null;

                        }
                        break;
                    default:
                        break;
                }
                if (image != null)
                {
                    DrawSubItem(e.Graphics, image, e.SubItem.Bounds, DateTime.Now.ToString("g"));
                }
                // Called for every status cell, whether or not an icon was drawn.
                e.DrawFocusRectangle(e.SubItem.Bounds);
            }
            else
            {
                e.DrawDefault = true;
            }

        }

        private void tsGenerateCheckPoint_Click(object sender, EventArgs e)
        {
            GetSelectRowsToCheckPoint();
        }
        /// <summary>
        /// Closes with OK only when ToPost found checked electrodes that have parts.
        /// </summary>
        private void GetSelectRowsToCheckPoint()
        {
            if (ToPost(AfterClosedOperateEnum.CheckPoint))
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void tsPostProcess_Click(object sender, EventArgs e)
        {
            if (ToPost(AfterClosedOperateEnum.PostProcess))
            {
                this.DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// The parameter shadows the property of the same name, hence the this. prefix when storing
        /// it. It returns false, and leaves the properties unchanged, when no checked electrode has
        /// a created part.
        /// </summary>
        private bool ToPost(AfterClosedOperateEnum AfterClosedOperate)
        {
            LoadSelected();
            if (data.SelectElectrodesTo.Count < 1)
            {
                System.Windows.Forms.MessageBox.Show(ElectrodeExplorerRes.Please_select_the_electrode_has_part);
                return false;
            }
            MakeElectrodesPart = NXOpen.Session.GetSession().Parts.Display;
            this.AfterClosedOperate = AfterClosedOperate;
            return true;
        }
        /// <summary>
        /// Keeps only checked rows whose part was created. For example, five checked rows of which
        /// two have no part give three entries. A missing ElectrodePart is first looked up with
        /// PubTools.GetPart, then opened from ElectrodePartFilePath through the NX session. The
        /// part is cached on the electrode, so later calls skip both steps.
        /// </summary>
        private void LoadSelected()
        {
            data.SelectElectrodesTo = new List<ElectrodeInfoData>();

            foreach (ListViewItem listViewItem in lvElectrodes.Items)
            {
                if (listViewItem.Checked)
                {
                    ElectrodeInfoData electrode = (ElectrodeInfoData)listViewItem.Tag;
                    if (electrode.PartCreated != DateTime.MinValue)
                    {
                        if (electrode.ElectrodePart == null)
                        {
                            electrode.ElectrodePart = PubTools.GetPart(electrode.ElectrodePartFilePath);
                        }
                        if (electrode.ElectrodePart == null)
                        {
                            electrode.ElectrodePart = NXOpen.Session.GetSession().Parts.Open(electrode.ElectrodePartFilePath, out NXOpen.PartLoadStatus load);
                        }
                        data.SelectElectrodesTo.Add(electrode);
                    }
                }
            }
        }
        /// <summary>
        /// Unlike LoadSelected, this takes every checked row whether or not its part exists. With
        /// none checked it returns silently. The upload dialog gets a fresh UploadFormData and the
        /// locally stored material bills.
        /// </summary>
        private void tsUpload_Click(object sender, EventArgs e)
        {
            data.SelectElectrodesTo = new List<ElectrodeInfoData>();
            foreach (ListViewItem listViewItem in lvElectrodes.Items)
            {
                if (listViewItem.Checked)
                {
                    ElectrodeInfoData electrode = (ElectrodeInfoData)listViewItem.Tag;
                    data.SelectElectrodesTo.Add(electrode);
                }
            }
            if (data.SelectElectrodesTo.Count < 1)
            {
                return ;
            }
            UploadForm uploadForm = new UploadForm();
            uploadForm.Data = new UploadFormData();
            uploadForm.Electrodes = data.SelectElectrodesTo;
            uploadForm.ElectrodeMaterialBills = LocalFileManager.GetElectrodeMaterialBills();
            uploadForm.ShowDialog();
        }

        /// <summary>
        /// Deactivates the layer of each unchecked electrode's first body, leaving checked
        /// electrodes' layers as they are. Every unchecked row needs at least one body in
        /// Graphic.Bodys. Two electrodes on the same layer are hidden if either one is unchecked.
        /// </summary>
        private void tsElectrodeDrawing_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem listViewItem in lvElectrodes.Items)
            {
                if (!listViewItem.Checked)
                {
                    ElectrodeInfoData data = (ElectrodeInfoData)listViewItem.Tag;
                    int layerNumber = data.Graphic.Bodys[0].Layer;
                    NXOpen.UF.UFSession.GetUFSession().Layer.SetStatus(layerNumber, NXOpen.UF.UFConstants.UF_LAYER_INACTIVE_LAYER);
                }

            }
            AfterClosedOperate = AfterClosedOperateEnum.ElectrodeDrawing;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Opens the operation dialog with the PDF option preset.
        /// </summary>
        private void tsExportPDF_Click(object sender, EventArgs e)
        {
            Export(true);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container, which owns the context menu, image lists and timer
        /// created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds and wires the controls. Toolbar buttons map to handlers whose names differ:
        /// Materials goes to sbElectrodeMaterials_Click, Export Part to sbExport_Click, Check Point
        /// to tsGenerateCheckPoint_Click. The image keys registered here are the ones LoadData and
        /// listView1_DrawSubItem look up, and the timer interval is 5000 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElectrodeExplorerForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvElectrodes = new ViewList();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmDisplayPart = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListElectrodes = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.lvProperties2 = new System.Windows.Forms.ListView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pBox = new System.Windows.Forms.PictureBox();
            this.tpMoreProperties = new System.Windows.Forms.TabPage();
            this.lvProperties = new System.Windows.Forms.ListView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsOpenFolder = new System.Windows.Forms.ToolStripSplitButton();
            this.tsDisplayPart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsElectrodeDrawing = new System.Windows.Forms.ToolStripButton();
            this.tsExportPDF = new System.Windows.Forms.ToolStripButton();
            this.tsMaterials = new System.Windows.Forms.ToolStripButton();
            this.tsExportPart = new System.Windows.Forms.ToolStripButton();
            this.tsDetailedInformation = new System.Windows.Forms.ToolStripButton();
            this.tsCheckPoint = new System.Windows.Forms.ToolStripButton();
            this.tsPostProcess = new System.Windows.Forms.ToolStripButton();
            this.tsUpload = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.imageList3 = new System.Windows.Forms.ImageList(this.components);
            this.tpBarProgress = new System.Windows.Forms.ToolStripProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pBox)).BeginInit();
            this.tpMoreProperties.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 39);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.lvElectrodes);
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(1012, 516);
            this.splitContainer1.SplitterDistance = 753;
            this.splitContainer1.TabIndex = 1;
            // 
            // lvElectrodes
            // 
            this.lvElectrodes.AllowColumnReorder = true;
            this.lvElectrodes.CheckBoxes = true;
            this.lvElectrodes.ContextMenuStrip = this.contextMenuStrip1;
            this.lvElectrodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvElectrodes.FullRowSelect = true;
            this.lvElectrodes.HideSelection = false;
            this.lvElectrodes.LargeImageList = this.imageListElectrodes;
            this.lvElectrodes.Location = new System.Drawing.Point(0, 0);
            this.lvElectrodes.Name = "lvElectrodes";
            this.lvElectrodes.Size = new System.Drawing.Size(753, 516);
            this.lvElectrodes.SmallImageList = this.imageListElectrodes;
            this.lvElectrodes.TabIndex = 0;
            this.lvElectrodes.UseCompatibleStateImageBehavior = false;
            this.lvElectrodes.View = System.Windows.Forms.View.Details;
            this.lvElectrodes.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.listView1_DrawColumnHeader);
            this.lvElectrodes.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listView1_DrawItem);
            this.lvElectrodes.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listView1_DrawSubItem);
            this.lvElectrodes.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsSelect,
            this.tsmSelectAll,
            this.toolStripSeparator1,
            this.tsmDisplayPart});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(69, 76);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // tsSelect
            // 
            this.tsSelect.Name = "tsSelect";
            this.tsSelect.Size = new System.Drawing.Size(68, 22);
            this.tsSelect.Click += new System.EventHandler(this.tsSelect_Click);
            // 
            // tsmSelectAll
            // 
            this.tsmSelectAll.Name = "tsmSelectAll";
            this.tsmSelectAll.Size = new System.Drawing.Size(68, 22);
            this.tsmSelectAll.Click += new System.EventHandler(this.tsmSelectAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(65, 6);
            // 
            // tsmDisplayPart
            // 
            this.tsmDisplayPart.Name = "tsmDisplayPart";
            this.tsmDisplayPart.Size = new System.Drawing.Size(68, 22);
            this.tsmDisplayPart.Click += new System.EventHandler(this.tsmDisplayPart_Click);
            // 
            // imageListElectrodes
            // 
            this.imageListElectrodes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListElectrodes.ImageStream")));
            this.imageListElectrodes.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListElectrodes.Images.SetKeyName(0, "Mt_Electrode");
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpGeneral);
            this.tabControl1.Controls.Add(this.tpMoreProperties);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(255, 516);
            this.tabControl1.TabIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.lvProperties2);
            this.tpGeneral.Controls.Add(this.panel1);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Size = new System.Drawing.Size(247, 490);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // lvProperties2
            // 
            this.lvProperties2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvProperties2.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvProperties2.HideSelection = false;
            this.lvProperties2.Location = new System.Drawing.Point(0, 200);
            this.lvProperties2.Name = "lvProperties2";
            this.lvProperties2.Size = new System.Drawing.Size(247, 290);
            this.lvProperties2.TabIndex = 0;
            this.lvProperties2.UseCompatibleStateImageBehavior = false;
            this.lvProperties2.View = System.Windows.Forms.View.Details;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(247, 200);
            this.panel1.TabIndex = 1;
            // 
            // pBox
            // 
            this.pBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBox.Location = new System.Drawing.Point(0, 0);
            this.pBox.Name = "pBox";
            this.pBox.Size = new System.Drawing.Size(247, 200);
            this.pBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pBox.TabIndex = 0;
            this.pBox.TabStop = false;
            // 
            // tpMoreProperties
            // 
            this.tpMoreProperties.Controls.Add(this.lvProperties);
            this.tpMoreProperties.Location = new System.Drawing.Point(4, 22);
            this.tpMoreProperties.Name = "tpMoreProperties";
            this.tpMoreProperties.Size = new System.Drawing.Size(247, 496);
            this.tpMoreProperties.TabIndex = 1;
            this.tpMoreProperties.Text = "More Properties";
            this.tpMoreProperties.UseVisualStyleBackColor = true;
            // 
            // lvProperties
            // 
            this.lvProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvProperties.HideSelection = false;
            this.lvProperties.Location = new System.Drawing.Point(0, 0);
            this.lvProperties.Name = "lvProperties";
            this.lvProperties.Size = new System.Drawing.Size(247, 496);
            this.lvProperties.TabIndex = 0;
            this.lvProperties.UseCompatibleStateImageBehavior = false;
            this.lvProperties.View = System.Windows.Forms.View.Details;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsOpenFolder,
            this.tsElectrodeDrawing,
            this.tsExportPDF,
            this.tsMaterials,
            this.tsExportPart,
            this.tsDetailedInformation,
            this.tsCheckPoint,
            this.tsPostProcess,
            this.tsUpload});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1012, 39);
            this.toolStrip1.TabIndex = 3;
            // 
            // tsOpenFolder
            // 
            this.tsOpenFolder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsDisplayPart});
            this.tsOpenFolder.Image = global::ValvaNia.Properties.Resources.Mt_Open_File_B;
            this.tsOpenFolder.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsOpenFolder.Name = "tsOpenFolder";
            this.tsOpenFolder.Size = new System.Drawing.Size(129, 36);
            this.tsOpenFolder.Text = "Open Folder";
            this.tsOpenFolder.ButtonClick += new System.EventHandler(this.tsOpenFolder_ButtonClick);
            // 
            // tsDisplayPart
            // 
            this.tsDisplayPart.Image = global::ValvaNia.Properties.Resources.Mt_Open_File;
            this.tsDisplayPart.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsDisplayPart.Name = "tsDisplayPart";
            this.tsDisplayPart.Size = new System.Drawing.Size(162, 38);
            this.tsDisplayPart.Text = "Display part";
            this.tsDisplayPart.Click += new System.EventHandler(this.tsDisplayPart_Click);
            // 
            // tsElectrodeDrawing
            // 
            this.tsElectrodeDrawing.Image = global::ValvaNia.Properties.Resources.Mt_Electrode_Drawing_B;
            this.tsElectrodeDrawing.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsElectrodeDrawing.Name = "tsElectrodeDrawing";
            this.tsElectrodeDrawing.Size = new System.Drawing.Size(151, 36);
            this.tsElectrodeDrawing.Text = "Electrode Drawing";
            this.tsElectrodeDrawing.Click += new System.EventHandler(this.tsElectrodeDrawing_Click);
            // 
            // tsExportPDF
            // 
            this.tsExportPDF.Image = global::ValvaNia.Properties.Resources.Mt_Export_PDF;
            this.tsExportPDF.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsExportPDF.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsExportPDF.Name = "tsExportPDF";
            this.tsExportPDF.Size = new System.Drawing.Size(108, 36);
            this.tsExportPDF.Text = "Export PDF";
            this.tsExportPDF.Click += new System.EventHandler(this.tsExportPDF_Click);
            // 
            // tsMaterials
            // 
            this.tsMaterials.Image = global::ValvaNia.Properties.Resources.Mt_List;
            this.tsMaterials.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsMaterials.Name = "tsMaterials";
            this.tsMaterials.Size = new System.Drawing.Size(98, 36);
            this.tsMaterials.Text = "Materials";
            this.tsMaterials.Click += new System.EventHandler(this.sbElectrodeMaterials_Click);
            // 
            // tsExportPart
            // 
            this.tsExportPart.Image = global::ValvaNia.Properties.Resources.Mt_Export_Part;
            this.tsExportPart.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsExportPart.Name = "tsExportPart";
            this.tsExportPart.Size = new System.Drawing.Size(109, 36);
            this.tsExportPart.Text = "Export Part";
            this.tsExportPart.Click += new System.EventHandler(this.sbExport_Click);
            // 
            // tsDetailedInformation
            // 
            this.tsDetailedInformation.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsDetailedInformation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsDetailedInformation.Image = global::ValvaNia.Properties.Resources.Mt_Detailed_Information;
            this.tsDetailedInformation.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsDetailedInformation.Name = "tsDetailedInformation";
            this.tsDetailedInformation.Size = new System.Drawing.Size(36, 36);
            this.tsDetailedInformation.Text = "Detailed Information";
            this.tsDetailedInformation.Click += new System.EventHandler(this.tsDetailedInformation_Click);
            // 
            // tsCheckPoint
            // 
            this.tsCheckPoint.Image = global::ValvaNia.Properties.Resources.Mt_Electrode_Check_Data;
            this.tsCheckPoint.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsCheckPoint.Name = "tsCheckPoint";
            this.tsCheckPoint.Size = new System.Drawing.Size(112, 36);
            this.tsCheckPoint.Text = "Check Point";
            this.tsCheckPoint.Click += new System.EventHandler(this.tsGenerateCheckPoint_Click);
            // 
            // tsPostProcess
            // 
            this.tsPostProcess.Image = global::ValvaNia.Properties.Resources.Mt_Program_Bill;
            this.tsPostProcess.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsPostProcess.Name = "tsPostProcess";
            this.tsPostProcess.Size = new System.Drawing.Size(118, 36);
            this.tsPostProcess.Text = "Post Process";
            this.tsPostProcess.Click += new System.EventHandler(this.tsPostProcess_Click);
            // 
            // tsUpload
            // 
            this.tsUpload.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsUpload.Image = global::ValvaNia.Properties.Resources.Mt_Export;
            this.tsUpload.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsUpload.Name = "tsUpload";
            this.tsUpload.Size = new System.Drawing.Size(87, 36);
            this.tsUpload.Text = "Upload";
            this.tsUpload.Click += new System.EventHandler(this.tsUpload_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tpBarProgress,
            this.tsStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 555);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1012, 28);
            this.statusStrip1.TabIndex = 2;
            // 
            // tsStatus
            // 
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.Size = new System.Drawing.Size(37, 23);
            this.tsStatus.Text = "State";
            // 
            // timer1
            // 
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "Mt_Electrode");
            // 
            // imageList3
            // 
            this.imageList3.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList3.ImageStream")));
            this.imageList3.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList3.Images.SetKeyName(0, "Mt_Drafting");
            this.imageList3.Images.SetKeyName(1, "Mt_PDF_Status");
            this.imageList3.Images.SetKeyName(2, "Mt_Part_Status");
            this.imageList3.Images.SetKeyName(3, "Mt_Part_UP_Status");
            this.imageList3.Images.SetKeyName(4, "Mt_Check_Status");
            this.imageList3.Images.SetKeyName(5, "Mt_Program_Status");
            this.imageList3.Images.SetKeyName(6, "Mt_Check_UP_Status");
            this.imageList3.Images.SetKeyName(7, "Mt_PDF_UP_Status");
            this.imageList3.Images.SetKeyName(8, "Mt_Program_UP_Status");
            // 
            // tpBarProgress
            // 
            this.tpBarProgress.Name = "tpBarProgress";
            this.tpBarProgress.Size = new System.Drawing.Size(360, 22);
            // 
            // ElectrodeExplorerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1012, 583);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ElectrodeExplorerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Electrode Explorer";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ElectrodeExplorerForm_FormClosed);
            this.Load += new System.EventHandler(this.ExportForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pBox)).EndInit();
            this.tpMoreProperties.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripButton tsExportPart;
        private System.Windows.Forms.ToolStripButton tsMaterials;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsSelect;
        private ViewList lvElectrodes;
        private System.Windows.Forms.ToolStripStatusLabel tsStatus;
        private System.Windows.Forms.ToolStripButton tsDetailedInformation;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Holds row images keyed by electrode ID, plus the "Mt_Electrode" fallback from the
        /// resources.
        /// </summary>
        private System.Windows.Forms.ImageList imageListElectrodes;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpMoreProperties;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pBox;
        private System.Windows.Forms.ListView lvProperties2;
        private System.Windows.Forms.ListView lvProperties;
        /// <summary>
        /// Its first image is the preview shown when the selected electrode has no picture.
        /// </summary>
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.ToolStripSplitButton tsOpenFolder;
        private System.Windows.Forms.ToolStripMenuItem tsDisplayPart;
        private System.Windows.Forms.ToolStripMenuItem tsmSelectAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmDisplayPart;
        private System.Windows.Forms.ToolStripButton tsCheckPoint;
        private System.Windows.Forms.ToolStripButton tsPostProcess;
        private System.Windows.Forms.ToolStripButton tsElectrodeDrawing;
        private System.Windows.Forms.ToolStripButton tsUpload;
        /// <summary>
        /// Status icons for columns 1 to 5, looked up by key in listView1_DrawSubItem.
        /// </summary>
        private System.Windows.Forms.ImageList imageList3;
        private System.Windows.Forms.ToolStripButton tsExportPDF;
        /// <summary>
        /// Hidden in initForm; passed to ToExportPDF as its progress display.
        /// </summary>
        private System.Windows.Forms.ToolStripProgressBar tpBarProgress;
    }
}
