using System.Runtime.Serialization;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Only members marked DataMember are written when the dialog layout is saved; a new width
    /// property needs the attribute too.
    /// </summary>
    [DataContract]
    [KnownType(typeof(UploadFormCustomizeData))]
    public class UploadFormCustomizeData
    {
        /// <summary>
        /// 上傳對話框大小
        /// </summary>
        [DataMember]
        public System.Drawing.Size FormSize { get; set; }
        /// <summary>
        /// 電極編號欄位寬度
        /// </summary>
        [DataMember]
        public int ListWidth_ID { get; set; }
        /// <summary>
        /// 座標資訊欄位寬度
        /// </summary>
        [DataMember]
        public int ListWidth_Coordinate { get; set; }
        /// <summary>
        /// Stp檢查寬度
        /// </summary>
        [DataMember]
        public int ListWidth_Stp { get; set; }
        /// <summary>
        /// 上傳檢查項目
        /// </summary>
        [DataMember]
        public int ListWidth_CheckData { get; set; }
        /// <summary>
        /// 上傳設定程式資訊
        /// </summary>
        [DataMember]
        public int ListWidth_Program { get; set; }
        /// <summary>
        /// 圖號
        /// </summary>
        [DataMember]
        public int ListWidth_Item { get; set; }
        /// <summary>
        /// 建立日期
        /// </summary>
        [DataMember]
        public int ListWidth_Date { get; set; }
    }
}
