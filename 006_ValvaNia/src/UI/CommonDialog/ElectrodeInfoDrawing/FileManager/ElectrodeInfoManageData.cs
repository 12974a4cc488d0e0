/*
 * Keeps a shared list of dated text records for an NX part in a hidden file next to the part file,
 * named after the part's journal identifier with an ".anew" extension. LoadInformation must run
 * before Information is read, because Information stays null until then; it replaces the shared
 * instance with the file's contents or with a new empty one. SaveInformation writes that shared
 * instance through LocalFileManager and shows a message box instead of throwing when anything
 * fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ValvaNia.UI.CommonDialog.ElectrodeInfoDrawing.FileManager
{
    [Serializable]
    internal class ElectrodeInfoManageData : DormeTia.Server.DataFileBase
    {
        static ElectrodeInfoManageData information;
        List<ElectrodeInfoManageData.ManageRecord> records;

        private static string GetInformationFilePath(NXOpen.BasePart part)
        {
            // A part in folder D whose journal identifier is P maps to D\P.anew.
            var partFile = new FileInfo(part.FullPath);
            var fileName = part.JournalIdentifier + ".anew";
            return Path.Combine(partFile.DirectoryName, fileName);
        }

        public static ElectrodeInfoManageData Information
        {
            get
            {
                return information;
            }
        }

        public static void SaveInformation(NXOpen.BasePart part)
        {
            try
            {
                var path = GetInformationFilePath(part);
                // If the save below then fails, the earlier file is already gone.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                if (ValvaNia.ElectrodeInfo.LocalFileManager.SaveDataToFile(path, ElectrodeInfoManageData.Information))
                {
                    //設定為隱藏檔
                    FileInfo d = new FileInfo(path);
                    // The file is only marked hidden when SaveDataToFile reports success.
                    d.Attributes |= FileAttributes.Hidden;
                }
            }
            catch (Exception ext)
            {
                MessageBox.Show("Save Information File failed : " + ext.Message);
            }
        }

        public static void LoadInformation(NXOpen.BasePart part)
        {
            var path = GetInformationFilePath(part);
            // A missing file starts the part with empty data.
            if (File.Exists(path))
            {
                information = ValvaNia.ElectrodeInfo.LocalFileManager.ReadDataFormFile<ElectrodeInfoManageData>(path);
            }
            else
            {
                information = null;
            }

            // This also covers a read that returns null, so Information is not null once this
            // method returns.
            if (information == null)
            {
                information = new ElectrodeInfoManageData();
            }
        }

        public List<ElectrodeInfoManageData.ManageRecord> Records
        {
            get
            {
                // Created on demand, so Records never returns null, even when the field was never
                // assigned or was set to null.
                if (records == null)
                {
                    records = new List<ElectrodeInfoManageData.ManageRecord>();
                }
                return records;
            }
            set
            {
                records = value;
            }
        }

        [Serializable]
        public class ManageRecord
        {
            public ManageRecord()
            {
            }

            public ManageRecord(DateTime date, string content)
            {
                this.Date = date;
                this.Content = content;
            }

            public string Content { get; set; }

            public DateTime Date { get; set; }
        }
    }
}
