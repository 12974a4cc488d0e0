/*
 * Holds an NC program header, its program list rows and its attachments, and Init merges a
 * DormeTia ProgramBill into them. Rows are matched by file name against the source's program group
 * names. Matching rows are updated, new ones are appended, and existing rows with no counterpart
 * are marked Delete. Each source file becomes a new attachment marked Add.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DormeTia.Config;
using DormeTia.Server;

namespace DorlaRen
{
    public class ProgramBillDTO
    {
        public Nc_Program Program { get; set; }
        public List<Nc_ProgramList> ProgramList { get; set; }
        public AnnexDTO Annexs { get; set; }
        public DataStateEnum DataState { get; set; } = DataStateEnum.None;

        public ProgramBillDTO()
        {
            Program = new Nc_Program();
            ProgramList = new List<Nc_ProgramList>();
            Annexs = new AnnexDTO();
        }

        public void Init(ProgramBill npd)
        {
            Program.ResId = npd.ResId;
            Program.ResName = npd.ResName;
            Program.Time = (decimal)npd.CutTime;
            Program.Postprocessing = npd.PostName;
            Program.Worker = npd.Create;
            // On a program update, the header is marked Modify and the current attachments go
            // through ClearModifyState, so previously stored ones land in DeleteData before the
            // new files are added.
            if (npd.ProgramUpdate)
            {
                Program.DataState = DataStateEnum.Modify;
                Annexs.AnnexList.ClearModifyState();
            }
            foreach (ProgramRow npl in npd.ProgramRows)
            {
                // Rows with SerialNumber 0 are skipped here, but they still count in the delete
                // check below, so they can keep an existing list row from being marked Delete.
                if (npl.SerialNumber == 0)
                    continue;
                Nc_ProgramList lpl = ProgramList.Where(t => t.FileName == npl.ProgramGroupName).FirstOrDefault();

                if (lpl == null)
                    ProgramList.Add(new Nc_ProgramList(npl, Program));
                else
                    lpl.InitProgramList(npl, Program);
            }
            // Rows appended above always match a source row, so they are never marked Delete.
            var ProgramLists = ProgramList.Where(lpl => npd.ProgramRows.Where(npl => lpl.FileName == npl.ProgramGroupName).Count() == 0);
            foreach (Nc_ProgramList lpl in ProgramLists)
            {
                lpl.DataState = DataStateEnum.Delete;
            }
            foreach (FileContent fc in npd.Annex)
            {
                El_ResFiles annex = new El_ResFiles();
                annex.Id = Guid.NewGuid().ToString();
                annex.ResGui = Program.BillGuid;
                annex.FileName = fc.FileName;
                annex.Worker = npd.Create;
                annex.FileDate = npd.CreateAt;
                annex.FileType = Path.GetExtension(fc.FileName);
                // The size is in whole kilobytes, rounded down: 2,600 bytes gives "2 KB", and
                // anything under 1,024 bytes gives "0 KB".
                annex.FileSize = ((int)(fc.Bytes.Length / 1024)).ToString() + " KB";
                annex.FilePath = Program.BillGuid + "/" + annex.FileName;
                annex.DataState = DataStateEnum.Add;
                // The plain Add sets no state, which is why DataState is set by hand above.
                Annexs.AnnexList.Add(annex);

            }
        }
    }
}
