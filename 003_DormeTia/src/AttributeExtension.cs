using System;

namespace DormeTia
{
    /// <summary>
    /// 单选，多选，在ListView上进行编辑
    /// </summary>
    public class RadioFromEnumAttribute : System.Attribute
    {

    }



    /// <summary>
    /// 表示复选，从枚举中获取选项
    /// </summary>
    public class MultipleFromEnumAttribute : System.Attribute
    {
        /// <summary>
        /// HideZero stays false.
        /// </summary>
        public MultipleFromEnumAttribute()
        {

        }

        /// <summary>
        /// 是否隐藏数字最前面的数字
        /// </summary>
        /// <param name="hideZero">是否需要隐藏数字前面的</param>
        public MultipleFromEnumAttribute(bool hideZero)
        {
            // Only stores the flag; whatever reads this attribute decides how it is applied.
            HideZero = hideZero;
        }


        /// <summary>
        /// Defaults to false when the parameterless constructor is used.
        /// </summary>
        public bool HideZero { get; set; }
    }



    /// <summary>
    /// 此名称特性为选择文件路径属性
    /// </summary>
    public class FilePathAttribute : System.Attribute
    {
        /// <summary>
        /// 选择文件路径属性
        /// </summary>
        public FilePathAttribute()
        {

        }

    }



    /// <summary>
    /// 此名称特性为选择文件夹路径属性
    /// </summary>
    public class FolderPathAttribute : System.Attribute
    {

        /// <summary>
        /// 选择文件夹路径属性
        /// </summary>
        public FolderPathAttribute()
        {


        }

    }

    /// <summary>
    /// 表示颜色的属性
    /// </summary>
    public class MtNXColorIDAttribute : System.Attribute
    {

        /// <summary>
        /// A marker with no data; its presence on a property is the whole signal.
        /// </summary>
        public MtNXColorIDAttribute()
        {

        }

    }



    /// <summary>
    /// 输入的范围
    /// </summary>
    public class IntegerDoubleRangeAttribute : System.Attribute
    {

        /// <summary>
        /// 同 NumericUpDown 的 Maximum 属性
        /// </summary>
        public double Maximum { get; set; }
        /// <summary>
        /// 同 NumericUpDown 的 Minimum 属性
        /// </summary>
        public double Minimun { get; set; }

        /// <summary>
        /// 输入框 小数位数
        /// </summary>
        public int DecimalPlaces { get; set; }

        /// <summary>
        /// 是否显示千位分隔符
        /// </summary>
        public bool ThousandsSeparator { get; set; }

        /// <summary>
        /// 每次单击按钮时选择区域增加或减少的值
        /// </summary>
        public double Increment { get; set; }

        /// <summary>
        /// 输入的范围
        /// </summary>
        /// <param name="minimun">输入最低值</param>
        /// <param name="maximum">输入最高值</param>
        /// <param name="decimalPlaces">小数位数</param>
        /// <param name="thousandsSeparator">是否用千位数</param>
        /// <param name="increment">选择区间</param>
        public IntegerDoubleRangeAttribute(double minimun, double maximum, int decimalPlaces = 0, bool thousandsSeparator = false, double increment = 1)
        {
            // Minimun keeps its misspelled name, so code reading it by name must use that
            // spelling.
            Minimun = minimun;
            Maximum = maximum;
            // Defaults give a whole-number field with no separator and a step of 1. For example,
            // (0, 100) allows 0 to 100 in steps of 1.
            DecimalPlaces = decimalPlaces;
            ThousandsSeparator = thousandsSeparator;
            Increment = increment;
        }
    }
    /// <summary>
    /// 声明一个静态方法到属性，用于获取值，传递参数
    /// </summary>
    public class CallbackAttribute : System.Attribute
    {

        /// <summary>
        /// The type is fixed at construction and is used only when GetDelegate is called.
        /// </summary>
        private readonly Type _type;

        /// <summary>
        /// 带有LoadBaseDataDelegate命名为LoadDataStaticMethod静态委托的类
        /// </summary>
        /// <param name="type">声明一个静态方法</param>
        public CallbackAttribute(Type type)
        {
            // A null type is accepted here but throws a NullReferenceException in GetDelegate.
            _type = type;
        }

        /// <summary>
        /// 获取成功返回MethodDelegate，否则返回null
        /// </summary>
        public LoadBaseDataDelegate GetDelegate()
        {
            {
                // The lookup is by exact name among public members. Overloads with this name make
                // GetMethod throw AmbiguousMatchException.
                var method = _type.GetMethod(@"LoadDataStaticMethod");
                if (method != null)
                {
                    // The method must be static and match the LoadBaseDataDelegate signature;
                    // otherwise CreateDelegate throws instead of returning null.
                    return (LoadBaseDataDelegate)Delegate.CreateDelegate(typeof(LoadBaseDataDelegate), method);

                }
                // Returning null here means the type has no public method of that name, so callers
                // must check for null.
                return null;
            }
        }
    }

    /// <summary>
    /// 是否表示要进行登录服务器超时验证
    /// </summary>
    public class MtLoginServerAttribute : System.Attribute
    {
        /// <summary>
        /// A marker with no data; its presence on a property is the whole signal.
        /// </summary>
        public MtLoginServerAttribute()
        {

        }
    }
}
