/*
 * Saves and restores a WinForms form's size and location, plus the column layouts of its ListView
 * and DataGridView controls, under one key through CustomerData. CustomizeData loads the stored
 * object on first use and caches it. LoadFormSettings writes that object onto the form, and
 * SaveFormSettings reads the form back into the same cached object and stores it. Controls are
 * found by walking the whole control tree and are matched by Name. The three DataContract classes
 * carry the column lists and a base set of fields that a data type can build on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DormeTia.Customer;

namespace ValvaNia.Utils
{
    /// <summary>
    /// 表单客制化数据管理器
    /// </summary>
    /// <typeparam name="T">客制化数据类型，必须实现IFormCustomizeData接口</typeparam>
    public class FormCustomizeDataManager<T> where T : class, IFormCustomizeData, new()
    {
        private readonly Form _form;
        private readonly string _customizeKey;
        /// <summary>
        /// Null until CustomizeData is first read; after that the same instance is reused and is
        /// changed by SaveFormSettings.
        /// </summary>
        private T _customizeData;

        /// <summary>
        /// 获取客户自定义数据
        /// </summary>
        public T CustomizeData
        {
            get
            {
                if (_customizeData == null)
                {
                    // A failed load, a missing entry or a stored object that is not a T all give
                    // null here, so a fresh T with default values is used instead.
                    _customizeData = LoadCustomizeData() ?? new T();
                }
                return _customizeData;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">要管理的窗体</param>
        /// <param name="customizeKey">客户化数据键名</param>
        public FormCustomizeDataManager(Form form, string customizeKey)
        {
            _form = form ?? throw new ArgumentNullException(nameof(form));
            _customizeKey = customizeKey ?? throw new ArgumentNullException(nameof(customizeKey));
        }

        /// <summary>
        /// 加载并应用表单设置
        /// </summary>
        public void LoadFormSettings()
        {
            var data = CustomizeData;

            // 设置窗体大小和位置
            RestoreFormSize(data.FormSize, data.FormLocation);

            // 恢复ListView设置
            RestoreListViewSettings(data.ListViewSettings);
            // 恢复DataGridView设置
            RestoreDataGridViewSettings(data.DataGridViewSettings);
        }

        /// <summary>
        /// 保存窗体设置
        /// </summary>
        public void SaveFormSettings()
        {
            // The cached object is overwritten field by field, so values loaded earlier are
            // replaced by the form's current state before saving.
            var data = CustomizeData;

            // 保存窗体大小和位置
            data.FormSize = _form.Size;
            data.FormLocation = _form.Location;

            // 保存ListView设置
            data.ListViewSettings = GetListViewSettings();
            // 保存DataGridView设置
            data.DataGridViewSettings = GetDataGridViewSettings();

            SaveCustomizeData(data);
        }

        /// <summary>
        /// 恢复窗体大小和位置
        /// </summary>
        private void RestoreFormSize(Size formSize, Point formLocation)
        {
            // Sizes of 200 or less in either dimension are ignored, so a fresh data object's Size
            // of 0 by 0 keeps the designer size.
            if (formSize.Width > 200 && formSize.Height > 200)
            {
                _form.Size = formSize;
            }

            // A fresh data object's location of (0,0) passes this check, so the form is moved to
            // (0,0).
            if (formLocation.X > -1000 && formLocation.Y > -1000)
            {
                _form.Location = formLocation;
            }
        }

        /// <summary>
        /// 恢复ListView设置
        /// </summary>
        private void RestoreListViewSettings(Dictionary<string, ListViewCustomizeData> listViewSettings)
        {
            if (listViewSettings == null) return;

            foreach (var control in GetAllControls(_form))
            {
                // Matching is by control name alone, so every ListView with a stored name receives
                // that name's settings.
                if (control is ListView listView && listViewSettings.ContainsKey(control.Name))
                {
                    var settings = listViewSettings[control.Name];
                    RestoreListViewColumns(listView, settings);
                }
            }
        }

        /// <summary>
        /// 恢复ListView列设置
        /// </summary>
        private void RestoreListViewColumns(ListView listView, ListViewCustomizeData settings)
        {
            // Both lists must be present; a data set that holds only one of them restores nothing.
            if (settings.ColumnWidths == null || settings.ColumnOrder == null) return;

            // 恢复列宽
            for (int i = 0; i < Math.Min(listView.Columns.Count, settings.ColumnWidths.Count); i++)
            {
                // Stored widths of 30 or less are skipped and the column keeps its current width.
                // When the counts differ, only the first Math.Min columns are touched.
                if (settings.ColumnWidths[i] > 30)
                {
                    listView.Columns[i].Width = settings.ColumnWidths[i];
                }
            }

            // 恢复列顺序
            if (settings.ColumnOrder.Count == listView.Columns.Count)
            {
                // Column order is restored only when the stored count matches exactly, because
                // display indexes saved for a different set of columns would not fit.
                try
                {
                    // Columns are visited in order of their target display index, so each one is
                    // placed after the ones before it. Example: ColumnOrder [2,0,1] visits column
                    // 1 (set to 0), then column 2 (set to 1), then column 0 (set to 2).
                    foreach (int i in Enumerable.Range(0, settings.ColumnOrder.Count).OrderBy(c => settings.ColumnOrder[c]))
                    {
                        listView.Columns[i].DisplayIndex = settings.ColumnOrder[i];
                    }
                }
                catch (Exception)
                {
                    // 列顺序恢复失败时忽略，保持默认顺序
                }
            }
        }

        /// <summary>
        /// 获取ListView设置
        /// </summary>
        private Dictionary<string, ListViewCustomizeData> GetListViewSettings()
        {
            var settings = new Dictionary<string, ListViewCustomizeData>();

            foreach (var control in GetAllControls(_form))
            {
                if (control is ListView listView)
                {
                    var columnData = new ListViewCustomizeData
                    {
                        ColumnWidths = listView.Columns.Cast<ColumnHeader>().Select(c => c.Width).ToList(),
                        ColumnOrder = listView.Columns.Cast<ColumnHeader>().Select(c => c.DisplayIndex).ToList()
                    };

                    // Two controls with the same Name share one key, and the one met later in the
                    // tree walk wins.
                    settings[control.Name] = columnData;
                }
            }

            return settings;
        }


        /// <summary>
        /// 恢复DataGridView设置
        /// </summary>
        private void RestoreDataGridViewSettings(Dictionary<string, DataGridViewCustomizeData> dataGridViewSettings)
        {
            if (dataGridViewSettings == null) return;

            foreach (var control in GetAllControls(_form))
            {
                if (control is DataGridView dataGridView && dataGridViewSettings.ContainsKey(control.Name))
                {
                    var settings = dataGridViewSettings[control.Name];
                    RestoreDataGridViewColumns(dataGridView, settings);
                }
            }
        }

        /// <summary>
        /// 恢复DataGridView列设置
        /// </summary>
        private void RestoreDataGridViewColumns(DataGridView dataGridView, DataGridViewCustomizeData settings)
        {
            // One try block wraps widths, visibility and order, so an exception partway through
            // keeps the earlier steps and skips the rest.
            if (settings.ColumnWidths == null || settings.ColumnOrder == null) return;

            try
            {
                // 恢复列宽
                for (int i = 0; i < Math.Min(dataGridView.Columns.Count, settings.ColumnWidths.Count); i++)
                {
                    if (settings.ColumnWidths[i] > 30)
                    {
                        dataGridView.Columns[i].Width = settings.ColumnWidths[i];
                    }
                }

                // 恢复列可见性
                if (settings.ColumnVisible != null)
                {
                    for (int i = 0; i < Math.Min(dataGridView.Columns.Count, settings.ColumnVisible.Count); i++)
                    {
                        // Visibility has no threshold: every stored flag within the shorter count
                        // is applied.
                        dataGridView.Columns[i].Visible = settings.ColumnVisible[i];
                    }
                }

                // 恢复列顺序
                if (settings.ColumnOrder.Count == dataGridView.Columns.Count)
                {
                    foreach (int i in Enumerable.Range(0, settings.ColumnOrder.Count).OrderBy(c => settings.ColumnOrder[c]))
                    {
                        // Unlike the ListView path, out-of-range indexes are skipped here instead
                        // of being left to throw.
                        if (settings.ColumnOrder[i] >= 0 && settings.ColumnOrder[i] < dataGridView.Columns.Count)
                        {
                            dataGridView.Columns[i].DisplayIndex = settings.ColumnOrder[i];
                        }
                    }
                }
            }
            catch (Exception)
            {
                // 列设置恢复失败时忽略，保持默认设置
            }
        }

        /// <summary>
        /// 获取DataGridView设置
        /// </summary>
        private Dictionary<string, DataGridViewCustomizeData> GetDataGridViewSettings()
        {
            var settings = new Dictionary<string, DataGridViewCustomizeData>();

            foreach (var control in GetAllControls(_form))
            {
                if (control is DataGridView dataGridView)
                {
                    var columnData = new DataGridViewCustomizeData
                    {
                        ColumnWidths = dataGridView.Columns.Cast<DataGridViewColumn>().Select(c => c.Width).ToList(),
                        ColumnOrder = dataGridView.Columns.Cast<DataGridViewColumn>().Select(c => c.DisplayIndex).ToList(),
                        ColumnVisible = dataGridView.Columns.Cast<DataGridViewColumn>().Select(c => c.Visible).ToList()
                    };

                    settings[control.Name] = columnData;
                }
            }

            return settings;
        }



        /// <summary>
        /// 递归获取所有子控件
        /// </summary>
        private static IEnumerable<Control> GetAllControls(Control container)
        {
            var controls = new List<Control>();
            // The walk is pre-order and depth first: a control comes before its children, and
            // nested containers are searched at any depth.
            foreach (Control ctrl in container.Controls)
            {
                controls.Add(ctrl);
                controls.AddRange(GetAllControls(ctrl));
            }
            return controls;
        }

        /// <summary>
        /// 加载客户自定义数据
        /// </summary>
        private T LoadCustomizeData()
        {
            try
            {
                // The as cast returns null for a stored object of another type, so no cast
                // exception escapes.
                return CustomerData.GetCustomerData(_customizeKey) as T;
            }
            catch (Exception)
            {
                // 加载失败时返回null，将使用默认值
                return null;
            }
        }

        /// <summary>
        /// 保存客户自定义数据
        /// </summary>
        private void SaveCustomizeData(T data)
        {
            try
            {
                // Errors are swallowed, so a failed save leaves no trace, and the next load
                // returns the older data or defaults.
                CustomerData.SaveCustomerData(_customizeKey, data);
            }
            catch (Exception )
            {
                // 保存失败时忽略，不影响程序正常运行
            }
        }


    }

    /// <summary>
    /// ListView列设置数据
    /// </summary>
    [DataContract]
    public class ListViewCustomizeData
    {
        /// <summary>
        /// Index i holds the width of column i in the Columns collection, aligned with ColumnOrder.
        /// </summary>
        [DataMember]
        public List<int> ColumnWidths { get; set; }
        /// <summary>
        /// Holds the DisplayIndex of each column, by collection index.
        /// </summary>
        [DataMember]
        public List<int> ColumnOrder { get; set; }
    }

    /// <summary>
    /// DataGridView列设置数据
    /// </summary>
    [DataContract]
    public class DataGridViewCustomizeData
    {
        [DataMember]
        public List<int> ColumnWidths { get; set; }
        [DataMember]
        public List<int> ColumnOrder { get; set; }
        /// <summary>
        /// Holds the Visible flag of each column, by the same index as the other two lists.
        /// </summary>
        [DataMember]
        public List<bool> ColumnVisible { get; set; }
    }

    /// <summary>
    /// 基础表单客户化数据类 - 包含所有表单的通用字段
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
        /// ListView列设置（控件名 -> 设置数据）
        /// </summary>
        [DataMember]
        public Dictionary<string, ListViewCustomizeData> ListViewSettings { get; set; }

        /// <summary>
        /// DataGridView列设置（控件名 -> 设置数据）
        /// </summary>
        [DataMember]
        public Dictionary<string, DataGridViewCustomizeData> DataGridViewSettings { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseFormCustomizeData()
        {
            // Both dictionaries start empty, so a newly built instance never hands null settings
            // to the restore methods.
            ListViewSettings = new Dictionary<string, ListViewCustomizeData>();
            DataGridViewSettings = new Dictionary<string, DataGridViewCustomizeData>();
        }
    }
}
