/*
 * Holds the settings edited in the electrode information dialog: the electrode list, the rough,
 * semi-finish and fine choices, per-process flags, a post-processor name, a base-to-part minimum
 * distance, a display flag and the part-state object.
 */
using DormeTia;
using ValvaNia.Utils;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeInfo
{
    public class EditElectrodeInformationData
    {
        public List<ElectrodeInfoData> Electrodes { get; set; }
        public bool UseRough { get; set; }
        public bool UseSemiFinish { get; set; }
        public bool UseFine { get; set; }
        public bool OnlyMouldID { get; set; } = false;
        public bool IsWireCut { get; set; }
        public bool IsSideMilligng { get; set; }
        public bool IsInsertIt { get; set; }
        public bool IsFitFace { get; set; }
        public bool IsSmooth { get; set; }
        public bool IsAvoid { get; set; }
        public bool IsThrough { get; set; }
        public bool IsLathe { get; set; }
        /// <summary>
        /// The Multilingual attribute supplies the field's display name in four languages, and the
        /// property defaults to an empty string rather than null.
        /// </summary>
        [Multilingual("Postprocess name", "处理器名称", "Postprocess name", "名前を後処理する")]
        public string Postprocess_Name { get; set; } = string.Empty;
        public bool IsMirrorFace { get; set; }
        public bool IsTexture { get; set; }
        public bool IsLettering { get; set; }
        public bool IsClearCorner { get; set; }

        public double BaseToPartMinDistance { get; set; }

        public bool DisplaySeparately { get; set; }
      
        public OriginalPartStaus OriginalPartState { get;  set; }
    

        public EditElectrodeInformationData()
        {
            // The constructor always creates OriginalPartState, so callers such as
            // EditElectrodeInformation.Main can call ToOrigianlState on it without a null check.
            this.OriginalPartState = new OriginalPartStaus();
        }
    }
}
