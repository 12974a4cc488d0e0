using PelvaLio;
using GalnoZo;
using GalnoZo.CAM;
using DormeTia;
using NXOpen;
using System;
using System.Collections.Generic;
using System.IO;

namespace ValvaNia.CAM
{
    /// <summary>
    /// CAM resource manager
    /// </summary>
    class CamResourceManager
    {
        /// <summary>
        /// Created on first call to GetInstance. The file helpers below are static and do not use
        /// this instance.
        /// </summary>
        private static CamResourceManager _instance;

        /// <summary>
        /// Get tool resource library path
        /// </summary>
        /// <returns></returns>
        public static string GetToolLibraryPath()
        {
            return Tools.GetApplicationPath(new string[] { "Resource", "Library" });
        }

        /// <summary>
        /// Get the specified tool library file path
        /// </summary>
        /// <param name="libraryName"></param>
        /// <returns></returns>
        public static string GetToolLibraryFilePath(string libraryName)
        {
            // The file name is the library name plus ".tlb", so a library named "Mill" is stored
            // as Resource\Library\Mill.tlb, and saving another library with the same Name
            // overwrites that file.
            return Path.Combine(GetToolLibraryPath(), libraryName + ".tlb");
        }

        /// <summary>
        /// Get the fixture resource library path
        /// </summary>
        /// <returns></returns>
        public static string GetHolderLibraryPath()
        {
            return Tools.GetApplicationPath(new string[] { "Resource", "HolderLibrary" });
        }

        /// <summary>
        /// Get the specified fixture library file path
        /// </summary>
        /// <param name="libraryName"></param>
        /// <returns></returns>
        public static string GetHolderLibraryFilePath(string libraryName)
        {
            return Path.Combine(GetHolderLibraryPath(), libraryName + ".hlb");
        }

        /// <summary>
        /// Get the fixture file path (contains all fixture information)
        /// </summary>
        /// <returns>Fixture file path</returns>
        public static string GetHoldersFilePath()
        {
            // Return file path
            return Path.Combine(GetHolderLibraryPath(), "Holders.hld");
        }

        /// <summary>
        /// Get the specified fixture file path
        /// </summary>
        /// <param name="holderName">Fixture name</param>
        /// <returns>Fixture file path</returns>
        public static string GetHolderFilePath(string holderName)
        {
            // Holders share the HolderLibrary folder with the .hlb libraries. A holder named "A"
            // is stored as A.hld.
            return Path.Combine(GetHolderLibraryPath(), holderName + ".hld");
        }
        
        /// <summary>
        /// Get single CamResourceManager instance
        /// </summary>
        public static CamResourceManager GetInstance()
        {
            // Later calls return the same object.
            if (_instance == null)
                _instance = new CamResourceManager();
            return _instance;
        }

        /// <summary>
        /// Save tool library to file
        /// </summary>
        /// <param name="toolLibrary"></param>
        public static void SaveToolLibrary(ToolLibrary toolLibrary)
        {
            // Errors are shown in an NX error box and not rethrown. The method gives the caller no
            // result either way.
            try
            {
                // A null library is ignored without a message.
                if (toolLibrary != null)
                {
                    string filePath = GetToolLibraryFilePath(toolLibrary.Name);
                    SerializerHelper.SecureSerializeToFile(toolLibrary, filePath);
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Save Tool Library", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Load all tool libraries from file
        /// </summary>
        /// <returns></returns>
        public static List<ToolLibrary> LoadToolLibraries()
        {
            // Always returns a list, never null. It may be empty.
            List<ToolLibrary> libraries = new List<ToolLibrary>();
            try
            {
                string libraryPath = GetToolLibraryPath();
                // A missing folder yields an empty list with no message.
                if (Directory.Exists(libraryPath))
                {
                    // Directory.GetFiles does not guarantee an order, so the order of the returned
                    // list may vary. A three-letter extension pattern also matches longer
                    // extensions that begin with it, such as ".tlbx".
                    string[] files = Directory.GetFiles(libraryPath, "*.tlb");
                    foreach (string file in files)
                    {
                        // The per-file catch keeps one unreadable file from dropping the libraries
                        // already loaded. That failure only goes to debug output.
                        try
                        {
                            var library = SerializerHelper.SecureDeserializeFromFile<ToolLibrary>(file);
                            // A file that deserializes to null is skipped silently.
                            if (library != null)
                            {
                                libraries.Add(library);
                            }
                        }
                        catch (Exception ex)
                        {
                            // 记录单个文件加载失败的错误
                            System.Diagnostics.Debug.WriteLine($"Failed to load library file {file}: {ex.Message}{ex.StackTrace}");
                            // Continue processing other files
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only errors outside the per-file catch reach here, such as resolving or listing
                // the folder. The list returned is then empty.
                UI.GetUI().NXMessageBox.Show("Load Tool Libraries", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return libraries;
        }

        /// <summary>
        /// Save a single fixture to a file
        /// </summary>
        /// <param name="holder">Fixture object</param>
        /// <returns>Whether the save was successful</returns>
        public static bool SaveSingleHolder(Holder holder)
        {
            try
            {
                // A null holder returns false with no message, the same result as a failed write.
                if (holder != null)
                {
                    // The path comes from HolderName, so two holders with the same name share one
                    // file and the later save wins.
                    string filePath = GetHolderFilePath(holder.HolderName);
                    
                    // Ensure the directory exists
                    string directory = Path.GetDirectoryName(filePath);
                    // The folder is created here, so the first holder can be saved before
                    // HolderLibrary exists.
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    
                    // Use the secure serialization method to write a single holder directly to the file
                    SerializerHelper.SecureSerializeToFile(holder, filePath);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // The error is shown to the user and turned into false for the caller.
                UI.GetUI().NXMessageBox.Show("Save Holder", NXMessageBox.DialogType.Error, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Load all fixtures from a directory (one per file)
        /// </summary>
        /// <returns>Fixture collection</returns>
        public static List<Holder> LoadAllHolders()
        {
            // Always returns a list with at most one holder per .hld file, skipping unreadable
            // files.
            List<Holder> holders = new List<Holder>();
            try
            {
                string libraryPath = GetHolderLibraryPath();
                if (Directory.Exists(libraryPath))
                {
                    // Get all the fixture file
                    string[] files = Directory.GetFiles(libraryPath, "*.hld");
                    foreach (string file in files)
                    {
                        try
                        {
                            var holder = SerializerHelper.SecureDeserializeFromFile<Holder>(file);
                            if (holder != null)
                            {
                                holders.Add(holder);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Record the error that the single file failed to load
                            System.Diagnostics.Debug.WriteLine($"Failed to load holder file {file}: {ex.Message}{ex.StackTrace}");
                            // Continue processing other files
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Load Holders", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return holders;
        }
    }
}
