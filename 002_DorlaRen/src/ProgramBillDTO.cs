/*
 * Merges an incoming DormeTia.Server.ProgramBill into a program header, its row list and its
 * attachment list, and records what changed through DataState flags. Init handles both a first
 * load and an update. On an update it keeps the existing bill id, merges post names, recomputes
 * time from the rows and replaces attachments that match. UpdateAnnex only swaps attachments, and
 * the pdf-name helpers decide which earlier bill pdfs count as replaced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DorlaRen
{
    public class ProgramBillDTO
    {
        public ProgramBillDTO()
        {
            Program = new Nc_Program();
            ProgramList = new List<Nc_ProgramList>();
            Annexs = new AnnexDTO();
        }
        public Nc_Program Program { get; set; }

        public List<Nc_ProgramList> ProgramList { get; set; }

        public DataStateEnum DataState { get; set; } = DataStateEnum.None;

        public AnnexDTO Annexs { get; set; }

        public void Init(DormeTia.Server.ProgramBill npd)
        {
            // On an update that arrives without a bill id, writes the current id into the incoming
            // object itself so the copy back below keeps it; the caller's ProgramBill is modified.
            if (npd.ProgramUpdate && !string.IsNullOrEmpty(this.Program.BillId) && string.IsNullOrEmpty(npd.BillId))
            {
                npd.BillId = this.Program.BillId;
            }

            this.Program.ResId = npd.ResId;
            this.Program.ResName = npd.ResName;
            this.Program.PointsType = npd.SymmerMethod;
            if (!npd.ProgramUpdate)
                this.Program.Time = (decimal)npd.CutTime;
            // On update, joins the old and new comma lists, dropping empty entries and
            // case-insensitive duplicates while keeping the first spelling, so "A,b" plus "B,c"
            // gives "A,b,c"; a new bill takes PostName unchanged.
            this.Program.Postprocessing = npd.ProgramUpdate ? string.Join(",", (this.Program.Postprocessing ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Concat((npd.PostName ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                .Distinct(StringComparer.OrdinalIgnoreCase)) : npd.PostName;
            this.Program.Worker = npd.Create;
            this.Program.Remark = npd.Remark;

            if (!string.IsNullOrEmpty(npd.BillId))
            {
                this.Program.BillId = npd.BillId;
            }

            if (npd.ProgramUpdate)
            {
                this.Program.DataState = DataStateEnum.Modify;
            }

            foreach (var npl in npd.ProgramRows)
            {
                if (npl.SerialNumber == 0) continue;

                // Rows match by file name against the group name, ignoring case; a row with a
                // blank name never matches.
                var existingRow = this.ProgramList.FirstOrDefault(lpl => !string.IsNullOrWhiteSpace(lpl.FileName) && string.Equals(lpl.FileName, npl.ProgramGroupName, StringComparison.OrdinalIgnoreCase));
                if (existingRow == null) this.ProgramList.Add(new Nc_ProgramList(npl, this.Program));
                else
                {
                    // Saves SortId so an update restores it whatever InitProgramList sets; on a
                    // new bill the refreshed value stands.
                    var sortId = existingRow.SortId;
                    existingRow.InitProgramList(npl, this.Program);
                    if (npd.ProgramUpdate) existingRow.SortId = sortId;
                }
            }

            if (npd.ProgramUpdate)
            {
                // Sums the rows not marked Delete, so rows of 10, 5 and a deleted 3 give 15, and
                // no rows give 0.
                this.Program.Time = this.ProgramList
                                        .Where(row => row.DataState != DataStateEnum.Delete)
                                        .Sum(row => row.Time);
            }

            foreach (var file in npd.Annex)
            {
                if (npd.ProgramUpdate)
                {
                    var annex = Annexs.AnnexList.FirstOrDefault(existing => string.Equals(existing.FileName, file.FileName, StringComparison.OrdinalIgnoreCase));
                    if (annex != null)
                        this.Annexs.AnnexList.RemoveModifyState(annex);
                }
                var resFile = new El_ResFiles();
                resFile.Id = System.Guid.NewGuid().ToString();
                resFile.ResGui = this.Program.BillGuid;
                resFile.FileName = file.FileName;
                resFile.Worker = npd.Create;
                resFile.FileDate = npd.CreateAt;
                resFile.FileType = Path.GetExtension(file.FileName);
                // Whole kilobytes by integer division, so 1536 bytes gives "1 KB" and anything
                // under 1024 gives "0 KB".
                resFile.FileSize = string.Format("{0}{1}", file.Bytes.Length / 1024, " KB");
                resFile.FilePath = this.Program.BillGuid + "/" + resFile.FileName;
                resFile.DataState = DataStateEnum.Add;
                this.Annexs.AnnexList.Add(resFile);
            }
        }

        public void UpdateAnnex(DormeTia.Server.ProgramBill npd)
        {
            Program.DataState = DataStateEnum.Modify;
            // A null list counts as empty, which marks nothing deleted and adds nothing, so only
            // the header is flagged Modify.
            var incomingAnnex = npd.Annex ?? new List<DormeTia.Server.FileContent>();
            var billName = string.IsNullOrWhiteSpace(npd.ResId) ? Program.ResId : npd.ResId;
            var hasCanonicalIncomingPdf = incomingAnnex.Any(item => IsCanonicalProgramBillPdf(item?.FileName, billName));
            foreach (var file in Annexs.AnnexList)
            {
                // A stored file is replaced on a case-insensitive name match or, when an exact
                // billName.pdf is incoming, on any name IsProgramBillPdfFile accepts; incoming
                // "R1.pdf" marks "R1.pdf", "R1_2.pdf" and "R1Update.pdf" for deletion, flagging
                // them without removing them.
                bool exists = incomingAnnex.Any(item => string.Equals(file.FileName, item?.FileName, StringComparison.OrdinalIgnoreCase));
                if (!exists && hasCanonicalIncomingPdf)
                {
                    exists = IsProgramBillPdfFile(file.FileName, billName);
                }
                if (exists)
                {
                    file.DataState = DataStateEnum.Delete;
                }
            }

            foreach (var file in incomingAnnex)
            {
                var resFile = new El_ResFiles();
                resFile.Id = System.Guid.NewGuid().ToString();
                resFile.ResGui = Program.BillGuid;
                resFile.FileName = file.FileName;
                resFile.Worker = npd.Create;
                resFile.FileDate = npd.CreateAt;
                resFile.FileType = Path.GetExtension(file.FileName);
                resFile.FileSize = string.Format("{0}{1}", file.Bytes.Length / 1024, " KB");
                resFile.FilePath = Program.BillGuid + "/" + resFile.FileName;
                resFile.DataState = DataStateEnum.Add;
                Annexs.AnnexList.Add(resFile);
            }
        }

        private static bool IsCanonicalProgramBillPdf(string fileName, string billName)
        {
            return !string.IsNullOrWhiteSpace(billName)
                   && string.Equals(fileName, billName + ".pdf", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// For bill "R1", "r1_3.PDF" and "R1Update_1.pdf" pass, while "R1_0.pdf", "R1_a.pdf" and
        /// any non-pdf fail.
        /// </summary>
        private static bool IsProgramBillPdfFile(string fileName, string billName)
        {
            if (string.IsNullOrWhiteSpace(fileName)
                || string.IsNullOrWhiteSpace(billName)
                || !string.Equals(Path.GetExtension(fileName), ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var baseName = Path.GetFileNameWithoutExtension(fileName);
            if (string.Equals(baseName, billName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(baseName, billName + "Update", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return IsNumberedProgramBillPdfName(baseName, billName)
                   || IsNumberedProgramBillPdfName(baseName, billName + "Update");
        }

        /// <summary>
        /// fileName is the base name without extension; the text after the underscore must parse as
        /// an int above zero, so "R1_" and "R1_-2" fail.
        /// </summary>
        private static bool IsNumberedProgramBillPdfName(string fileName, string baseName)
        {
            if (!fileName.StartsWith(baseName + "_", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return int.TryParse(fileName.Substring(baseName.Length + 1), out var number)
                   && number > 0;
        }

    }
}
