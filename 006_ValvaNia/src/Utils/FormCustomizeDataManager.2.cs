/*
 * Saves and restores a WinForms form's size, position and the column layout of each ListView and
 * DataGridView on it, through a data object of type T stored under a key. The CustomizeData
 * property loads that object once and caches it, falling back to a new T when nothing usable comes
 * back. LoadFormSettings pushes the cached values onto the form and its controls, while
 * SaveFormSettings pulls the current values into the same object and writes it back. Controls are
 * found by a recursive walk of the control tree and matched to stored entries by their Name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace ValvaNia.Utils
{
    /// <summary>
    /// 窗体自定义数据管理器
    /// </summary>
    /// <typeparam name="T">自定义数据类型</typeparam>
    public class FormCustomizeDataManager<T> where T : class, IFormCustomizeData, new()
    {
        private readonly Form _form;
        private readonly string _customizeKey;
        /// <summary>
        /// Stays null until CustomizeData is first read; after that it holds the same object for
        /// the manager's lifetime, and both load and save work on it.
        /// </summary>
        private T _customizeData;

        /// <summary>
        /// 自定义数据属性
        /// </summary>
        public T CustomizeData => _customizeData ?? (_customizeData = LoadCustomizeData() ?? new T());

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormCustomizeDataManager(Form form, string customizeKey)
        {
            _form = form ?? throw new ArgumentNullException(nameof(form));
            _customizeKey = customizeKey ?? throw new ArgumentNullException(nameof(customizeKey));
        }

        /// <summary>
        /// 加载窗体设置
        /// </summary>
        public void LoadFormSettings()
        {
            // Reading CustomizeData here triggers the stored load on first use. Calling
            // LoadFormSettings again reuses the cached object rather than reading storage anew.
            var data = CustomizeData;
            
            // 加载窗体大小和位置
            LoadFormSizeAndLocation(data.FormSize, data.FormLocation);
            
            // 加载 ListView 设置
            LoadListViewSettings(data.ListViewSettings);
            
            // 加载 DataGridView 设置
            LoadDataGridViewSettings(data.DataGridViewSettings);
        }

        /// <summary>
        /// 保存窗体设置
        /// </summary>
        public void SaveFormSettings()
        {
            // Each Get method builds fresh dictionaries from the controls now on the form, so
            // entries for controls that are gone are dropped on save.
            var data = CustomizeData;
            
            // 保存窗体大小和位置
            data.FormSize = _form.Size;
            // Size and location are written as they are, with no threshold; the limits apply only
            // when loading.
            data.FormLocation = _form.Location;
            
            // 保存 ListView 设置
            data.ListViewSettings = GetListViewSettings();
            
            // 保存 DataGridView 设置
            data.DataGridViewSettings = GetDataGridViewSettings();
            
            // 序列化保存
            SaveCustomizeData(data);
        }

        /// <summary>
        /// 加载窗体大小和位置
        /// </summary>
        private void LoadFormSizeAndLocation(Size formSize, Point formLocation)
        {
            // A size of 200 or less on either side is ignored, which also skips a default (0,0)
            // Size. For example, 800x150 leaves the current size unchanged.
            if (formSize.Width > 200 && formSize.Height > 200)
            {
                _form.Size = formSize;
            }
            
            // Positions are kept down to -999 on each axis, so (-500, 20) is applied while (-1000,
            // 20) leaves the form where it is.
            if (formLocation.X > -1000 && formLocation.Y > -1000)
            {
                _form.Location = formLocation;
            }
        }

        /// <summary>
        /// 加载 ListView 设置
        /// </summary>
        private void LoadListViewSettings(Dictionary<string, ListViewCustomizeData> listViewSettings)
        {
            if (listViewSettings == null) return;
            
            // 递归查找所有 ListView 控件
            var listViews = FindControls<ListView>(_form);
            
            foreach (var listView in listViews)
            {
                // Matching is by control Name, so every ListView sharing a name receives the same
                // entry.
                if (listViewSettings.ContainsKey(listView.Name))
                {
                    var settings = listViewSettings[listView.Name];
                    ApplyListViewSettings(listView, settings);
                }
            }
        }

        /// <summary>
        /// 应用 ListView 设置
        /// </summary>
        private void ApplyListViewSettings(ListView listView, ListViewCustomizeData settings)
        {
            // Both lists must be present, or nothing is applied, not even widths.
            if (settings.ColumnWidths == null || settings.ColumnOrder == null) return;
            
            // 设置列宽
            for (int i = 0; i < Math.Min(listView.Columns.Count, settings.ColumnWidths.Count); i++)
            {
                // Widths of 30 or less are skipped and the column keeps its current width. Only
                // the first min(column count, saved count) columns are touched.
                if (settings.ColumnWidths[i] > 30)
                {
                    listView.Columns[i].Width = settings.ColumnWidths[i];
                }
            }
            
            // 设置列顺序
            if (settings.ColumnOrder.Count == listView.Columns.Count)
            {
                // Order is restored only when the saved count equals the current column count, so
                // adding or removing a column discards the saved order. An exception here is
                // swallowed and stops the remaining moves, while the widths set above stay.
                try
                {
                    // Columns are visited in ascending order of their target display index, so
                    // each move lands in its slot without shifting slots already filled. For
                    // example, ColumnOrder [2,0,1] visits column 1 (to 0), then column 2 (to 1),
                    // then column 0 (to 2).
                    foreach (int i in Enumerable.Range(0, settings.ColumnOrder.Count).OrderBy(c => settings.ColumnOrder[c]))
                    {
                        listView.Columns[i].DisplayIndex = settings.ColumnOrder[i];
                    }
                }
                catch { /* 忽略列顺序设置错误 */ }
            }
        }

        /// <summary>
        /// 获取 ListView 设置
        /// </summary>
        private Dictionary<string, ListViewCustomizeData> GetListViewSettings()
        {
            var settings = new Dictionary<string, ListViewCustomizeData>();
            var listViews = FindControls<ListView>(_form);
            
            foreach (var listView in listViews)
            {
                // Both lists are indexed by the column's position in Columns, with ColumnOrder
                // holding its DisplayIndex, which is the form ApplyListViewSettings reads back.
                var data = new ListViewCustomizeData
                {
                    ColumnWidths = listView.Columns.Cast<ColumnHeader>().Select(c => c.Width).ToList(),
                    ColumnOrder = listView.Columns.Cast<ColumnHeader>().Select(c => c.DisplayIndex).ToList()
                };
                // Index assignment means a later ListView with the same Name overwrites an earlier
                // one.
                settings[listView.Name] = data;
            }
            
            return settings;
        }

        /// <summary>
        /// 加载 DataGridView 设置
        /// </summary>
        private void LoadDataGridViewSettings(Dictionary<string, DataGridViewCustomizeData> dataGridViewSettings)
        {
            if (dataGridViewSettings == null) return;
            
            var dataGridViews = FindControls<DataGridView>(_form);
            
            foreach (var dataGridView in dataGridViews)
            {
                if (dataGridViewSettings.ContainsKey(dataGridView.Name))
                {
                    var settings = dataGridViewSettings[dataGridView.Name];
                    ApplyDataGridViewSettings(dataGridView, settings);
                }
            }
        }

        /// <summary>
        /// 应用 DataGridView 设置
        /// </summary>
        private void ApplyDataGridViewSettings(DataGridView dataGridView, DataGridViewCustomizeData settings)
        {
            if (settings.ColumnWidths == null || settings.ColumnOrder == null) return;
            
            // Unlike the ListView version, the whole apply sits inside one try, so an exception in
            // widths or visibility also silently skips the steps after it.
            try
            {
                // 设置列宽
                for (int i = 0; i < Math.Min(dataGridView.Columns.Count, settings.ColumnWidths.Count); i++)
                {
                    if (settings.ColumnWidths[i] > 30)
                    {
                        dataGridView.Columns[i].Width = settings.ColumnWidths[i];
                    }
                }

                // 设置列可见性
                if (settings.ColumnVisible != null)
                {
                    // Visibility has no threshold and is applied at every position the saved list
                    // and the grid share.
                    for (int i = 0; i < Math.Min(dataGridView.Columns.Count, settings.ColumnVisible.Count); i++)
                    {
                        dataGridView.Columns[i].Visible = settings.ColumnVisible[i];
                    }
                }
                
                // 设置列顺序
                if (settings.ColumnOrder.Count == dataGridView.Columns.Count)
                {
                    foreach (int i in Enumerable.Range(0, settings.ColumnOrder.Count).OrderBy(c => settings.ColumnOrder[c]))
                    {
                        // Out-of-range display indexes are skipped one by one instead of
                        // abandoning the whole order.
                        if (settings.ColumnOrder[i] >= 0 && settings.ColumnOrder[i] < dataGridView.Columns.Count)
                        {
                            dataGridView.Columns[i].DisplayIndex = settings.ColumnOrder[i];
                        }
                    }
                }
            }
            catch { /* 忽略设置错误 */ }
        }

        /// <summary>
        /// 获取 DataGridView 设置
        /// </summary>
        private Dictionary<string, DataGridViewCustomizeData> GetDataGridViewSettings()
        {
            var settings = new Dictionary<string, DataGridViewCustomizeData>();
            var dataGridViews = FindControls<DataGridView>(_form);
            
            foreach (var dataGridView in dataGridViews)
            {
                // Captures width, DisplayIndex and Visible for each column position, the three
                // lists ApplyDataGridViewSettings reads back.
                var data = new DataGridViewCustomizeData
                {
                    ColumnWidths = dataGridView.Columns.Cast<DataGridViewColumn>().Select(c => c.Width).ToList(),
                    ColumnOrder = dataGridView.Columns.Cast<DataGridViewColumn>().Select(c => c.DisplayIndex).ToList(),
                    ColumnVisible = dataGridView.Columns.Cast<DataGridViewColumn>().Select(c => c.Visible).ToList()
                };
                settings[dataGridView.Name] = data;
            }
            
            return settings;
        }

        /// <summary>
        /// 递归查找指定类型的控件
        /// </summary>
        private static IEnumerable<TControl> FindControls<TControl>(Control parent) where TControl : Control
        {
            var result = new List<TControl>();
            
            // The walk starts at parent's children and is depth-first, visiting a control before
            // its own children. Controls nested inside a matched control are therefore found too
            // and appear after it.
            foreach (Control control in parent.Controls)
            {
                if (control is TControl typedControl)
                {
                    result.Add(typedControl);
                }
                
                // 递归查找子控件
                result.AddRange(FindControls<TControl>(control));
            }
            
            return result;
        }

        /// <summary>
        /// 加载自定义数据
        /// </summary>
        private T LoadCustomizeData()
        {
            try
            {
                // The as T cast yields null when the stored object is not a T, and any exception
                // is also turned into null. Either way, CustomizeData then falls back to new T().
                return DormeTia.Customer.CustomerData.GetCustomerData(_customizeKey) as T;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 保存自定义数据
        /// </summary>
        private void SaveCustomizeData(T data)
        {
            try
            {
                // Errors are swallowed, so a failed save gives no signal and the cached
                // CustomizeData keeps the new values anyway.
                DormeTia.Customer.CustomerData.SaveCustomerData(_customizeKey, data);
            }
            catch { /* 忽略保存错误 */ }
        }
    }

    /// <summary>
    /// ListView 自定义数据类
    /// </summary>
    [DataContract]
    public class ListViewCustomizeData
    {
        /// <summary>
        /// Position in this list matches the column's position in ListView.Columns.
        /// </summary>
        [DataMember]
        public List<int> ColumnWidths { get; set; }

        [DataMember]
        public List<int> ColumnOrder { get; set; }

        public ListViewCustomizeData() { }
    }

    /// <summary>
    /// DataGridView 自定义数据类
    /// </summary>
    [DataContract]
    public class DataGridViewCustomizeData
    {
        [DataMember]
        public List<int> ColumnWidths { get; set; }

        [DataMember]
        public List<int> ColumnOrder { get; set; }

        [DataMember]
        public List<bool> ColumnVisible { get; set; }

        public DataGridViewCustomizeData() { }
    }

    /// <summary>
    /// 基础窗体自定义数据类
    /// </summary>
    [DataContract]
    public class BaseFormCustomizeData : IFormCustomizeData
    {
        /// <summary>
        /// 窗体大小
        /// </summary>
        [DataMember]
        public Size FormSize { get; set; }

        /// <summary>
        /// 窗体位置
        /// </summary>
        [DataMember]
        public Point FormLocation { get; set; }

        /// <summary>
        /// ListView 自定义设置
        /// Key: ListView控件名称, Value: ListView自定义设置
        /// </summary>
        [DataMember]
        public Dictionary<string, ListViewCustomizeData> ListViewSettings { get; set; }

        /// <summary>
        /// DataGridView 自定义设置
        /// Key: DataGridView控件名称, Value: DataGridView自定义设置
        /// </summary>
        [DataMember]
        public Dictionary<string, DataGridViewCustomizeData> DataGridViewSettings { get; set; }

        /// <summary>
        /// A new instance starts with empty dictionaries, yet the load methods still return early
        /// when a dictionary is null.
        /// </summary>
        public BaseFormCustomizeData()
        {
            ListViewSettings = new Dictionary<string, ListViewCustomizeData>();
            DataGridViewSettings = new Dictionary<string, DataGridViewCustomizeData>();
        }
    }
}
