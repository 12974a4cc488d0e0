namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 电极导出窗口自定义数据模型
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    [System.Runtime.Serialization.KnownType(typeof(ElectrodeExplorerFormCustomizeData))]
    public class ElectrodeExplorerFormCustomizeData : Utils.BaseFormCustomizeData
    {
        /// <summary>
        /// SplitContainer分割条位置
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int SplitContainer1Distance { get; set; }

        /// <summary>
        /// Panel2是否折叠起来
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool SplitContainer1Panel2Collapsed { get; set; }
    }
}
