/*
 * Holds the electrode explorer form's splitter distance and whether its second panel is collapsed,
 * as data-contract members alongside the base form settings.
 */
using System.Runtime.Serialization;
using ValvaNia.Utils;

namespace ValvaNia.ElectrodeInfo
{
    [KnownType(typeof(ElectrodeExplorerFormCustomizeData))]
    [DataContract]
    public class ElectrodeExplorerFormCustomizeData : BaseFormCustomizeData
    {
        [DataMember]
        public int SplitContainer1Distance { get; set; }
        [DataMember]
        public bool SplitContainer1Panel2Collapsed { get; set; }
    }
}
