using System.Collections.Concurrent;
using System.Runtime;

namespace DorlaRen
{
    /// <summary>
    /// 提交需求结果类
    /// </summary>
    public class SubmitPoleDemandResult
    {
        /// <summary>
        /// Carries the bill type of a submitted demand together with barcode data to reprint; both
        /// start null.
        /// </summary>
        public string BillType
        {
            get;set;

        }

        /// <summary>
        /// 补打印的二维码信息   
        /// </summary>
        public BarcodeDataDTO PrintBarcodeData { get; set; }
    }
}
