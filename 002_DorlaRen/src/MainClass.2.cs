/*
 * Implements the server entrance interface over the JvElectrodeV9 client for an electrode server.
 * Every method builds its own client from the passed AutomationServerConfig, calls one or more
 * server operations, and turns a response Code below zero into a RunResult that carries that code
 * and message. Upload methods convert DormeTia packets into Ent.ElectrodeAutoSql records. They
 * gather attachments, send them through UploadFiles before saving records, and return on the first
 * failure. Query methods convert server records back into DormeTia types and return them in
 * RunResult.Tag. Progress goes to an optional BackgroundWorker, and null workers are skipped
 * through the null-conditional calls.
 */
using Ent.ElectrodeAutoSql;
using GetServerInterface;
using GalnoZo;
using GalnoZo.Config;
using GalnoZo.Server;
using GalnoZo.Utils;
using DormeTia;
using DormeTia.Server;
using DorlaRen.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using static GetServerInterface.ConfigPost;
using BaseResponseResult = GetServerInterface.BaseResponseDto<object>;
using El_SystemConfigRResult = GetServerInterface.BaseResponseDto<System.Collections.Generic.List<Ent.ElectrodeAutoSql.El_SystemConfig>>;
using ElectroDateResult = GetServerInterface.BaseResponseDto<System.DateTime>;
using ElectrodeInformationResult = GetServerInterface.BaseResponseDto<Ent.ElectrodeAutoSql.El_vPoleInfoAndMouldRes>;
using ElectrodeInformationsResult =
    GetServerInterface.BaseResponseDto<System.Collections.Generic.List<Ent.ElectrodeAutoSql.El_vPoleInfoAndMouldRes>>;
using El_CheckResultsResult =
    GetServerInterface.BaseResponseDto<System.Collections.Generic.List<Ent.ElectrodeAutoSql.El_CheckResult>>;

namespace DorlaRen
{
    public class MainClass
    {

