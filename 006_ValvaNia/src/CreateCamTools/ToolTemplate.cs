/*
 * Holds a named list of tools together with a state and a material type; `Clone` gives a deep copy
 * whose tool list shares no tools with the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.CAM;
using GalnoZo.Utils;

namespace ValvaNia.CreateCamTools
{
    public class ToolTemplate
    {
        public string TemplateName { get; set; }
        public List<Tool> Tools { get; set; } = new List<Tool>();

        /// <summary>
        /// Appends, without clearing first, the library tools whose names match any entry in
        /// `toolNames`, ignoring case; a second call can therefore add the same tools again.
        /// </summary>
        public void LoadToolLibrary(ToolLibrary toolLibrary, List<string> toolNames)
        {
            if (toolLibrary == null || toolNames == null || toolNames.Count == 0)
            {
                return;
            }

            List<Tool> toolLis = toolLibrary.Tools.Where(tool => toolNames.Contains(tool.ToolName, StringComparer.OrdinalIgnoreCase)).ToList();
            Tools.AddRange(toolLis);
        }

        public ToolTemplate Clone()
        {

            ToolTemplate toolTemplate = CloneTool.ToClone(this);
            // The list is replaced because the cloned template's `Tools` is not used; each tool is
            // copied separately.
            toolTemplate.Tools = new List<Tool>();
            foreach (Tool tool in this.Tools)
            {
                toolTemplate.Tools.Add(CloneTool.ToClone(tool));
            }

            return toolTemplate;
        }

        public int State { get; set; }

        private string matType = "CU";

        public string MatType
        {
            // A null or empty value reads back as "CU".
            get { return string.IsNullOrEmpty(matType) ? "CU" : matType; }
            set { matType = value; }
        }
    }
}
