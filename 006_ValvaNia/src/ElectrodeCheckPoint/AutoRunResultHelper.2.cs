/*
 * Polls a folder every two seconds through a WinForms timer and, while CheckResultHelper is in
 * automatic mode, handles one file per tick: it asks the helper for that file's data, makes the
 * drawing report when the result is not negative, then moves the file into a "Back" subfolder. Run
 * discards any earlier timer, starts a new one and begins with an empty queue. Each tick stops the
 * timer, does its work and restarts the timer only if automatic mode is still on. Status text
 * reaches subscribers through RunChange. Files that could not be moved are remembered so they are
 * not queued again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeCheckPoint
{
    /// <summary>
    /// 自动出检测报告帮助类
    /// </summary>
    public class AutoRunResultHelper
    {
        /// <summary>
        /// 检测报告
        /// </summary>
        private CheckResultHelper _Result_Data;
        /// <summary>
        /// 自动执行报告计时器
        /// <para>每2秒执行一次自动报表</para>
        /// </summary>
        private System.Windows.Forms.Timer timer_Auto_Run_Result = null;
        /// <summary>
        /// 自动出报告刀路
        /// </summary>
        private List<FileInfo> threeDControlModels;
        /// <summary>
        /// 读取刀路
        /// </summary>
        private FileInfo file_ThreeDControlModel = null;
        /// <summary>
        /// 已出报告但未能移至备份文件夹的刀路（路径与修改时间）
        /// </summary>
        private HashSet<string> failedBackFiles = new HashSet<string>();

        /// <summary>
        /// Raised with a ResultEventArgs whose Msg holds the current status text.
        /// </summary>
        public event EventHandler RunChange;

        /// <summary>
        /// 运行状态注册事件参数
        /// </summary>
        public class ResultEventArgs : EventArgs
        {
            public string Msg { get; set; }

            public ResultEventArgs(string msg)
            {
                this.Msg = msg;
            }
        }

        public AutoRunResultHelper(CheckResultHelper checkResultHelper)
        {
            this._Result_Data = checkResultHelper;
        }

        public void Run()
        {
            Stop();
            timer_Auto_Run_Result = new System.Windows.Forms.Timer();
            timer_Auto_Run_Result.Tick += timer_Auto_Run_Result_Tick;
            timer_Auto_Run_Result.Interval = 2000;
            // Start on the next line enables the timer anyway, so the first tick comes about 2000
            // ms after Run.
            timer_Auto_Run_Result.Enabled = false;
            // The queue is set after Start, which still works because a WinForms timer ticks on
            // the UI thread only once Run has returned.
            timer_Auto_Run_Result.Start();
            //初始化自动出报告刀路
            this.threeDControlModels = new List<FileInfo>();
        }

        private void timer_Auto_Run_Result_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping first means the two-second wait counts from the end of the work, not
                // from the previous tick.
                this.timer_Auto_Run_Result.Stop();
                if (this._Result_Data.IsAutomatic)
                {
                    AutoRunLoop();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // If automatic mode was turned off, the timer stays stopped and only a new Run
                // starts polling again.
                if (this._Result_Data.IsAutomatic)
                {
                    this.timer_Auto_Run_Result.Start();
                }
            }
        }

        public void Stop()
        {
            try
            {
                if (timer_Auto_Run_Result != null)
                {
                    timer_Auto_Run_Result.Enabled = false;
                    timer_Auto_Run_Result.Dispose();
                    // Clearing the field lets Stop be called repeatedly and lets Run build a fresh
                    // timer.
                    timer_Auto_Run_Result = null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, ValvaNia.Utils.ToolsRes.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void AutoRunLoop()
        {
            try
            {
                // On true, file_ThreeDControlModel holds the file just taken from the queue.
                if (!HadDrawingReport())
                {
                    return;
                }
                Output_ElectrodeData_To_Sheet(this.file_ThreeDControlModel.Name + ElectrodeCheckPointRes.Generating_the_measurement_report);
                var runInfo = this._Result_Data.GetData(this.file_ThreeDControlModel.Name);
                // Any result of 0 or above counts as success; negative results are only shown as a
                // message.
                if (runInfo.Result > -1)
                {
                    this._Result_Data.ToDrawing();
                    this._Result_Data.ClearPrt();
                }
                else
                {
                    this._Result_Data.ShowMsn(runInfo.ResultInfo, false);
                }
            }
            catch (Exception ex)
            {
                this._Result_Data.ShowMsn("AutoRunResultHelper Main " + ex.Message, true);
            }
            // Runs after success, after a failed result and after an exception, so a file is moved
            // out of the folder even when its report failed. It is skipped only when no file was
            // taken.
            RemoveFileToBack();
        }
        /// <summary>
        /// 是否存在生成报表的数据
        /// </summary>
        /// <returns>存在返回true，不存在返回false</returns>
        private bool HadDrawingReport()
        {
            // The folder is scanned again only once the queue is empty.
            if (HadFile())
            {
                return true;
            }
            var measurement_Needle_Path = this._Result_Data.ResultConfig.ReadThePathOfTheMeasuredBarcode;
            List<string> measurement_Files = Directory.GetFiles(measurement_Needle_Path).ToList();
            if (measurement_Files.Count < 1)//无待打印的条目,继续获取下一条
            {
                return false;
            }
            foreach (string file in measurement_Files)
            {
                FileInfo fileInfo = new FileInfo(file);
                // Only files with no extension and no "-" in the name are queued: "E123" is taken,
                // while "E123.txt" and "E-123" are skipped.
                if (!string.IsNullOrEmpty(fileInfo.Extension) || fileInfo.Name.Contains("-"))
                {
                    continue;
                }
                // A file whose report was already made but could not be moved is not queued again.
                if (failedBackFiles.Contains(BackKey(fileInfo)))
                {
                    continue;
                }
                threeDControlModels.Add(fileInfo);
            }
            return HadFile();
        }

        private bool HadFile()
        {
            if (this.threeDControlModels.Count < 1)
            {
                Output_ElectrodeData_To_Sheet(ValvaNia.Utils.ToolsRes.Running_automatically_Waiting_for_the_measured_electrodes);
                return false;
            }
            // Files are handled first in, first out, in the order Directory.GetFiles returned
            // them.
            this.file_ThreeDControlModel = this.threeDControlModels[0];
            threeDControlModels.RemoveAt(0);
            return true;
        }

        /// <summary>
        /// 移动刀路文件至备份文件夹
        /// </summary>
        private void RemoveFileToBack()
        {
            try
            {
                string back = Path.Combine(this._Result_Data.ResultConfig.ReadThePathOfTheMeasuredBarcode, "Back");
                if (!Directory.Exists(back))
                {
                    Directory.CreateDirectory(back);
                }
                //防止文件名相同无法移动文件，给文件名加上时间后再移动
                var bakFileName = Path.Combine(back, DateTime.Now.ToString("yyyyMMddHHmmss") + "-" + this.file_ThreeDControlModel.Name);
                // The stamp only goes down to seconds, so a second file of the same name moved
                // within the same second replaces the earlier backup.
                if (File.Exists(bakFileName))
                {
                    File.Delete(bakFileName);
                }
                this.file_ThreeDControlModel.MoveTo(bakFileName);
                // Cleared only after a successful move, so the catch below can still record the
                // file.
                this.file_ThreeDControlModel = null;
            }
            catch (Exception ex)
            {
                ValvaNia.Utils.PubTools.WriteNXLog("自动出检测报告RemoveFileToBack " + ex.Message);
                if (this.file_ThreeDControlModel != null)
                {
                    // Because the key holds the write time, a file that is rewritten later gets a
                    // new key and is queued again.
                    this.failedBackFiles.Add(BackKey(this.file_ThreeDControlModel));
                }
            }
        }

        private static string BackKey(FileInfo fileInfo)
        {
            // The key is the full path plus the last write time in UTC ticks, joined by "|".
            return fileInfo.FullName + "|" + fileInfo.LastWriteTimeUtc.Ticks;
        }

        /// <summary>
        /// 输出当前运行状态
        /// </summary>
        private void Output_ElectrodeData_To_Sheet(string msg)
        {
            // With no subscriber, nothing happens.
            this.RunChange?.Invoke(this, new ResultEventArgs(msg));
        }
    }
}
