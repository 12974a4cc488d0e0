/*
 * Describes a long pole kind as a fixture template with its own ID and a Name that falls back to a
 * fixed default while unset. It is cloned via PubClass.Clone.
 */
using DormeTia;



namespace GalnoZo.Config
{
    [System.Serializable]
    public class LongPoleTypeTemplate : FixtureTypeTemplate, iClone
    {
        private string _name;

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
                { _name = "LongPoleName"; }
                return _name;
            }
            set { _name = value; }
        }


        /// <summary>
        /// Because iClone is listed again on this class, interface calls on its instances reach
        /// this method rather than the base Clone.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }
}
