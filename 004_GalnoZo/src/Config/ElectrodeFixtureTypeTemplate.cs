/*
 * Describes an electrode fixture kind: the inherited path and dimensions, its own ID and a Name
 * that gets a default on first read, a flat-lock-screw flag and a maximum electrode size kept as
 * text. Clone hands the whole object to PubClass.Clone.
 */
using DormeTia;



namespace GalnoZo.Config
{
    [System.Serializable]
    public class ElectrodeFixtureTypeTemplate: FixtureTypeTemplate, iClone
    {
        private string _name;

        /// <summary>
        /// Declared without override, so this hides the base ID; code holding a FixtureTypeTemplate
        /// reference reads and writes the base's separate value.
        /// </summary>
        [ConfigTypeAttribute("General", "常规",
            "General", "通常")]
        [MultilingualAttribute("Number", "编号",
            "Number", "番号")]
        [ShowOnColumnAttribute(false)]
        public int ID { get; set; }

        [ConfigTypeAttribute("General", "常规",
            "General", "通常")]
        [MultilingualAttribute("Name", "名称",
            "Name", "お名前")]
        [ShowOnColumnAttribute(true)]
        public string Name
        {
            get
            {
                if (_name == null)
                { _name = "FixtureName"; }
                return _name;
            }
            set { _name = value; }
        }

        [ConfigTypeAttribute("General", "常规",
            "General", "通常")]
        [MultilingualAttribute("Flat lock screw", "平板锁螺丝",
            "Flat lock screw", "フラットロックねじ")]
        [ShowOnColumnAttribute(true)]
        public bool IsFlat { get; set; }


        public object Clone()
        {
            return PubClass.Clone(this);
        }

        /// <summary>
        /// Kept as one string of length, width and height joined by '*', as its label reads;
        /// nothing here parses or checks it.
        /// </summary>
        [ConfigTypeAttribute("General", "常规",
            "General", "通常")]
        [MultilingualAttribute("Electrode maximum (length * width * height)", "电极最大(长*宽*高)",
            "Electrode maximum (length * width * height)", "最大電極（長さ×幅×高さ）")]
        [ShowOnColumnAttribute(true)]
        public string ElectrodeMaxSize { get; set; } = "1000*1000*1000";

    }
}
