using System.Runtime.Serialization;

namespace DormeTia
{
    /// <summary>
    /// 记录了模架构建文件夹存储
    /// </summary>
    [Multilingual(
    @"Design Part Properties",
    "设计Part属性",
    "デザインPartプロパティ"
    )]
    [DataContract]
    public class DesignComponent

    {

        /// <summary>
        /// 电极设计文件夹路径
        /// </summary>
        public string Project_Path { get; set; }

        /// <summary>
        /// 对象类型
        /// </summary>
        public ObjectTypeEnum Object_Type { get; set; }

    }
}
