/*
 * Watches a folder for barcode files and, while automatic mode is on, turns each one into a
 * measurement report through the shared CheckResultHelper. A WinForms timer ticks every 2 s, runs
 * one cycle, and is stopped while the cycle runs. Each cycle takes one barcode file from an
 * in-memory queue, refilling the queue from the configured folder only when it is empty. It then
 * loads the data, draws the report, clears the part, and moves the barcode file into a "Back"
 * subfolder. Files that cannot be moved are remembered so they are not queued again, and status
 * text goes out through RunChange.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ValvaNia.Utils;

namespace ValvaNia.ElectrodeCheckPoint
{
    public class AutoRunResultHelper
    {
        /// <summary>
        /// Shared with the manual UI; its IsAutomatic flag decides whether the polling loop keeps
        /// running.
        /// </summary>
        private CheckResultHelper _checkResultHelper;
        public AutoRunResultHelper(CheckResultHelper checkResultHelper)
        {
            _checkResultHelper = checkResultHelper;
        }

        private Timer timer;
        public event EventHandler RunChange;
        public void Run()
        {

            // Stopping first means repeated Run calls leave only one live timer; the queue is
            // rebuilt, but failedBackFiles keeps its entries across runs.
            Stop();

            timer = new Timer();
            timer.Tick += new EventHandler(Timer_Elapsed);
            // The timer is stopped during each cycle, so the 2000 ms is counted from the end of
            // one cycle to the start of the next.
            timer.Interval = 2000;
            timer.Enabled = false;
            timer.Start();
            fileDatas = new List<FileInfo>();
        }
        private List<FileInfo> fileDatas;
        /// <summary>
        /// 已出报告但未能移至备份文件夹的条码文件（路径与修改时间）
        /// </summary>
        private HashSet<string> failedBackFiles = new HashSet<string>();
        private void Timer_Elapsed(object sender, EventArgs e)
        {
            try
            {

                // Stopping before the work keeps a long cycle from being entered again by a later
                // tick on the UI thread.
                timer.Stop();
                if (_checkResultHelper.IsAutomatic)
                {
                    main();
                }
            }
            catch (Exception) { }
            finally
            {
                // Clearing IsAutomatic ends the loop after the current cycle, because the timer is
                // not restarted; exceptions from the cycle are swallowed here.
                if (_checkResultHelper.IsAutomatic)
                {
                    timer.Start();
                }
            }
        }
        public void Stop()
        {
            try
            {
                if (timer != null)
                {
                    timer.Enabled = false;
                    timer.Dispose();
                    timer = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + ex.StackTrace, ToolsRes.Error, MessageBoxButtons.OK,
                             MessageBoxIcon.Error);
            }
        }

        private void main()
        {
            try
            {
                // With no barcode file there is nothing to move, so the cycle ends here.
                if (!GetBarids())
                {
                    return;
                }
                SetRunChanged(curFileData.Name + ElectrodeCheckPointRes.Generating_the_measurement_report);
                var result = _checkResultHelper.GetData(curFileData.Name);
                // A result above -1 counts as success, so the drawing is made and the part closed;
                // otherwise only the message is shown.
                if (result.Result > -1)
                {
                    _checkResultHelper.ToDrawing();
                    _checkResultHelper.ClearPrt();
                }
                else
                    _checkResultHelper.ShowMsn(result.ResultInfo, false);
            }
            catch (Exception ex)
            {
                _checkResultHelper.ShowMsn("AutoRunResultHelper Main " + ex.Message + ex.StackTrace, true);

            }
            // Runs after success, failure or a caught exception, so a barcode is processed once
            // and not retried every tick.
            RemoveFileToBack();
        }

        FileInfo curFileData;
        private bool GetBarids()
        {
            // The folder is read again only when the queue is empty.
            if (GetCurBarid())
            {
                return true;
            }
            string pathCfg = _checkResultHelper.ResultConfig.ReadThePathOfTheMeasuredBarcode;
            // GetFiles lists only the top level, so files already moved into the Back subfolder
            // are not seen.
            List<string> fileDirs = Directory.GetFiles(pathCfg).ToList<string>();
            if (fileDirs.Count < 1)
            {
                return false;
            }
            foreach (var file in fileDirs)
            {
                FileInfo fInfo = new FileInfo(file);
                // Only names with no extension and no hyphen are queued; for example "123456" is
                // taken, but "123456.txt" and "A-1" are skipped.
                if (!string.IsNullOrEmpty(fInfo.Extension) || fInfo.Name.Contains("-")) continue;
                // A file whose report was already made but could not be moved is not queued again.
                if (failedBackFiles.Contains(BackKey(fInfo))) continue;
                fileDatas.Add(fInfo);
            }
            return GetCurBarid();
        }

        private bool GetCurBarid()
        {
            if (fileDatas.Count < 1)
            {
                SetRunChanged(ToolsRes.Running_automatically_Waiting_for_the_measured_electrodes);
                return false;
            }
            // The front entry is taken and removed, so files are handled in the order GetFiles
            // returned them.
            curFileData = fileDatas[0];
            fileDatas.RemoveAt(0);
            return true;
        }

        /// <summary>
        /// 移动文件到备份位置
        /// </summary>
        private void RemoveFileToBack()
        {
            try
            {
                string dirBack = Path.Combine(_checkResultHelper.ResultConfig.ReadThePathOfTheMeasuredBarcode, "Back");
                if (!Directory.Exists(dirBack))
                {
                    Directory.CreateDirectory(dirBack);
                }
                // The name becomes a 14-digit local timestamp, a hyphen, then the original name;
                // an existing file with that name is deleted first.
                string fileBack = Path.Combine(dirBack, DateTime.Now.ToString("yyyyMMddHHmmss") + "-" + curFileData.Name);
                if (File.Exists(fileBack))
                {
                    File.Delete(fileBack);
                }
                curFileData.MoveTo(fileBack);
                // Cleared only after a successful move; on failure it stays set so the catch block
                // can record it.
                curFileData = null;


            }
            catch (Exception e)
            {
                PubTools.WriteNXLog("自动出检测报告RemoveFileToBack " + e.Message + e.StackTrace);
                if (curFileData != null)
                {
                    failedBackFiles.Add(BackKey(curFileData));
                }
            }
        }

        private static string BackKey(FileInfo fileInfo)
        {
            // Includes the write time, so a failed file that is later rewritten gets a new key and
            // is queued again.
            return fileInfo.FullName + "|" + fileInfo.LastWriteTimeUtc.Ticks;
        }

        /// <summary>
        /// 设置运行状态
        /// </summary>
        /// <param name="msg"></param>
        private void SetRunChanged(string msg)
        {
            // Raised synchronously on the caller's thread with the status text.
            if (RunChange != null)
                RunChange(this, new ResultEventArgs(msg));
        }

        /// <summary>
        /// 消息事件处理
        /// </summary>
        public class ResultEventArgs : EventArgs
        {
            /// <summary>
            /// 消息内容 
            /// </summary>
            public string Msg { get; set; }

            public ResultEventArgs(string msg)
            {
                Msg = msg;
            }
        }
    }
}
