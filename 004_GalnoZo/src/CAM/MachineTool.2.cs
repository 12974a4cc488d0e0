/*
 * Holds the general settings of one machine tool: an identifying Guid, a display name, a number,
 * the post-processor name and the output file extension. Name falls back to a fixed text when
 * null, and ID and Extension start with initial values. Clone hands the whole object to
 * PubClass.Clone.
 */
using GalnoZo.Config;
using DormeTia;
using System;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 机床
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Machine Tool", "机床", "工作機械")]
    public class MachineTool : iClone
    {
        #region 常规

        /// <summary>
        /// Guid
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Name", "名称", "Name", "お名前")]
        [ShowOnColumnAttribute(false)]
        public string Name
        {
            get
            {
                // A null name is replaced by "Machine" on read and stored. Even after Name is set
                // to null, the next read returns "Machine"; an empty string is kept as it is.
                if (_name == null) _name = "Machine";
                return _name;
            }
            set { _name = value; }
        }
        /// <summary>
        /// Backing field for Name; read it through the property so the null fallback applies.
        /// </summary>
        private string _name;

        /// <summary>
        /// 编号
        /// </summary>
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Number", "编号", "Number", "番号")]
        [ShowOnColumnAttribute(false)]
        public int ID { get; set; } = 1;

        /// <summary>
        /// 后处理程序名称
        /// </summary>
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Post name", "后处理名称", "Post name", "後処理名")]
        [ShowOnColumnAttribute(false)]
        [SingleFromStrings("PostProcessors")]
        public string PostName { get; set; }

        /// <summary>
        /// 后缀名
        /// </summary>
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Extension", "后缀名", "Extension", "拡張子")]
        [ShowOnColumnAttribute(false)]
        public string Extension { get; set; } = ".nc";
        #endregion

        #region IClone
        /// <summary>
        /// 对象复制
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The result is typed as object, so the copy needs a cast back to MachineTool.
            return PubClass.Clone(this);
        }
        #endregion
    }
}
