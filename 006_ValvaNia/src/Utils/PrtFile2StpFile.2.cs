/*
 * Converts between STEP 214 files and NX part files by running the step214ug command script from
 * the NX install as a hidden child process. Both public methods fill a Step214UgConfig and pass it
 * to ExecuteConversion. ExecuteConversion validates the input, writes a temporary definition file
 * of "KEY = value" lines next to the input file, builds the argument string and starts the script.
 * It then waits up to the timeout, deletes the definition and log files, and checks the exit code
 * and output file. Every failure, including thrown exceptions, is reported as a false return value
 * rather than an exception.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using MtMain.Extension;
using NXOpen;
using GalnoZo.Config;

namespace ValvaNia.Utils
{
    public class PrtFile2StpFile
    {
        /// <summary>
        /// Holds the path of the latest temporary definition file; being static, it is shared by
        /// all calls and overwritten by each conversion.
        /// </summary>
        private static string _tempDefFilePath = string.Empty;
        
        /// <summary>
        /// The layer mask default only applies when the argument is omitted; a null or empty value
        /// passed explicitly reaches the definition file as it is.
        /// </summary>
        public static bool ConvertStpToPrt(string inputFile, string outputFile, string logFile, string UgiLayerMask = "1-256")
        {
            // 创建转换配置
            Step214UgConfig config = new Step214UgConfig
            {
                InputFile = inputFile,      // step214格式文件（.stp或.step)

                OutputFile = outputFile,   // 输出机型文件（.prt)

                LogFile = logFile,         // 日志文件路径

                UgiLayerMask=UgiLayerMask,

                ChooseDirection = "STEP to UG"    // 转换方向：STEP214转UG
            };
            // Returns true only if the translator exits with code 0 within the timeout and, when
            // an output name is given, the output file exists.
            return ExecuteConversion(config);
        }

        public static bool ConvertPrtToStp(string inputFile, string outputFile, string logFile, string UgiLayerMask)
        {
            // An empty or null mask is widened to the full range 1-256, so UGI_LAYER_MASK is never
            // written blank for this direction.
            if(string.IsNullOrEmpty(UgiLayerMask))
            {
                UgiLayerMask = "1-256";
            }
            // 创建转换配置
            Step214UgConfig config = new Step214UgConfig
            {
                InputFile = inputFile,      // 输入机型文件（.prt)

                OutputFile = outputFile,   // step214格式文件（.stp或.step)

                LogFile = logFile,         // 日志文件路径

                UgiLayerMask = UgiLayerMask ,//转换的图层范围

                ChooseDirection = "UG to STEP"    // 转换方向：UG转STEP214
            };
            return ExecuteConversion(config);
        }

        /// <summary>
        /// Steps run in a fixed order, because the definition file must exist before the command
        /// line points the translator at it. Any exception from those steps falls through to the
        /// catch and becomes false.
        /// </summary>
        private static bool ExecuteConversion(Step214UgConfig config)
        {
            try
            {   
                // 验证输入文件
                ValidateConfig(config);
                
                // 生成临时定义文件
                string tempDefFile = Path.Combine(Path.GetDirectoryName(config.InputFile), "temp_conversion.def");
                _tempDefFilePath = tempDefFile;
                // The file name is fixed and placed in the input file's folder, so each conversion
                // overwrites any earlier file of that name.
                GenerateDefinitionFile(config, tempDefFile);
                
                // 构建命令行
                string arguments = BuildCommandLine(config, tempDefFile);
                
                // 执行命令
                string ugNet214Path = Path.Combine(PubTools.GetNxMainPath(), "step214ug");
                
                // The script runs with its own folder as the working directory, so relative output
                // and log names given on the command line resolve inside that folder.
                string commandFile = Path.Combine(ugNet214Path, "step214ug.cmd");

                ProcessStartInfo processInfo = new ProcessStartInfo
                {
                    FileName = commandFile,
                    Arguments = arguments,
                    WorkingDirectory = ugNet214Path,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                
                // The using block disposes the process handle after the exit code has been read.
                using (Process process = Process.Start(processInfo))
                {
                    // Both streams are read asynchronously, so neither pipe can fill and block the
                    // translator, and the timeout applies while it runs.
                    var output = process.StandardOutput.ReadToEndAsync();
                    var error = process.StandardError.ReadToEndAsync();
                    // 等待进程完成
                    bool completed = process.WaitForExit(config.TimeoutMinutes * 60 * 1000);
                    
                    // The wait is given in milliseconds: the default 120 minutes gives 120 * 60 *
                    // 1000 = 7,200,000 ms. On timeout the process is killed, only the definition
                    // file is removed, and false is returned.
                    if (!completed)
                    {
                        process.Kill();
                        // 清理临时文件
                        if (File.Exists(tempDefFile))
                            File.Delete(tempDefFile);
                        return false;
                    }
                    
                    // 清理临时文件
                    if (File.Exists(tempDefFile))
                        File.Delete(tempDefFile);
                    
                    //清除日志文件

                    string logaFile = Path.Combine(Path.GetDirectoryName(config.InputFile), (config.LogFile));
                    // The log is looked for both beside the input and in the translator folder. If
                    // LogFile is an absolute path, Path.Combine returns it unchanged for both.
                    string logbFile = Path.Combine(ugNet214Path, config.LogFile);

                    if (File.Exists(logaFile))
                        File.Delete(logaFile);
                    if (File.Exists(logbFile))
                        File.Delete(logbFile);

                    // Cleanup has already happened before these checks, so a failed run leaves no
                    // definition or log file behind.
                    if (process.ExitCode != 0)
                        return false;
                    // The output is checked relative to the translator folder; an absolute
                    // OutputFile is used as is, and an empty one skips the check.
                    if (!string.IsNullOrEmpty(config.OutputFile) && !File.Exists(Path.Combine(ugNet214Path, config.OutputFile)))
                        return false;
                    
                }
                // 延时等待
                int exportWaitTime = ConfigData.Config.ExportWaitTimeSecond;
                // The extra delay from the global config applies only after a successful run and
                // blocks the calling thread; zero or a negative value skips it.
                if (exportWaitTime > 0)
                {
                    System.Threading.Thread.Sleep(exportWaitTime * 1000);
                }

                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        
        /// <summary>
        /// Only the input is checked; the exceptions thrown here are caught by ExecuteConversion
        /// and turned into false.
        /// </summary>
        private static void ValidateConfig(Step214UgConfig config)
        {
            if (string.IsNullOrEmpty(config.InputFile))
                throw new ArgumentException("输入文件不能为空");
            
            if (!File.Exists(config.InputFile))
                throw new FileNotFoundException($"输入文件不存在: {config.InputFile}");
        }

        /// <summary>
        /// The NX release number decides which keys are written. With release 2212, for example,
        /// the CNV_MODE, SAVE_DEF_FILE, RECALL_DEF_FILE, Imp_Level, File_Name and
        /// PROCESS_HIDDEN_OBJECTS lines are written but not BSURFACE_EXPORT. With release 2506 both
        /// later keys are written and the pre-2506 lines are left out.
        /// </summary>
        private static void GenerateDefinitionFile(Step214UgConfig config, string defFilePath)
        {
            double release=NXOpenAPI.GetRelease();
            StringBuilder defContent = new StringBuilder();
            
            // 基本转换参数
            defContent.AppendLine($"CHOOSE_DIRECTION = {config.ChooseDirection}");
            // 根据NX版本添加版本特定参数
            if (release<2506.0)
            {
                // These three keys are emitted only for releases below 2506.
                defContent.AppendLine($"CNV_MODE = {config.CnvMode}");
                defContent.AppendLine($"SAVE_DEF_FILE = {config.SaveDefFile}");
                defContent.AppendLine($"RECALL_DEF_FILE = {config.RecallDefFile}");
            }
            
            // 日志控制
            defContent.AppendLine($"LOG_FILE = {config.LogFile}");
            defContent.AppendLine($"MSG_MASK = {config.MsgMask}");
            defContent.AppendLine($"DSP_MASK = {config.DspMask}");
            
            // 文件信息
            defContent.AppendLine($"Description = {config.Description}");
            if (release < 2506.0)
            {
                // Imp_Level and File_Name follow the same below-2506 rule as the conversion mode
                // block.
                defContent.AppendLine($"Imp_Level = {config.ImpLevel}");
                defContent.AppendLine($"File_Name = {config.FileName}");
            }
            defContent.AppendLine($"Author = {config.Author}");
            defContent.AppendLine($"Organization = {config.Organization}");
            defContent.AppendLine($"Authorization = {config.Authorization}");
            
            // 图层和模块设置
            defContent.AppendLine($"UGI_LAYERE_MASK = {config.UgiLayereMask}");
            defContent.AppendLine($"UGI_LAYERD_MASK = {config.UgiLayerdMask}");
            // UGI_LAYER_MASK carries the range passed into the public methods; the other two layer
            // masks stay at their empty defaults.
            defContent.AppendLine($"UGI_LAYER_MASK = {config.UgiLayerMask}");
            defContent.AppendLine($"MODULES_MASK = {config.ModulesMask}");
            
            // 转换参数
            defContent.AppendLine($"PA_EDGE_FACE_BSPLINE_APPROX_TOL = {config.PaEdgeFaceBsplineApproxTol}");
            defContent.AppendLine($"SHORT_LONG_NAMES = {config.ShortLongNames}");
            defContent.AppendLine($"FILE_FILTER = {config.FileFilter}");
            defContent.AppendLine($"PROCESS_PART_LIST = {config.ProcessPartList}");
            defContent.AppendLine($"INDIVIDUAL_LIST = {config.IndividualList}");
            defContent.AppendLine($"AP214_DIS_OR_CD1 = {config.Ap214DisOrCd1}");
            defContent.AppendLine($"EXPORT_VALPROPS = {config.ExportValprops}");
            defContent.AppendLine($"EXPORT_EXTERNAL_REFERENCES = {config.ExportExternalReferences}");
            
            // 组装件处理
            defContent.AppendLine($"UGI_PROC_ASSEM = {config.UgiProcAssem}");
            defContent.AppendLine($"UGI_COMP_FAIL = {config.UgiCompFail}");
            defContent.AppendLine($"UGI_LOAD_COMP = {config.UgiLoadComp}");
            defContent.AppendLine($"UGI_LOAD_VER = {config.UgiLoadVer}");
            defContent.AppendLine($"UGI_COMP_SUB = {config.UgiCompSub}");
            defContent.AppendLine($"UGI_LOAD_OPTION = {config.UgiLoadOption}");
            defContent.AppendLine($"UGI_SEARCH_DIRS = {config.UgiSearchDirs}");    

            defContent.AppendLine($"APPLICATION_PROTOCOL = {config.ApplicationProtocol}");
            // PROCESS_HIDDEN_OBJECTS is added from release 2206 onward.
            if(release >=2206)
            {
                defContent.AppendLine($"PROCESS_HIDDEN_OBJECTS = {config.ProcessHiddenObjects}");
            }

            // BSURFACE_EXPORT is added from release 2406 onward, so a release of 2406 or later
            // gets both this key and PROCESS_HIDDEN_OBJECTS.
            if(release >=2406)
            {
                defContent.AppendLine($"BSURFACE_EXPORT = {config.BsurfaceExport}");
            }

            // Writing without a byte order mark makes the file begin directly with the
            // CHOOSE_DIRECTION text.
            Encoding encoding = new UTF8Encoding(false); // false = 无BOM
            File.WriteAllText(defFilePath, defContent.ToString(), encoding);
        }
        
        /// <summary>
        /// Each value is wrapped in quotes so paths with spaces stay one argument. For example,
        /// input C:\w\a.prt with output a.stp and the default log gives "C:\w\a.prt" o="a.stp"
        /// d="C:\w\temp_conversion.def" l="ugstep214.log".
        /// </summary>
        private static string BuildCommandLine(Step214UgConfig config, string defFilePath)
        {
            List<string> args = new List<string>();
            
            args.Add($"\"{config.InputFile}\"");
            if (!string.IsNullOrEmpty(config.OutputFile))
                args.Add($"o=\"{config.OutputFile}\"");
            // A caller-set DefinitionFile replaces the generated file on the command line, though
            // the generated one is still written and later deleted.
            if (!string.IsNullOrEmpty(config.DefinitionFile))
                args.Add($"d=\"{config.DefinitionFile}\"");
            else
                args.Add($"d=\"{defFilePath}\"");
            if (!string.IsNullOrEmpty(config.LogFile))
                args.Add($"l=\"{config.LogFile}\"");
            
            return string.Join(" ", args);
        }
    }

    /// <summary>
    /// A property bag whose values are copied into definition file lines. Anything the public
    /// methods do not set keeps the defaults declared here.
    /// </summary>
    public class Step214UgConfig
    {
        // 基本转换设置
        public string InputFile { get; set; }
        public string OutputFile { get; set; }
        /// <summary>
        /// The same name is written to the definition file, passed as the l= argument and used to
        /// find the log files for deletion.
        /// </summary>
        public string LogFile { get; set; } = "ugstep214.log";
        public string DefinitionFile { get; set; }
        /// <summary>
        /// Each public method overwrites this with the direction string for its conversion.
        /// </summary>
        public string ChooseDirection { get; set; } = "UG to STEP";

        // CNV_MODE 模式选项
        public string CnvMode { get; set; } = "On-Line";

        // 定义文件设置
        public string SaveDefFile { get; set; } = "ugstep214.def";
        public string RecallDefFile { get; set; } = "ugstep214.def";

        // 日志和显示掩码
        public string MsgMask { get; set; } = "Fatal,Severe,Error,Warning,Information,Status,Summary,Prefix";
        public string DspMask { get; set; } = "Fatal,Severe,Error,Warning,Information,Status,Summary,Prefix";

        // 文件信息
        public string Description { get; set; } = "";
        /// <summary>
        /// Written only for releases below 2506.
        /// </summary>
        public int ImpLevel { get; set; } = 1;
        public string FileName { get; set; } = "";
        public string Author { get; set; } = "";
        public string Organization { get; set; } = "";
        public string PreVersion { get; set; } = "STEP214UG NX 12.0";
        public string Authorization { get; set; } = "";

        // 图层和模块设置
        public string UgiLayereMask { get; set; } = "";
        public string UgiLayerdMask { get; set; } = "";
        public string UgiLayerMask { get; set; } = "1-256";
        public string ModulesMask { get; set; } = "Solids";

        // 转换参数
        public double PaEdgeFaceBsplineApproxTol { get; set; } = 0.0254;
        public string ShortLongNames { get; set; } = "Long";

        // 文件过滤和处理选项
        public string FileFilter { get; set; } = "";
        public string ProcessPartList { get; set; } = "";
        public string IndividualList { get; set; } = "";
        public int ZeroLayerDefault { get; set; } = 1;
        public string Ap214DisOrCd1 { get; set; } = "IS";

        // 导出选项
        public string ExportValprops { get; set; } = "Off";
        public string ExportExternalReferences { get; set; } = "Off";
        public string AutomaticSurfSew { get; set; } = "Off";
        public string AssemblyMap { get; set; } = "Off";

        // 协议选项
        public string ApplicationProtocol { get; set; } = "AP214";
        /// <summary>
        /// Written only for releases 2206 and later.
        /// </summary>
        public string ProcessHiddenObjects { get; set; } = "No";
        /// <summary>
        /// Written only for releases 2406 and later.
        /// </summary>
        public string BsurfaceExport { get; set; } = "ALLOW_EXTENSION";

        // 组装件处理选项
        public string UgiProcAssem { get; set; } = "Use load_options.def options";
        public string UgiCompFail { get; set; } = "Abort if Load Fails";
        public string UgiLoadComp { get; set; } = "Load Components";
        public string UgiLoadVer { get; set; } = "Load Exact Version";
        public string UgiCompSub { get; set; } = "Do not Allow Substitution";
        public string UgiLoadOption { get; set; } = "Load From Assem Dir";
        public string UgiSearchDirs { get; set; } = "";

        // 执行超时（分钟）
        public int TimeoutMinutes { get; set; } = 120;
    }
}
