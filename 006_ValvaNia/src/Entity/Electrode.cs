using System;
using DormeTia;
using DormeTia.Server;
using NXOpen;
using NXOpen.Assemblies;

namespace ValvaNia.Entity
{
    /// <summary>
    /// Groups one electrode's data. Every member is settable and none is filled or checked here, so
    /// callers must allow for nulls.
    /// </summary>
    public class Electrode
    {
        /// <summary>
        /// 电极属性
        /// </summary>
        public ElectrodeAttribute Attribute { get; set; }

        /// <summary>
        /// 电极实体
        /// </summary>
        public Body BodyObject { get; set; }

        /// <summary>
        /// 装配中的电极组件
        /// </summary>
        public Component ComponentObject { get; set; }

        /// <summary>
        /// 装配中电极的图形数据
        /// </summary>
        public ElectrodeGraphicData GraphicData { get; set; }

        /// <summary>
        /// 电极的图片文件
        /// </summary>
        public FileContent ImageFile { get; set; }
    }
}
