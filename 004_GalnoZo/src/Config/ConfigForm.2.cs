/*
 * Builds a settings dialog at run time from a configuration object found by reflection. Each
 * public property becomes an editor row bound to the object, and each generic collection property
 * becomes a grid tab with buttons to add, edit, copy, delete, import, export, reorder and
 * bulk-load items. Grouping, captions, the kind of editor and validation all come from custom
 * attributes on the properties. Pages are built lazily: the first grouped page on load and the
 * rest when their tab is first selected, with InitedPages keeping any page from being built twice.
 * Editing a collection item opens a nested ConfigForm that receives RootConfig, the current Config
 * as its ParentConfig and the item list for duplicate checks.
 */
using GalnoZo.Config.NxColorDialog;
using GalnoZo.Server.Server;
using DormeTia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace GalnoZo.Config
{
    public partial class ConfigForm : Form
    {
        /// <summary>
        /// Pages already filled with controls. Both the grouped property tabs of tcSub and the
        /// collection tabs of tcMain are recorded here, so each page is built at most once however
        /// often its tab is selected.
        /// </summary>
        List<TabPage> InitedPages = new List<TabPage>();
        /// <summary>
        /// Every property editor binds through this source. LoadPropertyData points it at Config,
        /// and the validation and login-test handlers read the edited object back from it.
        /// </summary>
        BindingSource source = new BindingSource();
        /// <summary>
        /// Maps each plain text box made by AddTextBox to the red message label beside it, so
        /// TextBox_Validating can show or clear that box's error text.
        /// </summary>
        Dictionary<TextBox, Label> TextBoxLabels = new Dictionary<TextBox, Label>();
        /// <summary>
        /// Applies localized resources by control name to buttons and pages created in code, the
        /// same way the designer code does for its own controls.
        /// </summary>
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigForm));        

        /// <summary>
        /// Only builds the designer controls; Config, RootConfig, ParentConfig and Items are set by
        /// the caller afterwards, before the form is shown.
        /// </summary>
        public ConfigForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 配置对象
        /// </summary>
        public object Config;
        /// <summary>
        /// Top of the configuration tree. It is passed unchanged into every nested ConfigForm and
        /// searched by the list-based selectors and AddSingleByStrings for their choices.
        /// </summary>
        public object RootConfig;
        /// <summary>
        /// The object that owns the collection Config belongs to, set when this form edits a
        /// collection item; AddSingleByStrings searches it last.
        /// </summary>
        public object ParentConfig;
        /// <summary>
        /// List that holds Config when this form edits a collection item; when set, OK is refused
        /// while another entry in it shares Config's ID or name.
        /// </summary>
        public IList Items { get; set; }

        /// <summary>
        /// Localized button texts and the icon are applied first, then the editors are generated
        /// from Config.
        /// </summary>
        private void ConfigForm_Load(object sender, EventArgs e)
        {
            //初始化
            btEnter.Text = ConfigFormRes.OK;
            btCancel.Text = ConfigFormRes.Cancel;            
            this.Icon = Properties.Resources.lanrelor_orange;
            // Without a Config the form opens with only the designer controls and no generated
            // tabs, so callers must assign Config before showing the form.
            if (Config != null)
            {
                LoadData(Config);
            }
        }

        /// <summary>
        /// 装载数据
        /// </summary>
        /// <param name="Config"></param>
        private void LoadData(object Config)
        {
            // Everything below works from the runtime type, so a derived config class also shows
            // the extra properties it declares.
            Type t = Config.GetType();            
            // The window title is the type's display name as given by PubClass.
            this.Text = PubClass.GetItemDispName(t);

            //加载属性
            PropertyInfo[] pis = t.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            //加载属性具体子项
            Dictionary<string, List<PropertyInfo>> dict = new Dictionary<string, List<PropertyInfo>>();
            //加载子集:ICloneList
            List<PropertyInfo> itemPis = new List<PropertyInfo>();
            // Each property can land in two places: generic-typed ones go to itemPis for grid
            // tabs, and ones carrying ConfigTypeAttribute are grouped by its DefaultLanguage text,
            // one sub-tab per distinct text.
            foreach (PropertyInfo pi in pis)
            {
                // Any generic property type counts as a collection here, whatever other attributes
                // it carries.
                if (pi.PropertyType.IsGenericType)
                {
                    Attribute attr = pi.GetCustomAttribute(typeof(XmlIgnoreAttribute));
                    itemPis.Add(pi);
                }

                Attribute a = pi.GetCustomAttribute(typeof(ConfigTypeAttribute));
                if (a != null)
                {
                    // The exact-type comparison means only ConfigTypeAttribute itself groups a
                    // property; an attribute derived from it is passed over.
                    if (a.GetType() == typeof(ConfigTypeAttribute))
                    {
                        string configName = ((ConfigTypeAttribute)a).DefaultLanguage;
                        // The first property with a new group key creates the list and later ones
                        // with the same key join it, so three properties sharing a key yield one
                        // tab with three editors.
                        if (!dict.ContainsKey(configName))
                        {
                            dict.Add(configName, new List<PropertyInfo>());
                        }
                        dict[configName].Add(pi);
                    }
                }
            }



            // Clears any sub-tabs before the groups are added.
            tcSub.TabPages.Clear();
            foreach (KeyValuePair<string, List<PropertyInfo>> kv in dict)
            {
                TabPage tp = new TabPage();
                tcSub.TabPages.Add(tp);
                // The tab caption comes from the group's first property, picked by UI culture in
                // GetConfigTypeDispName.
                tp.Text = GetConfigTypeDispName(kv.Value[0]);
                // LoadPropertyData casts this Tag back to List<PropertyInfo> to build the page, so
                // it must hold exactly that list.
                tp.Tag = kv.Value;//把属性放到Tag里
                resources.ApplyResources(tp, tp.Name);                
            }
            // Only the first group page is built now; the others are built by
            // tcSub_SelectedIndexChanged when selected. The InitedPages guard makes any repeated
            // call for the same page do nothing. With no grouped properties, no page is built.
            if (tcSub.TabPages.Count > 0)
            {
                LoadPropertyData(tcSub.TabPages[0]);
            }

            // Collection tabs are appended to tcMain after the designer's attributes tab, so they
            // appear to its right.
            LoadListItem(itemPis);
        }

        /// <summary>
        /// Fills one grouped tab with a two-column table holding one editor per property, choosing
        /// the editor from attributes and the property type.
        /// </summary>
        private void LoadPropertyData(TabPage tabPage)
        {
            // A page without a property list, such as the designer's own page, is left as it is.
            if (tabPage.Tag == null)
            {
                return;
            }
            // Later calls for the same page, for example when the user returns to its tab, stop
            // here so no duplicate controls are added.
            if (InitedPages.IndexOf(tabPage) > -1)
            {
                return;
            }
            InitedPages.Add(tabPage);

            // The same Config is assigned each time, so the bindings of every page stay on one
            // object.
            source.DataSource = Config;

            TableLayoutPanel table = GetTable(tabPage);
            // Layout is held while many rows are added and resumed once at the end.
            table.SuspendLayout();
            table.Padding = new Padding(5);

            List<PropertyInfo> pis = (List<PropertyInfo>)tabPage.Tag;
            // Checks run in a fixed order and the first match wins: list attributes, then enums,
            // then collections (skipped), then bool, Image and Color by type, and for any other
            // type the path, color-ID, login, string-list and call-list attributes, with a text
            // box as the fallback.
            foreach (PropertyInfo pi in pis)
            {
                // A SingleFromList attribute wins over the property type, so even a string or enum
                // property becomes a drop-down of list items.
                Attribute a = pi.GetCustomAttribute(typeof(SingleFromListAttribute));
                Type type = pi.PropertyType;
                if (a != null)
                {
                    AddSingleControlByBaseList(a, pi, table);
                    continue;
                }

                a = pi.GetCustomAttribute(typeof(MultipleFromListAttribute));
                if (a != null)
                {
                    AddMultipleControlByBaseList(a, pi, table);
                    continue;
                }

                // Enum properties get radio buttons unless MultipleFromEnumAttribute asks for
                // check boxes.
                if (type.IsEnum)
                {
                    a = pi.GetCustomAttribute(typeof(MultipleFromEnumAttribute));
                    if (a == null)
                    {
                        AddSingleControlByEnum(pi, table);
                        continue;
                    }
                    //---------多选
                    AddMultipleByEnum(a, pi, table);
                    continue;
                }

                // Collection properties get their own grid tab from LoadListItem, so they get no
                // row here.
                if (type.IsGenericType)
                {
                    continue;//集合类型不在这里加载
                }

                if (type == typeof(bool))
                {
                    AddCheckControl(pi, table);
                }
                else if (type == typeof(Image))
                {
                    AddPictureBoxControl(pi, table);
                }
                else if (type == typeof(Color))
                {
                    AddColorControl(pi, table);
                }                
                else
                {
                    //判断是否选择文件路径
                    a = pi.GetCustomAttribute(typeof(FilePathAttribute));
                    // The attribute checks in this branch are reached only by types other than
                    // bool, Image and Color; on those three types these attributes are never read.
                    if (a != null)
                    {
                        AddFilePath(pi, table);
                        continue;
                    }
                    a = pi.GetCustomAttribute(typeof(FolderPathAttribute));
                    if (a != null)
                    {
                        AddFolderPath(pi, table);
                        continue;
                    }
                    a = pi.GetCustomAttribute(typeof(MtNXColorIDAttribute));
                    if (a != null)
                    {
                        AddMtNxColorID(pi, table);
                        continue;
                    }
                    a = pi.GetCustomAttribute(typeof(MtLoginServerAttribute));
                    if (a != null)
                    {
                        AddTestLoginServer(pi, table);
                        continue;
                    }

                    a = pi.GetCustomAttribute(typeof(SingleFromStringsAttribute));
                    if (a != null)
                    {
                        AddSingleByStrings(a, pi, table);
                        continue;
                    }

                    a = pi.GetCustomAttribute(typeof(SingleFromCallListAttribute));
                    if (a != null)
                    {
                        AddSingleByCall(a, pi, table);
                        continue;
                    }

                    // Anything not claimed above, int, double and Point included, is edited as
                    // text and checked by TextBox_Validating.
                    AddTextBox(pi, table);                    
                }
            }

            table.ResumeLayout();
        }

        /// <summary>
        /// Adds a label row, then a colour swatch row with a Select button in the right column of
        /// that same row.
        /// </summary>
        private void AddColorControl(PropertyInfo pi, TableLayoutPanel table)
        {
            string label = PubClass.GetItemDispName(pi);

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            // Every Add method places rows the same way: it appends a RowStyle and then puts the
            // control at RowStyles.Count - 1, the row just added. With 4 rows already, the label
            // goes to row 4, the swatch to row 5, and the button to column 1 of row 5.
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            lbl.Dock = System.Windows.Forms.DockStyle.Fill;

            ColorPanel pic = new ColorPanel();
            pic.Size = new System.Drawing.Size(100, 20);            
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // The swatch's Tag, not a colour property, carries the bound value; SelectColor_Click
            // sets PanelColor on the panel.
            pic.DataBindings.Add(new Binding("Tag", source, pi.Name, true));
            table.Controls.Add(pic, 0, table.RowStyles.Count - 1);
            pic.Dock = DockStyle.Fill;


            Button btn = new Button();
            btn.Name = "SelectColor";
            btn.Text = ConfigFormRes.Select;
            btn.Width = 100;
            btn.Height = 24;
            btn.Click += SelectColor_Click;
            table.Controls.Add(btn, 1, table.RowStyles.Count - 1);
            // The button keeps its swatch in Tag, so the shared click handler knows which panel to
            // update.
            btn.Tag = pic;
        }

        /// <summary>
        /// 选择颜色按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectColor_Click(object sender, EventArgs e)
        {
            // Nothing changes when the colour dialog is cancelled.
            Button btn = (Button)sender;
            ColorDialog dlg = new ColorDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ColorPanel pic = btn.Tag as ColorPanel;
                pic.PanelColor = dlg.Color;
            }
        }

        /// <summary>
        /// Label row, then a text box with a button beside it that starts with no text; the two
        /// refer to each other through their Tag properties.
        /// </summary>
        private void AddMtNxColorID(PropertyInfo pi, TableLayoutPanel table)
        {
            string label = PubClass.GetItemDispName(pi);

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            Button button = new Button();

            TextBox txt = new TextBox();
            // Tag is set before the binding is added, so when the binding fills in the text and
            // TextChanged fires, the handler already finds the button.
            txt.Tag = button;
            txt.TextChanged += textBox_TextChanged;
            txt.DataBindings.Add(new Binding("Text", source, pi.Name, true));

            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(txt, 0, table.RowStyles.Count - 1);
            txt.Dock = DockStyle.Fill;

            button.Name = "SelectNXColorID";
            button.Text = "";
            button.Width = 100;
            button.Height = 24;
            button.Click += SelectMtNxColorIDButton_Click;
            table.Controls.Add(button, 1, table.RowStyles.Count - 1);
            button.Tag = txt;
        }

        /// <summary>
        /// On every text change, the first value written by the binding included, the text box and
        /// its linked button go to NxColorDataHelper.ChangedButtonColor.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            Button btn = (Button)txt.Tag;

            NxColorDataHelper.ChangedButtonColor(txt, btn);
        }
        /// <summary>
        /// NxColorDataHelper.GetColorToText receives the text box stored in the button's Tag.
        /// </summary>
        private void SelectMtNxColorIDButton_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            NxColorDataHelper.GetColorToText((TextBox)btn.Tag);
        }

        /// <summary>
        /// Label row, then a text box bound to the property with a Login button beside it for
        /// trying the connection settings.
        /// </summary>
        private void AddTestLoginServer(PropertyInfo pi, TableLayoutPanel table)
        {
            string label = PubClass.GetItemDispName(pi);

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            Button button = new Button();

            TextBox txt = new TextBox();
            txt.Tag = button;             
            txt.DataBindings.Add(new Binding("Text", source, pi.Name, true));

            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(txt, 0, table.RowStyles.Count - 1);
            txt.Dock = DockStyle.Fill;

            button.Name = "TestLoginServer";
            button.Text = ConfigFormRes.Login;
            button.Width = 100;
            button.Height = 24;
            button.Click += TestLoginServerButton_Click;
            table.Controls.Add(button, 1, table.RowStyles.Count - 1);
            button.Tag = txt;

        }


        private void TestLoginServerButton_Click(object sender, EventArgs e)
        {
            // Validate first commits the value in the focused editor to the bound object, so the
            // test uses what is on screen rather than the last committed value.
            Validate();
            //登录
            RunResult rr = ServerEntrance.TestLoginServer(source.DataSource as AutomationServerConfig);
            // A negative Result counts as failure and zero or above as success; ResultInfo is
            // shown in both cases.
            if(rr.Result<0)
            {
                MessageBox.Show(ConfigFormRes.Login_failed + Environment.NewLine + rr.ResultInfo, ConfigFormRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {                
                MessageBox.Show(ConfigFormRes.Login_successful + Environment.NewLine + rr.ResultInfo, ConfigFormRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 用方法动态加载
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="table"></param>
        public void AddSingleByCall(Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            // Choices come from the delegate the attribute supplies: each element's ToString is
            // wrapped in a DataItem and shown in a drop-down that cannot be typed into.
            SingleFromCallListAttribute a = (SingleFromCallListAttribute)at;
            string label = PubClass.GetItemDispName(pi);

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            ComboBox cb = new ComboBox();
            List<DataItem> dis = new List<DataItem>();            

            LoadBaseDataDelegate ld = a.GetDelegate();
            // When the attribute gives no delegate the list stays empty and the drop-down offers
            // no choices.
            if (ld != null)
            {
                IList list = (IList)ld();
                foreach (object o in list)
                {
                    dis.Add(new DataItem(o.ToString()));
                }
            }

            // DataItem exposes Text; using it for both display and value means the property stores
            // exactly the string that is shown.
            cb.DisplayMember = "Text";
            cb.ValueMember = "Text";
            cb.DataSource = dis;
            cb.DropDownStyle = ComboBoxStyle.DropDownList;

            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(cb, 0, table.RowStyles.Count - 1);
            cb.Dock = DockStyle.Fill;

            // Binding SelectedValue writes the chosen text into the property and selects the item
            // whose text equals the current value.
            cb.DataBindings.Add(new Binding("SelectedValue", source, pi.Name, true));

        }


        /// <summary>
        /// 通过列表获取下拉单
        /// 这个主要通过字符串进行字符串是允许编辑
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="table"></param>
        private void AddSingleByStrings(Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            // Choices come from splitting a string property named by the attribute; in editable
            // mode the user may also type a value that is not in the list.
            SingleFromStringsAttribute a = (SingleFromStringsAttribute)at;
            string label = PubClass.GetItemDispName(pi);

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            ComboBox cb = new ComboBox();
            // Search order is RootConfig, then Config, then ParentConfig, and the first that
            // yields at least one entry is used. Empty entries are dropped unless editing is
            // allowed.
            List<DataItem> dis = GetBaseList(RootConfig, a.PropertyName, !a.AllowEdit);
            if (dis == null || dis.Count < 1)
            {
                dis = GetBaseList(Config, a.PropertyName, !a.AllowEdit);
            }
            if (dis == null || dis.Count < 1)
            {
                dis = GetBaseList(ParentConfig, a.PropertyName, !a.AllowEdit);
            }

            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(cb, 0, table.RowStyles.Count - 1);
            cb.Dock = DockStyle.Fill;
            cb.DisplayMember = "Text";
            cb.ValueMember = "Text";

            // Fixed mode binds SelectedValue against a data source; editable mode fills Items with
            // plain strings and binds Text, since a typed value may match no item.
            if (!a.AllowEdit)
            {
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.DataSource = dis;
                cb.DataBindings.Add(new Binding("SelectedValue", source, pi.Name, true));
            }
            else
            {
                cb.DropDownStyle = ComboBoxStyle.DropDown;
                cb.FormattingEnabled = true;
                foreach (DataItem di in dis)
                {
                    cb.Items.Add(di.Text);
                }
                cb.DataBindings.Add(new Binding("Text", source, pi.Name, true));
            }
        }

        /// <summary>
        /// 单选
        /// 从基数据中加载下拉列表
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="table"></param>
        private void AddSingleControlByBaseList(Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            // Drop-down over objects gathered from the whole RootConfig tree: GetBaseList collects
            // items of MemberType from every collection property named PropertyName.
            SingleFromListAttribute a = (SingleFromListAttribute)at;
            string label = PubClass.GetItemDispName(pi);
            Type type = a.MemberType;
            IList DataList = new ArrayList();
            //添加获取的BaseData到列表中
            GetBaseList(RootConfig, type, a.PropertyName, DataList);            

            // With IsNone set and at least one item, a clone of the first item renamed None is put
            // at the top as an empty choice; this needs the items to implement iClone. With an
            // empty list no None entry is added.
            if (a.IsNone && DataList.Count > 0)
            {
                iClone firstItem = (iClone)DataList[0];
                iClone newItem=(iClone)firstItem.Clone();
                newItem.Name = "None";
                DataList.Insert(0, newItem);
            }

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            ComboBox cb = new ComboBox();
            cb.DataSource = DataList;
            cb.DisplayMember = a.DisplayMember;
            cb.ValueMember = a.ValueMember;
            cb.DropDownStyle = ComboBoxStyle.DropDownList;//这个不可编辑
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(cb, 0, table.RowStyles.Count - 1);
            cb.Dock = DockStyle.Fill;

            // String properties store the ValueMember of the chosen item, while any other type
            // stores the whole chosen object through SelectedItem.
            if (pi.PropertyType == typeof(string))
            {
                cb.DataBindings.Add(new Binding("SelectedValue", source, pi.Name, true));
            }
            else//来自一个对象
            {
                cb.DataBindings.Add(new Binding("SelectedItem", source, pi.Name, true));
            }
        }

        private void AddMultipleControlByBaseList(Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            // Works like the single version but shows a CheckBoxList so several items can be
            // ticked, with the bound value carried through the list's Tag.
            MultipleFromListAttribute a = (MultipleFromListAttribute)at;
            string label = PubClass.GetItemDispName(pi);
            Type type = a.MemberType;
            IList DataList = new ArrayList();
            GetBaseList(RootConfig, type, a.PropertyName, DataList);

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            CheckBoxList cbl = new CheckBoxList();
            cbl.Width = 200;
            cbl.Height = 200;

            cbl.DataBindings.Add(new Binding("Tag", source.DataSource, pi.Name, true));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(cbl, 0, table.RowStyles.Count - 1);

            // With an empty list, neither the data source nor the members are set, leaving an
            // empty box.
            if (DataList != null && DataList.Count > 0)
            {
                // An exception from assigning the data source is caught and dropped, and the
                // display and value members are still set afterwards.
                try
                {
                    cbl.DataSource = DataList;
                }
                catch (Exception)
                {
                }
                cbl.DisplayMember = a.DisplayMember;
                cbl.ValueMember = a.ValueMember;
            }
            // CheckOnClick ticks an item on the first click, rather than needing one click to
            // select and another to tick.
            cbl.CheckOnClick = true;
            cbl.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// 多选
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="table"></param>
        private void AddMultipleByEnum(Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            // Shows one check box per value of the property's enum type, bound through Tag;
            // HideZero is copied from the attribute.
            MultipleFromEnumAttribute a = at as MultipleFromEnumAttribute;
            string label = PubClass.GetItemDispName(pi);

            //标题
            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            lbl.Dock = DockStyle.Fill;

            //选项
            CheckGroupByEnum cgl = new CheckGroupByEnum();
            cgl.HideZero = a.HideZero;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // EnumItem tells the group which enum to list, taken from the property's own type.
            cgl.EnumItem = pi.PropertyType;
            cgl.DataBindings.Add(new Binding("Tag", source, pi.Name, true));
            table.Controls.Add(cgl, 0, table.RowStyles.Count - 1);
            cgl.AutoSize = true;
            cgl.Dock = DockStyle.Fill;

        }

        /// <summary>
        /// 单选
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="table"></param>
        private void AddSingleControlByEnum(PropertyInfo pi, TableLayoutPanel table)
        {
            // One enum value chosen from a radio group, with the value bound through the group's
            // Tag.
            Type t = pi.PropertyType;
            string label = PubClass.GetItemDispName(pi);
            Type type = pi.PropertyType;

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            lbl.Dock = DockStyle.Fill;

            RadioGroupByEnum rbl = new RadioGroupByEnum();
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            rbl.DataBindings.Add(new Binding("Tag", source, pi.Name, true));
            table.Controls.Add(rbl, 0, table.RowStyles.Count - 1);
            rbl.AutoSize = true;

            rbl.Dock = DockStyle.Fill;

        }



        /// <summary>
        /// A bool gets a single row, because the check box carries its own label text.
        /// </summary>
        private void AddCheckControl(PropertyInfo pi, TableLayoutPanel table)
        {
            string label = PubClass.GetItemDispName(pi);

            CheckBox chk = new CheckBox();
            chk.Text = label;
            chk.DataBindings.Add(new Binding("Checked", source, pi.Name, true));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(chk, 0, table.RowStyles.Count - 1);
            chk.Padding = new Padding(0, 5, 0, 0);
            chk.AutoSize = true;
        }

        /// <summary>
        /// Label row, then a 200 by 200 zoomed picture box bound to the Image property, with a
        /// Select button beside it.
        /// </summary>
        private void AddPictureBoxControl(PropertyInfo pi, TableLayoutPanel table)
        {
            string label = PubClass.GetItemDispName(pi);

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            lbl.Dock = DockStyle.Fill;

            PictureBox pic = new PictureBox();
            pic.DataBindings.Add(new Binding("Image", source, pi.Name, true));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(pic, 0, table.RowStyles.Count - 1);
            pic.Width = 200;
            pic.Height = 200;
            pic.SizeMode = PictureBoxSizeMode.Zoom;
            pic.Dock = DockStyle.Fill;

            Button btn = new Button();
            btn.Name = "Select";
            btn.Text = ConfigFormRes.Select;
            btn.Width = 150;
            btn.Height = 32;
            btn.Click += SelectPictureButton_Click;
            table.Controls.Add(btn, 1, table.RowStyles.Count - 1);
            // ApplyResources may override the text and size set above with resources stored under
            // the name Select.
            resources.ApplyResources(btn, btn.Name);
            btn.Tag = pic;
        }



        /// <summary>
        /// Loads a chosen image file into the picture box and writes it straight through to the
        /// config.
        /// </summary>
        private void SelectPictureButton_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            PictureBox pic = (PictureBox)button.Tag;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image Files(*.PNG;*.BMP;*.JPG;*.GIF)|*.PNG;*.BMP;*.JPG;*.GIF|All files (*.*)|*.*";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Image img = Image.FromFile(dlg.FileName);
                    if (img != null)
                    {
                        // Images larger than 200 on either side go through PubClass.ResizeImage
                        // with a 200 by 200 limit: 400 by 100 is resized, while 150 by 150 is used
                        // as loaded.
                        if (img.Width > 200 | img.Height > 200)
                        {
                            //等比缩小图片
                            pic.Image = PubClass.ResizeImage(img, 200, 200);
                        }
                        else
                        {
                            pic.Image = img;
                        }
                        // Setting Image from code does not push the value into the bound property
                        // by itself, so the box's first binding, the Image one, is written
                        // explicitly.
                        pic.DataBindings[0].WriteValue();
                    }
                }
                catch (Exception ex)
                {
                    // Errors from reading, resizing or writing back the image are shown as a
                    // message.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// 添加文本输入
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="table"></param>
        private void AddTextBox(PropertyInfo pi, TableLayoutPanel table)
        {
            // Label row, a bound text box row, and a red message label in the right column of the
            // text-box row, where validation writes its messages.
            string label = PubClass.GetItemDispName(pi);

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            TextBox txt = new TextBox();
            txt.DataBindings.Add(new Binding("Text", source, pi.Name, true));
            // Validating runs when focus leaves the box; setting e.Cancel there keeps focus in the
            // box until the text passes.
            txt.Validating += new CancelEventHandler(TextBox_Validating);
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(txt, 0, table.RowStyles.Count - 1);
            txt.Dock = DockStyle.Fill;

            lbl = new Label();
            lbl.ForeColor = System.Drawing.Color.Red;
            // Registering the label here is what lets TextBox_Validating find it; only boxes made
            // by this method are in the map.
            TextBoxLabels.Add(txt, lbl);

            table.Controls.Add(lbl, 1, table.RowStyles.Count - 1);
            lbl.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Checks a text box against its property: int and double must parse, Point must be two
        /// numbers split by a comma and a space, other types may be required to be non-empty, and a
        /// Regex attribute then applies to any type.
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            Binding bind = txt.DataBindings["Text"];
            BindingSource bindingSource = (BindingSource)bind.DataSource;
            // Current here is the object bound through the BindingSource, the same Config this
            // form edits.
            object Config = bindingSource.Current;
            string field = bind.BindingMemberInfo.BindingField;
            //获取类型
            Type t = Config.GetType().GetProperty(field).PropertyType;

            //获取允许的字符类型
            Attribute a = Config.GetType().GetProperty(field).GetCustomAttribute(typeof(NotAllowNothingAttribute));
            //检查正则表达式
            Attribute a1 = Config.GetType().GetProperty(field).GetCustomAttribute(typeof(RegexAttribute));

            // vfailed holds the TryParse result, so it is true when the text parsed, and e.Cancel
            // is set to its negation.
            bool vfailed = false;
            if (t == typeof(int))
            {
                int forTest;
                // Example: " 42 " is trimmed to "42" and parses; "4.2" or an empty box fails,
                // shows the message and keeps focus.
                vfailed = Int32.TryParse(txt.Text.Trim(), out forTest);
                if (!vfailed)
                {
                    TextBoxLabels[txt].Text = ConfigFormRes.Value_validation_failed;
                }
                else
                {
                    TextBoxLabels[txt].Text = "";
                }
                e.Cancel = !vfailed;
            }
            else if (t == typeof(double))
            {
                double forTest;
                vfailed = Double.TryParse(txt.Text.Trim(), out forTest);
                if (!vfailed)
                {
                    TextBoxLabels[txt].Text = ConfigFormRes.Value_validation_failed;
                }
                else
                {
                    TextBoxLabels[txt].Text = "";
                }
                e.Cancel = !vfailed;
            }
            else if (t == typeof(Point))
            {
                // Matches digits, a comma, exactly one space and digits, such as "10, 20";
                // "10,20", "-5, 3" and "10,  20" fail.
                string pattern = @"^\d+, \d+$";
                Regex r = new Regex(pattern);
                Boolean vf = r.IsMatch(txt.Text.Trim());
                if (!vf)
                {
                    TextBoxLabels[txt].Text = ConfigFormRes.Value_validation_failed;
                    // Cancel is set only on failure here; a passing value leaves e.Cancel as it
                    // was.
                    e.Cancel = !vf;
                }
                else
                {
                    TextBoxLabels[txt].Text = "";
                }
            }
            else
            {

                // NotAllowNothingAttribute only matters for types other than int, double and
                // Point, and text made only of whitespace counts as empty.
                if (a != null)
                {
                    if (String.IsNullOrEmpty(txt.Text.Trim()))
                    {
                        TextBoxLabels[txt].Text = ConfigFormRes.The_value_cannot_be_empty;
                        e.Cancel = true;
                    }
                    else
                    {
                        TextBoxLabels[txt].Text = "";
                    }
                }
            }


            // Runs after the type checks, so its outcome can replace their message; a value that
            // parsed as an int can still fail here.
            if (a1 != null)
            {
                string value = txt.Text.Trim();
                // The pattern is taken from the attribute's ToString.
                string pattern = a1.ToString();
                Regex r = new Regex(pattern);
                Match m = r.Match(value);
                if (m.Success)
                {
                    // Only a match covering the whole trimmed text passes. With a pattern of \d+
                    // and the text "12ab", the match is "12", shorter than the 4 characters, so
                    // the box is cut to "12" and fails this time; the next validation then passes.
                    if (m.Value.Length != value.Length)
                    {
                        txt.Text = m.Value;
                        TextBoxLabels[txt].Text = ConfigFormRes.Value_validation_failed;
                        e.Cancel = true;
                    }
                    else
                    {
                        TextBoxLabels[txt].Text = "";
                    }

                }
                else
                {
                    // With no match at all, the text is left as typed and validation fails.
                    TextBoxLabels[txt].Text = ConfigFormRes.Value_validation_failed;
                    e.Cancel = true;
                }
            }


        }

        /// <summary>
        /// A numeric spinner limited by IntegerDoubleRangeAttribute. Minimun, Maximum and Increment
        /// are converted to decimal because NumericUpDown works in decimal, and the property is
        /// bound through Value.
        /// </summary>
        private void AddNumericUpDown(Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            IntegerDoubleRangeAttribute a = (IntegerDoubleRangeAttribute)at;
            string label = PubClass.GetItemDispName(pi);

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;


            NumericUpDown nud = new NumericUpDown();
            nud.Minimum = (decimal)a.Minimun;
            nud.Maximum = (decimal)a.Maximum;
            nud.Increment = (decimal)a.Increment;
            nud.ThousandsSeparator = a.ThousandsSeparator;
            nud.DecimalPlaces = a.DecimalPlaces;
            nud.DataBindings.Add(new Binding("Value", source, pi.Name, true));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(nud, 0, table.RowStyles.Count - 1);
            nud.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Shows the track bar's current value in the label stored in its Tag.
        /// </summary>
        private void TrackBar_Scroll(object sender, EventArgs e)
        {
            TrackBar trb = sender as TrackBar;
            Label lbl = trb.Tag as Label;
            lbl.Text = trb.Value.ToString();
        }

        /// <summary>
        /// Label row, a bound text box, and a Select button that fills the box from a file dialog.
        /// </summary>
        private void AddFilePath(PropertyInfo pi, TableLayoutPanel table)
        {
            string label = PubClass.GetItemDispName(pi);

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            TextBox txt = new TextBox();
            txt.DataBindings.Add(new Binding("Text", source, pi.Name, true));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(txt, 0, table.RowStyles.Count - 1);
            txt.Dock = DockStyle.Fill;

            Button btn = new Button();
            btn.Name = "SelectFile";
            btn.Text = ConfigFormRes.Select;
            btn.Width = 100;
            btn.Height = 24;
            btn.Click += SelectFilePathButton_Click;
            table.Controls.Add(btn, 1, table.RowStyles.Count - 1);
            btn.Tag = txt;

        }

        /// <summary>
        /// The dialog opens in PubClass.GetBaseParentPath, and the chosen path is stored with that
        /// base text removed.
        /// </summary>
        private void SelectFilePathButton_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = PubClass.GetBaseParentPath();
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                TextBox txt = btn.Tag as TextBox;
                // Replace removes every occurrence of the base text, so a file under the base
                // folder becomes relative: with base B\ and the choice B\data\a.txt, the box gets
                // data\a.txt. A path not containing the base text is kept whole.
                txt.Text = openFileDialog1.FileName.Replace(PubClass.GetBaseParentPath(), "");
                // Bindings made with this constructor commit on validation, so focusing the box
                // lets the new text reach the property once focus moves on.
                txt.Focus();
            }
        }

        /// <summary>
        /// 添加文件夹目录
        /// </summary>
        /// <param name="pi"></param>
        /// <param name="table"></param>
        private void AddFolderPath(PropertyInfo pi, TableLayoutPanel table)
        {
            // Same layout as AddFilePath, but the button opens a folder browser and the full
            // folder path is stored.
            string label = PubClass.GetItemDispName(pi);

            Label lbl = new Label();
            lbl.Text = label;
            lbl.Padding = new Padding(0, 5, 0, 0);
            lbl.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(lbl, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            TextBox txt = new TextBox();
            txt.DataBindings.Add(new Binding("Text", source, pi.Name, true));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(txt, 0, table.RowStyles.Count - 1);
            txt.Dock = DockStyle.Fill;

            Button btn = new Button();
            btn.Name = "SelectFolder";
            btn.Text = ConfigFormRes.Select;
            btn.Width = 100;
            btn.Height = 24;
            btn.Click += FolderPahtButton_Click;
            table.Controls.Add(btn, 1, table.RowStyles.Count - 1);
            btn.Tag = txt;

        }

        private void FolderPahtButton_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            TextBox txt = btn.Tag as TextBox;

            FolderBrowserDialog fbd = new FolderBrowserDialog();
            // A folder already typed in the box is preselected when it exists; otherwise the
            // dialog opens at its default.
            if (System.IO.Directory.Exists(txt.Text))
            {
                fbd.SelectedPath = txt.Text;
            }
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                txt.Text = fbd.SelectedPath;
                // As in the file handler, focus lets the binding commit the new text when focus
                // leaves the box.
                txt.Focus();
            }
        }

        /// <summary>
        /// 遍历获取基数据
        /// 传入：类型和属性名，用来递归获取所需要的类型的属性列表
        /// </summary>
        /// <param name="o"></param>
        /// <param name="t"></param>
        /// <param name="propertyName"></param>
        /// <param name="DataList"></param>
        private void GetBaseList(object o, Type t, string propertyName, IList DataList)
        {
            // Walks the object graph from o, adding to DataList the elements of every generic
            // collection property whose first type argument is exactly t and whose name equals
            // propertyName. A root holding a Fonts list of 2 items and a child object with its own
            // Fonts list of 3 yields 5 items.
            try
            {
                PropertyInfo[] pis = o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (PropertyInfo pi in pis)
                {

                    // A property matching both type and name is copied and not searched further;
                    // collections that do not match are searched item by item below.
                    if (pi.PropertyType.IsGenericType && pi.PropertyType.GenericTypeArguments.Length > 0)
                    {
                        Type itemType = pi.PropertyType.GenericTypeArguments[0];
                        if (itemType == t && pi.Name == propertyName)
                        {
                            // Only the element references are copied into DataList; the combo box
                            // gets this combined list, not the config's own collections.
                            IList list = (IList)pi.GetValue(o);
                            foreach (object item in list)
                            {
                                DataList.Add(item);
                            }
                            continue;
                        }
                    }

                    object obj = pi.GetValue(o);
                    // Only non-null class instances are followed; value types and strings are
                    // skipped, as are values whose runtime type is exactly Image or Bitmap.
                    if (obj != null && (obj.GetType().IsClass) && obj.GetType() != typeof(string) && obj.GetType() != typeof(System.Drawing.Image) && obj.GetType() != typeof(Bitmap))
                    {
                        // Collections are walked item by item, and other objects recursively as a
                        // whole.
                        if (pi.PropertyType.IsGenericType)
                        {
                            IList il = (IList)pi.GetValue(o);
                            if (il != null && il.Count > 0)
                            {
                                foreach (object obj1 in il)
                                {
                                    GetBaseList(obj1, t, propertyName, DataList);
                                }
                            }
                        }
                        else
                        {
                            GetBaseList(obj, t, propertyName, DataList);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the rest of this call's loop and is shown as a message; the
                // calls above it carry on, and items already added stay in DataList.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 从对象的属性中获取值,
        /// 这个是为了传到Combox输入或者选择
        /// </summary>
        /// <param name="o"></param>
        /// <param name="propertyName"></param>
        /// <param name="removeEmpty">是否移除空行</param>
        /// <returns></returns>
        private List<DataItem> GetBaseList(object o, string propertyName, bool removeEmpty)
        {
            // Returns the value of the property named propertyName on o, split on semicolons and
            // commas, as one DataItem per piece; a null object, a missing property or a null value
            // give an empty list.
            List<DataItem> list = new List<DataItem>();

            if (o == null)
            {
                return list;
            }

            PropertyInfo[] pis = o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo pi in pis)
            {
                if (pi.Name == propertyName)
                {
                    object value = pi.GetValue(o);
                    if (value != null)
                    {
                        string str = value.ToString();
                        string[] strs;
                        if (removeEmpty)
                        {
                            // Example: "a;b,,c" gives a, b, c here, and a, b, an empty entry and c
                            // with StringSplitOptions.None.
                            strs = str.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries);
                        }
                        else
                        {
                            strs = str.Split(new string[] { ";", "," }, StringSplitOptions.None);
                        }
                        foreach (string s in strs)
                        {
                            list.Add(new DataItem(s));
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 创建一个Table
        /// </summary>
        /// <param name="tabPage"></param>
        /// <returns></returns>
        private TableLayoutPanel GetTable(TabPage tabPage)
        {
            // Two fixed columns, 600 for editors and 200 for buttons or messages, with AutoSize
            // letting the table grow as rows are added.
            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.Size = new System.Drawing.Size(700, 100);
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 600F));
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            table.Location = new System.Drawing.Point(0, 0);
            table.TabIndex = 1;
            table.AutoSize = true;
            tabPage.Controls.Add(table);


            return table;

        }

        /// <summary>
        /// 获取类展示名字
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        private string GetConfigTypeDispName(MemberInfo member)
        {
            // The caption of a group tab comes from the property's ConfigTypeAttribute, chosen by
            // the exact UI culture name.
            ConfigTypeAttribute configType = member.GetCustomAttribute(typeof(ConfigTypeAttribute)) as ConfigTypeAttribute;
            if (configType == null)
            {
                return configType.ToString();
            }
            string dispName;

            // Only exact names match: zh-CN gives the Chinese text, en-US and en the English, ja
            // the Japanese. Any other culture, such as en-GB or zh-TW, falls back to
            // DefaultLanguage, the same text LoadData uses as the group key.
            switch (Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    dispName = configType.ChineseLanguage;
                    break;
                case "en-US":
                    dispName = configType.EnglishLanguage;
                    break;
                case "en":
                    dispName = configType.EnglishLanguage;
                    break;
                case "ja":
                    dispName = configType.JapaneseLanguage;
                    break;
                default:
                    dispName = configType.DefaultLanguage;
                    break;
            }
            return dispName;


        }

        /// <summary>
        /// Select tabpage show
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tcSub_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when no tab is selected, for example right after the tabs are
            // cleared.
            if (tcSub.SelectedIndex > -1)
            {
                TabPage tabPage = tcSub.TabPages[tcSub.SelectedIndex];
                LoadPropertyData(tabPage);
            }
        }

        /// <summary>
        /// Adds one tcMain tab per collection property; its grid is built only when the tab is
        /// first selected.
        /// </summary>
        private void LoadListItem(List<PropertyInfo> list)
        {

            foreach (PropertyInfo pi in list)
            {
                string dispName = PubClass.GetItemDispName(pi);
                TabPage tp = new TabPage();
                tcMain.TabPages.Add(tp);
                tp.Text = dispName;
                // The page name is tp followed by the display name passed through PubClass.Replace
                // with the \s+ pattern and an empty replacement.
                tp.Name = "tp" + PubClass.Replace(@"\s+", dispName, "");
                // Tag holds the PropertyInfo, which AddDataGridView reads back to find the list.
                tp.Tag = pi;
            }

        }

        /// <summary>
        /// The designer's attributes tab has no Tag, so selecting it builds nothing.
        /// </summary>
        private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tcMain.SelectedIndex > -1)
            {
                TabPage tabPage = tcMain.TabPages[tcMain.SelectedIndex];
                AddDataGridView(tabPage);

            }
        }

        /// <summary>
        /// Builds a collection tab once: a grid over the list read from Config and a right-hand
        /// panel of buttons that all share one ControlData.
        /// </summary>
        private void AddDataGridView(TabPage tabPage)
        {
            PropertyInfo pi = (PropertyInfo)tabPage.Tag;
            if (pi == null)
            {
                return;
            }
            if (InitedPages.IndexOf(tabPage) > -1)
            {
                return;
            }
            InitedPages.Add(tabPage);

            CallbackAttribute a = (CallbackAttribute)pi.GetCustomAttribute(typeof(CallbackAttribute));

            // The list is read live from Config, so the grid and buttons change the config's own
            // collection.
            IList ItemList = (IList)pi.GetValue(Config);

            // The element type comes from the runtime list's first generic argument; it is used to
            // create new items and to pick the grid columns.
            Type itemType = ItemList.GetType().GetGenericArguments()[0];//0个是数据类型，总共只有一个参数

            //实例化一个DataGrid
            DataGridView dg = GetDataGrid(ItemList, itemType);
            dg.CellDoubleClick += DataGrid_CellDoubleClick;
            dg.CurrentCellChanged += DataGrid_CurrentCellChanged;

            tabPage.Controls.Add(dg);
            dg.Dock = DockStyle.Fill;

            List<Button> buttons = new List<Button>();
            // Buttons that need a selected row are collected here and kept in the grid's Tag, so
            // DataGrid_CurrentCellChanged can enable them.
            dg.Tag = buttons;

            Panel panel = new Panel();          
            panel.Width = 180;
            panel.BorderStyle = BorderStyle.FixedSingle;
            tabPage.Controls.Add(panel);
            panel.Dock = DockStyle.Right;

            // One ControlData carries the list, item type, grid and callback attribute for every
            // button on this tab.
            ControlData data = new ControlData(ItemList, itemType, dg, a);
            Button btn = new Button();
            btn.Width = 150;
            btn.Height = 34;
            // Buttons are stacked about 40 pixels apart from the top: Add at 10, Change 52, Copy
            // 92, Delete 132, Import 172, Export 212, Up 252, Down 292 and Load Data 332.
            btn.Location = new Point(10, 10);
            btn.Text = ConfigFormRes.Add;
            btn.Name = "Add";
            btn.Tag = data;
            btn.Click += Button_Click;
            resources.ApplyResources(btn, btn.Name);
            panel.Controls.Add(btn);

            btn = new Button();
            btn.Width = 150;
            btn.Height = 34;
            btn.Location = new Point(10, 52);
            btn.Text = ConfigFormRes.Change;
            btn.Name = "Change";
            btn.Tag = data;
            btn.Click += Button_Click;
            // Change, Copy, Delete, Export, Up and Down start disabled and are enabled once the
            // grid has a current row; Add and Import stay enabled throughout.
            btn.Enabled = false;
            resources.ApplyResources(btn, btn.Name);
            panel.Controls.Add(btn);
            buttons.Add(btn);

            btn = new Button();
            btn.Width = 150;
            btn.Height = 34;
            btn.Location = new Point(10, 92);
            btn.Text = ConfigFormRes.Copy;
            btn.Name = "Copy";
            btn.Tag = data;
            btn.Click += Button_Click;
            btn.Enabled = false;
            resources.ApplyResources(btn, btn.Name);
            panel.Controls.Add(btn);
            buttons.Add(btn);

            btn = new Button();
            btn.Width = 150;
            btn.Height = 34;
            btn.Location = new Point(10, 132);
            btn.Text = ConfigFormRes.Delete;
            btn.Name = "Delete";
            btn.Tag = data;
            btn.Click += Button_Click;
            btn.Enabled = false;
            resources.ApplyResources(btn, btn.Name);
            panel.Controls.Add(btn);
            buttons.Add(btn);

            btn = new Button();
            btn.Width = 150;
            btn.Height = 34;
            btn.Location = new Point(10, 172);
            btn.Text = ConfigFormRes.Import;
            btn.Name = "Import";
            btn.Tag = data;
            btn.Click += Button_Click;
            resources.ApplyResources(btn, btn.Name);
            panel.Controls.Add(btn);

            btn = new Button();
            btn.Width = 150;
            btn.Height = 34;
            btn.Location = new Point(10, 212);
            btn.Text = ConfigFormRes.Export;
            btn.Name = "Export";
            btn.Tag = data;
            btn.Click += Button_Click;
            btn.Enabled = false;
            resources.ApplyResources(btn, btn.Name);
            panel.Controls.Add(btn);
            buttons.Add(btn);

            btn = new Button();
            btn.Width = 150;
            btn.Height = 34;
            btn.Location = new Point(10, 252);
            btn.Text = ConfigFormRes.Up;
            btn.Name = "Up";
            btn.Tag = data;
            btn.Click += Button_Click;
            btn.Enabled = false;
            resources.ApplyResources(btn, btn.Name);
            panel.Controls.Add(btn);
            buttons.Add(btn);

            btn = new Button();
            btn.Width = 150;
            btn.Height = 34;
            btn.Location = new Point(10, 292);
            btn.Text = ConfigFormRes.Down;
            btn.Name = "Down";
            btn.Tag = data;
            btn.Click += Button_Click;
            btn.Enabled = false;
            resources.ApplyResources(btn, btn.Name);
            panel.Controls.Add(btn);
            buttons.Add(btn);

            // The Load Data button exists only for properties with CallbackAttribute, whose
            // delegate supplies the items.
            if (a != null)
            {
                btn = new Button();
                btn.Width = 150;
                btn.Height = 34;
                btn.Location = new Point(10, 332);
                btn.Text = ConfigFormRes.Load_Data;
                btn.Name = "LoadDefaultData";
                btn.Tag = data;
                btn.Click += Button_Click;
                resources.ApplyResources(btn, btn.Name);
                panel.Controls.Add(btn);
            }
        }

        /// <summary>
        /// All selection-dependent buttons switch together: enabled when the grid has a current
        /// row, disabled otherwise.
        /// </summary>
        private void DataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            DataGridView dg = sender as DataGridView;
            List<Button> buttons = dg.Tag as List<Button>;
            if (buttons != null)
            {
                foreach (Button button in buttons)
                {
                    button.Enabled = (dg.CurrentRow != null);
                }
            }
        }

        /// <summary>
        /// Double-click edits the current row just as the Change button does; the grid's DataSource
        /// is the BindingSource made in GetDataGrid.
        /// </summary>
        private void DataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = sender as DataGridView;


            IList items = dg.DataSource as IList;
            ChangeConfig(dg, items);
        }

        /// <summary>
        /// Dispatch is by the button's Name, so a button with another name matches no case.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            string name = btn.Name;

            ControlData data = (ControlData)btn.Tag;
            switch (name)
            {
                case "Add":
                    // A new item is edited in a nested form and added only if that form returns
                    // OK; cancelling discards it.
                    ConfigForm cf = new ConfigForm();
                    cf.RootConfig = RootConfig;
                    cf.ParentConfig = this.Config;
                    cf.Config = Activator.CreateInstance(data.ItemType);
                    cf.Items = data.Items;
                    if (cf.Config is iClone)
                    {
                        iClone iclone = (iClone)cf.Config;
                        // With 2 items and a default Name of Item, the new entry starts as Item3
                        // with ID 3; the user can change both before pressing OK.
                        iclone.Name = $"{iclone.Name}{(data.Items.Count + 1).ToString()}";
                        iclone.ID = data.Items.Count + 1;
                    }
                    if (cf.ShowDialog() == DialogResult.OK)
                    {
                        data.Items.Add(cf.Config);
                        // ResetBindings makes the grid reread the list after it was changed
                        // directly.
                        BindingSource source = (BindingSource)data.DataGrid.DataSource;
                        source.ResetBindings(false);
                    }
                    break;
                case "Change":
                    // Change opens the selected object itself in the nested form.
                    ChangeConfig(data.DataGrid, data.Items);
                    break;
                case "Delete":
                    // Removal goes through the grid's BindingSource, which removes the item from
                    // the underlying list.
                    if (data.DataGrid.CurrentRow != null)
                    {
                        object o = data.DataGrid.CurrentRow.DataBoundItem;
                        IList list = (IList)data.DataGrid.DataSource;
                        list.Remove(o);
                        BindingSource source = (BindingSource)data.DataGrid.DataSource;
                        source.ResetBindings(false);
                    }
                    break;
                case "Copy":
                    if (data.DataGrid.CurrentRow != null)
                    {
                        object o = data.DataGrid.CurrentRow.DataBoundItem;
                        // Copy acts only on iClone items; selecting any other item copies nothing.
                        if (o is iClone)
                        {
                            iClone inObject = (iClone)o;
                            iClone outObject = (iClone)inObject.Clone();
                            data.Items.Add(outObject);
                            iClone emptyObject = (iClone)Activator.CreateInstance(data.ItemType);
                            // The copy is appended before it is named, so Count already includes
                            // it. Its number is Count, or one past the highest ID in the list when
                            // that is larger. With 3 entries and a default Name of "Item", the copy
                            // becomes "Item4" with ID 4. The name comes from a fresh instance, not
                            // from the copied entry.
                            int newId = data.Items.Count;
                            foreach (object existing in data.Items)
                            {
                                if (existing is iClone && ((iClone)existing).ID >= newId) newId = ((iClone)existing).ID + 1;
                            }
                            outObject.Name = $"{emptyObject.Name}{newId.ToString()}";
                            outObject.ID = newId;
                            BindingSource source = (BindingSource)data.DataGrid.DataSource;
                            source.ResetBindings(false);
                        }
                    }
                    break;
                case "LoadDefaultData":
                    // Yes clears the list first, No keeps it and appends, and Cancel does nothing.
                    DialogResult result = MessageBox.Show("Do you want to add after clearing the list?", "Information", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (result == DialogResult.Cancel)
                    {
                        break;
                    }
                    else if (result == DialogResult.Yes)
                    {
                        data.Items.Clear();
                    }
                    //下面添加
                    CallbackAttribute a = (CallbackAttribute)data.CallData;
                    // Items come from the delegate of the tab's CallbackAttribute; without a
                    // delegate nothing is added and the grid is not reset.
                    LoadBaseDataDelegate ld = a.GetDelegate();
                    if (ld != null)
                    {
                        IList list = (IList)ld();
                        foreach (object o in list)
                        {
                            data.Items.Add(o);
                        }

                        BindingSource source = (BindingSource)data.DataGrid.DataSource;
                        source.ResetBindings(false);
                    }
                    break;
                case "Import":
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Filter = "xml File|*.xml";
                    if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Reads one item of the tab's element type from the XML file through
                        // PubClass.Deserialize and appends it; a null result adds nothing.
                        object o = PubClass.Deserialize(data.ItemType, ofd.FileName);
                        if (o != null)
                        {
                            data.Items.Add(o);

                            BindingSource source = (BindingSource)data.DataGrid.DataSource;
                            source.ResetBindings(false);
                        }
                    }

                    break;
                case "Export":
                    if (data.DataGrid.CurrentRow != null)
                    {
                        object o = data.DataGrid.CurrentRow.DataBoundItem;
                        if (o is iClone)
                        {
                            iClone iclone = (iClone)o;
                            SaveFileDialog sfd = new SaveFileDialog();
                            // The suggested file name is Name followed by ID, so a Name of Style
                            // with ID 2 gives Style2.xml.
                            sfd.FileName = iclone.Name + iclone.ID.ToString() + ".xml";
                            if (sfd.ShowDialog() == DialogResult.OK)
                            {
                                RunResult rr = PubClass.Serialize(sfd.FileName, o);
                                // A zero Result from PubClass.Serialize counts as success, and the
                                // folder of the saved file is then opened with Process.Start.
                                if (rr.Result == 0)
                                {
                                    string path = new FileInfo(sfd.FileName).DirectoryName;
                                    Process.Start(path);
                                }
                            }
                        }
                    }
                    break;
                case "Up":
                    // Moves the selected item one place up, then renumbers every item's ID from 1
                    // in list order. A, B, C with C selected becomes A, C, B with IDs 1, 2, 3, and
                    // the selection follows to index 1.
                    if (data.DataGrid.CurrentRow != null)
                    {
                        object o = data.DataGrid.CurrentRow.DataBoundItem;
                        IList list = (IList)data.DataGrid.DataSource;
                        int idx = list.IndexOf(o);
                        // At the top idx stays 0: nothing moves, but the IDs are still renumbered.
                        if (idx > 0)
                        {
                            idx--;
                            list.Remove(o);
                            list.Insert(idx, o);
                        }
                        int i = 1;
                        foreach (object o1 in list)
                        {
                            iClone ic = o1 as iClone;
                            ic.ID = i;
                            i = i + 1;
                        }
                        BindingSource source = (BindingSource)data.DataGrid.DataSource;
                        // Setting Position on the grid's BindingSource keeps the moved item
                        // selected.
                        source.Position = idx;
                    }
                    break;
                case "Down":
                    // Mirror of Up: the item moves one place down, the last item stays put, and
                    // the IDs are renumbered from 1 either way.
                    if (data.DataGrid.CurrentRow != null)
                    {
                        object o = data.DataGrid.CurrentRow.DataBoundItem;
                        IList list = (IList)data.DataGrid.DataSource;
                        int idx = list.IndexOf(o);
                        if (idx < list.Count - 1)
                        {
                            idx++;
                            list.Remove(o);
                            list.Insert(idx, o);
                        }
                        int i = 1;
                        foreach (object o1 in list)
                        {
                            iClone ic = o1 as iClone;
                            ic.ID = i;
                            i = i + 1;
                        }
                        BindingSource source = (BindingSource)data.DataGrid.DataSource;
                        source.Position = idx;
                    }
                    break;

            }
        }

        /// <summary>
        /// Grid columns come from properties marked ShowOnColumnAttribute, in the order reflection
        /// returns them, with the column kind picked by GetDataGridViewColumn.
        /// </summary>
        private DataGridView GetDataGrid(object DataSource, Type itemType)
        {
            DataGridView dg = new DataGridView();
            dg.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            dg.ColumnHeadersHeight = 32;
            PropertyInfo[] pis = itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            int ShowColumn = 0;
            foreach (PropertyInfo pi in pis)
            {
                Attribute a = pi.GetCustomAttribute(typeof(ShowOnColumnAttribute));
                if (a != null)
                {
                    string colName = PubClass.GetItemDispName(pi);
                    DataGridViewColumn dc = GetDataGridViewColumn(pi.PropertyType);
                    dc.HeaderText = colName;
                    dc.DataPropertyName = pi.Name;
                    // AllowEdit false on the attribute makes that column read-only in the grid.
                    if (!((ShowOnColumnAttribute)a).AllowEdit)
                    {
                        dc.ReadOnly = true;
                    }
                    dg.Columns.Add(dc);
                    ShowColumn = ShowColumn + 1;
                }
            }
            // Only when no property is marked does the grid generate its own columns for every
            // property.
            dg.AutoGenerateColumns = ShowColumn < 1;         
            // New rows are added only through the Add button, not through the grid's blank row.
            dg.AllowUserToAddRows = false;
            dg.RowTemplate.Height = 32;
            // Each grid gets its own BindingSource, separate from the form's source field; the
            // button handlers cast the grid's DataSource back to it.
            BindingSource source = new BindingSource();
            source.DataSource = DataSource;
            dg.DataSource = source;
            return dg;
        }

        /// <summary>
        /// bool gets a check box column, Image an image column scaled with Zoom, and anything else
        /// a text column.
        /// </summary>
        private DataGridViewColumn GetDataGridViewColumn(Type type)
        {
            if (type == typeof(bool))
            {
                DataGridViewCheckBoxColumn dc = new DataGridViewCheckBoxColumn();
                return dc;
            }
            if (type == typeof(Image))
            {
                DataGridViewImageColumn dc = new DataGridViewImageColumn();
                dc.ImageLayout = DataGridViewImageCellLayout.Zoom;
                return dc;
            }

            DataGridViewTextBoxColumn dc1 = new DataGridViewTextBoxColumn();
            return dc1;
        }

        /// <summary>
        /// Opens the current row's object in a nested ConfigForm without taking a copy, so the
        /// form's bindings write into the item directly; on OK the grid is refreshed. Any exception
        /// is shown as a message.
        /// </summary>
        private void ChangeConfig(DataGridView dataGrid, IList Items)
        {
            try
            {
                if (dataGrid.CurrentRow != null)
                {
                    object o = dataGrid.CurrentRow.DataBoundItem;
                    ConfigForm cf = new ConfigForm();
                    cf.RootConfig = RootConfig;
                    cf.ParentConfig = this.Config;
                    cf.Config = o;
                    cf.Items = Items;
                    if (cf.ShowDialog() == DialogResult.OK)
                    {
                        BindingSource source = (BindingSource)dataGrid.DataSource;
                        source.ResetBindings(false);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns true when another item in the list has the same ID, or the same non-empty Name
        /// unless that other item is a TextStyleBase or FontStyleBase. Items are compared by
        /// reference, so the edited item itself is skipped. Beside items with IDs 1 and 2, an
        /// edited item set to ID 2 returns true; set to ID 4 with a new name it returns false.
        /// </summary>
        private bool CheckNameAndId(IList list, iClone iclone)
        {
            foreach (object o in list)
            {
                if (o == iclone)
                {
                    continue;
                }
                if (o is iClone)
                {
                    iClone ic = (iClone)o;
                    if (ic.ID == iclone.ID || ((!String.IsNullOrEmpty(ic.Name) && ic.Name == iclone.Name) && !(o is GalnoZo.Config.TextStyleBase) && !(o is GalnoZo.Config.Report.FontStyleBase)))//读取参数情况下会上面判断为真，所以加下面判断
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// OK closes the form only when validation passes and, for list items, no duplicate is
        /// found; btEnter has no DialogResult of its own, so otherwise the form stays open.
        /// </summary>
        private void btEnter_Click(object sender, EventArgs e)
        {
            //校验
            bool isValid = this.Validate();//验证窗口中所有校验的东西
            // isValid keeps only the ValidateChildren result, which validates every child control,
            // including ones that never had focus.
            isValid = this.ValidateChildren();//验证窗口中子对象，这两个一起用，先一个后另一个，应该只需要Validate就行了
            if (isValid)
            {
                // Items is set only for nested forms, so a top-level form skips the duplicate
                // check.
                if (Items != null && CheckNameAndId(Items, (iClone)Config))
                {
                    MessageBox.Show(ConfigFormRes.The_number_or_name_is_duplicated);
                    return;
                }
                // Setting DialogResult on a modal form closes it and returns OK from ShowDialog.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// btCancel also has DialogResult Cancel and is the form's CancelButton, so Esc closes the
        /// dialog the same way.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
