/*
 * Unpacks data embedded in the assembly's resources into files beside the add-in so NX can load
 * them. Init first generates language files and picks a UI culture, then writes menu, ribbon,
 * icon, macro and config files, and last writes template and symbol part files. The menu and part
 * steps each build a dictionary from target path to bytes and then write its entries in one loop,
 * so a duplicate path throws from Add before any file of that step is written. Paths come from
 * Tools.GetStartupPath, which ends in a backslash, and Tools.GetApplicationPath, which ends in one
 * only when given an empty string.
 */
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PelvaLio
{
    /// <summary>
    /// Holds only static members and no fields; each call works from the file system, the embedded
    /// resources and the config.
    /// </summary>
    public class NxInit
    {

        /// <summary>
        /// The always flag goes to the language and menu steps, where true rewrites every file and
        /// false writes only missing ones; InitParts takes no flag and only fills in missing files.
        /// InitLanguage and InitMenu catch their own exceptions and show an NX message box, so Init
        /// carries on after a failure there, while an exception from InitParts reaches Init's
        /// caller.
        /// </summary>
        public static void Init(bool always)
        {
            InitLanguage(always);
            InitMenu(always);
            InitParts();
        }

        /// <summary>
        /// Collects every menu-related target path with its resource bytes, then writes them; with
        /// always set it first clears old files from the startup folder. Any exception, including a
        /// duplicate key from Add or an I/O error, stops the method at that point and is shown as
        /// an error box titled Initialization Menu, and files already deleted or written stay that
        /// way.
        /// </summary>
        public static void InitMenu(bool always)
        {
            try
            {
                Dictionary<string, byte[]> menuFilePath = new Dictionary<string, byte[]>();
                string fileName;

                if (always)
                {
                    fileName = Tools.GetStartupPath();
                    // Lists only the top level of the startup folder; subfolders are neither
                    // searched nor touched.
                    List<string> listFiles = (from f in Directory.GetFiles(fileName, "*.men", SearchOption.TopDirectoryOnly) select f).ToList();
                    string dllFileName;
                    foreach (string s in listFiles)
                    {
                        // The test runs on the full path, so the main menu file, which is written
                        // again below anyway, stays while every other .men file in the folder is
                        // removed.
                        if (s.Contains("UG_Pritarix_Main"))
                        {

                        }
                        else File.Delete(s);
                    }

                    // The two DLL files in the startup folder are removed when present; nothing in
                    // this method writes them back.
                    dllFileName = Path.Combine(fileName, "Prironor-Dialog.dll");
                    if (File.Exists(dllFileName))
                    {
                        File.Delete(dllFileName);
                    }
                    dllFileName = Path.Combine(fileName, "Prironor-NxHelper.dll");
                    if (File.Exists(dllFileName))
                    {
                        File.Delete(dllFileName);
                    }

                }

                // GetStartupPath ends with a backslash, so the file name is appended directly; for
                // example a startup folder of D:\kit\startup\ gives
                // D:\kit\startup\UG_Pritarix_Main.men.
                fileName = Tools.GetStartupPath() + "UG_Pritarix_Main.men";
                // With a debugger attached the same path takes the debugger variant of the main
                // menu; with always false an existing file keeps whichever variant was written
                // earlier.
                if (Debugger.IsAttached)
                {
                    menuFilePath.Add(fileName, Properties.Resources.UG_Pritarix_Main_Debugger);
                }
                else
                {
                    menuFilePath.Add(fileName, Properties.Resources.UG_Pritarix_Main);
                }

                fileName = Tools.GetStartupPath() + "Pritarix_Icons.bma";
                menuFilePath.Add(fileName, Properties.Resources.Pritarix_Icons);
                fileName = Tools.GetStartupPath() + "Pritarix_Icons.24.bma";
                menuFilePath.Add(fileName, Properties.Resources.Pritarix_Icons_24);

                fileName = Tools.GetStartupPath() + "Pritarix_Icons_Cam.bma";
                menuFilePath.Add(fileName, Properties.Resources.Pritarix_Icons_Cam);
                fileName = Tools.GetStartupPath() + "Pritarix_Icons_Cam.24.bma";
                menuFilePath.Add(fileName, Properties.Resources.Pritarix_Icons_Cam_24);

                fileName = Tools.GetStartupPath() + "Pritarix_Icons_Legend.bma";
                menuFilePath.Add(fileName, Properties.Resources.Pritarix_Icons_Legend);

                fileName = Tools.GetStartupPath() + "Mt_Lanrelor_Main_Tool.tbr";
                menuFilePath.Add(fileName, Properties.Resources.Mt_Lanrelor_Main_Tool);

                // Files from here on go under the application folder; with an empty subfolder
                // GetApplicationPath returns the folder with its trailing backslash, so names are
                // appended directly.
                fileName = Tools.GetApplicationPath(string.Empty) + "UG_Pritarix_Manufacturing.men";
                menuFilePath.Add(fileName, Properties.Resources.UG_Pritarix_Manufacturing);

                fileName = Tools.GetApplicationPath(string.Empty) + "UG_Pritarix_Modeling.men";
                // The electrode management type in the config picks the Layer or Assemble variant
                // of this menu; the same test picks the modeling ribbon below, so on a full
                // rewrite both follow the same setting.
                if (GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == GalnoZo.Config.ElectrodeManagementTypeEnum.Layer)
                {
                    menuFilePath.Add(fileName, Properties.Resources.UG_Pritarix_Modeling_Layer);
                }
                else
                {
                    menuFilePath.Add(fileName, Properties.Resources.UG_Pritarix_Modeling_Assemble);
                }

                fileName = Tools.GetApplicationPath(string.Empty) + "UG_Pritarix_Drafting.men";
                menuFilePath.Add(fileName, Properties.Resources.UG_Pritarix_Drafting);

                fileName = Tools.GetApplicationPath(string.Empty) + "UG_Pritarix_Nopart.men";
                menuFilePath.Add(fileName, Properties.Resources.UG_Pritarix_Nopart);

                // With a subfolder, GetApplicationPath creates the nested profiles folder if
                // needed and returns a path without a trailing backslash, so these names start
                // with their own backslash.
                fileName = Tools.GetApplicationPath(@"profiles\UG_APP_NOPART") + @"\UG_APP_Nopart_Ribbon_Pritarix.rtb";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_Nopart_Ribbon_Pritarix);

                fileName = Tools.GetApplicationPath(@"profiles\UG_APP_DRAFTING") + @"\UG_APP_DRAFTING_Pritarix.dtx";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_DRAFTING_Pritarix);
                fileName = Tools.GetApplicationPath(@"profiles\UG_APP_DRAFTING") + @"\UG_APP_DRAFTING_Ribbon_Pritarix.rtb";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_DRAFTING_Ribbon_Pritarix);
                fileName = Tools.GetApplicationPath(@"profiles\UG_APP_DRAFTING") + @"\UG_APP_DRAFTING_Cascade_Pritarix.csb";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_DRAFTING_Cascade_Pritarix);

                fileName = Tools.GetApplicationPath(@"profiles\UG_APP_MANUFACTURING") + @"\UG_APP_MANUFACTURING_Pritarix.dtx";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_MANUFACTURING_Pritarix);
                fileName = Tools.GetApplicationPath(@"profiles\UG_APP_MANUFACTURING") + @"\UG_APP_MANUFACTURING_Ribbon_Pritarix.rtb";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_MANUFACTURING_Ribbon_Pritarix);
                fileName = Tools.GetApplicationPath(@"profiles\UG_APP_MANUFACTURING") + @"\UG_APP_MANUFACTURING_Cascade_Pritarix.csb";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_MANUFACTURING_Cascade_Pritarix);

                fileName = Tools.GetApplicationPath(@"profiles\UG_APP_MODELING") + @"\UG_APP_MODELING_Pritarix.dtx";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_MODELING_Pritarix);
                fileName = Tools.GetApplicationPath(@"profiles\UG_APP_MODELING") + @"\UG_APP_MODELING_Ribbon_Pritarix.rtb";
                if (GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == GalnoZo.Config.ElectrodeManagementTypeEnum.Layer)
                {
                    menuFilePath.Add(fileName, Properties.Resources.UG_APP_MODELING_Ribbon_Pritarix_Layer);
                }
                else
                {
                    menuFilePath.Add(fileName, Properties.Resources.UG_APP_MODELING_Ribbon_Pritarix_Assemble);
                }
                fileName = Tools.GetApplicationPath(@"profiles\UG_APP_MODELING") + @"\UG_APP_MODELING_Cascade_Pritarix.csb";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_MODELING_Cascade_Pritarix);

                // Macro files go in the Macro folder, one for each of the drafting, manufacturing
                // and modeling profiles above.
                fileName = Tools.GetApplicationPath(@"Macro") + @"\UG_APP_DRAFTING.macro";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_DRAFTING);

                fileName = Tools.GetApplicationPath(@"Macro") + @"\UG_APP_MANUFACTURING.macro";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_MANUFACTURING);

                fileName = Tools.GetApplicationPath(@"Macro") + @"\UG_APP_MODELING.macro";
                menuFilePath.Add(fileName, Properties.Resources.UG_APP_MODELING);

                fileName = Tools.GetApplicationPath(string.Empty) + @"tessUG.config";
                // The release number picks which tessUG text is written; for example release 1953
                // fails the first two tests and gets Nx1953tessUG, 1980 or above gets
                // Nx1980tessUG, and a release text that does not parse gives 0 and so the first
                // tessUG text.
                var version = Tools.GetRelease();
                byte[] byData = null;
                // These resources are strings, so they are turned into UTF-8 bytes;
                // Encoding.UTF8.GetBytes adds no byte order mark.
                if (version < 1847.0)
                    byData = System.Text.Encoding.UTF8.GetBytes(Properties.Resources.tessUG);
                else if (version < 1953)
                    byData = System.Text.Encoding.UTF8.GetBytes(Properties.Resources.NX1847_1926tessUG);
                else if (version < 1980)
                    byData = System.Text.Encoding.UTF8.GetBytes(Properties.Resources.Nx1953tessUG);
                else
                    byData = System.Text.Encoding.UTF8.GetBytes(Properties.Resources.Nx1980tessUG);
                menuFilePath.Add(fileName, byData);

                foreach (KeyValuePair<string, byte[]> pair in menuFilePath)
                {
                    // With always set every entry is rewritten; otherwise an existing file, even
                    // one edited by hand, is left as it is and only missing files are created.
                    if (always || (!File.Exists(pair.Key)))
                    {
                        // FileMode.Create truncates an existing file before the resource bytes are
                        // written, so none of the old content remains past the new length.
                        FileStream outFile = new FileStream(pair.Key, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                        outFile.Write(pair.Value, 0, pair.Value.Length);
                        outFile.Close();
                        outFile.Dispose();
                    }
                }
                menuFilePath.Clear();
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Initialization Menu", NXMessageBox.DialogType.Error, ex.Message);
            }
        }


        /// <summary>
        /// Generates one .lng file per language in the add-in base directory, then sets the
        /// thread's UI culture and loads one translation file into the NX session according to
        /// UGII_LANG. Generation comes first so the file passed to LoadTranslationFile has been
        /// written; if any step throws, the rest is skipped and an error box titled Init Language
        /// is shown.
        /// </summary>
        public static void InitLanguage(bool always)
        {
            string directoryName = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                CultureInfo japaneseCulture = new CultureInfo("ja");
                string japanFilePath = Path.Combine(directoryName, "Japanese.lng");
                InitLanguage(always, japaneseCulture, japanFilePath, "Japanese");

                CultureInfo englishCulture = new CultureInfo("en");
                string englishFilePath = Path.Combine(directoryName, "English.lng");
                InitLanguage(always, englishCulture, englishFilePath, "English");

                //简体中文
                CultureInfo chinaCulture = new CultureInfo("zh");
                string chinaPath = Path.Combine(directoryName, "SimpleChinese.lng");
                InitLanguage(always, chinaCulture, chinaPath, "Chinese");

                // When UGII_LANG is not set this returns null, which is treated as an empty name
                // and so falls back to English.
                string language = Environment.GetEnvironmentVariable("UGII_LANG");
                // The value is lower-cased, so the match ignores case: SIMPL_CHINESE selects
                // Chinese, Japanese selects Japanese, and any other value, such as german, falls
                // through to English.
                switch ((language ?? string.Empty).ToLower())
                {
                    case "simpl_chinese":
                        // Only the current thread's UI culture changes; other threads keep their
                        // own.
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
                        UFSession.GetUFSession().Text.LoadTranslationFile(chinaPath);
                        break;
                    case "japanese":
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja");
                        UFSession.GetUFSession().Text.LoadTranslationFile(japanFilePath);
                        break;
                    default:
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                        UFSession.GetUFSession().Text.LoadTranslationFile(englishFilePath);
                        break;
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Init Language", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
        }

        /// <summary>
        /// Writes the file for one culture only when a resource set is found and either always is
        /// set or the file is missing. GetResourceSet is called with createIfNotExists and
        /// tryParents true, so a culture without its own resources falls back to its parent and
        /// finally to the neutral resources, and that fallback text is what gets written.
        /// </summary>
        private static void InitLanguage(bool always, CultureInfo currentCulture, string fileName, string languageName)
        {
            var resourceSet = Language.ResourceManager.GetResourceSet(currentCulture, true, true);
            if (resourceSet != null)
            {
                if (always || (!File.Exists(fileName)))
                {
                    Dictionary<string, string> dictResource = new Dictionary<string, string>();
                    // Every key and value of the set is copied as text into a dictionary, and the
                    // generator receives the target path, the language label and that dictionary.
                    foreach (DictionaryEntry entry in resourceSet)
                    {
                        dictResource.Add(entry.Key.ToString(), entry.Value.ToString());
                    }
                    LanguageFileGenerator generator = new LanguageFileGenerator(fileName, languageName, dictResource);
                    generator.Generate();
                }
            }
        }

        /// <summary>
        /// Writes template and symbol part files and the parts in the ErowaPrt and ThreeR_Prt
        /// folders, but only those that are missing; it has no always flag, so existing part files
        /// are never replaced. Unlike the other steps it has no try/catch, so a duplicate key or
        /// I/O error propagates to the caller.
        /// </summary>
        public static void InitParts()
        {
            Dictionary<string, byte[]> partFilePath = new Dictionary<string, byte[]>();

            // Top-level parts use GetApplicationPath(string.Empty), which ends in a backslash, so
            // the name is appended directly.
            string assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "LanrelorCamV1.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.LanrelorCamV1);

            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "A4_EDM.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.A4_EDM);
            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "A4_EDM_List.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.A4_EDM_List);

            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "ElectrodeLandscape1st.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.ElectrodeLandscape1st);
            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "ElectrodeLandscape2nd.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.ElectrodeLandscape2nd);
            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "ElectrodePortrait1st.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.ElectrodePortrait1st);
            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "ElectrodePortrait2nd.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.ElectrodePortrait2nd);
            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "PartLandscape1st.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.PartLandscape1st);
            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "PartLandscape2nd.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.PartLandscape2nd);

            // The Symbols path has no trailing backslash, so these file names start with their
            // own backslash.
            assemblePartFileName = Tools.GetApplicationPath("Symbols") + @"\MT_Csys_Tfriso.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.MT_Csys_Tfriso);
            assemblePartFileName = Tools.GetApplicationPath("Symbols") + @"\MT_Csys_xy.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.MT_Csys_xy);
            assemblePartFileName = Tools.GetApplicationPath("Symbols") + @"\MT_Csys_xz.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.MT_Csys_xz);

            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "ElectrodeCheckPin.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.ElectrodeCheckPin);
            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "PartProbeStylus.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.PartProbeStylus);
            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "A4_PartSymmetry.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.A4_PartSymmetry);
            assemblePartFileName = Tools.GetApplicationPath(string.Empty) + "A4_Measurement_Result.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources.A4_Measurement_Result);

            // ErowaPrt and ThreeR_Prt names also start with their own backslash, and the two
            // folders share file names, so each needs its own resource.
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\1270-JT.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._1270_JT);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\1600-JT.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._1600_JT);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\1800-JT.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._1800_JT);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500103.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3A_500103);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500104.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3A_500104);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500105.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3A_500105);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500109.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3A_520109);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500110.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3A_520110);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500115.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3A_520115);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500116.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3A_520116);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500117.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3A_520117);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500118.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3A_520118);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500119.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3A_520119);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\3A-500124.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3A_520124);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\430-JT.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._430_JT);
            assemblePartFileName = Tools.GetApplicationPath(@"ErowaPrt") + @"\640-JT.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._640_JT);

            // These keys differ from the ErowaPrt ones only by folder, which keeps them distinct
            // in the dictionary even where the file name repeats.
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\1270-JT.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._1270_JT1);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\1600-JT.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._1600_JT1);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\1800-JT.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._1800_JT1);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3R-120.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3R_120);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3R-150.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3R_150);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3R-350.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3R_350);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3R-CD.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3R_CD);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3Rtype1.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3Rtype1);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3Rtype2.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3Rtype2);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3Rtype3.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3Rtype3);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3Rtype4.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3Rtype4);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\3Rtype5.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._3Rtype5);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\430-JT.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._430_JT1);
            assemblePartFileName = Tools.GetApplicationPath(@"ThreeR_Prt") + @"\640-JT.prt";
            partFilePath.Add(assemblePartFileName, Properties.Resources._640_JT1);

            // Each missing file is created and filled with the embedded bytes; existing files are
            // skipped whatever their content.
            foreach (KeyValuePair<string, byte[]> pair in partFilePath)
            {
                if (!File.Exists(pair.Key))
                {
                    // The stream is closed right after the write so the file is not held open
                    // while the loop continues.
                    FileStream outFile = new FileStream(pair.Key, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    outFile.Write(pair.Value, 0, pair.Value.Length);
                    outFile.Close();
                    outFile.Dispose();
                }
            }
            partFilePath.Clear();
        }
    }
}
