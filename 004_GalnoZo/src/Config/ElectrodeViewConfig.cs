/*
 * Describes one electrode drawing view for the configuration: an ID, a name, the view type and its
 * position as a System.Drawing.Point. The attributes supply the settings category and labels in
 * several languages. iClone is implemented by handing this object to PubClass.Clone.
 */
using System;
using System.Drawing;
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极视图配置
    /// </summary>
    [Serializable]
    [Multilingual("Electrode View Config", "电极视图配置", "Electrode View Config", "電極ビュー構成")]
    public class ElectrodeViewConfig: iClone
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
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // A null name is replaced by "View" and kept in the field, so the getter never
                // returns null, even after null is assigned.
                if (_name == null)
                    _name = "View"; ;
                return _name;
            }
            set => _name = value;
        }
        /// <summary>
        /// 名称
        /// </summary>
        private string _name;

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The result is typed as object, so callers must cast it back to ElectrodeViewConfig.
            return PubClass.Clone(this);
        }
        /// <summary>
        /// 视图类型
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("View Type", "视图类型", "View Type", "ビュータイプ")]
        [ShowOnColumn(false)]
        public DrawingViewEnum ViewType { get; set; }

        /// <summary>
        /// 视图位置
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("View Position", "视图位置", "View Position", "ビューの位置")]
        public Point ViewPosition { get; set; }


    }
}
