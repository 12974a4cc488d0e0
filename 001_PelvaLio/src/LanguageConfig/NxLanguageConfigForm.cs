/*
 * A two-tab WinForms dialog. The first tab lists language options and writes the chosen code to
 * UGII_LANG at user or process scope, with backup, restore and launcher-script actions. The second
 * tab lists variables returned by the "UGII_" query and lets the user save or delete one at a
 * chosen scope. The constructor only builds controls; data is read on Load through Reload, which
 * resolves the base directory, fetches options, then fills the list, the status labels and the
 * grid. The list view and the combo are filled in the same loop so their indices match, and
 * _loading stops their selection handlers from firing each other while either is filled or synced
 * in code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelvaLio.LanguageConfig
{
    /// <summary>
    /// NX 多语言配置窗口。
    ///
    /// 布局说明：语言页的控件使用 Dock（Fill/Top/Bottom）定位：
    ///     上方 Group（当前状态）  固定 100px
    ///     中间 ListView（语言列表） Fill
    ///     下方 Group（应用与操作）  固定高度
    /// NX 目录标签使用 AutoSize=false 且设置足够宽度，配合 AutoEllipsis
    /// 保证长路径显示不下时以省略号结尾。
    /// </summary>
    public class NxLanguageConfigForm : Form
    {
        /// <summary>
        /// The tab control uses a fixed location and size rather than Dock: it ends at y 590, which
        /// leaves the strip from y 600 for the Close button.
        /// </summary>
        private TabControl _tabs;
        private TabPage _tabLanguage;
        private TabPage _tabEnvironment;

        // 「当前状态」分组
        private GroupBox _grpCurrent;
        private Label _lblNxDir;
        private Label _lblEffectiveLanguage;
        private Label _lblUserVariable;

        // 语言列表
        private ListView _lvLanguages;

        // 「应用与操作」分组
        private GroupBox _grpApply;
        private Label _lblTargetLanguage;
        private ComboBox _cmbLanguage;
        private Button _btnApply;
        private Button _btnApplyToAddin;
        private Button _btnBackup;
        private Button _btnRestore;
        private Button _btnLauncher;
        private Label _lblNote;

        // 环境变量
        private Label _lblEnvProcess;
        private DataGridView _dgvEnv;
        private Panel _pnlEnvEdit;
        private Label _lblEnvName;
        private TextBox _txtEnvName;
        private Label _lblEnvScope;
        private ComboBox _cmbEnvScope;   // 写入作用域（进程/当前用户）
        private Button _btnEnvNew;
        private Label _lblEnvValue;
        private TextBox _txtEnvValue;
        private Button _btnEnvRefresh;
        private Button _btnEnvSave;
        private Button _btnEnvDelete;
        private Label _lblEnvNote;

        private Button _btnClose;

        /// <summary>
        /// Set while the language list, the combo or the grid is rebuilt, or while one selection
        /// control is synced from the other. Every selection handler returns at once while it is
        /// true, so the list view and combo cannot re-trigger each other, and grid rows added
        /// during a rebuild cannot overwrite the edit boxes.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Created on first use in LoadLanguages to mark the preselected item. The form owns it and
        /// releases it in Dispose.
        /// </summary>
        private Font _boldFont;
        /// <summary>
        /// After LoadLanguages, entry i of this list is item i of both the list view and the combo.
        /// It starts empty, so nothing is shown before Load runs Reload.
        /// </summary>
        private IList<NxLanguageOption> _options = new List<NxLanguageOption>();
        /// <summary>
        /// Stays empty until Reload runs. The status label shows an empty value as "not set", and
        /// the launcher passes it on unchanged.
        /// </summary>
        private string _nxBaseDir = string.Empty;

        /// <summary>
        /// Builds controls only; no environment value is read until the Load event.
        /// </summary>
        public NxLanguageConfigForm()
        {
            BuildUi();
        }

        /// <summary>
        /// Shows the dialog modally; the using block disposes the form, and with it the bold font,
        /// when the dialog closes.
        /// </summary>
        public static void Main()
        {
            using (NxLanguageConfigForm form = new NxLanguageConfigForm())
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// The font is set to null after disposal, so a second Dispose call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_boldFont != null) { _boldFont.Dispose(); _boldFont = null; }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shorthand for the resource lookup; every visible string in the form comes from a key
        /// through this method.
        /// </summary>
        private static string T(string key)
        {
            return NxLanguageRes.T(key);
        }

        /// <summary>
        /// Lays the dialog out at a fixed 800x640 client size with DPI scaling. The coordinates
        /// below are in 96-DPI units and scale with the screen. Load is hooked last, so Reload runs
        /// only after all controls exist.
        /// </summary>
        private void BuildUi()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Text = T("Mt_Lang_FormTitle");
            this.ClientSize = new Size(800, 640);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;

            _tabs = new TabControl();
            _tabs.Location = new Point(6, 6);
            _tabs.Size = new Size(788, 584);

            _tabLanguage = new TabPage(T("Mt_Lang_TabLanguage"));
            _tabEnvironment = new TabPage(T("Mt_Lang_TabEnvironment"));
            _tabs.TabPages.Add(_tabLanguage);
            _tabs.TabPages.Add(_tabEnvironment);

            BuildLanguagePage();
            BuildEnvironmentPage();

            _btnClose = new Button();
            _btnClose.Text = T("Mt_Lang_BtnClose");
            _btnClose.Location = new Point(700, 600);
            _btnClose.Size = new Size(94, 28);
            _btnClose.Click += new EventHandler(CloseButton_Click);

            this.Controls.Add(_tabs);
            this.Controls.Add(_btnClose);
            // Making Close the CancelButton lets Esc close the dialog through the same handler.
            this.CancelButton = _btnClose;
            this.ResumeLayout(false);
            this.Load += new EventHandler(Form_Load);
        }

        private void BuildLanguagePage()
        {
            // ---- 当前状态分组（顶部固定 Dock.Top）----
            _grpCurrent = new GroupBox();
            _grpCurrent.Text = T("Mt_Lang_CurrentGroup");
            _grpCurrent.Dock = DockStyle.Top;
            // A height of 100 fits the three status labels placed at y 24, 50 and 76.
            _grpCurrent.Height = 100;

            _lblNxDir = new Label();
            _lblNxDir.Location = new Point(12, 24);
            _lblNxDir.Size = new Size(752, 17);
            // AutoSize must be false for AutoEllipsis to cut text at the fixed 752px width.
            _lblNxDir.AutoSize = false;
            _lblNxDir.AutoEllipsis = true;

            _lblEffectiveLanguage = new Label();
            _lblEffectiveLanguage.Location = new Point(12, 50);
            _lblEffectiveLanguage.AutoSize = true;

            _lblUserVariable = new Label();
            _lblUserVariable.Location = new Point(12, 76);
            _lblUserVariable.AutoSize = true;

            _grpCurrent.Controls.Add(_lblNxDir);
            _grpCurrent.Controls.Add(_lblEffectiveLanguage);
            _grpCurrent.Controls.Add(_lblUserVariable);

            // ---- 语言列表：占据中间剩余全部空间 ----
            _lvLanguages = new ListView();
            _lvLanguages.Dock = DockStyle.Fill;
            _lvLanguages.View = View.Details;
            _lvLanguages.FullRowSelect = true;
            _lvLanguages.MultiSelect = false;
            _lvLanguages.GridLines = true;
            _lvLanguages.HideSelection = false;
            // The column widths are 260, 170 and 320; FitLanguageColumns later stretches the third
            // column to the remaining width.
            _lvLanguages.Columns.Add(T("Mt_Lang_ColLanguage"), 260);
            _lvLanguages.Columns.Add(T("Mt_Lang_ColCode"), 170);
            _lvLanguages.Columns.Add(T("Mt_Lang_ColInstalled"), 320);
            _lvLanguages.SelectedIndexChanged += new EventHandler(Languages_SelectedIndexChanged);
            // Refits the third column whenever the list is resized by docking.
            _lvLanguages.Resize += new EventHandler(Languages_Resize);

            // ---- 应用与操作：底部固定 ----
            _grpApply = new GroupBox();
            _grpApply.Dock = DockStyle.Bottom;
            // A height of 192 holds the combo row, the button row at y 112 and the note label from
            // y 146 to 184.
            _grpApply.Height = 192;

            _lblTargetLanguage = new Label();
            _lblTargetLanguage.Text = T("Mt_Lang_TargetLanguage");
            _lblTargetLanguage.Location = new Point(12, 26);
            _lblTargetLanguage.AutoSize = true;

            _cmbLanguage = new ComboBox();
            _cmbLanguage.Location = new Point(140, 22);
            _cmbLanguage.Size = new Size(360, 22);
            // DropDownList allows only listed items, so SelectedItem is always a LanguageItem or
            // null.
            _cmbLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            _cmbLanguage.SelectedIndexChanged += new EventHandler(LanguageCombo_SelectedIndexChanged);

            _btnApply = new Button();
            _btnApply.Text = T("Mt_Lang_BtnApplyUser");
            // The five buttons sit in one row: 12+150 ends at 162, the next starts at 170, and so
            // on up to 630+138 = 768, inside the group's width.
            _btnApply.Location = new Point(12, 112);
            _btnApply.Size = new Size(150, 30);
            _btnApply.Click += new EventHandler(ApplyLanguage_Click);

            _btnApplyToAddin = new Button();
            _btnApplyToAddin.Text = T("Mt_Lang_BtnApplyAddin");
            _btnApplyToAddin.Location = new Point(170, 112);
            _btnApplyToAddin.Size = new Size(180, 30);
            _btnApplyToAddin.Click += new EventHandler(ApplyToAddin_Click);

            _btnBackup = new Button();
            _btnBackup.Text = T("Mt_Lang_BtnBackup");
            _btnBackup.Location = new Point(358, 112);
            _btnBackup.Size = new Size(130, 30);
            _btnBackup.Click += new EventHandler(Backup_Click);

            _btnRestore = new Button();
            _btnRestore.Text = T("Mt_Lang_BtnRestore");
            _btnRestore.Location = new Point(496, 112);
            _btnRestore.Size = new Size(130, 30);
            _btnRestore.Click += new EventHandler(Restore_Click);

            _btnLauncher = new Button();
            _btnLauncher.Text = T("Mt_Lang_BtnLauncher");
            _btnLauncher.Location = new Point(630, 112);
            _btnLauncher.Size = new Size(138, 30);
            _btnLauncher.Click += new EventHandler(Launcher_Click);

            _lblNote = new Label();
            _lblNote.Location = new Point(12, 146);
            _lblNote.Size = new Size(748, 38);
            _lblNote.AutoSize = false;
            _lblNote.Text = T("Mt_Lang_NoteLanguage") + "  " + T("Mt_Lang_NoteAddin");

            _grpApply.Controls.Add(_lblTargetLanguage);
            _grpApply.Controls.Add(_cmbLanguage);
            _grpApply.Controls.Add(_btnApply);
            _grpApply.Controls.Add(_btnApplyToAddin);
            _grpApply.Controls.Add(_btnBackup);
            _grpApply.Controls.Add(_btnRestore);
            _grpApply.Controls.Add(_btnLauncher);
            _grpApply.Controls.Add(_lblNote);

            // 注意：Dock.Fill 的控件最先加入 Controls。WinForms 按 Controls 的逆序
            // 进行 Dock 布局，Fill 控件最后布局，才能占据 Top/Bottom 之外的剩余空间。
            _tabLanguage.Controls.Add(_lvLanguages);
            _tabLanguage.Controls.Add(_grpApply);
            _tabLanguage.Controls.Add(_grpCurrent);
        }

        private void BuildEnvironmentPage()
        {
            // ---- 进程生效变量（顶部）----
            _lblEnvProcess = new Label();
            // The label is docked at the top with a fixed height of 38. TextAlign centers its
            // single status line vertically.
            _lblEnvProcess.Dock = DockStyle.Top;
            _lblEnvProcess.Height = 38;
            _lblEnvProcess.AutoSize = false;
            _lblEnvProcess.TextAlign = ContentAlignment.MiddleLeft;

            // ---- 环境变量列表：中间 Fill ----
            _dgvEnv = new DataGridView();
            _dgvEnv.Dock = DockStyle.Fill;
            // The grid is read-only; values change only through the text boxes and the Save and
            // Delete buttons below it.
            _dgvEnv.ReadOnly = true;
            _dgvEnv.AllowUserToAddRows = false;
            _dgvEnv.AllowUserToDeleteRows = false;
            _dgvEnv.AllowUserToResizeRows = false;
            _dgvEnv.MultiSelect = false;
            _dgvEnv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _dgvEnv.RowHeadersVisible = false;
            _dgvEnv.BorderStyle = BorderStyle.FixedSingle;
            _dgvEnv.BackgroundColor = SystemColors.Window;
            // In Fill mode each column takes a share of the width by FillWeight. The weights 30,
            // 44, 13 and 13 add up to 100, so the value column gets 44% of the grid width.
            _dgvEnv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _dgvEnv.AllowUserToOrderColumns = false;
            // The column order (name, value, scope, effective) must match the argument order of
            // Rows.Add in RefreshEnvVars.
            _dgvEnv.Columns.Add(MakeColumn(T("Mt_Lang_EnvName"), 30));
            _dgvEnv.Columns.Add(MakeColumn(T("Mt_Lang_EnvValue"), 44));
            _dgvEnv.Columns.Add(MakeColumn(T("Mt_Lang_EnvScope"), 13));
            _dgvEnv.Columns.Add(MakeColumn(T("Mt_Lang_ColEffective"), 13));
            _dgvEnv.SelectionChanged += new EventHandler(EnvGrid_SelectionChanged);
            _dgvEnv.CellDoubleClick += new DataGridViewCellEventHandler(EnvGrid_CellDoubleClick);

            // ---- 编辑区：底部固定 Panel ----
            _pnlEnvEdit = new Panel();
            _pnlEnvEdit.Dock = DockStyle.Bottom;
            _pnlEnvEdit.Height = 176;

            _lblEnvName = new Label();
            _lblEnvName.Text = T("Mt_Lang_EnvName");
            _lblEnvName.Location = new Point(12, 16);
            _lblEnvName.AutoSize = true;
            _txtEnvName = new TextBox();
            _txtEnvName.Location = new Point(100, 12);
            _txtEnvName.Size = new Size(380, 22);
            _btnEnvNew = new Button();
            _btnEnvNew.Text = T("Mt_Lang_BtnNew");
            _btnEnvNew.Location = new Point(660, 10);
            _btnEnvNew.Size = new Size(100, 28);
            // Clears the edit boxes for entering a new variable.
            _btnEnvNew.Click += new EventHandler(EnvNew_Click);

            _lblEnvValue = new Label();
            _lblEnvValue.Text = T("Mt_Lang_EnvValue");
            _lblEnvValue.Location = new Point(12, 50);
            _lblEnvValue.AutoSize = true;
            _txtEnvValue = new TextBox();
            _txtEnvValue.Location = new Point(100, 46);
            _txtEnvValue.Size = new Size(380, 22);
            _btnEnvRefresh = new Button();
            _btnEnvRefresh.Text = T("Mt_Lang_BtnRefresh");
            _btnEnvRefresh.Location = new Point(660, 44);
            _btnEnvRefresh.Size = new Size(100, 28);
            // Runs a full Reload, not only a grid refresh.
            _btnEnvRefresh.Click += new EventHandler(EnvRefresh_Click);

            // 写入作用域选择器
            _lblEnvScope = new Label();
            _lblEnvScope.Text = T("Mt_Lang_EnvScope");
            _lblEnvScope.Location = new Point(12, 84);
            _lblEnvScope.AutoSize = true;
            _cmbEnvScope = new ComboBox();
            _cmbEnvScope.Location = new Point(100, 80);
            _cmbEnvScope.Size = new Size(380, 22);
            _cmbEnvScope.DropDownStyle = ComboBoxStyle.DropDownList;
            // 顺序固定：索引 0 = 当前用户（默认），1 = 进程
            _cmbEnvScope.Items.Add(new ScopeItem(NxEnvScope.User, T("Mt_Lang_ScopeUserShort")));
            _cmbEnvScope.Items.Add(new ScopeItem(NxEnvScope.Process, T("Mt_Lang_ScopeProcess")));
            // Selecting index 0 makes user scope the default for Save and Delete until a row or
            // the user changes it.
            _cmbEnvScope.SelectedIndex = 0;

            _btnEnvSave = new Button();
            _btnEnvSave.Text = T("Mt_Lang_BtnSave");
            _btnEnvSave.Location = new Point(500, 78);
            _btnEnvSave.Size = new Size(120, 28);
            // Saves the name and value at the scope chosen in the combo.
            _btnEnvSave.Click += new EventHandler(EnvSave_Click);
            _btnEnvDelete = new Button();
            _btnEnvDelete.Text = T("Mt_Lang_BtnDelete");
            _btnEnvDelete.Location = new Point(630, 78);
            _btnEnvDelete.Size = new Size(120, 28);
            // Deletes the named variable at the chosen scope only, after confirmation.
            _btnEnvDelete.Click += new EventHandler(EnvDelete_Click);

            _lblEnvNote = new Label();
            _lblEnvNote.Location = new Point(12, 118);
            // This fixed 748x50 box spans y 118 to 168, inside the panel's height of 176.
            _lblEnvNote.Size = new Size(748, 50);
            _lblEnvNote.AutoSize = false;
            _lblEnvNote.Text = T("Mt_Lang_EnvNote");

            _pnlEnvEdit.Controls.Add(_lblEnvName);
            _pnlEnvEdit.Controls.Add(_txtEnvName);
            _pnlEnvEdit.Controls.Add(_btnEnvNew);
            _pnlEnvEdit.Controls.Add(_lblEnvValue);
            _pnlEnvEdit.Controls.Add(_txtEnvValue);
            _pnlEnvEdit.Controls.Add(_btnEnvRefresh);
            _pnlEnvEdit.Controls.Add(_lblEnvScope);
            _pnlEnvEdit.Controls.Add(_cmbEnvScope);
            _pnlEnvEdit.Controls.Add(_btnEnvSave);
            _pnlEnvEdit.Controls.Add(_btnEnvDelete);
            _pnlEnvEdit.Controls.Add(_lblEnvNote);

            // ---- Dock 布局：Fill 的控件最先加入 Controls（WinForms 按 Controls 逆序
            // 布局，Fill 最后布局才能占据剩余空间）。
            _tabEnvironment.Controls.Add(_dgvEnv);       // Fill，最先添加
            _tabEnvironment.Controls.Add(_pnlEnvEdit);   // Bottom
            _tabEnvironment.Controls.Add(_lblEnvProcess);// Top，最后添加
        }

        /// <summary>
        /// Builds a read-only text column. FillWeight is a relative share, not pixels, so only the
        /// ratio between the weights matters.
        /// </summary>
        private static DataGridViewTextBoxColumn MakeColumn(string header, int fillWeight)
        {
            DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
            c.HeaderText = header;
            c.FillWeight = fillWeight;
            c.ReadOnly = true;
            return c;
        }

        // =================================================================
        // 数据加载
        // =================================================================

        private void Form_Load(object sender, EventArgs e) { Reload(); }

        /// <summary>
        /// The order of steps matters. The base directory is resolved first because the options
        /// depend on it, and the options must be loaded before LoadLanguages builds the list from
        /// them. The Refresh button on the variables tab also calls this method, so it rebuilds the
        /// language list too.
        /// </summary>
        private void Reload()
        {
            _nxBaseDir = NxLanguageEnvironment.ResolveNxBaseDir();
            _options = NxLanguageEnvironment.GetLanguageOptions(_nxBaseDir);
            LoadLanguages();
            RefreshStatus();
            RefreshEnvVars();
        }

        /// <summary>
        /// Rebuilds the list view and combo in one loop, so the indices stay aligned. It preselects
        /// the option whose code matches the process UGII_LANG, ignoring case. With several matches
        /// the last one wins. With no match it takes the first installed option. If none is
        /// installed, it only sets the combo to index 0 and selects no list row.
        /// </summary>
        private void LoadLanguages()
        {
            _loading = true;
            try
            {
                _lvLanguages.BeginUpdate();
                _lvLanguages.Items.Clear();
                _cmbLanguage.Items.Clear();
                // 当前生效语言以「进程环境」为准。
                string effective = NxLanguageEnvironment.GetValue("UGII_LANG", NxEnvScope.Process);
                ListViewItem preselected = null;
                foreach (NxLanguageOption option in _options)
                {
                    // The evidence text is added to the "installed" column only for installed
                    // options that have some.
                    string installed = option.Installed ? T("Mt_Lang_Installed") : T("Mt_Lang_NotInstalled");
                    if (option.Installed && !string.IsNullOrEmpty(option.Evidence))
                    {
                        installed = installed + "  (" + option.Evidence + ")";
                    }
                    ListViewItem item = new ListViewItem(option.ToString());
                    item.SubItems.Add(option.Code);
                    item.SubItems.Add(installed);
                    item.Tag = option;
                    _lvLanguages.Items.Add(item);

                    string comboText = option.ToString();
                    // The combo marks options that are not installed, because it is the combo
                    // selection that the apply buttons use.
                    if (!option.Installed) comboText = comboText + "   [" + T("Mt_Lang_NotInstalled") + "]";
                    _cmbLanguage.Items.Add(new LanguageItem(option, comboText));

                    // An empty or null process value matches nothing and leaves the fallback below
                    // in charge.
                    if (!string.IsNullOrEmpty(effective) &&
                        string.Equals(option.Code, effective, StringComparison.OrdinalIgnoreCase))
                    {
                        preselected = item;
                    }
                }

                if (preselected == null)
                {
                    foreach (ListViewItem item in _lvLanguages.Items)
                    {
                        NxLanguageOption option = item.Tag as NxLanguageOption;
                        // This fallback scans the list items' Tags, which hold the same options in
                        // the same order as _options.
                        if (option != null && option.Installed) { preselected = item; break; }
                    }
                }
                if (preselected != null)
                {
                    preselected.Selected = true;
                    preselected.EnsureVisible();
                    // Only the preselected row is shown in bold, marking the language that is
                    // currently in effect or the fallback choice.
                    if (_boldFont == null) _boldFont = new Font(_lvLanguages.Font, FontStyle.Bold);
                    preselected.Font = _boldFont;
                    // The list index can be used as the combo index because both were filled in
                    // one loop. _loading is still true, so neither selection handler fires back.
                    _cmbLanguage.SelectedIndex = preselected.Index;
                }
                else if (_cmbLanguage.Items.Count > 0)
                {
                    _cmbLanguage.SelectedIndex = 0;
                }
                _lvLanguages.EndUpdate();
                // Runs after EndUpdate so that the third column is fitted to the list's current
                // client width.
                FitLanguageColumns();
            }
            finally
            {
                _loading = false;
            }
        }

        /// <summary>
        /// Shows the process and user values of UGII_LANG on separate lines, because they can
        /// differ until NX runs with the new user value.
        /// </summary>
        private void RefreshStatus()
        {
            _lblNxDir.Text = T("Mt_Lang_NxDir") + " " + (string.IsNullOrEmpty(_nxBaseDir) ? T("Mt_Lang_NotSet") : _nxBaseDir);
            // 「当前生效语言」以进程环境为准。
            _lblEffectiveLanguage.Text = T("Mt_Lang_EffectiveLanguage") + " " +
                DescribeLanguage(NxLanguageEnvironment.GetValue("UGII_LANG", NxEnvScope.Process));
            _lblUserVariable.Text = T("Mt_Lang_UserValue") + " " +
                DescribeLanguage(NxLanguageEnvironment.GetValue("UGII_LANG", NxEnvScope.User));
        }

        /// <summary>
        /// Returns "not set" for a null or empty code; otherwise the display name followed by the
        /// code in parentheses, such as "Name  (code)".
        /// </summary>
        private static string DescribeLanguage(string code)
        {
            if (string.IsNullOrEmpty(code)) return T("Mt_Lang_NotSet");
            return NxLanguageEnvironment.GetLanguageDisplayName(code) + "  (" + code + ")";
        }

        /// <summary>
        /// Rebuilds the grid under _loading so that adding rows cannot push values into the edit
        /// boxes. Each row's Tag keeps its entry for the selection handler. ClearSelection leaves
        /// no row selected after the rebuild.
        /// </summary>
        private void RefreshEnvVars()
        {
            _loading = true;
            try
            {
                _dgvEnv.Rows.Clear();
                foreach (NxEnvEntry entry in NxLanguageEnvironment.Query("UGII_"))
                {
                    int idx = _dgvEnv.Rows.Add(entry.Name, entry.Value, ScopeTextShort(entry.Scope),
                        entry.IsEffective ? T("Mt_Lang_Yes") : string.Empty);
                    _dgvEnv.Rows[idx].Tag = entry;
                }
                _dgvEnv.ClearSelection();
            }
            finally
            {
                _loading = false;
            }

            string ugiiLangName = "UGII_LANG";
            string processValue = NxLanguageEnvironment.GetValue(ugiiLangName, NxEnvScope.Process);
            string userValue = NxLanguageEnvironment.GetValue(ugiiLangName, NxEnvScope.User);
            // 比较进程环境值与用户环境值是否一致。
            string effective = userValue;
            // Null and empty are both treated as empty, and case is ignored, so a variable unset
            // in both scopes counts as a match.
            string match = string.Equals(processValue ?? string.Empty, effective ?? string.Empty,
                StringComparison.OrdinalIgnoreCase) ? T("Mt_Lang_EnvMatch") : T("Mt_Lang_EnvMismatch");
            _lblEnvProcess.Text = T("Mt_Lang_EnvProcessValue") + "  " + ugiiLangName + " = " +
                (string.IsNullOrEmpty(processValue) ? T("Mt_Lang_NotSet") : processValue) + "   " + match;
        }

        /// <summary>
        /// Only Process gets its own text; any other scope value is shown with the short user text.
        /// </summary>
        private static string ScopeText(NxEnvScope scope)
        {
            switch (scope)
            {
                case NxEnvScope.Process: return T("Mt_Lang_ScopeProcess");
                default: return T("Mt_Lang_ScopeUserShort");
            }
        }

        /// <summary>
        /// Differs from ScopeText only for Process, which gets a shorter label for the grid's scope
        /// column.
        /// </summary>
        private static string ScopeTextShort(NxEnvScope scope)
        {
            if (scope == NxEnvScope.Process) return T("Mt_Lang_ScopeProcessShort");
            return ScopeText(scope);
        }

        /// <summary>
        /// Gives the third column whatever width the first two leave. For example, a client width
        /// of 780 minus 260 and 170 minus 4 leaves 346, so the column is set to 346. The width is
        /// left alone when the remainder is 140 or less, or within 2px of the current width.
        /// </summary>
        private void FitLanguageColumns()
        {
            if (_lvLanguages.Columns.Count < 3) return;
            int fixedWidth = _lvLanguages.Columns[0].Width + _lvLanguages.Columns[1].Width;
            int remain = _lvLanguages.ClientSize.Width - fixedWidth - 4;
            if (remain > 140 && Math.Abs(_lvLanguages.Columns[2].Width - remain) > 2)
            {
                _lvLanguages.Columns[2].Width = remain;
            }
        }

        private void Languages_Resize(object sender, EventArgs e) { FitLanguageColumns(); }

        /// <summary>
        /// Copies the list selection to the combo by index, which works because the two were filled
        /// in the same order.
        /// </summary>
        private void Languages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading) return;
            if (_lvLanguages.SelectedIndices.Count == 0) return;
            int i = _lvLanguages.SelectedIndices[0];
            if (i >= 0 && i < _cmbLanguage.Items.Count)
            {
                _loading = true;
                try { _cmbLanguage.SelectedIndex = i; }
                finally { _loading = false; }
            }
        }

        /// <summary>
        /// The reverse sync: selects and scrolls to the list row at the combo's index. Out-of-range
        /// indices, including -1, are ignored.
        /// </summary>
        private void LanguageCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading) return;
            int i = _cmbLanguage.SelectedIndex;
            if (i < 0 || i >= _lvLanguages.Items.Count) return;
            _loading = true;
            try
            {
                _lvLanguages.Items[i].Selected = true;
                _lvLanguages.Items[i].EnsureVisible();
            }
            finally { _loading = false; }
        }

        // =================================================================
        // 语言设置事件
        // =================================================================

        private NxLanguageOption GetSelectedOption()
        {
            // The apply and launcher actions read the combo, not the list view. The result is null
            // when nothing is selected.
            LanguageItem item = _cmbLanguage.SelectedItem as LanguageItem;
            return item == null ? null : item.Option;
        }

        /// <summary>
        /// Writes the selected code to UGII_LANG at user scope. An option that is not installed
        /// needs confirmation first. WriteBackup runs before SetValue, so if it throws, nothing is
        /// written and the error is shown.
        /// </summary>
        private void ApplyLanguage_Click(object sender, EventArgs e)
        {
            NxLanguageOption option = GetSelectedOption();
            if (option == null) { Warn(T("Mt_Lang_MsgSelectLanguage")); return; }
            if (!option.Installed && !Confirm(T("Mt_Lang_MsgConfirmNotInstalled"))) return;

            try
            {
                NxLanguageEnvironment.WriteBackup();
                bool changed = NxLanguageEnvironment.SetValue("UGII_LANG", option.Code, NxEnvScope.User);
                RefreshStatus();
                RefreshEnvVars();
                // SetValue returning false means the value was already set, which gets its own
                // message.
                Info(changed ? T("Mt_Lang_MsgUserApplied") : T("Mt_Lang_MsgAlreadySet"));
            }
            catch (Exception ex) { Error(ex); }
        }

        /// <summary>
        /// Writes UGII_LANG at process scope, with no backup and no not-installed confirmation.
        /// </summary>
        private void ApplyToAddin_Click(object sender, EventArgs e)
        {
            NxLanguageOption option = GetSelectedOption();
            if (option == null) { Warn(T("Mt_Lang_MsgSelectLanguage")); return; }

            try
            {
                bool changed = NxLanguageEnvironment.SetValue("UGII_LANG", option.Code, NxEnvScope.Process);
                // If nothing changed, this returns before the re-initialization and the refresh.
                if (!changed)
                {
                    Info(T("Mt_Lang_MsgAlreadySet"));
                    return;
                }

                // 重新初始化插件自己的语言资源。
                NxInit.InitLanguage(true);

                RefreshStatus();
                RefreshEnvVars();
                Info(T("Mt_Lang_MsgAppliedAddin"));
            }
            catch (Exception ex) { Error(ex); }
        }

        /// <summary>
        /// Shows the backup path returned by WriteBackup so the user can find the file.
        /// </summary>
        private void Backup_Click(object sender, EventArgs e)
        {
            try
            {
                string path = NxLanguageEnvironment.WriteBackup();
                Info(T("Mt_Lang_MsgBackupSaved") + Environment.NewLine + path);
            }
            catch (Exception ex) { Error(ex); }
        }

        /// <summary>
        /// Checks HasBackup before asking for confirmation, so the user is asked only when there is
        /// a backup to restore. The labels and grid are refreshed after the restore.
        /// </summary>
        private void Restore_Click(object sender, EventArgs e)
        {
            if (!NxLanguageEnvironment.HasBackup) { Warn(T("Mt_Lang_MsgNoBackup")); return; }
            if (!Confirm(T("Mt_Lang_MsgConfirmRestore"))) return;
            try
            {
                NxLanguageEnvironment.RestoreBackup();
                RefreshStatus();
                RefreshEnvVars();
                Info(T("Mt_Lang_MsgRestored"));
            }
            catch (Exception ex) { Error(ex); }
        }

        /// <summary>
        /// Creates a launcher script for the selected code in a folder the user picks.
        /// </summary>
        private void Launcher_Click(object sender, EventArgs e)
        {
            NxLanguageOption option = GetSelectedOption();
            if (option == null) { Warn(T("Mt_Lang_MsgSelectLanguage")); return; }

            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = T("Mt_Lang_BtnLauncher");
                dialog.ShowNewFolderButton = true;
                // If the desktop path cannot be read, the error is ignored and the dialog opens
                // with its own default folder.
                try { dialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory); }
                catch (Exception) { }
                if (dialog.ShowDialog(this) != DialogResult.OK) return;

                try
                {
                    // _nxBaseDir is passed as resolved by Reload, even when it is empty.
                    string path = NxLanguageEnvironment.CreateLauncherScript(option.Code, _nxBaseDir, dialog.SelectedPath);
                    Info(T("Mt_Lang_MsgLauncherCreated") + Environment.NewLine + path);
                }
                catch (Exception ex) { Error(ex); }
            }
        }

        // =================================================================
        // 环境变量事件
        // =================================================================

        private NxEnvScope GetSelectedEnvScope()
        {
            // Falls back to user scope when no item is selected, matching the combo's default.
            ScopeItem item = _cmbEnvScope.SelectedItem as ScopeItem;
            return item == null ? NxEnvScope.User : item.Scope;
        }

        /// <summary>
        /// Copies the selected row into the edit boxes and sets the scope combo to the row's scope.
        /// The scope is matched by value, not by index, and the combo stays as it is if no item has
        /// that scope.
        /// </summary>
        private void EnvGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (_loading) return;
            if (_dgvEnv.SelectedRows.Count == 0) return;
            NxEnvEntry entry = _dgvEnv.SelectedRows[0].Tag as NxEnvEntry;
            if (entry == null) return;
            _txtEnvName.Text = entry.Name;
            _txtEnvValue.Text = entry.Value;
            // 同步下方作用域下拉框的值，便于用户快速改写
            for (int i = 0; i < _cmbEnvScope.Items.Count; i++)
            {
                ScopeItem item = _cmbEnvScope.Items[i] as ScopeItem;
                if (item != null && item.Scope == entry.Scope) { _cmbEnvScope.SelectedIndex = i; break; }
            }
        }

        /// <summary>
        /// A header cell gives RowIndex -1 and is ignored. Otherwise focus moves to the value box
        /// with its text selected, ready for editing.
        /// </summary>
        private void EnvGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            _txtEnvValue.Focus();
            _txtEnvValue.SelectAll();
        }

        /// <summary>
        /// Fills in the same "UGII_" string that RefreshEnvVars passes to Query, then selects it
        /// for typing.
        /// </summary>
        private void EnvNew_Click(object sender, EventArgs e)
        {
            _txtEnvName.Text = "UGII_";
            _txtEnvValue.Text = string.Empty;
            _txtEnvName.Focus();
            _txtEnvName.SelectAll();
        }

        private void EnvRefresh_Click(object sender, EventArgs e) { Reload(); }

        private void EnvSave_Click(object sender, EventArgs e)
        {
            // The name is trimmed, but the value is kept exactly as typed, including leading and
            // trailing spaces.
            string name = _txtEnvName.Text.Trim();
            string value = _txtEnvValue.Text;
            NxEnvScope scope = GetSelectedEnvScope();
            try
            {
                // ValidateVariableName signals a bad name by throwing; the catch below shows it
                // through Error, and nothing is written.
                NxLanguageEnvironment.ValidateVariableName(name);
                bool changed = NxLanguageEnvironment.SetValue(name, value, scope);
                RefreshStatus(); RefreshEnvVars();
                Info(changed ? T("Mt_Lang_MsgSaved") : T("Mt_Lang_MsgAlreadySet"));
            }
            catch (Exception ex) { Error(ex); }
        }

        /// <summary>
        /// An empty name is rejected before validation. The current value is read at the chosen
        /// scope, and only a null value counts as "not set", so an empty value still goes on to the
        /// confirmation.
        /// </summary>
        private void EnvDelete_Click(object sender, EventArgs e)
        {
            string name = _txtEnvName.Text.Trim();
            if (string.IsNullOrEmpty(name)) { Warn(T("Mt_Lang_MsgSelectRow")); return; }
            NxEnvScope scope = GetSelectedEnvScope();
            try
            {
                NxLanguageEnvironment.ValidateVariableName(name);
                // 明确提示将要删除「作用域 + 变量名」，避免误删。
                string cur = NxLanguageEnvironment.GetValue(name, scope);
                if (cur == null)
                {
                    Warn(T("Mt_Lang_MsgTarget") + " " + name + "  [" + ScopeText(scope) + "] " + T("Mt_Lang_NotSet"));
                    return;
                }
                if (!Confirm(T("Mt_Lang_MsgConfirmDelete") + Environment.NewLine +
                    name + "  [" + ScopeText(scope) + "]")) return;
                bool changed = NxLanguageEnvironment.DeleteValue(name, scope);
                // The value box is cleared but the name is kept, so the same name can be saved
                // again straight away.
                _txtEnvValue.Text = string.Empty;
                RefreshStatus(); RefreshEnvVars();
                Info(changed ? T("Mt_Lang_MsgDeleted") : T("Mt_Lang_MsgAlreadySet"));
            }
            catch (Exception ex) { Error(ex); }
        }

        private void CloseButton_Click(object sender, EventArgs e) { Close(); }

        // =================================================================
        // 公用
        // =================================================================

        private void Info(string message)
        {
            // Each message box is owned by this form, so it stays modal above the dialog.
            MessageBox.Show(this, message, T("Mt_Lang_Prompt"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void Warn(string message)
        {
            MessageBox.Show(this, message, T("Mt_Lang_Prompt"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Returns true only when the user answers Yes; closing the box counts as No.
        /// </summary>
        private bool Confirm(string message)
        {
            return MessageBox.Show(this, message, T("Mt_Lang_Prompt"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Shows the failure text followed by the exception message; the stack trace is not shown.
        /// </summary>
        private void Error(Exception ex)
        {
            MessageBox.Show(this, T("Mt_Lang_MsgFailed") + Environment.NewLine + ex.Message,
                T("Mt_Lang_Prompt"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The combo item for a language: it keeps the option for GetSelectedOption, and ToString
        /// returns the text the combo displays.
        /// </summary>
        private sealed class LanguageItem
        {
            internal readonly NxLanguageOption Option;
            private readonly string _text;
            internal LanguageItem(NxLanguageOption option, string text) { Option = option; _text = text; }
            public override string ToString() { return _text; }
        }

        /// <summary>
        /// The combo item for a scope: it pairs the scope value with its label, so code reads the
        /// scope and not the item's index.
        /// </summary>
        private sealed class ScopeItem
        {
            internal readonly NxEnvScope Scope;
            private readonly string _text;
            internal ScopeItem(NxEnvScope scope, string text) { Scope = scope; _text = text; }
            public override string ToString() { return _text; }
        }
    }
}
