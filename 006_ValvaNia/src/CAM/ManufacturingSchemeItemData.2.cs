/*
 * Holds the state that a manufacturing-scheme item dialog reads and writes: the scheme being
 * edited, a second scheme reference kept in CloneData, the current tool library id and the
 * selected operation applications. It also makes a name for a new operation application that no
 * existing item in a scheme already uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 工艺方案工序数据类
    /// </summary>
    public class ManufacturingSchemeItemData
    {
        /// <summary>
        /// 当前工艺方案
        /// </summary>
        public GalnoZo.CAM.ManufacturingScheme CurrentManufacturingScheme
        {
            get;
            set;
        }

        /// <summary>
        /// 当前工艺方案克隆
        /// </summary>
        public GalnoZo.CAM.ManufacturingScheme CloneData
        {
            get;
            set;
        }



        /// <summary>
        /// 当前刀库Id
        /// </summary>
        public string CurrentToolLibraryGuId
        {
            get;
            set;
        }
        public List<GalnoZo.CAM.OperationApplication> SelectApplications
        {
            get;
            set;
        }




        /// <summary>
        /// The start name is incremented before the first check, so the start name itself is never
        /// returned, even when it is free.
        /// </summary>
        public string GetOperationApplicationName(GalnoZo.CAM.ManufacturingScheme manufacturingScheme , string initName)
        {
            // An empty or null initName falls back to this default.
            string InitName = "OperationApplication0";
            if (!string.IsNullOrEmpty(initName))
            {
                InitName = initName;
            }

            bool flag;

            do
            {
                InitName = ValvaNia.Utils.StringTools.IncrementString(InitName);
                // Names match regardless of case. Every scheme item is cast to
                // OperationApplication, so an item of any other type throws InvalidCastException.
                flag = manufacturingScheme.ManufacturingSchemeItems.Any(d => ((GalnoZo.CAM.OperationApplication)d).Name.Equals(InitName, StringComparison.OrdinalIgnoreCase));
            } while (flag);

            return InitName;
        }


    }
}
