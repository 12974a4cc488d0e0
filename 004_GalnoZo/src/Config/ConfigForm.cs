/*
 * Builds an editor at run time for whatever object is put in Config before the form loads, reading
 * its public properties by reflection. Properties tagged with ConfigTypeAttribute are grouped into
 * sub-tabs whose controls bind through one BindingSource to Config. Properties of generic type
 * become tabs holding a grid plus a column of buttons for that list. Pages are built only when
 * first shown, and InitedPages records which ones are done. Editing or adding a list item opens a
 * nested ConfigForm that keeps RootConfig, takes this Config as ParentConfig and gets the list as
 * Items, against which OK checks IDs and names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DormeTia;

namespace GalnoZo.Config
{
    public partial class ConfigForm : Form
    {
        /// <summary>
        /// The object being edited. It must be assigned before the form is shown, because
        /// ConfigForm_Load builds nothing when it is null. Controls write into it through their
        /// bindings as they validate, and the string-list button changes it directly, so the edits
        /// reach this object itself rather than a copy held by this form.
        /// </summary>
        public object Config;
        /// <summary>
        /// Top of the configuration tree, searched first for the lists offered by SingleFromList,
        /// MultipleFromList and SingleFromStrings properties. Nested forms opened for list items
        /// get the same value, so every level looks up its choices from the same root.
        /// </summary>
        public object RootConfig;
        /// <summary>
        /// The object whose list holds Config, set by the form that opened this one. Only
        /// AddSingleByStrings reads it, as the last place to look for its choice string after
        /// RootConfig and Config give nothing.
        /// </summary>
        public object ParentConfig;
        /// <summary>
        /// Tab pages whose controls or grid are already built. LoadPropertyData and AddDataGridView
        /// both check and fill it, so selecting a page a second time does not add a second set of
        /// controls or a second grid.
        /// </summary>
        private List<TabPage> InitedPages = new List<TabPage>();
        /// <summary>
        /// Single binding source for every scalar control on the attribute tabs; its DataSource is
        /// pointed at Config when a page is first built. The bool checkbox refresh and the login
        /// test also go through this instance, so the controls must bind to it and not to a source
        /// of their own.
        /// </summary>
        private BindingSource source = new BindingSource();
        /// <summary>
        /// Red error label placed beside each text box that AddTextBox creates. TextBox_Validating
        /// indexes this map without checking, so that handler must only be attached to boxes
        /// registered here.
        /// </summary>
        private Dictionary<TextBox, Label> TextBoxLabels = new Dictionary<TextBox, Label>();
        /// <summary>
        /// Reads the resources for ConfigForm, the same set the designer code uses, so run-time
        /// tabs and buttons pick up any entries stored under their names.
        /// </summary>
        private ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigForm));

        public ConfigForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// List the edited object belongs to, set by the parent form when adding or changing an
        /// item. btEnter_Click checks Config's ID and name against it; when it is null, as for a
        /// top-level form, that check is skipped.
        /// </summary>
        public IList Items { get; set; }

        /// <summary>
        /// Runs when the form loads: sets the localized button texts and the icon, then builds the
        /// editor only if Config was assigned beforehand.
        /// </summary>
        private void ConfigForm_Load(object sender, EventArgs e)
        {
            btEnter.Text = ConfigFormRes.OK;
            btCancel.Text = ConfigFormRes.Cancel;
            this.Icon = global::GalnoZo.Properties.Resources.lanrelor_orange;
            if (this.Config != null)
            {
                LoadData(this.Config);
            }
        }

        /// <summary>
        /// Sorts Config's public instance properties into two groups. Any property with a generic
        /// type is kept for LoadListItem, which gives it its own grid tab. Separately, properties
        /// carrying a ConfigTypeAttribute are grouped by its DefaultLanguage text, one sub-tab per
        /// distinct text, so one property can end up in both groups.
        /// </summary>
        private void LoadData(object Config)
        {
            Type type = Config.GetType();
            this.Text = PubClass.GetItemDispName(type);
            PropertyInfo[] propertys = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            Dictionary<string, List<PropertyInfo>> propertiesByTab = new Dictionary<string, List<PropertyInfo>>();
            List<PropertyInfo> listProps = new List<PropertyInfo>();
            foreach (var property in propertys)
            {
                if (property.PropertyType.IsGenericType)
                {
                    listProps.Add(property);
                }
                Attribute configTypeAttribute = Attribute.GetCustomAttribute(property, typeof(ConfigTypeAttribute));
                if (configTypeAttribute != null)
                {
                    // Exact type comparison: an attribute of a class derived from
                    // ConfigTypeAttribute is found by the lookup above but skipped here.
                    if (configTypeAttribute.GetType() == typeof(ConfigTypeAttribute))
                    {
                        // The grouping key is DefaultLanguage, not the localized text, so two
                        // properties whose attributes share a DefaultLanguage share a tab even if
                        // their other language texts differ.
                        string key = ((ConfigTypeAttribute)configTypeAttribute).DefaultLanguage;
                        if (!propertiesByTab.ContainsKey(key))
                        {
                            propertiesByTab.Add(key, new List<PropertyInfo>());
                        }
                        propertiesByTab[key].Add(property);
                    }
                }
            }
            // Clears the pages the designer put in tcSub before one page per group is added.
            this.tcSub.TabPages.Clear();
            foreach (var item in propertiesByTab)
            {
                TabPage tab = new TabPage();
                this.tcSub.TabPages.Add(tab);
                // The caption comes from the first property of the group, localized by
                // GetConfigTypeDispName for the current UI culture.
                tab.Text = GetConfigTypeDispName(item.Value[0]);
                // The property list rides in Tag; LoadPropertyData reads it back when the page is
                // first shown.
                tab.Tag = item.Value;
                resources.ApplyResources(tab, tab.Name);
            }
            // Only the first sub-tab is built now; the others wait until
            // tcSub_SelectedIndexChanged fires for them. With no grouped properties the whole
            // attributes page is removed from tcMain, which leaves list tabs as the only pages.
            if (this.tcSub.TabPages.Count > 0)
            {
                LoadPropertyData(this.tcSub.TabPages[0]);
            }
            else
            {
                this.tcMain.TabPages.Remove(this.tpMainAttributes);
            }
            // Runs after the attributes page may have been removed, so the main tab selected when
            // LoadListItem checks can already be a list tab.
            LoadListItem(listProps);
        }

        /// <summary>
        /// Builds the controls for one attribute sub-tab, once. Each property gets its rows in the
        /// page's table, chosen by a fixed order of tests: SingleFromList, then MultipleFromList,
        /// then enum handling, then generic lists, then plain types, and only the first match
        /// counts. For example, a bool property marked FilePath gets a checkbox, because the bool
        /// test comes before the attribute tests.
        /// </summary>
        private void LoadPropertyData(TabPage tabPage)
        {
            // Pages without a property list in Tag are left alone.
            if (tabPage.Tag == null)
            {
                return;
            }
            // Prevents a second build when the user comes back to this page.
            if (InitedPages.IndexOf(tabPage) > -1)
                return; 
            InitedPages.Add(tabPage);
               
            // Repeated for every page built, always to the same Config, and done before any
            // binding below is added to the source.
            source.DataSource = this.Config;
            tabPage.AutoScroll = true;
            tabPage.Padding = new Padding(5);

            // Reuses a table already on the page or creates one; AutoScroll and padding on the
            // page let a tall table scroll.
            TableLayoutPanel table = GetTable(tabPage);
            table.SuspendLayout();
            table.Padding = new Padding(5);
            List<PropertyInfo> propertys = (List<PropertyInfo>)tabPage.Tag;
            foreach (var property in propertys)
            {
                Attribute attribute = Attribute.GetCustomAttribute(property, typeof(SingleFromListAttribute));//获取对象属性的属性集合，判断显示控件
                Type propertyType = property.PropertyType;
                // A SingleFromList attribute wins over every type check, so it applies to string
                // and non-string properties alike.
                if (attribute != null)
                {
                    AddSingleControlByBaseList(attribute, property, table);
                }
                else if ((attribute = Attribute.GetCustomAttribute(property, typeof(DormeTia.MultipleFromListAttribute))) != null)
                {
                    AddMultipleControlByBaseList(attribute, property, table);
                }
                else if (propertyType.IsEnum)
                {
                    // Enum properties: MultipleFromEnum gives a check group, OptionFromEnum a
                    // drop-down, and any other enum a radio group.
                    if ((attribute = Attribute.GetCustomAttribute(property, typeof(DormeTia.MultipleFromEnumAttribute))) != null)
                    {
                        AddMultipleByEnum(attribute, property, table);
                    }
                    else if ((attribute = Attribute.GetCustomAttribute(property, typeof(DormeTia.OptionFromEnumAttribute))) != null)
                    {
                        AddOptionControlByEnum(property, table);
                    }
                    else
                    {
                        AddSingleControlByEnum(property, table);
                    }
                }
                else if (propertyType.IsGenericType)
                {
                    // Only lists whose first type argument is string get a control here, an edit
                    // button; generic properties of any other element type get no control on this
                    // page.
                    Type[] types = propertyType.GetGenericArguments();
                    if (types.Length > 0 && types[0] == typeof(string))
                    {
                        AddStringListButton(property, table);
                    }
                }
                else
                {
                    // Plain types: bool, Image and Color are picked by exact type before any
                    // attribute is consulted. The remaining attribute tests run in order, and a
                    // property with none of them falls through to a validated text box.
                    if (propertyType == typeof(bool))
                    {
                        AddCheckControl(property, table);
                    }
                    else if (propertyType == typeof(System.Drawing.Image))
                    {
                        AddPictureBoxControl(property, table);
                    }
                    else if (propertyType == typeof(System.Drawing.Color))
                    {
                        AddColorControl(property, table);
                    }
                    else if ((attribute = Attribute.GetCustomAttribute(property, typeof(DormeTia.FilePathAttribute))) != null)
                    {
                        AddFilePath(property, table);
                    }
                    else if ((attribute = Attribute.GetCustomAttribute(property, typeof(DormeTia.FolderPathAttribute))) != null)
                    {
                        AddFolderPath(property, table);
                    }
                    else if ((attribute = Attribute.GetCustomAttribute(property, typeof(DormeTia.MtNXColorIDAttribute))) != null)
                    {
                        AddMtNxColorID(property, table);
                    }
                    else if ((attribute = Attribute.GetCustomAttribute(property, typeof(DormeTia.MtLoginServerAttribute))) != null)
                    {
                        AddTestLoginServer(property, table);
                    }
                    else if ((attribute = Attribute.GetCustomAttribute(property, typeof(DormeTia.SingleFromStringsAttribute))) != null)
                    {
                        AddSingleByStrings(attribute, property, table);
                    }
                    else if ((attribute = Attribute.GetCustomAttribute(property, typeof(DormeTia.SingleFromCallListAttribute))) != null)
                    {
                        AddSingleByCall(attribute, property, table);
                    }
                    else
                    {
                        AddTextBox(property, table);
                    }
                }
            }
            // Layout is resumed first so the controls have their final positions before
            // EnsureTableHeight measures them.
            table.ResumeLayout();
            EnsureTableHeight(table);
        }

        /// <summary>
        /// Sets the table height from its contents, because GetTable creates it with AutoSize off.
        /// The lowest control bottom plus 20 pixels is used, never less than 100: bottoms reaching
        /// 380 give 400, an empty table gives 100. The page's scroll area is then sized to that
        /// height plus the table's top and another 20 pixels, so a table at Top 5 needing 400 makes
        /// the page scroll when its client area is shorter than 425.
        /// </summary>
        private void EnsureTableHeight(TableLayoutPanel table)
        {
            int rightBottom = 0;
            foreach (Control ctrl in table.Controls)
            {
                rightBottom = Math.Max(rightBottom, ctrl.Bottom);
            }
            int requiredHeight = Math.Max(rightBottom + 20, 100);
            table.Height = requiredHeight;
            table.MinimumSize = new Size(table.Width, requiredHeight);

            if (table.Parent is TabPage page)
            {
                page.AutoScroll = true;
                page.AutoScrollMinSize = new Size(0, requiredHeight + table.Top + 20);
                page.PerformLayout();
            }
        }

        /// <summary>
        /// Each Add method here follows one layout: every new row gets an AutoSize style and the
        /// control goes into the last row index, so the label sits on one row and its editor on the
        /// row below in column 0, with any helper button in column 1 of the editor's row. Here the
        /// row below the label holds a button instead of an editor.
        /// </summary>
        private void AddStringListButton(PropertyInfo pi, TableLayoutPanel table)
        {
            string propertyDisp = GalnoZo.PubClass.GetItemDispName(pi);

            Label propertyLab = new Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            propertyLab.Dock = DockStyle.Fill;

            Button button = new Button();
            button.Text = ConfigFormRes.Change;
            button.Width = 100;
            button.Height = 24;
            // The PropertyInfo travels in Tag so StringListButton_Click knows which property to
            // edit.
            button.Tag = pi;
            button.Click += StringListButton_Click;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(button, 0, table.RowStyles.Count - 1);
        }

        /// <summary>
        /// Edits a string list property outside the binding source. A missing list is created and
        /// stored on Config first. The dialog works on a copy, and only on OK is the original list
        /// cleared and refilled in place, so Cancel leaves it untouched and any other holder of the
        /// same list object sees the new contents.
        /// </summary>
        private void StringListButton_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            PropertyInfo pi = (PropertyInfo)button.Tag;

            List<string> list = pi.GetValue(Config) as List<string>;
            if (list == null)
            {
                list = new List<string>();
                pi.SetValue(Config, list);
            }
            StringListEditForm frm = new StringListEditForm();
            frm.Text = PubClass.GetItemDispName(pi);
            frm.Items = new List<string>(list);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                list.Clear();
                list.AddRange(frm.Items);
            }
        }

        /// <summary>
        /// Shows the color in a ColorPanel bound through its Tag property, with a Select button in
        /// column 1 whose Tag points at the panel.
        /// </summary>
        private void AddColorControl(PropertyInfo pi, TableLayoutPanel table)
        {
            string propertyDisp = PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            propertyLab.Dock = DockStyle.Fill;

            ColorPanel panel = new ColorPanel();
            panel.Size = new System.Drawing.Size(100, 20);
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.DataBindings.Add("Tag", this.source, pi.Name, true);
            table.Controls.Add(panel, 0, table.RowStyles.Count - 1);
            panel.Dock = DockStyle.Fill;

            Button button = new Button();
            button.Name = "SelectColor";
            button.Text = ConfigFormRes.Select;
            button.Width = 100;
            button.Height = 24;
            button.Click += SelectColor_Click;
            table.Controls.Add(button, 1, table.RowStyles.Count - 1);
            button.Tag = panel;
        }

        /// <summary>
        /// Sets the panel's PanelColor from the chosen color; cancelling the dialog leaves it as it
        /// was.
        /// </summary>
        private void SelectColor_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            ColorDialog colorDialog = new ColorDialog();
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                ColorPanel panel = button.Tag as ColorPanel;
                panel.PanelColor = colorDialog.Color;
            }
        }

        /// <summary>
        /// Text box for the color ID with a button beside it. Box and button hold each other in
        /// Tag, which is how both handlers below find their partner. The TextChanged handler is
        /// attached before the binding, so text the binding puts in also runs it.
        /// </summary>
        private void AddMtNxColorID(PropertyInfo pi, TableLayoutPanel table)
        {
            string propertyDisp = PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            Button button = new Button();
            TextBox textBox = new TextBox();
            textBox.Tag = button;
            textBox.TextChanged += textBox_TextChanged;
            textBox.DataBindings.Add("Text", this.source, pi.Name, true);
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(textBox, 0, table.RowStyles.Count - 1);
            textBox.Dock = DockStyle.Fill;
            button.Name = "SelectNXColorID";
            button.Text = "";
            button.Width = 100;
            button.Height = 24;
            button.Click += SelectMtNxColorIDButton_Click;
            table.Controls.Add(button, 1, table.RowStyles.Count - 1);
            button.Tag = textBox;
        }

        /// <summary>
        /// Hands the box and its paired button to NxColorDataHelper.ChangedButtonColor whenever the
        /// text changes.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            Button button = (Button)textBox.Tag;
            GalnoZo.Config.NxColorDialog.NxColorDataHelper.ChangedButtonColor(textBox, button);
        }

        /// <summary>
        /// Passes the paired text box to NxColorDataHelper.GetColorToText.
        /// </summary>
        private void SelectMtNxColorIDButton_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            GalnoZo.Config.NxColorDialog.NxColorDataHelper.GetColorToText((TextBox)button.Tag);
        }

        /// <summary>
        /// Bound text box plus a Login button in column 1; the button runs
        /// ServerEntrance.TestLoginServer on the whole object in the binding source, not only on
        /// this box.
        /// </summary>
        private void AddTestLoginServer(PropertyInfo pi, TableLayoutPanel table)
        {
            string propertyDisp = PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            Button button = new Button();
            TextBox textBox = new TextBox();
            textBox.Tag = button;
            textBox.DataBindings.Add("Text", this.source, pi.Name, true);
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(textBox, 0, table.RowStyles.Count - 1);
            textBox.Dock = DockStyle.Fill;
            button.Name = "TestLoginServer";
            button.Text = ConfigFormRes.Login;
            button.Width = 100;
            button.Height = 24;
            button.Click += TestLoginServerButton_Click;
            table.Controls.Add(button, 1, table.RowStyles.Count - 1);
            button.Tag = textBox;
        }

        /// <summary>
        /// Validate is called first so the text the user just typed is written into the bound
        /// object before the test reads it. A Result below zero counts as failure and shows a
        /// warning; zero or above shows an information box, both with ResultInfo on a second line.
        /// </summary>
        private void TestLoginServerButton_Click(object sender, EventArgs e)
        {
            this.Validate();
            RunResult result = GalnoZo.Server.Server.ServerEntrance.TestLoginServer(source.DataSource as AutomationServerConfig);
            if (result.Result < 0)
            {
                MessageBox.Show(ConfigFormRes.Login_failed + Environment.NewLine + result.ResultInfo, ConfigFormRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show(ConfigFormRes.Login_successful + Environment.NewLine + result.ResultInfo, ConfigFormRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Drop-down filled by calling the delegate that the SingleFromCallList attribute supplies.
        /// Each returned item becomes a DataItem through ToString, and with Text as both display
        /// and value member the property receives the chosen string. Without a delegate the list
        /// stays empty. The delegate's result must be an IList or the cast throws.
        /// </summary>
        public void AddSingleByCall(System.Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            SingleFromCallListAttribute callListAttribute = (SingleFromCallListAttribute)at;
            string propertyDisp = GalnoZo.PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            ComboBox cb = new ComboBox();
            List<DataItem> DataList = new List<DataItem>();

            var function = callListAttribute.GetDelegate();
            if (function != null)
            {
                IList list = (IList)function();
                foreach (var item in list)
                {
                    DataList.Add(new DataItem(item.ToString()));
                }
            }
            cb.DisplayMember = "Text";
            cb.ValueMember = "Text";
            cb.DataSource = DataList;
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(cb, 0, table.RowStyles.Count - 1);
            cb.Dock = DockStyle.Fill;
            cb.DataBindings.Add("SelectedValue", this.source, pi.Name, true);
        }

        /// <summary>
        /// Choices come from a string property named by the attribute, split on semicolons and
        /// commas. RootConfig is tried first, then Config, then ParentConfig, and the first
        /// non-empty list is used. Without AllowEdit empty pieces are dropped and the user must
        /// pick a listed value; with AllowEdit empty pieces stay and any typed text is accepted.
        /// For example A;B,,C gives A, B, C in the first case and A, B, an empty entry, C in the
        /// second.
        /// </summary>
        private void AddSingleByStrings(System.Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            DormeTia.SingleFromStringsAttribute stringsAttribute = (DormeTia.SingleFromStringsAttribute)at;
            string propertyDisp = GalnoZo.PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            ComboBox cb = new ComboBox();
            List<DataItem> DataList = GetBaseList(this.RootConfig, stringsAttribute.PropertyName, !stringsAttribute.AllowEdit);
            if(DataList == null || DataList.Count < 1)
                DataList = GetBaseList(this.Config, stringsAttribute.PropertyName, !stringsAttribute.AllowEdit);
            if (DataList == null || DataList.Count < 1)
                DataList = GetBaseList(this.ParentConfig, stringsAttribute.PropertyName, !stringsAttribute.AllowEdit);

            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(cb, 0, table.RowStyles.Count - 1);
            cb.Dock = DockStyle.Fill;
            cb.DisplayMember = "Text";
            cb.ValueMember = "Text";
            // Fixed list: bound through SelectedValue, so the combo can only select one of the
            // listed values.
            if(!stringsAttribute.AllowEdit)
            {
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.DataSource = DataList;
                cb.DataBindings.Add("SelectedValue", this.source, pi.Name, true);
            }
            else
            {
                // Editable: items are added as plain strings rather than through DataSource, and
                // the Text binding stores whatever is typed.
                cb.DropDownStyle = ComboBoxStyle.DropDown;
                cb.FormattingEnabled = true;
                foreach (var item in DataList)
                {
                    cb.Items.Add(item.Text);
                }
                cb.DataBindings.Add("Text", this.source, pi.Name, true);
            }
        }

        /// <summary>
        /// Drop-down over every value of the enum, each shown by the display name on its enum field
        /// or, when that is empty, by its name. ValueMember Value makes SelectedValue the enum
        /// value itself, so the binding writes an enum back to the property.
        /// </summary>
        private void AddOptionControlByEnum(PropertyInfo pi, TableLayoutPanel table)
        {
            Type enumType = pi.PropertyType;
            string propertyDisp = GalnoZo.PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            propertyLab.Dock = DockStyle.Fill;

            List<EnumItem> list = new List<EnumItem>();
            Array array = System.Enum.GetValues(enumType);
            foreach (var item in array)
            {
                // The display name is looked up on the enum field named by the value's ToString.
                string disp = PubClass.GetItemDispName(enumType.GetField(item.ToString()));
                if (string.IsNullOrEmpty(disp))
                {
                    disp = item.ToString();
                }
                list.Add(new EnumItem(disp, item));
            }
            ComboBox cb = new ComboBox();
            cb.DataSource = list;
            cb.DisplayMember = "Text";
            cb.ValueMember = "Value";
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(cb, 0, table.RowStyles.Count - 1);
            cb.Dock = DockStyle.Fill;
            // Bound once the combo is on the table, as the other combos are: bound before, the
            // first value set on it is lost when its list is filled.
            cb.DataBindings.Add("SelectedValue", this.source, pi.Name, true);
        }

        /// <summary>
        /// Offers objects of the attribute's MemberType, gathered by the recursive GetBaseList from
        /// every list of that name under RootConfig. With IsNone set and at least one entry, a
        /// clone of the first entry renamed None is put at the top, which needs the entries to
        /// implement iClone. A string property is bound through SelectedValue and stores the
        /// ValueMember value; any other property type is bound through SelectedItem and stores the
        /// chosen object itself.
        /// </summary>
        private void AddSingleControlByBaseList(System.Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            DormeTia.SingleFromListAttribute listAttribute = (DormeTia.SingleFromListAttribute)at;
            string propertyDisp = PubClass.GetItemDispName(pi);
            Type memberType = listAttribute.MemberType;
            System.Collections.IList DataList = new System.Collections.ArrayList();
            GetBaseList(this.RootConfig, memberType, listAttribute.PropertyName, DataList);
            if (listAttribute.IsNone && DataList.Count > 0)
            {
                iClone firstOption = ((iClone)DataList[0]);
                iClone none = (iClone)firstOption.Clone();
                none.Name = "None";
                DataList.Insert(0, none);
            }

            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            ComboBox cb = new ComboBox();
            cb.DataSource = DataList;
            cb.DisplayMember = listAttribute.DisplayMember;
            cb.ValueMember = listAttribute.ValueMember;
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(cb, 0, table.RowStyles.Count - 1);
            cb.Dock = DockStyle.Fill;
            if (pi.PropertyType == typeof(string))
            {
                cb.DataBindings.Add("SelectedValue", this.source, pi.Name, true);
            }
            else
            {
                cb.DataBindings.Add("SelectedItem", this.source, pi.Name, true);
            }
        }

        /// <summary>
        /// Check list of objects gathered the same way as in AddSingleControlByBaseList. Its Tag is
        /// bound to source.DataSource, which is Config itself rather than the BindingSource. The
        /// list and its members are attached only when it has entries, and an exception thrown
        /// while setting DataSource is caught and ignored.
        /// </summary>
        private void AddMultipleControlByBaseList(System.Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            DormeTia.MultipleFromListAttribute listAttribute = (DormeTia.MultipleFromListAttribute)at;
            string propertyDisp = PubClass.GetItemDispName(pi);
            Type memberType = listAttribute.MemberType;

            System.Collections.IList DataList = new System.Collections.ArrayList();
            GetBaseList(this.RootConfig, memberType, listAttribute.PropertyName, DataList);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;
            CheckBoxList cb = new CheckBoxList();
            cb.Width = 200;
            cb.Height = 200;
            cb.DataBindings.Add("Tag", this.source.DataSource, pi.Name, true);
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(cb, 0, table.RowStyles.Count - 1);
            if (DataList != null && DataList.Count > 0)
            {
                try
                {
                    cb.DataSource = DataList;
                }
                catch (Exception) { }
                cb.DisplayMember = listAttribute.DisplayMember;
                cb.ValueMember = listAttribute.ValueMember;
            }
            cb.CheckOnClick = true;
            cb.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Check group for picking several enum values: the control is given the enum type and
        /// HideZero from the attribute and is bound through Tag.
        /// </summary>
        private void AddMultipleByEnum(System.Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            DormeTia.MultipleFromEnumAttribute enumAttribute = at as DormeTia.MultipleFromEnumAttribute;
            string propertyDisp = PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            propertyLab.Dock = DockStyle.Fill;

            CheckGroupByEnum panel = new CheckGroupByEnum();
            panel.HideZero = enumAttribute.HideZero;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.EnumItem = pi.PropertyType;
            panel.DataBindings.Add("Tag", this.source, pi.Name, true);
            table.Controls.Add(panel, 0, table.RowStyles.Count - 1);
            panel.AutoSize = true;
            panel.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Radio group for a plain enum, bound through Tag; unlike the check group it is not given
        /// the enum type here.
        /// </summary>
        private void AddSingleControlByEnum(PropertyInfo pi, TableLayoutPanel table)
        {
            string propertyDisp = PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            propertyLab.Dock = DockStyle.Fill;

            RadioGroupByEnum panel = new RadioGroupByEnum();
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.DataBindings.Add("Tag", this.source, pi.Name, true);
            table.Controls.Add(panel, 0, table.RowStyles.Count - 1);
            panel.AutoSize = true;
            panel.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// A checkbox carries its own caption, so this row has no separate label. For
        /// DrawingZZeroAtWorkpieceTop and DrawingZZeroAtAbsoluteOrigin on ProgramBillTemplateConfig
        /// the binding writes on every click instead of on validation, and after each successful
        /// write ResetBindings makes every control bound to source re-read the object straight
        /// away. All other checkboxes write when they validate.
        /// </summary>
        private void AddCheckControl(PropertyInfo pi, TableLayoutPanel table)
        {
            string propertyDisp = PubClass.GetItemDispName(pi);
            CheckBox ck = new CheckBox();
            ck.Text = propertyDisp;
            bool updateDS = (this.Config is ProgramBillTemplateConfig) && (pi.Name == nameof(ProgramBillTemplateConfig.DrawingZZeroAtWorkpieceTop) || pi.Name == nameof(ProgramBillTemplateConfig.DrawingZZeroAtAbsoluteOrigin));
            var bind = new Binding("Checked", this.source, pi.Name, true, updateDS ? DataSourceUpdateMode.OnPropertyChanged : DataSourceUpdateMode.OnValidation);
            if (updateDS)
            {
                bind.BindingComplete += (sender, args) =>
                {
                    if (args.BindingCompleteContext == BindingCompleteContext.DataSourceUpdate
                        && args.BindingCompleteState == BindingCompleteState.Success)
                        source.ResetBindings(false);
                };
            }
            ck.DataBindings.Add(bind);
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(ck, 0, table.RowStyles.Count - 1);
            ck.Padding = new Padding(0, 5, 0, 0);
            ck.AutoSize = true;
        }

        /// <summary>
        /// Picture box bound to the Image property plus a Select button in column 1 that keeps the
        /// picture box in Tag.
        /// </summary>
        private void AddPictureBoxControl(PropertyInfo pi, TableLayoutPanel table)
        {
            string propertyDisp = PubClass.GetItemDispName(pi);
            Label propertyLab = new Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            propertyLab.Dock = DockStyle.Fill;

            PictureBox pb = new PictureBox();
            pb.DataBindings.Add("Image", this.source, pi.Name, true);
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(pb, 0, table.RowStyles.Count - 1);
            pb.Width = 200;
            pb.Height = 200;
            pb.SizeMode = PictureBoxSizeMode.Zoom;
            pb.Dock = DockStyle.Fill;

            Button button = new Button();
            button.Name = "Select";
            button.Text = ConfigFormRes.Select;
            button.Width = 150;
            button.Height = 32;
            button.Click += SelectPictureButton_Click;
            table.Controls.Add(button, 1, table.RowStyles.Count - 1);
            resources.ApplyResources(button, button.Name);
            button.Tag = pb;
        }

        /// <summary>
        /// Loads the chosen file into the picture box and writes it to the property at once with
        /// WriteValue, rather than waiting for the binding's validation-time update. Images wider
        /// or taller than 200 pixels go through ResizeImage with a 200 by 200 limit: 640 by 480 is
        /// resized, 150 by 200 is used as is. Errors are shown with their stack trace.
        /// </summary>
        private void SelectPictureButton_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            PictureBox pb = (PictureBox)button.Tag;
            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "Image Files(*.PNG;*.BMP;*.JPG;*.GIF)|*.PNG;*.BMP;*.JPG;*.GIF|" + "All files (*.*)|*.*";
            if (open.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    System.Drawing.Image image = System.Drawing.Image.FromFile(open.FileName);
                    if (image != null)
                    {
                        if (image.Width > 200 | image.Height > 200)
                        {
                            pb.Image = PubClass.ResizeImage(image, 200, 200);
                        }
                        else
                        {
                            pb.Image = image;
                        }
                        pb.DataBindings[0].WriteValue();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Default editor: a bound text box with an empty red label beside it in column 1. The pair
        /// is registered in TextBoxLabels and the box gets TextBox_Validating, which writes its
        /// messages into that label.
        /// </summary>
        private void AddTextBox(PropertyInfo pi, TableLayoutPanel table)
        {
            string propertyDisp = PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;

            TextBox textBox = new TextBox();
            textBox.DataBindings.Add("Text", this.source, pi.Name, true);
            textBox.Validating += TextBox_Validating;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(textBox, 0, table.RowStyles.Count - 1);
            textBox.Dock = DockStyle.Fill;

            propertyLab = new System.Windows.Forms.Label();
            propertyLab.ForeColor = Color.Red;
            TextBoxLabels.Add(textBox, propertyLab);
            table.Controls.Add(propertyLab, 1, table.RowStyles.Count - 1);
            propertyLab.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Checks a text box from AddTextBox before its binding writes the value. The bound object
        /// is the BindingSource's current item, and the property is found by the binding's field
        /// name. At most one type check runs, in this order: StockValue on
        /// ProgramMachiningTypeConfig, int, double, Point, and only for other types
        /// NotAllowNothing. A Regex attribute is then checked on top. Setting e.Cancel keeps focus
        /// in the box and makes ValidateChildren return false, which blocks OK.
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            Binding bind = tb.DataBindings["Text"];
            BindingSource bs = (BindingSource)bind.DataSource;
            object boundObject = bs.Current;
            string fieldName = bind.BindingMemberInfo.BindingField;
            Type dataType = boundObject.GetType().GetProperty(fieldName).PropertyType;
            Attribute notAllowNothing = Attribute.GetCustomAttribute(boundObject.GetType().GetProperty(fieldName), typeof(DormeTia.NotAllowNothingAttribute));
            Attribute regexAttribute = Attribute.GetCustomAttribute(boundObject.GetType().GetProperty(fieldName), typeof(DormeTia.RegexAttribute));
            bool isValid = false;
            if (boundObject is GalnoZo.Config.ProgramBill.ProgramMachiningTypeConfig && fieldName == nameof(GalnoZo.Config.ProgramBill.ProgramMachiningTypeConfig.StockValue))
            {
                // The stock value is a range written as text; TryParseStockValue decides whether
                // it is valid, and on failure the label shows a fixed hint with sample ranges.
                isValid = GalnoZo.Config.ProgramBill.ProgramMachiningTypeConfig.TryParseStockValue(tb.Text.Trim(), out _, out _, out _);
                TextBoxLabels[tb].Text = isValid ? "" : "请输入有效范围，如 0.15-0.2 或 -0.02--0.01";
                e.Cancel = !isValid;
            }
            else if (dataType == typeof(int))
            {
                int value;
                // int.TryParse under the current culture, so 12 passes while 1.5 and an empty box
                // fail.
                isValid = int.TryParse(tb.Text.Trim(), out value);
                if (!isValid)
                {
                    TextBoxLabels[tb].Text = ConfigFormRes.Value_validation_failed;
                }
                else
                {
                    TextBoxLabels[tb].Text = "";
                }
                e.Cancel = !isValid;
            }
            else if (dataType == typeof(double))
            {
                double value;
                // double.TryParse follows the current culture's decimal and group separators, so
                // the same text can be read differently on machines with different settings.
                isValid = double.TryParse(tb.Text.Trim(), out value);
                if (!isValid)
                {
                    TextBoxLabels[tb].Text = ConfigFormRes.Value_validation_failed;
                }
                else
                {
                    TextBoxLabels[tb].Text = "";
                }
                e.Cancel = !isValid;
            }
            else if (dataType == typeof(System.Drawing.Point))
            {
                // Accepts two unsigned integers separated by a comma and exactly one space: 10, 20
                // matches, while 10,20 and -1, 2 do not.
                string regS = @"^\d+, \d+$";
                Regex regex = new Regex(regS);
                bool isPoint = regex.IsMatch(tb.Text.Trim());
                if (!(isPoint))
                {
                    TextBoxLabels[tb].Text = ConfigFormRes.Value_validation_failed;
                    e.Cancel = isPoint;
                }
                else
                {
                    TextBoxLabels[tb].Text = "";
                }
            }
            else if (notAllowNothing != null)
            {
                // Reached only for types not handled above, so NotAllowNothing has no effect on
                // int, double, Point or StockValue properties. Text made only of spaces counts as
                // empty.
                if (string.IsNullOrEmpty(tb.Text.Trim()))
                {
                    TextBoxLabels[tb].Text = ConfigFormRes.The_value_cannot_be_empty;
                    e.Cancel = true;
                }
                else
                {
                    TextBoxLabels[tb].Text = "";
                }
            }
            // Runs after the type check and overwrites its label text. The pattern is the
            // attribute's ToString() text, and Match is unanchored, so the first match anywhere is
            // taken: with a pattern such as \d+, 12ab is cut to 12 in the box, reported and
            // cancelled, and the user must leave the box again to accept it. A full match clears
            // the label but leaves any e.Cancel set above.
            if (regexAttribute != null)
            {
                string Strsource = tb.Text.Trim();
                string reg = regexAttribute.ToString();
                Regex _regex = new Regex(reg);
                Match m = _regex.Match(Strsource);
                if (m.Success)
                {
                    if (m.Value.Length != Strsource.Length)
                    {
                        tb.Text = m.Value;
                        TextBoxLabels[tb].Text = ConfigFormRes.Value_validation_failed;
                        e.Cancel = true;
                    }
                    else
                    {
                        TextBoxLabels[tb].Text = "";
                    }
                }
                else
                {
                    TextBoxLabels[tb].Text = ConfigFormRes.Value_validation_failed;
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Numeric editor whose range, step, separators and decimals come from
        /// IntegerDoubleRangeAttribute, converted to decimal, with the property bound to Value.
        /// Minimum is set before Maximum; NumericUpDown raises Maximum to any Minimum above it, and
        /// the following line then sets the intended Maximum.
        /// </summary>
        private void AddNumericUpDown(System.Attribute at, PropertyInfo pi, TableLayoutPanel table)
        {
            DormeTia.IntegerDoubleRangeAttribute rangeAttribute = (DormeTia.IntegerDoubleRangeAttribute)at;
            string propertyDisp = PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;
            NumericUpDown n = new NumericUpDown();
            n.Minimum = (decimal)rangeAttribute.Minimun;
            n.Maximum = (decimal)rangeAttribute.Maximum;
            n.Increment = (decimal)rangeAttribute.Increment;
            n.ThousandsSeparator = rangeAttribute.ThousandsSeparator;
            n.DecimalPlaces = rangeAttribute.DecimalPlaces;
            n.DataBindings.Add("Value", this.source, pi.Name, true);
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(n, 0, table.RowStyles.Count - 1);
            n.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Shows a track bar's value in the label held in its Tag.
        /// </summary>
        private void TrackBar_Scroll(object sender, EventArgs e)
        {
            TrackBar trackBar = sender as TrackBar;
            Label label = trackBar.Tag as Label;
            label.Text = trackBar.Value.ToString();
        }

        /// <summary>
        /// Bound path text box with a Select button in column 1 that keeps the box in Tag.
        /// </summary>
        private void AddFilePath(PropertyInfo pi, TableLayoutPanel table)
        {
            string propertyDisp = PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;
            TextBox textBox = new TextBox();
            textBox.DataBindings.Add("Text", this.source, pi.Name, true);
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(textBox, 0, table.RowStyles.Count - 1);
            textBox.Dock = DockStyle.Fill;
            Button button = new Button();
            button.Name = "SelectFile";
            button.Text = ConfigFormRes.Select;
            button.Width = 100;
            button.Height = 24;
            button.Click += SelectFilePathButton_Click;
            table.Controls.Add(button, 1, table.RowStyles.Count - 1);
            button.Tag = textBox;
        }

        /// <summary>
        /// Starts in the base path from GetBaseParentPath and stores the chosen file with every
        /// occurrence of that base path removed, so a file under it is kept relative: with base X,
        /// X\cfg\a.xml becomes \cfg\a.xml. Text set from code is not yet in the property; focusing
        /// the box lets the binding write it when the box next validates.
        /// </summary>
        private void SelectFilePathButton_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            OpenFileDialog open = new OpenFileDialog();
            open.InitialDirectory = PubClass.GetBaseParentPath();
            if (open.ShowDialog() == DialogResult.OK)
            {
                TextBox tb = button.Tag as TextBox;
                tb.Text = open.FileName.Replace(PubClass.GetBaseParentPath(), "");
                tb.Focus();
            }
        }

        /// <summary>
        /// Same layout as AddFilePath, for folders.
        /// </summary>
        private void AddFolderPath(PropertyInfo pi, TableLayoutPanel table)
        {
            string propertyDisp = PubClass.GetItemDispName(pi);
            System.Windows.Forms.Label propertyLab = new System.Windows.Forms.Label();
            propertyLab.Text = propertyDisp;
            propertyLab.Padding = new Padding(0, 5, 0, 0);
            propertyLab.AutoSize = true;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(propertyLab, 0, table.RowStyles.Count - 1);
            table.Dock = DockStyle.Fill;
            TextBox textBox = new TextBox();
            textBox.DataBindings.Add("Text", this.source, pi.Name, true);
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(textBox, 0, table.RowStyles.Count - 1);
            textBox.Dock = DockStyle.Fill;
            Button button = new Button();
            button.Name = "SelectFolder";
            button.Text = ConfigFormRes.Select;
            button.Width = 100;
            button.Height = 24;
            button.Click += FolderPahtButton_Click;
            table.Controls.Add(button, 1, table.RowStyles.Count - 1);
            button.Tag = textBox;
        }

        /// <summary>
        /// Opens at the folder already in the box when that folder exists. Unlike the file picker,
        /// the chosen folder is stored as a full path; the box gets focus so validation later
        /// writes it.
        /// </summary>
        private void FolderPahtButton_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            TextBox tb = button.Tag as TextBox;
            FolderBrowserDialog open = new FolderBrowserDialog();
            if (Directory.Exists(tb.Text))
            {
                open.SelectedPath = tb.Text;
            }
            if (open.ShowDialog() == DialogResult.OK)
            {
                tb.Text = open.SelectedPath;
                tb.Focus();
            }
        }

        /// <summary>
        /// 通过配置文件，反射出属性链接的属性值
        /// </summary>
        /// <param name="o">主对象，从主对象查找</param>
        /// <param name="t">泛型的类型</param>
        /// <param name="propertyName">属性名称</param>
        /// <param name="DataList">返回结果</param>
        private void GetBaseList(object o, Type t, string propertyName, System.Collections.IList DataList)
        {
            // Walks the object graph below o and appends to DataList every non-null item of each
            // list property named propertyName whose first type argument is exactly t.
            // Non-matching properties are entered when they have a setter and are an IList or a
            // non-generic class other than string or Image, a list being entered item by item. A
            // matching property is not entered. An exception is shown in a message box and ends
            // the walk at that level, keeping the items found so far.
            if (o == null)
            {
                return;
            }
            try
            {
                PropertyInfo[] propertys = o.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (var property in propertys)
                {
                    // Write-only and indexed properties cannot be read with GetValue(o), so they
                    // are skipped.
                    if (property.GetGetMethod() == null)
                        continue;

                    if (property.GetIndexParameters().Length != 0)
                        continue;

                    Type PropertyType = property.PropertyType;
                    // The element type must equal t exactly; lists of a subclass of t or of its
                    // base type do not match.
                    if (property.Name == propertyName && PropertyType.IsGenericType && PropertyType.GenericTypeArguments[0] == t)
                    {
                        IList list = property.GetValue(o) as IList;
                        if (list != null)
                        {
                            foreach (var item in list)
                            {
                                if (item != null)
                                {
                                    DataList.Add(item);
                                }
                            }
                        }
                    }
                    else if (property.GetSetMethod() != null && (typeof(IList).IsAssignableFrom(PropertyType) || (PropertyType.IsClass && !PropertyType.IsGenericType)) && PropertyType != typeof(string) && !typeof(Image).IsAssignableFrom(PropertyType))
                    {
                        // Generic List properties pass the IList test and are entered item by
                        // item; generic classes that are not IList, and read-only properties, are
                        // never entered.
                        var propertyValue = property.GetValue(o);
                        var valueList = propertyValue as IList;
                        if (valueList != null)
                        {
                            foreach (var item in valueList)
                            {
                                GetBaseList(item, t, propertyName, DataList);
                            }
                        }
                        else
                        {
                            GetBaseList(propertyValue, t, propertyName, DataList);
                        }
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(this, ex.GetBaseException().ToString()); }
        }

        /// <summary>
        /// String variant used by SingleFromStrings: reads the property named propertyName on o,
        /// turns its value into text with ToString and splits it on semicolons and commas into
        /// DataItems. It never returns null; a null object, a missing property or a null value
        /// gives an empty list. removeEmpty decides whether empty pieces, as from ;; or a trailing
        /// comma, are kept.
        /// </summary>
        private List<DataItem> GetBaseList(object o, string propertyName, bool removeEmpty)
        {
            List<DataItem> list = new List<DataItem>();
            if (o == null)
            {
                return list;
            }
            PropertyInfo[] propertys = o.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var property in propertys)
            {
                if (property.Name == propertyName)
                {
                    var propertyValue = property.GetValue(o);
                    if (propertyValue != null)
                    {
                        string value = propertyValue.ToString();
                        string[] items;
                        if (removeEmpty)
                        {
                            items = value.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries);
                        }
                        else
                        {
                            items = value.Split(new string[] { ";", "," }, StringSplitOptions.None);
                        }
                        foreach (var item in items)
                        {
                            list.Add(new DataItem(item));
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the first TableLayoutPanel already on the page. Otherwise it adds one with two
        /// fixed columns, 600 pixels for labels and editors and 200 for helper buttons, 800 wide in
        /// all, with AutoSize off, which is why EnsureTableHeight must size it.
        /// </summary>
        private TableLayoutPanel GetTable(TabPage tabPage)
        {
            foreach (Control c in tabPage.Controls)
            {
                if (c is TableLayoutPanel table)
                    return table;
            }
            TableLayoutPanel Table = new TableLayoutPanel()
            {
                ColumnCount = 2,
                Location = new System.Drawing.Point(5, 5),
                Width = 800,
                TabIndex = 1,
                AutoSize = false
            };
            Table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 600f));
            Table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200f));

            tabPage.Controls.Add(Table);
            return Table;
        }

        /// <summary>
        /// Picks the attribute text for the exact current UI culture name: zh-CN gets Chinese,
        /// en-US and en get English, ja gets Japanese, and any other name, such as en-GB or ja-JP,
        /// gets DefaultLanguage. Without the attribute the member's own ToString() is returned.
        /// </summary>
        private string GetConfigTypeDispName(MemberInfo member)
        {
            DormeTia.ConfigTypeAttribute attribute = Attribute.GetCustomAttribute(member, typeof(DormeTia.ConfigTypeAttribute)) as DormeTia.ConfigTypeAttribute;
            if (attribute == null)
            {
                return member.ToString();
            }
            string language;
            switch (System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    language = attribute.ChineseLanguage;
                    break;
                case "en-US":
                    language = attribute.EnglishLanguage;
                    break;
                case "en":
                    language = attribute.EnglishLanguage;
                    break;
                case "ja":
                    language = attribute.JapaneseLanguage;
                    break;
                default:
                    language = attribute.DefaultLanguage;
                    break;
            }
            return language;
        }

        /// <summary>
        /// Builds a sub-tab's controls the first time it is selected; LoadPropertyData ignores
        /// pages already built.
        /// </summary>
        private void tcSub_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tcSub.SelectedIndex > -1)
            {
                TabPage tabPage = this.tcSub.TabPages[this.tcSub.SelectedIndex];
                LoadPropertyData(tabPage);
            }
        }

        /// <summary>
        /// Same lazy build for the list tabs under the library page.
        /// </summary>
        private void tcSubLibrary_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tcSubLibrary.SelectedIndex > -1)
            {
                TabPage tabPage = this.tcSubLibrary.TabPages[this.tcSubLibrary.SelectedIndex];
                AddDataGridView(tabPage);
            }
        }

        /// <summary>
        /// Gives each list property a tab whose Tag is its PropertyInfo and whose name is tp plus
        /// the display name with whitespace removed. Lists marked XmlIgnore go under tcSubLibrary,
        /// all others become top-level tabs. The library page is not in tcMain after
        /// InitializeComponent, so it is added when the first such list appears. Last, the grid of
        /// the selected main tab is built, for when that tab is already a list tab and no selection
        /// change will fire.
        /// </summary>
        private void LoadListItem(List<PropertyInfo> list)
        {
            foreach (var item in list)
            {
                string propertyDisp = PubClass.GetItemDispName(item);
                TabPage tab = new TabPage();
                tab.Tag = item;
                tab.Text = propertyDisp;
                tab.Name = "tp" + PubClass.Replace(@"\s+", propertyDisp, "");
                Attribute xmlIgnore = Attribute.GetCustomAttribute(item, typeof(System.Xml.Serialization.XmlIgnoreAttribute));
                if (xmlIgnore != null)
                {
                    if (!this.tcMain.Contains(tpAttributesLibrary))
                    {
                        this.tcMain.Controls.Add(tpAttributesLibrary);
                    }
                    this.tcSubLibrary.TabPages.Add(tab);
                }
                else
                {
                    this.tcMain.TabPages.Add(tab);
                }
            }
            if (this.tcMain.SelectedIndex >= 0)
            {
                TabPage tabPage = this.tcMain.TabPages[this.tcMain.SelectedIndex];
                // The attributes and library pages carry no PropertyInfo in Tag, so only a real
                // list tab is built here.
                if (tabPage != this.tpMainAttributes && tabPage != this.tpAttributesLibrary && tabPage.Tag is PropertyInfo)
                {
                    AddDataGridView(tabPage);
                }
            }
        }

        private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // On the library page, builds the grid of the sub-tab selected inside it; any other
            // page goes straight to AddDataGridView, which returns at once for pages without a
            // PropertyInfo, such as the attributes page.
            if (this.tcMain.SelectedIndex >= 0)
            {
                TabPage tabPage = this.tcMain.TabPages[this.tcMain.SelectedIndex];
                if (tabPage == this.tpAttributesLibrary)
                {
                    if (this.tcSubLibrary.SelectedIndex > -1)
                    {
                        tabPage = this.tcSubLibrary.TabPages[this.tcSubLibrary.SelectedIndex];
                        AddDataGridView(tabPage);
                    }
                }
                else
                {
                    AddDataGridView(tabPage);
                }
            }
        }

        private void AddDataGridView(TabPage tabPage)
        {
            // Builds a list tab once: a grid over the list value on Config and a right-hand panel
            // of buttons that all share one ControlData holding the list, its element type, the
            // grid and any Callback attribute. The element type comes from the list object's
            // runtime generic argument. Lists marked XmlIgnore are shown read-only, in green, with
            // double-click editing removed and the button panel disabled.
            PropertyInfo pi = (PropertyInfo)tabPage.Tag;
            if (pi == null)
            {
                return;
            }

            if (InitedPages.IndexOf(tabPage) > -1)
                return; 
            InitedPages.Add(tabPage);
               
            Attribute xmlIgnore = Attribute.GetCustomAttribute(pi, typeof(System.Xml.Serialization.XmlIgnoreAttribute));
            CallbackAttribute callback = (CallbackAttribute)Attribute.GetCustomAttribute(pi, typeof(CallbackAttribute));
            IList list = (IList)pi.GetValue(this.Config);
            Type type = list.GetType().GetGenericArguments()[0];

            DataGridView dataGridView = this.GetDataGrid(list, type);
            dataGridView.CellDoubleClick += DataGrid_CellDoubleClick;
            dataGridView.CurrentCellChanged += DataGrid_CurrentCellChanged; ;
            // Both events run the same handler, so the buttons follow row selection as well as the
            // current cell.
            dataGridView.SelectionChanged += DataGrid_CurrentCellChanged;
            tabPage.Controls.Add(dataGridView);
            dataGridView.Dock = DockStyle.Fill;

            // Buttons listed here need a selected row and start disabled;
            // DataGrid_CurrentCellChanged finds them through the grid's Tag. Add and Import are
            // left out and work with no selection.
            List<Button> btns = new List<Button>();
            dataGridView.Tag = btns;
            Panel panel = new Panel();
            panel.Width = 180;
            panel.BorderStyle = BorderStyle.FixedSingle;
            tabPage.Controls.Add(panel);
            panel.Dock = DockStyle.Right;
            ControlData controlData = new ControlData(list, type, dataGridView, callback);
            if (xmlIgnore != null)
            {
                dataGridView.ForeColor = Color.Green;
                dataGridView.CellDoubleClick -= DataGrid_CellDoubleClick;
                panel.Enabled = false;
            }

            // Buttons stack at x 10 about 40 pixels apart, and Button_Click picks the action from
            // the Name string, so each name must match its case in that switch. ApplyResources
            // runs after Text is set, so any resource entries stored under the same name take
            // precedence.
            Button button = new Button();
            button.Width = 150;
            button.Height = 34;
            button.Location = new System.Drawing.Point(10, 10);
            button.Text = ConfigFormRes.Add;
            button.Name = "Add";
            button.Tag = controlData;
            button.Click += Button_Click;
            resources.ApplyResources(button, button.Name);
            panel.Controls.Add(button);

            button = new Button();
            button.Width = 150;
            button.Height = 34;
            button.Location = new System.Drawing.Point(10, 52);
            button.Text = ConfigFormRes.Change;
            button.Name = "Change";
            button.Tag = controlData;
            button.Click += Button_Click;
            button.Enabled = false;
            resources.ApplyResources(button, button.Name);
            panel.Controls.Add(button);
            btns.Add(button);

            button = new Button();
            button.Width = 150;
            button.Height = 34;
            button.Location = new System.Drawing.Point(10, 92);
            button.Text = ConfigFormRes.Copy;
            button.Name = "Copy";
            button.Tag = controlData;
            button.Click += Button_Click;
            button.Enabled = false;
            resources.ApplyResources(button, button.Name);
            panel.Controls.Add(button);
            btns.Add(button);

            button = new Button();
            button.Width = 150;
            button.Height = 34;
            button.Location = new System.Drawing.Point(10, 132);
            button.Text = ConfigFormRes.Delete;
            button.Name = "Delete";
            button.Tag = controlData;
            button.Click += Button_Click;
            button.Enabled = false;
            resources.ApplyResources(button, button.Name);
            panel.Controls.Add(button);
            btns.Add(button);

            button = new Button();
            button.Width = 150;
            button.Height = 34;
            button.Location = new System.Drawing.Point(10, 172);
            button.Text = ConfigFormRes.Import;
            button.Name = "Import";
            button.Tag = controlData;
            button.Click += Button_Click;
            resources.ApplyResources(button, button.Name);
            panel.Controls.Add(button);

            button = new Button();
            button.Width = 150;
            button.Height = 34;
            button.Location = new System.Drawing.Point(10, 212);
            button.Text = ConfigFormRes.Export;
            button.Name = "Export";
            button.Tag = controlData;
            button.Click += Button_Click;
            button.Enabled = false;
            resources.ApplyResources(button, button.Name);
            panel.Controls.Add(button);
            btns.Add(button);

            button = new Button();
            button.Width = 150;
            button.Height = 34;
            button.Location = new System.Drawing.Point(10, 252);
            button.Text = ConfigFormRes.Up;
            button.Name = "Up";
            button.Tag = controlData;
            button.Click += Button_Click;
            button.Enabled = false;
            resources.ApplyResources(button, button.Name);
            panel.Controls.Add(button);
            btns.Add(button);

            button = new Button();
            button.Width = 150;
            button.Height = 34;
            button.Location = new System.Drawing.Point(10, 292);
            button.Text = ConfigFormRes.Down;
            button.Name = "Down";
            button.Tag = controlData;
            button.Click += Button_Click;
            button.Enabled = false;
            resources.ApplyResources(button, button.Name);
            panel.Controls.Add(button);
            btns.Add(button);

            button = new Button();
            button.Width = 150;
            button.Height = 34;
            button.Location = new System.Drawing.Point(10, 332);
            button.Text = ConfigFormRes.Batch_Modify;
            button.Name = "BatchModify";
            button.Tag = controlData;
            button.Click += Button_Click;
            button.Enabled = false;
            resources.ApplyResources(button, button.Name);
            panel.Controls.Add(button);
            btns.Add(button);

            // Only standard material spec lists get the batch generator.
            if (type == typeof(StandardMaterialSpecConfig))
            {
                button = new Button();
                button.Width = 150;
                button.Height = 34;
                button.Location = new System.Drawing.Point(10, 372);
                button.Text = ConfigFormRes.Batch_Generate_Spec;
                button.Name = "BatchGenerateSpec";
                button.Tag = controlData;
                button.Click += Button_Click;
                resources.ApplyResources(button, button.Name);
                panel.Controls.Add(button);
            }

            // A Callback attribute on the list property adds a button that loads items from its
            // delegate.
            if (callback is object)
            {
                button = new Button();
                button.Width = 150;
                button.Height = 34;
                button.Location = new System.Drawing.Point(10, 372);
                button.Text = ConfigFormRes.Load_Data;
                button.Name = "LoadDefaultData";
                button.Tag = controlData;
                button.Click += Button_Click;
                resources.ApplyResources(button, button.Name);
                panel.Controls.Add(button);
            }

            // 电极图纸视图 / 装配图纸标签 — 图形化位置设计器
            if (type == typeof(GalnoZo.Config.ViewLable) ||
                type == typeof(GalnoZo.Config.ElectrodeDrawings.ElectrodeAssemblyLabel))
            {
                // ApplyResources is not called for this button, so its text stays as set here.
                button = new Button();
                button.Width = 150;
                button.Height = 34;
                button.Location = new System.Drawing.Point(10, 412);
                button.Text = "🎨 设计位置";
                button.Name = "DesignPosition";
                button.Tag = controlData;
                button.Click += Button_Click;
                panel.Controls.Add(button);
            }
        }

        /// <summary>
        /// Enables the selection-dependent buttons while at least one full row is selected and
        /// disables them otherwise.
        /// </summary>
        private void DataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            List<Button> btns = dgv.Tag as List<Button>;
            if (btns != null)
            {
                foreach (var item in btns)
                {
                    item.Enabled = dgv.SelectedRows.Count > 0;
                }
            }
        }

        /// <summary>
        /// Bound objects of the selected rows; when none are selected, the current row's object
        /// instead, so the actions still work on the row with the cursor.
        /// </summary>
        private List<object> GetSelectedItems(DataGridView dataGrid)
        {
            List<object> selected = new List<object>();
            foreach (DataGridViewRow row in dataGrid.SelectedRows)
            {
                if (row.DataBoundItem != null)
                {
                    selected.Add(row.DataBoundItem);
                }
            }

            if (selected.Count == 0 && dataGrid.CurrentRow != null)
            {
                selected.Add(dataGrid.CurrentRow.DataBoundItem);
            }

            return selected;
        }

        /// <summary>
        /// Values from min towards max in steps of step, with max appended last if the stepping
        /// misses it; steps below 1 count as 1. For example 100 to 250 by 50 gives 100, 150, 200,
        /// 250, and by 60 gives 100, 160, 220, 250. If min exceeds max the loop adds nothing and
        /// the result is only max: 300 to 200 gives 200.
        /// </summary>
        private List<int> GetSpecSeries(int min, int max, int step)
        {
            if (step < 1)
            {
                step = 1;
            }

            List<int> values = new List<int>();
            for (int value = min; value <= max; value += step)
            {
                values.Add(value);
            }

            if (values.Count == 0 || values[values.Count - 1] != max)
            {
                values.Add(max);
            }

            return values;
        }

        /// <summary>
        /// Double-click opens the editor for the current row. Header cells, with index -1, are
        /// ignored, as is the Enabled column of ProgramBillTableColumnConfig rows, so
        /// double-clicking that checkbox does not open the editor. The grid's DataSource is its
        /// BindingSource, which is the IList passed on as the sibling list.
        /// </summary>
        private void DataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGrid = sender as DataGridView;
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewCell cell = dataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (cell.OwningRow.DataBoundItem is GalnoZo.Config.ProgramBillTableColumnConfig && cell.OwningColumn.DataPropertyName == "Enabled")
            {
                return;
            }
            IList Items = dataGrid.DataSource as IList;
            ChangeConfig(dataGrid, Items);
        }

        /// <summary>
        /// Runs every list button, choosing the action from the button's Name; the ControlData in
        /// Tag supplies the list, its element type and the grid.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            string name = button.Name;
            ControlData controlData = (ControlData)button.Tag;
            switch (name)
            {
                case "Add":
                    // Add: edits a new instance of the element type, which needs a public
                    // parameterless constructor, in a nested form that shares RootConfig and has
                    // this Config as parent. For iClone items Count + 1 is appended to the default
                    // name and used as the ID: with 3 items and default name Tool the new item
                    // starts as Tool4 with ID 4. It joins the list only on OK.
                    ConfigForm frm = new ConfigForm();
                    frm.RootConfig = this.RootConfig;
                    frm.ParentConfig = this.Config;
                    frm.Config = Activator.CreateInstance(controlData.ItemType);
                    frm.Items = controlData.Items;
                    if (frm.Config is iClone)
                    {
                        iClone c = (iClone)frm.Config;
                        c.Name = string.Format("{0}{1}", c.Name, (controlData.Items.Count + 1).ToString());
                        c.ID = controlData.Items.Count + 1;
                    }
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        controlData.Items.Add(frm.Config);
                        BindingSource bs = (BindingSource)controlData.DataGrid.DataSource;
                        bs.ResetBindings(false);
                    }
                    break;
                case "Change":
                    ChangeConfig(controlData.DataGrid, controlData.Items);
                    break;
                case "BatchModify":
                    {
                        List<object> selectedItems = GetSelectedItems(controlData.DataGrid);
                        if (selectedItems.Count > 0)
                        {
                            // Batch modify: BatchModifyForm picks one property of the element type
                            // and a value, which is then set by reflection on each selected item.
                            BatchModifyForm formBatch = new BatchModifyForm(controlData.ItemType);
                            if (formBatch.ShowDialog(this) == DialogResult.OK)
                            {
                                PropertyInfo pi = formBatch.SelectedProperty;
                                object newValue = formBatch.NewValue;
                                foreach (var item in selectedItems)
                                {
                                    pi.SetValue(item, newValue);
                                }
                                BindingSource bs = (BindingSource)controlData.DataGrid.DataSource;
                                bs.ResetBindings(false);
                            }
                        }
                        break;
                    }
                case "BatchGenerateSpec":
                    {
                        // Batch generate: each length and width pair from the two series becomes a
                        // spec text length*width. Existing specs, trimmed, and the highest
                        // existing ID are collected first, and a pair already present, including
                        // one made earlier in this run, is skipped. New items take IDs upward from
                        // that highest ID and are named Standard plus the ID. With lengths 100 and
                        // 200, width 50, existing 100*50 and highest ID 7, 200*50 is added as
                        // Standard8 with ID 8 and one pair is skipped.
                        BatchGenerateSpecForm formSpec = new BatchGenerateSpecForm();
                        if (formSpec.ShowDialog(this) == DialogResult.OK)
                        {
                            List<int> lengthValues = GetSpecSeries(formSpec.LengthMin, formSpec.LengthMax, formSpec.LengthStep);
                            List<int> widthValues = GetSpecSeries(formSpec.WidthMin, formSpec.WidthMax, formSpec.WidthStep);
                            HashSet<string> existedSpecs = new HashSet<string>();
                            int maxID = 0;
                            foreach (var item in controlData.Items)
                            {
                                StandardMaterialSpecConfig c = item as StandardMaterialSpecConfig;
                                if (c != null)
                                {
                                    if (!string.IsNullOrEmpty(c.Spec))
                                    {
                                        existedSpecs.Add(c.Spec.Trim());
                                    }
                                    if (c.ID > maxID)
                                    {
                                        maxID = c.ID;
                                    }
                                }
                            }
                            int addCount = 0;
                            int skipCount = 0;
                            List<StandardMaterialSpecConfig> newItems = new List<StandardMaterialSpecConfig>();
                            foreach (int len in lengthValues)
                            {
                                foreach (int wid in widthValues)
                                {
                                    string spec = string.Format("{0}*{1}", len, wid);
                                    if (existedSpecs.Contains(spec))
                                    {
                                        skipCount++;
                                        continue;
                                    }
                                    existedSpecs.Add(spec);
                                    int newID = ++maxID;
                                    newItems.Add(new StandardMaterialSpecConfig
                                    {
                                        ID = newID,
                                        Name = string.Format("Standard{0}", newID),
                                        Spec = spec,
                                        MaterialReg = formSpec.MaterialReg,
                                        IsInventory = formSpec.IsInventory
                                    });
                                    addCount++;
                                }
                            }
                            foreach (var item in newItems)
                            {
                                controlData.Items.Add(item);
                            }
                            BindingSource bsSpec = (BindingSource)controlData.DataGrid.DataSource;
                            bsSpec.ResetBindings(false);
                            MessageBox.Show(string.Format(ConfigFormRes.Batch_generate_spec_result, addCount, skipCount), ConfigFormRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        break;
                    }
                case "Delete":
                    // Delete: asks for confirmation showing the number of items, then removes each
                    // selected object from the list.
                    List<object> deleteItems = GetSelectedItems(controlData.DataGrid);
                    if (deleteItems.Count > 0)
                    {
                        DialogResult dr = MessageBox.Show(string.Format(ConfigFormRes.Confirm_delete_selected, deleteItems.Count), ConfigFormRes.Prompt, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (dr != DialogResult.Yes)
                        {
                            break;
                        }
                        foreach (var item in deleteItems)
                        {
                            controlData.Items.Remove(item);
                        }
                        BindingSource bs = (BindingSource)controlData.DataGrid.DataSource;
                        bs.ResetBindings(false);
                    }
                    break;
                case "Copy":
                    // Copy: does nothing unless at least one selected item is iClone. Each copy is
                    // its source's own Clone, but its name is rebuilt from the default name of a
                    // fresh element instance plus the new ID, not from the source name; with
                    // default name Tool and next ID 6 the copy is Tool6.
                    List<object> copyItems = GetSelectedItems(controlData.DataGrid);
                    if (copyItems.Count > 0)
                    {
                        if (!copyItems.Any(i => i is iClone))
                        {
                            break;
                        }
                        iClone template = (iClone)Activator.CreateInstance(controlData.ItemType);
                        // Copies take IDs upwards from one past the larger of Count and the
                        // highest existing ID, one per copied item. With 5 items numbered 1 to 5,
                        // copying 2 gives IDs 6 and 7.
                        int nextID = Math.Max(controlData.Items.Count, controlData.Items.OfType<iClone>().Select(i => i.ID).DefaultIfEmpty(0).Max()) + 1;
                        foreach (var item in copyItems)
                        {
                            iClone source = item as iClone;
                            if (source == null)
                            {
                                continue;
                            }
                            iClone c = (iClone)source.Clone();
                            c.ID = nextID;
                            c.Name = string.Format("{0}{1}", template.Name, nextID);
                            controlData.Items.Add(c);
                            nextID++;
                        }
                        BindingSource bs = (BindingSource)controlData.DataGrid.DataSource;
                        bs.ResetBindings(false);
                    }
                    break;
                case "LoadDefaultData":
                    // Load defaults: Yes clears the list first, No appends to it, Cancel stops.
                    // The Callback attribute's delegate returns the items, which must form an
                    // IList.
                    DialogResult dialog = MessageBox.Show("Do you want to add after clearing the list?", "Information", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (dialog == DialogResult.Cancel)
                    {
                        break;
                    }
                    if (dialog == DialogResult.Yes)
                    {
                        controlData.Items.Clear();
                    }
                    CallbackAttribute callback = (CallbackAttribute)controlData.CallData;
                    var function = callback.GetDelegate();
                    if (function != null)
                    {
                        IList list = (IList)function();
                        foreach (var item in list)
                        {
                            controlData.Items.Add(item);
                        }
                        BindingSource bs = (BindingSource)controlData.DataGrid.DataSource;
                        bs.ResetBindings(false);
                    }
                    break;
                case "Import":
                    // Import: each chosen XML file goes through PubClass.Deserialize for the
                    // element type, and every non-null result is appended.
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.Filter = "xml File|*.xml";
                    openFileDialog.Multiselect = true;
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        string[] FileNames = openFileDialog.FileNames;
                        for (int i = 0; i < FileNames.Length; i++)
                        {
                            string file = FileNames[i];
                            object imported = PubClass.Deserialize(controlData.ItemType, file);
                            if (imported is object)
                            {
                                controlData.Items.Add(imported);
                            }
                        }
                        BindingSource bs = (BindingSource)controlData.DataGrid.DataSource;
                        bs.ResetBindings(false);
                    }
                    break;
                case "Export":
                    // Export: writes each selected iClone item into the chosen folder as its name
                    // followed by its ID and .xml, so Tool with ID 3 gives Tool3.xml. A Result of
                    // 0 counts as success, and the folder is passed to Process.Start when at least
                    // one file was written.
                    List<object> exportItems = GetSelectedItems(controlData.DataGrid);
                    if (exportItems.Count > 0)
                    {
                        FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                        if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                        {
                            string folderPath = folderBrowserDialog.SelectedPath;
                            int exportedCount = 0;
                            foreach (var item in exportItems)
                            {
                                iClone c = item as iClone;
                                if (c == null)
                                {
                                    continue;
                                }
                                string exportFile = Path.Combine(folderPath, c.Name + c.ID.ToString() + ".xml");
                                RunResult result = PubClass.Serialize(exportFile, item);
                                if (result.Result == 0)
                                {
                                    exportedCount++;
                                }
                            }
                            if (exportedCount > 0)
                            {
                                Process.Start(folderPath);
                            }
                        }
                    }
                    break;
                case "Up":
                    // Up: moves the current item one place earlier by removing and reinserting it,
                    // renumbers every item's ID from 1 in list order, and sets the position to the
                    // new index so the selection follows. With A, B, C, Up on C gives A, C, B with
                    // IDs 1, 2, 3; on the first row nothing moves but the IDs are still
                    // renumbered.
                    if (controlData.DataGrid.CurrentRow != null)
                    {
                        object currentItem = controlData.DataGrid.CurrentRow.DataBoundItem;
                        IList items = (IList)controlData.DataGrid.DataSource;
                        int index = items.IndexOf(currentItem);
                        if (index > 0)
                        {
                            index = index - 1;
                            items.Remove(currentItem);
                            items.Insert(index, currentItem);
                        }
                        int id = 1;
                        foreach (var item in items)
                        {
                            iClone temp = item as iClone;
                            temp.ID = id;
                            id++;
                        }
                        BindingSource bs = (BindingSource)controlData.DataGrid.DataSource;
                        bs.Position = index;
                    }
                    break;
                case "Down":
                    // Down: the mirror of Up, moving the current item one place later unless it is
                    // already last, with the same renumbering.
                    if (controlData.DataGrid.CurrentRow != null)
                    {
                        object currentItem = controlData.DataGrid.CurrentRow.DataBoundItem;
                        IList items = (IList)controlData.DataGrid.DataSource;
                        int index = items.IndexOf(currentItem);
                        if (index < items.Count - 1)
                        {
                            index = index + 1;
                            items.Remove(currentItem);
                            items.Insert(index, currentItem);
                        }
                        int id = 1;
                        foreach (var item in items)
                        {
                            iClone temp = item as iClone;
                            temp.ID = id;
                            id++;
                        }
                        BindingSource bs = (BindingSource)controlData.DataGrid.DataSource;
                        bs.Position = index;
                    }
                    break;

                case "DesignPosition":
                    // 电极图纸视图 / 装配图纸标签 — 图形化位置设计
                    if (this.Config is GalnoZo.Config.ElectrodeDrawingConfig electrodeConfig)
                    {
                        // Only acts when this form edits an ElectrodeDrawingConfig; the designer
                        // gets that config and the list cast to its concrete List type, and the
                        // grid is repainted after OK.
                        var designer = new GalnoZo.Config.ElectrodeDrawings.LabelPositionDesignerForm();
                        if (controlData.ItemType == typeof(GalnoZo.Config.ViewLable))
                            designer.SetViewLabels(electrodeConfig, controlData.Items as System.Collections.Generic.List<GalnoZo.Config.ViewLable>);
                        else if (controlData.ItemType == typeof(GalnoZo.Config.ElectrodeDrawings.ElectrodeAssemblyLabel))
                            designer.SetAssemblyLabels(electrodeConfig, controlData.Items as System.Collections.Generic.List<GalnoZo.Config.ElectrodeDrawings.ElectrodeAssemblyLabel>);
                        if (designer.ShowDialog(this) == DialogResult.OK)
                        {
                            controlData.DataGrid.Refresh();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds a grid with a column for each property marked ShowOnColumn, read-only unless its
        /// AllowEdit is set; if no property is marked, columns are generated automatically. Rows
        /// are selected whole, several at once, with no blank new row. The list is wrapped in a
        /// fresh BindingSource, which the button handlers cast DataSource back to.
        /// </summary>
        private DataGridView GetDataGrid(object DataSource, Type itemType)
        {
            DataGridView dataGridView = new DataGridView();
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            dataGridView.ColumnHeadersHeight = 32;
            PropertyInfo[] propertys = itemType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            int count = 0;
            foreach (var pi in propertys)
            {
                Attribute showOnColumn = Attribute.GetCustomAttribute(pi, typeof(DormeTia.ShowOnColumnAttribute));//获取对象属性的属性集合，判断显示控件
                if (showOnColumn != null)
                {
                    string propertyDisp = GalnoZo.PubClass.GetItemDispName(pi);
                    DataGridViewColumn dgvc = GetDataGridViewColumn(pi.PropertyType);
                    dgvc.HeaderText = propertyDisp;
                    dgvc.DataPropertyName = pi.Name;
                    if (!((DormeTia.ShowOnColumnAttribute)showOnColumn).AllowEdit)
                    {
                        dgvc.ReadOnly = true;
                    }
                    dataGridView.Columns.Add(dgvc);
                    count++;
                }
            }
            dataGridView.AutoGenerateColumns = count < 1;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.MultiSelect = true;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.RowTemplate.Height = 32;

            BindingSource bs = new BindingSource();
            bs.DataSource = DataSource;
            dataGridView.DataSource = bs;
            // Lists of program bill columns commit checkbox edits as soon as the cell is clicked.
            if (itemType == typeof(GalnoZo.Config.ProgramBillTableColumnConfig))
            {
                dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.ProgramBillColumns_CurrentCellDirtyStateChanged);
            }
            return dataGridView;
        }

        /// <summary>
        /// A checkbox cell's change otherwise stays pending until the cell is left; committing on
        /// the dirty event pushes it into the bound item straight away.
        /// </summary>
        private void ProgramBillColumns_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            // Check to see if the cell is dirty

            if (dgv.IsCurrentCellDirty && dgv.CurrentCell is DataGridViewCheckBoxCell)
            {
                dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Column kind by property type: checkbox for bool, zoomed image for Image, text for every
        /// other type.
        /// </summary>
        private DataGridViewColumn GetDataGridViewColumn(Type type)
        {
            if (type == typeof(bool))
            {
                return new DataGridViewCheckBoxColumn();
            }
            else if (type == typeof(System.Drawing.Image))
            {
                DataGridViewImageColumn col = new DataGridViewImageColumn();
                col.ImageLayout = DataGridViewImageCellLayout.Zoom;
                return col;
            }
            else
            {
                return new DataGridViewTextBoxColumn();
            }
        }

        /// <summary>
        /// Opens a nested editor on the current row's own object, so edits land in that item
        /// directly and OK only refreshes the grid. The list is passed so the nested form can check
        /// for duplicate IDs and names. Errors are shown with their stack trace.
        /// </summary>
        private void ChangeConfig(DataGridView dataGrid, IList Items)
        {
            try
            {
                if (dataGrid.CurrentRow != null)
                {
                    object curItem = dataGrid.CurrentRow.DataBoundItem;
                    ConfigForm frm = new ConfigForm();
                    frm.RootConfig = this.RootConfig;
                    frm.ParentConfig = this.Config;
                    frm.Config = curItem;
                    frm.Items = Items;
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        BindingSource bs = (BindingSource)dataGrid.DataSource;
                        bs.ResetBindings(false);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns true when another iClone in the list, not the same object, has the same ID, or
        /// has the same non-empty name unless that other item is a TextStyleBase or FontStyleBase,
        /// for which equal names are allowed. Items that are not iClone are ignored. Editing item
        /// ID 4 named Tool4 in a list that already holds Tool4 with ID 2 returns true.
        /// </summary>
        private bool CheckNameAndId(IList list, iClone iclone)
        {
            foreach (var item in list)
            {
                if (item == iclone)
                {
                    continue;
                }
                else if (item is iClone)
                {
                    iClone c = (iClone)item;
                    if (c.ID == iclone.ID || (!string.IsNullOrEmpty(c.Name) && c.Name == iclone.Name && !(item is GalnoZo.Config.TextStyleBase) && !(item is GalnoZo.Config.Report.FontStyleBase)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// OK: Validate commits the focused control, then ValidateChildren runs TextBox_Validating
        /// on every built text box, and its result alone decides. When Items is set, Config must be
        /// an iClone and must not clash with the rest of the list; a clash shows a message and
        /// leaves the form open, otherwise DialogResult OK closes it.
        /// </summary>
        private void btEnter_Click(object sender, EventArgs e)
        {
            bool isValid = this.Validate();
            isValid = this.ValidateChildren();
            if (isValid)
            {
                if (this.Items != null && CheckNameAndId(this.Items, (iClone)this.Config))
                {
                    System.Windows.Forms.MessageBox.Show(ConfigFormRes.The_number_or_name_is_duplicated);
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Closes with Cancel; the designer also gives this button DialogResult Cancel and makes it
        /// the form's CancelButton, so Esc does the same.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
