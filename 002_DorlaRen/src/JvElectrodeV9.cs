/*
 * Exposes the automation server's endpoints as typed methods, each a one-line call on a single
 * HttpHelperAutomation built from the given server config. Reads by key go through HttpGet with
 * parameters appended to the path exactly as given, without URL encoding. Writes and filtered
 * queries go through HttpPost with the argument serialized as JSON, and both kinds return a
 * BaseResponseDto whose Code is 200 or -1. The two multipart upload methods return a RunResult
 * instead, and every call logs in anew.
 */
using Ent.ElectrodeAutoSql;
using EvlaLio.Dtos.SystemDocking.AutoMationDocking;
using GalnoZo;
using GalnoZo.Config;
using JvCommon.Http;
using System.Collections.Generic;

namespace DorlaRen
{
    public class JvElectrodeV9
    {
        /// <summary>
        /// Holds the base address and credentials; every endpoint method shares this one instance.
        /// </summary>
        private HttpHelperAutomation hha;

        public JvElectrodeV9(AutomationServerConfig server)
        {
            hha = new HttpHelperAutomation(server);
        }
        public BaseResponseDto<RunResult> CreateMould(ImportToolingDTO data)
        {
            // Uses the adaptor route rather than ElectrodeAuto; the ImportToolingDTO is posted as
            // the JSON body.
            return hha.HttpPost<RunResult>("/api/adaptor/import_tooling", data);
        }
        public BaseResponseDto<RunResult> DeleteElectorComponent(DelCoordinatePostDTO data)
        {
            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/DeleteElectorComponent", data);
        }
        public BaseResponseDto<List<El_vPoleInfoAndMouldRes>> GetElectrodeList(ElectrodeListFilter Filter)
        {
            // Filtering is done by posting the filter object as JSON, not through the query
            // string.
            return hha.HttpPost<List<El_vPoleInfoAndMouldRes>>("/api/ElectrodeAuto/GetElectrodeList", Filter);
        }

        public BaseResponseDto<List<El_CheckData>> GetEl_CheckData(string PoleId)
        {
            return hha.HttpGet<List<El_CheckData>>("/api/ElectrodeAuto/GetEl_CheckData?PoleId=" + PoleId);
        }

        public BaseResponseDto<List<El_CheckResult>> GetEl_CheckResult(string BarcodeId)
        {
            return hha.HttpGet<List<El_CheckResult>>("/api/ElectrodeAuto/GetEl_CheckResult?BarcodeId=" + BarcodeId);

        }

        public BaseResponseDto<El_PoleInfo> GetEl_PoleInfo(string BarcodeId)
        {
            return hha.HttpGet<El_PoleInfo>("/api/ElectrodeAuto/GetEl_PoleInfo?BarcodeId=" + BarcodeId);
        }

        public BaseResponseDto<bool> GetIsCheckData(string PoleId)
        {
            return hha.HttpGet<bool>("/api/ElectrodeAuto/GetIsCheckData?PoleId=" + PoleId);
        }

        public BaseResponseDto<List<Mk_MouldRes>> GetMk_MouldRes(string ResDataType, string MouldId)
        {
            // Two query parameters, ResDataType then MouldId, built with string interpolation.
            return hha.HttpGet<List<Mk_MouldRes>>($"/api/ElectrodeAuto/GetMk_MouldRes?ResDataType={ResDataType}&MouldId={MouldId}");
        }

        public BaseResponseDto<Mk_MouldRes> GetMk_MouldResById(string ResId)
        {
            return hha.HttpGet<Mk_MouldRes>("/api/ElectrodeAuto/GetMk_MouldResById?ResId=" + ResId);
        }
        public BaseResponseDto<ProgramBillDTO> GetNewProgram()
        {
            return hha.HttpGet<ProgramBillDTO>("/api/Program/GetNewProgram");
        }

        public BaseResponseDto<List<El_PartCheckData>> GetPartCheckData(string PartId)
        {
            return hha.HttpGet<List<El_PartCheckData>>("/api/ElectrodeAuto/GetPartCheckData?PartId=" + PartId);
        }

        public BaseResponseDto<List<El_PartCheckResult>> GetPartCheckResult(string Keyword)
        {
            return hha.HttpGet<List<El_PartCheckResult>>("/api/ElectrodeAuto/GetPartCheckResult?Keyword=" + Keyword);
        }

