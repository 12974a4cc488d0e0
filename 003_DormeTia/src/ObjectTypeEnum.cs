/*
 * Classifies assembly components and electrode kinds with explicit numbers, serialized by member
 * name through the data contract.
 */
using System.Runtime.Serialization;

namespace DormeTia
{
    [DataContract]
    public enum ObjectTypeEnum
    {
        [EnumMember]
        unknown = 0,
        [EnumMember]
        ElectrodeAssemblyComponents = 1,
        [EnumMember]
        PartAssemblyComponents = 2,//零件型面
        [EnumMember]
        DesingAssemblyComponents = 3,
        [EnumMember]
        ProgramAssemblyComponents = 4,
        /// <summary>
        /// From here, each member carries a three-string Multilingual label.
        /// </summary>
        [Multilingual("General electrode", "一般电极", "一般電極")]
        [EnumMember]
        GeneralElectrode = 5,
        [Multilingual("Special-shaped electrode", "异形电极", "異形電極")]
        [EnumMember]
        AlienElectrode = 6,
        [Multilingual("Multi Bodies Electrode", "多齿电极", "多体電極")]
        [EnumMember]
        MultiBodiesElectrode = 7,
        [Multilingual("Rough And Fine", "粗精一体电极", "粗细一体電極")]
        [EnumMember]
        RoughAndFineElectrode=8,
    }
}
