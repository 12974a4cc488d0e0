using DormeTia;
using System;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 加工应用
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Operation Application", "工序应用", "工程応用")]
    public class OperationApplication
    {
        /// <summary>
        /// 工序应用名称
        /// </summary>
        [MultilingualAttribute("Name", "工序应用名称", "工程アプリケーション名")]
        [ShowOnColumn(true, 0, 150)]
        public string Name { get; set; }
        /// <summary>
        /// 加工方法
        /// </summary>
        [MultilingualAttribute("Machining Method", "加工方法", "加工方法")]
        [ShowOnColumn(true, 1, 100)]
        public MachiningMethodType MachiningMethod { get; set; }
        /// <summary>
        /// 侧面余量
        /// </summary>
        [MultilingualAttribute("Part Side Stock", "侧面余量", "侧面余量")]
        [ShowOnColumn(true, 2, 60)]
        public double PartSideStock { get; set; }
        /// <summary>
        /// 底部余量
        /// </summary>
        [MultilingualAttribute("Part Floor Stock", "底部余量", "下部余白")]
        [ShowOnColumn(true, 3, 60)]
        public double PartFloorStock { get; set; }
        /// <summary>
        /// 公差
        /// </summary>
        [MultilingualAttribute("Tolerance", "公差", "公差")]
        [ShowOnColumn(true, 4, 70)]
        public double Tolerance { get; set; }
        /// <summary>
        /// 工序编制模板
        /// </summary>
        [MultilingualAttribute("Operation Template", "工序模板", "工程テンプレート")]
        [ShowOnColumn(false, 5, 100)]
        public string OperationTemplate { get; set; }
        /// <summary>
        /// 工序名称
        /// </summary>
        [MultilingualAttribute("Operation Name", "工序名称", "工程名")]
        [ShowOnColumn(false, 6, 150)]
        public string OperationName { get; set; }
        /// <summary>
        /// 工序类型名称
        /// </summary>
        public string OperationTypeName { get; set; }

    }
}
