/*
 * Holds the manufacturing scenario list and the current tool library behind the scenario dialog,
 * and builds unique names for scenarios, schemes and scheme items. LoadData fills Scenarios from
 * the shared CAM config only while it is still null, so it must run before
 * GetManufacturingScenarioName, which reads Scenarios directly. The three name methods share one
 * pattern: start from a default or the caller's name, then pass it through
 * StringTools.IncrementString until no existing entry matches it ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 制造场景数据类，用于管理制造场景中的相关数据
    /// </summary>
    public class ManufacturingScenarioData
    {

        /// <summary>
        /// 制造场景列表
        /// </summary>
        public List<global::GalnoZo.CAM.ManufacturingScenario> Scenarios { get; set; }
        /// <summary>
        /// Read by the entrance loop, which passes its Guid to the tool picker; a null library
        /// passes a null Guid.
        /// </summary>
        public global::GalnoZo.CAM.ToolLibrary CurrentToolLibrary { get; set; }

        public ManufacturingScenarioData()
        {
        }

        public void LoadData()
        {
            try
            {
                // A list already set is kept, so repeated calls do not reload from the config.
                if (Scenarios == null)
                {
                    // A null result from ToClone becomes an empty list; any exception is
                    // swallowed, leaving Scenarios unchanged (null on a first call).
                    Scenarios = global::GalnoZo.Utils.CloneTool.ToClone(global::GalnoZo.CAM.CamConfigData.Config.ManufacturingScenarios) ?? new List<global::GalnoZo.CAM.ManufacturingScenario>();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取制造方案的名称
        /// </summary>
        /// <param name="manufacturingScenario"></param>
        /// <param name="initName"></param>
        /// <returns></returns>
        public string GetManufacturingSchemeName(global::GalnoZo.CAM.ManufacturingScenario manufacturingScenario, string initName)
        {
            // Default base used when initName is null or empty.
            string name = $"ManufacturingScheme0";
            if (!string.IsNullOrEmpty(initName))
            {
                name = initName;
            }

            //根据已经存在的名称对名称进行命名判断，如果存在则在名称末尾加1
            while (manufacturingScenario.ManufacturingSchemes.Any(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                // The comparison ignores case: with initName "A" and an existing scheme "a", "A"
                // counts as taken and is incremented. The loop ends only once IncrementString
                // yields a name absent from the list.
                name = global::ValvaNia.Utils.StringTools.IncrementString(name);
            }
            return name;
        }

        public string GetManufacturingScenarioName(string initName)
        {
            // Unlike the other two methods, this checks this.Scenarios, so it relies on LoadData
            // having set it.
            string name = $"ManufacturingScenario0";
            if (!string.IsNullOrEmpty(initName))
            {
                name = initName;
            }

            //根据已经存在的名称对名称进行命名判断，如果存在则在名称末尾加1
            while (this.Scenarios.Any(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                name = global::ValvaNia.Utils.StringTools.IncrementString(name);
            }
            return name;
        }

        /// <summary>
        /// 获取制造方案项的名称
        /// </summary>
        /// <param name="manufacturingScenario"></param>
        /// <param name="initName"></param>
        /// <returns></returns>
        public string GetManufacturingSchemeItemName(global::GalnoZo.CAM.ManufacturingScenario manufacturingScenario, string initName)
        {
            string name = $"ManufacturingSchemeItem0";
            if (!string.IsNullOrEmpty(initName))
            {
                name = initName;
            }

            //根据已经存在的名称对名称进行命名判断，如果存在则在名称末尾加1
            while (manufacturingScenario.ManufacturingSchemeItems.Any(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                // Checks ManufacturingSchemeItems, not ManufacturingSchemes, so an item may share
                // a name with a scheme.
                name = global::ValvaNia.Utils.StringTools.IncrementString(name);
            }
            return name;
        }
    }
}
