/*
 * Checks a server for a newer program version and, once the user agrees, downloads a zip, unpacks
 * it and hands over to a generated batch script that copies the files over the installed ones and
 * restarts the host executable. Main or AnlysisServerFormFile compares versions and calls
 * UpdateSystem, which asks for confirmation, shows release notes and calls OnUpdate to start an
 * HttpWebDownFile. The download's progress and completion handlers then drive the status events,
 * extraction, script creation and OperatingComplete. The server host and port for every request
 * come from ConfigData.Config.DefaultAutomationServerConfig. A separate static method copies
 * server-side settings into the local configuration and saves it.
 */
using GalnoZo.Config;
using GalnoZo.Server;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;

namespace ValvaNia.Utils
{
    public class LanrelorUpdateClass
    {
        /// <summary>
        /// 文本框内容改变委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        public delegate void LabelChangeHandler(Object sender, LabelChangeEventArgs e);
        /// <summary>
        /// 文本框内容改变事件
        /// </summary>
        public event LabelChangeHandler LabelChange;

        /// <summary>
        /// 进度委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        public delegate void ProgressChangeHandler(Object sender, ProgressChangeEventArgs e);
        /// <summary>
        /// 进度条改变事件
        /// </summary>
        public event ProgressChangeHandler ProgressChange;

        /// <summary>
        /// 完成操作委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        public delegate void OperatingCompleteHandler(Object sender, EventArgs e);
        /// <summary>
        /// 完成操作事件
        /// </summary>
        public event OperatingCompleteHandler OperatingComplete;

        private System.Timers.Timer _timer;
        private string _systemVersion;
        private string _serverSystemVersion;
        private string _updateFileDir;
        private string _updateFileName;
        private string _fileName;
        /// <summary>
        /// Only the download completion handler sets this to true, after the update script has
        /// started. UpdateSystem kills the process when it finds it set.
        /// </summary>
        private bool _isNeedRestart;
        /// <summary>
        /// Blocks a second update while one is in progress. AnlysisServerFormFile checks it, and
        /// UpdateSystem sets and resets it.
        /// </summary>
        private bool _isRuning;
        private HttpWebDownFile _downFile;

        /// <summary>
        /// Creates a fresh instance each time, so every call checks the server independently
        /// against the given installed version string.
        /// </summary>
        public static void Main(string _SystemVersion)
        {
            LanrelorUpdateClass update = new LanrelorUpdateClass();
            update._systemVersion = _SystemVersion;
            update.AnlysisServerFormFile();
        }

