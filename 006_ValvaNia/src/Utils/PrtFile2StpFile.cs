using GalnoZo.Config;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace ValvaNia.Utils
{
    /// <summary>
    /// Converts between part files and STEP by running the translator's command script as a child
    /// process. Each run writes a definition file next to the input file and removes it afterwards,
    /// together with the translator log.
    /// </summary>
    public class PrtFile2StpFile
    {
        /// <summary>
        /// Path of the definition file for the current run. ConvertFile sets it before
        /// CreateDefinitionFile writes to it, and that order must hold.
        /// </summary>
        private static string _tempDefFilePath = string.Empty;
        /// <summary>
        /// STEP 文件转换为 PRT 文件
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outputFile"></param>
        /// <param name="logFile"></param>
        /// <returns>转换是否成功</returns>
        public static bool ConvertStpToPrt(string inputFile, string outputFile, string logFile, string UgiLayerMask = "1-256")
        {
            // Only the direction and the four given values differ from the Step214UgConfig
            // defaults. Every other key in the definition file keeps its default.
            var config = new Step214UgConfig
            {   
                InputFile = inputFile,
                OutputFile = outputFile,
                LogFile = logFile,
                UgiLayerMask = UgiLayerMask,
                ChooseDirection = "STEP to UG"
            };
            // A false result covers every failure, because ConvertFile turns exceptions into
            // false.
            return ConvertFile(config); ;
        }
        /// <summary>
        /// PRT 文件转换为 STEP 文件
        /// </summary>
        /// <param name="inputFile">输入文件路径</param>
        /// <param name="outputFile">输出文件路径（可选，为空时自动生成）</param>
        /// <param name="logFile">日志文件路径（可选）</param>
        /// <returns>转换是否成功</returns>
        public static bool ConvertPrtToStp(string inputFile, string outputFile, string logFile, string UgiLayerMask)
        {
            // A null or empty mask falls back to layers 1 to 256, the value ConvertStpToPrt uses
            // by default.
            if (string.IsNullOrEmpty(UgiLayerMask))
            {
                UgiLayerMask = @"1-256";
            }
            var config = new Step214UgConfig 
            {
                InputFile = inputFile,
                OutputFile = outputFile,
                LogFile = logFile,
                UgiLayerMask = UgiLayerMask,
                ChooseDirection = "UG to STEP"
            };

            return ConvertFile(config);
        }

        /// <summary>
        /// Steps run in this order: validate, write the definition file, build the arguments, run
        /// the script, wait, delete the temporary files, then pause if configured. True means the
        /// process exited within the timeout with exit code 0 and the output file exists.
        /// </summary>
        private static bool ConvertFile(Step214UgConfig config)
        {
            // Any exception from validation, file writing or starting the process ends here as
            // false.
            try
            {
                // 验证配置
                ValidateConfig(config);

                // 创建临时配置文件
                _tempDefFilePath = Path.Combine(
                    Path.GetDirectoryName(config.InputFile),
                     "temp_conversion.def"
                    );

                // 创建配置文件
                CreateDefinitionFile(config);
                // 构建执行参数
                string arguments = BuildArguments(config, _tempDefFilePath);
                // The script is taken from the step214ug folder under the NX main path. It runs
                // with that folder as its working directory, so relative names such as the log
                // file resolve there.
                string curr = PubTools.GetNxMainPath();

                string progPath = Path.Combine(curr, "step214ug");

                string batchFile = Path.Combine(progPath, "step214ug.cmd");

                // 执行批处理文件

                var startInfo = new ProcessStartInfo
                {
                    FileName = batchFile,
                    Arguments = arguments,
                    WorkingDirectory = progPath,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                // UseShellExecute must stay false for the output and error streams to be
                // redirected.
                using (var process = Process.Start(startInfo))
                {
                    var output = process.StandardOutput.ReadToEndAsync();
                    var error = process.StandardError.ReadToEndAsync();

                    // 设置超时
                    bool exited = process.WaitForExit(config.TimeoutMinutes * 60 * 1000);
                    // The wait above is TimeoutMinutes in milliseconds: the default 120 gives 120
                    // * 60 * 1000 = 7,200,000 ms. On timeout the process is killed and the
                    // definition file deleted, but the log files are left in place.
                    if (!exited)
                    {
                        process.Kill();
                        // 清理临时文件
                        if (File.Exists(_tempDefFilePath))
                            File.Delete(_tempDefFilePath);
                        return false;
                    }
                    // 清理临时文件
                    if (File.Exists(_tempDefFilePath))
                        File.Delete(_tempDefFilePath);
                    // 删除该目录下的日志文件
                    string fileLogPath = Path.Combine(Path.GetDirectoryName(config.InputFile), config.LogFile);
                    // A relative log name may land in the input folder or in the translator
                    // folder, so both are checked. With an absolute LogFile both Path.Combine
                    // calls return the same path, and the second check then finds nothing.
                    string batLogPath = Path.Combine(progPath, config.LogFile);
                    if (File.Exists(fileLogPath))
                    {
                        File.Delete(fileLogPath);
                    }
                    if (File.Exists(batLogPath))
                    {
                        File.Delete(batLogPath);
                    }
                    if (process.ExitCode != 0)
                        return false;
                    if (!string.IsNullOrEmpty(config.OutputFile) && !File.Exists(Path.Combine(progPath, config.OutputFile)))
                        return false;
                }
                // Optional pause after a finished run, in seconds: a setting of 3 sleeps 3000 ms
                // on the calling thread. Zero or a negative value skips it.
                int waitTimeSecond = ConfigData.Config.ExportWaitTimeSecond;
                if (waitTimeSecond > 0)
                {
                    System.Threading.Thread.Sleep(waitTimeSecond * 1000);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 校验配置
        /// </summary>
        /// <param name="config"></param>
        private static void ValidateConfig(Step214UgConfig config)
        {
            // Only the input file is checked. An empty path raises ArgumentException and a missing
            // file raises FileNotFoundException, and ConvertFile reports both as false. This check
            // must come before the input folder is taken from the path.
            if (string.IsNullOrEmpty(config.InputFile))
                throw new ArgumentException("输入文件不能为空");

            if (!File.Exists(config.InputFile))
                throw new FileNotFoundException($"输入文件不存在: {config.InputFile}");
        }
        /// <summary>
        /// 创建配置文件
        /// </summary>
        /// <param name="config"></param>
        private static void CreateDefinitionFile(Step214UgConfig config)
        {
            // Writes one "KEY = value" line per setting. A null string property is written as an
            // empty value, for example "Description = ".
            var sb = new StringBuilder();
            // The release number decides which keys are written. The five keys guarded by release
            // < 2506 are left out from 2506 on. PROCESS_HIDDEN_OBJECTS needs at least 2206 and
            // BSURFACE_EXPORT at least 2406, so at 2406 all of them are written.
            double release = NXOpenAPI.GetRelease();
            // 转换方向
            sb.AppendLine($"CHOOSE_DIRECTION = {config.ChooseDirection}");
            if (release < 2506) 
            {
                sb.AppendLine($"CNV_MODE = {config.CnvMode}");
                sb.AppendLine($"SAVE_DEF_FILE = {config.SaveDefFile}");
                sb.AppendLine($"RECALL_DEF_FILE = {config.RecallDefFile}");
            }
            sb.AppendLine($"LOG_FILE = {config.LogFile}");
            sb.AppendLine($"MSG_MASK = {config.MsgMask}");
            sb.AppendLine($"DSP_MASK = {config.DspMask}");
            sb.AppendLine($"Description = {config.Description}");
            if (release < 2506)
            {
                sb.AppendLine($"Imp_Level = {config.ImpLevel}");
                sb.AppendLine($"File_Name = {config.FileName}");
            }
            sb.AppendLine($"Author = {config.Author}");
            sb.AppendLine($"Organization = {config.Organization}");
            sb.AppendLine($"Authorization = {config.Authorization}");
            sb.AppendLine($"UGI_LAYERE_MASK = {config.UgiLayereMask}");
            sb.AppendLine($"UGI_LAYERD_MASK = {config.UgiLayerdMask}");
            sb.AppendLine($"UGI_LAYER_MASK = {config.UgiLayerMask}");
            sb.AppendLine($"MODULES_MASK = {config.ModulesMask}");
            sb.AppendLine($"PA_EDGE_FACE_BSPLINE_APPROX_TOL = {config.PaEdgeFaceBsplineApproxTol}");
            sb.AppendLine($"SHORT_LONG_NAMES = {config.ShortLongNames}");
            sb.AppendLine($"FILE_FILTER = {config.FileFilter}");
            sb.AppendLine($"PROCESS_PART_LIST = {config.ProcessPartList}");
            sb.AppendLine($"INDIVIDUAL_LIST = {config.IndividualList}");
            sb.AppendLine($"AP214_DIS_OR_CD1 = {config.Ap214DisOrCd1}");
            sb.AppendLine($"EXPORT_VALPROPS = {config.ExportValprops}");
            sb.AppendLine($"EXPORT_EXTERNAL_REFERENCES = {config.ExportExternalReferences}");
            sb.AppendLine($"UGI_PROC_ASSEM = {config.UgiProcAssem}");
            sb.AppendLine($"UGI_COMP_FAIL = {config.UgiCompFail}");
            sb.AppendLine($"UGI_LOAD_COMP = {config.UgiLoadComp}");
            sb.AppendLine($"UGI_LOAD_VER = {config.UgiLoadVer}");
            sb.AppendLine($"UGI_COMP_SUB = {config.UgiCompSub}");
            sb.AppendLine($"UGI_LOAD_OPTION = {config.UgiLoadOption}");
            sb.AppendLine($"UGI_SEARCH_DIRS = {config.UgiSearchDirs}");
            sb.AppendLine($"APPLICATION_PROTOCOL = {config.ApplicationProtocol}");

            if (release >= 2206)
                sb.AppendLine($"PROCESS_HIDDEN_OBJECTS = {config.ProcessHiddenObjects}");

            if (release >= 2406)
                sb.AppendLine($"BSURFACE_EXPORT = {config.BsurfaceExport}");

            // 写入配置文件（使用不带BOM的UTF-8）
            var utf8WithBom = new UTF8Encoding(false);
            // Any earlier temp_conversion.def in the input folder is replaced.
            File.WriteAllText(_tempDefFilePath, sb.ToString(), utf8WithBom);
        }
        /// <summary>
        /// 构建参数
        /// </summary>
        /// <param name="config"></param>
        /// <param name="defFilePath"></param>
        /// <returns></returns>
        private static string BuildArguments(Step214UgConfig config, string defFilePath)
        {
            // The quoted input path comes first, then o=, d= and l= with quoted values, for
            // example "D:\job\a.prt" o="D:\job\a.stp" d="D:\job\temp_conversion.def"
            // l="ugstep214.log". An empty output path leaves out o=.
            var args = new List<string>();
            
            // 输入文件（必需参数）
            args.Add(Quote(config.InputFile));
            
            // 输出文件
            if (!string.IsNullOrEmpty(config.OutputFile))
                args.Add($"o={Quote(config.OutputFile)}");

            // A DefinitionFile set on the config is passed instead of the generated file. The
            // generated file is still written and deleted.
            if (!string.IsNullOrEmpty(config.DefinitionFile))
                args.Add($"d={Quote(config.DefinitionFile)}");
            else
                args.Add($"d={Quote(defFilePath)}");

            // LogFile defaults to "ugstep214.log", so l= is present unless a caller clears it.
            if (!string.IsNullOrEmpty(config.LogFile))
                args.Add($"l={Quote(config.LogFile)}");

            return string.Join(" ", args);
        }
        /// <summary>
        /// 为命令行参数加引号，并去除其中的引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string Quote(string value)
        {
            // Embedded quotes are dropped, not escaped: a"b becomes "ab", and null becomes a pair
            // of empty quotes.
            return "\"" + (value ?? string.Empty).Replace("\"", string.Empty) + "\"";
        }
    }
    /// <summary>
    /// UG <-> STEP 转换配置类
    /// </summary>
    public class Step214UgConfig
    {
        /// <summary>
        /// 输入文件路径（必须参数）
        /// </summary>
        public string InputFile { get; set; }

        /// <summary>
        /// 输出文件路径（可选，如果留空将自动生成）
        /// </summary>
        public string OutputFile { get; set; }

        /// <summary>
        /// 定义文件路径（可选，留空时使用默认生成的文件）
        /// </summary>
        public string DefinitionFile { get; set; }

        /// <summary>
        /// 日志文件路径（可选）
        /// </summary>
        public string LogFile { get; set; } = "ugstep214.log";

        /// <summary>
        /// 执行进程超时
        /// </summary>
        public int TimeoutMinutes { get; set; } = 120;

        /// <summary>
        /// 转换方向: "STEP to UG" 或 "UG to STEP"
        /// </summary>
        public string ChooseDirection { get; set; } = "UG to STEP";

        // 以下参数在NX 2506以后报错，故在</2506版本显式赋值
        /// <summary>
        /// 运行模式: "Off-Line" 或 "On-Line"
        /// </summary>
        public string CnvMode { get; set; } = "On-Line";

        /// <summary>
        /// .def文件保存路径
        /// </summary>
        public string SaveDefFile { get; set; } = "ugstep214.def";

        /// <summary>
        /// 读取现有.def文件的路径
        /// </summary>
        public string RecallDefFile { get; set; } = "ugstep214.def";

        /// <summary>
        /// 消息屏蔽级别
        /// </summary>
        public string MsgMask { get; set; } = "Fatal,Severe,Error,Warning,Information,Status,Summary,Prefix";

        /// <summary>
        /// 显示屏蔽级别
        /// </summary>
        public string DspMask { get; set; } = "Fatal,Severe,Error,Warning,Information,Status,Summary,Prefix";

        /// <summary>
        /// 文件描述
        /// </summary>
        public string Description { get; set; } = "";

        /// <summary>
        /// 导入级别: 0 - STEP214接口, 1 - 支持复杂几何体
        /// </summary>
        public int ImpLevel { get; set; } = 1;

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; } = "";

        /// <summary>
        /// 作者
        /// </summary>
        public string Author { get; set; } = "";

        /// <summary>
        /// 组织
        /// </summary>
        public string Organization { get; set; } = "";

        /// <summary>
        /// 程序版本号
        /// </summary>
        public string PreVersion { get; set; } = "STEP214UG NX 12.0";

        /// <summary>
        /// 专用信息（内部使用）
        /// </summary>
        public string Authorization { get; set; } = "";

        /// <summary>
        /// 图层可见参数
        /// </summary>
        public string UgiLayereMask { get; set; } = "";

        /// <summary>
        /// 图层可选参数
        /// </summary>
        public string UgiLayerdMask { get; set; } = "";

        /// <summary>
        /// 图层范围
        /// </summary>
        public string UgiLayerMask { get; set; } = "1-256";

        /// <summary>
        /// 模块名称: "WHERE", "NONMAN", "DRAFT", "PLANVAR", "ASSEMBLY", "ASSOCIAT", "SOLIDS", "SURFACE", "THROUGH"
        /// </summary>
        public string ModulesMask { get; set; } = "Solids";

        /// <summary>
        /// PATRAN边缘面B样条逼近公差
        /// </summary>
        public double PaEdgeFaceBsplineApproxTol { get; set; } = 0.0254;

        /// <summary>
        /// 文件名格式: "Long" 或 "Short"
        /// </summary>
        public string ShortLongNames { get; set; } = "Long";

        /// <summary>
        /// 文件过滤条件（正则表达式）
        /// </summary>
        public string FileFilter { get; set; } = "";

        /// <summary>
        /// 多部件组件名处理方式
        /// </summary>
        public string ProcessPartList { get; set; } = "";

        /// <summary>
        /// 部件名文件路径（仅在NX2206以上）
        /// </summary>
        public string IndividualList { get; set; } = "";

        /// <summary>
        /// 零层名称转换: 0 - 给出名字, 1 - 空格
        /// </summary>
        public int ZeroLayerDefault { get; set; } = 1;

        /// <summary>
        /// 标准化: "DIS" 或 "IS"
        /// </summary>
        public string Ap214DisOrCd1 { get; set; } = "IS";

        /// <summary>
        /// 导出属性: "On" 或 "Off"
        /// </summary>
        public string ExportValprops { get; set; } = "Off";

        /// <summary>
        /// 导出外部引用参数属性和注释: "On" 或 "Off"
        /// </summary>
        public string ExportExternalReferences { get; set; } = "Off";
        
        /// <summary>
        /// 在导入期间将表面自动缝合到实体中: "On" 或 "Off"
        /// </summary>
        public string AutomaticSurfSew { get; set; } = "Off";

        /// <summary>
        /// 导入的装配映射: "On" 或 "Off"
        /// </summary>
        public string AssemblyMap { get; set; } = "Off";

        /// <summary>
        /// STEP应用协议: "APPLICATION_PROTOCOL_AP203" 或 "AP214"
        /// </summary>
        public string ApplicationProtocol { get; set; } = "AP214";

        /// <summary>
        /// 导出隐藏对象: "Yes" 或 "No"（仅NX2206以上）
        /// </summary>
        public string ProcessHiddenObjects { get; set; } = "No";

        /// <summary>
        /// 曲面结果控制: "ALLOW_EXTENSION" 或 "NO_EXTENSION"（仅NX2406以上）
        /// </summary>
        public string BsurfaceExport { get; set; } = "ALLOW_EXTENSION";

        /// <summary>
        /// 加载行为 - 处理装配
        /// </summary>
        public string UgiProcAssem { get; set; } = "Use load_options.def options";

        /// <summary>
        /// 加载行为 - 加载失败处理
        /// </summary>
        public string UgiCompFail { get; set; } = "Abort if Load Fails";

        /// <summary>
        /// 加载行为 - 装配部件选项
        /// </summary>
        public string UgiLoadComp { get; set; } = "Load Components";

        /// <summary>
        /// 加载行为 - 加载版本
        /// </summary>
        public string UgiLoadVer { get; set; } = "Load Exact Version";

        /// <summary>
        /// 加载行为 - 子装配部件处理
        /// </summary>
        public string UgiCompSub { get; set; } = "Do not Allow Substitution";

        /// <summary>
        /// 加载行为 - 加载选项
        /// </summary>
        public string UgiLoadOption { get; set; } = "Load From Assem Dir";
        
        /// <summary>
        /// 搜索目录列表
        /// </summary>
        public string UgiSearchDirs { get; set; } = "";
    }
}
