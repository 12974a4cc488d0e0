/*
 * Declares the operations the client performs against an automation server. It pushes check,
 * coordinate, material, program and part bills, electrode lists, graphic files and raw files. It
 * queries system config, electrode information, check points and results, program bills, MES task
 * info and part check data. Every method takes an AutomationServerConfig naming the target server
 * and returns a RunResult, typed wherever data comes back. The list-taking update and upload
 * methods also receive the caller's BackgroundWorker.
 */
using GalnoZo.Config;
using System.Collections.Generic;
using System.ComponentModel;
using DormeTia;
using DormeTia.Server;
namespace GalnoZo.Server
{
    public interface IServerEntrance
    {
        RunResult UpdateCheckBill(List<CheckDataPacket> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server);

        RunResult UpdateElectrodeCoordinateBill(List<ElectrodeCoordinateBill> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server);
        RunResult UpdateElestrodeList(List<ElectrodeAttribute> electrodes, BackgroundWorker backgroundWorker, AutomationServerConfig server);

        RunResult UpdateElectrodeMaterialBill(List<ElectrodeMaterialBill> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server);

        RunResult UpdateProgramBill(List<ProgramBillPacket> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server);

        RunResult UpdateElectrodeGraphicFiles(List<ElectrodeGraphicFiles> files, BackgroundWorker backgroundWorker, AutomationServerConfig server);

        /// <summary>
        /// Returns the matching ids as a single string rather than a list, keyed by a data type and
        /// a mould id.
        /// </summary>
        RunResult<string> GetMk_MouldResDemandIds(string resDataType, string mouldId, AutomationServerConfig server);

        RunResult<ServerSystemConfig> GetServerSystemConfig(AutomationServerConfig server);

        /// <summary>
        /// Looks up one electrode by its barcode.
        /// </summary>
        RunResult<ElectrodeInformation> GetElectrodeInformationByBarCode(string BarcodeId, AutomationServerConfig server);

        RunResult<List<ElectrodeInformation>> GetElectrodeInfoList(ElectrodeInfoListFilter filter, AutomationServerConfig server);

        RunResult<List<CheckPoint>> GetCheckPoints(string poleId, AutomationServerConfig server);

        RunResult<List<ElectrodeCheckResult>> GetElectrodeCheckResults(string BarcodeId, AutomationServerConfig server);

        /// <summary>
        /// Takes no BackgroundWorker, unlike the list-taking update methods.
        /// </summary>
        RunResult DeleteElectrodeServerData(List<ElectrodeDeleteTarget> electrodes, AutomationServerConfig server);

        RunResult UploadFiles(List<FileContent> files, BackgroundWorker backgroundWorker, AutomationServerConfig server);

        /// <summary>
        /// Reports only success or failure and carries no data.
        /// </summary>
        RunResult TestLoginServer(AutomationServerConfig server);

        RunResult<List<ProgramBill>> GetProgramBills(string BarcodeId, AutomationServerConfig server);
        RunResult UpdateAnnexProgramBill(List<ProgramBillAnnexPacket> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server);

        /// <summary>
        /// The answer comes wrapped in a RunResult, so a failed call is distinct from a false
        /// result.
        /// </summary>
        RunResult<bool> IsExistCheckData(string Resid, AutomationServerConfig server);

        /// <summary>
        /// Two parallel queries by mould id that return the same MESTaskInfo shape, one for tooling
        /// tasks and one for production tasks.
        /// </summary>
        RunResult<List<MESTaskInfo>> GetToolingTaskInfos(string MouldId, AutomationServerConfig server);
        RunResult<List<MESTaskInfo>> GetProductionTaskInfos(string MouldId, AutomationServerConfig server);

        RunResult<List<PartCheckData>> GetPartCheckDatas(string partId, AutomationServerConfig server);
        RunResult UpdatePartCheckBill(List<PartCheckDataPacket> bills, BackgroundWorker backgroundWorker, AutomationServerConfig server);

        /// <summary>
        /// Like GetMk_MouldResDemandIds, returns part list ids for a mould as one string.
        /// </summary>
        RunResult<string> GetPartListIds(string mouldId, AutomationServerConfig server);
        RunResult UpdatePartList(List<PartListRecord> parts, BackgroundWorker backgroundWorker, AutomationServerConfig server);
    }
}
