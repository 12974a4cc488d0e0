/*
 * Wraps an NX Block Styler tree control so that its columns are created, sized and shown from a
 * column list stored under a configuration key. The constructor loads the stored list, and
 * InitializeColumns then inserts one tree column per name, taking widths from that list or a 120
 * default, and applies the stored visibility. The node helpers add, delete and edit rows, and they
 * write only into columns the tree actually has. SaveConfig copies the tree's current widths and
 * visibility back into the list before writing it under the same key. ShowColumnSetupDialog opens
 * a separate setup dialog bound to that key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NXOpen.BlockStyler;
using NXOpen.UF;

namespace ValvaNia.Base
{
    /// <summary>
    /// 功能类：管理Tree控件的列设置
    /// </summary>
    public class ColumnManager
    {
        private readonly NXOpen.BlockStyler.Tree _tree;
        private readonly string _configKey;
        /// <summary>
        /// Per-column settings, paired with tree columns by list position rather than by name. It
        /// is replaced by defaults when the stored list is null or empty.
        /// </summary>
        private List<ColumnInfo> _columns;
        /// <summary>
        /// Names given to InitializeColumns; they are also handed to the setup dialog so it can
        /// build its own defaults.
        /// </summary>
        private List<string> _columnNames;


        public ColumnManager(NXOpen.BlockStyler.Tree tree, string configKey)
        {
            _tree = tree ?? throw new ArgumentNullException(nameof(tree));
            _configKey = configKey ?? throw new ArgumentNullException(nameof(configKey));

            // Loading happens before any column is inserted, so InitializeColumns can tell whether
            // a stored list exists.
            LoadConfiguration();
        }

        /// <summary>
        /// 初始化Tree控件的列
        /// </summary>
        public void InitializeColumns(List<string> columnNames)
        {
            _columnNames = columnNames ?? new List<string>();
            // A null or empty stored list is replaced by defaults built from these names, which
            // also leaves _columns non-null for SetColumnVisible and SaveConfig.
            if (_columns == null || _columns.Count == 0)
            {
                InitializeDefaultColumns();
            }

            // 添加列
            for (int i = 0; i < _columnNames.Count; i++)
            {
                // Width comes from the settings entry at the same position, so if the stored list
                // is shorter than the names, the extra columns get 120.
                int width = GetColumnWidth(i);
                _tree.InsertColumn(i, _columnNames[i], width);
            }

            // 应用可见性设置
            ApplyColumnVisibility();
        }

        /// <summary>
        /// 添加节点到树
        /// </summary>
        public NXOpen.BlockStyler.Node AddNode(string text, string[] columnValues = null, NXOpen.BlockStyler.Node parent = null)
        {
            var node = _tree.CreateNode(text);
            _tree.InsertNode(node, parent, null, NXOpen.BlockStyler.Tree.NodeInsertOption.Last);

            // 设置列值
            if (columnValues != null)
            {
                // Extra values are dropped: with 5 values and 3 tree columns, only columns 0 to 2
                // are set. A null value shows as empty text.
                for (int i = 0; i < Math.Min(columnValues.Length, _tree.NumberOfColumns); i++)
                {
                    node.SetColumnDisplayText(i, columnValues[i] ?? "");
                }
            }

            return node;
        }

        /// <summary>
        /// 删除选中的节点
        /// </summary>
        public void RemoveNode(NXOpen.BlockStyler.Node node)
        {
            if (node != null)
            {
                _tree.DeleteNode(node);
            }
        }

        /// <summary>
        /// 更新节点的列值
        /// </summary>
        public void UpdateNode(NXOpen.BlockStyler.Node node, int columnIndex, string value)
        {
            // A null node or an out-of-range index is ignored without raising anything.
            if (node != null && columnIndex >= 0 && columnIndex < _tree.NumberOfColumns)
            {
                node.SetColumnDisplayText(columnIndex, value ?? "");
            }
        }

        /// <summary>
        /// 保存列配置到文件
        /// </summary>
        public void SaveConfig()
        {
            // The tree is read first, so the widths the user dragged and the visibility the user
            // changed are what gets written.
            UpdateColumnSettings();
            ColumnConstants.SaveColumnSettings(_configKey, _columns);
        }

        /// <summary>
        /// 设置列可见性
        /// </summary>
        public void SetColumnVisible(int columnIndex, bool visible)
        {
            // This needs _columns to be set, which InitializeColumns ensures. The index must fit
            // both the tree and the settings list, and the tree and the settings entry are changed
            // together.
            if (columnIndex >= 0 && columnIndex < _tree.NumberOfColumns && columnIndex < _columns.Count)
            {
                _tree.SetColumnVisible(columnIndex, visible);
                _columns[columnIndex].Visible = visible;
            }
        }

        /// <summary>
        /// 显示列设置对话框
        /// </summary>
        public NXOpen.Selection.Response ShowColumnSetupDialog()
        {
            try
            {
                // The dialog reads and writes its settings under the same key by itself; this
                // method only passes back its response.
                var dialog = new Base.ColumnSetupDialog(_tree, _configKey, _columnNames);
                var response = dialog.Show(null);
                return response;
            }
            catch (Exception ex)
            {
                // Any failure, including a failure to create the dialog, is shown in an NX message
                // box and reported as Cancel.
                NXOpen.UI.GetUI().NXMessageBox.Show("Column Setup", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                return NXOpen.Selection.Response.Cancel;
            }
        }

        /// <summary>
        /// 加载配置
        /// </summary>
        private void LoadConfiguration()
        {
            _columns = ColumnConstants.LoadColumnSettings(_configKey);
        }

        /// <summary>
        /// 初始化默认列配置
        /// </summary>
        private void InitializeDefaultColumns()
        {
            _columns = new List<ColumnInfo>();
            for (int i = 0; i < _columnNames.Count; i++)
            {
                string col = _columnNames[i];

                // Indices 0 to 4 start visible, so with 7 names, columns 5 and 6 start hidden.
                // Every default width is 120.
                bool defaultVisible = (i == 0) || (i < 5); // 第一列 + 前5列默认显示
                _columns.Add(new ColumnInfo
                {
                    PropertyName = col,
                    DisplayText = col,
                    Visible = defaultVisible,
                    Width = 120,
                    Index = i
                });
            }
        }

        /// <summary>
        /// 应用列可见性设置
        /// </summary>
        private void ApplyColumnVisibility()
        {
            if (_columns != null && _columns.Count > 0)
            {
                // Settings and tree columns are paired by position up to the shorter of the two. A
                // width of 0 or less leaves the tree's own width unchanged.
                for (int i = 0; i < Math.Min(_columns.Count, _tree.NumberOfColumns); i++)
                {
                    var col = _columns[i];
                    _tree.SetColumnVisible(i, col.Visible);
                    if (col.Width > 0)
                    {
                        _tree.SetColumnWidth(i, col.Width);
                    }
                }
            }
            else
            {
                // 没有配置时显示前5列
                for (int i = 0; i < _tree.NumberOfColumns; i++)
                {
                    // With no settings, the first five columns are shown and the rest hidden, the
                    // same as the default rule.
                    _tree.SetColumnVisible(i, i < 5);
                }
            }
        }

        /// <summary>
        /// 获取列宽度
        /// </summary>
        private int GetColumnWidth(int columnIndex)
        {
            if (_columns != null && columnIndex < _columns.Count)
            {
                // Example: a stored width of 0 gives 120, and so does an index past the end of the
                // list.
                return _columns[columnIndex].Width > 0 ? _columns[columnIndex].Width : 120;
            }
            return 120; // 默认宽度
        }

        /// <summary>
        /// 更新列设置（用于保存配置前同步UI数据到配置对象）
        /// </summary>
        private void UpdateColumnSettings()
        {
            if (_columns == null) return;
            // Only positions present in both the list and the tree are refreshed; extra list
            // entries keep their old values.
            for (int i = 0; i < Math.Min(_columns.Count, _tree.NumberOfColumns); i++)
            {
                _columns[i].Width = _tree.GetColumnWidth(i);
                _columns[i].Visible = _tree.GetColumnVisible(i);
            }
        }
    }
}
