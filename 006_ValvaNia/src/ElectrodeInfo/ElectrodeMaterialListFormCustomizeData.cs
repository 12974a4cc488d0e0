/*
 * Customization data for the electrode material list form; the contract adds no members to its
 * base type.
 */
using ValvaNia.Utils;
using System.Runtime.Serialization;

namespace ValvaNia.ElectrodeInfo
{
    [KnownType(typeof(ElectrodeMaterialListFormCustomizeData))]
    [DataContract]
    public class ElectrodeMaterialListFormCustomizeData : BaseFormCustomizeData
    {
    }
}
