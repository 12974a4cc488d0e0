using ValvaNia.Utils;
using System.Runtime.Serialization;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Part is a DataMember, so under DataContract rules it is serialized and survives a save and
    /// reload.
    /// </summary>
    [DataContract]
    [KnownType(typeof(OperationSelectionFormCustomizeData))]
    public class OperationSelectionFormCustomizeData
    {
        /// <summary>
        /// 是否导出零件
        /// </summary>
        [DataMember]
        public bool Part { get; set; }
    }
}
