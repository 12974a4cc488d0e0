/*
 * Uploads a bundle of electrode, measurement, program and file data to the automation server on a
 * BackgroundWorker thread. UploadBills builds a fresh worker through PrepareBackgroundWorker,
 * hooks a completion handler and starts the worker with the UploadData. worker_DoWork then sends
 * each non-null part of that data through ServerEntrance in a fixed order, using the server config
 * read once in the constructor. A failed part does not stop the later ones. Their messages are
 * gathered and joined into the worker result, which the completion handler logs and shows in a
 * warning box.
 */
using System.ComponentModel;
using ValvaNia.Utils.Data;
using ValvaNia.PublicForm;
using ValvaNia.Upload;
using GalnoZo;
using GalnoZo.Config;
using ValvaNia.Utils;
using GalnoZo.Server;
using System.Collections.Generic;
using ServerEntrance = GalnoZo.Server.Server.ServerEntrance;

namespace ValvaNia.Upload
{
    /// <summary>
    /// 上传BOM的管理类
    /// </summary>
    public class UploadManager
    {
        /// <summary>
        /// Replaced by a new worker on each UploadBills call, so the completion handler attached
        /// there belongs to that one run only.
        /// </summary>
        private BackgroundWorker m_Worker;

        private AutomationServerConfig m_AutomationServerConfig;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UploadManager()
        {
            m_AutomationServerConfig = ConfigData.Config.DefaultAutomationServerConfig;
        }

