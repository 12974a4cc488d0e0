using ValvaNia.Utils;

using System;
using System.Collections.Generic;
using System.Threading;

namespace ValvaNia.Export.DataExportTools
{
    /// <summary>
    /// Exports one 3D input file to CATIA V5 in Destination. Errors are appended to
    /// TaskInformations rather than thrown.
    /// </summary>
    class ExporeCatiaV5
    {
        private ExportTypeEnum ExportType;
        /// <summary>
        /// 导出目标目录
        /// </summary>
        public string Destination { get; set; }
        /// <summary>
        /// 输入文件路径 
        /// </summary>
        public string InputFile { get; set; }
        /// <summary>
        /// 子任务
        /// </summary>
        public List<string> TaskInformations { get; set; }
        public string DisplayText { get; set; }
        /// <summary>
        /// 至少有一个文件需要导出
        /// </summary>
        public bool IsSubTask { get; set; }
        /// <summary>
        /// 子任务数量
        /// </summary>
        public int ItemCount { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        public bool AfterExportRenamed { get; set; }
        /// <summary>
        /// 查找
        /// </summary>
        public string LookCharacters { get; set; }
        /// <summary>
        /// 替换
        /// </summary>
        public string ReplaceCharacters { get; set; }

        public ExporeCatiaV5(ExportData exportData, ExportTypeEnum exportType)
        {
            // Only the display text and export type come from exportData. Paths and rename options
            // are set through the properties.
            DisplayText = exportData.DisplayName;
            ExportType = exportType;
            TaskInformations = new List<string>();
        }

        /// <summary>
        /// 执行导出任务
        /// </summary>
        public void Execute(int index)
        {
            try
            {
                // The output name is built from the input path, the folder and the find/replace
                // options.
                string dest = PubExportTools.Get3DOutFileName(InputFile, Destination, AfterExportRenamed, LookCharacters, ReplaceCharacters, ExportType);

                if (string.IsNullOrEmpty(InputFile))
                {
                    TaskInformations.Add("Input File cannot be empty!");
                    return;
                }
                if (string.IsNullOrEmpty(dest))
                {
                    TaskInformations.Add("Input File cannot be empty!");
                    return;
                }
                var nxSession = NXOpen.Session.GetSession();
                NXOpen.Catiav5Creator theCatiav5Creator1 = nxSession.DexManager.CreateCatiav5Creator();

                theCatiav5Creator1.OutputFile = dest;
                theCatiav5Creator1.InputFile = InputFile;
                theCatiav5Creator1.IncludeIndWireFrame = true;
                theCatiav5Creator1.SettingsFile = PubTools.GetCatiaSettingsFilePath();
                theCatiav5Creator1.FileSaveFlag = false;

                theCatiav5Creator1.Commit();

                theCatiav5Creator1.Destroy();
                // Execute waits for the output file, checking once a second, and stops waiting after ten minutes.
                int waitedSeconds = 0;
                while (!System.IO.File.Exists(dest))
                {
                    if (++waitedSeconds > 600)
                    {
                        TaskInformations.Add("Output file was not created: " + dest);
                        return;
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                TaskInformations.Add(ex.Message + ex.StackTrace);
            }
        }
    }
}
