/*
 * Holds what the upload dialog works with: the automation server settings and one view per
 * electrode. Each view wraps the source electrode data together with four flags that choose which
 * parts of it to upload. The constructor creates the list empty, so callers can add views straight
 * away.
 */
using GalnoZo.Config;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeInfo
{
    public class UploadFormData
    {
        /// <summary>
        /// 自動化Server
        /// </summary>
        public AutomationServerConfig server { get; set; }
        /// <summary>
        /// 上傳電極資訊
        /// </summary>
        public List<UploadElectrodeView> UploadViews { get; set; }

        public UploadFormData()
        {
            UploadViews = new List<UploadElectrodeView>();
        }
    }

    public class UploadElectrodeView
    {
        /// <summary>
        /// 選擇座標資訊
        /// </summary>
        public bool SelectCoordinate { get; set; }
        /// <summary>
        /// 選擇Stp
        /// </summary>
        public bool SelectStp { get; set; }
        /// <summary>
        /// 選擇檢查資料
        /// </summary>
        public bool SelectCheck { get; set; }
        /// <summary>
        /// 選擇程式內容
        /// </summary>
        public bool SelectProgram { get; set; }
        /// <summary>
        /// 來源資訊
        /// </summary>
        public ElectrodeInfoData Data { get; set; }
        /// <summary>
        /// Only the data reference is stored; all four selection flags start as false.
        /// </summary>
        public UploadElectrodeView(ElectrodeInfoData data)
        {
            Data = data;
        }
    }
}