        /// <summary>
        /// 上传主方法。
        /// </summary>
        /// <param name="data"></param>
        public void UploadBills(UploadData data)
        {
            PrepareBackgroundWorker();
            // Attached after PrepareBackgroundWorker so it lands on the new worker.
            // BackgroundWorker raises this event on the synchronization context that called
            // RunWorkerAsync, which is why the message box can be shown here directly.
            m_Worker.RunWorkerCompleted += (sender, e) =>
            {
                // An exception from DoWork takes precedence and is shown by its innermost message.
                // A cancelled run shows nothing. Otherwise the result is the joined failure text,
                // which is null when every upload succeeded.
                string info = e.Error != null
                    ? e.Error.GetBaseException().Message
                    : (e.Cancelled ? null : e.Result as string);
                if (!string.IsNullOrWhiteSpace(info))
                {
                    PubTools.WriteNXLog(info);
                    System.Windows.Forms.MessageBox.Show(info, ToolsRes.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            };
            // data reaches worker_DoWork as e.Argument on a pool thread, and this call returns at
            // once.
            m_Worker.RunWorkerAsync(data);
        }
        /// <summary>
        /// 上传的BackgroundWorker设定，显示上传进度使用。
        /// </summary>
        private void PrepareBackgroundWorker()
        {
            m_Worker = new BackgroundWorker();
            // Without WorkerReportsProgress, calling ReportProgress on this worker throws
            // InvalidOperationException. The worker is passed to every ServerEntrance upload call.
            m_Worker.WorkerReportsProgress = true;
            m_Worker.WorkerSupportsCancellation = true;
            m_Worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            ProgressManager.SetBackgroundWorker(m_Worker, "Uploading");
        }

        /// <summary>
        /// Runs on the worker thread. A null argument uploads nothing and leaves Result null. Any
        /// exception thrown here skips the remaining uploads and reaches the completion handler as
        /// e.Error.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Collects one message per failed section; a RunResult.Result of zero or more counts
            // as success.
            List<string> list_result= new List<string>();

            BackgroundWorker worker = sender as BackgroundWorker;
            if (e.Argument != null)
            {
                RunResult result = new RunResult();
                UploadData data = e.Argument as UploadData;
                //上传BOM
                if (data.ElectrodePropertys != null)
                {
                    // Sections run one after another in this order, and a failed one is recorded
                    // but does not stop the next.
                    result = ServerEntrance.UpdateElestrodeList(data.ElectrodePropertys, worker, m_AutomationServerConfig);
                    if (result.Result < 0)
                    {
                        list_result.Add(ToolsRes.The_upload_of_the_electrode_BOM_failed + result.ResultInfo);
                    }
                }
                //上传坐标
                if (data.ElectrodeCoordinates != null)
                {
                    result = ServerEntrance.UpdateElectrodeCoordinateBill(data.ElectrodeCoordinates, worker, m_AutomationServerConfig);
                    if (result.Result < 0)
                    {
                        list_result.Add(ToolsRes.The_coordinate_upload_failed + result.ResultInfo);
                    }
                }
                //上传电极测量点
                if (data.CheckDataPackets != null)
                {
                    result = ServerEntrance.UpdateCheckBill(data.CheckDataPackets, worker, m_AutomationServerConfig);
                    if (result.Result < 0)
                    {
                        // The message names only the first packet's electrode id, so on a failed
                        // upload this list must hold at least one packet.
                        list_result.Add(ToolsRes.Measurement_point_upload_failed + data.CheckDataPackets[0].Electorde_ID + result.ResultInfo);
                    }
                }
                //上传工件测量点
                if (data.PartCheckDataPackets != null)
                {
                    result = ServerEntrance.UpdatePartCheckBill(data.PartCheckDataPackets, worker, m_AutomationServerConfig);
                    if (result.Result < 0)
                    {
                        list_result.Add(ToolsRes.Measurement_point_upload_failed + data.PartCheckDataPackets[0].Part_ID + result.ResultInfo);
                    }
                }
                //上传材料BOM
                if (data.ElectrodeMaterialBills != null)
                {
                    result = ServerEntrance.UpdateElectrodeMaterialBill(data.ElectrodeMaterialBills, worker, m_AutomationServerConfig);
                    if (result.Result < 0)
                    {
                        list_result.Add(ToolsRes.The_upload_of_the_bill_of_materials_failed + result.ResultInfo);
                    }
                    else
                    {
                        // Uploaded is set on the caller's UploadData object, and only by a
                        // successful material bill upload; no other section touches it.
                        data.Uploaded = true;
                    }
                }
                if (data.ProgramBillPackets != null)
                {
                    result = ServerEntrance.UpdateProgramBill(data.ProgramBillPackets, worker, m_AutomationServerConfig);
                    if (result.Result < 0)
                    {
                        list_result.Add(ToolsRes.The_NC_program_list_upload_failed + data.ProgramBillPackets[0].ResId + result.ResultInfo);
                    }
                }
                //上传程序单PDF附件
                if (data.ProgramBillAnnexPackets != null)
                {
                    result = ServerEntrance.UpdateAnnexProgramBill(data.ProgramBillAnnexPackets, worker, m_AutomationServerConfig);
                    if (result.Result < 0)
                    {
                        list_result.Add(ToolsRes.The_upload_of_the_NC_program_sheet_PDF_attachment_failed + data.ProgramBillAnnexPackets[0].ResId + result.ResultInfo);
                    }
                }
                //上传附件
                if (data.Files != null)
                {
                    result = ServerEntrance.UpdateElectrodeGraphicFiles(data.Files, worker, m_AutomationServerConfig);
                    if (result.Result < 0)
                    {
                        list_result.Add(ToolsRes.The_upload_of_the_graphic_file_failed + result.ResultInfo);
                    }
                }

                if (data.FileDatas != null)
                {
                    result = ServerEntrance.UploadFiles(data.FileDatas, worker, m_AutomationServerConfig);
                    if (result.Result < 0)
                    {
                        // A failure here reuses the graphic file message, so it reads the same as
                        // a failure of the Files section.
                        list_result.Add(ToolsRes.The_upload_of_the_graphic_file_failed + result.ResultInfo);
                    }
                }
            }
            if (list_result.Count > 0)
            {
                // Two failures, say BOM and coordinates, give two lines of text. With no failure,
                // Result stays null and nothing is shown.
                e.Result = string.Join(System.Environment.NewLine, list_result);
            }
        }
    }
}
