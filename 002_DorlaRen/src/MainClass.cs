/*
 * Bridges the client's upload and query requests to the automation server through JvElectrodeV9.
 * GetServer hands out a ServerEntrance, which keeps no fields; its server-facing methods build
 * their own client from the AutomationServerConfig they are given. Upload methods gather rows and
 * file contents from the caller's packets, and those that carry files push them through
 * UploadFiles before saving the rows that refer to them. Most of them stop at the first failed
 * call and turn the server's Code and Msg into a RunResult, where a negative Result means failure.
 * Query methods map server records onto local types in Tag or Tags, progress goes to an optional
 * BackgroundWorker, and DeleteElectrodeServerData finishes every lookup before it deletes
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo;
using GalnoZo.Server;
using DormeTia;
using DormeTia.Server;
using System.ComponentModel;
using Ent.ElectrodeAutoSql;
using GalnoZo.Config;
using JvCommon.Http;
using GalnoZo.Utils;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace DorlaRen
{
    public class MainClass
    {
        /// <summary>
        /// Returns a fresh ServerEntrance on each call; ServerEntrance holds no fields, so callers
        /// may keep one instance or ask for a new one each time without any difference.
        /// </summary>
        public static IServerEntrance GetServer() {
            return new ServerEntrance();
        }

        /// <summary>
        /// 实施接口
        /// </summary>
        public class ServerEntrance : IServerEntrance
        {
            /// <summary>
            /// Turns a 1-based item position into a percentage for ReportProgress, returning 0 when
            /// max is zero or negative so an empty list never divides by zero. Math.Round uses its
            /// default to-even midpoint rule: index 1 of 8 gives 12.5, rounded to 12, and index 3
            /// of 8 gives 37.5, rounded to 38. The clamp keeps out-of-range positions inside
            /// 0..100, so index 9 of 8 (113) reports 100.
            /// </summary>
            private static int ProgressPercent(int index, int max)
            {
                if (max <= 0)
                {
                    return 0;
                }
                int percent =(int)Math.Round(index * 100.0 / max);
                if (percent < 0)
                {
                    percent = 0;
                }
                if (percent > 100)
                {
                    percent = 100;
                }
                return percent;
            }

            /// <summary>
            /// Uploads electrode check results. Each packet's electrode record is fetched and
            /// updated with benchmark type, height and Z values, its check points become
            /// El_CheckData rows, and its files are collected. All lookups finish before any write,
            /// so a missing electrode stops the call with nothing sent. After that the order is
            /// files, then the electrode records through UpdateMk_MouldResCheck, then the check
            /// rows through InsertEl_CheckData, and each failed step skips the steps after it.
            /// </summary>
            public RunResult UpdateCheckBill(List<CheckDataPacket> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                List<El_CheckData> checkPoints = new List<El_CheckData>();
                List<FileContent> files = new List<FileContent>();
                // Progress starts at 10 and jumps to 100 after the insert; UploadFiles reports its
                // own progress in between.
                backgroundWorker?.ReportProgress(10, PubResource.UploadCheckData);
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                List<Mk_MouldRes> updateModuleInfo = new List<Mk_MouldRes>();
                foreach (var cd in bills)
                {
                    var result = ele.GetMk_MouldResById(cd.Electorde_ID);
                    // A negative Code and a null Data both end the whole call; records are only
                    // edited in memory at this stage, so no earlier packet has reached the server
                    // yet.
                    if (result.Code < 0)
                    {
                        return new RunResult(result.Code, cd.Electorde_ID + PubResource.Obtaining_electrode_list_is_abnormal + result.Msg);
                    }
                    if (result.Data == null)
                    {
                        return new RunResult(-1, cd.Electorde_ID + PubResource.The_electrode_list_does_not_exist_unable_to_upload);
                    }
                    Mk_MouldRes modinfo = result.Data;
                    // Mk_MouldRes is a reference type (it is used with ?.), so the list holds this
                    // same object and the assignments below still reach UpdateMk_MouldResCheck.
                    updateModuleInfo.Add(modinfo);
                    // BenchmarkType and CMMBenchmarkType both receive the same ToString text of
                    // the packet's CheckPointCenterType.
                    modinfo.BenchmarkType = cd.CheckPointCenterType.ToString();
                    modinfo.CMMBenchmarkType = cd.CheckPointCenterType.ToString();
                    modinfo.MinHeight = (decimal)cd.Shape_Height_Maximun;
                    modinfo.MaxZ = (decimal)cd.Datum_Plane_Z_Maximun;
                    foreach (var bill in cd.CheckBills)
                    {
                        foreach (var item in bill.CheckPoints)
                        {
                            // Point 801 does not become a check row; its X and Y go into EleZpoint
                            // as "X,Y" text, so X 12 and Y -3 give "12,-3". If a bill holds
                            // several 801 points, the last one wins.
                            if (item.PointId == 801)
                            {
                                modinfo.EleZpoint = string.Format("{0},{1}" , item.X , item.Y);
                            }
                            else
                                checkPoints.Add(new El_CheckData(item));

                        }
                        // Files from every bill in every packet are pooled, so UploadFiles runs
                        // once for the whole call.
                        files.AddRange(bill.FileDatas);
                    }
                    
                }
                // Files go up before any record is changed, so a failed upload leaves the server
                // records as they were.
                if (files.Count > 0)
                {
                    RunResult uploadResult = UploadFiles(files, backgroundWorker, server);
                    if (uploadResult.Result < 0) return uploadResult;
                }
                var updateMkResult = ele.UpdateMk_MouldResCheck(updateModuleInfo);
                if (updateMkResult.Code < 0)
                {
                    return new RunResult(updateMkResult.Code, PubResource.Abnormal_detection_of_updated_electrode_list + updateMkResult.Msg);
                }
                // Check rows are inserted only after the electrode records were updated; if this
                // insert fails, those updates remain. On success the server's own RunResult from
                // Data is returned.
                var updateCheckResult = ele.InsertEl_CheckData(checkPoints);
                backgroundWorker?.ReportProgress(100, PubResource.UploadCheckData);
                if (updateCheckResult.Code < 0) return new RunResult(updateCheckResult.Code, updateCheckResult.Msg);
                return updateCheckResult.Data;
            }

            /// <summary>
            /// Flattens every bill's coordinates into El_Coordinate rows and pools its PDF files,
            /// which may be null or empty. It uploads those files first and then inserts all
            /// coordinates with one InsertEl_Coordinate call, so a failed upload stops the call
            /// before any coordinate is written.
            /// </summary>
            public RunResult UpdateElectrodeCoordinateBill(List<ElectrodeCoordinateBill> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                List<El_Coordinate> coordinates = new List<El_Coordinate>();
                List<FileContent> files =new List<FileContent>();
                backgroundWorker?.ReportProgress(5, PubResource.UploadCoordinateData);
                foreach (var cd in bills)
                {
                    foreach (var item in cd.ElectrodeCoordinates)
                    {
                        coordinates.Add(new El_Coordinate(item));
                    }
                    if(cd.PdfFiles!=null && cd.PdfFiles.Count>0) files.AddRange(cd.PdfFiles);
                }
                if (files.Count > 0)
                {
                    RunResult uploadResult = UploadFiles(files, backgroundWorker, server);
                    if (uploadResult.Result < 0) return uploadResult;
                }
                // The client is created only after the upload; UploadFiles builds its own instance
                // from the same config.
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                var result = ele.InsertEl_Coordinate(coordinates);
                backgroundWorker?.ReportProgress(100, PubResource.UploadCoordinateData);
                if (result.Code < 0) return new RunResult(result.Code, result.Msg);
                return result.Data;
            }


            /// <summary>
            /// Gathers up to five files per entry (part, STP, JT, picture, isometric picture),
            /// skips those that are null, and sends them in one UploadFiles call. An empty input
            /// still reaches UploadFiles, which then sends no upload request and only reports
            /// progress 1 and 100.
            /// </summary>
            public RunResult UpdateElectrodeGraphicFiles(List<ElectrodeGraphicFiles> files, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                List<FileContent> all_files = new List<FileContent>();
                foreach (var cd in files)
                {
                    if (cd.PartFile != null) all_files.Add(cd.PartFile);
                    if (cd.StpFile != null) all_files.Add(cd.StpFile);
                    if (cd.JtFile != null) all_files.Add(cd.JtFile);
                    if (cd.Picture != null) all_files.Add(cd.Picture);
                    if (cd.IsometricPicture != null) all_files.Add(cd.IsometricPicture);
                }
                return UploadFiles(all_files, backgroundWorker, server);
            }

            /// <summary>
            /// Submits electrode material demands one bill at a time. For each bill, the pictures
            /// are uploaded, the mould's "Pole" records are fetched, SubmitPoleDemandData combines
            /// the bill with them, and SaveSubmitPoleDemand stores the result. Each bill is sent
            /// before the next is read, so a failure partway leaves earlier bills submitted. Any
            /// exception thrown on the way becomes a -1 result that carries its message.
            /// </summary>
            public RunResult UpdateElectrodeMaterialBill(List<ElectrodeMaterialBill> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                backgroundWorker?.ReportProgress(5, PubResource.UploadElectrodeMaterial);
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                try
                {
                    foreach (var item in bills)
                    {
                        if (item.Pictures.Count > 0)
                        {
                            var result = UploadFiles(item.Pictures, backgroundWorker, server);
                            if (result.Result < 0)
                            {
                                return result;
                            }
                        }
                        // The mould's "Pole" records are fetched again for every bill, even when
                        // several bills share a Mould_ID.
                        var source = ele.GetMk_MouldRes("Pole", item.Mould_ID);
                        if(source.Code < 0) return new RunResult(source.Code, source.Msg);
                        var templatePoleDemandData = new SubmitPoleDemandData(item ,source.Data);
                        var submitResult = ele.SaveSubmitPoleDemand(templatePoleDemandData);
                        if(submitResult.Code < 0) return new RunResult(submitResult.Code, submitResult.Msg);
                        // SaveSubmitPoleDemand can fail at two levels: a negative Code for the
                        // call itself, or a negative Result inside the returned RunResult for the
                        // save. Either one stops the loop.
                        if(submitResult.Data.Result < 0) return new RunResult(submitResult.Data.Result , submitResult.Data.ResultInfo);
                    }
                    backgroundWorker?.ReportProgress(100, PubResource.UploadElectrodeMaterial);
                    return new RunResult();
                }
                catch (Exception ex)
                {
                    return new RunResult(-1, ex.Message);
                }
            }

            /// <summary>
            /// Saves electrode attributes with one SaveUpdateDataByNxTool call after merging each
            /// electrode into the server's existing record, if there is one. Server records are
            /// prefetched once per distinct mould, then each electrode is validated and matched.
            /// Any invalid electrode stops the call before anything is saved. Electorde_ID and
            /// Mould_ID are trimmed in place on the caller's objects.
            /// </summary>
            public RunResult UpdateElestrodeList(List<ElectrodeAttribute> electrodes, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                backgroundWorker?.ReportProgress(5, PubResource.UploadElestrodeList);

                // An empty or null list is refused after the 5% progress report but before any
                // server call.
                if (electrodes == null || electrodes.Count == 0)
                {
                    return new RunResult(-1, "上传电极属性失败：电极数据为空。");
                }

                var modules = new List<Mk_MouldRes>();
                JvElectrodeV9 ele = new JvElectrodeV9(server);

                // Mould ids are trimmed and compared ignoring case, so "M01", " m01 " and "M01"
                // lead to a single GetMk_MouldRes request. Blank ids and null electrodes are left
                // out at this point.
                var mouldIds = electrodes
                    .Where(e => e != null)
                    .Select(e => e.Mould_ID?.Trim())
                    .Where(mouldId => !string.IsNullOrWhiteSpace(mouldId))
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToList();

                var serverDataList = new List<Mk_MouldRes>();
                foreach (var mouldId in mouldIds)
                {
                    var mouldResult = ele.GetMk_MouldRes("Pole", mouldId);
                    if (mouldResult == null)
                    {
                        return new RunResult(-1, "获取服务端电极清单失败：服务端未返回结果。");
                    }
                    if (mouldResult.Code < 0)
                    {
                        return new RunResult(mouldResult.Code, mouldResult.Msg);
                    }
                    if (mouldResult.Data != null && mouldResult.Data.Count > 0)
                    {
                        serverDataList.AddRange(mouldResult.Data);
                    }
                }

                // processedIds ignores case and receives trimmed ids, so "E1" and "e1 " count as
                // the same electrode; HashSet.Add returns false for the second one, which is then
                // rejected as a duplicate.
                var processedIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var electrode in electrodes)
                {
                    if (electrode == null)
                    {
                        return new RunResult(-1, "上传电极属性失败：电极数据为空。");
                    }
                    var electrodeId = electrode.Electorde_ID?.Trim();
                    if (string.IsNullOrWhiteSpace(electrodeId))
                    {
                        return new RunResult(-1, "上传电极属性失败：电极编号为空。");
                    }
                    if (!processedIds.Add(electrodeId))
                    {
                        return new RunResult(-1, PubResource.The_saved_data_contains_duplicate_electrode_numbers + electrodeId);
                    }
                    // The trimmed id is written back to the caller's object, so both Init and the
                    // new-record path below see the trimmed form.
                    electrode.Electorde_ID = electrodeId;
                    if (electrode.Mould_ID != null)
                    {
                        electrode.Mould_ID = electrode.Mould_ID.Trim();
                    }
                    // Matching uses the trimmed ResId and ignores case. An electrode whose record
                    // was not in its mould's prefetched list is looked up directly by id, and a
                    // null Data from that lookup sends it down the new-record path.
                    var serverData = serverDataList.FirstOrDefault(m => string.Equals(m?.ResId?.Trim(), electrodeId, StringComparison.OrdinalIgnoreCase));
                    if (serverData == null)
                    {
                        var moduleResult = ele.GetMk_MouldResById(electrodeId);
                        if (moduleResult == null)
                        {
                            return new RunResult(-1, electrode.Electorde_ID + PubResource.Obtaining_electrode_list_is_abnormal + "服务端未返回结果。");
                        }
                        if (moduleResult.Code < 0)
                        {
                            return new RunResult(moduleResult.Code, electrode.Electorde_ID + PubResource.Obtaining_electrode_list_is_abnormal + moduleResult.Msg);
                        }
                        serverData = moduleResult.Data;
                    }

                    if (serverData != null)
                    {
                        // The server ResId is saved before Init and written back after it, so the
                        // record keeps its server id whatever Init sets. A blank server ResId is
                        // left as Init set it.
                        string modId = serverData.ResId;
                        serverData.Init(electrode);
                        if (!string.IsNullOrWhiteSpace(modId))
                        {
                            serverData.ResId = modId;
                        }
                        modules.Add(serverData);
                    }
                    else
                    {
                        // With no server record, a fresh Mk_MouldRes built from the electrode is
                        // added instead.
                        modules.Add(new Mk_MouldRes(electrode));
                    }
                }

                // One save covers all electrodes, so a validation failure above never leaves a
                // partial save. On success the server's RunResult from Data is returned.
                var update = ele.SaveUpdateDataByNxTool(modules);
                backgroundWorker?.ReportProgress(100, PubResource.UploadElestrodeList);
                if (update.Code < 0) return new RunResult(update.Code, update.Msg);
                return update.Data;
            }

            /// <summary>
            /// Finds the one server program that an update bill should overwrite. It returns null
            /// and sets billId on success, or returns an error text and leaves billId null. ResId
            /// and ResName must both be non-blank, and exactly one candidate must match both after
            /// trimming, ignoring case. Zero matches, two or more matches, and a match with a blank
            /// BillId are all errors. For example, two candidates with ResId "P1" and ResName
            /// "Core" produce the duplicate message naming 2.
            /// </summary>
            private static string GetUpdateTargetError(ProgramBill updateBill, List<Nc_Program> candidates, out string billId)
            {
                billId = null;
                if (string.IsNullOrWhiteSpace(updateBill.ResId) || string.IsNullOrWhiteSpace(updateBill.ResName))
                {
                    return "更新程序单需要零件编号和描述名称，已停止更新。";
                }

                // A null candidates list counts as no programs, and null entries are skipped.
                var matches = (candidates ?? new List<Nc_Program>())
                    .Where(program => program != null &&
                        string.Equals(program.ResId?.Trim(), updateBill.ResId?.Trim(), StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(program.ResName?.Trim(), updateBill.ResName?.Trim(), StringComparison.OrdinalIgnoreCase))
                    .ToList();
                if (matches.Count == 0)
                {
                    return "未找到零件编号 " + updateBill.ResId + "、描述名称 " + updateBill.ResName + " 对应的程序单，无法更新。";
                }
                if (matches.Count > 1)
                {
                    return string.Format("服务端存在重复程序单：零件编号 {0}、描述名称 {1} 匹配到 {2} 条数据，已停止更新，请先处理重复数据。", updateBill.ResId, updateBill.ResName, matches.Count);
                }

                var matched = matches[0];
                if (string.IsNullOrWhiteSpace(matched.BillId))
                {
                    return "零件编号 " + updateBill.ResId + "、描述名称 " + updateBill.ResName + " 对应的程序单缺少单据编号，无法更新。";
                }
                billId = matched.BillId;
                return null;
            }

            /// <summary>
            /// Uploads program bills in two passes. The first pass resolves every bill marked
            /// ProgramUpdate to a single existing server bill; if one cannot be resolved, the call
            /// fails before any file or bill is sent. The second pass handles each bill in turn:
            /// the optional check-data gate, fetching the existing bill or a new skeleton, copying
            /// the server's BillGuid and BillId, uploading annexes and posted NC files, then
            /// SaveProgram. A failure in the second pass keeps the bills saved before it.
            /// </summary>
            public RunResult UpdateProgramBill(List<ProgramBillPacket> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                backgroundWorker?.ReportProgress(1, PubResource.UploadProgramBill);

                // 1. 读取服务端系统参数和上传配置
                var validatePoleCheckResult = GetServerSystemConfig(server);
                // If the system config cannot be read, the whole upload stops, because the
                // check-data gate depends on its ElectrodePostIsCheckData flag.
                if (validatePoleCheckResult.Result < 0)
                {
                    return new RunResult(validatePoleCheckResult.Result, validatePoleCheckResult.ResultInfo);
                }
                bool validatePoleCheck = validatePoleCheckResult.Tag.ElectrodePostIsCheckData;

                // 2. 先拆出表体明细，后续按明细逐条处理
                List<ProgramBill> progrramBillDetials = new List<ProgramBill>();
                foreach (var item in bills)
                {
                    progrramBillDetials.AddRange(item.ProgramBills);
                }

                // Maps each update bill to the BillId found in the first pass. The second loop
                // reads it back with the indexer only for bills with ProgramUpdate set, so every
                // such bill must have been added here.
                var targetBillIdByUpdateBill = new Dictionary<ProgramBill, string>();
                foreach (var bill in progrramBillDetials.Where(bill => bill.ProgramUpdate))
                {
                    if (string.IsNullOrWhiteSpace(bill.ResId) || string.IsNullOrWhiteSpace(bill.ResName))
                    {
                        return new RunResult(-1, "更新程序单需要零件编号和描述名称，已停止更新。");
                    }
                    // The server is queried by ResId only; GetUpdateTargetError then narrows the
                    // result to the entry whose ResName also matches.
                    var existsResult = ele.GetProgram(new ProgramQueryDTO { ResId = bill.ResId });
                    if (existsResult.Code < 0)
                    {
                        return new RunResult(existsResult.Code, existsResult.Msg);
                    }
                    var targetError = GetUpdateTargetError(bill, existsResult.Data, out var targetBillId);
                    if (targetError != null)
                    {
                        return new RunResult(-1, targetError);
                    }
                    targetBillIdByUpdateBill.Add(bill, targetBillId);
                }

                // billIndex starts at 1 so the last bill reports 100: with 4 bills, progress goes
                // 25, 50, 75, 100.
                int billIndex = 1;
                int billTotal = progrramBillDetials.Count;
                foreach (var bill in progrramBillDetials)
                {
                    backgroundWorker?.ReportProgress(ProgressPercent(billIndex, billTotal), PubResource.UploadProgramBill);
                    billIndex++;

                    // 3. 根据明细查询服务端电极信息，确认当前程序单是否允许上传
                    ProgramBillDTO pbd;
                    // The gate applies only when the server config asks for it and the bill is an
                    // electrode program. An unchecked electrode is reported with progress -1 and
                    // skipped, and later bills still go ahead.
                    if (validatePoleCheck && bill.IsElectorde)
                    {
                        var result = ele.GetIsCheckData(bill.ResId);
                        if (result.Code < 0)
                        {
                            return new RunResult(result.Code, result.Msg);
                        }
                        if (!result.Data)
                        {
                            // 电极未打点时跳过该程序，避免把保存流程直接打断
                            backgroundWorker?.ReportProgress(-1, "电极未打点无法上传程序!" + bill.ResId);
                            continue;
                        }
                    }
                    if (bill.ProgramUpdate)
                    {
                        // 4.1 已有程序单 -> 按查到的单据编号读取服务端程序单
                        var programResult = ele.GetProgramObject(targetBillIdByUpdateBill[bill]);
                        if (programResult.Code < 0)
                        {
                            return new RunResult(programResult.Code, programResult.Msg);
                        }
                        pbd = programResult.Data;
                        // The fetched bill must still carry the same ResId and ResName as the
                        // local bill; if it does not, the update stops rather than overwrite a
                        // different program.
                        if (pbd?.Program == null ||
                            !string.Equals(pbd.Program.ResId?.Trim(), bill.ResId?.Trim(), StringComparison.OrdinalIgnoreCase) ||
                            !string.Equals(pbd.Program.ResName?.Trim(), bill.ResName?.Trim(), StringComparison.OrdinalIgnoreCase))
                        {
                            return new RunResult(-1, "服务端返回的程序单与零件编号 " + bill.ResId + "、描述名称 " + bill.ResName + " 不一致，已停止更新。");
                        }

                    }
                    else
                    {
                        // 4.2 新程序单 -> 使用查询接口返回的新增骨架
                        var programResult = ele.GetNewProgram();
                        if (programResult.Code < 0)
                        {
                            return new RunResult(programResult.Code, programResult.Msg);
                        }
                        pbd = programResult.Data;
                    }

                    // 5. 使用服务端单据的 BillGuid/BillId 覆盖程序单字段
                    if (pbd?.Program != null)
                    {
                        // Only non-empty server values replace the local BillGuid and BillId, so a
                        // skeleton without them keeps the local ones; pbd.Init then receives the
                        // updated bill.
                        if (!string.IsNullOrEmpty(pbd.Program.BillGuid))
                        {
                            bill.BillGuid = pbd.Program.BillGuid;
                        }
                        if (!string.IsNullOrEmpty(pbd.Program.BillId))
                        {
                            bill.BillId = pbd.Program.BillId;
                        }
                    }
                    pbd.Init(bill);

                    // 6. 组装要上传的附件和 NC 文件
                    List<FileContent> files = new List<FileContent>();

                    //添加程序单附件
                    foreach (var item in bill.Annex)
                    {
                         // Annexes are tied to the bill through the BillGuid that pbd holds after
                         // Init.
                         item.RelatedID = pbd.Program.BillGuid;
                        files.Add(item);
                    }
                    //每单添加NC 代码文件
                    foreach (var item in bill.ProgramRows)
                    {
                        // Only rows marked IsPosted add NC files. Each machine program is filed
                        // under the BillGuid, the machine name and the file name: BillGuid "G1",
                        // machine "M2" and file "a.nc" give RelatedID "G1\M2\a.nc" with the
                        // Windows separator.
                        if (!item.IsPosted) continue;
                        foreach (var mp in item.MachinePrograms)
                        {
                            mp.File.RelatedID = Path.Combine(pbd.Program.BillGuid, mp.MachineName , mp.File.FileName);
                            files.Add(mp.File);
                        }
                    }

                    // Files go up before SaveProgram, so a failed upload stops this bill before it
                    // is saved, while bills saved earlier stay saved.
                    RunResult uploadResult = UploadFiles(files, backgroundWorker, server);
                    if (uploadResult.Result < 0) return uploadResult;
                    backgroundWorker?.ReportProgress(1, "保存程序单开始:" + pbd.Program.ResId);
                    //7. 保存单子
                    var saveBillResult = ele.SaveProgram(pbd);
                    if (saveBillResult.Code < 0)
                    {
                        return new RunResult(saveBillResult.Code, saveBillResult.Msg);
                    }
                    backgroundWorker?.ReportProgress(1, "保存程序单完成:" + pbd.Program.ResId);
                }
                backgroundWorker?.ReportProgress(100, PubResource.UploadProgramBill);



                // 返回统一运行结果给调用方
                return new RunResult();
            }

            /// <summary>
            /// Uploads file contents in two groups. Electrode, Mould and Base64Image files go
            /// together in one UploadMultipleFiles call, and every other file is sent on its own
            /// with up to three attempts. All files are checked first, so a single null or empty
            /// entry fails the call before anything is sent. The first failed upload ends the call,
            /// with the file name or group added to ResultInfo.
            /// </summary>
            public RunResult UploadFiles(List<FileContent> files, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                backgroundWorker?.ReportProgress(1, PubResource.UploadFiles);
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                long allsize = 0;
                long nowsize = 0;
                foreach (var item in files)
                {
                    if (item == null || item.Bytes == null || item.Bytes.Length == 0)
                        return new RunResult(-1, "上传文件不存在!" + item?.FileName);
                    allsize += item.Bytes.Length / 1024;
                }
                var imgDatas = new List<UploadFileDataDTO>();
                foreach (var file in files)
                {
                    // These three types form the batched image group. The second loop skips
                    // exactly the same types, so each file is sent once.
                    if(file.FileInformationType == FileInformationTypeEnum.Electrode || file.FileInformationType ==  FileInformationTypeEnum.Mould || file.FileInformationType == FileInformationTypeEnum.Base64Image)
                    {
                        imgDatas.Add(new UploadFileDataDTO(file));
                    }
                }

                RunResult rerun = new RunResult();

                if(imgDatas.Count > 0)
                {
                    // One request carries all the images; if it fails, the call ends before any
                    // other file is tried.
                    rerun = ele.UploadMultipleFiles(imgDatas);
                    if (rerun.Result < 0)
                    {
                        rerun.ResultInfo = rerun.ResultInfo + "imgDatas " + PubResource.The_file_upload_failed;
                        return rerun;
                    }
                }

                int fileIndex = 1;
                int fileTotal = files.Count;
                foreach (var file in files)
                {
                    if (file.FileInformationType == FileInformationTypeEnum.Electrode || file.FileInformationType == FileInformationTypeEnum.Mould || file.FileInformationType == FileInformationTypeEnum.Base64Image)
                    {
                        continue;
                    }

                    // fileIndex counts only non-image files, while fileTotal counts all files, so
                    // with two images and two other files the reports are 25 and 50 before the
                    // final 100.
                    backgroundWorker?.ReportProgress(ProgressPercent(fileIndex, fileTotal), file.FileName);
                    fileIndex++;
                    // Up to three attempts, with a one-second pause after each failure, the last
                    // one included; rerun keeps the latest attempt's result for the check below.
                    for (int i = 0; i < 3; i++)
                    {
                        // Integer division truncates, so the single-file UploadFile path is taken
                        // only from 4 MiB up. For example, 3,670,016 bytes (3.5 MiB) gives 3584
                        // and then 3, which is not above 3, so that file goes through
                        // UploadMultipleFiles.
                        if (file.Bytes.Length / 1024 / 1024 > 3)
                        {
                            //文件大于3M上传接口有问题
                            rerun = ele.UploadFile(new UploadFileDataDTO(file));
                        }
                        else
                        {
                            var uflist = new List<UploadFileDataDTO>
                            {
                                new UploadFileDataDTO(file)
                            };
                            rerun = ele.UploadMultipleFiles(uflist);
                        }
                        if (rerun.Result >= 0)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(1000);
                        backgroundWorker?.ReportProgress(1, file.FileName + "上传失败,重新尝试上传!" + i);
                    }
                    if (rerun.Result < 0)
                    {
                        rerun.ResultInfo = rerun.ResultInfo + PubResource.The_file_upload_failed + file.FileName;
                        return rerun;
                    }
                    nowsize += file.Bytes.Length / 1024;
                }
                backgroundWorker?.ReportProgress(100, PubResource.UploadFiles);
                return new RunResult();
            }

            /// <summary>
            /// Returns, in Tags with code 1, the ResIds of a mould's resources of the given type
            /// whose four demand fields add up to more than zero. ProduceDemand 0, ProduceDemandA
            /// 0, ProduceDemandB 1 and MaterialsDemand 0 add up to 1, so that id is kept. A null
            /// Data list gives an empty id list.
            /// </summary>
            public RunResult<string> GetMk_MouldResDemandIds(string resDataType, string mouldId, AutomationServerConfig server)
            {
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                var mouldResResult= ele.GetMk_MouldRes(resDataType, mouldId);
                if (mouldResResult.Code < 0) {
                    return new RunResult<string>(mouldResResult.Code , mouldResResult.Msg);
                }
                List<string> demandIds = new List<string>();
                if (mouldResResult.Data != null)
                foreach (var item in mouldResResult.Data)
                {
                    decimal totalDemand = item.ProduceDemand + item.ProduceDemandA + item.ProduceDemandB + item.MaterialsDemand;
                    if (totalDemand > 0)
                    {
                        demandIds.Add(item.ResId);
                    }
                }
                return new RunResult<string>(1 , string.Empty) { Tags = demandIds };
            }

            /// <summary>
            /// Lists a mould's distinct trimmed part ids, compared ignoring case, in Tags with code
            /// 0. Null records and blank ids are dropped, and any exception becomes -1 with its
            /// message.
            /// </summary>
            public RunResult<string> GetPartListIds(string mouldId, AutomationServerConfig server)
            {
                try
                {
                    JvElectrodeV9 ele = new JvElectrodeV9(server);
                    var mouldResResult = ele.GetMk_MouldRes("Part", mouldId);
                    if (mouldResResult == null)
                    {
                        return new RunResult<string>(-1, "获取服务端零件清单失败：服务端未返回结果。");
                    }
                    if (mouldResResult.Code < 0)
                    {
                        return new RunResult<string>(mouldResResult.Code, mouldResResult.Msg);
                    }
                    List<string> partIds = (mouldResResult.Data ?? new List<Mk_MouldRes>())
                        .Where(item => item != null && !string.IsNullOrWhiteSpace(item.ResId))
                        .Select(item => item.ResId.Trim())
                        .Distinct(StringComparer.OrdinalIgnoreCase)
                        .ToList();
                    return new RunResult<string>(0, string.Empty) { Tags = partIds };
                }
                catch (Exception ex)
                {
                    return new RunResult<string>(-1, ex.Message);
                }
            }

            /// <summary>
            /// Saves a part list with one SaveData call. Local rows are grouped by trimmed PartId,
            /// ignoring case, and each group becomes one record: the existing server record marked
            /// Modify if the part is already there, or a new record marked Add. Null rows and rows
            /// with a blank PartId are dropped, and if no valid row is left the call fails before
            /// saving.
            /// </summary>
            public RunResult UpdatePartList(List<PartListRecord> parts, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                if (parts == null || parts.Count == 0)
                {
                    return new RunResult(-1, "上传零件清单失败：零件数据为空。");
                }

                try
                {
                    backgroundWorker?.ReportProgress(5, "Upload Part List");
                    JvElectrodeV9 ele = new JvElectrodeV9(server);
                    // Only one mould is queried: the first non-blank MouldId among the rows, or an
                    // empty string if no row has one. Parts of other moulds are compared only
                    // against that mould's records.
                    var mouldIdText = parts.Select(item => item == null ? string.Empty : item.MouldId).FirstOrDefault(item => !string.IsNullOrWhiteSpace(item)) ?? string.Empty;
                    var mouldResResult = ele.GetMk_MouldRes("Part", mouldIdText);
                    if (mouldResResult == null)
                    {
                        return new RunResult(-1, "获取服务端零件清单失败：服务端未返回结果。");
                    }
                    if (mouldResResult.Code < 0)
                    {
                        return new RunResult(mouldResResult.Code, mouldResResult.Msg);
                    }

                    // Server parts are keyed by trimmed ResId, ignoring case; where several share
                    // an id, the first one is used.
                    var serverParts = (mouldResResult.Data ?? new List<Mk_MouldRes>())
                        .Where(item => item != null && !string.IsNullOrWhiteSpace(item.ResId))
                        .GroupBy(item => item.ResId.Trim(), StringComparer.OrdinalIgnoreCase)
                        .ToDictionary(group => group.Key, group => group.First(), StringComparer.OrdinalIgnoreCase);

                    var upload = new List<Mk_MouldRes>();
                    var groupedParts = parts
                        .Where(item => item != null && !string.IsNullOrWhiteSpace(item.PartId))
                        .GroupBy(item => item.PartId.Trim(), StringComparer.OrdinalIgnoreCase);

                    foreach (var group in groupedParts)
                    {
                        var part = group.First();
                        string partId = group.Key;
                        // Quantities add up across a group while the other fields come from its
                        // first row: rows "P1" ×2 and "p1" ×3 become one record "P1" with Quantity
                        // 5.
                        decimal quantityTotal = group.Sum(item => item.Quantity);
                        Mk_MouldRes modinfo;
                        if (serverParts.TryGetValue(partId, out modinfo))
                        {
                            modinfo.DataState = DataStateEnum.Modify;
                        }
                        else
                        {
                            modinfo = new Mk_MouldRes
                            {
                                ResId = partId,
                                DataState = DataStateEnum.Add
                            };
                        }

                        modinfo.ResName = (part.PartName ?? string.Empty) + (part.EnglishName ?? string.Empty);
                        modinfo.Spec = part.Specification ?? string.Empty;
                        // When a heat treatment is given it follows the material after a slash:
                        // material "A" with heat treatment "B" gives "A/B", and without one the
                        // result is just "A".
                        modinfo.Material = string.IsNullOrWhiteSpace(part.HeatTreatment)
                            ? part.Material ?? string.Empty
                            : string.Format("{0}/{1}", part.Material ?? string.Empty, part.HeatTreatment);
                        modinfo.MouldType = part.MaterialCategory ?? string.Empty;
                        modinfo.Unit = "PCS";
                        modinfo.Quantity = quantityTotal;
                        modinfo.Remark = part.Remark ?? string.Empty;
                        modinfo.ResDataType = ResDataTypeEnum.Part;
                        modinfo.DataType = modinfo.ResDataType.ToString();
                        // ResType is today's local date as yyMMdd, and OldResId is set equal to
                        // ResId.
                        modinfo.ResType = DateTime.Now.ToString("yyMMdd");
                        modinfo.MouldId = part.MouldId ?? string.Empty;
                        modinfo.OldResId = modinfo.ResId;
                        modinfo.Rmax = part.ComponentName ?? string.Empty;
                        // An image goes inline with the record, keyed by the part id, with ".png"
                        // as the suffix when none is given.
                        if (!string.IsNullOrWhiteSpace(part.ImageBase64))
                        {
                            modinfo.ImgData = new Base64UploadImageDTO
                            {
                                ItemId = partId,
                                FileContent = part.ImageBase64,
                                FileSuffix = string.IsNullOrWhiteSpace(part.ImageSuffix) ? ".png" : part.ImageSuffix
                            };
                        }
                        upload.Add(modinfo);
                    }

                    if (upload.Count == 0)
                    {
                        return new RunResult(-1, "上传零件清单失败：没有有效的零件编号。");
                    }

                    var result = ele.SaveData(upload);
                    if (result == null)
                    {
                        return new RunResult(-1, "上传零件清单失败：服务端未返回结果。");
                    }
                    if (result.Code < 0)
                    {
                        return new RunResult(result.Code, result.Msg);
                    }
                    backgroundWorker?.ReportProgress(100, "Upload Part List");
                    // A null Data from a successful save is replaced by a new RunResult.
                    return result.Data ?? new RunResult();
                }
                catch (Exception ex)
                {
                    return new RunResult(-1, ex.Message);
                }
            }

            /// <summary>
            /// 读取服务端系统参数配置，供上传程序单等流程按需扩展使用
            /// </summary>
            /// <param name="server">自动化服务配置</param>
            /// <returns>解析后的服务端配置结果</returns>
            public RunResult<ServerSystemConfig> GetServerSystemConfig(AutomationServerConfig server)
            {
                // 1. 实例化自动化接口客户端
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                RunResult<ServerSystemConfig> runResult = new RunResult<ServerSystemConfig>();
                // 2. 读取服务端系统参数列表并解析出程序单上传配置
                var systemConfigResult = ele.GetEl_SystemConfig();
                if (systemConfigResult.Code < 0)
                {
                    // On failure Tag stays unset; UploadPartCheckFiles checks for that as well as
                    // for the negative Result.
                    runResult.Result = systemConfigResult.Code;
                    runResult.ResultInfo = "GetEl_SystemConfig " + systemConfigResult.Msg;
                    return runResult;
                }
                var source = systemConfigResult.Data;
                var target = new ServerSystemConfig();
                ConfigPost configPost = new ConfigPost();
                // ConfigPost.UpdateSystemConfig fills target from the raw list. UpdateProgramBill
                // reads ElectrodePostIsCheckData from it, and UploadPartCheckFiles reads
                // DwgFilePath and PartQCFolder. The returned RunResult keeps its default Result
                // and only gains the Tag.
                configPost.UpdateSystemConfig(source, target);
                runResult.Tag = target;
                return runResult;
            }

            /// <summary>
            /// 通过条码获取电极信息
            /// </summary>
            /// <param name="BarcodeId">条码</param>
            /// <param name="server">自动化服务配置</param>
            /// <returns>电极信息</returns>
            public RunResult<ElectrodeInformation> GetElectrodeInformationByBarCode(string BarcodeId, AutomationServerConfig server)
            {
                // 1. 实例化自动化接口客户端
                JvElectrodeV9 ele = new JvElectrodeV9(server);

                // 2. 默认获取电极信息
                RunResult<ElectrodeInformation> runResult = new RunResult<ElectrodeInformation>();

                // 3. 按条码读取服务端电极信息
                var result = ele.SelectEl_PoleInfoByBarCode(BarcodeId);
                if (result.Code < 0)
                {
                    runResult.Result = result.Code;
                    runResult.ResultInfo = result.Msg;
                    return runResult;
                }
                El_vPoleInfoAndMouldRes source = result.Data;
                // target starts as null and is passed by ref, so CloneTool.Clone assigns the
                // copied ElectrodeInformation to it.
                ElectrodeInformation target = null;
                CloneTool.Clone(source, ref target);
                runResult.Tag = target;
                return runResult;
            }

            /// <summary>
            /// 获取检测点
            /// </summary>
            /// <param name="poleId"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult<List<CheckPoint>> GetCheckPoints(string poleId, AutomationServerConfig server)
            {
                // 1. 实例化自动化接口客户端
                JvElectrodeV9 ele = new JvElectrodeV9(server);

                // 2. 默认获取检测点
                RunResult<List<CheckPoint>> runResult = new RunResult<List<CheckPoint>>();

                // 3. 读取服务端检测点数据
                var result = ele.GetEl_CheckData(poleId);
                if (result.Code < 0)
                {
                    runResult.Result = result.Code;
                    runResult.ResultInfo = result.Msg;
                    return runResult;
                }
                List<El_CheckData> source = result.Data;
                var target = new List<CheckPoint>();
                // Each server row is converted through its ToCheckPoint method, in server order.
                foreach (var item in source)
                {
                    target.Add(item.ToCheckPoint());
                }
                runResult.Tag = target;
                return runResult;
            }

            /// <summary>
            /// 获取检测报告
            /// </summary>
            /// <param name="BarcodeId"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult<List<ElectrodeCheckResult>> GetElectrodeCheckResults(string BarcodeId, AutomationServerConfig server)
            {
                // 1. 实例化自动化接口客户端
                JvElectrodeV9 ele = new JvElectrodeV9(server);

                // 2. 默认获取检测报告
                RunResult<List<ElectrodeCheckResult>> runResult = new RunResult<List<ElectrodeCheckResult>>();

                // 3. 读取服务端检测结果
                var result = ele.GetEl_CheckResult(BarcodeId);
                if (result.Code < 0)
                {
                    runResult.Result = result.Code;
                    runResult.ResultInfo = result.Msg;
                    return runResult;
                }
                List<El_CheckResult> source = result.Data;
                var target = new List<ElectrodeCheckResult>();
                foreach (var item in source)
                {
                    // Each server check result is converted through ToElectrodeCheckResult, in
                    // server order.
                    target.Add(item.ToElectrodeCheckResult());
                }
                runResult.Tag = target;
                return runResult;
            }

            /// <summary>
            /// One server file queued for deletion, identified by related id, file type and name;
            /// these three values go straight into CreateFileRequest.
            /// </summary>
            private class ServerFileDeleteItem
            {
                public string RelatedId { get; set; }
                public string FileInformationType { get; set; }
                public string FileName { get; set; }
            }

            /// <summary>
            /// Removes the server data for the chosen electrodes: coordinate components, CNC and
            /// WEDM detection points, and related files. The method first collects every component
            /// id and file name without deleting anything, and any lookup error returns before the
            /// first delete request. The delete phase then sends every request, collecting errors
            /// instead of stopping, and reports counts in a summary. A -1 result after that phase
            /// means part of the data may already be deleted.
            /// </summary>
            public RunResult DeleteElectrodeServerData(List<ElectrodeDeleteTarget> electrodes, AutomationServerConfig server)
            {
                if (server == null)
                {
                    return new RunResult(-1, "未配置自动化服务。");
                }
                if (electrodes == null || electrodes.Count == 0)
                {
                    return new RunResult(-1, "请先选择需要删除服务端数据的电极。");
                }

                // Each entry needs both a pole id and a mould id; the ids are trimmed and
                // de-duplicated per mould and pole, ignoring case. The "\0" separator keeps pairs
                // apart in the key: mould "A1" with pole "B" and mould "A" with pole "1B" would
                // otherwise both give "A1B".
                var targets = (electrodes ?? new List<ElectrodeDeleteTarget>())
                    .Where(item => item != null && !string.IsNullOrWhiteSpace(item.PoleId) && !string.IsNullOrWhiteSpace(item.MouldId))
                    .Select(item => new ElectrodeDeleteTarget { PoleId = item.PoleId.Trim(), MouldId = item.MouldId.Trim() })
                    .GroupBy(item => item.MouldId + "\0" + item.PoleId, StringComparer.OrdinalIgnoreCase)
                    .Select(group => group.First())
                    .ToList();
                if (targets.Count == 0)
                {
                    return new RunResult(-1, "所选电极缺少电极编号或模具编号，无法删除服务端数据。");
                }

                // A pole listed under two moulds is kept once here, so its components and
                // detection points are queried and deleted once.
                var poleIds = targets.Select(item => item.PoleId).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                var componentIdMap = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                var files = new List<ServerFileDeleteItem>();
                var fileKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var errors = new List<string>();
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                try
                {
                    // A failed component lookup only records an error. Since any error blocks the
                    // delete phase, the loop keeps going so that every problem can be reported at
                    // once.
                    foreach (var poleId in poleIds)
                    {
                        var componentResult = ele.GetElectorComponent(poleId);
                        var componentError = GetResponseError(componentResult);
                        if (componentError != null)
                        {
                            errors.Add(poleId + " 查询坐标组件失败：" + componentError);
                            continue;
                        }
                        componentIdMap[poleId] = (componentResult.Data ?? new List<string>())
                            .Where(componentId => !string.IsNullOrWhiteSpace(componentId))
                            .Distinct(StringComparer.OrdinalIgnoreCase)
                            .ToList();
                    }

                    // For each mould, two file listings are scanned: "Part" files, which must
                    // belong to a pole according to IsNormalElectrodeFile, and "QC_PDF" reports,
                    // which must pass IsOwnedPdf.
                    foreach (var mouldGroup in targets.GroupBy(item => item.MouldId, StringComparer.OrdinalIgnoreCase))
                    {
                        var mouldTargets = mouldGroup.ToList();
                        var exportFileResult = ele.GetFileList(CreateFileRequest(string.Empty, mouldGroup.Key, "Part"));
                        var exportFileError = GetResponseError(exportFileResult);
                        if (exportFileError != null)
                        {
                            errors.Add(mouldGroup.Key + " 查询电极导出文件失败：" + exportFileError);
                        }
                        else
                        {
                            foreach (var file in exportFileResult.Data ?? new List<HttpFileInfoDTO>())
                            {
                                if (file == null || string.IsNullOrWhiteSpace(file.FileName))
                                {
                                    continue;
                                }
                                if (!mouldTargets.Any(target => IsNormalElectrodeFile(file.FileName, target.PoleId)))
                                {
                                    continue;
                                }
                                // The stored type comes from the file extension, not from the
                                // listing's "Part" category, so a .stp file is deleted under
                                // "Stp".
                                AddFileDeleteItem(files, fileKeys, mouldGroup.Key, GetNormalFileType(file.FileName), file.FileName);
                            }
                        }

                        var pdfListResult = ele.GetFileList(CreateFileRequest(string.Empty, mouldGroup.Key, "QC_PDF"));
                        var pdfListError = GetResponseError(pdfListResult);
                        if (pdfListError != null)
                        {
                            errors.Add(mouldGroup.Key + " 查询检测报告文件失败：" + pdfListError);
                        }
                        else
                        {
                            foreach (var file in pdfListResult.Data ?? new List<HttpFileInfoDTO>())
                            {
                                if (file == null || string.IsNullOrWhiteSpace(file.FileName))
                                {
                                    continue;
                                }
                                if (!mouldTargets.Any(target => IsOwnedPdf(file.FileName, target.PoleId)))
                                {
                                    continue;
                                }
                                AddFileDeleteItem(files, fileKeys, mouldGroup.Key, "QC_PDF", file.FileName);
                            }
                        }
                    }

                    // Images are listed once, under the first target's mould, and checked against
                    // every target's pole; all matching images are deleted under that same mould
                    // id.
                    var imageListResult = ele.GetFileList(CreateFileRequest(string.Empty, targets[0].MouldId, "Image"));
                    var imageListError = GetResponseError(imageListResult);
                    if (imageListError != null)
                    {
                        errors.Add("查询电极图片失败：" + imageListError);
                    }
                    else
                    {
                        foreach (var file in imageListResult.Data ?? new List<HttpFileInfoDTO>())
                        {
                            if (file == null || string.IsNullOrWhiteSpace(file.FileName))
                            {
                                continue;
                            }
                            if (!targets.Any(target => IsElectrodeImage(file.FileName, target.PoleId)))
                            {
                                continue;
                            }
                            AddFileDeleteItem(files, fileKeys, targets[0].MouldId, "Image", file.FileName);
                        }
                    }

                    if (errors.Count > 0)
                    {
                        return new RunResult(-1, "删除前检查失败，尚未删除任何服务端数据：" + Environment.NewLine + string.Join(Environment.NewLine, errors.ToArray()));
                    }

                    // Detection points go in one request per check type covering all poles; the
                    // summary shows how many of the two types succeeded.
                    int deleteDetectionTypeCount = 0;
                    foreach (var checkType in new[] { "CNC", "WEDM" })
                    {
                        var detectionResult = ele.DeleteElectrodeDetection(new DelElectrodeDetectionPostDTO
                        {
                            PoleIds = poleIds,
                            CheckType = checkType
                        });
                        var detectionError = GetRunResultError(detectionResult);
                        if (detectionError == null)
                        {
                            deleteDetectionTypeCount++;
                        }
                        else
                        {
                            errors.Add(checkType + " 检测点删除失败：" + detectionError);
                        }
                    }

                    // Poles without components are skipped. On success the count grows by the
                    // number of ids sent for that pole.
                    int deleteComponentCount = 0;
                    foreach (var pair in componentIdMap)
                    {
                        if (pair.Value.Count == 0)
                        {
                            continue;
                        }

                        var componentResult = ele.DeleteElectorComponent(new DelCoordinatePostDTO
                        {
                            PoleId = pair.Key,
                            ComponentIds = pair.Value
                        });
                        var componentError = GetRunResultError(componentResult);
                        if (componentError == null)
                        {
                            deleteComponentCount += pair.Value.Count;
                        }
                        else
                        {
                            errors.Add(pair.Key + " 坐标删除失败：" + componentError);
                        }
                    }

                    int deleteFileCount = 0;
                    foreach (var file in files)
                    {
                        var fileResult = ele.DeleteFile(CreateFileRequest(file.FileName, file.RelatedId, file.FileInformationType));
                        var fileError = GetRunResultError(fileResult);
                        if (fileError == null)
                        {
                            deleteFileCount++;
                        }
                        else
                        {
                            errors.Add(file.FileName + " 删除失败：" + fileError);
                        }
                    }

                    // For example, 3 electrodes, 5 deleted components, both check types and 7
                    // files fill the summary with 3, 5, 2/2 and 7.
                    string summary = string.Format(
                        "已处理 {0} 个电极；删除坐标组件 {1} 个，检测点类型 {2}/2，相关文件 {3} 个。",
                        poleIds.Count,
                        deleteComponentCount,
                        deleteDetectionTypeCount,
                        deleteFileCount);
                    if (errors.Count > 0)
                    {
                        return new RunResult(-1, "服务端数据未全部删除。" + Environment.NewLine + summary + Environment.NewLine + string.Join(Environment.NewLine, errors.ToArray()));
                    }
                    return new RunResult(0, "服务端关联数据删除成功。" + Environment.NewLine + summary);
                }
                catch (Exception ex)
                {
                    return new RunResult(-1, "删除服务端关联数据异常：" + ex.Message);
                }
            }

            /// <summary>
            /// Builds the file request used both to list files, with an empty file name, and to
            /// delete one named file.
            /// </summary>
            private static HttpFileDownDTO CreateFileRequest(string fileName, string relatedId, string fileInformationType)
            {
                return new HttpFileDownDTO
                {
                    FileName = fileName,
                    RelatedID = relatedId,
                    FileInformationType = fileInformationType
                };
            }

            /// <summary>
            /// The key joins related id, type and name with "\0" and ignores case. A second
            /// sighting of the same file is dropped, while the same name under another type, such
            /// as "PDF" and "QC_PDF", stays as two entries.
            /// </summary>
            private static void AddFileDeleteItem(List<ServerFileDeleteItem> files, HashSet<string> fileKeys, string relatedId, string fileInformationType, string fileName)
            {
                string key = relatedId + "\0" + fileInformationType + "\0" + fileName;
                if (!fileKeys.Add(key))
                {
                    return;
                }
                files.Add(new ServerFileDeleteItem
                {
                    RelatedId = relatedId,
                    FileInformationType = fileInformationType,
                    FileName = fileName
                });
            }

            /// <summary>
            /// Decides whether a file in the mould's Part listing belongs to a pole. For pole
            /// "E12", "E12.prt" and "E12.stp" must match exactly, so "E123.prt" does not. "E12.jt",
            /// "E12CNC.jt" and "E12WEDM.jt" match. A PDF matches when IsOwnedFileBaseName accepts
            /// its base name, as with "E12_1.pdf". Any other extension gives false.
            /// </summary>
            private static bool IsNormalElectrodeFile(string fileName, string poleId)
            {
                string extension = Path.GetExtension(fileName);
                string nameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
                if (extension.Equals(".prt", StringComparison.OrdinalIgnoreCase) || extension.Equals(".stp", StringComparison.OrdinalIgnoreCase))
                {
                    return nameWithoutExtension.Equals(poleId, StringComparison.OrdinalIgnoreCase);
                }
                if (extension.Equals(".jt", StringComparison.OrdinalIgnoreCase))
                {
                    return nameWithoutExtension.Equals(poleId, StringComparison.OrdinalIgnoreCase) ||
                        nameWithoutExtension.Equals(poleId + "CNC", StringComparison.OrdinalIgnoreCase) ||
                        nameWithoutExtension.Equals(poleId + "WEDM", StringComparison.OrdinalIgnoreCase);
                }
                return extension.Equals(".pdf", StringComparison.OrdinalIgnoreCase) && IsOwnedFileBaseName(nameWithoutExtension, poleId);
            }

            /// <summary>
            /// Accepts only .pdf names whose base name passes IsOwnedFileBaseName, ignoring case.
            /// </summary>
            private static bool IsOwnedPdf(string fileName, string poleId)
            {
                return Path.GetExtension(fileName).Equals(".pdf", StringComparison.OrdinalIgnoreCase) &&
                    IsOwnedFileBaseName(Path.GetFileNameWithoutExtension(fileName), poleId);
            }

            /// <summary>
            /// A base name belongs to a pole when it equals the pole id or starts with the id
            /// followed by "_" or "-". For pole "E1", "E1-A" matches but "E10" does not, which
            /// keeps neighbouring numbers apart.
            /// </summary>
            private static bool IsOwnedFileBaseName(string nameWithoutExtension, string poleId)
            {
                return nameWithoutExtension.Equals(poleId, StringComparison.OrdinalIgnoreCase) ||
                    nameWithoutExtension.StartsWith(poleId + "_", StringComparison.OrdinalIgnoreCase) ||
                    nameWithoutExtension.StartsWith(poleId + "-", StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Only the whole names "&lt;pole&gt;.png" and "&lt;pole&gt;Isometric.png" match,
            /// ignoring case.
            /// </summary>
            private static bool IsElectrodeImage(string fileName, string poleId)
            {
                return fileName.Equals(poleId + ".png", StringComparison.OrdinalIgnoreCase) ||
                    fileName.Equals(poleId + "Isometric.png", StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Called only for files that IsNormalElectrodeFile accepted, so the final "PDF" branch
            /// covers .pdf names.
            /// </summary>
            private static string GetNormalFileType(string fileName)
            {
                string extension = Path.GetExtension(fileName);
                if (extension.Equals(".prt", StringComparison.OrdinalIgnoreCase)) return "Part";
                if (extension.Equals(".stp", StringComparison.OrdinalIgnoreCase)) return "Stp";
                if (extension.Equals(".jt", StringComparison.OrdinalIgnoreCase)) return "Jt";
                return "PDF";
            }

            /// <summary>
            /// Any Code other than 200 counts as failure, unlike the Code &lt; 0 test in the upload
            /// methods. Returns null on success, and a fallback text when Msg is blank.
            /// </summary>
            private static string GetResponseError<T>(BaseResponseDto<T> response)
            {
                if (response == null) return "服务端未返回结果。";
                if (response.Code != 200) return string.IsNullOrWhiteSpace(response.Msg) ? "服务端请求失败。" : response.Msg;
                return null;
            }

            /// <summary>
            /// Adds an inner check on top of GetResponseError: a null Data or a negative Result in
            /// the returned RunResult also counts as failure.
            /// </summary>
            private static string GetRunResultError(BaseResponseDto<RunResult> response)
            {
                string httpError = GetResponseError(response);
                if (httpError != null) return httpError;
                if (response.Data == null) return "服务端未返回执行结果。";
                if (response.Data.Result < 0)
                {
                    return string.IsNullOrWhiteSpace(response.Data.ResultInfo) ? "服务端执行失败。" : response.Data.ResultInfo;
                }
                return null;
            }


            /// <summary>
            /// 获取电极清单
            /// </summary>
            /// <param name="filter"></param>
            /// <param name="server"></param>
            public RunResult<List<ElectrodeInformation>> GetElectrodeInfoList(ElectrodeInfoListFilter filter, AutomationServerConfig server)
            {
                // 1. 实例化自动化接口客户端
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                // The caller's ElectrodeInfoListFilter is converted into the ElectrodeListFilter
                // that GetElectrodeList takes.
                ElectrodeListFilter filter1 = new ElectrodeListFilter(filter);

                // 2. 默认获取电极信息
                RunResult<List<ElectrodeInformation>> runResult = new RunResult<List<ElectrodeInformation>>();

                // 3. 按筛选条件读取服务端电极清单
                var result = ele.GetElectrodeList(filter1);
                if (result.Code < 0)
                {
                    runResult.Result = result.Code;
                    runResult.ResultInfo = result.Msg;
                    return runResult;
                }
                var target = new List<ElectrodeInformation>();
                List<El_vPoleInfoAndMouldRes> source = result.Data;
                foreach (El_vPoleInfoAndMouldRes item in source)
                {
                    El_vPoleInfoAndMouldRes electrode = item;
                    ElectrodeInformation information = null;
                    // Each row is copied into a new ElectrodeInformation through CloneTool, in
                    // server order.
                    CloneTool.Clone(electrode, ref information);
                    target.Add(information);
                }
                runResult.Tag = target;
                return runResult;
            }

            /// <summary>
            /// 测试登入
            /// </summary>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult TestLoginServer(AutomationServerConfig server)
            {
                // 1. 实例化自动化接口客户端
                JvElectrodeV9 ele = new JvElectrodeV9(server);

                // 2. 读取服务端时间
                var result = ele.GetServerDate();
                RunResult runResult = new RunResult();
                if (result.Code < 0)
                {
                    runResult.Result = result.Code;
                    runResult.ResultInfo = result.Msg;
                    return runResult;
                }
                // On success the server date's text goes into ResultInfo, and Result keeps the
                // RunResult default.
                runResult.ResultInfo = result.Data.ToString();
                return runResult;
            }

            /// <summary>
            /// 通过零件号获取零件打点数据
            /// </summary>
            /// <param name="partId">零件号</param>
            /// <returns></returns>
            public RunResult<List<PartCheckData>> GetPartCheckDatas(string partId, AutomationServerConfig server)
            {
                // 1. 实例化自动化接口客户端
                JvElectrodeV9 ele = new JvElectrodeV9(server);

                // 2. 默认获取零件打点
                RunResult<List<PartCheckData>> runResult = new RunResult<List<PartCheckData>>();

                // 3. 读取服务端打点数据并组装本地实体
                var result = ele.GetPartCheckData(partId);
                if (result.Code < 0)
                {
                    runResult.Result = result.Code;
                    runResult.ResultInfo = result.Msg;
                    return runResult;
                }
                List<El_PartCheckData> source = result.Data;
                var target = new List<PartCheckData>();
                foreach (var item in source)
                {
                    target.Add(item.ToPartCheckData());
                }
                runResult.Tag = target;
                return runResult;
            }

            /// <summary>
            /// 上传零件检测结果（检测点 + 检测报告），检测点和检测报告通过 InsertEl_PartCheckData 一次保存。
            /// </summary>
            /// <param name="bills">零件检测信息，包含检测点及报告文件</param>
            /// <returns></returns>
            public RunResult UpdatePartCheckBill(List<PartCheckDataPacket> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                backgroundWorker?.ReportProgress(10, PubResource.UploadCheckData);

                JvElectrodeV9 ele = new JvElectrodeV9(server);
                var rerun = new RunResult();

                // Each part check bill is saved by its own InsertEl_PartCheckData call after its
                // files are uploaded, so a failure leaves earlier bills saved. rerun ends up
                // holding the last bill's result, and with no bills the default RunResult created
                // above is returned.
                foreach (var packet in bills)
                {
                    foreach (PartCheckBill checkbill in packet.PartCheckBills)
                    {
                        // 1. 准备检测点和文件集合
                        var checkPoints = new List<El_CheckData>();
                        var demoFiles = new List<FileContent>();

                        // 2. 组装接口 Post 请求实体
                        var postData = new PartCheckDataPostDTO();
                        // CheckDatas refers to the list that is filled just below; because it is
                        // the same list object, the points added afterwards are part of the post.
                        postData.CheckDatas = checkPoints;
                        postData.El_PartCheckData = new El_PartCheckData(checkbill.PartCheckData);
                        postData.El_PartCheckData.ImagePath = checkbill.ImagePath;

                        // 3. 转换检测点数据
                        foreach (CheckPoint item in checkbill.CheckPoints)
                        {
                            checkPoints.Add(new El_CheckData(item));
                        }

                        // 4. 收集检测报告文件
                        demoFiles.AddRange(checkbill.FileDatas);

                        // 5. Base64 图片按服务端目录上传，其余文件走通用上传
                        var base64Images = demoFiles.Where(file => file != null && file.FileInformationType == FileInformationTypeEnum.Base64Image).ToList();
                        // Base64Image files go to UploadPartCheckFiles under the server's drawing
                        // folder, and all other non-null files go through UploadFiles, which runs
                        // first.
                        var fileDatas = demoFiles.Where(file => file != null && file.FileInformationType != FileInformationTypeEnum.Base64Image).ToList();

                        if (fileDatas.Count > 0)
                        {
                            rerun = UploadFiles(fileDatas, backgroundWorker, server);
                            if (rerun.Result < 0) return rerun;
                        }

                        if (base64Images.Count > 0)
                        {
                            // The part's MouldId selects the server subfolder; a blank one makes
                            // this upload fail.
                            rerun = UploadPartCheckFiles(base64Images, checkbill.PartCheckData.MouldId, ele, backgroundWorker, server);
                            if (rerun.Result < 0) return rerun;
                        }

                        // 6. 调用接口一次性保存检测点和检测报告
                        var demoResult = ele.InsertEl_PartCheckData(postData);
                        if (demoResult.Code < 0)
                        {
                            return new RunResult(demoResult.Code, demoResult.Msg);
                        }
                        rerun = demoResult.Data;
                    }
                }

                backgroundWorker?.ReportProgress(100, PubResource.UploadCheckData);
                return rerun;
            }

            /// <summary>
            /// Writes files to a server path built from the system config: DwgFilePath, then the
            /// mould id, then PartQCFolder, or "CAD\QC" when that is blank. For DwgFilePath
            /// "D:\Dwg" and mould "M01", the folder is "D:\Dwg\M01\CAD\QC". The config is read on
            /// every call, and each file is sent in its own UploadingFile request with its bytes as
            /// Base64.
            /// </summary>
            private RunResult UploadPartCheckFiles(List<FileContent> files, string mouldId, JvElectrodeV9 ele, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                if (files == null || files.Count == 0)
                {
                    return new RunResult();
                }
                if (string.IsNullOrWhiteSpace(mouldId))
                {
                    return new RunResult(-1, "零件检测文件上传失败：模号为空。");
                }

                var systemConfigResult = GetServerSystemConfig(server);
                if (systemConfigResult.Result < 0 || systemConfigResult.Tag == null)
                {
                    return new RunResult(-1, "零件检测文件上传失败：无法读取服务端文件路径配置。" + systemConfigResult.ResultInfo);
                }

                ServerSystemConfig systemConfig = systemConfigResult.Tag;
                if (string.IsNullOrWhiteSpace(systemConfig.DwgFilePath))
                {
                    return new RunResult(-1, "零件检测文件上传失败：服务端未配置DwgFilePath。");
                }

                // Surrounding spaces and slashes are removed, and the id must then be a bare name:
                // "M01/" becomes "M01" and passes, while "M01/sub" fails because Path.GetFileName
                // returns "sub".
                string safeMouldId = mouldId.Trim().Trim('\\', '/');
                if (!string.Equals(safeMouldId, Path.GetFileName(safeMouldId), StringComparison.OrdinalIgnoreCase))
                {
                    return new RunResult(-1, "零件检测文件上传失败：模号包含非法路径字符。");
                }

                // Leading slashes are cut from the folder so that Path.Combine does not treat it
                // as rooted and drop the base path.
                string qcFolder = string.IsNullOrWhiteSpace(systemConfig.PartQCFolder)
                    ? "CAD\\QC"
                    : systemConfig.PartQCFolder.Trim().TrimStart('\\', '/');
                string basePath;
                string targetFolder;
                try
                {
                    // GetFullPath resolves segments such as "..", so the prefix check below sees
                    // the real target; a malformed path throws and becomes an error result here.
                    basePath = Path.GetFullPath(systemConfig.DwgFilePath);
                    targetFolder = Path.GetFullPath(Path.Combine(basePath, safeMouldId, qcFolder));
                }
                catch (Exception ex)
                {
                    return new RunResult(-1, "零件检测文件上传失败：服务端路径无效。" + ex.Message);
                }

                // The trailing separator in basePrefix stops a sibling folder from passing:
                // "D:\Dwg2\..." does not start with "D:\Dwg\". A PartQCFolder such as "..\..\X"
                // resolves outside the base and is refused.
                string basePrefix = basePath.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                if (!targetFolder.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                {
                    return new RunResult(-1, "零件检测文件上传失败：目标目录超出DwgFilePath。");
                }

                int uploaded = 0;
                foreach (var file in files)
                {
                    if (file.Bytes == null || file.Bytes.Length == 0)
                    {
                        return new RunResult(-1, "零件检测文件上传失败：文件内容为空。" + file.FileName);
                    }

                    // Only the last segment of FileName is used, so directory parts of the local
                    // name never shape the remote path; FileSuffix receives this whole name.
                    string rawFileName = Path.GetFileName(file.FileName);
                    if (string.IsNullOrWhiteSpace(rawFileName))
                    {
                        return new RunResult(-1, "零件检测文件上传失败：文件名为空。");
                    }

                    string remoteFilePath = Path.Combine(targetFolder, rawFileName);
                    var uploadTask = new Base64UploadImageDTO
                    {
                        FileContent = Convert.ToBase64String(file.Bytes),
                        FileSuffix = rawFileName,
                        FilePath = remoteFilePath
                    };
                    var uploadResult = ele.UploadingFile(uploadTask);
                    if (uploadResult == null || uploadResult.Code < 0)
                    {
                        return new RunResult(-1, "零件检测文件上传失败：" + rawFileName + " " + (uploadResult == null ? string.Empty : uploadResult.Msg));
                    }
                    // A failed call and a negative Result in the returned RunResult both stop the
                    // loop; files sent before it stay on the server.
                    if (uploadResult.Data != null && uploadResult.Data.Result < 0)
                    {
                        return uploadResult.Data;
                    }

                    uploaded++;
                    // Progress runs from 10 to 90. With three files the reports are 36, 63 and 90,
                    // because 80, 160 and 240 are divided by 3 as integers.
                    backgroundWorker?.ReportProgress(10 + uploaded * 80 / files.Count, rawFileName);
                }
                return new RunResult();
            }

            /// <summary>
            /// 通过Model编码获取程序单
            /// </summary>
            /// <param name="ResId"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult<List<ProgramBill>> GetProgramBills(string ResId, AutomationServerConfig server)
            {
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                var result = ele.GetProgram(new ProgramQueryDTO { ResId = ResId });
                if (result.Code < 0) return new RunResult<List<ProgramBill>>(result.Code, result.Msg);

                // An empty or missing list counts as an error here. Otherwise each Nc_Program is
                // converted into a ProgramBill, in server order.
                if (result.Data == null || result.Data.Count == 0) return new RunResult<List<ProgramBill>>(-1, ResId + "没有程序单，请重新后处理！");

                List<ProgramBill> target = result.Data.Cast<Nc_Program>().Select(lnp => lnp.CloneToProgramBill()).ToList();
                return new RunResult<List<ProgramBill>>() { Tag = target };
            }

            /// <summary>
            /// 指更新附件单
            /// </summary>
            /// <param name="bills"></param>
            /// <param name="backgroundWorker"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult UpdateAnnexProgramBill(List<ProgramBillAnnexPacket> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                // Saves the annexes of existing program bills again, one bill at a time. Each bill
                // is fetched directly by its BillId, with no ResId search, and checked against
                // ResId and ResName. UpdateAnnex then applies it, its annexes are uploaded under
                // BillGuid, and the bill is saved. A failure keeps the bills saved before it.
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                backgroundWorker?.ReportProgress(1, PubResource.UploadProgramBill);
                List<ProgramBill> progrramBillDetials = new List<ProgramBill>();
                // 1. 先拆出表体明细，后续按明细逐条处理
                foreach (var item in bills)
                {
                    progrramBillDetials.AddRange(item.ProgramBills);
                }
                int annexIndex = 1;
                int annexTotal = progrramBillDetials.Count;
                foreach (var bill in progrramBillDetials)
                {
                    backgroundWorker?.ReportProgress(ProgressPercent(annexIndex, annexTotal), PubResource.UploadProgramBill);
                    annexIndex++;
                    ProgramBillDTO pbd;
                    var programResult = ele.GetProgramObject(bill.BillId);
                    if (programResult == null || programResult.Code < 0)
                        return programResult == null
                            ? new RunResult(-1, "GetProgramObject 未返回结果。")
                            : new RunResult(programResult.Code, programResult.Msg);
                    pbd = programResult.Data;
                    // A mismatch is reported as a missing program sheet with the bill's PostName,
                    // and the bill is not saved over another program.
                    if (pbd?.Program == null ||
                        !string.Equals(pbd.Program.ResId?.Trim(), bill.ResId?.Trim(), StringComparison.OrdinalIgnoreCase) ||
                        !string.Equals(pbd.Program.ResName?.Trim(), bill.ResName?.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return new RunResult(-1 , bill.PostName  + PubResource.There_is_no_program_sheet_please_reprocess); 
                    }
                    pbd.UpdateAnnex(bill);

                    List<FileContent> files = new List<FileContent>();
                    //添加程序单附件
                    foreach (var item in bill.Annex)
                    {
                        item.RelatedID = pbd.Program.BillGuid;
                        files.Add(item);
                    }
                    // UploadFiles runs even when a bill has no annexes; it then sends nothing and
                    // only reports progress.
                    var uploadResult = UploadFiles(files, backgroundWorker, server);
                    if (uploadResult == null || uploadResult.Result < 0)
                    {
                        return uploadResult ?? new RunResult(-1, "UploadFiles 未返回结果。");
                    }
                    backgroundWorker?.ReportProgress(1, "保存程序单开始:" + pbd.Program.ResId);
                    //7. 保存单子
                    var saveBillResult = ele.SaveProgram(pbd);
                    if (saveBillResult == null || saveBillResult.Code < 0)
                    {
                        return saveBillResult == null
                            ? new RunResult(-1, "SaveProgram 未返回结果。")
                            : new RunResult(saveBillResult.Code, saveBillResult.Msg);
                    }
                    backgroundWorker?.ReportProgress(1, "保存程序单完成:" + pbd.Program.ResId);
                }
                backgroundWorker?.ReportProgress(100, PubResource.UploadProgramBill);
                return new RunResult();
            }

            /// <summary>
            /// 是否存在检测数据
            /// </summary>
            /// <param name="ResId"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult<bool> IsExistCheckData(string ResId, AutomationServerConfig server)
            {
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                var result = ele.GetIsCheckData(ResId);
                // On failure Tag is also set to false, so a caller that reads only Tag sees no
                // check data.
                if(result.Code < 0) return new RunResult<bool>(result.Code, result.Msg){ Tag = false };
                return new RunResult<bool> (){ Tag = result.Data };
            }

            /// <summary>
            /// 通过模具编号获取模具对应的生产任务单清单
            /// </summary>
            /// <param name="MouldId"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult<List<MESTaskInfo>> GetToolingTaskInfos(string MouldId, AutomationServerConfig server)
            {
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                var dto = new ToolingRelatedProjectTaskPagedQueryDTO() { SelectType = "2" , ToolingNo = MouldId };
                var result = ele.ListToolingRelatedProjectTaskInfo(dto);
                var myResult = result.Data;
                // A missing result or an empty item list gives Result -1. Otherwise every returned
                // task is mapped through CloneToMESTaskInfo.
                if (myResult == null || myResult.Items.Count == 0) return new RunResult<List<MESTaskInfo>>() { Result = -1 , ResultInfo = "没有模具任务单！" };

                List<MESTaskInfo> meTaskInfos = new List<MESTaskInfo>();
                foreach (var item in myResult.Items)
                {
                    meTaskInfos.Add(item.CloneToMESTaskInfo());
                }
                return new RunResult<List<MESTaskInfo>>() { Tag = meTaskInfos};
            }

            public RunResult<List<MESTaskInfo>> GetProductionTaskInfos(string MouldId, AutomationServerConfig server)
            {
                JvElectrodeV9 ele = new JvElectrodeV9(server);
                // Production tasks with BillType "Part" are searched with the mould id as Keyword;
                // the result is handled the same way as in GetToolingTaskInfos.
                ProductionTaskPagedQueryDTO dto = new ProductionTaskPagedQueryDTO() { BillType = "Part", Keyword = MouldId };
                var result = ele.ListProductionTaskInfo(dto);
                var myResult = result.Data;
                if (myResult == null || myResult.Items.Count == 0) return new RunResult<List<MESTaskInfo>>() { Result = -1, ResultInfo = "没有零件生产任务单！" };

                List<MESTaskInfo> meTaskInfos = new List<MESTaskInfo>();
                foreach (var item in myResult.Items)
                {
                    meTaskInfos.Add(item.CloneToMESTaskInfo());
                }
                return new RunResult<List<MESTaskInfo>>() { Tag = meTaskInfos };
            }

        }
    }
}
