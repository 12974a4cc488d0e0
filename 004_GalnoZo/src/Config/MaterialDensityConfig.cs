/*
 * Pairs a material name with its density in g/cm³. The Name attribute refers by name to
 * ElectrodeBaseConfig.MaterialDensityNameOptions. Density carries a range attribute of 0.0001 to
 * 100 with four decimals and a NotAllowNothing marker. Cloning is done by PubClass.Clone.
 */
using System;
using DormeTia;


namespace GalnoZo.Config
{
    /// <summary>
    /// 材质密度配置
    /// </summary>
    [Serializable]
    [Multilingual("Material density", "材质密度", "Material density", "材料密度")]
    public class MaterialDensityConfig : iClone
    {
        /// <summary>
        /// 编号
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Material", "材质", "Material", "材質")]
        [SingleFromStrings(nameof(ElectrodeBaseConfig.MaterialDensityNameOptions))]
        [ShowOnColumn(true)]
        public string Name { get => _name ?? "Material"; set => _name = value; }
        /// <summary>
        /// Unlike the sibling classes, the getter returns "Material" without storing it, so this
        /// field stays null until a value is assigned.
        /// </summary>
        private string _name;

        /// <summary>
        /// 密度
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Density (g/cm³)", "材质密度 (g/cm³)", "Density (g/cm³)", "密度 (g/cm³)")]
        [IntegerDoubleRange(0.0001, 100, 4, false, 0.0001)]
        [NotAllowNothing]
        [ShowOnColumn(true)]
        public double Density { get; set; }

       

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }

}
