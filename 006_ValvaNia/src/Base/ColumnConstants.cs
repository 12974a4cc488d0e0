/*
 * Loads and saves a tree's column layout as a ColumnSetupData record that CustomerData keeps under
 * a customize key. Loading never throws or returns null, and saving shows any failure in an NX
 * error box instead of throwing.
 */
using DormeTia.Customer;

using NXOpen;
using NXOpen.BlockStyler;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.Base
{
    /// <summary>
    /// 欄位設定常數定義
    /// </summary>
    public static class ColumnConstants
    {
        // 預設欄位寬度
        public const int DefaultColumnWidth = 120;

        // 載入欄位設定
        public static List<ColumnInfo> LoadColumnSettings(string customizeKey)
        {
            try
            {
                // The as cast yields null for stored data of another type, and that null then
                // becomes an empty list.
                ColumnSetupData columnSetupData = CustomerData.GetCustomerData(customizeKey) as ColumnSetupData;

                return columnSetupData?.ColumnInfos ?? new List<ColumnInfo>();
            }
            catch
            {
                return new List<ColumnInfo>();
            }
        }

        // 儲存欄位設定
        public static void SaveColumnSettings(string customizeKey, List<ColumnInfo> columnInfos)
        {
            try
            {
                // ToList gives the record its own list, so later adds or removes on the caller's
                // list don't reach it; a null argument saves an empty list.
                ColumnSetupData columnSetupData = new ColumnSetupData
                {
                    ColumnInfos  = columnInfos != null ? columnInfos.ToList() : new List<ColumnInfo>(),
                };

                CustomerData.SaveCustomerData(customizeKey, columnSetupData);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Save Column Settings", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
