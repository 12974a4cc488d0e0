/*
 * Builds folder paths beside the add-in's base directory, creating them when missing, and reads
 * the running NX release as a number. Each path helper takes the parent of the base directory,
 * adds application or startup, and on any exception shows an NX error box and returns an empty
 * string.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.UF;

using System.Text.RegularExpressions;

namespace PelvaLio
{
    public class Tools
    {
        /// <summary>
        /// Combines the application folder with each given segment in order, so ("profiles",
        /// "UG_APP_MODELING") gives ...\application\profiles\UG_APP_MODELING; Path.Combine drops
        /// earlier parts if a segment is rooted. A call with one string argument binds to the
        /// string overload below instead.
        /// </summary>
        public static string GetApplicationPath(params string[] paths)
        {
            try
            {
                DirectoryInfo info = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                string dllPath = info.Parent.FullName + @"\application\";
                List<string> pathParts = new List<string>();
                pathParts.Add(dllPath);
                pathParts.AddRange(paths);


                dllPath = Path.Combine(pathParts.ToArray());

                if (!Directory.Exists(dllPath))
                {
                    Directory.CreateDirectory(dllPath);
                }

                return dllPath;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Get Application Path", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// With an empty or null path the result keeps its trailing backslash; for example a base
        /// directory of D:\kit\bin\ gives D:\kit\application\, while path Symbols gives
        /// D:\kit\application\Symbols with none.
        /// </summary>
        public static string GetApplicationPath(string path)
        {
            try
            {
                // 获取我的程序目录
                DirectoryInfo info = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                string dllPath = info.Parent.FullName + @"\application\";

                if (!string.IsNullOrEmpty(path))
                {
                    dllPath = Path.Combine(dllPath, path);
                }
                if (!Directory.Exists(dllPath))
                {
                    Directory.CreateDirectory(dllPath);
                }

                return dllPath;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Get Application Path", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// The result always ends in a backslash, so callers append file names directly; the folder
        /// is created if missing.
        /// </summary>
        public static string GetStartupPath()
        {
            try
            {
                DirectoryInfo info = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                string dllPath = info.Parent.FullName + @"\startup\";

                if (!Directory.Exists(dllPath))
                {
                    Directory.CreateDirectory(dllPath);
                }

                return dllPath;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Get startup Path", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns the first number, with an optional decimal part, in the release text, truncated to an int;
        /// if nothing parses, it returns 0.
        /// </summary>
        public static int GetRelease()
        {
            UFSession theUFSession = UFSession.GetUFSession();

            string release;
            theUFSession.UF.GetRelease(out release);
            // The match takes digits with an optional fraction, so text whose first number is 1953
            // yields 1953.
            string versionNumber = Regex.Match(release, @"[0-9]+(\.[0-9]+)?").Value;
            double number;
            bool result = double.TryParse(versionNumber, out number);

            return (int)number;
        }
    }
}
