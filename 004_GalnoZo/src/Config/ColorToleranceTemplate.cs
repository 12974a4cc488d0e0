/*
 * Pairs one face color with an upper and a lower tolerance, plus an ID and a display name, so that
 * a check point template can keep a list of such entries. The name falls back to a fixed default
 * when unset, and Clone hands copying to a shared helper.
 */
using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 颜色公差模板
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Color tolerance template", "颜色公差模板", "Color tolerance template", "カラー公差テンプレート")]
    public class ColorToleranceTemplate : iClone
    {
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Number", "编号", "Number", "番号")]
        [DormeTia.ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// The field starts null so the getter can tell an unset name from one that was assigned.
        /// An empty string is kept as it is and is not replaced.
        /// </summary>
        private string _name = null;
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Name", "名称", "Name", "お名前")]
        [DormeTia.ShowOnColumn(false)]
        public string Name
        {
            get
            {
                if (_name == null)
                {
                    // The default is written back into the field, so after the first read the name
                    // stays non-null even if nothing ever assigned it.
                    _name = "Face type";
                }
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Returns object, so callers cast the copy back to ColorToleranceTemplate.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone<ColorToleranceTemplate>(this);
        }
        /// <summary>
        /// 公差带颜色
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Face color", "面颜色", "Face color", "顔の色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        [ShowOnColumn(true)]
        public int FaceColor { get; set; }

        /// <summary>
        /// 上公差
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("upper tolerance", "上公差", "upper tolerance", "公差を上げる")]
        [ShowOnColumn(true)]
        public double Tolerance_Maximum { get; set; }

        /// <summary>
        /// 下公差
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("lower tolerance", "下公差", "lower tolerance", "下の公差")]
        [ShowOnColumn(true)]
        public double Tolerance_Minimum { get; set; }
    }
}
