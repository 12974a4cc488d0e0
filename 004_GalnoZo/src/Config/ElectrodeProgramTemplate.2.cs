/*
 * Defines a serializable program template with an ID defaulting to 1 and a lazily defaulted name.
 * Copies come from PubClass.Clone, the helper the other iClone templates here also call.
 */
using DormeTia;

namespace GalnoZo.Config
{
    [MultilingualAttribute(   "Electrode Program Template",
      "电极编程模板", "Electrode Program Template", "電極プログラミングテンプレート")]
    [global::System.Serializable]
    public class ElectrodeProgramTemplate : iClone
    {
        [ConfigType(    "General",
            "常规", "General", "通常")]
        [Multilingual(    "Number",
          "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; } = 1;
        private string _name;

        [ConfigType(    "General",
                "常规", "General", "通常")]
        [Multilingual(    "Name",
              "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // A null name becomes "Program" on the next read and is kept, whether it was never
                // set or was set to null, so reads never return null.
                if (_name == null)
                {
                    _name = "Program";
                }
                return _name;
            }
            set { _name = value; }
        }

        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }
}
