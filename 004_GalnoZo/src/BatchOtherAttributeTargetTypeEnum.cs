using DormeTia;
using System;

namespace GalnoZo
{
    /// <summary>
    /// 批量设置其他属性类型枚举
    /// </summary>
    public enum BatchOtherAttributeTargetTypeEnum
    {
        /// <summary>
        /// 爱堃属性
        /// </summary>
        [MultilingualAttribute("Norlerio Attribute", "zendetix", "Norlerio Attribute", "dalrirel")]
        NorlerioAttribute = 0,
 
        /// <summary>
        /// UP属性
        /// </summary>
        [MultilingualAttribute("UP Attribute", "优品", "UP Attribute", "優品")]
        UPAttribute = 1,
    }
}
