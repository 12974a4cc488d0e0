/*
 * Defines the contract between the client and an automation server. Update methods send lists of
 * bills, electrodes or files and take a BackgroundWorker alongside them, while query methods
 * return their data wrapped in a generic RunResult. Every method receives the target server
 * configuration as its last argument, so the interface itself carries no connection state and each
 * call names the server it addresses.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DormeTia.Server;

namespace GalnoZo.Server
{
    public interface IServerEntrance
    {
        /// <summary>
        /// The batch update methods share one shape: the list to send, the BackgroundWorker passed
        /// with it, then the server. Each returns a non-generic RunResult.
        /// </summary>
        RunResult UpdateCheckBill(List<CheckDataPacket> bills, BackgroundWorker backgroundWorker, Config.AutomationServerConfig server);
        RunResult UpdateElectrodeCoordinateBill(List<ElectrodeCoordinateBill> bills, BackgroundWorker backgroundWorker, Config.AutomationServerConfig server);
        RunResult UpdateElestrodeList(List<DormeTia.ElectrodeAttribute> electrodes, BackgroundWorker backgroundWorker, Config.AutomationServerConfig server);
        RunResult UpdateElectrodeMaterialBill(List<ElectrodeMaterialBill> bills, BackgroundWorker backgroundWorker, Config.AutomationServerConfig server);
        RunResult UpdateProgramBill(List<ProgramBillPacket> bills, BackgroundWorker backgroundWorker, Config.AutomationServerConfig server);
        RunResult UpdateElectrodeGraphicFiles(List<ElectrodeGraphicFiles> files, BackgroundWorker backgroundWorker, Config.AutomationServerConfig server);
        RunResult<string> GetMk_MouldResDemandIds(string resDataType, string mouldId, Config.AutomationServerConfig server);
        RunResult<ServerSystemConfig> GetServerSystemConfig(Config.AutomationServerConfig server);
        RunResult<ElectrodeInformation> GetElectrodeInformationByBarCode(string BarcodeId, Config.AutomationServerConfig server);
        RunResult<List<ElectrodeInformation>> GetElectrodeInfoList(ElectrodeInfoListFilter filter, Config.AutomationServerConfig server);

        RunResult<List<CheckPoint>> GetCheckPoints(string poleId, GalnoZo.Config.AutomationServerConfig server);
        RunResult<List<ElectrodeCheckResult>> GetElectrodeCheckResults(string BarcodeId, GalnoZo.Config.AutomationServerConfig server);


        RunResult UploadFiles(List<FileContent> files, BackgroundWorker backgroundWorker, Config.AutomationServerConfig server);
        /// <summary>
        /// Takes only the server configuration, with no payload or worker.
        /// </summary>
        RunResult TestLoginServer(Config.AutomationServerConfig server);



        RunResult<List<PartCheckData>> GetPartCheckDatas(string partId, GalnoZo.Config.AutomationServerConfig server);



        /// <summary>
        /// Part check bills use the same batch-update shape as the check bills above.
        /// </summary>
        RunResult UpdatePartCheckBill(List<PartCheckDataPacket> bills, BackgroundWorker backgroundWorker, Config.AutomationServerConfig server);
    }
}
