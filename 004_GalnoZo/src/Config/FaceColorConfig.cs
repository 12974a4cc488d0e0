/*
 * Pairs a face colour number with an ID and a name for the configuration editor. Name falls back
 * to "Standard" when unset. IsSelectBool carries an extra flag that has no config attributes.
 * Cloning is done by PubClass.Clone.
 */
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 面颜色配置类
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
                // The first read of a null name stores "Standard", so Name never returns null.
                if (_name == null)
                    _name = "Standard";
                return _name;
            }
            set => _name = value;
        }
        /// <summary>
        /// 名称
        /// </summary>
        private string _name;
        /// <summary>
        /// 颜色序号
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
            return PubClass.Clone(this);
        }
        /// <summary>
        /// The flag starts false and is read and written only through IsSelectBool. Unlike ID, Name
        /// and ColorID, it has no ConfigType or Multilingual attributes.
        /// </summary>
        private bool _isSelectBool = false;
        /// <summary>
        /// 田字选项
        /// </summary>
        public bool IsSelectBool { get => _isSelectBool; set => _isSelectBool = value; }
    }
}
