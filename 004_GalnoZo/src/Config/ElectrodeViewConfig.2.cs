/*
 * Serializable entry describing one electrode drawing view: ID, name, view kind and a
 * System.Drawing.Point position. Attributes supply multilingual captions and the config group, and
 * copies come from PubClass.Clone.
 */
using DormeTia;
using System;
using System.Drawing;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极视图
    /// </summary>
    [Serializable]
    [Multilingual("Electrode View Config", "电极视图配置", "Electrode View Config", "電極ビュー構成")]
    public class ElectrodeViewConfig : iClone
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
                // A null name becomes "View" on first read and is stored, so the getter never
                // returns null.
                if (_name == null)
                { _name = "View"; }
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        string _name;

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