        /// <summary>
        /// Holds no fields, so separate calls share no state beyond what the server keeps.
        /// </summary>
        public class ServerEntrance : GalnoZo.Server.IServerEntrance
        {
            /// <summary>
            /// 更新上传检测单
            /// </summary>
            /// <param name="bills"></param>
            /// <param name="backgroundWorker"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult UpdateCheckBill(List<DormeTia.Server.CheckDataPacket> bills, BackgroundWorker backgroundWorker,
                AutomationServerConfig server)
            {
                //检测单数据
                var dataList = new List<El_CheckData>();
                //附件
                var files = new List<FileContent>();
                //获取模具资源
                backgroundWorker?.ReportProgress(10, PubResource.UploadCheckData);
                // Every bill's electrode record is fetched and changed in memory first. Files are
                // uploaded next, then the records are updated, then the check points are inserted.
                // A lookup failure returns before anything is sent.
                var jv = new JvElectrodeV9(server);
                var mouldResList = new List<Mk_MouldRes>();
                foreach (var bill in bills)
                {

                    // A negative code or a missing record returns an error naming the electrode
                    // ID, so one unknown electrode stops the whole batch.
                    var resp = jv.GetMk_MouldResById(bill.Electorde_ID);
                    if (resp.Code < 0) return new RunResult(resp.Code, bill.Electorde_ID + "获取电极清单异常!" + resp.Msg);
                    if (resp.Data == null) return new RunResult(-1, bill.Electorde_ID + "电极清单不存在,无法上传!");
                    var mouldRes = resp.Data;
                    mouldResList.Add(mouldRes);
                    // Both benchmark fields receive the same text from the bill's center type.
                    mouldRes.BenchmarkType = bill.CheckPointCenterType.ToString();
                    mouldRes.CMMBenchmarkType = bill.CheckPointCenterType.ToString();
                    mouldRes.MinHeight = Convert.ToDecimal(bill.Shape_Height_Maximun);
                    mouldRes.MaxZ = Convert.ToDecimal(bill.Datum_Plane_Z_Maximun);
                    foreach (var checkBill in bill.CheckBills)
                    {
                        // Point 801 is kept out of the check data. Only its coordinates are
                        // written into the electrode record.
                        foreach (var point in checkBill.CheckPoints)
                            //过滤掉中心点801
                            if (point.PointId == 801)
                            {
                                // Stored as "X,Y"; for example X=1.5 and Y=-2 gives "1.5,-2". If
                                // several check bills of one electrode hold point 801, the last
                                // one processed is kept.
                                mouldRes.EleZpoint = $"{point.X},{point.Y}";
                            }
                            else
                                dataList.Add(new El_CheckData(point));
                        // Attachments from every check bill of every electrode go into one list
                        // and are uploaded in a single UploadFiles call.
                        files.AddRange(checkBill.FileDatas);
                    }
                }

                if (files.Count > 0)
                {
                    // Runs before any record update, so a failed upload returns before the server
                    // records are touched.
                    var retFil = UploadFiles(files, backgroundWorker, server);
                    if (retFil.Result < 0) return retFil;
                }

                //更新电极清单
                var retMk = jv.UpdateMk_MouldResCheck(mouldResList);
                // The record update has already been sent when the check data insert runs, so an
                // insert failure returns after that update.
                if (retMk.Code < 0)
                    return new RunResult(retMk.Code, "检测更新电极清单异常!" + retMk.Msg);

                var getRes = jv.InsertEl_CheckData(dataList);
                // Reports 100 before the insert result is checked, so the bar reaches 100 on
                // failure too.
                backgroundWorker?.ReportProgress(100, PubResource.UploadCheckData);
                if (getRes.Code < 0) return new RunResult(getRes.Code, getRes.Msg);

                // On success, the server's RunResult from the insert is returned as it is.
                return getRes.Data;
            }
            /// <summary>
            /// 上传电极坐标系
            /// </summary>
            /// <param name="bills"></param>
            /// <param name="backgroundWorker"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult UpdateElectrodeCoordinateBill(List<DormeTia.Server.ElectrodeCoordinateBill> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                // Coordinates and PDFs from all bills are pooled. The PDFs are uploaded first,
                // then every coordinate goes in one insert call.
                List<El_Coordinate> dataList = new List<El_Coordinate>();
                List<FileContent> files = new List<FileContent>();
                backgroundWorker?.ReportProgress(5, PubResource.UploadCoordinateData);
                foreach (var bill in bills)
                {
                    foreach (var data in bill.ElectrodeCoordinates)
                    {
                        dataList.Add(new El_Coordinate(data));
                    }
                    // A null or empty PdfFiles list adds nothing.
                    if (bill.PdfFiles != null && bill.PdfFiles.Count > 0)
                        files.AddRange(bill.PdfFiles);
                }

