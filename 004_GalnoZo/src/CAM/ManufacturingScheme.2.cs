/*
 * Describes one named manufacturing scheme: a description, a picture file name, and the ordered
 * list of scheme items it contains. The constructor creates that list empty, so items can be added
 * right after construction.
 */
using DormeTia;
using System;
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 加工方案
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Manufacturing Scheme", "加工方案", "加工方案")]
    public class ManufacturingScheme
    {
        /// <summary>
        /// The constructor does not set Guid, so it stays null until a caller assigns one.
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// 方案名称
        /// </summary>
        [MultilingualAttribute("Name", "名称", "名称")]
        [ShowOnColumnAttribute(false, 0, 140)]
        public string Name { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [MultilingualAttribute("Description", "描述", "説明")]
        [ShowOnColumnAttribute(false, 1, 150)]
        public string Description { get; set; }

        /// <summary>
        /// 图片文件
        /// </summary>
        [MultilingualAttribute("Picture", "图片", "画像")]
        public string Picture { get; set; }

        /// <summary>
        /// 加工方案项
        /// </summary>
        [MultilingualAttribute("Manufacturing Scheme Item", "加工方案项", "加工方案項")]
        public List<ManufacturingSchemeItem> ManufacturingSchemeItems { get; set; }

        public ManufacturingScheme() 
        {
            ManufacturingSchemeItems = new List<ManufacturingSchemeItem>();
        }
    }
}
