/*
 * Defines the program bills exchanged between client and server. A ProgramBill holds rows of
 * machine programs plus attached files, and ProgramBillPacket groups bills under one ResId.
 * ProgramBillAnnexPacket reuses the packet's shape as a separate type. Constructors create empty
 * lists, so a new bill, packet or row can be filled at once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DormeTia.Config;

namespace DormeTia.Server
{
    /// <summary>
    /// Selected has no DataMember, so it stays on the side that sets it and is not serialized.
    /// </summary>
    [DataContract]
    public class ProgramBill
    {
        [DataMember]
        public string ResId { get; set; }
        [DataMember]
        public string ResName { get; set; }
        [DataMember]
        public string BillId { get; set; } = string.Empty;
        [DataMember]
        public string BillGuid { get; set; }
        [DataMember]
        public string Create { get; set; }
        [DataMember]
        public DateTime CreateAt { get; set; }
        [DataMember]
        public string Remark { get; set; }
        [DataMember]
        public double CutTime { get; set; }
        [DataMember]
        public string SymmerMethod { get; set; } = string.Empty;
        [DataMember]
        public List<ProgramRow> ProgramRows { get; set; }
        [DataMember]
        public List<FileContent> Annex { get; set; }
        //是否电极需求单
        [DataMember]
        public bool IsElectorde { get; set; } = false;
        /// <summary>
        /// 选中值，用于在客户端
        /// </summary>
        public bool Selected { get; set; } = false;
        /// <summary>
        /// 岗位，用于客户端查看的时候，按岗位显示
        /// </summary>
        [DataMember]
        public string PostName { get; set; } = string.Empty;
        [DataMember]
        public bool AutoTool { get; set; } = false;
        [DataMember]
        public bool ProgramUpdate { get; set; } = false;

        public ProgramBill()
        {
            ProgramRows = new List<ProgramRow>();
            Annex = new List<FileContent>();

        }
    }

    /// <summary>
    /// Groups ProgramBill objects under one ResId, and the list starts empty.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ProgramBillPacket))]
    public class ProgramBillPacket : DataFileBase
    {
        [DataMember]
        public string ResId { get; set; }
        [DataMember]
        public List<ProgramBill> ProgramBills { get; set; }

        public ProgramBillPacket()
        {
            ProgramBills = new List<ProgramBill>();
        }
    }

    /// <summary>
    /// Adds no members; it differs from ProgramBillPacket only by its type.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ProgramBillAnnexPacket))]
    public class ProgramBillAnnexPacket : ProgramBillPacket
    {
    }

    /// <summary>
    /// Extends SheetTableRowData with the row's machine programs and two flags. MachinePrograms
    /// starts empty.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ProgramRow))]
    public class ProgramRow : SheetTableRowData
    {
        [DataMember]
        public List<MachineProgram> MachinePrograms { get; set; }
        /// <summary>
        /// 客户端附件里面的文件是否存在 2023.3.6
        /// </summary>
        [DataMember]
        public bool FileExist { get; set; } = false;

        /// <summary>
        /// 记录是否已经提交信息了 2024.3.11
        /// </summary>
        [DataMember]
        public bool IsPosted { get; set; } = false;

        public ProgramRow()
        {
            MachinePrograms = new List<MachineProgram>();
        }
    }
}
