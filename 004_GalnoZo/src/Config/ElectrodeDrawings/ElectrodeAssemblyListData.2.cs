using DormeTia;
using DormeTia.JsonToExcel;
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoZo.Config.ElectrodeDrawings
{
    /// <summary>
    /// 电极图纸列表
    /// </summary>
    [Serializable]
    public class ElectrodeAssemblyListData
    {
        /// <summary>
        /// 当前位置放电位总数
        /// </summary>
        [Multilingual("Number of EDM", "放电位", "Number of EDM", "EDMの数")]
        public int NumberOfEDM { get; set; }
    
        /// <summary>
        /// 电极编号
        /// </summary>
        [Multilingual("Electrode ID", "电极编号", "Electrode ID", "電極番号")]
        public string ElectrodeID { get; set; } = string.Empty;
        /// <summary>
        /// 短编号
        /// </summary>
        [Multilingual("Short ID", "短编号", "Short ID", "短い番号")]
        public string ElectrodeShortID { get; set; } = string.Empty;
        
        /// <summary>
        /// 物料R/S/F计数
        /// </summary>
        [Multilingual("R/S/F", "R/S/F", "R/S/F", "R/S/F")]
        public string MaterialCount { get; set; } = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        [Multilingual("Remark", "备注", "Remark", "注釈")]
        public string Remark { get; set; } = string.Empty;
        /// <summary>
        /// 检查
        /// </summary>
        [Multilingual("Check", "检查", "Check", "確認")]
        public string Check { get; set; } = string.Empty;
    }
}
