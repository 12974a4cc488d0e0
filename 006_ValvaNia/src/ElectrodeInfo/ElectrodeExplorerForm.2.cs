/*
 * Lists the electrodes held by the form's data object in an owner-drawn, checkable list view, and
 * shows the selected electrode's picture and tagged properties beside it. It also drives export,
 * upload and hand-off actions for the checked electrodes. On Load the form labels its controls,
 * adds six columns, fills the list and restores saved settings through the manager, which saves
 * them again on close. Actions that need work after the dialog closes record an
 * AfterClosedOperateEnum value, and sometimes a part path or the display part, then set
 * DialogResult to OK so the code that showed the modal form can read them. Each list item's Tag
 * holds its ElectrodeInfoData, which the handlers cast back to know what a row stands for.
 */
namespace ValvaNia.ElectrodeInfo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using GalnoZo;
    using DormeTia;
    using DormeTia.Server;
    using ValvaNia.Utils;
    using NXOpen;
    using NXOpen.UF;

    /// <summary>
    /// 
    /// </summary>
    public class ElectrodeExplorerForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// 
        /// </summary>
        public enum AfterClosedOperateEnum
        {
            /// <summary>
            /// None is what the AfterClosedOperate field holds until a handler sets it, because an
            /// unassigned enum field is 0; this form's handlers set OpenPart, CheckPoint,
            /// PostProcess or ElectrodeDrawing just before closing with DialogResult OK.
            /// </summary>
            None=0,
            OpenPart=1,
            CheckPoint=2,
            PostProcess=3,
            EditInformation=4,
            ElectrodeDrawing=5,
            EDMDirection=6
        }

        /// <summary>
        /// 
        /// </summary>
        private ElectrodeExplorerFormManager m_Manager;

        #region Properties
        /// <summary>
        /// Gets spliter
        /// </summary>
        public System.Windows.Forms.SplitContainer SplitContainer1
        {
            // Public so code outside the form can reach the split container that holds the
            // electrode list and the detail tabs.
            get { return this.splitContainer1; }
        }

        /// <summary>
        /// 电火花工艺数据
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ElectrodeProjectInformaion m_ElectrodeProjectInformation;

        /// <summary>
        /// Gets or sets 电火花工艺数据
        /// </summary>
        private ElectrodeProjectInformaion ElectrodeProjectInformation
        {
            // Filled in Load from ElectrodeInfoEntrance and read by CreateElectrodeMaterialBill
            // for the mould number, so it is null until Load has run.
            get { return this.m_ElectrodeProjectInformation; }
            set { this.m_ElectrodeProjectInformation = value; }
        }

        /// <summary>
        /// 数据
        /// </summary>
        private ElectrodeExplorerFormData m_Data;

        /// <summary>
        /// Gets 数据
        /// </summary>
        public ElectrodeExplorerFormData Data
        {
            get
            {
                // Created on first read and never replaced by this form, so LoadElectrodes can use
                // m_Data directly once its loop has read Data.
                if (m_Data == null)
                {
                    m_Data = new ElectrodeExplorerFormData();
                }

                return m_Data;
            }
        }

        /// <summary>
        /// 关闭操作
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AfterClosedOperateEnum m_AfterClosedOperate;

        /// <summary>
        /// Gets or sets 关闭操作
        /// </summary>
        public AfterClosedOperateEnum AfterClosedOperate
        {
            // Set by this form's handlers together with DialogResult OK so the chosen action
            // outlives the close; it stays None when the form closes any other way.
            get { return m_AfterClosedOperate; }
            set { m_AfterClosedOperate = value; }
        }

        /// <summary>
        /// 打开Part的名称
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_AfterClosedOpenPartName;

        /// <summary>
        /// Gets or sets 打开Part的名称
        /// </summary>
        public string AfterClosedOpenPartName
        {
            // Holds the selected electrode's ElectrodePartFilePath when TsDisplayPart_Click
            // chooses OpenPart.
            get { return m_AfterClosedOpenPartName; }
            set { m_AfterClosedOpenPartName = value; }
        }

        /// <summary>
        /// 电极加工方向
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Body m_EDMDirectionBody;

        /// <summary>
        /// Gets or sets 电极加工方向
        /// </summary>
        public Body EDMDirectionBody
        {
            get { return m_EDMDirectionBody; }
            set { m_EDMDirectionBody = value; }
        }

        /// <summary>
        /// 工艺组合体
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Part m_MakeElectrodesPart;

        /// <summary>
        /// Gets or sets 工艺组合体
        /// </summary>
        public Part MakeElectrodesPart
        {
            // Set to the session's display part by SetCheckPointDatas when CheckPoint or
            // PostProcess succeeds, captured before the form closes.
            get { return m_MakeElectrodesPart; }
            set { m_MakeElectrodesPart = value; }
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        public ElectrodeExplorerForm()
        {
            // components is cleared first and then replaced by InitializeComponent with a new
            // container that owns the image lists, timer and context menu, so Dispose frees them.
            this.components = null;
            this.InitializeComponent();
            // The manager is built after the controls exist, with this form and a fixed identifier
            // string; Load and FormClosed later call it to load and save the explorer settings.
            m_Manager = new ElectrodeExplorerFormManager(this, "69442efa-cdb3-4e64-a9d5-1c3c45f98eaf");
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void ElectrodeExplorerForm_Load(object sender, EventArgs e)
        {
            // Order matters here: labels first, then owner drawing, project data, columns and
            // items, with the saved settings applied last, after the list is fully built.
            this.InitInterface();

            // 详细窗口需要重绘
            this.viewList.OwnerDraw = true;

            // 图标
            this.Icon = PelvaLio.Properties.Resources.lanrelor_orange;

            // 电火花工艺数据
            this.ElectrodeProjectInformation = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            // Columns must be added in this order, because ViewList_DrawSubItem chooses the status
            // icon by column index: 1 drafting, 2 PDF, 3 part, 4 check data, 5 post process.
            this.InitListViewColumn();
            this.LoadElectrodes();
            m_Manager.LoadElectrodeExplorerSettings(this);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void ElectrodeExplorerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves the settings on every close, whatever DialogResult the form ends with.
            m_Manager.SaveElectrodeExplorerSettings(this);
        }
        #region UI

        /// <summary>
        /// 控件绑定事件
        /// </summary>
        private void InitInterface()
        {
            this.Text = ElectrodeExplorerRes.ElectrodeExplorer;
            this.displayPartToolStripMenuItem.Text = ElectrodeExplorerRes.Display_part;
            this.openFolderToolStripSplitButton.Text = ElectrodeExplorerRes._Open_Folder;
            this.exportPDFToolStripButton.Text = ElectrodeExplorerRes.Export_PDF;
            this.exportPartToolStripButton.Text = ElectrodeExplorerRes.Export_Part;
            this.electrodeDrawingtoolStripButton.Text = ElectrodeExplorerRes.Electrode_Drawing;
            this.uploadtoolStripButton.Text = ElectrodeExplorerRes.Upload;

            this.detailedInformationToolStripButton.Text = ElectrodeExplorerRes.Detailed_Information;

            this.materialsToolStripButton.Text = ElectrodeExplorerRes.Materials;
            this.checkPointToolStripButton.Text = ElectrodeExplorerRes.Check_Point;

            this.postProcesstoolStripButton.Text = ElectrodeExplorerRes.Post_Process;

            this.general.Text = ElectrodeExplorerRes.General;
            this.moreProperties.Text = ElectrodeExplorerRes.More_Properties;

            this.tsSelect.Text = ElectrodeExplorerRes.Select;
            this.tsmSelectAll.Text = ElectrodeExplorerRes.Select_All;

            this.tsmDisplayPart.Text = ElectrodeExplorerRes.Display_part;

            this.tpBarProgress.Visible = false;

            this.statusStrip1.Text = string.Empty;
        }

        /// <summary>
        /// 加载电极
        /// </summary>
        private void LoadElectrodes()
        {
            // Rebuilds the list from scratch, so a second call does not duplicate rows; each row's
            // text is the electrode ID.
            this.viewList.Items.Clear();

            foreach(var item in this.Data.Electrodes)
            {
                var listViewItem = this.viewList.Items.Add(item.Attribute.Electorde_ID);
                // An image already stored under the same ID is removed before adding, because the
                // image list accepts a second image with the same key and a lookup by key finds
                // the first one.
                if (item.ElectrodePicture != null)
                {
                    if(this.imageListElectrodes.Images.ContainsKey(item.Attribute.Electorde_ID))
                    {
                        this.imageListElectrodes.Images.RemoveByKey(item.Attribute.Electorde_ID);
                    }

                    this.imageListElectrodes.Images.Add(item.Attribute.Electorde_ID, item.ElectrodePicture);
                }

                // Electrodes with no picture now and none stored earlier fall back to the
                // Mt_Electrode entry that the designer names at index 0.
                if (this.imageListElectrodes.Images.ContainsKey(item.Attribute.Electorde_ID))
                {
                    listViewItem.ImageKey = item.Attribute.Electorde_ID;
                }
                else
                {
                    listViewItem.ImageKey = "Mt_Electrode";
                }

                // Five empty subitems keep the subitem count equal to the column count; these
                // cells are painted as icons in ViewList_DrawSubItem rather than shown as text.
                listViewItem.SubItems.Add(string.Empty); // Drafting
                listViewItem.SubItems.Add(string.Empty); // PDF
                listViewItem.SubItems.Add(string.Empty); // Part
                listViewItem.SubItems.Add(string.Empty); // Check Data
                listViewItem.SubItems.Add(string.Empty); // Post Process
                // The Tag carries the ElectrodeInfoData that the handlers below cast back, and all
                // rows start checked to match the Select All state set after the loop.
                listViewItem.Tag = item;
                listViewItem.Checked = true;
            }

            // m_Data is already created because the loop above read Data; with no electrodes the
            // status shows 0.
            this.tsStatus.Text = this.m_Data.Electrodes.Count.ToString();
            this.tsmSelectAll.Checked = true;
        }

        /// <summary>
        /// 数据修改后需要更新列的状态图标
        /// </summary>
        private void RefreshElectrodes()
        {
            // Only checked rows are updated, the same rows an export has just worked on; rows
            // without a picture keep their current image key.
            foreach (var listViewItem in this.viewList.Items)
            {
                if(((ListViewItem)listViewItem).Checked)
                {
                    ElectrodeInfoData item = ((ListViewItem)listViewItem).Tag as ElectrodeInfoData;

                    // 电极图形
                    if (item.ElectrodePicture != null)
                    {
                        // Same replace-then-add step as LoadElectrodes, so the key resolves to the
                        // new picture.
                        if (this.imageListElectrodes.Images.ContainsKey(item.Attribute.Electorde_ID))
                        {
                            this.imageListElectrodes.Images.RemoveByKey(item.Attribute.Electorde_ID);
                        }

                        this.imageListElectrodes.Images.Add(item.Attribute.Electorde_ID, item.ElectrodePicture);
                        ((ListViewItem)listViewItem).ImageKey = item.Attribute.Electorde_ID;
                    }
                }                
            }
        }

        /// <summary>
        /// 绑定列
        /// </summary>
        private void InitListViewColumn()
        {
            // 列
            ColumnHeader colHead = new ColumnHeader();
            // Column 0 shows the ID as plain text at width 200; the five 60-pixel columns after it
            // only receive status icons.
            colHead.Text = ElectrodeExplorerRes.Electrode_ID;
            colHead.Width = 200;

            this.viewList.Columns.Add(colHead);

            colHead = new ColumnHeader();
            colHead.Text = ElectrodeExplorerRes.Drafting;
            colHead.Width = 60;
            this.viewList.Columns.Add(colHead);

            // PDF
            colHead = new ColumnHeader();
            colHead.Text = ElectrodeExplorerRes.PDF;
            colHead.Width = 60;
            this.viewList.Columns.Add(colHead);

            // part文件
            colHead = new ColumnHeader();
            colHead.Text = ElectrodeExplorerRes.Part;
            colHead.Width = 60;
            this.viewList.Columns.Add(colHead);

            // 检测数据
            colHead = new ColumnHeader();
            colHead.Text = ElectrodeExplorerRes.Check_Data;
            colHead.Width = 60;
            this.viewList.Columns.Add(colHead);

            // post process
            colHead = new ColumnHeader();
            colHead.Text = ElectrodeExplorerRes.Post_Process;
            colHead.Width = 60;
            this.viewList.Columns.Add(colHead);
        }

        /// <summary>
        /// 上下文菜单打开事件
        /// </summary>
        private void ContextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // With nothing selected the menu still opens but tsSelect keeps its previous check
            // state; with a selection it mirrors the first selected row's checkbox, so
            // TsSelect_Click toggles from that state.
            if (this.viewList.SelectedItems.Count < 1)
            {
                return;
            }
            else
            {
                this.tsSelect.Checked = this.viewList.SelectedItems[0].Checked;
            }
        }

        /// <summary>
        /// 导出零件
        /// </summary>
        private void ExportPartToolStripButton_Click(object sender, EventArgs e)
        {
            this.Export(false);
        }

        /// <summary>
        /// 材料清单
        /// </summary>
        private void MaterialsToolStripButton_Click(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// 电极小材料表生成
        /// </summary>
        /// <returns></returns>
        private ElectrodeMaterialBill CreateElectrodeMaterialBill()
        {
            // 电极料结构体生成
            ElectrodeMaterialBill electrodeMaterialBill = new ElectrodeMaterialBill();
            // Creator comes from the automation server config, CreateAt is the local time now, and
            // the order number comes from LocalFileManager for the display part's journal
            // identifier, so a display part must be open.
            electrodeMaterialBill.Creator = GalnoZo.Config.ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            electrodeMaterialBill.CreateAt = System.DateTime.Now;
            electrodeMaterialBill.Mould_ID = this.ElectrodeProjectInformation.Mold_Number;
            electrodeMaterialBill.OrderNumber = LocalFileManager.GetElectrodeMaterialBillID(Session.GetSession().Parts.Display.JournalIdentifier);

            // 筛选
            string graphite = "GP|GR|石墨|Gp|gp|Gr|gr";
            // Both patterns are unanchored, case-sensitive regular expressions, so "GR-5" or
            // "Cu100" match anywhere in the text, but only the listed spellings count and "gR"
            // does not.
            string copper = "铜|CU|Cu|cu";
            // Only checked rows go into the bill; each one adds one attribute copy, at most one
            // picture and one or two material lists.
            foreach (ListViewItem electrodeListItem in this.viewList.CheckedItems)
            {
                ElectrodeInfoData data = electrodeListItem.Tag as ElectrodeInfoData;

                // 电极属性
                // 采用克隆的方式，保证数据互不影响
                ElectrodeAttribute attribute = this.CloneElectrodeAttribute(data.Attribute);

                // The copy added here may have its size text reordered by CloneElectrodeAttribute,
                // while data.Attribute keeps its original order.
                electrodeMaterialBill.ElectrodePropertys.Add(attribute);

                // The null-conditional skips electrodes whose ElectrodeGraphic is null as well as
                // those without a picture, so Pictures can hold fewer entries than
                // ElectrodePropertys.
                if (data.ElectrodeGraphic?.Picture != null)
                {
                    electrodeMaterialBill.Pictures.Add(data.ElectrodeGraphic.Picture);
                }

                // 原始材料清单
                ElectrodeMaterialBillList electrodeMaterialBillList = new ElectrodeMaterialBillList(attribute);
                // Both lists start null; InitElectrodeMaterialBill fills one only when at least
                // one of the rough, semi-finish or fine materials matches its pattern.
                ElectrodeMaterialBillList electrodeMaterialBillList1 = null;
                ElectrodeMaterialBillList electrodeMaterialBillList2 = null;
                this.InitElectrodeMaterialBill(
                    electrodeMaterialBillList,
                    ref electrodeMaterialBillList1,
                    graphite);

                this.InitElectrodeMaterialBill(
                    electrodeMaterialBillList,
                    ref electrodeMaterialBillList2,
                    copper);

                if (electrodeMaterialBillList1 != null)
                {
                    // CalcWeight gets 2.25 for the list matching the graphite pattern and 8.95
                    // below for the one matching copper; one electrode yields two lists when its
                    // stages use both kinds of material.
                    electrodeMaterialBillList1.CalcWeight(2.25);
                    electrodeMaterialBill.Electrodes.Add(electrodeMaterialBillList1);
                }

                if (electrodeMaterialBillList2 != null)
                {
                    electrodeMaterialBillList2.CalcWeight(8.95);
                    electrodeMaterialBill.Electrodes.Add(electrodeMaterialBillList2);
                }

                // When neither pattern matches, the unsplit list built from the attribute is added
                // as it is, and CalcWeight is not called for it.
                if (electrodeMaterialBillList1 == null && electrodeMaterialBillList2 == null)
                {
                    electrodeMaterialBill.Electrodes.Add(electrodeMaterialBillList);
                }
            }

            return electrodeMaterialBill;
        }

        /// <summary>
        /// 克隆电极属性
        /// </summary>
        private ElectrodeAttribute CloneElectrodeAttribute(ElectrodeAttribute attr)
        {
            ElectrodeAttribute electrodeAttribute = null;
            // ReflectionTool.Clone fills electrodeAttribute through its out parameter; the size
            // rewrite below works on that copy only.
            ReflectionTool.Clone(attr, out electrodeAttribute);

            // When the config asks for length before width, a size such as "12*30*50" becomes
            // "30*12*50": the larger of the first two numbers goes first, and the third part is
            // kept as written.
            if (GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.IsMaterialLengthBeforWidth)
            {
                double d1 = 0.0;
                double d2 = 0.0;
                double d3 = 0.0;
                // Material_Spec must not be null here. Splitting on "*" drops empty pieces, so
                // "30**50" gives two parts and is left unchanged; any count other than three keeps
                // the original text.
                string[] strSpceList = electrodeAttribute.Material_Spec.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
                if (strSpceList.Length == 3)
                {
                    // A part that fails to parse becomes 0, so "ab*30*50" is written as "30*0*50".
                    double.TryParse(strSpceList[0], out d1);
                    double.TryParse(strSpceList[1], out d2);
                    double.TryParse(strSpceList[2], out d3);
                    double dMax = Math.Max(d1, d2);
                    double dMin = Math.Min(d1, d2);
                    // n0 writes the first two numbers with no decimals, rounding 12.6 to 13, and
                    // adds the current culture's group separator for values of 1000 or more.
                    electrodeAttribute.Material_Spec = string.Format("{0}*{1}*{2}", dMax.ToString("n0"), dMin.ToString("n0"), strSpceList[2]);
                }
            }

            return electrodeAttribute;
        }

        /// <summary>
        /// 材料初始化
        /// </summary>
        private void InitElectrodeMaterialBill(ElectrodeMaterialBillList list,
            ref ElectrodeMaterialBillList newList,
            string str)
        {
            // newList must arrive null, and Rough_Materials, Semi_Finish_Materials and
            // Fine_Materials must not be null, because Regex.IsMatch throws ArgumentNullException
            // for a null input.
            if (Regex.IsMatch(list.Rough_Materials, str))
            {
                // The first matching stage clones the whole list and calls ResetMat before copying
                // its own fields back and setting Materials to its material; every later matching
                // stage only adds its count, material and gap.
                ReflectionTool.Clone(list, out newList);
                newList.ResetMat();
                newList.Rough_Count = list.Rough_Count;
                newList.Rough_Materials = list.Rough_Materials;
                newList.Rough_Gap = list.Rough_Gap;
                newList.Materials = list.Rough_Materials;
            }

            // Example with the graphite pattern: rough "GR", semi-finish "CU", fine "GP" give a
            // list with rough and fine data and Materials "GR"; the copper call gives one with
            // only semi-finish data and Materials "CU".
            if (Regex.IsMatch(list.Semi_Finish_Materials, str))
            {
                // This branch clones only when the rough stage did not match; otherwise the rough
                // copy is extended and Materials stays the rough material.
                if (newList == null)
                {
                    ReflectionTool.Clone(list, out newList);
                    newList.ResetMat();
                    newList.Materials = list.Semi_Finish_Materials;
                }

                newList.Semi_Finish_Count = list.Semi_Finish_Count;
                newList.Semi_Finish_Materials = list.Semi_Finish_Materials;
                newList.Semi_Finish_Gap = list.Semi_Finish_Gap;
            }

            if (Regex.IsMatch(list.Fine_Materials, str))
            {
                if (newList == null)
                {
                    ReflectionTool.Clone(list, out newList);
                    newList.ResetMat();
                    newList.Materials = list.Fine_Materials;
                }

                newList.Fine_Count = list.Fine_Count;
                newList.Fine_Materials = list.Fine_Materials;
                newList.Fine_Gap = list.Fine_Gap;
            }
        }

        /// <summary>
        /// 设置电极
        /// </summary>
        private void SetElectrodes()
        {
            // A new list each time, so SelectElectrodes holds exactly the rows checked now, in
            // list order; the direct cast throws if a Tag is not an ElectrodeInfoData.
            this.Data.SelectElectrodes = new List<ElectrodeInfoData>();
            foreach (ListViewItem item in this.viewList.Items)
            {
                if (item.Checked)
                {
                    ElectrodeInfoData electrode = (ElectrodeInfoData)item.Tag;
                    this.Data.SelectElectrodes.Add(electrode);
                }
            }
        }

        /// <summary>
        /// 显示或隐藏详细信息
        /// </summary>
        private void DetailedInformationToolStripButton_Click(object sender, EventArgs e)
        {
            // Shows or hides the right-hand detail tabs; the designer fixes Panel2's size, so only
            // the list grows or shrinks with the form.
            this.splitContainer1.Panel2Collapsed = !this.splitContainer1.Panel2Collapsed;
        }

        /// <summary>
        /// 选中电极改变
        /// </summary>
        private void ViewList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first selected row is shown; with no selection the previous picture and
            // properties stay in place.
            if (this.viewList.SelectedItems.Count > 0)
            {
                ElectrodeInfoData data = this.viewList.SelectedItems[0].Tag as ElectrodeInfoData;
                this.pBox.Image = data.ElectrodePicture;
                // Falls back to the first image of imageList2, which the designer names
                // Mt_Electrode, when the electrode has no picture.
                if (this.pBox.Image == null)
                {
                    this.pBox.Image = this.imageList2.Images[0];
                }

                // The property rows in lvProperties2 on the General tab are rebuilt on each
                // selection change.
                this.ShowProperties(data, this.lvProperties2);
            }
        }

        /// <summary>
        /// 显示属性
        /// </summary>
        private void ShowProperties(object obj, ListView listView)
        {
            // Columns are added only when the list view has none, which is on the first call, so
            // later calls reuse the Item and Value columns.
            if (listView.Columns.Count < 1)
            {
                int itemWidth = 120;
                int valueWidth = 200;
                listView.Columns.Add(ElectrodeExplorerRes.Item, itemWidth);
                listView.Columns.Add(ElectrodeExplorerRes.Value, valueWidth);
            }

            // Only public instance properties marked with MultilingualAttribute are shown, each
            // under a display name from PubClass.GetItemDispName.
            System.Type type = obj.GetType();
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            List<ColumnPropertyInfo> columns = new List<ColumnPropertyInfo>();
            foreach (PropertyInfo property in properties)
            {
                System.Attribute attribute = property.GetCustomAttribute(typeof(MultilingualAttribute));
                if (attribute != null)
                {
                    string display = PubClass.GetItemDispName(property);
                    columns.Add(new ColumnPropertyInfo(property, display));
                }
            }

            // ColumnComparer sets the row order, and the rows are then rebuilt from an empty list.
            ColumnComparer comparer = new ColumnComparer();
            columns.Sort(comparer);
            listView.Items.Clear();
            foreach (ColumnPropertyInfo column in columns)
            {
                // A null value gives empty text, and DateTime.MinValue is treated as unset and
                // also shown empty.
                object value = column.Info.GetValue(obj);
                string text = string.Empty;
                if (value != null)
                {
                    if (value is DateTime)
                    {
                        if ((DateTime)value != DateTime.MinValue)
                        {
                            text = value.ToString();
                        }
                    }
                    else
                    {
                        text = value.ToString();
                    }
                }

                // Empty values add just the name item with no Value subitem, leaving that cell
                // blank.
                if (string.IsNullOrEmpty(text))
                {
                    listView.Items.Add(column.Display);
                }
                else
                {
                    listView.Items.Add(column.Display).SubItems.Add(text);
                }
            }
        }

        /// <summary>
        /// 定时刷新
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            // The timer disables itself on its first tick, so each Export causes one repaint about
            // 5000 ms later, the designer's interval.
            this.timer1.Enabled = false;
            this.viewList.Refresh();
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="exportPdf"></param>
        private void Export(
            bool exportPdf)
        {
            // 筛选出电极
            this.SetElectrodes();

            // With nothing checked the user gets a message, and neither the dialog nor the refresh
            // below runs.
            if (this.Data.SelectElectrodes.Count < 1)
            {
                MessageBox.Show(ElectrodeExplorerRes.Please_select_the_electrode);
                return;
            }

            // exportPdf only presets the choice dialog; the actual work follows dlg.Operation, so
            // PDF and Part can both run in one pass, PDF first.
            OperationSelectionForm dlg = new OperationSelectionForm();
            dlg.ExportPDF = exportPdf;

            // A cancelled dialog skips both exports, but the refresh and the timer below still
            // run.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (dlg.Operation.PDF)
                {
                    // 出PDF
                    this.Data.ToExportPDF(this.tpBarProgress, this.tsStatus);
                }

                if (dlg.Operation.Part)
                {
                    // 出Part
                    this.Data.ToExportPart(dlg.Operation, this.tsStatus);
                }
            }

            // 刷新界面
            this.RefreshElectrodes();

            // Starts the timer so the list is repainted later and its status icons are redrawn
            // from the updated data.
            this.timer1.Enabled = true;
        }

        /// <summary>
        /// 导出PDF
        /// </summary>
        private void ExportPDFToolStripButton_Click(object sender, EventArgs e)
        {
            this.Export(
                true);
        }

        /// <summary>
        /// 打开文件所在文件夹
        /// </summary>
        private void OpenFolderToolStripSplitButton_Click(object sender, EventArgs e)
        {
            // Opens the part path through PubTools, independent of the list selection.
            PubTools.OpenPartPath();
        }

        /// <summary>
        /// 显示零件
        /// </summary>
        private void TsDisplayPart_Click(object sender, EventArgs e)
        {
            // Acts on the first selected row only; a row whose PartCreated is still
            // DateTime.MinValue is ignored and the form stays open.
            if (this.viewList.SelectedItems.Count > 0)
            {
                ListViewItem tvItem = this.viewList.SelectedItems[0];
                ElectrodeInfoData data = tvItem.Tag as ElectrodeInfoData;

                // 如果没有零件文件也就无法打开
                if (data.PartCreated != DateTime.MinValue)
                {
                    // Records the request and the part path; setting DialogResult then closes the
                    // modal form.
                    this.AfterClosedOperate = AfterClosedOperateEnum.OpenPart;
                    this.AfterClosedOpenPartName = data.ElectrodePartFilePath;
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// 选择
        /// </summary>
        private void TsSelect_Click(object sender, EventArgs e)
        {
            // Flips the menu check and applies it to every selected row, so several selected rows
            // all end with the same checkbox state.
            this.tsSelect.Checked = !this.tsSelect.Checked;
            foreach (ListViewItem item in this.viewList.SelectedItems)
            {
                item.Checked = this.tsSelect.Checked;
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void TssSelectAll_Click(object sender, EventArgs e)
        {
            // Flips Select All and applies it to every row; the check starts true because
            // LoadElectrodes checks all rows.
            this.tsmSelectAll.Checked = !this.tsmSelectAll.Checked;
            foreach (ListViewItem item in this.viewList.Items)
            {
                item.Checked = this.tsmSelectAll.Checked;
            }
        }

        /// <summary>
        /// 显示零件
        /// </summary>
        private void DisplayPartToolStripMenuItemClick_Click(object sender, EventArgs e)
        {
            // Forwards to the handler the toolbar's Display part item uses, so both entries behave
            // alike.
            this.TsDisplayPart_Click(sender, e);
        }

        /// <summary>
        /// 绘制图标
        /// </summary>
        private void DrawIcon(
            Graphics g,
            Image image,
            Rectangle r,
            string str)
        {
            // Draws the image unscaled with its top-left corner at the corner of r; str is not
            // drawn.
            g.DrawImage(image, r.X, r.Y);
        }

        /// <summary>
        /// 绘制表头
        /// </summary>
        private void ViewList_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Headers keep standard drawing; only the rows are custom painted.
            e.DrawDefault = true;
        }

        /// <summary>
        /// 绘制Item
        /// </summary>
        private void ViewList_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // With DrawDefault false here, each row is painted through DrawSubItem, column 0
            // included.
            e.DrawDefault = false;
        }

        /// <summary>
        /// 绘制SubItem
        /// </summary>
        private void ViewList_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Column 0, the ID, uses system drawing; columns 1 to 5 get only a status icon and a
            // focus rectangle, with no text.
            if(e.ColumnIndex > 0)
            {
                ElectrodeInfoData data = e.Item.Tag as ElectrodeInfoData;
                Image image = null;
                switch(e.ColumnIndex)
                {
                    // Drafting column: an icon appears only when DrawingExist is true.
                    case 1:
                        if(data.DrawingExist)
                        {
                            image = this.imageList3.Images["Mt_Drafting"];
                        }
                        else
                        {
                            image = null;
                        }

                        break;

                    case 2:
                        // PDF column: needs ElectrodeCoordinate and at least one PDF file; a set
                        // UploadAt picks the uploaded icon and DateTime.MinValue the local one,
                        // while no PDF files shows nothing.
                        if(data.ElectrodeCoordinate != null && data.ElectrodeCoordinate.UploadAt != DateTime.MinValue && data.ElectrodeCoordinate.PdfFiles.Count > 0)
                        {
                            image = this.imageList3.Images["Mt_PDF_UP_Status"];
                        }
                        else if(data.ElectrodeCoordinate != null && data.ElectrodeCoordinate.UploadAt == DateTime.MinValue && data.ElectrodeCoordinate.PdfFiles.Count > 0)
                        {
                            image = this.imageList3.Images["Mt_PDF_Status"];
                        }
                        else
                        {
                            image = null;
                        }

                        break;

                    case 3:
                        // Part column: an icon appears once PartCreated differs from
                        // DateTime.MinValue, with a single icon whether or not anything was
                        // uploaded.
                        if(data.PartCreated != DateTime.MinValue)
                        {
                            image = this.imageList3.Images["Mt_Part_Status"];
                        }
                        else
                        {
                            image = null;
                        }

                        break;

                    case 4:
                        // Check-data column: any non-null CheckDatas shows an icon, the uploaded
                        // or the local one depending on UploadAt.
                        if (data.CheckDatas != null && data.CheckDatas.UploadAt != System.DateTime.MinValue)
                        {
                            image = this.imageList3.Images["Mt_Check_UP_Status"];
                        }
                        else if (data.CheckDatas != null && data.CheckDatas.UploadAt == System.DateTime.MinValue)
                        {
                            image = this.imageList3.Images["Mt_Check_Status"];
                        }
                        else
                        {
                            image = null;
                        }

                        break;

                    case 5:
                        // The post-process column follows the same rule with ProgramBills.
                        if (data.ProgramBills != null && data.ProgramBills.UploadAt != System.DateTime.MinValue)
                        {
                            image = this.imageList3.Images["Mt_Program_UP_Status"];
                        }
                        else if (data.ProgramBills != null && data.ProgramBills.UploadAt == System.DateTime.MinValue)
                        {
                            image = this.imageList3.Images["Mt_Program_Status"];
                        }
                        else
                        {
                            image = null;
                        }

                        break;

                    default:
                        break;
                }

                // A null image, from an empty state or a key missing from imageList3, leaves the
                // cell blank.
                if(image != null) 
                {
                    this.DrawIcon(
                        e.Graphics,
                        image,
                        e.SubItem.Bounds,
                        DateTime.Now.ToString("g"));
                }

                // Called for every status cell; the rectangle only appears when the row has focus.
                e.DrawFocusRectangle(e.SubItem.Bounds);
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        /// <summary>
        /// 检查点
        /// </summary>
        private void CheckPointToolStripButton_Click(object sender, EventArgs e)
        {
            this.CheckPoint();
        }

        /// <summary>
        /// 检查点
        /// </summary>
        private void CheckPoint()
        {
            // Closes only when at least one checked electrode has a part; otherwise
            // SetCheckPointDatas has already shown a message and the form stays open.
            if (this.SetCheckPointDatas(AfterClosedOperateEnum.CheckPoint))
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// 后处理
        /// </summary>
        private void PostProcesstoolStripButton_Click(object sender, EventArgs e)
        {
            // Same gate as CheckPoint, recording PostProcess instead.
            if (this.SetCheckPointDatas(AfterClosedOperateEnum.PostProcess))
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// 设置检测点数据
        /// </summary>
        /// <returns>bool</returns>
        private bool SetCheckPointDatas(AfterClosedOperateEnum operate)
        {
            // 设置电极
            this.SetCheckPointElectrodes();

            // SelectElectrodesTo holds only checked rows with a created part, so checked rows
            // without one are dropped silently, and only an empty result raises the message.
            if(this.Data.SelectElectrodesTo.Count < 1)
            {
                MessageBox.Show(ElectrodeExplorerRes.Please_select_the_electrode_has_part);
                return false;
            }

            // 当前的Part
            this.MakeElectrodesPart = Session.GetSession().Parts.Display;

            // Both values are stored only on success; a failed call leaves AfterClosedOperate and
            // MakeElectrodesPart as they were.
            this.AfterClosedOperate = operate;
            return true;
        }

        /// <summary>
        /// 检查点设置电极
        /// </summary>
        private void SetCheckPointElectrodes()
        {
            // Rebuilt from scratch on each call, keeping row order.
            this.Data.SelectElectrodesTo = new List<ElectrodeInfoData>();
            foreach (ListViewItem item in this.viewList.Items)
            {
                if (item.Checked)
                {
                    ElectrodeInfoData electrode = (ElectrodeInfoData)item.Tag;
                    // Rows whose PartCreated is DateTime.MinValue are skipped, since there is no
                    // part file to load for them.
                    if (electrode.PartCreated != System.DateTime.MinValue)
                    {
                        // A loaded part is reused when possible: the cached ElectrodePart first,
                        // then PubTools.GetPart by path, and only if both give null is the file
                        // opened through the session.
                        if (electrode.ElectrodePart == null)
                        {
                            electrode.ElectrodePart = PubTools.GetPart(electrode.ElectrodePartFilePath);
                        }

                        if (electrode.ElectrodePart == null)
                        {
                            PartLoadStatus part1LoadStatus;
                            electrode.ElectrodePart = Session.GetSession().Parts.Open(electrode.ElectrodePartFilePath, out part1LoadStatus);
                        }

                        this.Data.SelectElectrodesTo.Add(electrode);
                    }
                }
            }
        }

        /// <summary>
        /// 上传
        /// </summary>
        private void TsUpload_Click(object sender, EventArgs e)
        {
            // Unlike the check-point path, every checked row is sent, with or without a part,
            // through the shared Data.SelectElectrodesTo.
            this.Data.SelectElectrodesTo = new List<ElectrodeInfoData>();

            foreach (ListViewItem item in this.viewList.Items)
            {
                if (item.Checked)
                {
                    ElectrodeInfoData electrode = (ElectrodeInfoData)item.Tag;

                    // 已保存的数据
                    this.Data.SelectElectrodesTo.Add(electrode);
                }
            }

            // With nothing checked it returns quietly, with no message.
            if (this.Data.SelectElectrodesTo.Count < 1)
            {
                return;
            }

            UploadForm dlg = new UploadForm();
            dlg.Data = new UploadFormData();
            dlg.Electrodes = this.Data.SelectElectrodesTo;
            // The bills come from LocalFileManager without any filter on the checked electrodes
            // here.
            dlg.ElectrodeMaterialBills = LocalFileManager.GetElectrodeMaterialBills();
            dlg.ShowDialog();
        }

        /// <summary>
        /// 电极坐标图
        /// </summary>
        private void TsElectrodeDrawing_Click(object sender, EventArgs e)
        {
            // Only unchecked rows are processed: the layer of each one's first body is given
            // status 4 through the UF layer API before the form closes.
            foreach (ListViewItem item in this.viewList.Items)
            {
                if(!item.Checked)
                {
                    ElectrodeInfoData data = (ElectrodeInfoData)item.Tag;
                    // Graphic.Bodys must hold at least one body, or indexing [0] throws.
                    int layer = data.Graphic.Bodys[0].Layer;
                    UFSession.GetUFSession().Layer.SetStatus(layer, 4);
                }
            }

            // The drawing request is recorded and the form closes even when every row is checked
            // and no layer was changed.
            this.AfterClosedOperate = AfterClosedOperateEnum.ElectrodeDrawing;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 导出PDF
        /// </summary>
        private void ExportPDFToolStripButton_Click_1(object sender, EventArgs e)
        {
            // The designer wires this handler to the Export PDF button; it presets the PDF choice
            // in the operation dialog.
            this.Export(true);
        }

        #region Designer

        /// <summary>
        /// 设计器组件
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripButton exportPartToolStripButton;
        private System.Windows.Forms.ToolStripButton materialsToolStripButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsSelect;
        /// <summary>
        /// The designer names this control "lvElectrodes" and turns on checkboxes, full-row select
        /// and details view; Load enables owner drawing.
        /// </summary>
        private ViewList viewList;
        private System.Windows.Forms.ToolStripStatusLabel tsStatus;
        private System.Windows.Forms.ToolStripButton detailedInformationToolStripButton;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Serves as both the small and the large image list; entries are keyed by electrode ID,
        /// plus the Mt_Electrode fallback at index 0.
        /// </summary>
        private System.Windows.Forms.ImageList imageListElectrodes;
        /// <summary>
        /// Interval is 5000 ms; only Export enables it, and it disables itself on its first tick.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage general;
        private System.Windows.Forms.TabPage moreProperties;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pBox;
        private System.Windows.Forms.ListView lvProperties2;
        private System.Windows.Forms.ListView lvProperties;
        /// <summary>
        /// Supplies the fallback picture for pBox at index 0.
        /// </summary>
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.ToolStripSplitButton openFolderToolStripSplitButton;
        private System.Windows.Forms.ToolStripMenuItem displayPartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmSelectAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmDisplayPart;
        private System.Windows.Forms.ToolStripButton checkPointToolStripButton;
        private System.Windows.Forms.ToolStripButton postProcesstoolStripButton;
        private System.Windows.Forms.ToolStripButton electrodeDrawingtoolStripButton;
        private System.Windows.Forms.ToolStripButton uploadtoolStripButton;
        /// <summary>
        /// Status icons for the owner-drawn columns, looked up by key in ViewList_DrawSubItem.
        /// </summary>
        private System.Windows.Forms.ImageList imageList3;
        private System.Windows.Forms.ToolStripButton exportPDFToolStripButton;
        /// <summary>
        /// Hidden by InitInterface, then passed to Data.ToExportPDF together with tsStatus.
        /// </summary>
        private System.Windows.Forms.ToolStripProgressBar tpBarProgress;

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the timer, context menu and image lists
            // created with it, before the base form's cleanup.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElectrodeExplorerForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.viewList = new ViewList();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmDisplayPart = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListElectrodes = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.general = new System.Windows.Forms.TabPage();
            this.lvProperties2 = new System.Windows.Forms.ListView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pBox = new System.Windows.Forms.PictureBox();
            this.moreProperties = new System.Windows.Forms.TabPage();
            this.lvProperties = new System.Windows.Forms.ListView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.openFolderToolStripSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.displayPartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.electrodeDrawingtoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.exportPDFToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.materialsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.exportPartToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.detailedInformationToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.checkPointToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.postProcesstoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.uploadtoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.imageList3 = new System.Windows.Forms.ImageList(this.components);
            this.tpBarProgress = new System.Windows.Forms.ToolStripProgressBar();
            ((System.ComponentModel.ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.general.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pBox).BeginInit();
            this.moreProperties.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();

            // splitContainer1
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 39);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.viewList);
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(1012, 516);
            this.splitContainer1.SplitterDistance = 753;
            this.splitContainer1.TabIndex = 1;

            // viewList
            this.viewList.AllowColumnReorder = true;
            this.viewList.CheckBoxes = true;
            this.viewList.ContextMenuStrip = this.contextMenuStrip1;
            this.viewList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewList.FullRowSelect = true;
            this.viewList.HideSelection = false;
            this.viewList.LargeImageList = this.imageListElectrodes;
            this.viewList.Location = new System.Drawing.Point(0, 0);
            this.viewList.Name = "lvElectrodes";
            this.viewList.Size = new System.Drawing.Size(753, 516);
            this.viewList.SmallImageList = this.imageListElectrodes;
            this.viewList.TabIndex = 0;
            this.viewList.UseCompatibleStateImageBehavior = false;
            this.viewList.View = System.Windows.Forms.View.Details;
            this.viewList.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.ViewList_DrawColumnHeader);
            this.viewList.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.ViewList_DrawItem);
            this.viewList.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.ViewList_DrawSubItem);
            this.viewList.SelectedIndexChanged += new System.EventHandler(this.ViewList_SelectedIndexChanged);

            // contextMenuStrip1
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsSelect,
                this.tsmSelectAll,
                this.toolStripSeparator1,
                this.tsmDisplayPart });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(69, 76);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip1_Opening);

            // tsSelect
            this.tsSelect.Name = "tsSelect";
            this.tsSelect.Size = new System.Drawing.Size(68, 22);
            this.tsSelect.Click += new System.EventHandler(this.TsSelect_Click);

            // tsmSelectAll
            this.tsmSelectAll.Name = "tsmSelectAll";
            this.tsmSelectAll.Size = new System.Drawing.Size(68, 22);
            this.tsmSelectAll.Click += new System.EventHandler(this.TssSelectAll_Click);

            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(65, 6);

            // tsmDisplayPart
            this.tsmDisplayPart.Name = "tsmDisplayPart";
            this.tsmDisplayPart.Size = new System.Drawing.Size(68, 22);
            this.tsmDisplayPart.Click += new System.EventHandler(this.DisplayPartToolStripMenuItemClick_Click);

            // imageListElectrodes
            this.imageListElectrodes.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageListElectrodes.ImageStream");
            this.imageListElectrodes.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListElectrodes.Images.SetKeyName(0, "Mt_Electrode");

            // tabControl1
            this.tabControl1.Controls.Add(this.general);
            this.tabControl1.Controls.Add(this.moreProperties);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(255, 516);
            this.tabControl1.TabIndex = 0;

            // general
            this.general.Controls.Add(this.lvProperties2);
            this.general.Controls.Add(this.panel1);
            this.general.Location = new System.Drawing.Point(4, 22);
            this.general.Name = "tpGeneral";
            this.general.Size = new System.Drawing.Size(247, 490);
            this.general.TabIndex = 0;
            this.general.Text = "General";
            this.general.UseVisualStyleBackColor = true;

            // lvProperties2
            this.lvProperties2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvProperties2.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvProperties2.HideSelection = false;
            this.lvProperties2.Location = new System.Drawing.Point(0, 200);
            this.lvProperties2.Name = "lvProperties2";
            this.lvProperties2.Size = new System.Drawing.Size(247, 290);
            this.lvProperties2.TabIndex = 0;
            this.lvProperties2.UseCompatibleStateImageBehavior = false;
            this.lvProperties2.View = System.Windows.Forms.View.Details;

            // panel1
            this.panel1.Controls.Add(this.pBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(247, 200);
            this.panel1.TabIndex = 1;

            // pBox
            this.pBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBox.Location = new System.Drawing.Point(0, 0);
            this.pBox.Name = "pBox";
            this.pBox.Size = new System.Drawing.Size(247, 200);
            this.pBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pBox.TabIndex = 0;
            this.pBox.TabStop = false;

            // moreProperties
            this.moreProperties.Controls.Add(this.lvProperties);
            this.moreProperties.Location = new System.Drawing.Point(4, 22);
            this.moreProperties.Name = "tpMoreProperties";
            this.moreProperties.Size = new System.Drawing.Size(247, 496);
            this.moreProperties.TabIndex = 1;
            this.moreProperties.Text = "More Properties";
            this.moreProperties.UseVisualStyleBackColor = true;

            // lvProperties
            this.lvProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvProperties.HideSelection = false;
            this.lvProperties.Location = new System.Drawing.Point(0, 0);
            this.lvProperties.Name = "lvProperties";
            this.lvProperties.Size = new System.Drawing.Size(247, 496);
            this.lvProperties.TabIndex = 0;
            this.lvProperties.UseCompatibleStateImageBehavior = false;
            this.lvProperties.View = System.Windows.Forms.View.Details;

            // toolStrip1
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.openFolderToolStripSplitButton,
                this.electrodeDrawingtoolStripButton,
                this.exportPDFToolStripButton,
                this.materialsToolStripButton,
                this.exportPartToolStripButton,
                this.detailedInformationToolStripButton,
                this.checkPointToolStripButton,
                this.postProcesstoolStripButton,
                this.uploadtoolStripButton });
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1012, 39);
            this.toolStrip1.TabIndex = 3;

            // openFolderToolStripSplitButton
            this.openFolderToolStripSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.displayPartToolStripMenuItem });
            this.openFolderToolStripSplitButton.Image = global::ValvaNia.Properties.Resources.Mt_Open_File_B;
            this.openFolderToolStripSplitButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.openFolderToolStripSplitButton.Name = "tsOpenFolder";
            this.openFolderToolStripSplitButton.Size = new System.Drawing.Size(129, 36);
            this.openFolderToolStripSplitButton.Text = "Open Folder";
            this.openFolderToolStripSplitButton.ButtonClick += new System.EventHandler(this.OpenFolderToolStripSplitButton_Click);

            // displayPartToolStripMenuItem
            this.displayPartToolStripMenuItem.Image = global::ValvaNia.Properties.Resources.Mt_Open_File;
            this.displayPartToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.displayPartToolStripMenuItem.Name = "tsDisplayPart";
            this.displayPartToolStripMenuItem.Size = new System.Drawing.Size(162, 38);
            this.displayPartToolStripMenuItem.Text = "Display part";
            this.displayPartToolStripMenuItem.Click += new System.EventHandler(this.TsDisplayPart_Click);

            // electrodeDrawingtoolStripButton
            this.electrodeDrawingtoolStripButton.Image = global::ValvaNia.Properties.Resources.Mt_Electrode_Drawing_B;
            this.electrodeDrawingtoolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.electrodeDrawingtoolStripButton.Name = "tsElectrodeDrawing";
            this.electrodeDrawingtoolStripButton.Size = new System.Drawing.Size(151, 36);
            this.electrodeDrawingtoolStripButton.Text = "Electrode Drawing";
            this.electrodeDrawingtoolStripButton.Click += new System.EventHandler(this.TsElectrodeDrawing_Click);

            // exportPDFToolStripButton
            this.exportPDFToolStripButton.Image = global::ValvaNia.Properties.Resources.Mt_Export_PDF;
            this.exportPDFToolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.exportPDFToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportPDFToolStripButton.Name = "tsExportPDF";
            this.exportPDFToolStripButton.Size = new System.Drawing.Size(108, 36);
            this.exportPDFToolStripButton.Text = "Export PDF";
            this.exportPDFToolStripButton.Click += new System.EventHandler(this.ExportPDFToolStripButton_Click_1);

            // materialsToolStripButton
            this.materialsToolStripButton.Image = global::ValvaNia.Properties.Resources.Mt_List;
            this.materialsToolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.materialsToolStripButton.Name = "tsMaterials";
            this.materialsToolStripButton.Size = new System.Drawing.Size(98, 36);
            this.materialsToolStripButton.Text = "Materials";
            this.materialsToolStripButton.Click += new System.EventHandler(this.MaterialsToolStripButton_Click);

            // exportPartToolStripButton
            this.exportPartToolStripButton.Image = global::ValvaNia.Properties.Resources.Mt_Export_Part;
            this.exportPartToolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.exportPartToolStripButton.Name = "tsExportPart";
            this.exportPartToolStripButton.Size = new System.Drawing.Size(109, 36);
            this.exportPartToolStripButton.Text = "Export Part";
            this.exportPartToolStripButton.Click += new System.EventHandler(this.ExportPartToolStripButton_Click);

            // detailedInformationToolStripButton
            this.detailedInformationToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.detailedInformationToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.detailedInformationToolStripButton.Image = global::ValvaNia.Properties.Resources.Mt_Detailed_Information;
            this.detailedInformationToolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.detailedInformationToolStripButton.Name = "tsDetailedInformation";
            this.detailedInformationToolStripButton.Size = new System.Drawing.Size(36, 36);
            this.detailedInformationToolStripButton.Text = "Detailed Information";
            this.detailedInformationToolStripButton.Click += new System.EventHandler(this.DetailedInformationToolStripButton_Click);

            // checkPointToolStripButton
            this.checkPointToolStripButton.Image = global::ValvaNia.Properties.Resources.Mt_Electrode_Check_Data;
            this.checkPointToolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.checkPointToolStripButton.Name = "tsCheckPoint";
            this.checkPointToolStripButton.Size = new System.Drawing.Size(112, 36);
            this.checkPointToolStripButton.Text = "Check Point";
            this.checkPointToolStripButton.Click += new System.EventHandler(this.CheckPointToolStripButton_Click);

            // postProcesstoolStripButton
            this.postProcesstoolStripButton.Image = global::ValvaNia.Properties.Resources.Mt_Program_Bill;
            this.postProcesstoolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.postProcesstoolStripButton.Name = "tsPostProcess";
            this.postProcesstoolStripButton.Size = new System.Drawing.Size(118, 36);
            this.postProcesstoolStripButton.Text = "Post Process";
            this.postProcesstoolStripButton.Click += new System.EventHandler(this.PostProcesstoolStripButton_Click);

            // uploadtoolStripButton
            this.uploadtoolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.uploadtoolStripButton.Image = global::ValvaNia.Properties.Resources.Mt_Export;
            this.uploadtoolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.uploadtoolStripButton.Name = "tsUpload";
            this.uploadtoolStripButton.Size = new System.Drawing.Size(87, 36);
            this.uploadtoolStripButton.Text = "Upload";
            this.uploadtoolStripButton.Click += new System.EventHandler(this.TsUpload_Click);

            // statusStrip1
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tpBarProgress,
                this.tsStatus });
            this.statusStrip1.Location = new System.Drawing.Point(0, 555);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1012, 28);
            this.statusStrip1.TabIndex = 2;

            // tsStatus
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.Size = new System.Drawing.Size(37, 23);
            this.tsStatus.Text = "State";

            // timer1
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.Timer1_Tick);

            // imageList2
            this.imageList2.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList2.ImageStream");
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "Mt_Electrode");

            // imageList3
            this.imageList3.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList3.ImageStream");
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

            // tpBarProgress
            this.tpBarProgress.Name = "tpBarProgress";
            this.tpBarProgress.Size = new System.Drawing.Size(360, 22);

            // ElectrodeExplorerForm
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
            this.Load += new System.EventHandler(this.ElectrodeExplorerForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.general.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.pBox).EndInit();
            this.moreProperties.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
