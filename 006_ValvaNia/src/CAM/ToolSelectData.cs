/*
 * Holds the tools of one tool library for a picker, along with the filtered subset to display.
 * LoadData fills a private full list from the library found by GUID in CamConfigData and then
 * reapplies the current keyword; Search and ClearFilter set the keyword and filter again.
 * DataItems is cleared and refilled in place rather than replaced, so anything holding that list
 * sees each new result. CurrentItem is only a slot for the caller's chosen tool.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 刀具選擇資料類別
    /// </summary>
    public class ToolSelectData
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Tool currentItem;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Tool> dataItems;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string searchKeyword;

        /// <summary>
        /// The full tool set of the loaded library; every filter starts from this list.
        /// </summary>
        private List<Tool> allTools;

        /// <summary>
        /// 選擇的刀具
        /// </summary>
        public Tool CurrentItem
        {
            get
            {
                return currentItem;
            }
            set
            {
                currentItem = value;
            }
        }

        /// <summary>
        /// 顯示的刀具列表（經過篩選後的結果）
        /// </summary>
        public List<Tool> DataItems
        {
            get
            {
                return dataItems;
            }
            set
            {
                dataItems = value;
            }
        }

        /// <summary>
        /// 目前的搜尋關鍵字
        /// </summary>
        public string SearchKeyword
        {
            get
            {
                return searchKeyword;
            }
            set
            {
                searchKeyword = value;
            }
        }

        /// <summary>
        /// 建構函式
        /// </summary>
        public ToolSelectData()
        {
            DataItems = new List<Tool>();
            this.allTools = new List<Tool>();
            SearchKeyword = string.Empty;
        }

        /// <summary>
        /// 根據刀庫GUID載入刀具資料
        /// </summary>
        /// <param name="toolLibraryGUID">刀庫GUID</param>
        public void LoadData(string toolLibraryGUID)
        {
            // Both lists are cleared first, so a null or empty GUID, or a GUID with no matching
            // library, leaves nothing to show.
            this.allTools.Clear();
            DataItems.Clear();

            if (string.IsNullOrEmpty(toolLibraryGUID))
            {
                return;
            }

            // Takes the first library whose Guid equals the argument by ordinal, case-sensitive
            // string comparison.
            ToolLibrary toolLibrary = (from e in CamConfigData.Config.ToolLibrarys
                                      where (e.Guid == toolLibraryGUID)
                                      select e).FirstOrDefault<ToolLibrary>();

            if (toolLibrary != null && toolLibrary.Tools != null)
            {
                this.allTools.AddRange(CloneTool.ToClone<List<Tool>>(toolLibrary.Tools));
            }

            // The stored keyword survives a reload, so a new library is shown already filtered.
            ApplyFilter();
        }

        /// <summary>
        /// 應用篩選條件
        /// </summary>
        public void ApplyFilter()
        {
            DataItems.Clear();

            // Null, empty or whitespace-only keywords show the full list. Otherwise a tool matches
            // when the keyword occurs, ignoring case, anywhere in its name, type string or holder
            // name, and a null field fails only its own test. For example, "ball" matches a tool
            // named "BALL_D6".
            if (string.IsNullOrWhiteSpace(SearchKeyword))
            {
                // 沒有關鍵字，顯示全部
                DataItems.AddRange(this.allTools);
            }
            else
            {
                // 根據關鍵字篩選
                List<Tool> filtered = this.allTools.Where(tool => tool.ToolName?.IndexOf(SearchKeyword, StringComparison.OrdinalIgnoreCase) >= 0 ||
                    tool.ToolTypeString?.IndexOf(SearchKeyword, StringComparison.OrdinalIgnoreCase) >= 0 ||
                    tool.HolderName?.IndexOf(SearchKeyword, StringComparison.OrdinalIgnoreCase) >= 0).ToList();

                DataItems.AddRange(filtered);
            }
        }

        /// <summary>
        /// 搜尋刀具
        /// </summary>
        /// <param name="keyword">搜尋關鍵字（可搜尋刀具名稱、刀具類型、刀把等）</param>
        public void Search(string keyword)
        {
            // The keyword is used as given, without trimming, so leading or trailing spaces must
            // also appear in the field.
            SearchKeyword = keyword;
            ApplyFilter();
        }

        /// <summary>
        /// 清除搜尋，顯示所有刀具
        /// </summary>
        public void ClearFilter()
        {
            SearchKeyword = string.Empty;
            ApplyFilter();
        }
    }
}
