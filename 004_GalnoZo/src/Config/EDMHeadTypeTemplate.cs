/*
 * Describes an EDM head kind as a serializable fixture template with its own ID and Name on top of
 * the inherited path and dimensions. When no name is set it supplies a default, and it copies
 * itself through PubClass.Clone.
 */
using DormeTia;



namespace GalnoZo.Config
{
    [System.Serializable]
    public class EDMHeadTypeTemplate: FixtureTypeTemplate, iClone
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
                // A null name, as on a fresh object, is replaced and stored on first read, so this
                // getter never returns null.
                if (_name == null)
                { _name = "EDMHeadName"; }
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
