using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DormeTia.Server;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// The work log of a part (uploads and other tasks, with their times), kept in a hidden side
    /// file next to the part: the part's name with an ".anew" extension. One shared instance holds
    /// the log of the part last loaded.
    /// </summary>
    [DataContract]
    public class WorkInformation : DataFileBase
    {
        private static WorkInformation information;

        [DataMember]
        private List<Log> logs;

        /// <summary>The log of the part last loaded by LoadInformation.</summary>
        public static WorkInformation Information
        {
            get { return information; }
        }

        /// <summary>The entries, oldest first.</summary>
        public List<Log> Logs
        {
            get
            {
                // A log read from a file without entries comes back with no list.
                if (logs == null)
                {
                    logs = new List<Log>();
                }
                return logs;
            }
            set { logs = value; }
        }

        private static string GetInformationFilePath(NXOpen.BasePart part)
        {
            var partFile = new FileInfo(part.FullPath);
            return Path.Combine(partFile.DirectoryName, part.JournalIdentifier + ".anew");
        }

        /// <summary>
        /// Reads the part's log; a part without a log file starts an empty one, so Information
        /// is never null after a load.
        /// </summary>
        public static void LoadInformation(NXOpen.BasePart part)
        {
            var path = GetInformationFilePath(part);
            information = File.Exists(path) ? LocalFileManager.ReadDataFormFile<WorkInformation>(path) : null;
            if (information == null)
            {
                information = new WorkInformation();
            }
        }

        /// <summary>
        /// Writes the shared log to the part's side file (hidden); LoadInformation must have run
        /// for the same part. A failure is shown to the user.
        /// </summary>
        public static void SaveInformation(NXOpen.BasePart part)
        {
            try
            {
                var path = GetInformationFilePath(part);
                // The old file goes first, which also lifts its Hidden attribute before the write.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                if (LocalFileManager.SaveDataToFile(path, Information ?? new WorkInformation()))
                {
                    new FileInfo(path).Attributes |= FileAttributes.Hidden;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save Information File failed : " + ex.Message);
            }
        }

        /// <summary>One entry of the log.</summary>
        [DataContract]
        public class Log
        {
            public Log()
            {
            }

            public Log(DateTime date, string name)
            {
                LogDate = date;
                LogName = name;
            }

            [DataMember]
            public string LogName { get; set; }

            [DataMember]
            public DateTime LogDate { get; set; }
        }
    }
}
