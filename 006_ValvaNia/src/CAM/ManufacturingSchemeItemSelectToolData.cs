/*
 * Holds the tool list behind the tool selection dialog. LoadData builds a master list from one
 * configured library's tools plus any temporary tools, and ApplyFilter copies into DataItems the
 * entries that match SearchKeyword. DataItems is cleared and refilled in place, so code holding
 * that list reference sees every refresh. Search stores the keyword and refilters at once.
 */
using GalnoZo;
using GalnoZo.CAM;
using GalnoZo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    public class ManufacturingSchemeItemSelectToolData
    {
        public List<Tool> TempTools { get; set; } = new List<Tool>();
        public string editTool { get; set; }

        private List<Tool> originalTools = new List<Tool>();
        public List<Tool> DataItems { get; set; }

        public string SearchKeyword { get; set; }

        public ManufacturingSchemeItemSelectToolData()
        {
            this.DataItems = new List<Tool>();
            originalTools = new List<Tool>();
            this.SearchKeyword = string.Empty;
        }

        public void LoadData(string toolLibraryGUID)
        {
            // Both lists are cleared so that repeated loads do not pile up entries.
            originalTools.Clear();
            DataItems.Clear();

            // A null, empty or unknown GUID leaves the master list without library tools, so only
            // temporary tools can appear.
            if (!string.IsNullOrEmpty(toolLibraryGUID))
            {
                var library = CamConfigData.Config.ToolLibrarys
                    .Where(e => e.Guid == toolLibraryGUID)
                    .FirstOrDefault();

                if (library?.Tools != null)
                {
                    originalTools.AddRange(library.Tools.ToClone());
                }
            }
            if (TempTools != null)
            {
                foreach (var tempTool in TempTools)
                {
                    // A temporary tool is added only when no tool with the same ToolName exists
                    // yet, so a library tool wins on a name clash.
                    if (!originalTools.Any(t => t.ToolName == tempTool.ToolName))
                    {
                        originalTools.Add(tempTool);
                    }
                }
            }
            ApplyFilter();
        }

        public void ApplyFilter()
        {
            DataItems.Clear();

            if (string.IsNullOrWhiteSpace(SearchKeyword))
            {
                DataItems.AddRange(this.originalTools);
            }
            else
            {
                // Case-insensitive substring match on name, type text or holder name. A null field
                // yields null through ?., and null >= 0 is false, so it never matches. For
                // example, "em" matches the ToolName "EM10".
                var filteredList = originalTools.Where(tool =>
                                    tool.ToolName?.IndexOf(SearchKeyword, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                    tool.ToolTypeString?.IndexOf(SearchKeyword, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                    tool.HolderName?.IndexOf(SearchKeyword, StringComparison.OrdinalIgnoreCase) >= 0
                                    )
                                   .ToList();
                DataItems.AddRange(filteredList);
            }
        }

        public void Search(string keyword)
        {
            SearchKeyword = keyword;
            ApplyFilter();
        }


    }
}
