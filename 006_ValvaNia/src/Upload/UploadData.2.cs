/*
 * Container for one upload batch. Each list property reads and writes its backing field directly.
 * The constructor sets only the Uploaded flag, so all nine lists stay null until a caller assigns
 * them, and readers must check for null. Uploaded starts false and changes only when a caller sets
 * it.
 */
using DormeTia.Server;
using System.Collections.Generic;
using System.Diagnostics;
using FileContent = DormeTia.Server.FileContent;

namespace ValvaNia.Upload
{
    /// <summary>
    /// Holds the data for one upload: coordinate, attribute, check, material and program bills
    /// with their PDF annexes,
    /// plus graphic files and their contents. It does no validation. Each list is handed out and
    /// stored by reference.
    /// </summary>
    public class UploadData
    {
        /// <summary>
        /// Stays null until assigned, because the constructor creates no list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ElectrodeCoordinateBill> electrodeCoordinates;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<DormeTia.ElectrodeAttribute> electrodePropertys;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<CheckDataPacket> checkDataPackets;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<PartCheckDataPacket> partCheckDataPackets;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ElectrodeMaterialBill> electrodeMaterialBills;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ProgramBillPacket> programBillPackets;

        /// <summary>
        /// Nothing in this class ties these annexes to the entries in ProgramBillPackets. Any
        /// pairing between the two lists is up to the caller.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ProgramBillAnnexPacket> programBillAnnexPackets;

        /// <summary>
        /// Files and FileDatas are separate lists. Nothing here keeps their counts or their order
        /// in step.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ElectrodeGraphicFiles> files;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<FileContent> fileDatas;

        /// <summary>
        /// Nothing in this class changes the flag after construction.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool uploaded;


        public List<ElectrodeCoordinateBill> ElectrodeCoordinates
        {
            get
            {
                return electrodeCoordinates;
            }
            set
            {
                electrodeCoordinates = value;
            }
        }

        public List<DormeTia.ElectrodeAttribute> ElectrodePropertys
        {
            get
            {
                return electrodePropertys;
            }
            set
            {
                electrodePropertys = value;
            }
        }

        public List<CheckDataPacket> CheckDataPackets
        {
            get
            {
                return checkDataPackets;
            }
            set
            {
                checkDataPackets = value;
            }
        }

        public List<PartCheckDataPacket> PartCheckDataPackets
        {
            get
            {
                return partCheckDataPackets;
            }
            set
            {
                partCheckDataPackets = value;
            }
        }

        public List<ElectrodeMaterialBill> ElectrodeMaterialBills
        {
            get
            {
                return electrodeMaterialBills;
            }
            set
            {
                electrodeMaterialBills = value;
            }
        }

        public List<ProgramBillPacket> ProgramBillPackets
        {
            get
            {
                return programBillPackets;
            }
            set
            {
                programBillPackets = value;
            }
        }

        public List<ProgramBillAnnexPacket> ProgramBillAnnexPackets
        {
            get
            {
                return programBillAnnexPackets;
            }
            set
            {
                programBillAnnexPackets = value;
            }
        }

        public List<ElectrodeGraphicFiles> Files
        {
            get
            {
                return files;
            }
            set
            {
                files = value;
            }
        }

        public List<FileContent> FileDatas
        {
            get
            {
                return fileDatas;
            }
            set
            {
                fileDatas = value;
            }
        }

        // 是否已经上传了数据
        public bool Uploaded
        {
            get
            {
                return uploaded;
            }
            set
            {
                uploaded = value;
            }
        }
        /// <summary>
        /// Sets only the flag, to false, which is also its default value. Every list is left null.
        /// </summary>
        public UploadData()
        {
            uploaded = false;
        }
    }
}
