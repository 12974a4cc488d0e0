/*
 * Holds the editable list of manufacturing schemes and keeps it consistent. LoadData fills the
 * list from a clone of the configured schemes while it is still null, renumbers each scheme's
 * items and passes each item through SetCutting so its cutting choice matches the tool library.
 * The two naming methods make names unique within the list, comparing case-insensitively, and read
 * Schemes directly, so LoadData or an assignment must run first.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ValvaNia.CAM
{
    public class ManufacturingSchemeData
    {
        public List<ManufacturingScheme> Schemes { get; set; }

        /// <summary>
        /// Can be called again: the clone is made only while Schemes is null, so later calls just
        /// renumber and re-check the current items. Any exception ends the pass silently, and items
        /// before the failing one keep their updates.
        /// </summary>
        public void LoadData()
        {
            try
            {
                if (this.Schemes == null)
                {
                    this.Schemes = CloneTool.ToClone(CamConfigData.Config.ManufacturingSchemes) ?? new List<ManufacturingScheme>();
                }
                for (int i = 0; i < this.Schemes.Count; i++)
                {

                    for (int j = 0; j < this.Schemes[i].ManufacturingSchemeItems.Count; j++)
                    {
                        // StepIndex is the 1-based position in the list, so three items get 1, 2
                        // and 3.
                        this.Schemes[i].ManufacturingSchemeItems[j].StepIndex = j + 1;
                        if (this.Schemes[i].ManufacturingSchemeItems[j].OperationStep == OperationStepEnum.Unclassified)
                        {
                            this.Schemes[i].ManufacturingSchemeItems[j].OperationStep = OperationStepEnum.Unclassified;
                        }
                        SetCutting(this.Schemes[i].ToolLibraryName, this.Schemes[i].ManufacturingSchemeItems[j]);
                    }
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Keeps item.Cutting if it is one of the options for its default tool in the named
        /// library, and otherwise takes the first option. With no default tool or no options,
        /// Cutting becomes empty. Example: options {A, B} with Cutting C gives A.
        /// </summary>
        public void SetCutting(string toolLibraryName, ManufacturingSchemeItem item)
        {
            if (string.IsNullOrWhiteSpace(item.DefaultTool))
            {
                item.Cutting = string.Empty;

            }
            else
            {
                var optiones = ManufacturingSchemeDialog.GetCuttingOptions(toolLibraryName, item.DefaultTool);
                if (optiones.Length > 0)
                {
                    if (!optiones.Any(d => d == item.Cutting)) item.Cutting = optiones[0];
                }
                else
                {
                    item.Cutting = string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns initName unchanged if no scheme uses it. Otherwise a copy starts from
        /// initName_Copy0, and StringTools.IncrementString is applied until no scheme name matches.
        /// </summary>
        public string GetManufacturingSchemeName(string initName, bool IsCopy)
        {
            if (string.IsNullOrWhiteSpace(initName))
            {
                initName = "ManufacturingScheme0";
            }
            if (!this.Schemes.Any(d => d.Name.Equals(initName, StringComparison.OrdinalIgnoreCase))) return initName;
            string name = "";
            if (IsCopy)
            {
                name = initName + "_Copy0";
            }
            else
            {
                name = "ManufacturingScheme0";
                if (!string.IsNullOrEmpty(initName))
                {
                    name = initName;
                }
            }
            while (this.Schemes.Any(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                name = StringTools.IncrementString(name);
            }
            return name;
        }

        public string GetNewOperationName(ManufacturingScheme manufacturingScheme, string initName)
        {
            if (manufacturingScheme.ManufacturingSchemeItems.All(d => !d.OperationName.Equals(initName, StringComparison.OrdinalIgnoreCase))) return initName;
            string newOptionName = initName;
            // Strips a trailing _COPY suffix, so copying Drill_COPY2 gives Drill_COPY0 or the next
            // free number rather than Drill_COPY2_COPY0.
            newOptionName = Regex.Replace(newOptionName, @"_COPY\d*$", "");

            var i = 0;
            string name = "";
            do
            {
                name = $"{newOptionName}_COPY{i}";
                i++;
            } while (manufacturingScheme.ManufacturingSchemeItems.Any(d => d.OperationName.Equals(name, StringComparison.OrdinalIgnoreCase)));
            return name;
        }
    }
}
