/*
 * Writes files embedded in the add-in's resources to disk at NX startup, then appends the path of
 * one released part to cam_general.opt. Init runs the steps in a fixed order: it generates
 * language files and loads one translation file, writes menu, ribbon, macro and config files,
 * writes part and image files, and finally updates cam_general.opt. Each release method builds a
 * dictionary from target path to bytes with AddFile, then writes the entries in a single pass. The
 * always flag decides whether menu and language files replace existing copies, while parts and
 * images are written only when missing. InitLanguage, InitMenu and AutoCamAdd catch their own
 * exceptions and report them in an NX message box or the syslog; InitParts and InitImages let
 * exceptions propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading;
using PelvaLio.Properties;
using NXOpen;
using NXOpen.UF;
using GalnoZo.Config;
using GalnoZo.Utils;
using static GalnoZo.Config.ConfigData;

namespace PelvaLio
{
    /// <summary>初始化
    /// </summary>
    public class NxInit
    {
        /// <summary>初始化
        /// </summary>
        /// <param name="always">强制释放文件</param>
        public static void Init(bool always)
        {
            // The two steps with their own try/catch cannot stop this sequence, but an exception
            // from InitParts or InitImages leaves Init before AutoCamAdd runs.
            InitLanguage(always);
            InitMenu(always);
            InitParts();
            InitImages(); // 初始化管理方案图片
            // Runs after InitParts, which writes LanrelorCamV1.prt into this same application
            // folder when it is missing, so the path added to cam_general.opt names a file already
            // on disk.
            AutoCamAdd(Tools.GetApplicationPath(string.Empty), "LanrelorCamV1.prt");
        }
        /// <summary>添加待释放的文件
        /// </summary>
        private static void AddFile(Dictionary<string, byte[]> files, string filePath, byte[] content)
        {
            // Uses the indexer rather than Add, so a repeated path replaces the earlier bytes
            // instead of throwing, and the last content added for a path is the one written.
            files[filePath] = content;
        }
        /// <summary>
        /// Builds the full path of cam_general.opt: under UGII_CAM_BASE_DIR when that variable is
        /// set and non-empty, otherwise relative to the executable's startup folder.
        /// </summary>
        public static String GetCamGeneralOptPath()
        {
            string path = Environment.GetEnvironmentVariable("UGII_CAM_BASE_DIR");
            string dir;
            if (string.IsNullOrEmpty(path))
            {
                // Path.GetFullPath below collapses the '..' segment, so a startup path of
                // C:\NX\NXBIN resolves to C:\NX\MACH\resource\template_set\cam_general.opt.
                dir = System.Windows.Forms.Application.StartupPath + @"\..\MACH\resource\template_set\";
            }
            else
            {
                // Path.Combine adds a separator only when needed, so a variable value of D:\cam or
                // D:\cam\ both give D:\cam\resource\template_set\.
                dir = Path.Combine(path, @"resource\template_set\");
            }
            return Path.GetFullPath(Path.Combine(dir, "cam_general.opt"));
        }
        /// <summary>
        /// Adds the full path of the given file as a new line of cam_general.opt unless some
        /// existing line already mentions the file name. The file is read and rewritten as GB2312.
        /// Any failure, such as a missing file (GetAttributes throws) or denied access, is written
        /// to the NX syslog and otherwise ignored.
        /// </summary>
        private static void AutoCamAdd(string path, string filename)
        {
            // 获取cam_general.opt文件路径
            string filePath = GetCamGeneralOptPath();
            string plateFilePath = Path.Combine(path, filename);
            try
            {
                FileAttributes attributes = File.GetAttributes(filePath);
                // The read-only flag is cleared before reading so that WriteAllText can succeed
                // later; it is not restored afterwards, including when the method returns early
                // because the entry already exists.
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    //去除只读的位运算
                    File.SetAttributes(filePath, attributes & ~FileAttributes.ReadOnly);
                }
                string fileContent = File.ReadAllText(filePath, Encoding.GetEncoding("GB2312"));
                // Both CRLF and bare LF endings are accepted, and StringSplitOptions.None keeps
                // empty lines, so text ending in a newline yields an empty last element:
                // "a\r\nb\r\n" gives a, b and "".
                string[] lines = fileContent.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                List<string> newLines = new List<string>();
                foreach (var line in lines)
                {
                    // This is a substring test on the bare file name, so a line naming
                    // LanrelorCamV1.prt in any folder, or inside longer text, counts as already
                    // registered and the file is left unchanged.
                    if (line.Contains(filename))
                    {
                        return;
                    }
                    newLines.Add(line);
                }
                // The path goes after every existing element, including a trailing empty one, so
                // the example above is rewritten as a, b, an empty line and then the new path.
                newLines.Add(plateFilePath);

                // Lines are rejoined with Environment.NewLine, so the whole file is rewritten with
                // the platform line ending rather than the ending it was read with.
                File.WriteAllText(filePath, string.Join(Environment.NewLine, newLines), Encoding.GetEncoding("GB2312"));
            }
            catch (Exception ex)
            {
                // The exception text is only logged here; the caller is not told that registration
                // failed.
                var session = UFSession.GetUFSession();
                session.UF.PrintSyslog("NxTool AutoCamAdd PlatePathName " + ex.ToString(), false);
            }
        }
        /// <summary>初始化菜单
        /// </summary>
        /// <param name="always">强制释放文件</param>
        public static void InitMenu(bool always)
        {
            try
            {
                // Maps target path to resource bytes. Nothing is written until every path has been
                // built and every resource read, so an exception while collecting writes no file
                // at all.
                Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
                string filePath;
                FileStream stream;

                // Forced mode clears every top-level .men file in the startup folder except those
                // whose path contains UG_Pritarix_Main, then removes the two old DLLs. Any delete
                // that throws jumps to the catch below, so no file in this method is written on
                // that run.
                if (always)
                {
                    var startPath = Tools.GetStartupPath();
                    // Only the top folder is searched, so .men files in subfolders of the startup
                    // path are never deleted here.
                    var menus = Directory.GetFiles(startPath, "*.men", SearchOption.TopDirectoryOnly).ToList();
                    foreach (var menu in menus)
                    {
                        if (menu.Contains("UG_Pritarix_Main"))
                        {
                            continue;
                        }
                        File.Delete(menu);
                    }
                    // 删除旧Dll
                    var oldDll = Path.Combine(startPath, "PelvaLio.dll");
                    if (File.Exists(oldDll))
                    {
                        File.Delete(oldDll);
                    }
                    oldDll = Path.Combine(startPath, "ValvaNia.dll");
                    if (File.Exists(oldDll))
                    {
                        File.Delete(oldDll);
                    }
                }
                #region 0 释放菜单文件
                //可使用菜单文件资源管理器（MRE）打开
                //(要求在菜单文件(MAC3)的开头有("Unigraphics", "NX9.0")这样一句，才可以使用MRE打开)
                filePath = Tools.GetStartupPath() + @"UG_Pritarix_Main.men";
                // An attached debugger selects the debugger variant of the main menu, otherwise
                // the normal one is used. With always false an existing file is kept, so switching
                // between the two variants takes a forced run.
                if (Debugger.IsAttached)
                {
                    AddFile(files, filePath, Resources.UG_Pritarix_Main_Debugger);
                }
                else
                {
                    AddFile(files, filePath, Resources.UG_Pritarix_Main);
                }
                // Each file name is concatenated directly onto the folder string with no
                // separator, unlike the profile and Macro paths below, which add their own
                // backslash.
                filePath = Tools.GetStartupPath() + @"Pritarix_Icons.bma";
                AddFile(files, filePath, Resources.Pritarix_Icons);
                filePath = Tools.GetStartupPath() + @"Pritarix_Icons.24.bma";
                AddFile(files, filePath, Resources.Pritarix_Icons_24);
                filePath = Tools.GetStartupPath() + @"Pritarix_Icons_Cam.bma";
                AddFile(files, filePath, Resources.Pritarix_Icons_Cam);
                filePath = Tools.GetStartupPath() + @"Pritarix_Icons_Cam.24.bma";
                AddFile(files, filePath, Resources.Pritarix_Icons_Cam_24);
                filePath = Tools.GetStartupPath() + @"Pritarix_Icons_Legend.bma";
                AddFile(files, filePath, Resources.Pritarix_Icons_Legend);
                filePath = Tools.GetStartupPath() + @"Mt_Lanrelor_Main_Tool.tbr";
                AddFile(files, filePath, Resources.Mt_Lanrelor_Main_Tool);
                // The application menus for manufacturing, modeling, drafting and the no-part
                // state go to the application path, not the startup folder used for the main menu,
                // icons and toolbar.
                filePath = Tools.GetApplicationPath(string.Empty) + @"UG_Pritarix_Manufacturing.men";
                AddFile(files, filePath, Resources.UG_Pritarix_Manufacturing);
                filePath = Tools.GetApplicationPath(string.Empty) + @"UG_Pritarix_Modeling.men";
                // Electrode management type Layer selects the layer variant of the modeling menu,
                // and every other value selects the assemble variant. The same test picks the
                // modeling ribbon further down, so menu and ribbon follow the same setting.
                if (Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer)
                {
                    AddFile(files, filePath, Resources.UG_Pritarix_Modeling_Layer);
                }
                else
                {
                    AddFile(files, filePath, Resources.UG_Pritarix_Modeling_Assemble);
                }
                filePath = Tools.GetApplicationPath(string.Empty) + @"UG_Pritarix_Drafting.men";
                AddFile(files, filePath, Resources.UG_Pritarix_Drafting);
                filePath = Tools.GetApplicationPath(string.Empty) + @"UG_Pritarix_Nopart.men";
                AddFile(files, filePath, Resources.UG_Pritarix_Nopart);
                #region 1 实体栏目
                // The .rtb, .dtx and .csb files go into a per-application folder under profiles,
                // one folder each for no-part, drafting, manufacturing and modeling.
                filePath = Tools.GetApplicationPath(@"profiles\UG_APP_NOPART") + @"\UG_APP_Nopart_Ribbon_Pritarix.rtb";
                AddFile(files, filePath, Resources.UG_APP_Nopart_Ribbon_Pritarix);
                filePath = Tools.GetApplicationPath(@"profiles\UG_APP_DRAFTING") + @"\UG_APP_DRAFTING_Pritarix.dtx";
                AddFile(files, filePath, Resources.UG_APP_DRAFTING_Pritarix);
                filePath = Tools.GetApplicationPath(@"profiles\UG_APP_DRAFTING") + @"\UG_APP_DRAFTING_Ribbon_Pritarix.rtb";
                AddFile(files, filePath, Resources.UG_APP_DRAFTING_Ribbon_Pritarix);
                filePath = Tools.GetApplicationPath(@"profiles\UG_APP_DRAFTING") + @"\UG_APP_DRAFTING_Cascade_Pritarix.csb";
                AddFile(files, filePath, Resources.UG_APP_DRAFTING_Cascade_Pritarix);
                filePath = Tools.GetApplicationPath(@"profiles\UG_APP_MANUFACTURING") + @"\UG_APP_MANUFACTURING_Pritarix.dtx";
                AddFile(files, filePath, Resources.UG_APP_MANUFACTURING_Pritarix);
                filePath = Tools.GetApplicationPath(@"profiles\UG_APP_MANUFACTURING") + @"\UG_APP_MANUFACTURING_Ribbon_Pritarix.rtb";
                AddFile(files, filePath, Resources.UG_APP_MANUFACTURING_Ribbon_Pritarix);
                filePath = Tools.GetApplicationPath(@"profiles\UG_APP_MANUFACTURING") + @"\UG_APP_MANUFACTURING_Cascade_Pritarix.csb";
                AddFile(files, filePath, Resources.UG_APP_MANUFACTURING_Cascade_Pritarix);
                filePath = Tools.GetApplicationPath(@"profiles\UG_APP_MODELING") + @"\UG_APP_MODELING_Pritarix.dtx";
                AddFile(files, filePath, Resources.UG_APP_MODELING_Pritarix);
                filePath = Tools.GetApplicationPath(@"profiles\UG_APP_MODELING") + @"\UG_APP_MODELING_Ribbon_Pritarix.rtb";
                if (Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer)
                {
                    AddFile(files, filePath, Resources.UG_APP_MODELING_Ribbon_Pritarix_Layer);
                }
                else
                {
                    AddFile(files, filePath, Resources.UG_APP_MODELING_Ribbon_Pritarix_Assemble);
                }
                filePath = Tools.GetApplicationPath(@"profiles\UG_APP_MODELING") + @"\UG_APP_MODELING_Cascade_Pritarix.csb";
                AddFile(files, filePath, Resources.UG_APP_MODELING_Cascade_Pritarix);
                #endregion
                #endregion
                #region 2 宏文件
                // Writes one macro file per application under the Macro folder.
                filePath = Tools.GetApplicationPath(@"Macro") + @"\UG_APP_DRAFTING.macro";
                AddFile(files, filePath, Resources.UG_APP_DRAFTING);
                filePath = Tools.GetApplicationPath(@"Macro") + @"\UG_APP_MANUFACTURING.macro";
                AddFile(files, filePath, Resources.UG_APP_MANUFACTURING);
                filePath = Tools.GetApplicationPath(@"Macro") + @"\UG_APP_MODELING.macro";
                AddFile(files, filePath, Resources.UG_APP_MODELING);
                #endregion
                #region 3 工程图细化属性
                filePath = Tools.GetApplicationPath(string.Empty) + @"tessUG.config";
                // The release value picks one of four config texts by half-open ranges: below
                // 1847, 1847 up to 1953, 1953 up to 1980, and 1980 or above. For example, 1926
                // falls in the second range and gets NX1847_1926tessUG, while exactly 1953 moves
                // to Nx1953tessUG.
                double release = Tools.GetRelease();
                byte[] newRaws = null;
                if (release < 1847.0)
                {
                    // Encoding.UTF8.GetBytes emits no byte-order mark, so the config is written as
                    // plain UTF-8 text.
                    newRaws = Encoding.UTF8.GetBytes(Resources.tessUG);
                }
                else if (release < 1953)
                {
                    newRaws = Encoding.UTF8.GetBytes(Resources.NX1847_1926tessUG);
                }
                else if (release < 1980)
                {
                    newRaws = Encoding.UTF8.GetBytes(Resources.Nx1953tessUG);
                }
                else
                {
                    newRaws = Encoding.UTF8.GetBytes(Resources.Nx1980tessUG);
                }
                AddFile(files, filePath, newRaws);
                #endregion
                #region 4 刷新文件
                // Existing files are replaced only in forced mode; otherwise only missing files
                // are created. FileMode.Create truncates a file it replaces, so a shorter resource
                // leaves none of the old bytes behind.
                foreach (var file in files)
                {
                    if (always || !File.Exists(file.Key))
                    {
                        // FileShare.ReadWrite lets other handles use the file while it is open
                        // here. If another process holds the file without sharing, the constructor
                        // throws, the loop ends in the catch, and later entries are not written.
                        stream = new FileStream(file.Key, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                        stream.Write(file.Value, 0, file.Value.Length);
                        stream.Close(); stream.Dispose();
                    }
                }
                #endregion
                // Clearing drops the dictionary's references to the resource byte arrays once
                // writing is done.
                files.Clear();
            }
            catch (Exception ex)
            {
                // The message and stack trace are shown in an NX error box; files written before
                // the failure stay on disk.
                UI.GetUI().NXMessageBox.Show("Initialization Menu", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
        }
        /// <summary>初始化多语言
        /// </summary>
        /// <param name="always">强制释放文件</param>
        public static void InitLanguage(bool always)
        {
            // Language files live in the base directory of the current AppDomain, which is
            // resolved separately from the Tools paths used by the other release methods.
            string currentPath = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                // Files for all three neutral cultures are generated before any is loaded, so the
                // switch below can load whichever one it picks.
                CultureInfo culture = new CultureInfo("ja");
                string japaneseFile = Path.Combine(currentPath, "Japanese.lng");
                InitLanguage(always, culture, japaneseFile, "Japanese");

                culture = new CultureInfo("en");
                string englishFile = Path.Combine(currentPath, "English.lng");
                InitLanguage(always, culture, englishFile, "English");

                culture = new CultureInfo("zh");
                string chineseFile = Path.Combine(currentPath, "SimpleChinese.lng");
                InitLanguage(always, culture, chineseFile, "Chinese");

                // UGII_LANG is lowercased before matching, so SIMPL_CHINESE also selects zh-CN. An
                // unset variable becomes an empty string and, like any unmatched value, falls
                // through to English.
                string UgiiLang = Environment.GetEnvironmentVariable("UGII_LANG");
                switch ((UgiiLang ?? string.Empty).ToLower())
                {
                    case "simpl_chinese":
                        // Only the current thread's UI culture changes, so resource lookups made
                        // afterwards on this thread use the chosen culture.
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
                        UFSession.GetUFSession().Text.LoadTranslationFile(chineseFile);
                        break;
                    case "japanese":
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja");
                        UFSession.GetUFSession().Text.LoadTranslationFile(japaneseFile);
                        break;
                    default:
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                        UFSession.GetUFSession().Text.LoadTranslationFile(englishFile);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure at any step, including generating the Japanese file, skips the
                // remaining languages, and no translation file is loaded.
                UI.GetUI().NXMessageBox.Show("Init Language", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
        }
        /// <summary> 初始化语言
        /// </summary>
        private static void InitLanguage(bool always, CultureInfo currentCulture, string fileName, string languageName)
        {
            // With createIfNotExists and tryParents both true, the set is loaded on demand and the
            // lookup falls back through parent cultures, so a language without its own satellite
            // resources can return the neutral set instead of null.
            ResourceSet rsSet = Language.ResourceManager.GetResourceSet(currentCulture, true, true);
            if (rsSet != null)
            {
                // With always false an existing .lng file is left as it is, so changed resource
                // strings reach disk only on a forced run or after the file is deleted.
                if (always || !File.Exists(fileName))
                {
                    // Every entry is flattened to its key and the ToString() of its value, and the
                    // indexer keeps the last value for a repeated key.
                    Dictionary<string, string> textDictionary = new Dictionary<string, string>();
                    foreach (System.Collections.DictionaryEntry entry in rsSet)
                    {
                        textDictionary[entry.Key.ToString()] = entry.Value.ToString();
                    }
                    // Hands the target file, the language name and the text map to
                    // LanguageFileGenerator, whose Generate call produces the .lng file.
                    var fileGenerator = new LanguageFileGenerator(fileName, languageName, textDictionary);
                    fileGenerator.Generate();
                }
            }
        }
        /// <summary> 初始化零件
        /// </summary>
        public static void InitParts()
        {
            // Unlike InitMenu, this method has no forced mode and no try/catch: each part is
            // written only when its file is missing, and an IO error propagates to Init.
            FileStream stream;
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            // This first entry is the same part that InitLanrelorCamV1 releases and that
            // AutoCamAdd registers in cam_general.opt.
            string filePath = Tools.GetApplicationPath(string.Empty) + @"LanrelorCamV1.prt";
            AddFile(files, filePath, Resources.LanrelorCamV1);
            filePath = Tools.GetApplicationPath(string.Empty) + @"A4_EDM.prt";
            AddFile(files, filePath, Resources.A4_EDM);
            filePath = Tools.GetApplicationPath(string.Empty) + @"A4_EDM_List.prt";
            AddFile(files, filePath, Resources.A4_EDM_List);
            filePath = Tools.GetApplicationPath(string.Empty) + @"A0_glb_part.prt";
            AddFile(files, filePath, Resources.A0_glb_part);
            filePath = Tools.GetApplicationPath(string.Empty) + @"A1_glb_part.prt";
            AddFile(files, filePath, Resources.A1_glb_part);
            filePath = Tools.GetApplicationPath(string.Empty) + @"A2_glb_part.prt";
            AddFile(files, filePath, Resources.A2_glb_part);
            filePath = Tools.GetApplicationPath(string.Empty) + @"A3_glb_part.prt";
            AddFile(files, filePath, Resources.A3_glb_part);
            filePath = Tools.GetApplicationPath(string.Empty) + @"A4_glb_part.prt";
            AddFile(files, filePath, Resources.A4_glb_part);
            filePath = Tools.GetApplicationPath(string.Empty) + @"ElectrodeLandscape1st.prt";
            AddFile(files, filePath, Resources.ElectrodeLandscape1st);
            filePath = Tools.GetApplicationPath(string.Empty) + @"ElectrodeLandscape2nd.prt";
            AddFile(files, filePath, Resources.ElectrodeLandscape2nd);
            filePath = Tools.GetApplicationPath(string.Empty) + @"ElectrodePortrait1st.prt";
            AddFile(files, filePath, Resources.ElectrodePortrait1st);
            filePath = Tools.GetApplicationPath(string.Empty) + @"ElectrodePortrait2nd.prt";
            AddFile(files, filePath, Resources.ElectrodePortrait2nd);
            filePath = Tools.GetApplicationPath(string.Empty) + @"PartLandscape1st.prt";
            AddFile(files, filePath, Resources.PartLandscape1st);
            filePath = Tools.GetApplicationPath(string.Empty) + @"PartLandscape2nd.prt";
            AddFile(files, filePath, Resources.PartLandscape2nd);
            filePath = Tools.GetApplicationPath(string.Empty) + @"PartPortrait1st.prt";
            AddFile(files, filePath, Resources.PartPortrait1st);
            filePath = Tools.GetApplicationPath(string.Empty) + @"PartPortrait2nd.prt";
            AddFile(files, filePath, Resources.PartPortrait2nd);
            // 样板模型
            filePath = Tools.GetApplicationPath("Symbols") + @"\MT_Csys_Tfriso.prt";
            // The symbol parts go into the Symbols folder, and the backslash is supplied here
            // because the folder string is joined by concatenation.
            AddFile(files, filePath, Resources.MT_Csys_Tfriso);
            filePath = Tools.GetApplicationPath("Symbols") + @"\MT_Csys_xy.prt";
            AddFile(files, filePath, Resources.MT_Csys_xy);
            filePath = Tools.GetApplicationPath("Symbols") + @"\MT_Csys_xz.prt";
            AddFile(files, filePath, Resources.MT_Csys_xz);


            // checkpin
            filePath = Tools.GetApplicationPath(string.Empty) + @"ElectrodeCheckPin.prt";
            AddFile(files, filePath, Resources.ElectrodeCheckPin);


            filePath = Tools.GetApplicationPath(string.Empty) + @"PartProbeStylus.prt";
            AddFile(files, filePath, Resources.PartProbeStylus);
            filePath = Tools.GetApplicationPath(string.Empty) + @"A4_PartSymmetry.prt";
            AddFile(files, filePath, Resources.A4_PartSymmetry);
            filePath = Tools.GetApplicationPath(string.Empty) + @"A4_Measurement_Result.prt";
            AddFile(files, filePath, Resources.A4_Measurement_Result);

            //A板组件
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\1270-JT.prt";
            AddFile(files, filePath, Resources._1270_JT);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\1600-JT.prt";
            AddFile(files, filePath, Resources._1600_JT);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\1800-JT.prt";
            AddFile(files, filePath, Resources._1800_JT);

            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500103.prt";
            AddFile(files, filePath, Resources._3A_500103);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500104.prt";
            AddFile(files, filePath, Resources._3A_500104);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500105.prt";
            AddFile(files, filePath, Resources._3A_500105);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500109.prt";
            AddFile(files, filePath, Resources._3A_520109);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500110.prt";
            AddFile(files, filePath, Resources._3A_520110);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500115.prt";
            AddFile(files, filePath, Resources._3A_520115);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500116.prt";
            AddFile(files, filePath, Resources._3A_520116);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500117.prt";
            AddFile(files, filePath, Resources._3A_520117);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500118.prt";
            AddFile(files, filePath, Resources._3A_520118);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500119.prt";
            AddFile(files, filePath, Resources._3A_520119);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500124.prt";
            AddFile(files, filePath, Resources._3A_520124);

            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\430-JT.prt";
            AddFile(files, filePath, Resources._430_JT);
            filePath = Tools.GetApplicationPath(@"ErowaPrt") + @"\640-JT.prt";
            AddFile(files, filePath, Resources._640_JT);

            //A板组件
            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\1270-JT.prt";
            // The ErowaPrt and ThreeR_Prt folders receive files with the same names, such as
            // 1270-JT.prt, from separate resources. Because their full paths differ, they are
            // separate dictionary keys and neither overwrites the other.
            AddFile(files, filePath, Resources._1270_JT1);
            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\1600-JT.prt";
            AddFile(files, filePath, Resources._1600_JT1);
            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\1800-JT.prt";
            AddFile(files, filePath, Resources._1800_JT1);

            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3R-120.prt";
            AddFile(files, filePath, Resources._3R_120);
            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3R-150.prt";
            AddFile(files, filePath, Resources._3R_150);
            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3R-350.prt";
            AddFile(files, filePath, Resources._3R_350);
            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3R-CD.prt";
            AddFile(files, filePath, Resources._3R_CD);

            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3Rtype1.prt";
            AddFile(files, filePath, Resources._3Rtype1);
            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3Rtype2.prt";
            AddFile(files, filePath, Resources._3Rtype2);
            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3Rtype3.prt";
            AddFile(files, filePath, Resources._3Rtype3);
            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3Rtype4.prt";
            AddFile(files, filePath, Resources._3Rtype4);
            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3Rtype5.prt";
            AddFile(files, filePath, Resources._3Rtype5);

            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\430-JT.prt";
            AddFile(files, filePath, Resources._430_JT1);
            filePath = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\640-JT.prt";
            AddFile(files, filePath, Resources._640_JT1);


            #region 刷新文件
            // Existing parts are never replaced, so an updated part resource reaches disk only
            // after the old file is deleted.
            foreach (var file in files)
            {
                if (!File.Exists(file.Key))
                {
                    stream = new FileStream(file.Key, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    stream.Write(file.Value, 0, file.Value.Length);
                    stream.Close(); stream.Dispose();
                }
            }
            #endregion
            files.Clear();
        }

        /// <summary> 初始化图片
        /// </summary>
        public static void InitImages()
        {
            // Each image resource goes through ImageHelper.ImageToBase64 and is decoded straight
            // back to bytes. Those bytes are written under a .png name, so the file content is
            // whatever encoding that helper produces.
            FileStream stream;
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            string filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_f88b0bbc_b9f4_4898_9700_3f9ba282530a.png";
            string picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_f88b0bbc_b9f4_4898_9700_3f9ba282530a);
            byte[] newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_2d44f988_b08b_43e9_acfc_986dd0989554.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_2d44f988_b08b_43e9_acfc_986dd0989554);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_13b680e8_8881_4c2b_b04a_df686fd7aee4.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_13b680e8_8881_4c2b_b04a_df686fd7aee4);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_1119d91c_5232_49b5_a108_9c16a74f9881.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_1119d91c_5232_49b5_a108_9c16a74f9881);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_333f31a2_1dc7_4404_9781_acd3963af2bc.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_333f31a2_1dc7_4404_9781_acd3963af2bc);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_7b8b0a98_3dcb_4697_9e9d_875373371dc1.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_7b8b0a98_3dcb_4697_9e9d_875373371dc1);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_d96c5060_4bc4_4b93_aed0_82654e6e8c99.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_d96c5060_4bc4_4b93_aed0_82654e6e8c99);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_676d9458_2fc2_4125_8b35_6179627f6ce5.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_676d9458_2fc2_4125_8b35_6179627f6ce5);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_05b22697_2768_4349_ab93_f8ab7e8c51e8.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_05b22697_2768_4349_ab93_f8ab7e8c51e8);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_24728bc4_78ba_42cd_922b_eb9cef7f1504.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_24728bc4_78ba_42cd_922b_eb9cef7f1504);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_a33a88c5_1b06_4bbb_b3b8_9f95fbc8aae0.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_a33a88c5_1b06_4bbb_b3b8_9f95fbc8aae0);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_8fe76281_ac65_4481_9e76_85a962852722.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_8fe76281_ac65_4481_9e76_85a962852722);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            filePath = Tools.GetApplicationPath(string.Empty) + @"ManufacturingScheme_62da0725_358e_4c6a_87b9_d7cf3a3eeb26.png";
            picStr = ImageHelper.ImageToBase64(Resources.ManufacturingScheme_62da0725_358e_4c6a_87b9_d7cf3a3eeb26);
            newRaw = Convert.FromBase64String(picStr);
            AddFile(files, filePath, newRaw);

            #region 刷新文件
            // As with parts, an image is written only when its file is missing, and exceptions
            // from the Base64 step or from file IO propagate to the caller.
            foreach (var file in files)
            {
                if (!File.Exists(file.Key))
                {
                    stream = new FileStream(file.Key, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    stream.Write(file.Value, 0, file.Value.Length);
                    stream.Close(); stream.Dispose();
                }
            }
            #endregion
            files.Clear();
        }

        /// <summary> 初始化零件
        /// </summary>
        public static void InitLanrelorCamV1()
        {
            // Writes only LanrelorCamV1.prt, with the same write-if-missing rule as InitParts;
            // Init does not call this method.
            FileStream stream;
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            string filePath = Tools.GetApplicationPath(string.Empty) + @"LanrelorCamV1.prt";
            AddFile(files, filePath, Resources.LanrelorCamV1);

            #region 刷新文件
            foreach (var file in files)
            {
                // An existing copy is kept even when the embedded resource differs from it.
                if (!File.Exists(file.Key))
                {
                    stream = new FileStream(file.Key, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    stream.Write(file.Value, 0, file.Value.Length);
                    stream.Close(); stream.Dispose();
                }
            }
            #endregion
            files.Clear();
        }
    }
}
