/*
 * Holds the settings for editing electrode information: a list of electrode records, a set of
 * boolean options, the original part state, a postprocess name and a base-to-part minimum
 * distance.
 */
using ValvaNia.Utils;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeInfo
{
    public class EditElectrodeInformationData
    {
        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns a list.
        /// </summary>
        public List<ElectrodeInfoData> Electrodes { get; set; }

        public bool OnlyMouldID { get; set; }

        public bool UseRough { get; set; }

        public bool UseSemiFinish { get; set; }

        public bool UseFine { get; set; }

        public bool IsWireCut { get; set; }

        public bool IsSideMilligng { get; set; }

        public bool IsInsertIt { get; set; }

        public bool IsFitFace { get; set; }

        public bool IsSmooth { get; set; }

        public bool IsAvoid { get; set; }

        public bool IsThrough { get; set; }

        public bool IsLathe { get; set; }

        public bool IsMirrorFace { get; set; }

        public bool IsTexture { get; set; }

        public bool IsLettering { get; set; }

        public bool IsClearCorner { get; set; }

        public bool DisplaySeparately { get; set; }

        public OriginalPartStaus OriginalPartState { get; set; }

        /// <summary>
        /// Gives OriginalPartState a new instance and Postprocess_Name an empty string, so neither
        /// starts as null; the other flags and BaseToPartMinDistance keep their defaults of false
        /// and zero.
        /// </summary>
        public EditElectrodeInformationData()
        {
            OriginalPartState = new OriginalPartStaus();
            OnlyMouldID = false;
            Postprocess_Name = string.Empty;
        }

        /// <summary>
        /// 後処理名称
        /// </summary>
        [DormeTia.Multilingual("Postprocess name", "处理器名称", "Postprocess name", "名前を後処理する")]
        public string Postprocess_Name { get; set; }

        /// <summary>
        /// ベースとパーツの最小距離
        /// </summary>
        public double BaseToPartMinDistance { get; set; }
    }
}
