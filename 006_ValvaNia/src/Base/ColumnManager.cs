/*
 * Wraps an NX Block Styler tree so callers can lay out its columns, add, delete and edit rows, and
 * keep each column's width and visibility between sessions. The constructor loads saved ColumnInfo
 * entries for the config key through ColumnConstants. InitializeColumns then inserts one tree
 * column per name, sizing each from the entry at the same position. It applies saved visibility
 * and widths, and generates defaults when nothing was saved. SaveConfig reads the live widths and
 * visibility back from the tree before writing them under the same key. ShowColumnSetupDialog
 * opens a ColumnSetupDialog that shares that key.
 */
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;

namespace ValvaNia.Base
{
    /// <summary>
    /// 完整的列管理器
    /// </summary>
    public class ColumnManager
    {
        private readonly Tree _tree;
        private readonly string _configKey;
        /// <summary>
        /// Settings matched to tree columns by list position, not by name; every use checks it for
        /// null or empty first.
        /// </summary>
        private List<ColumnInfo> _columnInfos;
        private List<string> _columnNames;

        /// <summary>
        /// 初始化列管理器
        /// </summary>
        /// <param name="tree">管理的树控件</param>
        /// <param name="configKey">配置键</param>
        public ColumnManager(Tree tree, string configKey)
        {
            _tree = tree ?? throw new ArgumentNullException(nameof(tree));
            _configKey = configKey ?? throw new ArgumentNullException(nameof(configKey));

            // Loading here lets InitializeColumns see whether saved settings exist before it
            // decides to generate defaults.
            LoadConfig();
        }

