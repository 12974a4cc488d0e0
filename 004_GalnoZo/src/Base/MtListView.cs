/*
 * Keeps a details-style list view's column widths, alignment and display order in customer data
 * under CustomizeKey, matching columns by header text. Loading and applying are two steps:
 * LoadColumnSettings reads the stored data into _loadedSettings, and RestoreColumnSettings (or
 * OnColumnsInitialized) applies it once the columns exist. Calling Restore before Load, or before
 * columns are added, does nothing. Saving takes a fresh snapshot of every column. It runs when the
 * owning form closes, hooked once the handle is created, and again on Dispose.
 */
using DormeTia.Customer;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace GalnoZo.Base
{
    /// <summary>
    /// 添加客户化方法
    /// </summary>
    public class MtListView : ListView
    {
        /// <summary>
        /// Storage key; while null or empty, load, save and reset all return without touching
        /// storage.
        /// </summary>
        private string _customizeKey;
        /// <summary>
        /// Data read by LoadColumnSettings and waiting to be applied; null means nothing loaded, a
        /// failed load, or a reset.
        /// </summary>
        private MtListViewCustomizeData _loadedSettings;

        /// <summary>
        /// 客户化配置标识符（客户化键名）
        /// 必须通过设置此属性来启用客户化功能
        /// 示例：listView.CustomizeKey = "MtFixtureInfo.CheckInfo.CheckDataQueryForm";
        /// </summary>
        public string CustomizeKey
        {
            get { return _customizeKey; }
            set { _customizeKey = value; }
        }
        public MtListView()
        {
            InitializeDefaults();
            AttachFormEvents();
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
        }
        /// <summary>
        /// 手动恢复列设置（解决加载顺序问题）
        /// 必须在所有列添加到ListView后再调用此方法
        /// 推荐在窗体Load事件中所有列添加完成后调用
        /// </summary>
        public void OnColumnsInitialized()
        {
            // Both conditions are needed: without loaded data there is nothing to apply, and
            // without columns there is nothing to match.
            if (_loadedSettings != null && Columns.Count > 0)
            {
                RestoreColumnSettings();
            }
        }

        #region 初始化和事件处理

        private void InitializeDefaults()
        {
            View = View.Details;
            AllowColumnReorder = true;
            FullRowSelect = true;
            GridLines = true;
        }

        private void AttachFormEvents()
        {
            // The form is looked up only once the handle exists, when the control normally sits on
            // its form. If no form is found, only Dispose saves.
            HandleCreated += (s, e) =>
            {
                var form = FindForm();
                if (form != null)
                {
                    form.FormClosed += OnFormClosed;
                }
            };
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            SaveColumnSettings();
        }

        #endregion

        #region 核心业务方法

        /// <summary>
        /// 加载列配置（分离加载和应用为两个阶段）
        /// </summary>
        /// <returns>是否成功加载配置</returns>
        public bool LoadColumnSettings()
        {
            if (string.IsNullOrEmpty(_customizeKey))
                return false;

            try
            {
                _loadedSettings = LoadFromStorage();
                // True only when the data has at least one column. A null result or a null list
                // compares as null > 0, which is false. An empty list is still kept in
                // _loadedSettings.
                return _loadedSettings?.ColumnMetas?.Count > 0;
            }
            catch
            {
                // Any storage error clears the loaded data, so a later Restore does nothing.
                _loadedSettings = null;
                return false;
            }
        }
        /// <summary>
        /// 应用列设置（安全版本：仅当已加载且有列时执行）
        /// </summary>
        /// <returns>是否成功应用配置</returns>
        public bool RestoreColumnSettings()
        {
            if (_loadedSettings?.ColumnMetas == null || Columns.Count == 0)
                return false;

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
        /// 保存列设置
        /// </summary>
        public void SaveColumnSettings()
        {
            // With no columns nothing is written, so an empty view never overwrites a stored
            // layout.
            if (string.IsNullOrEmpty(_customizeKey) || Columns.Count == 0)
                return;

            try
            {
                var settings = new MtListViewCustomizeData
                {
                    ColumnMetas = Columns.Cast<ColumnHeader>()
                                       .Select(col => new ListViewColumnMetaInfo(col))
                                       .ToList()
                };

                SaveToStorage(settings);
            }
            catch
            {
                // 静默处理保存异常
            }
        }

        /// <summary>
        /// 应用列配置到当前ListView
        /// </summary>
        private void ApplyColumnConfiguration()
        {
            // Keyed by header text, so two saved columns with the same text make this throw.
            // RestoreColumnSettings catches that and returns false.
            var columnDict = _loadedSettings.ColumnMetas.ToDictionary(m => m.Text);

            // 应用宽度和对齐方式
            foreach (ColumnHeader col in Columns)
            {
                // Columns with no saved entry keep their current width and alignment; saved
                // entries with no matching column are ignored.
                if (columnDict.TryGetValue(col.Text, out var saved))
                {
                    // Clamps to 30..2000: a saved width of 10 becomes 30, 5000 becomes 2000, and
                    // 150 stays 150.
                    col.Width = Math.Max(30, Math.Min(2000, saved.Width));
                    col.TextAlign = saved.TextAlign;
                }
            }

            // 应用列顺序
            ApplyColumnOrder(columnDict);
        }

        /// <summary>
        /// 应用列顺序
        /// </summary>
        private void ApplyColumnOrder(Dictionary<string, ListViewColumnMetaInfo> columnDict)
        {
            // Only matched columns are reordered, sorted by saved index and renumbered from 0. For
            // example, saved indexes 4, 1, 7 give the columns that had 1, 4, 7 the new indexes 0,
            // 1, 2. OrderBy is stable, so ties keep collection order.
            var sortedColumns = Columns.Cast<ColumnHeader>()
                                     .Where(c => columnDict.ContainsKey(c.Text))
                                     .OrderBy(c => columnDict[c.Text].DisplayIndex)
                                     .ToList();

            for (int i = 0; i < sortedColumns.Count; i++)
            {
                sortedColumns[i].DisplayIndex = i;
            }
        }



        #endregion

        #region 客户化操作

        /// <summary>
        /// 重置列设置为默认
        /// </summary>
        public void ResetColumnSettings()
        {
            if (string.IsNullOrEmpty(_customizeKey))
                return;

            try
            {
                // Stores null under the key and drops the loaded data; the visible columns are
                // left as they are. A later save on form close or Dispose writes the current
                // layout again.
                CustomerData.SaveCustomerData(_customizeKey, null);
                _loadedSettings = null;
            }
            catch
            {
                // 静默处理
            }
        }

        #endregion

        #region 数据持久化方法

        private MtListViewCustomizeData LoadFromStorage()
        {
            // The as cast turns stored data of any other type into null, which LoadColumnSettings
            // treats as nothing loaded.
            return CustomerData.GetCustomerData(_customizeKey) as MtListViewCustomizeData;
        }

        private void SaveToStorage(MtListViewCustomizeData data)
        {
            CustomerData.SaveCustomerData(_customizeKey, data);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Saves only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                SaveColumnSettings();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// MtListView 客户化数据类（公开类以支持客户化）
    /// </summary>
    [DataContract]
    public class MtListViewCustomizeData
    {
        /// <summary>
        /// 列配置元数据列表
        /// </summary>
        [DataMember]
        public List<ListViewColumnMetaInfo> ColumnMetas { get; set; }

        public MtListViewCustomizeData()
        {
            // Instances built in code start with an empty list; Load and Restore still check for a
            // null list.
            ColumnMetas = new List<ListViewColumnMetaInfo>();
        }
    }

    /// <summary>
    /// One column's saved layout. Only Text is used to match it back to a column; Name is stored
    /// but not read when applying.
    /// </summary>
    [DataContract]
    public class ListViewColumnMetaInfo
    {
        #region 属性

        /// <summary>
        /// 列名称（在ListView中的Name属性）
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// 列标题显示文本
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// 列宽度
        /// </summary>
        [DataMember]
        public int Width { get; set; }

        /// <summary>
        /// 列显示顺序索引
        /// </summary>
        [DataMember]
        public int DisplayIndex { get; set; }

        /// <summary>
        /// 文本对齐方式
        /// </summary>
        [DataMember]
        public HorizontalAlignment TextAlign { get; set; }

        #endregion

        #region 构造

        public ListViewColumnMetaInfo() { }

        /// <summary>
        /// Captures the column's state at the moment of saving, including its current DisplayIndex.
        /// </summary>
        public ListViewColumnMetaInfo(ColumnHeader column)
        {
            Name = column.Name;
            Text = column.Text;
            Width = column.Width;
            DisplayIndex = column.DisplayIndex;
            TextAlign = column.TextAlign;
        }

        #endregion
    }
}
