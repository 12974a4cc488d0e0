/*
 * Holds one manufacturing scheme: a guid, a name, a description, the name of its tool library, a
 * picture string and an ordered list of scheme items. Unlike ManufacturingScenario, it names its
 * tool library instead of referring to it by guid.
 */
using System;
using System.Collections.Generic;
using DormeTia;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 加工方案
    /// </summary>
    [Serializable]
    [Multilingual("Manufacturing Scheme", "加工方案", "加工方案")]
    public class ManufacturingScheme
    {

        /// <summary>
        /// Nothing in this class assigns the Guid, so a new scheme has a null Guid until other code
        /// sets it.
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// 加工方案名称
        /// </summary>
        [Multilingual("Scheme Name", "方案名称", "スキーム名")]
        [ShowOnColumn(false, 0, 160)]
        public string Name { get; set; }

        /// <summary>
        /// 加工方案描述
        /// </summary>
        [Multilingual("Description", "描述", "説明")]
        [ShowOnColumn(false, 1, 150)]
        public string Description { get; set; }

        /// <summary>
        /// 所绑定的刀具库名称
        /// </summary>
        [Multilingual("Tool Library", "刀具库", "工具庫")]
        [ShowOnColumn(false, 2, 150)]
        public string ToolLibraryName { get; set; }

        [Multilingual("Picture", "图片", "画像")]
        public string Picture { get; set; }

        /// <summary>
        /// 加工方案序列
        /// </summary>
        [Multilingual("Manufacturing Scheme Item", "加工方案项", "加工方案項")]
        public List<ManufacturingSchemeItem> ManufacturingSchemeItems { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ManufacturingScheme()
        {
            // The item list is empty, never null, right after construction.
            ManufacturingSchemeItems = new List<ManufacturingSchemeItem>();
        }

    }
}
