/*
 * Builds the file paths for an electrode's side data (coordinates, material bills, drawings,
 * export parts, CAM files, 3D previews, check points, NC program bills) and saves and loads those
 * data objects. Most paths are resolved with PubTools.GetFileFullNameByReferenceFile against the
 * work or display part's file. When CreateElectrodeSubfolders is on, a part's journal identifier
 * is added as an extra name level. Save methods create the target directory, then call
 * SaveDataToFile, which stamps the object's metadata before serialising. Read methods return null
 * or default when the file is missing, and ReadDataFormFile deletes a file that fails with a
 * non-IO error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoZo.Config;
using DormeTia;
using DormeTia.Server;
using ValvaNia.Utils;
using NXOpen;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 本地文件管理
    /// </summary>
    public class LocalFileManager
    {
        /// <summary>
        /// The loaded part whose file is the given path (compared as full paths, ignoring case),
        /// or null when no loaded part has that file.
        /// </summary>
        public static Part GetOpenedPartByPath(string fullPath)
        {
            if (string.IsNullOrEmpty(fullPath)) return null;
            // Both sides go through Path.GetFullPath, so relative paths and separator differences
            // do not stop a match. Null or empty input returns null before any lookup.
            string wanted = Path.GetFullPath(fullPath);
            foreach (Part part in Session.GetSession().Parts)
            {
                // Parts with no file path are skipped, so they can never match.
                if (!string.IsNullOrEmpty(part.FullPath) && string.Equals(Path.GetFullPath(part.FullPath), wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return part;
                }
            }
            return null;
        }

        #region GER WaterLine
        /// <summary>
        ///  获取文件内容
        /// </summary>
        public static FileContent GetFileContent(string filePath, string mouldid,
            FileInformationTypeEnum fileInformationType)
        {
            // Reads the whole file into memory. The content timestamp is the current time, not the
            // file's own time. A missing file gives null.
            FileInfo fileInfo = new FileInfo(filePath);
            if (fileInfo.Exists)
            {
                FileContent resfile = new FileContent(fileInfo.Name, File.ReadAllBytes(fileInfo.FullName), DateTime.Now);
                resfile.RelatedID = mouldid;
                resfile.FileInformationType = fileInformationType;
                return resfile;
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region 部件信息文件

        /// <summary>
        /// Both part-information methods only forward to WorkInformation and add no checks
        /// of their own.
        /// </summary>
        public static void SaveInformationFile(BasePart part)
        {
            WorkInformation.SaveInformation(part);
        }

        public static void LoadInformationFile(BasePart part)
        {
            WorkInformation.LoadInformation(part);
        }

        #endregion

        #region Electrode 坐标本地文件相关方法

        /// <summary>
        /// 保存电极的原始坐标信息
        /// </summary>
        /// <param name="electrodeCoordinate"></param>
        /// <returns></returns>
        public static bool SaveElectrodeCoordinate(ElectrodeCoordinateBill electrodeCoordinate)
        {
            // The path depends on the current work part, so this must run while the intended part
            // is the work part.
            string filePath = GetElectrodeCoordinateFilePath(electrodeCoordinate.Electorde_ID);
            var fileInfo = new FileInfo(filePath);
            if (!Directory.Exists(fileInfo.DirectoryName))
            {
                Directory.CreateDirectory(fileInfo.DirectoryName);
            }

            // Returns false when serialisation throws. The created directory stays in place.
            return SaveDataToFile(filePath, electrodeCoordinate);
        }

        /// <summary>
        /// 读取电极坐标信息
        /// </summary>
        /// <param name="Electorde_ID"></param>
        /// <returns></returns>
        public static ElectrodeCoordinateBill ReadElectrodeCoordinate(string Electorde_ID)
        {
            // Missing file gives null. A file that fails to deserialise may be deleted by
            // ReadDataFormFile and also gives null.
            string filePath = GetElectrodeCoordinateFilePath(Electorde_ID);
            if (!File.Exists(filePath))
            {
                return null;
            }

            var coorBill = ReadDataFormFile<ElectrodeCoordinateBill>(filePath);

            return coorBill;
        }

        /// <summary>
        /// 电极坐标文件路径
        /// </summary>
        /// <param name="Electorde_ID"></param>
        /// <returns></returns>
        public static string GetElectrodeCoordinateFilePath(string Electorde_ID)
        {
            // The file is named "<id>.coo" in the configured other-export folder, resolved against
            // the work part's file. With subfolders on, the work part's journal identifier is
            // passed as an extra level.
            string fileName = Electorde_ID + ".coo";
            string filePath;
            if (ConfigData.Config.CreateElectrodeSubfolders)
            {
                var journalIdentifier = NXOpen.Session.GetSession().Parts.Work.JournalIdentifier;
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    NXOpen.Session.GetSession().Parts.Work.FullPath, journalIdentifier,
                    ConfigData.Config.ElectrodeExportOtherFolder, fileName);
            }
            else
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    NXOpen.Session.GetSession().Parts.Work.FullPath,
                    ConfigData.Config.ElectrodeExportOtherFolder, fileName);
            }

            return filePath;
        }

        #endregion

        #region ElectrodeMaterialBill 电极材料清单

        public static string GetElectrodeMaterialBillID(string ElectrodeMakePartName)
        {
            // The ID is the current UTC time in Unix milliseconds, so IDs sort by creation time.
            // It is built from the clock alone.
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
        }

        public static string GetElectrodeMaterialBillFilePath(string BillID)
        {
            string fileName = BillID + ".mat";
            string filePath;
            // The subfolder name and the base path both come from the display part, matching the
            // folder that GetElectrodeMaterialBills lists.
            var journalIdentifier = NXOpen.Session.GetSession().Parts.Display.JournalIdentifier;

            if (ConfigData.Config.CreateElectrodeSubfolders)
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    NXOpen.Session.GetSession().Parts.Display.FullPath, journalIdentifier,
                    ConfigData.Config.ElectrodeExportOtherFolder, fileName);
            }
            else
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    NXOpen.Session.GetSession().Parts.Display.FullPath,
                    ConfigData.Config.ElectrodeExportOtherFolder, fileName);
            }

            return filePath;
        }

        /// <summary>
        /// 电极材料清单 Excel 文件路径
        /// </summary>
        /// <param name="BillID"></param>
        /// <returns></returns>
        public static string GetElectrodeMaterialBillExcelFilePath(string BillID)
        {
            // Unlike the .mat path, the subfolder name comes from the display part while the base
            // path comes from the work part. The two differ when the work part is not the display
            // part.
            string fileName = BillID + ".xlsx";
            string filePath;
            var journalIdentifier = NXOpen.Session.GetSession().Parts.Display.JournalIdentifier;

            if (ConfigData.Config.CreateElectrodeSubfolders)
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    NXOpen.Session.GetSession().Parts.Work.FullPath, journalIdentifier,
                    ConfigData.Config.ElectrodeExportOtherFolder, fileName);
            }
            else
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    NXOpen.Session.GetSession().Parts.Work.FullPath,
                    ConfigData.Config.ElectrodeExportOtherFolder, fileName);
            }

            return filePath;
        }

        /// <summary>
        /// 保存电极材料清单
        /// </summary>
        /// <param name="electrodeCoordinate"></param>
        /// <returns></returns>
        public static string SaveElectrodeMaterialBill(ElectrodeMaterialBill electrodeCoordinate)
        {
            // The bill's OrderNumber is used as the bill ID, so it names the .mat file. Saving
            // again with the same order number overwrites the same file.
            string filePath = GetElectrodeMaterialBillFilePath(electrodeCoordinate.OrderNumber);
            var fileInfo = new FileInfo(filePath);
            if (!Directory.Exists(fileInfo.DirectoryName))
            {
                Directory.CreateDirectory(fileInfo.DirectoryName);
            }

            // Callers get the saved path on success and an empty string on failure, not a bool.
            if (SaveDataToFile(filePath, electrodeCoordinate))
            {
                return filePath;
            }
            else
            {
                return string.Empty;
            }
        }

        public static ElectrodeMaterialBill GetElectrodeMaterialBill(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            return ReadDataFormFile<ElectrodeMaterialBill>(filePath);
        }

        public static List<ElectrodeMaterialBill> GetElectrodeMaterialBills()
        {
            var bills = new List<ElectrodeMaterialBill>();
            var curPart = NXOpen.Session.GetSession().Parts.Display;
            var parentFilePath = curPart.FullPath;
            string parantFileName = curPart.JournalIdentifier;
            // Passing an empty file name returns the folder that GetElectrodeMaterialBillFilePath
            // writes into. If the display part has no path, the result is empty, Directory.Exists
            // fails, and an empty list comes back.
            var materialBillPath = GetElectrodeOtherFilePath(parentFilePath, parantFileName, "");
            if (!Directory.Exists(materialBillPath))
            {
                return bills;
            }

            var matFiles = Directory.GetFiles(materialBillPath, "*.mat");
            foreach (var file in matFiles)
            {
                // Unreadable bills are left out of the result instead of stopping the listing.
                var curBill = GetElectrodeMaterialBill(file);
                if (curBill != null)
                {
                    bills.Add(curBill);
                }
            }

            return bills;
        }

        #endregion

        #region 电极图纸本地相关方法

        /// <summary>
        /// 电极图纸图片
        /// </summary>
        /// <param name="DrawingSheetName"></param>
        /// <returns></returns>
        public static string GetElectrodeDrawingCgmFilePath(string DrawingSheetName)
        {
            // Drawing files are named after the drawing sheet, "<sheet>.cgm" here and
            // "<sheet>.pdf" below. Both follow the same work-part scheme as the coordinate file.
            string fileName = DrawingSheetName + ".cgm";
            string filePath;

            if (ConfigData.Config.CreateElectrodeSubfolders)
            {
                var journalIdentifier = NXOpen.Session.GetSession().Parts.Work.JournalIdentifier;
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    NXOpen.Session.GetSession().Parts.Work.FullPath, journalIdentifier,
                    ConfigData.Config.ElectrodeExportOtherFolder, fileName);
            }
            else
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    NXOpen.Session.GetSession().Parts.Work.FullPath,
                    ConfigData.Config.ElectrodeExportOtherFolder, fileName);
            }

            return filePath;
        }

        /// <summary>
        /// 电极图纸 PDF
        /// </summary>
        /// <param name="DrawingSheetName"></param>
        /// <returns></returns>
        public static string GetElectrodeDrawingPdfFilePath(string DrawingSheetName)
        {
            string fileName = DrawingSheetName + ".pdf";
            string filePath;

            if (ConfigData.Config.CreateElectrodeSubfolders)
            {
                var journalIdentifier = NXOpen.Session.GetSession().Parts.Work.JournalIdentifier;
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    NXOpen.Session.GetSession().Parts.Work.FullPath, journalIdentifier,
                    ConfigData.Config.ElectrodeExportOtherFolder, fileName);
            }
            else
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    NXOpen.Session.GetSession().Parts.Work.FullPath,
                    ConfigData.Config.ElectrodeExportOtherFolder, fileName);
            }

            return filePath;
        }

        #endregion

        #region GetElectrodeExportPartFilePath

        /// <summary>
        /// The base path is the given electrode part path, but the subfolder name is the journal
        /// identifier of the session's work part, not of that path.
        /// </summary>
        public static string GetElectrodeExportPartFilePath(string ElectrodeMakePartPath, string fileName)
        {
            string filePath;
            if (ConfigData.Config.CreateElectrodeSubfolders)
            {
                var journalIdentifier = NXOpen.Session.GetSession().Parts.Work.JournalIdentifier;
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    ElectrodeMakePartPath, journalIdentifier, ConfigData.Config.ElectrodeExportPartFolder, fileName);
            }
            else
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    ElectrodeMakePartPath, ConfigData.Config.ElectrodeExportPartFolder, fileName);
            }

            return filePath;
        }

        /// <summary>
        /// Same scheme as GetElectrodeExportPartFilePath, but the folder is the fixed name "CAM
        /// Stp" instead of a configured one.
        /// </summary>
        public static string GetElectrodeExportSingleCAMStpFilePath(string ElectrodeMakePartPath, string fileName)
        {
            string filePath;
            if (ConfigData.Config.CreateElectrodeSubfolders)
            {
                var journalIdentifier = NXOpen.Session.GetSession().Parts.Work.JournalIdentifier;
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    ElectrodeMakePartPath, journalIdentifier, "CAM Stp", fileName);
            }
            else
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    ElectrodeMakePartPath, "CAM Stp", fileName);
            }

            return filePath;
        }

        /// <summary>
        /// CAM files of an electrode (CAM part, X_T) go to the configured CAM folder beside the electrode part,
        /// under the work part's name when subfolders are on.
        /// </summary>
        public static string GetElectrodeExportCAMFilePath(string ElectrodeMakePartPath, string fileName)
        {
            string filePath;
            if (ConfigData.Config.CreateElectrodeSubfolders)
            {
                var journalIdentifier = NXOpen.Session.GetSession().Parts.Work.JournalIdentifier;
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    ElectrodeMakePartPath, journalIdentifier, ConfigData.Config.ElectrodeExportCAMFolder, fileName);
            }
            else
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    ElectrodeMakePartPath, ConfigData.Config.ElectrodeExportCAMFolder, fileName);
            }

            return filePath;
        }

        /// <summary>
        /// Coordinates are read from their .coo file on every ReadElectrodeCoordinate and no copy
        /// is kept here, so a deleted file is never served from memory: nothing to drop.
        /// </summary>
        public static void InvalidateElectrodeCoordinateCache(string coordinateFile)
        {
        }

        #endregion

        #region 3d文件

        /// <summary>
        /// 电极 3D 预览文件路径
        /// </summary>
        /// <param name="ElectrodeMakePartPath"></param>
        /// <param name="ElectrodeMakePartName"></param>
        /// <param name="electrodeId"></param>
        /// <returns></returns>
        public static string GetElectrodeMtpFilePath(string ElectrodeMakePartPath, string ElectrodeMakePartName,
            string electrodeId)
        {
            // Goes through GetElectrodeOtherFilePath, so the subfolder name is the given
            // ElectrodeMakePartName rather than a session part's identifier.
            string FileName = electrodeId + ".mtp";
            return GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, FileName);
        }

        /// <summary>
        /// 保存3d 文件预览
        /// </summary>
        /// <param name="graphicFiles"></param>
        public static bool SaveElectrodeMtpFile(string ElectrodeMakePartPath, string ElectrodeMakePartName,
            string electrodeId,
            ElectrodeGraphicFiles graphicFiles)
        {
            var filePath = GetElectrodeMtpFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, electrodeId);

            // The returned bool is SaveDataToFile's result. This method creates no directory
            // itself.
            return SaveDataToFile(filePath, graphicFiles);
        }

        public static ElectrodeGraphicFiles GetElectrodeGraphicFiles(string fileNamePath)
        {
            return ReadDataFormFile<ElectrodeGraphicFiles>(fileNamePath);
        }

        #endregion

        #region GetElectrodeOtherFilePath

        /// <summary>
        /// Shared path builder for files tied to a named electrode part. Returns an empty string
        /// when the part path is null or empty. With subfolders on, the name argument becomes the
        /// extra level.
        /// </summary>
        public static string GetElectrodeOtherFilePath(string ElectrodeMakePartPath, string ElectrodeMakePartName,
            string FileName)
        {
            string filePath = string.Empty;
            if (string.IsNullOrEmpty(ElectrodeMakePartPath) || string.IsNullOrEmpty(ElectrodeMakePartPath))
            {
                return string.Empty;
            }

            if (ConfigData.Config.CreateElectrodeSubfolders)
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    ElectrodeMakePartPath, ElectrodeMakePartName, ConfigData.Config.ElectrodeExportOtherFolder,
                    FileName);
            }
            else
            {
                filePath = PubTools.GetFileFullNameByReferenceFile(
                    ElectrodeMakePartPath, ConfigData.Config.ElectrodeExportOtherFolder, FileName);
            }

            return filePath;
        }

        #endregion

        #region 通用方法

        /// <summary>
        /// Stamps the object before writing. LastSavedPath is always set. CreateAt is set only
        /// while it still holds DateTime.MinValue, meaning never set, so it keeps the first save
        /// time. Creator gets the configured default only when empty. ModifyAt moves on every save.
        /// Any exception returns false, but the stamps already applied stay on the object.
        /// </summary>
        public static bool SaveDataToFile(string fileNamePath, DataFileBase dataFile)
        {
            try
            {
                dataFile.LastSavedPath = fileNamePath;
                if (dataFile.CreateAt == DateTime.MinValue)
                {
                    dataFile.CreateAt = DateTime.Now;
                }

                if (string.IsNullOrEmpty(dataFile.Creator))
                {
                    dataFile.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                }

                dataFile.ModifyAt = DateTime.Now;
                // Serialized as its own type: a serializer made for DataFileBase refuses the derived
                // data files, so every save would fail.
                SerializerHelper.SecureSerializeToFile((dynamic)dataFile, fileNamePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes back to the path the object was last read from, which ReadDataFormFile records.
        /// Returns false for objects that were never loaded from a file.
        /// </summary>
        public static bool SaveDataToOriginalPath(DataFileBase dataFile)
        {
            if (!string.IsNullOrEmpty(dataFile.LastOpenedPath))
            {
                return SaveDataToFile(dataFile.LastOpenedPath, dataFile);
            }

            return false;
        }

        /// <summary>
        /// Generic loader for all the data files. A missing file gives default(dataT), which is
        /// null for these reference types.
        /// </summary>
        public static dataT ReadDataFormFile<dataT>(string fileNamePath)
        {
            try
            {
                if (!File.Exists(fileNamePath))
                {
                    return default(dataT);
                }

                // An IO error while reading returns the default value and keeps the file; any
                // other exception deletes the file at this path and returns the default value.
                dataT data = SerializerHelper.SecureDeserializeFromFile<dataT>(fileNamePath);
                DataFileBase dataFile = null;
                if (data != null)
                {
                    dataFile = data as DataFileBase;
                    // Recording LastOpenedPath lets SaveDataToOriginalPath later write the object
                    // back to the same file.
                    dataFile.LastOpenedPath = fileNamePath;
                }

                return data;
            }
            catch (IOException)
            {
                return default(dataT);
            }
            catch (Exception)
            {
                File.Delete(fileNamePath);
                return default(dataT);
            }
        }

        #endregion

        #region 电极检查用的临时检查点文件读写删

        /// <summary>
        /// 检查点文件
        /// </summary>
        /// <param name="nxFacePointData"></param>
        /// <returns></returns>
        public static bool SaveNxFacePointData(CheckDataPacket nxFacePointData)
        {
            // Check-point data is keyed by electrode ID. Its path has no subfolder option, unlike
            // the coordinate and drawing files.
            string filePath = GetElectrodeCheckPointFilePath(nxFacePointData.Electorde_ID);
            var fileInfo = new FileInfo(filePath);
            if (!Directory.Exists(fileInfo.DirectoryName))
            {
                Directory.CreateDirectory(fileInfo.DirectoryName);
            }

            return SaveDataToFile(filePath, nxFacePointData);
        }

        /// <summary>
        /// 读取检查点文件
        /// </summary>
        /// <param name="workPart"></param>
        /// <returns></returns>
        public static CheckDataPacket ReadNxFacePointData(Part workPart)
        {
            // The electrode ID comes from the part's ElectrodeAttribute property, then the ID
            // overload does the read.
            ElectrodeAttribute attribute = PropertyTool.GetProperty<ElectrodeAttribute>(workPart);
            return ReadNxFacePointData(attribute.Electorde_ID);
        }

        public static CheckDataPacket ReadNxFacePointData(string ElectrodeId)
        {
            string filePath = GetElectrodeCheckPointFilePath(ElectrodeId);
            CheckDataPacket checkDataPacket = null;
            try
            {
                checkDataPacket = ReadDataFormFile<CheckDataPacket>(filePath);
            }
            catch (Exception)
            {
                File.Delete(filePath);
            }

            return checkDataPacket;
        }

        /// <summary>
        /// 电极检查点文件路径
        /// </summary>
        /// <param name="ElectrodeId"></param>
        /// <returns></returns>
        public static string GetElectrodeCheckPointFilePath(string ElectrodeId)
        {
            // Always "<id>.cpt" in the configured check-point folder, resolved against the work
            // part's file, whatever CreateElectrodeSubfolders says.
            string fileName = ElectrodeId + ".cpt";
            string filePath = PubTools.GetFileFullNameByReferenceFile(
                NXOpen.Session.GetSession().Parts.Work.FullPath,
                ConfigData.Config.ElectrodeExportCheckPointFolder, fileName);

            return filePath;
        }

        /// <summary>
        /// Selects which check file extension GetElectrodeCheckFilesFromParent searches for.
        /// </summary>
        public enum FileTypeEnum
        {
            /// <summary>
            /// 检查点文件
            /// </summary>
            cpt,

            /// <summary>
            /// 检查点三维文件
            /// </summary>
            CheckJt,

            /// <summary>
            /// 检查点三维文件
            /// </summary>
            CheckStp,
        }

        /// <summary>
        /// Lists the check files of one electrode in the check-point folder resolved from the
        /// display part. The pattern is "&lt;id&gt;*.&lt;ext&gt;", so every name that starts with
        /// the ID matches; for "E1" that includes "E1.jt", "E1_2.jt" and also "E10.jt". Returns
        /// null, not an empty array, when the folder does not exist.
        /// </summary>
        public static string[] GetElectrodeCheckFilesFromParent(string ElectrodeId, FileTypeEnum fileType)
        {
            string fileName = ElectrodeId + "*.cpt";
            switch (fileType)
            {
                case FileTypeEnum.cpt:
                    fileName = ElectrodeId + "*.cpt";
                    break;
                case FileTypeEnum.CheckJt:
                    fileName = ElectrodeId + "*.jt";
                    break;
                case FileTypeEnum.CheckStp:
                    fileName = ElectrodeId + "*.stp";
                    break;
                default:
                    break;
            }

            var curPart = NXOpen.Session.GetSession().Parts.Display;
            var parentFilePath = curPart.FullPath;
            // The folder name is passed as the file name argument, so the result is the
            // check-point folder itself under the display part's export-part location.
            var cptPath = GetElectrodeExportPartFilePath(
                parentFilePath, ConfigData.Config.ElectrodeExportCheckPointFolder);
            if (!Directory.Exists(cptPath))
            {
                return null;
            }

            return Directory.GetFiles(cptPath, fileName);
        }

        public static CheckDataPacket GetElectrodeCheckPointsFromParent(string ElectrodeId)
        {
            var curPart = NXOpen.Session.GetSession().Parts.Display;
            var parentFilePath = curPart.FullPath;
            string cptPath = GetElectrodeExportPartFilePath(
                parentFilePath, ConfigData.Config.ElectrodeExportCheckPointFolder);
            // Reads only the exact "<id>.cpt" in that folder. A missing or unreadable file gives
            // null.
            string path = Path.Combine(cptPath, ElectrodeId + ".cpt");
            return ReadDataFormFile<CheckDataPacket>(path);
        }

        #endregion

        #region 电极检查用的临时NC程序单文件读写删

        /// <summary>
        /// 保存NC程序单
        /// </summary>
        /// <param name="programLocal"></param>
        /// <returns></returns>
        public static bool SaveNcProgramBill(ProgramBillPacket programLocal)
        {
            // NC bills are keyed by ResId, which also names the per-electrode subfolder.
            string filePath = GetElectrodeNcProgramFilePath(programLocal.ResId);
            var fileInfo = new FileInfo(filePath);
            if (!Directory.Exists(fileInfo.DirectoryName))
            {
                Directory.CreateDirectory(fileInfo.DirectoryName);
            }

            return SaveDataToFile(filePath, programLocal);
        }

        /// <summary>
        /// 读取NC程序单
        /// </summary>
        /// <returns></returns>
        public static ProgramBillPacket ReadNcProgramBill(string resid)
        {
            string filePath = GetElectrodeNcProgramFilePath(resid);
            return ReadDataFormFile<ProgramBillPacket>(filePath);
        }

        /// <summary>
        /// 读取电极程序单
        /// </summary>
        /// <returns></returns>
        public static ProgramBillPacket GetElectrodeProgramBillPacket(string ElectrodeId)
        {
            Part curPart = Session.GetSession().Parts.Display;
            var cptPath =
                GetElectrodeExportPartFilePath(curPart.FullPath, ConfigData.Config.ElectrodeExportNcProgramFolder);

            // Uses the layout "<folder>/<id>/<id>.ncd", matching GetElectrodeNcProgramFilePath.
            // The folder here is resolved from the display part instead of the work part.
            string path = Path.Combine(cptPath, ElectrodeId, ElectrodeId + ".ncd");
            return ReadDataFormFile<ProgramBillPacket>(path);
        }

        /// <summary>
        /// NC程序单文件路径
        /// </summary>
        /// <param name="Electorde_ID"></param>
        /// <returns></returns>
        public static string GetElectrodeNcProgramFilePath(string Electorde_ID)
        {
            string fileName = Electorde_ID + ".ncd";
            // The electrode ID appears twice, once as a subfolder and once in the file name. For
            // ID "E1" the file is E1.ncd inside an E1 folder within the NC program folder.
            string filePath = PubTools.GetFileFullNameByReferenceFile(
                NXOpen.Session.GetSession().Parts.Work.FullPath,
                ConfigData.Config.ElectrodeExportNcProgramFolder, Electorde_ID, fileName);
            return filePath;
        }

        #endregion

        #region 钢料检查点文件

        /// <summary>
        /// 钢料检查点文件
        /// </summary>
        /// <param name="nxFacePointData"></param>
        /// <returns></returns>
        public static bool SaveNxFacePartPointData(PartCheckDataPacket nxFacePointData)
        {
            // Part check points are keyed by Part_ID and stored apart from electrode check points.
            string filePath = GetPartCheckPointFilePath(nxFacePointData.Part_ID);
            var fileInfo = new FileInfo(filePath);
            if (!Directory.Exists(fileInfo.DirectoryName))
            {
                Directory.CreateDirectory(fileInfo.DirectoryName);
            }

            return SaveDataToFile(filePath, nxFacePointData);
        }

        /// <summary>
        /// 读取钢料检查点文件 (null when there is none or it cannot be read)
        /// </summary>
        public static PartCheckDataPacket ReadNxFacePartPointData(string partId)
        {
            string filePath = GetPartCheckPointFilePath(partId);
            PartCheckDataPacket packet = null;
            try
            {
                packet = ReadDataFormFile<PartCheckDataPacket>(filePath);
            }
            catch (Exception)
            {
                File.Delete(filePath);
            }

            return packet;
        }

        /// <summary>
        /// 钢料检查点文件路径
        /// </summary>
        /// <param name="partId"></param>
        /// <returns></returns>
        public static string GetPartCheckPointFilePath(string partId)
        {
            // Uses the fixed folder name "PartCheckPoint" beside the work part, not a configured
            // folder, with no subfolder option.
            string fileName = partId + ".cpt";
            string filePath = PubTools.GetFileFullNameByReferenceFile(
                NXOpen.Session.GetSession().Parts.Work.FullPath,
                "PartCheckPoint", fileName);

            return filePath;
        }

        #endregion
    }
}
