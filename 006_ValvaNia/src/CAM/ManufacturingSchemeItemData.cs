/*
 * Holds the state shared by the scheme item dialog: the scheme being edited, a clone that receives
 * the edits, the tool library id and the applications offered for selection.
 * GetOperationApplicationName produces a name that no item of a given scheme already uses.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 制造方案详细工序数据
    /// </summary>
    public class ManufacturingSchemeItemData
    {
        /// <summary>
        /// 当前制造方案
        /// </summary>
        public ManufacturingScheme CurrentManufacturingScheme { get; set; }

        /// <summary>
        /// 当前制造方案的复制数据
        /// </summary>
        public ManufacturingScheme CloneData { get; set; }

        /// <summary>
        /// 当前工具库ID
        /// </summary>
        public string CurrentToolLibraryGuId { get; set; }

        /// <summary>
        /// 选择的工序应用列表
        /// </summary>
        public List<OperationApplication> SelectApplications { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ManufacturingSchemeItemData()
        {
        }

        /// <summary>
        /// 得到一个工序名称
        /// </summary>
        /// <param name="manufacturingScheme"></param>
        /// <param name="initName"></param>
        /// <returns></returns>
        public string GetOperationApplicationName(ManufacturingScheme manufacturingScheme, string initName)
        {
            // Seed name used when initName is null or empty.
            string newName = "OperationApplication0";
            if (!string.IsNullOrEmpty(initName))
            {
                newName = initName;
            }
            bool isContains;
            do
            {
                // The name is incremented before the first check, so even an unused initName comes
                // back changed. The loop ends only at a name that no item in manufacturingScheme
                // matches, ignoring case.
                newName = StringTools.IncrementString(newName);
                isContains = manufacturingScheme.ManufacturingSchemeItems.Any(d => d.Name.Equals(newName, StringComparison.OrdinalIgnoreCase));
            } while (isContains);
            return newName;
        }
    }
}
