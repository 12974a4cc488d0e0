/*
 * Holds edit values for one scheme step (side and floor stock, tolerance and operation step) and a
 * searchable list of tools. LoadData puts the cloned tools of one library from CamConfigData into
 * a private list. ApplyFilter then refills DataItems from that list using the current keyword, so
 * DataItems is always a subset of the loaded tools. Search sets the keyword and filters in one
 * call.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 制造方案详细工序编辑数据
    /// </summary>
    public class ManufacturingSchemeItemEditData
    {
        /// <summary>
        /// 侧面余量
        /// </summary>
        public double SideStock { get; set; }

        /// <summary>
        /// 底面余量
        /// </summary>
        public double FloorStock { get; set; }

        /// <summary>
        /// 公差
        /// </summary>
        public double Tolerance { get; set; }

        /// <summary>
        /// 粗精加工
        /// </summary>
        public OperationStepEnum OperationStep { get; set; }

        /// <summary>
        /// 刀具列表
        /// </summary>
        public List<Tool> DataItems { get; set; }

        /// <summary>
        /// 原始数据副本
        /// </summary>
        private List<Tool> originalTools;

        /// <summary>
        /// 检索关键词
        /// </summary>
        public string SearchKeyword { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ManufacturingSchemeItemEditData()
        {
            // Both lists are created once and afterwards only cleared and refilled, so the
            // DataItems instance never changes.
            DataItems = new List<Tool>();
            originalTools = new List<Tool>();
            SearchKeyword = string.Empty;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="toolLibraryGUID"></param>
        public void LoadData(string toolLibraryGUID)
        {
            // Both lists are cleared first, so an empty or unknown GUID leaves no tools.
            originalTools.Clear();
            DataItems.Clear();

            if (string.IsNullOrEmpty(toolLibraryGUID))
            {
                return;
            }

            // The first library with a matching Guid is used. If none matches, or it has no tools,
            // the lists stay empty.
            ToolLibrary toolLibrary = CamConfigData.Config.ToolLibrarys.Where(e => e.Guid == toolLibraryGUID).FirstOrDefault();
            if (toolLibrary?.Tools != null)
            {
                originalTools.AddRange(toolLibrary.Tools.ToClone());
            }

            // 应用过滤
            ApplyFilter();
        }

        /// <summary>
        /// 应用当前过滤条件
        /// </summary>
        public void ApplyFilter()
        {
            DataItems.Clear();

            // A keyword made only of whitespace counts as no keyword.
            if (string.IsNullOrWhiteSpace(SearchKeyword))
            {
                // 如果没有搜索关键词，添加所有数据
                DataItems.AddRange(originalTools);
            }
            else
            {
                // 过滤数据
                var filteredTools = originalTools.Where(tool =>
                    tool.ToolName?.IndexOf(SearchKeyword, StringComparison.OrdinalIgnoreCase) >= 0 ||
                    tool.ToolTypeString?.IndexOf(SearchKeyword, StringComparison.OrdinalIgnoreCase) >= 0 ||
                    tool.HolderName?.IndexOf(SearchKeyword, StringComparison.OrdinalIgnoreCase) >= 0
                ).ToList();

                // filteredTools holds tools whose name, type text or holder name contains the
                // keyword, ignoring case. A null field gives a null index, which never compares as
                // >= 0. Example: keyword "end" matches ToolName "EndMill".
                DataItems.AddRange(filteredTools);
            }
        }

        /// <summary>
        /// 更新搜索关键词并刷新数据
        /// </summary>
        /// <param name="keyword">搜索关键词</param>
        public void Search(string keyword)
        {
            // The keyword is kept, so a later LoadData applies it to the newly loaded tools.
            SearchKeyword = keyword;
            ApplyFilter();
        }
    }
}
