/*
 * Holds a named pair of upper and lower electrode tolerances that can be cloned and serialized. By
 * default Upper is 0 and Lower is 0.03, both inside the -1 and 1 passed to IntegerDoubleRange.
 */
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极公差模板
    /// </summary>
    [Serializable]
    [DormeTia.Multilingual("Electrode Tolerance Template", "电极公差模板", "Electrode Tolerance Template", "電極公差テンプレート")]
    public class ElectrodeToleranceTemplate : iClone
    {
        /// <summary>
        /// Backing store for Name, filled either by the three-argument constructor or lazily by the
        /// getter.
        /// </summary>
        private string _name;
        /// <summary>
        /// 编号
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Number", "编号", "Number", "番号")]
        [DormeTia.ShowOnColumn(true)]
        public int ID { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Name", "名称", "Name", "お名前")]
        [DormeTia.ShowOnColumn(true)]
        public string Name
        {
            get
            {
                // Null is the only unset value, so a null tname passed to the constructor still
                // reads back as Tolerance.
                if (_name == null)
                {
                    _name = "Tolerance";
                }
                return _name;
            }
            set { _name = value; }
        }



        /// <summary>
        /// 复制页面
        /// </summary>
        /// <returns></returns>
        public object Clone() 
        {
            // Copies through PubClass.Clone and returns object, which callers cast back to
            // ElectrodeToleranceTemplate.
            return PubClass.Clone(this);
        }


        /// <summary>
        /// 上公差
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Upper tolerance", "上公差", "Upper tolerance", "公差を上げる")]
        [DormeTia.IntegerDoubleRange(-1, 1, 3, false, 0.01)]
        [DormeTia.ShowOnColumn(true)]
        public double UpperTolerance { get; set; } = 0;

        /// <summary>
        /// 下公差
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Lower tolerance", "下公差", "Lower tolerance", "下の公差")]
        [DormeTia.IntegerDoubleRange(-1, 1, 3, false, 0.01)]
        [DormeTia.ShowOnColumn(true)]
        public double LowerTolerance { get; set; } = 0.03;

        /// <summary>
        /// Keeps the initializer defaults: ID 0, UpperTolerance 0, LowerTolerance 0.03.
        /// </summary>
        public ElectrodeToleranceTemplate()
        {
        }

        /// <summary>
        /// Values are stored as given: nothing checks that upTolerance and loTolerance lie within
        /// -1 to 1 or relate to each other, and ID stays 0.
        /// </summary>
        public ElectrodeToleranceTemplate(string tname, double upTolerance, double loTolerance)
        {
            // Writes the field directly rather than through Name, with the same effect, since the
            // setter does nothing more.
            _name = tname;
            UpperTolerance = upTolerance;
            LowerTolerance = loTolerance;
        }
    }
}
