/*
 * Describes one standard material specification entry: an ID, a name, a spec string, a material
 * pattern, and whether it is in stock; Clone hands copying to the generic Clone call.
 */
using DormeTia;
using System;

namespace GalnoZo.Config
{
    [Serializable]
    [Multilingual("Standard material specifications", "标准材料规格", "標準材料仕様")]
    public class StandardMaterialSpecConfig : iClone
    {

        [ConfigType("General", "常规", "通常")]
        [Multilingual("Number", "编号", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        private string _name;
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Name", "名称", "お名前")]
        [ShowOnColumn(true)]
        public string Name
        {
            // A null field is replaced on read by "Standard" and stored; an empty string is kept.
            get
            {
                if (_name == null)
                    _name = "Standard";
                return _name;
            }
            set { _name = value; }
        }

        /// <summary>
        /// Starts as null, as does MaterialReg.
        /// </summary>
        [ConfigType("Standard", "标准件", "標準部品")]
        [Multilingual("Spec(20*20)", "规格(20*20)", "仕様(20*20)")]
        [ShowOnColumn(false)]
        public string Spec { get; set; }
        /// <summary>
        /// SingleFromStrings names "ElectrodeMaterialsBaseInformation" with the flag true as its
        /// choice source.
        /// </summary>
        [ConfigType("Standard", "标准件", "標準部品")]
        [Multilingual("Material (regular expression)", "材料(正则表达式)", "材料(正規表現)")]
        [SingleFromStrings("ElectrodeMaterialsBaseInformation", true)]
        [ShowOnColumn(false)]
        public string MaterialReg { get; set; }

        /// <summary>
        /// Starts false; this and Name are the only two properties here marked ShowOnColumn(true).
        /// </summary>
        [ConfigType("Standard", "标准件", "標準部品")]
        [Multilingual("Inventory", "有库存", "在庫があります")]
        [ShowOnColumn(true)]
        public bool IsInventory { get; set; }

        public object Clone()
        {
            return this.Clone<StandardMaterialSpecConfig>();
        }
    }
}
