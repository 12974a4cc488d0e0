/*
 * Both list properties start empty rather than null, so callers can add barcodes and class ids
 * without a null check.
 */
using System.Collections.Generic;

namespace DorlaRen
{
    /// <summary>
    /// 此实体类用于获取【放电铜公料位（MV_ElectrodeLocationE）】视图信息字段
    /// </summary>
    public class ElectrodeLocationE
    {
        public string Stock { get; set; }
        public List<string> BarcodeId { get; set; } = new List<string>();
        public string HrId { get; set; }
        public string Type { get; set; }
        public string HrName { get; set; }
        public List<string> ClassId { get; set; } = new List<string>();
    }
}