        public BaseResponseDto<List<Nc_Program>> GetProgram(ProgramQueryDTO data)
        {
            return hha.HttpPost<List<Nc_Program>>("/api/Program/GetProgram", data);
        }
        public BaseResponseDto<RunResult<ProgramBillDTO>> GetProgramBillByResId(string ResId)
        {
            // Data nests a RunResult that carries a ProgramBillDTO, so callers check the outer
            // Code and then the inner RunResult.
            return hha.HttpGet<RunResult<ProgramBillDTO>>("/api/Program/GetProgramBillByResId?ResId=" + ResId);
        }
        public BaseResponseDto<List<Nc_Program>> GetProgramByResId(ProgramByResIdDTO data)
        {
            return hha.HttpPost<List<Nc_Program>>("/api/Program/GetProgramByResId", data);
        }
        public BaseResponseDto<ProgramBillDTO> GetProgramObject(string BillId)
        {
            return hha.HttpGet<ProgramBillDTO>("/api/Program/GetProgramObject?BillId=" + BillId);
        }

        public BaseResponseDto<RunResult> InsertEl_CheckData(List<El_CheckData> El_CheckDatas)
        {
            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/InsertEl_CheckData", El_CheckDatas);

        }

        public BaseResponseDto<RunResult> InsertEl_PartCheckData(PartCheckDataPostDTO data)
        {
            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/InsertEl_PartCheckData", data);

        }

        public BaseResponseDto<bool> IsJvWebServiceExistMouldId(string MouldId)
        {
            // Calls the item endpoint, passing MouldId as the ItemId parameter.
            return hha.HttpGet<bool>("/api/item/IsExistItemId?ItemId=" + MouldId);
        }

        public BaseResponseDto<RunResult> SaveData(List<Mk_MouldRes> Mk_MouldRess)
        {
            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/SaveData", Mk_MouldRess);
        }


        public BaseResponseDto<RunResult> SaveDataAndDemand(ElectrodeBomCoordPostDTO data)
        {
            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/SaveDataAndDemand", data);
        }

        public BaseResponseDto<RunResult> SaveEl_PoleInfo(List<El_PoleInfo> mr)
        {
            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/SaveEl_PoleInfo", mr);
        }
        public BaseResponseDto<object> SaveProgram(ProgramBillDTO Program)
        {
            // Data is typed as object, so Json.NET fills it with its generic token types rather
            // than a DTO.
            return hha.HttpPost<object>("/api/Program/SaveProgram", Program);
        }
        public BaseResponseDto<RunResult<SubmitPoleDemandResult>> SaveSubmitPoleDemand(SubmitPoleDemandData SubmitPoleDemandData)
        {
            return hha.HttpPost<RunResult<SubmitPoleDemandResult>>("/api/ElectrodeAuto/SaveSubmitPoleDemand", SubmitPoleDemandData);
        }

        public BaseResponseDto<RunResult> SaveUpdateDataByNxTool(List<Mk_MouldRes> Mk_MouldRess)
        {
            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/SaveUpdateDataByNxTool", Mk_MouldRess);
        }

        public BaseResponseDto<El_vPoleInfoAndMouldRes> SelectEl_PoleInfoByBarCode(string BarcodeId)
        {
            return hha.HttpGet<El_vPoleInfoAndMouldRes>("/api/ElectrodeAuto/SelectEl_PoleInfoByBarCode?BarcodeId=" + BarcodeId);
        }

        public BaseResponseDto<RunResult> UpdateEl_vPoleInfoAndMouldRes(List<El_vPoleInfoAndMouldRes> el)
        {
            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/UpdateEl_vPoleInfoAndMouldRes", el);
        }
        public BaseResponseDto<RunResult> UpdateIsWMS(PoleInfoPostDTO data)
        {

            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/UpdateIsWMS", data);

        }
        public BaseResponseDto<bool> UpdateMk_MouldResCheck(List<Mk_MouldRes> Mk_MouldRess)
        {
            // Unlike most update calls here, Data is a bool rather than a RunResult.
            return hha.HttpPost<bool>("/api/ElectrodeAuto/UpdateMk_MouldResCheck", Mk_MouldRess);
        }
        public BaseResponseDto<RunResult> UpdateMk_MouldResComponentsMates(List<Mk_MouldRes> Mk_MouldRess)
        {
            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/UpdateMk_MouldResComponentsMates", Mk_MouldRess);
        }

