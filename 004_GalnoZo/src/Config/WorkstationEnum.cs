using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// SingleStation is 0, so an unset field of this type means single station.
    /// </summary>
    public enum WorkstationEnum
    {
        //日文 単一ステーション
        //中文 单工位
        //英文 Single Station
        [MultilingualAttribute("Single Station", "单工位", "Single Station", "単一ステーション")]
        SingleStation,

        //日文 多ステーション
        //中文 多工位
        //英文 Multi Station
        [MultilingualAttribute("Multi Station", "多工位", "Multi Station", "多ステーション")]
        MultiStation
    }
}