                if (files.Count > 0)
                {
                    var retFil = UploadFiles(files, backgroundWorker, server);
                    if (retFil.Result < 0) return retFil;
                }
                // The client is only created once any upload has succeeded.
                var jv = new JvElectrodeV9(server);
                var res = jv.InsertEl_Coordinate(dataList);
                backgroundWorker?.ReportProgress(100, PubResource.UploadCoordinateData);
                if (res.Code < 0) return new RunResult(res.Code, res.Msg);
                return res.Data;
            }
            /// <summary>
            /// 上传电极图形文件
            /// </summary>
            /// <param name="files"></param>
            /// <param name="backgroundWorker"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult UpdateElectrodeGraphicFiles(List<ElectrodeGraphicFiles> files, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                // Collects up to five attachments per electrode and skips the null ones. An empty
                // result list makes UploadFiles return success without sending anything.
                var fileContents = new List<FileContent>();
                foreach (var gfs in files)
                {
                    if (gfs.PartFile != null) fileContents.Add(gfs.PartFile);
                    if (gfs.StpFile != null) fileContents.Add(gfs.StpFile);
                    if (gfs.JtFile != null) fileContents.Add(gfs.JtFile);
                    if (gfs.Picture != null) fileContents.Add(gfs.Picture);
                    if (gfs.IsometricPicture != null) fileContents.Add(gfs.IsometricPicture);
                }
                return UploadFiles(fileContents, backgroundWorker, server);
            }
            /// <summary>
            /// 上传电极采购需求
            /// </summary>
            /// <param name="bills"></param>
            /// <param name="backgroundWorker"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult UpdateElectrodeMaterialBill(List<ElectrodeMaterialBill> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                backgroundWorker?.ReportProgress(5, PubResource.UploadElectrodeMaterial);
                var jv = new JvElectrodeV9(server);
                // Exceptions raised in this method, including from the client, become a RunResult
                // of -1 carrying the exception message.
                try
                {
                    // Each bill finishes its picture upload, record fetch and demand save before
                    // the next bill starts. A failure part way returns after the earlier bills
                    // have been saved.
                    foreach (var bill in bills)
                    {
                        // A null Pictures list throws here, and the catch turns that into a -1
                        // result.
                        if (bill.Pictures.Count > 0)
                        {

                            var retFil = UploadFiles(bill.Pictures, backgroundWorker, server);
                            if (retFil.Result < 0)
                            {
                                return retFil;
                            }
                        }
                        // The "Pole" records of the bill's mould are passed with the bill into
                        // SubmitPoleDemandData.
                        var getMouldRes = jv.GetMk_MouldRes("Pole", bill.Mould_ID);
                        if (getMouldRes.Code < 0) return new RunResult(getMouldRes.Code, getMouldRes.Msg);
                        var dataPostDto = new SubmitPoleDemandData(bill, getMouldRes.Data);
                        var updateResp = jv.SaveSubmitPoleDemand(dataPostDto);
                        if (updateResp.Code < 0) return new RunResult(updateResp.Code, updateResp.Msg);
                        // The save can fail in two ways: a negative transport Code, or a negative
                        // Result inside the returned data. Both stop the loop.
                        if (updateResp.Data.Result < 0) return new RunResult(updateResp.Data.Result, updateResp.Data.ResultInfo);
                    }
                    backgroundWorker?.ReportProgress(100, PubResource.UploadElectrodeMaterial);
                    return new RunResult();
                }
                catch (Exception e)
                {
                    return new RunResult(-1, e.Message);
                }

            }
            /// <summary>
            /// 更新电极清单
            /// </summary>
            /// <param name="electrodes"></param>
            /// <param name="backgroundWorker"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult UpdateElestrodeList(List<ElectrodeAttribute> electrodes, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                backgroundWorker?.ReportProgress(5, PubResource.UploadElestrodeList);
                var mouldResList = new List<Mk_MouldRes>();
                var jv = new JvElectrodeV9(server);
                //获取模具id集合
                var mouldIds = electrodes.Select(e => e.Mould_ID).ToList();
                //获取已存在的资源文件
                var exMouldResList = new List<Mk_MouldRes>();
                // Mould IDs are not deduplicated. Three electrodes of one mould query it three
                // times and add its records three times. The lookup below takes the first match,
                // so each electrode still yields one record.
                foreach (var mouldId in mouldIds)
                {
                    var getMould = jv.GetMk_MouldRes("Pole", mouldId);
                    if (getMould.Code < 0) return new RunResult(getMould.Code, getMould.Msg);
                    if (getMould.Data != null && getMould.Data.Count > 0)
                        exMouldResList.AddRange(getMould.Data);

                }
                var idList = new List<string>();

                foreach (var attribute in electrodes)
                {
                    // An electrode ID that repeats in the input aborts the whole save before
                    // anything is sent.
                    if (idList.Contains(attribute.Electorde_ID))
                        return new RunResult(-1, "保存的数据电极编号重复!" + attribute.Electorde_ID);
                    idList.Add(attribute.Electorde_ID);
                    // A record is matched when its ResId equals the electrode ID. A match is
                    // reused and refreshed with Init; otherwise a new record is built from the
                    // attribute.
                    var exMould = exMouldResList.Where(m => m.ResId == attribute.Electorde_ID).FirstOrDefault();
                    if (exMould != null)
                    {
                        exMould.Init(attribute);
                        mouldResList.Add(exMould);
                    }
                    else
                    {
                        mouldResList.Add(new Mk_MouldRes(attribute));
                    }
                }
                // All new and refreshed records go to the server in one call.
                var response = jv.SaveUpdateDataByNxTool(mouldResList);
                backgroundWorker?.ReportProgress(100, PubResource.UploadElestrodeList);
                if (response.Code < 0) return new RunResult(response.Code, response.Msg);
                return response.Data;
            }
            /// <summary>
            /// 上传程序单
            /// </summary>
            /// <param name="bills"></param>
            /// <param name="backgroundWorker"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult UpdateProgramBill(List<ProgramBillPacket> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                var jv = new JvElectrodeV9(server);
                backgroundWorker?.ReportProgress(1, PubResource.UploadProgramBill);
                //先查询系统配置
                var sycResp = GetServerSystemConfig(server);
                // The system config is read once, before the loop. A failure returns before any
                // bill is handled.
                if (sycResp.Result < 0) return new RunResult(sycResp.Result, sycResp.ResultInfo);
                //获取是否必须先打点
                var postIsCheckData = sycResp.Tag.ElectrodePostIsCheckData;
                //把bills的program单独取出来
                var billItems = new List<ProgramBill>();
                // ProgramBills from all packets are flattened, so progress and the loop run over
                // single program bills.
                foreach (var bill in bills)
                {
                    billItems.AddRange(bill.ProgramBills);
                }

                int progress = 1;
                var billCount = billItems.Count;
                foreach (var bill in billItems)
                {

                    // The percentage is computed before the counter is raised. With 4 bills it
                    // reports 25, 50, 75, 100. An empty list never enters the loop, so billCount
                    // of zero is never divided by.
                    backgroundWorker?.ReportProgress(progress * 100 / billCount, PubResource.UploadProgramBill);
                    progress++;
                    //如果启用了必须先打点
                    if (postIsCheckData)
                    {
                        // When the config requires check data first, a bill whose electrode has
                        // none is skipped. A -1 progress report carries the message, and the
                        // method still returns success at the end.
                        var checkDataResp = jv.GetIsCheckData(bill.ResId);
                        if (checkDataResp.Code < 0) return new RunResult(checkDataResp.Code, checkDataResp.Msg);
                        if (!checkDataResp.Data)
                        {
                            backgroundWorker?.ReportProgress(-1, "电极未打点无法上传程序!" + bill.ResId);
                            continue;
                        }
                    }
                    //如果是修改程序单，根据电极编号去查询最大的program
                    ProgramBillDTO program;
                    // For an update, the newest existing program of the electrode is loaded and
                    // reused. Otherwise the server supplies a new program.
                    if (bill.ProgramUpdate)
                    {

                        //所选程序单
                        var getPrograms = jv.GetProgram(new ProgramQueryDTO() { ResId = bill.ResId });
                        if (getPrograms.Code < 0) return new RunResult(getPrograms.Code, getPrograms.Msg);
                        if (getPrograms.Data == null || getPrograms.Data.Count == 0)
                            return new RunResult(-1, bill.ResId + "没有程序单，请重新后处理！");
                        //取最大单号
                        var maxBillId = getPrograms.Data.Cast<Nc_Program>().Select(lnp => lnp.BillId).Max();
                        var getLastProgramResp = jv.GetProgramObject(maxBillId);
                        if (getLastProgramResp.Code < 0)
                            return new RunResult(getLastProgramResp.Code, getLastProgramResp.Msg);
                        //程序单必须存在
                        program = getLastProgramResp.Data;
                        // If the newest program's post-processor name differs from the bill's, the
                        // whole batch stops with an error.
                        if (program.Program.Postprocessing != bill.PostName)
                            return new RunResult(-1, bill.PostName + "没有程序单，请重新后处理！");
                    }
                    else
                    {
                        //初始化新的程序
                        var newProgsramResp = jv.GetNewProgram();
                        if (newProgsramResp.Code < 0)
                            return new RunResult(newProgsramResp.Code, newProgsramResp.Msg);
                        program = newProgsramResp.Data;
                    }
                    //初始化程序内容
                    program.Init(bill);

                    //获取要上传的文件资源
                    var files = new List<FileContent>() { };
                    //程序单附件
                    foreach (var file in bill.Annex)
                    {
                        // Attachments are tied to the program through its BillGuid, read after
                        // program.Init(bill) has run.
                        file.RelatedID = program.Program.BillGuid;
                        files.Add(file);
                    }

                    // Rows that are not marked as posted add no machine files.
                    foreach (var row in bill.ProgramRows)
                    {
                        //如果不后处理则跳过
                        if (!row.IsPosted)
                            continue;
                        //机床程序
                        foreach (var mp in row.MachinePrograms)
                        {
                            // Path.Combine joins the GUID, machine name and file name with the
                            // platform separator, so each machine's file gets its own related ID
                            // under the program.
                            mp.File.RelatedID = Path.Combine(program.Program.BillGuid, mp.MachineName, mp.File.FileName);
                            files.Add(mp.File);
                        }
                    }
                    //上传文件
                    var retFil = UploadFiles(files, backgroundWorker, server);
                    // Each bill's files are uploaded before its program is saved. A failure stops
                    // the batch, and earlier bills stay saved.
                    if (retFil.Result < 0)
                    {
                        return retFil;
                    }
                    //保存程序
                    backgroundWorker?.ReportProgress(1, "保存程序单开始:" + program.Program.ResId);
                    // The program saved is the one loaded or created above, after Init and the
                    // attachment linking.
                    var retPorgram = jv.SaveProgram(program);

                    if (retPorgram.Code < 0) return new RunResult(retPorgram.Code, retPorgram.Msg);

                    backgroundWorker?.ReportProgress(1, "保存程序单完成:" + program.Program.ResId);
                }
                backgroundWorker?.ReportProgress(100, PubResource.UploadProgramBill);
                // A default RunResult is returned on success, even when some bills were skipped
                // for missing check data.
                return new RunResult();
            }
            /// <summary>
            /// 上传文件
            /// </summary>
            /// <param name="files"></param>
            /// <param name="backgroundWorker"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult UploadFiles(List<FileContent> files, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                backgroundWorker?.ReportProgress(1, PubResource.UploadFiles);
                var jv = new JvElectrodeV9(server);
                //获取总共上传大小
                long uploadTotalSize = 0;
                //已经上传的大小
                long uploadSize = 0;
                // A validation pass runs first. A null entry, null bytes or zero length rejects
                // the whole list before any upload, and for a null entry the message has no file
                // name.
                foreach (var fileContent in files)
                {
                    if (fileContent == null || fileContent.Bytes == null || fileContent.Bytes.Length== 0)
                        return new RunResult(-1, "上传文件不存在!" + fileContent?.FileName);
                    // Adds whole kilobytes with truncation; for example a 1,500-byte file counts
                    // as 1.
                    uploadTotalSize += (long)fileContent.Bytes.Length / 1024;

                }
                var dataPosts = new List<UploadFileDataDTO>();
                foreach (var file in files)
                {
                    // Picture and drawing types (PictureURL, Drawing, DrawingURL) are gathered and
                    // sent together in one call before the other files.
                    if (file.FileInformationType == FileInformationTypeEnum.PictureURL
                        || file.FileInformationType == FileInformationTypeEnum.Drawing ||
                        file.FileInformationType == FileInformationTypeEnum.DrawingURL)
                    {

                        dataPosts.Add(new UploadFileDataDTO(file));
                    }
                }
                //先上传所有图片
                if (dataPosts.Count > 0)
                {
                    var uploadResp = jv.UploadMultipleFiles(dataPosts);
                    // On failure, a marker and the failure text are appended to the server's
                    // message, and no other file is sent.
                    if (uploadResp.Result < 0)
                    {
                        uploadResp.ResultInfo += "imgDatas " + PubResource.The_file_upload_failed;
                        return uploadResp;
                    }
                }
                // total counts every file, pictures included, but only the other files advance
                // progress. With 2 pictures and 2 other files of 4, it reports 25 and 50 and then
                // the final 100.
                int progress = 1;
                int total = files.Count;
                foreach (var fileContent in files)
                {
                    //跳过图片
                    if (fileContent.FileInformationType == FileInformationTypeEnum.PictureURL
                        || fileContent.FileInformationType == FileInformationTypeEnum.Drawing ||
                        fileContent.FileInformationType == FileInformationTypeEnum.DrawingURL)
                        continue;
                    backgroundWorker?.ReportProgress(progress * 100 / total, fileContent.FileName);
                    progress++;
                    //超过50M则单个上传(避免数据库传输问题)改成都单个上传
                    RunResult retFil;
                    // Whole megabytes by integer division. A 53,000,000-byte file gives 50 and
                    // goes the list route; 54,000,000 bytes gives 51 and goes through UploadFile.
                    // Either way, files are sent one at a time.
                    if (fileContent.Bytes.Length / 1024 / 1024 > 50)
                    {
                        retFil = jv.UploadFile(new UploadFileDataDTO(fileContent));
                    }
                    else
                    {
                        retFil = jv.UploadMultipleFiles(new List<UploadFileDataDTO>() { new UploadFileDataDTO(fileContent) });
                    }
                    // The first failure stops the loop, and files already sent stay uploaded.
                    if (retFil.Result < 0)
                    {
                        retFil.ResultInfo += PubResource.The_file_upload_failed + fileContent.FileName;
                        return retFil;
                    }
                    uploadSize += (long)fileContent.Bytes.Length / 1024;
                }
                backgroundWorker?.ReportProgress(100, PubResource.UploadFiles);
                return new RunResult();
            }

            /// <summary>
            /// 获取需求编码(已下过需求的电极)
            /// </summary>
            /// <param name="resDataType"></param>
            /// <param name="mouldId"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult<string> GetMk_MouldResDemandIds(string resDataType, string mouldId,  AutomationServerConfig server)
            {
                
                var jv = new JvElectrodeV9(server);
                var response = jv.GetMk_MouldRes(resDataType, mouldId);
                if (response.Code < 0) return new RunResult<string>(response.Code, response.Msg);
                var ids = new List<string>();
                // A null Data list gives a success with an empty ID list.
                if (response.Data != null)
                foreach (var res in response.Data)
                {
                    // The four demand quantities are summed; for example 0, 0, 0 and 2 give 2, so
                    // the ID is included, while all zeros leave it out.
                    var demand = res.ProduceDemand + res.ProduceDemandA + res.ProduceDemandB + res.MaterialsDemand;
                    if (demand > 0)
                    {
                        ids.Add(res.ResId);
                    }

                }
                // Returns result code 1 with empty info. The IDs go in Tags, not Tag.
                return new RunResult<string>(1, string.Empty) { Tags = ids };
            }

            public RunResult<ServerSystemConfig> GetServerSystemConfig(AutomationServerConfig server)
            {
                var jv = new JvElectrodeV9(server);
                var retVal = new RunResult<ServerSystemConfig>();
                // UpdateProgramBill relies on this method for the ElectrodePostIsCheckData
                // setting.
                var configResp = jv.GetEl_SystemConfig();
                if (configResp.Code < 0)
                {
                    retVal.Result = configResp.Code;
                    // The error message is prefixed with the operation name so the failing call
                    // can be identified.
                    retVal.ResultInfo = "GetEl_SystemConfig " + configResp.Msg;
                    return retVal;
                }
                var config = new ServerSystemConfig();
                var configPost = new ConfigPost();
                // The raw config rows are applied to a fresh ServerSystemConfig, and that object
                // is returned in Tag.
                configPost.UpdateSystemConfig(configResp.Data, config);
                retVal.Tag = config;
                return retVal;
            }
            /// <summary>
            /// 通过条码获取电极信息
            /// </summary>
            /// <param name="BarcodeId">条码</param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult<DormeTia.Server.ElectrodeInformation> GetElectrodeInformationByBarCode(string BarcodeId, AutomationServerConfig server)
            {
                var jv = new JvElectrodeV9(server);
                var retVal = new RunResult<DormeTia.Server.ElectrodeInformation>();
                // The barcode is passed through unchanged. Only the response code is checked
                // before cloning.
                var resp = jv.SelectEl_PoleInfoByBarCode(BarcodeId);
                if (resp.Code < 0)
                {
                    retVal.Result = resp.Code;
                    retVal.ResultInfo = resp.Msg;
                    return retVal;
                }

                var el_vpole = resp.Data;

                DormeTia.Server.ElectrodeInformation el_info = null;
                // el_info starts as null and is filled by CloneTool through the ref parameter.
                CloneTool.Clone(el_vpole, ref el_info);
                retVal.Tag = el_info;
                return retVal;
            }
            /// <summary>
            /// 获取检测点
            /// </summary>
            /// <param name="poleId">电极Id</param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult<List<DormeTia.Server.CheckPoint>> GetCheckPoints(string poleId,  AutomationServerConfig server)
            {
                var jv = new JvElectrodeV9(server);
                var retVal = new RunResult<List<DormeTia.Server.CheckPoint>>();
                // On success, each server record becomes a DormeTia CheckPoint through
                // ToCheckPoint, in the order returned.
                var resp = jv.GetEl_CheckData(poleId);
                if (resp.Code < 0)
                {
                    retVal.Result = resp.Code;
                    retVal.ResultInfo = resp.Msg;
                    return retVal;
                }
                var el_checkDatas = resp.Data;
                var checkPoints = new List<DormeTia.Server.CheckPoint>();
                foreach (var el_data in el_checkDatas)
                {
                    checkPoints.Add(el_data.ToCheckPoint());
                }
                retVal.Tag = checkPoints;
                return retVal;
            }
            /// <summary>
            /// 获取电极检测结果
            /// </summary>
            /// <param name="BarcodeId">条码</param>
            /// <returns></returns>
            public RunResult<List<DormeTia.Server.ElectrodeCheckResult>> GetElectrodeCheckResults(string BarcodeId,  AutomationServerConfig server)
            {
                var jv = new JvElectrodeV9(server);
                var retVal = new RunResult<List<DormeTia.Server.ElectrodeCheckResult>>();
                // Same pattern as GetCheckPoints: a code check, then conversion of each record
                // through ToElectrodeCheckResult.
                var resp = jv.GetEl_CheckResult(BarcodeId);
                if (resp.Code < 0)
                {
                    retVal.Result = resp.Code;
                    retVal.ResultInfo = resp.Msg;
                    return retVal;
                }
                var el_checkResults = resp.Data;
                var checkResults = new List<DormeTia.Server.ElectrodeCheckResult>();
                foreach (var el_data in el_checkResults)
                {
                    checkResults.Add(el_data.ToElectrodeCheckResult());
                }
                retVal.Tag = checkResults;
                return retVal;
            }
            /// <summary>
            /// 获取满足条件的电极列表
            /// </summary>
            /// <param name="filter">筛选条件</param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult<List<DormeTia.Server.ElectrodeInformation>> GetElectrodeInfoList(DormeTia.Server.ElectrodeInfoListFilter filter,  AutomationServerConfig server)
            {
                var jv = new JvElectrodeV9(server);
                // The caller's filter is translated into the server-side ElectrodeListFilter
                // before the query.
                var f = new ElectrodeListFilter(filter);
                var retVal = new RunResult<List<DormeTia.Server.ElectrodeInformation>>();
                var resp = jv.GetElectrodeList(f);
                if (resp.Code < 0)
                {
                    retVal.Result = resp.Code;
                    retVal.ResultInfo = resp.Msg;
                    return retVal;
                }
                var elInfos = new List<DormeTia.Server.ElectrodeInformation>();
                var el_vpoles = resp.Data;
                foreach (var el_vpole in el_vpoles)
                {
                    var e = el_vpole;
                    DormeTia.Server.ElectrodeInformation elInfo = null;
                    // Each server record is cloned into a new ElectrodeInformation, starting from
                    // null, through the ref parameter.
                    CloneTool.Clone(e, ref elInfo);
                    elInfos.Add(elInfo);
                }
                retVal.Tag = elInfos;
                return retVal;
            }
            /// <summary>
            /// 测试服务器连接状态
            /// </summary>
            /// <returns></returns>
            public RunResult TestLoginServer(AutomationServerConfig server)
            {
                var jv = new JvElectrodeV9(server);
                // Fetching the server date serves as the connection test.
                ElectroDateResult resp = jv.GetServerDate();
                var retVal = new RunResult();
                if (resp.Code < 0)
                {
                    retVal.Result = resp.Code;
                    retVal.ResultInfo = resp.Msg;
                    return retVal;
                }
                // On success, the Result keeps its default value and the server date as text is
                // returned in ResultInfo.
                retVal.ResultInfo = resp.Data.ToString();
                return retVal;
            }
            /// <summary>
            /// 获取零件检测数据
            /// </summary>
            /// <param name="partId">零件Id</param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult<List<PartCheckData>> GetPartCheckDatas(string partId, AutomationServerConfig server)
            {
                var jv = new JvElectrodeV9(server);
                var retVal = new RunResult<List<PartCheckData>>();
                // Part check records are converted one by one through ToPartCheckData.
                var resp = jv.GetPartCheckData(partId);
                if (resp.Code < 0)
                {
                    retVal.Result = resp.Code;
                    retVal.ResultInfo = resp.Msg;
                    return retVal;
                }
                var el_partCheckDatas = resp.Data;
                var partCheckDatas = new List<PartCheckData>();
                foreach (var el_data in el_partCheckDatas)
                {
                    partCheckDatas.Add(el_data.ToPartCheckData());
                }
                retVal.Tag = partCheckDatas;
                return retVal;
            }
            /// <summary>
            /// 更新零件检测单
            /// </summary>
            /// <param name="bills"></param>
            /// <param name="backgroundWorker"></param>
            /// <param name="server"></param>
            /// <returns></returns>
            public RunResult UpdatePartCheckBill(List<PartCheckDataPacket> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server)
            {
                backgroundWorker?.ReportProgress(10, PubResource.UploadCheckData);

                var jv = new JvElectrodeV9(server);
                // Starts as a default RunResult, so bills with no part check bills return it
                // unchanged.
                var retVal = new RunResult();
                foreach (var bill in bills)
                {
                    // Unlike UpdateCheckBill, each part check bill is uploaded and inserted on its
                    // own. A failure returns after the earlier ones were stored.
                    foreach (var pcb in bill.PartCheckBills)
                    {
                        //检测单数据
                        var dataList = new List<El_CheckData>();
                        //附件
                        var files = new List<FileContent>();
                        var post = new PartCheckDataPostDTO();

                        // post holds a reference to dataList, so the points added below are
                        // included in the insert.
                        post.CheckDatas = dataList;
                        post.El_PartCheckData = new El_PartCheckData(pcb.PartCheckData);
                        // The image path from the part check bill is set on the record after
                        // construction.
                        post.El_PartCheckData.ImagePath = pcb.ImagePath;
                        foreach (var point in pcb.CheckPoints)
                        {
                            dataList.Add(new El_CheckData(point));
                        }
                        files.AddRange(pcb.FileDatas);
                        if (files.Count > 0)
                        {
                            retVal = UploadFiles(files, backgroundWorker, server);
                            if (retVal.Result < 0)
                            {
                                return retVal;
                            }
                        }
                        var resp = jv.InsertEl_PartCheckData(post);
                        if (resp.Code < 0)
                            return new RunResult(resp.Code, resp.Msg);
                        // Overwritten by every insert, so the result of the last part check bill
                        // is what the method returns.
                        retVal = resp.Data;
                    }
                }

                backgroundWorker?.ReportProgress(100, PubResource.UploadCheckData);
                return retVal;
            }
        }

        /// <summary>
        /// Returns a new ServerEntrance on each call; because it has no fields, separate instances
        /// behave alike.
        /// </summary>
        public static GalnoZo.Server.IServerEntrance GetServer()
        {
            return new ServerEntrance();
        }
    }
}