        public BaseResponseDto<bool> UpdateMk_MouldResNcProgram(string ResId, string Design)
        {
            // An update issued as a GET, with ResId and Design passed in the query string.
            return hha.HttpGet<bool>($"/api/ElectrodeAuto/UpdateMk_MouldResNcProgram?ResId={ResId}&Design={Design}");
        }

        public BaseResponseDto<RunResult> UpdateRFID(string BarcodeId, string RFID)
        {
            // Also an update sent as a GET; BarcodeId and RFID go in the query string.
            return hha.HttpGet<RunResult>($"/api/ElectrodeAuto/UpdateRFID?BarcodeId={BarcodeId}&RFID={RFID}");
        }
        public BaseResponseDto<RunResult> UpdateState(ProgramUpdateStateDTO data)
        {
            return hha.HttpPost<RunResult>("/api/Program/UpdateState", data);
        }

        public BaseResponseDto<RunResult> InsertEl_Coordinate(List<El_Coordinate> El_Coordinates)
        {
            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/InsertEl_Coordinate", El_Coordinates);

        }

        public BaseResponseDto<List<El_SystemConfig>> GetEl_SystemConfig()
        {
            return hha.HttpGet<List<El_SystemConfig>>("/api/config/GetEl_SystemConfig");
        }

        public BaseResponseDto<System.DateTime> GetServerDate()
        {
            // Data is deserialized as a DateTime from the JSON value of the reply.
            return hha.HttpGet<System.DateTime>("/api/config/GetServerDate");
        }

        public RunResult UploadMultipleFiles(List<UploadFileDataDTO> filePaths)
        {
            // Sends all files in one multipart post and returns the RunResult directly rather than
            // a BaseResponseDto.
            return hha.UploadMultipleFiles("/api/FilePost/UploadMultipleFiles", filePaths);
        }
        public RunResult UploadFile(UploadFileDataDTO filePath)
        {
            // Posts to the shard endpoint; the helper splits the file into 10485760-byte pieces
            // and returns the last shard's RunResult or the first negative one.
            return hha.UploadFile("/api/FilePost/UploadFileShard", filePath);
        }

        public BaseResponseDto<RunResult> UploadingFile(Base64UploadImageDTO data)
        {
            // Unlike the two methods above, sends a Base64UploadImageDTO as a plain JSON body
            // through HttpPost.
            return hha.HttpPost<RunResult>("/api/FilePost/UploadingFile", data);
        }

        public BaseResponseDto<List<HttpFileInfoDTO>> GetFileList(HttpFileDownDTO data)
        {
            return hha.HttpPost<List<HttpFileInfoDTO>>("/api/FilePost/GetFileList", data);
        }

        public BaseResponseDto<RunResult> DeleteFile(HttpFileDownDTO data)
        {
            return hha.HttpPost<RunResult>("/api/FilePost/DeleteFile", data);
        }

        public BaseResponseDto<List<string>> GetElectorComponent(string PoleId)
        {
            return hha.HttpGet<List<string>>("/api/ElectrodeAuto/GetElectorComponent?PoleId=" + PoleId);
        }

        public BaseResponseDto<RunResult> DeleteElectrodeDetection(DelElectrodeDetectionPostDTO data)
        {
            return hha.HttpPost<RunResult>("/api/ElectrodeAuto/DeleteElectrodeDetection", data);
        }

        public BaseResponseDto<PagedData<ProductionTaskInfoOutputDTO>> ListProductionTaskInfo(ProductionTaskPagedQueryDTO data)
        {
            // The query DTO is posted as JSON, and Data holds a PagedData of task info rows.
            return hha.HttpPost<PagedData<ProductionTaskInfoOutputDTO>>("/api/ProductionTask/ListProductionTaskInfo", data);
        }

        public BaseResponseDto<PagedData<ProductionTaskInfoOutputDTO>> ListToolingRelatedProjectTaskInfo(ToolingRelatedProjectTaskPagedQueryDTO data)
        {
            // Returns the same PagedData shape as ListProductionTaskInfo but posts a
            // tooling-related query to its own endpoint.
            return hha.HttpPost<PagedData<ProductionTaskInfoOutputDTO>>("/api/ProductionTask/ListToolingRelatedProjectTaskInfo", data);
        }

    }


}
