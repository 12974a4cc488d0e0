using DormeTia;
using System;

namespace GalnoZo.Config.ElectrodeDrawings
{
    /// <summary>
    /// 电极接合图清单数据实体
    /// </summary>
    [Serializable]
    public  class ElectrodeAssemblyListData
    {
        /// <summary>
        /// 放电位
        /// </summary>
        [Multilingual("Number of EDM", "放电位", "Number of EDM", "EDMの数")]
        public int NumberOfEDM { get; set; }

        /// <summary>
        /// 电极编号
        /// </summary>
        [Multilingual("Electrode ID", "电极编号", "Electrode ID", "電極番号")]
        public String ElectrodeID { get; set; } = string.Empty;
        /// <summary>
        /// 短编号
        /// </summary>
        [Multilingual("Short ID", "短编号", "Short ID", "短い番号")]
        public String ElectrodeShortID { get; set; } = string.Empty;
        /// <summary>
        /// 材料计数
        /// </summary>
        [Multilingual("R/S/F", "R/S/F", "R/S/F", "R/S/F")]
        public string MaterialCount { get; set; } = string.Empty;

        /// <summary>
        /// 备注
        /// </summary>
        [Multilingual("Remark", "备注", "Remark", "注釈")]
        public String Remark { get; set; } = string.Empty;
        /// <summary>
        /// 检查
        /// </summary>
        [Multilingual("Check", "检查", "Check", "確認")]
        public String Check { get; set; } = string.Empty;
    }
}
