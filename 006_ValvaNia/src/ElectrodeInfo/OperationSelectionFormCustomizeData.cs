using ValvaNia.Utils;
using System.Runtime.Serialization;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Part has no DataMember attribute, so under DataContract rules it is not serialized and may
    /// not survive a save and reload.
    /// </summary>
    [DataContract]
    [KnownType(typeof(OperationSelectionFormCustomizeData))]
    public class OperationSelectionFormCustomizeData
    {
        /// <summary>
        /// 是否导出零件
        /// </summary>
        public bool Part { get; set; }
    }
}
