/*
 * Extends the WinForms DataGridView with two features. First, column width, visibility and display
 * order are saved under CustomizeKey through CustomerData when the owning form closes or the grid
 * is disposed. They are loaded into a cache by LoadColumnSettings and applied whenever the data
 * source changes, so callers load before binding. Second, an optional totals row is drawn by a
 * separate read-only DataGridView placed directly below this grid in the same parent, with
 * external scroll bars replacing this grid's own. Event handlers keep its columns, widths, row
 * header width, horizontal offset and totals in step with this grid.
 */
using DormeTia.Customer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace GalnoZo.Base
{
    /// <summary>
    /// MT自定义DataGridView控件,支持DataGridView数据的交互和交换，包括列宽、列顺序等
    /// </summary>
    public class MtDataGridView : System.Windows.Forms.DataGridView
    {
        #region 属性

        /// <summary>
        /// A null or empty key turns off loading, saving and resetting of column settings.
        /// </summary>
        private string _customizeKey; //配置保存键
        /// <summary>
        /// Set by LoadColumnSettings and cleared by ResetColumnSettings. While it is non-null, it
        /// is reapplied on every data source change that leaves columns in place.
        /// </summary>
        private MtDataGridViewCustomizeData _loadedSettings; //已加载的列配置缓存

        /// <summary>
        /// 自定义样式表键字段，用于区分不同角色的表格配置
        /// </summary>
        public string CustomizeKey
        {
            get => _customizeKey;
            set => _customizeKey = value;
        }

        private bool _isShowSumRow = false;//是否显示合计行
        /// <summary>
        /// Created once by InitSumRowDgv and kept after RemoveSumRow, so the width and row-header
        /// handlers keep updating it while it is detached.
        /// </summary>
        private System.Windows.Forms.DataGridView _dgvSumRow = null;//显示求和结果的DataGridView
        private System.Windows.Forms.VScrollBar _vScrollBar = null;//垂直滚动条
        private System.Windows.Forms.HScrollBar _hScrollBar = null;//水平滚动条
        /// <summary>
        /// Matched against each column's DataPropertyName, not its Name.
        /// </summary>
        private List<string> _sumColumns = new List<string>(); // 存储需要求和的列名
        /// <summary>
        /// Rebuilt from scratch on every SumData call; a name with no matching column gets no
        /// entry.
        /// </summary>
        private Dictionary<string, decimal> _sumValues = new Dictionary<string, decimal>(); // 存储每列的求和结果
        private string _sumRowHeaderText = "合计"; // 求和行的表头文字

        /// <summary>
        /// 是否显示合计行属性
        /// </summary>
        public bool ShowSumRow
        {
            get => _isShowSumRow;
            set
            {
                // Only a real change acts, so setting the same value twice does not add or remove
                // the row again.
                if (_isShowSumRow != value)
                {
                    _isShowSumRow = value;

                    if (_isShowSumRow)
                    {
                        InitSumRowDgv();
                        // AddSumRow does nothing while the grid has no parent, so setting this
                        // before the grid is placed in a container defers the totals row until
                        // the parent is set.
                        AddSumRow();
                    }
                    else
                    {
                        RemoveSumRow();
                    }
                }
            }
        }

        /// <summary>
        /// 要进行求和的列名集合
        /// </summary>
        public List<string> SumColumns
        {
            get => _sumColumns;
            set
            {
                // A null assignment becomes an empty list, so SumData never iterates null.
                _sumColumns = value ?? new List<string>();
                if (_isShowSumRow)
                {
                    RefreshSumRow();
                }
            }
        }

        /// <summary>
        /// 求和行表头文字属性
        /// </summary>
        public string SumRowHeaderText
        {
            get => _sumRowHeaderText;
            set
            {
                _sumRowHeaderText = value;
                // Updates the row header cell of the totals grid. The text that RefreshSumRow
                // writes into the first data cell changes only on its next run.
                if (_dgvSumRow != null && _dgvSumRow.Rows.Count > 0)
                {
                    _dgvSumRow.Rows[0].HeaderCell.Value = _sumRowHeaderText;
                }
            }
        }

        #endregion

        #region 构造函数和初始化

        public MtDataGridView()
        {
            // The handlers stay attached whether or not the totals row is shown; each one checks
            // the state itself.
            InitializeDefaults();
            AttachFormEvents();
            InitializeSumRowEvents(); // 初始化求和行相关事件
        }

        /// <summary>
        /// 重写 DataSourceChanged 事件处理，确保数据绑定完成后应用配置
        /// </summary>
        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);

            // 数据源变化时重新应用列配置
            if (_loadedSettings != null && this.Columns.Count > 0)
            {
                // Reapplied only when a cache exists and columns are present to match against.
                RestoreColumnSettings();
            }

            // 数据源绑定完成后，重新设置合计行列
            if (_isShowSumRow)
            {
                // Columns are rebuilt before totals are written because RefreshSumRow indexes the
                // totals grid by display position.
                SetupSumRowColumns();
                RefreshSumRow();
            }

            // Returns at once unless the totals row is shown and its bars exist.
            UpdateScrollBars();
        }

        private void InitializeDefaults()
        {
            // Lets users drag and resize columns, which are the changes SaveColumnSettings
            // records.
            AllowUserToOrderColumns = true;
            AllowUserToResizeColumns = true;
            ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }

        private void AttachFormEvents()
        {
            // The owning form is looked up once the handle exists, because in the constructor the
            // grid is not on a form yet. If FindForm returns null, no save on close is hooked.
            HandleCreated += (s, e) =>
            {
                var form = FindForm();
                if (form != null)
                {
                    form.FormClosed += OnFormClosed;
                }
            };
        }

        private void OnFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            SaveColumnSettings();
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 仅加载列配置到缓存，不立即应用到表格
        /// 用于在数据源绑定之前预加载配置
        /// </summary>
        public bool LoadColumnSettings()
        {
            // Returns false without touching the cache when no key is set.
            if (string.IsNullOrEmpty(_customizeKey)) return false;

            try
            {
                _loadedSettings = LoadFromStorage();
                // True only when the cache holds at least one column entry. An exception from
                // storage clears the cache and returns false.
                return _loadedSettings?.ColumnMetas?.Count > 0;
            }
            catch
            {
                _loadedSettings = null;
                return false;
            }
        }

        /// <summary>
        /// 应用缓存的列配置到表格（需在数据源绑定后调用）
        /// </summary>
        public bool RestoreColumnSettings()
        {
            // Needs both a cache with columns and bound columns; any exception while applying is
            // reported as false.
            if (_loadedSettings?.ColumnMetas == null || this.Columns.Count == 0) return false;

            try
            {
                ApplyColumnConfiguration();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 保存当前表格的列宽、顺序等配置
        /// </summary>
        public void SaveColumnSettings()
        {
            // Nothing is written without a key or without columns, so closing an unbound grid
            // leaves stored settings as they were.
            if (string.IsNullOrEmpty(_customizeKey) || this.Columns.Count == 0) return;

            try
            {
                // Snapshots every column, hidden ones included, with its current width and
                // DisplayIndex. Storage errors are swallowed and the caller gets no signal.
                var currentSettings = new MtDataGridViewCustomizeData()
                {
                    ColumnMetas = Columns.Cast<System.Windows.Forms.DataGridViewColumn>()
                        .Select(col => new ColumnMetaInfo(col)).ToList()
                };
                SaveToStorage(currentSettings);
            }
            catch
            {
                
            }
        }

        #endregion

        #region 私有方法

        private void ApplyColumnConfiguration()
        {
            // When several saved entries share a DataPropertyName, including several unbound
            // columns with an empty one, the first entry is used.
            var columnDict = _loadedSettings.ColumnMetas.GroupBy(m => m.DataPropertyName).ToDictionary(g => g.Key, g => g.First());

            // 应用列属性
            foreach (System.Windows.Forms.DataGridViewColumn column in this.Columns)
            {
                // A column with no saved entry keeps its current width and visibility.
                if (columnDict.TryGetValue(column.DataPropertyName, out var meta))
                {
                    // Width is clamped to 30–2000 pixels, so a saved 10 becomes 30 and 2500
                    // becomes 2000.
                    column.Width = Math.Max(30, Math.Min(2000, meta.Width));
                    column.Visible = meta.Visible;
                    // 只读或不只读不受自定义控制
                }
            }

            // 排序调整
            ApplyColumnOrder(columnDict);
        }

        private void ApplyColumnOrder(Dictionary<string, ColumnMetaInfo> columnDict)
        {
            // Matched columns are sorted by saved DisplayIndex and renumbered from 0; for example,
            // saved indexes 2, 0, 5 for A, B, C give B=0, A=1, C=2. Each assignment moves that
            // column and shifts the others, so matched columns end up first and unmatched ones
            // follow.
            var sortedColumns = Columns.Cast<System.Windows.Forms.DataGridViewColumn>()
                .Where(c => columnDict.ContainsKey(c.DataPropertyName))
                .OrderBy(c => columnDict[c.DataPropertyName].DisplayIndex)
                .ToList();

            for (int i = 0; i < sortedColumns.Count; i++)
            {
                sortedColumns[i].DisplayIndex = i;
            }
        }

        /// <summary>
        /// 重置列配置为原始状态，清除所有自定义设置
        /// 适用于恢复到表格初始加载时的原始列配置
        /// </summary>
        public void ResetColumnSettings()
        {
            // Stores null under the key and drops the cache. The grid's current columns stay as
            // they are, and the next SaveColumnSettings writes them back under the key.
            if (string.IsNullOrEmpty(_customizeKey)) return;

            try
            {
                // 清除用户的自定义配置
                CustomerData.SaveCustomerData(_customizeKey, null);
                
                // 清除已加载的配置缓存
                _loadedSettings = null;
            }
            catch
            {                
            }
        }

        private MtDataGridViewCustomizeData LoadFromStorage()
        {
            // The as cast turns a missing entry, or one of another type, into null.
            return CustomerData.GetCustomerData(_customizeKey) as MtDataGridViewCustomizeData;
        }

        private void SaveToStorage(MtDataGridViewCustomizeData data)
        {
            CustomerData.SaveCustomerData(_customizeKey, data);
        }

        #endregion

        #region 资源管理

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Settings are also saved here on dispose, in addition to the FormClosed handler.
                SaveColumnSettings();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 合计行相关方法

        // 初始化合计行相关事件
        private void InitializeSumRowEvents()
        {
            this.CellValueChanged += MtDataGridView_CellValueChanged;
            this.RowsAdded += MtDataGridView_RowsAdded;
            this.RowsRemoved += MtDataGridView_RowsRemoved;
            this.ColumnWidthChanged += MtDataGridView_ColumnWidthChanged;
            this.RowHeadersWidthChanged += MtDataGridView_RowHeadersWidthChanged;
            this.Scroll += MtDataGridView_Scroll;
            this.ColumnDisplayIndexChanged += MtDataGridView_ColumnDisplayIndexChanged;
        }

        // 初始化求和行DataGridView
        private void InitSumRowDgv()
        {
            // Created only once; turning ShowSumRow on again reuses the same grid.
            if (_dgvSumRow != null) return;

            _dgvSumRow = new System.Windows.Forms.DataGridView();
            _dgvSumRow.ColumnHeadersVisible = false; // 不显示列头
            _dgvSumRow.AllowUserToResizeColumns = false;
            _dgvSumRow.AllowUserToResizeRows = false;
            _dgvSumRow.ReadOnly = true;
            _dgvSumRow.Height = 25;
            // Its own scroll bars are off; its horizontal position is set from this grid's offset
            // in the scroll handlers.
            _dgvSumRow.ScrollBars = System.Windows.Forms.ScrollBars.None; // 禁用自身滚动条
            _dgvSumRow.RowHeadersWidth = this.RowHeadersWidth;
            _dgvSumRow.BackgroundColor = System.Drawing.SystemColors.Control;
            _dgvSumRow.DefaultCellStyle.BackColor = System.Drawing.Color.LightBlue;
            // A bold copy of this grid's font at creation time; later font changes on this grid
            // are not carried over.
            _dgvSumRow.DefaultCellStyle.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            _dgvSumRow.Visible = true;
            
            // 添加错误处理事件
            _dgvSumRow.DataError += CustomDataGridView_DataError;
        }

        // 添加合计行
        private void AddSumRow()
        {
            // A parent is needed because the totals grid and bars join the same container;
            // OnParentChanged calls this again once one exists. Columns come first so
            // RefreshSumRow has cells, and the bars are created before PositionControls, which
            // needs them.
            if (this.Parent == null || _dgvSumRow == null) return;

            // 设置合计行DataGridView的列
            SetupSumRowColumns();

            // 创建滚动条
            CreateScrollBars();

            // 定位求和DataGridView和滚动条
            PositionControls();

            // 重新计算求和
            RefreshSumRow();

            // 将控件添加到父容器（保持与原容器相同的父级）
            this.Parent.Controls.Add(_dgvSumRow);
            // Added to the same parent so their locations share this grid's coordinate space.
            this.Parent.Controls.Add(_vScrollBar);
            this.Parent.Controls.Add(_hScrollBar);

            // 确保求和DataGridView和滚动条在正确的位置
            _dgvSumRow.BringToFront();
            // Brought to front so they draw over this grid where the vertical bar overlaps its
            // right edge.
            _vScrollBar.BringToFront();
            _hScrollBar.BringToFront();

            UpdateScrollBars();
        }

        // 移除合计行
        private void RemoveSumRow()
        {
            // This grid's scroll bars are set to Both in every case, whatever they were before
            // CreateScrollBars.
            if (_dgvSumRow != null && this.Parent != null)
            {
                this.Parent.Controls.Remove(_dgvSumRow);
                if (_vScrollBar != null) this.Parent.Controls.Remove(_vScrollBar);
                if (_hScrollBar != null) this.Parent.Controls.Remove(_hScrollBar);

                // 恢复原始DataGridView的滚动条
                this.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            }
        }

        // 设置合计行DataGridView的列
        private void SetupSumRowColumns()
        {
            // With no columns, the totals grid is left as it was.
            if (_dgvSumRow == null || this.Columns.Count == 0) return;

            _dgvSumRow.Columns.Clear();

            // 根据当前DataGridView的列创建合计DataGridView的列
            // 使用DisplayIndex排序来确保列顺序与当前可见顺序一致
            var sortedColumns = Columns.Cast<System.Windows.Forms.DataGridViewColumn>()
                .OrderBy(col => col.DisplayIndex)
                .ToArray();

            // Columns are added in display order, so column k of the totals grid matches the
            // source column whose DisplayIndex is k. RefreshSumRow and the width handler index by
            // DisplayIndex for this reason.
            foreach (System.Windows.Forms.DataGridViewColumn col in sortedColumns)
            {
                // 为合计行创建一个简化版列，避免使用复杂的列克隆
                System.Windows.Forms.DataGridViewColumn sumColumn;
                // Check box columns become text columns so the cell can hold text such as the
                // header or a total; other columns are cloned.
                if (col is System.Windows.Forms.DataGridViewCheckBoxColumn)
                {
                    sumColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
                    sumColumn.Name = col.Name;
                    sumColumn.HeaderText = col.HeaderText;
                    sumColumn.DataPropertyName = col.DataPropertyName;
                }
                else
                {
                    sumColumn = (System.Windows.Forms.DataGridViewColumn)col.Clone();
                }

                sumColumn.Width = col.Width; // 确保宽度与原始列一致
                sumColumn.DisplayIndex = col.DisplayIndex;
                _dgvSumRow.Columns.Add(sumColumn);
            }

            // 确保行头设置与原DataGridView一致
            _dgvSumRow.RowHeadersWidth = this.RowHeadersWidth;
            _dgvSumRow.RowHeadersVisible = this.RowHeadersVisible;

            // 添加一个空行用于显示求和结果
            if (_dgvSumRow.Rows.Count == 0)
                _dgvSumRow.Rows.Add();
        }

        // 创建滚动条
        private void CreateScrollBars()
        {
            // Each bar is created and hooked once, so repeated calls do not attach its Scroll
            // handler twice. This grid's own bars are turned off on every call.
            if (_vScrollBar == null)
            {
                _vScrollBar = new System.Windows.Forms.VScrollBar();
                _vScrollBar.Scroll += VScrollBar_Scroll;
            }

            if (_hScrollBar == null)
            {
                _hScrollBar = new System.Windows.Forms.HScrollBar();
                _hScrollBar.Scroll += HScrollBar_Scroll;
            }

            // 禁用原始DataGridView的滚动条
            this.ScrollBars = System.Windows.Forms.ScrollBars.None;
        }

        // 定位控件（求和DataGridView和滚动条）
        private void PositionControls()
        {
            // For example, a grid at (10, 20) sized 400×300 with a 17-pixel bar puts the totals
            // grid at (10, 320), 400 wide. The vertical bar goes at (393, 20), 300 high, and the
            // horizontal bar at (10, 345), 383 wide, below the 25-high totals grid.
            if (this.Parent == null || _dgvSumRow == null || _vScrollBar == null || _hScrollBar == null) return;

            int scrollbarWidth = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
            int scrollbarHeight = System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight;

            // 设置求和DataGridView位置在当前DataGridView正下方
            _dgvSumRow.Location = new System.Drawing.Point(this.Location.X, this.Location.Y + this.Height);
            _dgvSumRow.Width = this.Width;

            // 设置合计行的行头宽度与当前DataGridView一致
            _dgvSumRow.RowHeadersWidth = this.RowHeadersWidth;
            _dgvSumRow.RowHeadersVisible = this.RowHeadersVisible;

            // 定位垂直滚动条
            _vScrollBar.Location = new System.Drawing.Point(this.Location.X + this.Width - scrollbarWidth, this.Location.Y);
            _vScrollBar.Height = this.Height; // 不包含合计行高度

            // 定位水平滚动条
            _hScrollBar.Location = new System.Drawing.Point(this.Location.X, this.Location.Y + this.Height + _dgvSumRow.Height);
            _hScrollBar.Width = this.Width - scrollbarWidth;
        }

        // 更新滚动条状态
        private void UpdateScrollBars()
        {
            if (!_isShowSumRow || _vScrollBar == null || _hScrollBar == null) return;

            // 更新垂直滚动条
            int rowCount = this.RowCount;
            // Counts only fully shown rows.
            int displayedRows = this.DisplayedRowCount(false);

            if (rowCount > displayedRows)
            {
                // Here the vertical bar spans this grid plus the totals grid, whereas
                // PositionControls sets it to this grid's height only.
                _vScrollBar.Height = this.Height + (_isShowSumRow ? _dgvSumRow.Height : 0);
                _vScrollBar.Enabled = true;
                _vScrollBar.Minimum = 0;
                // For example, 50 rows with 10 shown give Maximum 49 and LargeChange 9. A WinForms
                // scroll bar reaches at most Maximum − LargeChange + 1, here 41.
                _vScrollBar.Maximum = rowCount - 1;
                _vScrollBar.LargeChange = Math.Max(1, displayedRows - 1); // 根据显示行数设置LargeChange
                _vScrollBar.SmallChange = 1;
                _vScrollBar.Value = Math.Max(0, Math.Min(this.FirstDisplayedScrollingRowIndex, _vScrollBar.Maximum));
            }
            else
            {
                _vScrollBar.Height = this.Height + (_isShowSumRow ? _dgvSumRow.Height : 0);
                _vScrollBar.Enabled = false;
                _vScrollBar.Value = 0;
            }

            // 更新水平滚动条
            int totalWidth = 0;
            foreach (System.Windows.Forms.DataGridViewColumn col in this.Columns)
            {
                if (col.Visible)
                    totalWidth += col.Width;
            }

            // Usable width excludes the row headers, and only visible columns count toward the
            // total.
            int visibleWidth = this.ClientSize.Width - this.RowHeadersWidth; // 减去行头宽度

            if (totalWidth > visibleWidth)
            {
                _hScrollBar.Enabled = true;
                _hScrollBar.Minimum = 0;

                // 改进水平滚动条的最大值计算
                int largeChange = Math.Max(1, visibleWidth / 2); // 每次滚动显示宽度的一半
                int maxOffset = Math.Max(0, totalWidth - visibleWidth); // 确保结果非负
                // For example, 1000 pixels of columns in 600 visible give LargeChange 300,
                // maxOffset 400 and Maximum 699. The highest reachable value, 699 − 300 + 1,
                // equals the 400-pixel offset that shows the last column.
                _hScrollBar.Maximum = maxOffset + largeChange - 1; // 调整最大值以确保可以滚动到边界

                _hScrollBar.LargeChange = largeChange;
                _hScrollBar.SmallChange = 10; // 每次滚动10像素
                // Clamped so a larger current offset cannot push Value past maxOffset.
                _hScrollBar.Value = Math.Max(0, Math.Min(this.HorizontalScrollingOffset, maxOffset));
            }
            else
            {
                _hScrollBar.Enabled = false;
                _hScrollBar.Value = 0;
            }
        }

        // 刷新合计DataGridView的显示
        private void RefreshSumRow()
        {
            // Needs the placeholder row added by SetupSumRowColumns.
            if (_dgvSumRow == null || _dgvSumRow.Rows.Count == 0) return;

            // 重新计算合计
            SumData();

            // 更新合计行的显示
            for (int i = 0; i < this.Columns.Count; i++)
            {
                // Iterates in collection order but writes each value to that column's display
                // position in the totals grid. Column 0, when not summed, writes the header text
                // into the first cell, and a later column whose DisplayIndex is 0 overwrites that
                // cell.
                string propertyName = this.Columns[i].DataPropertyName;

                // A total is shown with two decimals in the current culture; for example, 1234.5
                // shows as 1,234.50 under en-US.
                if (_sumColumns.Contains(propertyName) && _sumValues.ContainsKey(propertyName))
                {
                    // 有合计值的列显示合计值
                    _dgvSumRow[this.Columns[i].DisplayIndex, 0].Value = _sumValues[propertyName].ToString("N2");
                }
                else if (i == 0)
                {
                    // 第一列显示表头
                    _dgvSumRow[i, 0].Value = _sumRowHeaderText;
                }
                else
                {
                    // 其他列留空
                    _dgvSumRow[this.Columns[i].DisplayIndex, 0].Value = "";
                }
            }
        }

        // 计算求和
        private void SumData()
        {
            // Cleared first so names removed from SumColumns leave no old totals.
            _sumValues.Clear();

            foreach (string columnName in _sumColumns)
            {
                // 找到对应列的索引
                int columnIndex = -1;
                for (int i = 0; i < Columns.Count; i++)
                {
                    // Only the first column with this DataPropertyName is summed.
                    if (Columns[i].DataPropertyName == columnName)
                    {
                        columnIndex = i;
                        break;
                    }
                }

                if (columnIndex < 0) continue;

                // 计算合计值
                decimal sum = 0;
                for (int i = 0; i < Rows.Count; i++)
                {
                    // The new-row placeholder is skipped. Cells whose text does not parse as a
                    // decimal in the current culture, null included, add nothing; for example,
                    // 12.5, empty, abc and 3 sum to 15.5.
                    if (Rows[i].IsNewRow) continue; // 跳过新行

                    object value = this[columnIndex, i].Value;
                    if (decimal.TryParse(value?.ToString(), out decimal numValue))
                    {
                        sum += numValue;
                    }
                }

                _sumValues[columnName] = sum;
            }
        }

        // 垂直滚动条滚动事件
        private void VScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // NewValue is used directly as the index of the first shown row.
            _vScrollBar.Height = this.Height + (_isShowSumRow ? _dgvSumRow.Height : 0);
            // 更新DataGridView的滚动位置
            this.FirstDisplayedScrollingRowIndex = e.NewValue;
        }

        // 水平滚动条滚动事件
        private void HScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // 计算总宽度
            int totalWidth = 0;
            foreach (System.Windows.Forms.DataGridViewColumn col in this.Columns)
            {
                if (col.Visible)
                    totalWidth += col.Width;
            }

            int visibleWidth = this.ClientSize.Width - this.RowHeadersWidth;
            int maxOffset = Math.Max(0, totalWidth - visibleWidth);
            // With 1000 pixels of columns in 600 visible, a request for 450 is clamped to 400;
            // both grids get the same offset.
            int newValue = Math.Min(e.NewValue, maxOffset);

            // 同时滚动主DataGridView和合计DataGridView
            this.HorizontalScrollingOffset = newValue;

            // 确保合计行DataGridView也同步滚动
            if (_dgvSumRow != null)
            {
                _dgvSumRow.HorizontalScrollingOffset = newValue;
            }
        }

        // 单元格值变化时刷新合计
        private void MtDataGridView_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Every edited cell triggers a full recount of all summed columns.
            if (_isShowSumRow)
            {
                RefreshSumRow();
            }
        }

        // 添加行时刷新合计
        private void MtDataGridView_RowsAdded(object sender, System.Windows.Forms.DataGridViewRowsAddedEventArgs e)
        {
            if (_isShowSumRow)
            {
                RefreshSumRow();
            }
            // Called even when the totals row is off; UpdateScrollBars then returns at once.
            UpdateScrollBars();
        }

        // 删除行时刷新合计
        private void MtDataGridView_RowsRemoved(object sender, System.Windows.Forms.DataGridViewRowsRemovedEventArgs e)
        {
            if (_isShowSumRow)
            {
                RefreshSumRow();
            }
            UpdateScrollBars();
        }

        // 列宽变化时同步更新合计行对应列的宽度
        private void MtDataGridView_ColumnWidthChanged(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
        {
            // Sets the width of the totals column at the same display position, which relies on
            // SetupSumRowColumns having added columns in display order.
            if (_dgvSumRow != null && e.Column.DisplayIndex < _dgvSumRow.Columns.Count)
            {
                _dgvSumRow.Columns[e.Column.DisplayIndex].Width = e.Column.Width;
            }
            UpdateScrollBars();
        }

        // 列DisplayIndex变化时，同步更新合计行列的DisplayIndex
        private void MtDataGridView_ColumnDisplayIndexChanged(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
        {
            // Rebuilds all totals columns in the new order so each total moves with its column.
            if (_dgvSumRow != null && e.Column.DisplayIndex < _dgvSumRow.Columns.Count)
            {
                // 按新的列顺序重建合计行列并刷新合计值
                SetupSumRowColumns();
                RefreshSumRow();
                // 同时确保宽度也一致
                _dgvSumRow.Columns[e.Column.DisplayIndex].Width = e.Column.Width;
            }
        }

        // 行头宽度变化时同步更新合计DataGridView
        private void MtDataGridView_RowHeadersWidthChanged(object sender, EventArgs e)
        {
            if (_dgvSumRow != null)
            {
                _dgvSumRow.RowHeadersWidth = this.RowHeadersWidth;
            }
        }

        // 滚动事件处理
        private void MtDataGridView_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // 只处理水平滚动，垂直滚动由滚动条处理
            if (_dgvSumRow != null && e.ScrollOrientation == System.Windows.Forms.ScrollOrientation.HorizontalScroll)
            {
                // Mirrors horizontal scrolling started in this grid itself, such as keyboard
                // navigation, onto the totals grid.
                _dgvSumRow.HorizontalScrollingOffset = this.HorizontalScrollingOffset;
            }
        }

        // 父容器变化时添加合计行
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (_isShowSumRow)
            {
                // Runs on every parent change, so the totals grid and bars are added to the new
                // parent as well.
                AddSumRow();
            }
        }

        // 调整合计DataGridView大小和位置的方法
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            if (_isShowSumRow)
            {
                // Keeps the totals grid and bars below and beside this grid when it moves.
                PositionControls();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (_isShowSumRow)
            {
                PositionControls();
                UpdateScrollBars();
            }
        }

        // 自定义数据错误处理方法
        private void CustomDataGridView_DataError(object sender, System.Windows.Forms.DataGridViewDataErrorEventArgs e)
        {
            // Attached to the totals grid in InitSumRowDgv, but it reads columns and cells from
            // this grid using the event's indexes.
            try
            {
                // 处理并包装异常信息
                string errorMessage = $"自定义DataGridView发生数据错误:\n" +
                                $"异常类型: {e.Exception.GetType().Name}\n" +
                                $"异常消息: {e.Exception.Message}\n" +
                                $"行索引: {e.RowIndex}\n" +
                                $"列索引: {e.ColumnIndex}";

                // 特殊处理常见异常类型
                if (e.Exception is System.FormatException &&
                    e.ColumnIndex >= 0 && e.ColumnIndex < this.Columns.Count)
                {
                    var column = this.Columns[e.ColumnIndex];

                    // 复选框列格式错误处理
                    if (column is System.Windows.Forms.DataGridViewCheckBoxColumn
                        && e.RowIndex >= 0 && e.RowIndex < this.Rows.Count)
                    {
                        // 获取当前单元格值并尝试转换
                        var cell = this[e.ColumnIndex, e.RowIndex];
                        if (cell.Value != null)
                        {
                            // Lower-cased and trimmed, so " TRUE " maps to true. The values 1,
                            // true, 是 and yes give true; 0, false, 否 and no give false; any other
                            // text also gives false.
                            string valueStr = cell.Value.ToString().ToLower().Trim();

                            // 转换常见布尔表示形式
                            if (valueStr == "1" || valueStr == "true" || valueStr == "是" || valueStr == "yes")
                            {
                                cell.Value = true;
                                e.ThrowException = false;
                                return;
                            }
                            else if (valueStr == "0" || valueStr == "false" || valueStr == "否" || valueStr == "no")
                            {
                                cell.Value = false;
                                e.ThrowException = false;
                                return;
                            }
                            else
                            {
                                // 无法识别的值，设置默认值
                                cell.Value = false;
                                e.ThrowException = false;
                                return;
                            }
                        }
                        else
                        {
                            // 空值设置为默认值
                            cell.Value = false;
                            e.ThrowException = false;
                            return;
                        }
                    }
                }

                // 其他异常统一抑制
                e.ThrowException = false;
            }
            catch (Exception ex)
            {
                // 防止异常处理过程中出现新异常
                System.Diagnostics.Debug.WriteLine($"DataError事件处理异常: {ex.Message}");
                // Even an exception inside this handler ends with ThrowException set to false, so
                // every data error routed here is suppressed.
                e.ThrowException = false;
            }
        }

        #endregion
    }
}
