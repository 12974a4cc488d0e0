using DormeTia;
using System;
using System.ComponentModel.DataAnnotations;

namespace GalnoZo.Config.ElectrodeDrawings
{
    /// <summary>
    /// 电极图纸实体
    /// </summary>
    [Serializable]
    public class ElectrodeAssemblyData: ElectrodeProjectInformaion
    {
        /// <summary>
        /// 当页放电位总数
        /// </summary>
        [Multilingual("Total number of EDM on the page", "当页放电位总数", "Total number of EDM on the page", "ページ上のEDMの総数")]
        public int TotalNumberOfEDMOnPage { get; set; }
        /// <summary>
        /// 所有电极总数
        /// </summary>
        [Multilingual("Total number of all electrodes", "所有电极总数", "Total number of all electrodes", "すべての電極の総数")]
        public string TotalNumberOfAllElectrode { get; set; } = string.Empty;
        /// <summary>
        /// 当页电极总数
        /// </summary>
        [Multilingual("Total number of electrodes on the page", "当页电极总数", "Total number of electrodes on the page", "当ページの電極総数")]
        public string TotalNumberOfElectrodeOnPage { get; set; } = string.Empty;
    }
}
