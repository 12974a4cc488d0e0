/*
 * Gathers what a program sheet PDF upload needs from the work part's current drawing sheet: the
 * mould number, the bill and resource ids, the sheet group with its sheets in page order, and the
 * local output folder. InitData must run before UploadProgramPdfHelper uses the data. The caller
 * sets SelectedBills afterwards, and the helper fills LocalAnnexFiles.
 */
using GalnoZo.Config;
using DormeTia;
using DormeTia.Server;
using ValvaNia.ElectrodeInfo;
using NXOpen;
using NXOpen.Drawings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.PostProcess
{
    public class UploadProgramPdfData
    {
        //发布到PDM的数据
        public string Mould_ID { get; set; }
        public string BillName { get; set; }
        public string ResId { get; set; }
        public string ProgramBillResId { get; set; }
        public string ResName { get; set; }
        public string SheetGroupName { get; set; }

        //发布到本地的数据
        public string ProgramPath { get; set; }
        public List<string> LocalAnnexFiles { get; set; }

        //绑定在分组框中选中的条目
        public List<ProgramBill> SelectedBills { get; set; }
        /// <summary>
        /// Filled by LoadCurrentSheetGroup in page order; this is the sheet set exported to the
        /// PDF.
        /// </summary>
        public List<NXOpen.Drawings.DrawingSheet> Sheets { get; set; }

        //初始化警告
        public List<string> WarningInfos { get; set; }
        /// <summary>
        /// The lists are created here so that InitData and the helper can add to them.
        /// SelectedBills stays null until the caller assigns it.
        /// </summary>
        public UploadProgramPdfData()
        {
            LocalAnnexFiles = new List<string>();
            Sheets = new List<NXOpen.Drawings.DrawingSheet>();
            WarningInfos = new List<string>();
        }

        /// <summary>
        /// Returns false, with a warning, only when no drawing sheet is current. In every other
        /// case it fills the ids, the sheet group and ProgramPath, and returns true.
        /// </summary>
        public bool InitData()
        {
            Part workPart = Session.GetSession().Parts.Work;
            DrawingSheet dwg = workPart.DrawingSheets.CurrentDrawingSheet;
            if (dwg == null)
            {
                WarningInfos.Add(PostProcessRes.Please_open_the_drawing_to_be_uploaded);
                return false;
            }
            var electrodeInformaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();

            Mould_ID = electrodeInformaion.Mold_Number;

            BillName = (string)Utils.PropertyTool.GetAttribute(dwg, "BillName");
            ResId = (string)Utils.PropertyTool.GetAttribute(dwg, "ResId");
            ResName = (string)Utils.PropertyTool.GetAttribute(dwg, "ResName");
            // ResId falls back in order: the ResId attribute, then BillName, then the
            // "Electorde_ID" attribute, then a part number taken from the journal identifier with
            // the configured expression.
            if (string.IsNullOrEmpty(ResId) && !string.IsNullOrEmpty(BillName)) ResId = BillName;
            if (string.IsNullOrEmpty(ResId)) ResId = (string)Utils.PropertyTool.GetAttribute(dwg, "Electorde_ID");
            if (string.IsNullOrEmpty(ResId))
            {
                string journalIdentifier = workPart.JournalIdentifier;
                string regResult = Utils.PubTools.GetRegexByPro(journalIdentifier, ConfigData.Config.RegularExpressionForPartNumber);
                // If the first regex helper returns the identifier unchanged, the second helper is
                // tried with the same pattern, and its result is used as it stands.
                if (regResult == journalIdentifier)
                {
                    regResult = Utils.PubTools.GetRegexByValue(journalIdentifier, ConfigData.Config.RegularExpressionForPartNumber);
                }
                ResId = regResult;
            }

            // Using as turns a non-string attribute into null, where the casts above would throw.
            ProgramBillResId = Utils.PropertyTool.GetAttribute(dwg, "ProgramBillResId") as string;

            // For example, with no ProgramBillResId attribute and BillName "B1", the id becomes
            // "B1". With an empty BillName it becomes ResId.
            if (string.IsNullOrEmpty(ProgramBillResId)) ProgramBillResId = string.IsNullOrEmpty(BillName) ? ResId : BillName;

            //确定本次批核的配置组（SheetGroup）及其下属的所有图纸
            LoadCurrentSheetGroup(workPart, dwg);

            /* 使用本地缓存地址 */
            ProgramPath = Utils.PubTools.GetFileFullNameByReferenceFile(workPart.FullPath, new[] { ConfigData.Config.ElectrodeExportNcProgramFolder, ResId });
            return true;
        }

        /// <summary>
        /// 确定本次批核的配置组和图纸范围：
        /// 1.优先使用当前图纸上记录的 ProgramBillSheetBaseName；
        /// 2.若图纸属性缺失，则从图纸名称中反推；
        /// 3.只收集当前图别名完全一致的图纸并按页码排序，避免R1变体图纸污染批核包。
        /// </summary>
        private void LoadCurrentSheetGroup(Part workPart, DrawingSheet currentSheet)
        {
            SheetGroupName = Utils.PropertyTool.GetAttribute(currentSheet, "ProgramBillSheetBaseName") as string;
            if (string.IsNullOrEmpty(SheetGroupName))
            {
                SheetGroupName = GetSheetGroupName(currentSheet.Name);
            }

            // 收集「当前图别名 + BillName 相同」的一组图纸
            List<Tuple<DrawingSheet, int>> sheets = new List<Tuple<DrawingSheet, int>>();
            // index counts every sheet in DrawingSheets order, including ones that throw. It is
            // used as a tie-break, so sheets with the same page number keep their original order.
            int index = 0;
            foreach (DrawingSheet sheet in workPart.DrawingSheets.ToArray())
            {
                try
                {
                    // When a sheet has no group attribute, its group comes from its name with the
                    // page suffix removed.
                    string sheetGroupName = Utils.PropertyTool.GetAttribute(sheet, "ProgramBillSheetBaseName") as string;
                    if (string.IsNullOrEmpty(sheetGroupName))
                    {
                        sheetGroupName = GetSheetGroupName(sheet.Name);
                    }

                    string billName = Utils.PropertyTool.GetAttribute(sheet, "BillName") as string;

                    // SheetGroupName 必须与当前图别名完全相同，避免把 -R1 / R11、NC_SHEET_12_R1 压进本次批核
                    bool sameSheetGroup = string.Equals(sheetGroupName, SheetGroupName, StringComparison.OrdinalIgnoreCase);
                    // BillName 作为额外保险：若两张图都有 BillName 则必须一致
                    bool sameBill = string.IsNullOrEmpty(BillName) || string.IsNullOrEmpty(billName) ||
                        string.Equals(billName, BillName, StringComparison.OrdinalIgnoreCase);

                    // For example, with group "NC_SHEET" and BillName "B1": "NC_SHEET_2" with
                    // BillName "B1" is kept, with "B2" it is dropped, and with no BillName it is
                    // kept. "NC_SHEET_R1" keeps its whole name as its group, so it never matches.
                    if (sameSheetGroup && sameBill)
                    {
                        sheets.Add(Tuple.Create(sheet, index));
                    }
                }
                catch (Exception)
                {
                }

                // A sheet whose attributes throw is skipped silently, but the counter still
                // advances.
                index++;
            }

            // 当前页始终纳入（即使别名属性暂时缺失）
            if (!sheets.Any(item => ReferenceEquals(item.Item1, currentSheet)))
            {
                // The current sheet is added with an index past every other sheet, so it sorts
                // last among sheets with the same page number.
                sheets.Add(Tuple.Create(currentSheet, index));
            }

            // 按页码数字排序（_1, _2, _10），避免字符串排序错误
            Sheets.Clear();
            // For example, "NC_SHEET", "NC_SHEET_10" and "NC_SHEET_2" get pages 1, 10 and 2, so
            // they come out as NC_SHEET, _2, _10. Names with no valid page number get int.MaxValue
            // and go last, in original order.
            Sheets.AddRange(sheets
                .OrderBy(item => GetSheetPageNumber(item.Item1.Name, SheetGroupName))
                .ThenBy(item => item.Item2)
                .Select(item => item.Item1));
        }

        /// <summary>
        /// 只取配置组本体，去掉末尾的 _n 页码后缀
        /// </summary>
        private static string GetSheetGroupName(string sheetName)
        {
            // For example, "NC_SHEET_12" gives "NC_SHEET", while "NC_SHEET_12_R1", "NC_SHEET_0"
            // and "_5" come back unchanged. The suffix must parse to a number above zero, and the
            // underscore cannot be the first character.
            if (string.IsNullOrEmpty(sheetName))
            {
                return string.Empty;
            }

            int pageSeparatorIndex = sheetName.LastIndexOf('_');
            if (pageSeparatorIndex > 0)
            {
                int pageNumber;
                if (int.TryParse(sheetName.Substring(pageSeparatorIndex + 1), out pageNumber) && pageNumber > 0)
                {
                    return sheetName.Substring(0, pageSeparatorIndex);
                }
            }

            return sheetName;
        }

        /// <summary>
        /// 返回图纸相对于配置组的页码：组图为1，组本体_n为n；-R1、R1等变体不参与批核，返回最大值
        /// </summary>
        private static int GetSheetPageNumber(string sheetName, string sheetGroupName)
        {
            // Both "NC_SHEET" and "NC_SHEET_1" get page 1 here, so their original index decides
            // which comes first. A suffix such as "_1_2" does not parse and gets int.MaxValue.
            if (string.Equals(sheetName, sheetGroupName, StringComparison.OrdinalIgnoreCase))
            {
                return 1;
            }

            if (!string.IsNullOrEmpty(sheetName) && !string.IsNullOrEmpty(sheetGroupName) &&
                sheetName.StartsWith(sheetGroupName + "_", StringComparison.OrdinalIgnoreCase))
            {
                int pageNumber;
                if (int.TryParse(sheetName.Substring(sheetGroupName.Length + 1), out pageNumber) && pageNumber > 0)
                {
                    return pageNumber;
                }
            }

            return int.MaxValue;
        }

    }
}
