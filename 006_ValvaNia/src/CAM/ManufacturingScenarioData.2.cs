/*
 * Keeps the editable list of manufacturing scenarios and the current tool library, and hands out
 * names that do not clash with existing ones. LoadData fills the scenario list from the shared
 * configuration, but only when the list is still null. The three naming methods share one pattern:
 * start from the caller's name, or from a fixed default when that is empty, then keep calling
 * IncrementString until no existing entry matches the name, ignoring case.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ValvaNia.CAM
{
    public class ManufacturingScenarioData
    {
        //vn：方案、和刀库
        //vn：实际交互、逻辑的数据
        public List<ManufacturingScenario> Scenarios { get; set; }
        public ToolLibrary CurrentToolLibrary { get; set; }

        public ManufacturingScenarioData()
        {

        }

        /// <summary>
        /// Calling LoadData again does not reset edits, because it only assigns when Scenarios is
        /// null. If the config read or the clone throws, the exception is swallowed and Scenarios
        /// can stay null.
        /// </summary>
        public void LoadData()
        {
            try
            {
                //vn 不浅拷贝
                if (Scenarios == null)
                    Scenarios = CloneTool.ToClone(CamConfigData.Config.ManufacturingScenarios) ?? new List<ManufacturingScenario>();//vn 深拷贝！
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// vn：用名称判断是否重复
        /// </summary>
        /// <param name="manufacturingScenario"></param>
        /// <param name="initName"></param>
        /// <returns></returns>
        public string GetManufacturingSchemeName(ManufacturingScenario manufacturingScenario, string initName)
        {
            string name = "ManufacturingScheme0";
            if (!string.IsNullOrEmpty(initName))
                name = initName;

            // Names are matched ignoring case, so "Rough" counts as taken when "ROUGH" exists. A
            // name that is already unique is returned unchanged.
            while (manufacturingScenario.ManufacturingSchemes.Any(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                name = Utils.StringTools.IncrementString(name);
            }
            return name;
        }


        public string GetManufacturingScenarioName(string initName)
        {
            string name = "ManufacturingScenario0";//vn 随便怎么写，反正后面修改
            if (!string.IsNullOrEmpty(initName))
                name = initName;

            // Needs Scenarios to be non-null, so LoadData or the setter must run before this.
            while (Scenarios.Any(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                name = Utils.StringTools.IncrementString(name);
            }
            return name;
        }

        /// <summary>
        /// vn：用名称判断是否重复
        /// </summary>
        /// <param name="manufacturingScenario"></param>
        /// <param name="initName"></param>
        /// <returns></returns>
        public string GetManufacturingSchemeItemName(ManufacturingScenario manufacturingScenario, string initName)
        {
            string name = "ManufacturingSchemeItem0";
            if (!string.IsNullOrEmpty(initName))
                name = initName;

            // Every scheme item must be an OperationApplication, since the cast throws for any
            // other type.
            while (manufacturingScenario.ManufacturingSchemeItems.Any(d => ((OperationApplication)d).Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                name = Utils.StringTools.IncrementString(name);
            }
            return name;
        }
    }
}
