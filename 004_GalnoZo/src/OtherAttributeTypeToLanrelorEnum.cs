using DormeTia;
using System;

namespace GalnoZo
{
    /// <summary>
    /// 其他属性类型来源
    /// </summary>
    public enum OtherAttributeTypeToLanrelorEnum
    {
        /// <summary>
        /// 星空客户化
        /// </summary>
        [MultilingualAttribute("Quick Cam", "星空", "Quick Cam", "ほしぞら")]
        QuickCam = 0,

        /// <summary>
        /// NxTool客户化
        /// </summary>
        [MultilingualAttribute("NxTool", "zalvemex", "NxTool", "zalvemex")]
        NxTool = 1,
        /// <summary>
        /// UP属性
        /// </summary>
        [MultilingualAttribute("UP Attribute", "优品", "UP Attribute", "優品")]
        UPAttribute = 2,
        /// <summary>
        /// 星创属性
        /// </summary>
        [MultilingualAttribute("XC Attribute", "valvarex", "XC Attribute", "syvalia")]
        XCAttribute = 3,
        /// <summary>
        /// 进玉属性
        /// </summary>
        [MultilingualAttribute("JU Attribute", "braveria", "JU Attribute", "elnolor")]
        JUAttribute = 4,
        /// <summary>
        /// 海信属性
        /// </summary>
        [MultilingualAttribute("Evdatro Attribute", "synora", "Evdatro Attribute", "synora")]
        EvdatroAttribute = 5,
        /// <summary>
        /// 爱堃属性
        /// </summary>
        [MultilingualAttribute("Norlerio Attribute", "zendetix", "Norlerio Attribute", "dalrirel")]
        NorlerioAttribute = 6,
        /// <summary>
        /// 无
        /// </summary>
        [MultilingualAttribute("None", "无", "None", "None")]
        None = 99,
        /// <summary>
        /// 其他01 (given to mirrored electrodes)
        /// </summary>
        [MultilingualAttribute("Other 01", "其他01", "Other 01", "その他01")]
        Other01 = 100
    }
}
