/*
 * Groups one electrode's attribute data, its NX body and assembly component, and its
 * ElectrodeGraphicData, all as settable properties with no logic.
 */
using System;
using NXOpen;
using ValvaNia;
using DormeTia;

namespace ValvaNia.Entity
{
    /// <summary>
    /// 单个电极
    /// </summary>
    public class Electrode
    {
        public ElectrodeAttribute Attribute { get; set; }
        public Body BodyObject { get; set; }
        /// <summary>
        /// ElectrodeComponent 实例
        /// </summary>
        public NXOpen.Assemblies.Component ComponentObject { get; set; }
        public ElectrodeGraphicData GraphicData { get; set; }
    }
}
