/*
 * Named face color entry with an ID and a color ID; its attributes pass three caption strings
 * rather than four. Name and ColorID are shown as columns, and IsSelectBool marks selection.
 */
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 零件颜色配置
    /// </summary>
    public class FaceColorConfig : iClone
    {
        /// <summary>
        /// 编号
        /// </summary>
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Number", "编号", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Name", "名称", "お名前")]
        [ShowOnColumn(true)]
        public string Name
        {
            get
            {
                // A null name becomes "Standard" on first read and is stored.
                if (_name == null)
                { _name = "Standard"; }
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        string _name;

        /// <summary>
        /// ColorID
        /// </summary>
        [ConfigType("General", "常规", "通常")]
        [Multilingual("ColorID", "颜色ID", "カラーID")]
        [ShowOnColumn(true)]
        public int ColorID { get; set; }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy is whatever PubClass.Clone returns for this instance.
            return PubClass.Clone(this);
        }
        /// <summary>
        ///标记是否选中
        /// </summary>
        public bool IsSelectBool { get; set; } = false;
    }
}
