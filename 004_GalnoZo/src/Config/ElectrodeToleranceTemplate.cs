/*
 * Describes a named tolerance pair, upper and lower, that can be tied to a shape category. Gap
 * templates refer to one of these by its Name. Defaults are 0 upper and 0.03 lower, and the
 * parameterized constructor replaces them.
 */
using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极公差模板
    /// </summary>
    [Multilingual("Electrode Tolerance Template", "电极公差模板", "Electrode Tolerance Template", "電極公差テンプレート")]
    [Serializable]
    public class ElectrodeToleranceTemplate : iClone
    {
        /// <summary>
        /// 编号
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(true)]
        public int ID { set; get; }


        /// <summary>
        /// Stays null until it is set or Name is first read.
        /// </summary>
        private string _name;

        /// <summary>
        /// 名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(true)]
        public string Name
        {
            get
            {
                // A null name, whether never set or assigned null, is replaced on read with
                // "Tolerance", so Name never returns null.
                if (_name == null)
                {
                    // Storing the default in the field makes it stick: after the first read the
                    // field no longer holds null.
                    _name = "Tolerance";
                }
                return _name;
            }
            set { _name = value; }
        }








        /// <summary>
        /// 绑定形状类别  
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Bind Shape Category", "绑定形状类别", "Bind Shape Category", "形状カテゴリのバインド")]
        [ShowOnColumn(true)]
        public string BindShapeCategory { set; get; }
        /// <summary>
        /// 上公差 默认0
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Upper tolerance", "上公差", "Upper tolerance", "公差を上げる")]
        [IntegerDoubleRange(-1, 1, 3, false, 0.01)]
        [ShowOnColumn(true)]
        public double UpperTolerance { set; get; } = 0;


        /// <summary>
        /// 下公差 默认0.03
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Lower tolerance", "下公差", "Lower tolerance", "下の公差")]
        [IntegerDoubleRange(-1, 1, 3, false, 0.01)]
        [ShowOnColumn(true)]
        public double LowerTolerance { set; get; } = 0.03;


        /// <summary>
        /// Leaves BindShapeCategory null and keeps the property defaults of 0 upper and 0.03 lower.
        /// </summary>
        public ElectrodeToleranceTemplate() { }

        /// <summary>
        /// Property initializers run before this body, so the arguments overwrite them. For
        /// example, ("A", 0.02, -0.01) gives upper 0.02 and lower −0.01 in place of 0 and 0.03.
        /// </summary>
        public ElectrodeToleranceTemplate(string tname, double upTolerance, double loTolerance, string bindShapeCategory = "")
        {
            // Writes the field directly; passing null still makes Name read as "Tolerance".
            _name = tname;
            UpperTolerance = upTolerance;
            LowerTolerance = loTolerance;
            // Omitting the argument stores "" here, whereas the parameterless constructor leaves
            // null.
            BindShapeCategory = bindShapeCategory;

        }

        #region 基本方法

        public object Clone()
        {
            // The type argument steers the call to the DormeTia Clone<T> extension instead of this
            // method.
            return this.Clone<ElectrodeToleranceTemplate>();
        }

        #endregion
    }
}
