/*
 * Extends ListView into a details-mode grid whose column widths, alignments and display order
 * persist in CustomerData under CustomizeKey. To use it, set the key, call LoadColumnSettings, add
 * the columns, then call OnColumnsInitialized or RestoreColumnSettings to apply what was read.
 * Stored columns are matched to live ones by header text. The current layout is written back when
 * the form found at handle creation closes, and again on Dispose. Failures in load, restore, save
 * and reset are all swallowed.
 */
using DormeTia;
using DormeTia.Customer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using Mapster;

namespace GalnoZo.Base
{
    public class MtListView : ListView
    {
        /// <summary>
        /// While this is null or empty, load, save and reset all return without touching storage.
        /// </summary>
        private string _customizeKey;

        /// <summary>
        /// Filled by LoadColumnSettings and read by restore; it is null after a failed load or a
        /// reset.
        /// </summary>
        private MtListViewCustomizeData _loadedSettings;

        public string CustomizeKey
        {
            get => _customizeKey;
            set => _customizeKey = value;
        }

        public MtListView()
        {
            InitializeDefaults();
            AttachFormEvents();
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);

            // 保持用户现有的排序逻辑不变
            // 不需要在这里额外处理
        }

        public void OnColumnsInitialized()
        {
            // Does nothing unless settings were loaded first and the columns already exist.
            if (_loadedSettings != null && Columns.Count > 0)
            {
                RestoreColumnSettings();
            }
        }

       

        #region 内部方法

        /// <summary>
        /// 初始化默认设置
        /// </summary>
        private void InitializeDefaults()
        {
            // 设置MtListView的合理默认值
            View = View.Details;
            AllowColumnReorder = true;
            FullRowSelect = true;
            GridLines = true;

        }

   

        /// <summary>
        /// 监听窗体关闭事件
        /// </summary>
        private void AttachFormEvents()
        {
            HandleCreated += (s, e) =>
            {
                // The form is looked up at HandleCreated, not in the constructor, because the
                // control has no parent form yet there; if no form is found, only Dispose saves.
                var form = FindForm();
                if (form != null)
                {
                    form.FormClosed += OnFormClosed;
                }
            };
        }

        /// <summary>
        /// 窗体关闭时保存设置
        /// </summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            SaveColumnSettings();
        }

        #endregion

        #region 数据管理（专业级接口）

        /// <summary>
        /// 加载保存的列设置
        /// </summary>
        public bool LoadColumnSettings()
        {
            if (string.IsNullOrEmpty(_customizeKey))
                return false;

            try
            {
                _loadedSettings = LoadFromStorage();
                // Null data or a null ColumnMetas makes the lifted comparison false, so true means
                // at least one entry was read.
                return _loadedSettings?.ColumnMetas?.Count > 0;
            }
            catch
            {
                _loadedSettings = null;
                return false;
            }
        }

        /// <summary>
        /// 恢复列设置（重要：需要在列添加完成后调用）
        /// </summary>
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
        /// 保存当前列设置
        /// </summary>
        public void SaveColumnSettings()
        {
            if (string.IsNullOrEmpty(_customizeKey) || Columns.Count == 0)
                return;

            try
            {
                // Each save replaces the whole stored record with a snapshot of every current
                // column.
                var data = new MtListViewCustomizeData
                {
                    ColumnMetas = Columns.Cast<ColumnHeader>()
                        .Select(col => new ListViewColumnMetaInfo(col))
                        .ToList()
                };

                SaveToStorage(data);
            }
            catch
            {
                // 静默处理 - 配置保存失败不影响功能
            }
        }

        /// <summary>
        /// 应用列配置到ListView
        /// </summary>
        private void ApplyColumnConfiguration()
        {
            // Keyed by header text, so entries whose text no longer matches are ignored. Duplicate
            // texts make ToDictionary throw, which RestoreColumnSettings reports as false before
            // any width changes.
            var columnDict = _loadedSettings.ColumnMetas
                .ToDictionary(m => m.Text, m => m);

            // 应用宽度和对齐
            foreach (ColumnHeader col in Columns)
            {
                if (columnDict.TryGetValue(col.Text, out var meta))
                {
                    // Clamps to 30–2000 pixels: a saved 5000 becomes 2000 and a saved 0 becomes
                    // 30.
                    col.Width = Math.Max(30, Math.Min(2000, meta.Width));
                    col.TextAlign = meta.TextAlign;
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
            // Only matched columns are moved; OrderBy is stable, so tied saved indices keep their
            // Columns order.
            var validColumns = Columns.Cast<ColumnHeader>()
                .Where(c => columnDict.ContainsKey(c.Text))
                .OrderBy(c => columnDict[c.Text].DisplayIndex)
                .ToList();

            // Assigns consecutive positions and closes gaps: saved indices 5, 0 and 2 become 2, 0
            // and 1.
            for (int i = 0; i < validColumns.Count; i++)
            {
                validColumns[i].DisplayIndex = i;
            }
        }
        /// <summary>
        /// 重置列设置到默认状态
        /// </summary>
        public void ResetColumnSettings()
        {
            if (string.IsNullOrEmpty(_customizeKey))
                return;

            try
            {
                // 删除保存的配置，下次加载时会使用默认设置
                CustomerData.SaveCustomerData(_customizeKey, null);
                // The current columns stay as they are, so a later form close or Dispose stores
                // them under the key again.
                _loadedSettings = null;
            }
            catch
            {
                // 静默处理
            }
        }

        /// <summary>
        /// 从存储加载数据
        /// </summary>
        private MtListViewCustomizeData LoadFromStorage()
        {
            // The as cast gives null instead of throwing when the stored object has another type.
            return CustomerData.GetCustomerData(_customizeKey) as MtListViewCustomizeData;
        }

        /// <summary>
        /// 保存数据到存储
        /// </summary>
        private void SaveToStorage(MtListViewCustomizeData data)
        {
            CustomerData.SaveCustomerData(_customizeKey, data);
        }

        #endregion

        #region 资源清理

        protected override void Dispose(bool disposing)
        {
            // Saves only on explicit disposal, and before base.Dispose runs.
            if (disposing)
            {
                // 释放前保存列设置
                SaveColumnSettings();
            }

            base.Dispose(disposing);
        }

        #endregion
    }

    #region 数据结构

    [DataContract]
    public class MtListViewCustomizeData
    {
        [DataMember]
        public List<ListViewColumnMetaInfo> ColumnMetas { get; set; }

        public MtListViewCustomizeData()
        {
            ColumnMetas = new List<ListViewColumnMetaInfo>();
        }
    }

    [DataContract]
    public class ListViewColumnMetaInfo
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Text { get; set; }
        [DataMember] public int Width { get; set; }
        [DataMember] public int DisplayIndex { get; set; }
        [DataMember] public HorizontalAlignment TextAlign { get; set; }

        public ListViewColumnMetaInfo() { }

        /// <summary>
        /// Copies five values; restore matches on Text and reads Width, TextAlign and DisplayIndex,
        /// while Name is stored but not read there.
        /// </summary>
        public ListViewColumnMetaInfo(ColumnHeader column)
        {
            Name = column.Name;
            Text = column.Text;
            Width = column.Width;
            DisplayIndex = column.DisplayIndex;
            TextAlign = column.TextAlign;
        }
    }

    #endregion
}