        /// <summary>
        /// 读取服务器系统参数
        /// </summary>
        public static void ReadServerSystemConfig()
        {
            GalnoZo.Config.SystemConfig sysConfig = GalnoZo.Config.ConfigData.Config;
            // Nothing is fetched from the server unless uploading electrode data is enabled in the
            // local configuration.
            if (sysConfig.UploadElectrodeData == false)
            {
                return;
            }
            GalnoZo.RunResult<GalnoZo.Server.ServerSystemConfig> result = GalnoZo.Server.Server.ServerEntrance.GetServerSystemConfig(sysConfig.DefaultAutomationServerConfig);
            // A negative Result means the server call failed. ResultInfo is shown in an NX message
            // box and the local settings are left untouched.
            if (result.Result < 0)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, $"GetServerSystemConfig {result.ResultInfo}");
            }
            else
            {
                GalnoZo.Server.ServerSystemConfig _config = result.Tag;
                GalnoZo.Config.ElectrodeCheckPointTemplate _checkPointConfig = sysConfig.DefaultElectrodeCheckPointTemplateConfig;
                _checkPointConfig.DefaultRetreatDistance = _config.DefaultRetreatDistance;
                _checkPointConfig.IsEDMAutomaticMiddleZPoint = _config.IsEDMAutomaticMiddleZPoint;
                // Server values are cast straight to the local enums, so both sides must use the
                // same numeric values.
                _checkPointConfig.WithoutFixtureCheckCmmDirection = (WithoutFixtureCheckCmmDirectionEnum)_config.WithoutFixtureCheckCmmDirection;
                sysConfig.DefaultElectrodeBaseConfig.IsElectrodeTurnLiftNinety = _config.IsElectrodeTurnLiftNinety;
                sysConfig.DefaultElectrodeBaseConfig.ElectordeMillingSideCncDirection = (ElectordeMillingSideCncDirectionEnum)_config.ElectordeMillingSideCncDirection;
                sysConfig.DefaultElectrodeBaseConfig.ExportElectordeRotatesClockwise = (ExportElectordeRotatesClockwiseEnum)_config.ExportElectordeRotatesClockwise;
                // Persists the copied settings. Until this call the changes exist only in memory.
                GalnoZo.Config.ConfigData.SaveConfig();
            }
        }

        /// <summary>
        /// 解析服务器中的版本文件
        /// </summary>
        private void AnlysisServerFormFile()
        {
            // The constructor sets _updateFileName to Lanrelor, so this reads the server's
            // Lanrelor.txt as the version string.
            _serverSystemVersion = GetFileData(_updateFileName);
            if (string.IsNullOrEmpty(_serverSystemVersion))
            {
                MtUpdateSystemLog.WriteLog("无法获取版本信息");
                return;
            }

            // An update starts only when the server version is strictly greater and no update is
            // already running.
            if (CompareVersion(_serverSystemVersion, _systemVersion) > 0 && !_isRuning)
            {
                MtUpdateSystemLog.WriteLog("发现新版本，开始更新流程");
                UpdateSystem();
            }
        }

        private static int CompareVersion(string a, string b)
        {
            Version va;
            Version vb;
            // Both strings must parse as a Version (two to four numeric parts) to be compared
            // numerically. For example, 1.10 against 1.9 gives a positive result here, where a
            // plain string comparison would order 1.10 first.
            if (Version.TryParse(a?.Trim(), out va) && Version.TryParse(b?.Trim(), out vb))
            {
                return va.CompareTo(vb);
            }
            // If either side is not a valid Version, such as a single number or a value with
            // letters, the order comes from string.Compare instead, and a null sorts below any
            // string.
            return string.Compare(a, b);
        }

        /// <summary>
        /// 更新程序流程
        /// </summary>
        public void UpdateSystem()
        {
            _isRuning = true;
            MtUpdateSystemLog.WriteLog("用户确认更新流程开始");

            string message = string.Format(ToolsRes.Found_the_latest_version_of_Lanrelor_All_NX_programs_will_be_closed_during_the_update_process_Do_you_want_to_continue, _serverSystemVersion);
            // Declining resets _isRuning before returning, so a later check can offer the update
            // again.
            if (MessageBox.Show(message, ToolsRes.Prompt,
                MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
            {
                MtUpdateSystemLog.WriteLog("用户取消更新");
                _isRuning = false;
                return;
            }

            // 显示更新说明
            string exMessage = GetFileData("LanrelorUpdateExplain");
            // Release notes come from LanrelorUpdateExplain.txt on the same server. An empty or
            // failed fetch simply skips them.
            if (!string.IsNullOrEmpty(exMessage))
            {
                MtUpdateSystemLog.WriteLog("显示更新说明");
                SendMessageForm(exMessage);
            }

            try
            {
                // OnUpdate returns as soon as the background download has started. Extraction, the
                // batch script and _isNeedRestart are handled later in
                // _downFile_RunWorkerCompleted.
                OnUpdate();
                if (_isNeedRestart)
                {
                    MtUpdateSystemLog.WriteLog("更新完成，程序即将退出");
                    // Kill ends the process at once, without running normal shutdown code.
                    Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception ex)
            {
                MtUpdateSystemLog.WriteLog($"更新过程发生错误: {ex.Message}");
                System.Windows.Forms.MessageBox.Show($"更新失败: {ex.Message}", "错误",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                _isRuning = false;
            }
        }

        /// <summary>
        /// 执行更新
        /// </summary>
        private void OnUpdate()
        {
            var dir = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
            // The download folder is NewVersion, placed in the parent of the base directory, and
            // the generated script later removes the whole folder.
            _updateFileDir = Path.Combine(dir.Parent.FullName, "NewVersion");
            if (!Directory.Exists(_updateFileDir))
            {
                Directory.CreateDirectory(_updateFileDir);
                MtUpdateSystemLog.WriteLog($"创建更新目录: {_updateFileDir}");
            }

            _fileName = Path.Combine(_updateFileDir, "Lanrelor.zip");
            string url = BuildUpdateUrl();
            MtUpdateSystemLog.WriteLog($"开始下载更新文件: {url}");

            // A new downloader is created for each update. Its events are wired before DownFile
            // starts the worker, so no report arrives unhandled.
            _downFile = new HttpWebDownFile(url, _fileName);
            _downFile.ProgressChanged += _downFile_ProgressChanged;
            _downFile.RunWorkerCompleted += _downFile_RunWorkerCompleted;
            _downFile.DownFile();
        }

        /// <summary>
        /// 构建更新文件的URL
        /// </summary>
        /// <returns></returns>
        private string BuildUpdateUrl()
        {
            // 从配置中获取服务器地址
            if (ConfigData.Config.DefaultAutomationServerConfig == null)
            {
                MtUpdateSystemLog.WriteLog("服务器配置未设置");
                throw new InvalidOperationException("服务器配置未设置");
            }

            var serverConfig = ConfigData.Config.DefaultAutomationServerConfig;
            string fullServerAddress;
            // Port 80 is the HTTP default, so it is left out. Any other port is appended, as in
            // host:8080.
            if (serverConfig.ServerPort != 80)
            {
                fullServerAddress = $"{serverConfig.ServerIpAddress}:{serverConfig.ServerPort}";
            }
            else
            {
                fullServerAddress = serverConfig.ServerIpAddress;
            }

            // 构建更新文件路径
            string updateFilePath = "/Files/App_Update/Lanrelor.zip";

            // The package path is fixed and the scheme is always plain HTTP. Only the host and
            // port vary.
            string url = $"http://{fullServerAddress}{updateFilePath}";
            MtUpdateSystemLog.WriteLog($"构建更新文件URL: {url}");
            return url;
        }

        private void _downFile_ProgressChanged(Object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Below 100 the label shows the percentage. At 100, reached when all ContentLength
            // bytes are read, the label switches to the decompressing text.
            if (e.ProgressPercentage < 100)
            {
                LabelChange?.Invoke(this, new LabelChangeEventArgs($"正在下载文件...({e.ProgressPercentage}%)"));
                ProgressChange?.Invoke(this, new ProgressChangeEventArgs(e.ProgressPercentage));
            }
            else
            {
                ProgressChange?.Invoke(this, new ProgressChangeEventArgs(e.ProgressPercentage));
                LabelChange?.Invoke(this, new LabelChangeEventArgs("正在解压缩..."));
            }
        }

        private void _downFile_RunWorkerCompleted(Object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // HttpWebDownFile sets Result to -1 when the download fails. That case and a cancelled
            // worker both take the failure branch.
            if (!e.Cancelled && (int)e.Result != -1)
            {
                try
                {
                    MtUpdateSystemLog.WriteLog("文件下载完成，开始解压");
                    LabelChange?.Invoke(this, new LabelChangeEventArgs("正在解压文件..."));

                    // 解压文件
                    string extractDir = Path.Combine(_updateFileDir, "extracted");
                    if (Directory.Exists(extractDir))
                    {
                        // Any earlier extraction is deleted first, because
                        // ZipFile.ExtractToDirectory throws when a file it would write already
                        // exists.
                        Directory.Delete(extractDir, true);
                        MtUpdateSystemLog.WriteLog("清理旧的解压目录");
                    }

                    Directory.CreateDirectory(extractDir);
                    ZipFile.ExtractToDirectory(_fileName, extractDir);
                    MtUpdateSystemLog.WriteLog($"文件解压完成: {extractDir}");

                    // 创建更新批处理文件
                    LabelChange?.Invoke(this, new LabelChangeEventArgs("正在创建更新程序..."));
                    var dir = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
                    // The script is written to the parent of the base directory, which is also the
                    // target the extracted files are copied into.
                    string updateBat = Path.Combine(dir.Parent.FullName, "MtUpdate.bat");
                    string currentDir = dir.Parent.FullName;
                    // The script kills and restarts this executable of the current host process.
                    string nxExePath = Process.GetCurrentProcess().MainModule.FileName;

                    string batContent = BuildUpdateBatchContent(updateBat, extractDir, currentDir, nxExePath, _updateFileDir);
                    File.WriteAllText(updateBat, batContent, Encoding.Default);
                    MtUpdateSystemLog.WriteLog($"创建更新批处理文件: {updateBat}");

                    // 启动更新程序
                    Process testExe = new Process();
                    testExe.StartInfo.FileName = updateBat;
                    testExe.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    // The script is started and left to run on its own, and this handler does not
                    // wait for it.
                    testExe.Start();
                    MtUpdateSystemLog.WriteLog("启动更新批处理程序");

                    // UpdateSystem reads this flag to decide whether to kill the process.
                    _isNeedRestart = true;
                    // Subscribers receive the HttpWebDownFile as sender, not this object.
                    OperatingComplete?.Invoke(sender, new EventArgs());
                }
                catch (Exception ex)
                {
                    MtUpdateSystemLog.WriteLog($"更新过程出错: {ex.Message}");
                    System.Windows.Forms.MessageBox.Show($"更新过程出错{Environment.NewLine}{ex.Message}", ToolsRes.Error,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Any failure from extraction through starting the script clears the flag, so
                    // the process is not killed.
                    _isNeedRestart = false;
                    LabelChange?.Invoke(this, new LabelChangeEventArgs("更新失败!"));
                }
            }
            else
            {
                MtUpdateSystemLog.WriteLog("文件下载失败");
                _isNeedRestart = false;
                LabelChange?.Invoke(this, new LabelChangeEventArgs("下载失败!"));
            }
        }

        /// <summary>
        /// 构建更新批处理文件内容
        /// </summary>
        /// <param name="batPath">批处理文件路径</param>
        /// <param name="sourceDir">源目录</param>
        /// <param name="targetDir">目标目录</param>
        /// <param name="nxExePath">NX可执行文件路径</param>
        /// <param name="tempDir">临时目录</param>
        private string BuildUpdateBatchContent(string batPath, string sourceDir, string targetDir, string nxExePath, string tempDir)
        {
            var content = new StringBuilder();
            content.Append("@echo off\r\n");
            content.Append("echo 正在更新程序，请稍等...\r\n");
            content.Append("timeout /t 3 /nobreak > nul\r\n"); // 等待3秒确保主程序完全退出

            // 强制结束可能运行的主程序
            content.Append($"taskkill /f /im \"{Path.GetFileName(nxExePath)}\" > nul 2>&1\r\n");
            // A short pause after taskkill lets the process fully exit before its files are
            // overwritten.
            content.Append("timeout /t 2 /nobreak > nul\r\n");

            // 复制新文件覆盖旧文件
            content.Append($"xcopy \"{sourceDir}\\*\" \"{targetDir}\" /s /e /h /y\r\n");
            // errorlevel 1 matches any exit code of 1 or more. On any xcopy failure the script
            // pauses and exits, skipping the restart and the cleanup, so the downloaded files stay
            // in place.
            content.Append("if errorlevel 1 (\r\n");
            content.Append("    echo 更新失败!\r\n");
            content.Append("    pause\r\n");
            content.Append("    exit /b 1\r\n");
            content.Append(")\r\n");

            content.Append("echo 更新完成，正在重启程序...\r\n");
            content.Append("timeout /t 2 /nobreak > nul\r\n");

            // 重新启动主程序
            content.Append($"start \"\" \"{nxExePath}\"\r\n");

            // 清理临时文件
            content.Append("echo 正在清理临时文件...\r\n");
            // tempDir is the NewVersion folder, so this removes both the zip and the extracted
            // files. Errors are discarded.
            content.Append($"rmdir /s /q \"{tempDir}\" > nul 2>&1\r\n");
            content.Append($"del \"{batPath}\"\r\n"); // 删除自身
            content.Append("exit\r\n");

            return content.ToString();
        }

        /// <summary>
        /// 获取文件数据
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetFileData(string fileName)
        {
            try
            {
                // 从配置中获取服务器地址
                if (ConfigData.Config.DefaultAutomationServerConfig == null)
                {
                    // Without server settings there is nothing to request, and callers treat the
                    // empty string as missing data.
                    return string.Empty;
                }

                var serverConfig = ConfigData.Config.DefaultAutomationServerConfig;
                string fullServerAddress;
                if (serverConfig.ServerPort != 80)
                {
                    fullServerAddress = $"{serverConfig.ServerIpAddress}:{serverConfig.ServerPort}";
                }
                else
                {
                    fullServerAddress = serverConfig.ServerIpAddress;
                }

                // 构建文件URL
                string filePath = $"/Files/App_Update/{fileName}.txt";

                // The Ticks value makes each request URL unique, so a cached copy of the text file
                // is not reused between checks.
                string url = $"http://{fullServerAddress}{filePath}?Id={DateTime.Now.Ticks}";
                // HttpDownFile already returns an empty string on network errors, so this catch
                // handles failures in reading the configuration and building the URL.
                var result = HttpWebDownFile.HttpDownFile(url);
                return result;
            }
            catch (Exception ex)
            {
                MtUpdateSystemLog.WriteLog($"获取文件数据失败 [{fileName}]: {ex.Message}");
                return string.Empty;
            }
        }

        private void SendMessageForm(string message)
        {
            Form form = new Form();
            form.Size = new System.Drawing.Size(500, 500);
            form.Text = "更新说明";
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MaximizeBox = false;

            var RTB_RichTextBox = new RichTextBox();
            RTB_RichTextBox.Text = message;
            RTB_RichTextBox.Dock = DockStyle.Fill;
            form.Controls.Add(RTB_RichTextBox);

            // ShowDialog blocks the update flow until the user closes the notes window.
            form.ShowDialog();
        }

        /// <summary>
        /// Sets the version file name and clears both flags. _systemVersion is only assigned by
        /// Main.
        /// </summary>
        public LanrelorUpdateClass()
        {
            _serverSystemVersion = string.Empty;
            _updateFileName = "Lanrelor";
            _isNeedRestart = false;
            _isRuning = false;
        }
    }
}
