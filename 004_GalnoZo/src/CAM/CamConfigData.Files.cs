using System;
using System.IO;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// The CAM settings file, beside the add-in like ConfigData's Config.xml.
        /// </summary>
        private static string ConfigFile = AppDomain.CurrentDomain.BaseDirectory + "CamConfig.xml";

        /// <summary>
        /// The "application" folder beside the add-in's base directory (where the start-up writes
        /// the scheme pictures and the CAM template), with a trailing separator, created when
        /// missing; a non-empty path is joined to it.
        /// </summary>
        private static string GetApplicationPath(string path)
        {
            DirectoryInfo info = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            string applicationPath = Path.Combine(info.Parent.FullName, "application") + Path.DirectorySeparatorChar;
            if (!string.IsNullOrEmpty(path))
            {
                applicationPath = Path.Combine(applicationPath, path);
            }
            if (!Directory.Exists(applicationPath))
            {
                Directory.CreateDirectory(applicationPath);
            }
            return applicationPath;
        }
    }
}
