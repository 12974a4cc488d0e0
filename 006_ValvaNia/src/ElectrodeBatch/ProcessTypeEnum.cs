using System.Runtime.Serialization;
using DormeTia;

namespace ValvaNia.ElectrodeBatch
{
    /// <summary>
    /// 加工对象类型
    /// </summary>
    public enum ProcessTypeEnum
    {
        /// <summary>
        /// 指定层
        /// </summary>
        [EnumMember]
        [Multilingual("Specify Layer", "指定层", "Specify Layer", "指定層")]
        SpecifyLayer,
        /// <summary>
        /// 选择对象
        /// </summary>
        [EnumMember]
        [Multilingual("Select Object", "选择对象", "Select Object", "対象を選択する")]
        SelectObject
    }
}