        /// <summary>
        /// 初始化树的列定义
        /// </summary>
        /// <param name="columnNames">列名列表</param>
        public void InitializeColumns(List<string> columnNames)
        {
            // A null list is treated as no columns, so the loops below and
            // CreateDefaultColumnInfos see a count of zero.
            _columnNames = columnNames ?? new List<string>();

            // Saved settings are kept whenever at least one entry was loaded, even if their count
            // differs from the new names; ApplyVisibility then walks only the shorter of the two.
            if (_columnInfos == null || _columnInfos.Count == 0)
            {
                CreateDefaultColumnInfos();
            }

            // 添加列到树
            for (int i = 0; i < _columnNames.Count; i++)
            {
                // The width comes from the settings entry at the same position, or 120 when there
                // is none.
                int width = GetColumnWidth(i);
                _tree.InsertColumn(i, _columnNames[i], width);
            }

            // 应用可见性设置
            ApplyVisibility();
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="text">主文本</param>
        /// <param name="columnValues">各列的值</param>
        /// <param name="parent">父节点</param>
        /// <returns>创建的节点</returns>
        public Node AddNode(string text, string[] columnValues = null, Node parent = null)
        {
            Node node = _tree.CreateNode(text);
            // The node is appended after the last child of parent, or at the end of the top level
            // when parent is null.
            _tree.InsertNode(node, parent, null, Tree.NodeInsertOption.AlwaysLast);

            if (columnValues != null)
            {
                // Only as many values as the tree has columns are written: five values on a
                // three-column tree set columns 0 to 2 and drop the rest; null entries become
                // empty text.
                for (int i = 0; i < Math.Min(columnValues.Length, _tree.NumberOfColumns); i++)
                {
                    node.SetColumnDisplayText(i, columnValues[i] ?? "");
                }
            }

            return node;
        }

        /// <summary>
        /// 删除节点
        /// </summary>
        public void RemoveNode(Node node)
        {
            if (node != null)
            {
                _tree.DeleteNode(node);
            }
        }

        /// <summary>
        /// 更新节点的某列值
        /// </summary>
        public void UpdateNode(Node node, int columnIndex, string value)
        {
            // A null node or an out-of-range index is ignored without raising.
            if (node != null && columnIndex >= 0 && columnIndex < _tree.NumberOfColumns)
            {
                node.SetColumnDisplayText(columnIndex, value ?? "");
            }
        }

        /// <summary>
        /// 保存当前配置（列宽、可见性）
        /// </summary>
        public void SaveConfig()
        {
            // 从树控件获取当前设置
            UpdateConfigFromTree();

            // 保存配置
            ColumnConstants.SaveColumnSettings(_configKey, _columnInfos);
        }

        /// <summary>
        /// 设置列可见性
        /// </summary>
        public void SetColumnVisible(int columnIndex, bool visible)
        {
            // The index must fit both the tree and the settings list, so the on-screen state and
            // the stored flag always change together; otherwise nothing happens.
            if (columnIndex >= 0 && columnIndex < _tree.NumberOfColumns && columnIndex < _columnInfos.Count)
            {
                _tree.SetColumnVisible(columnIndex, visible);
                _columnInfos[columnIndex].Visible = visible;
            }
        }

        /// <summary>
        /// 显示列设置对话框
        /// </summary>
        /// <returns>对话框响应结果</returns>
        public NXOpen.Selection.Response ShowColumnSetupDialog()
        {
            try
            {
                // The dialog reads and writes the settings under the same key itself and does not
                // touch this manager's _columnInfos.
                Base.ColumnSetupDialog columnSetupDialog = new Base.ColumnSetupDialog(_tree, _configKey, _columnNames);

                return columnSetupDialog.Show(null);
            }
            catch (Exception ex)
            {
                // Any failure building or showing the dialog is shown in an NX error box and
                // reported to the caller as Cancel.
                NXOpen.UI.GetUI().NXMessageBox.Show("Column Setup", NXMessageBox.DialogType.Error, ex.ToString());
                return NXOpen.Selection.Response.Cancel;
            }
        }

        private void LoadConfig()
        {
            _columnInfos = ColumnConstants.LoadColumnSettings(_configKey);
        }

        private void CreateDefaultColumnInfos()
        {
            _columnInfos = new List<ColumnInfo>();

            for (int i = 0; i < _columnNames.Count; i++)
            {
                string columnName = _columnNames[i];
                // Same as i < 5: with seven names, columns 0 to 4 start visible and 5 and 6
                // hidden.
                bool defaultVisible = (i == 0 || i < 5);

                var columnInfo = new ColumnInfo
                {
                    PropertyName = columnName,
                    DisplayText = columnName,
                    Visible = defaultVisible,
                    Width = 120,
                    Index = i
                };

                _columnInfos.Add(columnInfo);
            }
        }

        private void ApplyVisibility()
        {
            // Saved entries set visibility and, when positive, width; a width of zero or less
            // keeps the width chosen at insertion.
            if (_columnInfos != null && _columnInfos.Count > 0)
            {
                for (int i = 0; i < Math.Min(_columnInfos.Count, _tree.NumberOfColumns); i++)
                {
                    var info = _columnInfos[i];
                    _tree.SetColumnVisible(i, info.Visible);

                    if (info.Width > 0)
                    {
                        _tree.SetColumnWidth(i, info.Width);
                    }
                }
            }
            else
            {
                // 默认设置
                for (int i = 0; i < _tree.NumberOfColumns; i++)
                {
                    // Without settings, the first five tree columns are shown and any after them
                    // are hidden.
                    _tree.SetColumnVisible(i, i < 5);
                }
            }
        }

        private int GetColumnWidth(int columnIndex)
        {
            if (_columnInfos != null && columnIndex < _columnInfos.Count)
            {
                // A saved width of 0 and an index past the end of the list both give 120; a saved
                // 80 gives 80.
                return _columnInfos[columnIndex].Width > 0 ? _columnInfos[columnIndex].Width : 120;
            }
            return 120;
        }

        private void UpdateConfigFromTree()
        {
            if (_columnInfos == null) return;

            // Only positions present in both the list and the tree are refreshed, so extra stored
            // entries keep their old values and extra tree columns are not saved.
            for (int i = 0; i < Math.Min(_columnInfos.Count, _tree.NumberOfColumns); i++)
            {
                _columnInfos[i].Width = _tree.GetColumnWidth(i);
                _columnInfos[i].Visible = _tree.GetColumnVisible(i);
            }
        }
    }
}
