/*
 * Acts as the common base for fixture type templates, with a part file path, three dimensions and
 * plain Name and ID values. Attributes on each property give its category and labels in four
 * languages, and all three dimensions carry identical range arguments. Clone passes the object to
 * PubClass.Clone and returns object, so callers cast the result.
 */
using DormeTia;



namespace GalnoZo.Config
{
    [System.Serializable]
    [MultilingualAttribute("Fixture type template", "夹具类型模板",
            "Fixture type template", "クランプタイプテンプレート")]
    public class FixtureTypeTemplate:iClone
    {
        [ConfigTypeAttribute("General", "常规",
            "General", "通常")]
        [MultilingualAttribute("Fixture prt path", "夹具prt路径",
            "Fixture prt path", "フィクスチャprtパス")]
        [FilePathAttribute()]
        public string FixturePrtPath { get; set; }


        [ConfigTypeAttribute("General", "常规",
            "General", "通常")]
        [MultilingualAttribute("Length", "长度",
           "Length", "長さ")]
        [IntegerDoubleRangeAttribute(10, 1000, 3, false, 1)]
        [ShowOnColumnAttribute(true)]
        public double Length { get; set; }


        [ConfigTypeAttribute("General", "常规",
            "General", "通常")]
        [MultilingualAttribute("Width", "宽度",
           "Width", "幅")]
        [IntegerDoubleRangeAttribute(10, 1000, 3, false, 1)]
        [ShowOnColumnAttribute(true)]
        public double Width { get; set; }


        [ConfigTypeAttribute("General", "常规",
            "General", "通常")]
        [MultilingualAttribute("Height", "高度",
           "Height", "高さ")]
        [IntegerDoubleRangeAttribute(10, 1000, 3, false, 1)]
        [ShowOnColumnAttribute(true)]
        public double Height { get; set; }

        /// <summary>
        /// Each subclass shown redeclares Name and ID, hiding these two; the copies are stored
        /// apart, so which value a caller sees depends on the reference type it uses.
        /// </summary>
        public string Name { get; set; }
        public int ID { get; set; }

        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }


}
