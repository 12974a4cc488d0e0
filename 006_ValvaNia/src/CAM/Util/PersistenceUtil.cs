using GalnoZo.CAM;
using DormeTia;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ValvaNia.CAM.Util
{
    /// <summary>
    /// Functionality for saving and loading tool libraries and holders
    /// </summary>
    internal class PersistenceUtil
    {
        // Singleton instance
        private static PersistenceUtil _instance;

        /// <summary>
        /// Get the directory path for tool libraries
        /// </summary>
        /// <returns>Library directory path</returns>
        public static string GetLibraryDirectory()
        {
            // Use the PelvaLio.Tools.GetApplicationPath method to build a path in the application directory
            return PelvaLio.Tools.GetApplicationPath("Resource", "Library");
        }

        /// <summary>
        /// Get the full path for a tool library file
        /// </summary>
        /// <param name="libraryName">Library name</param>
        /// <returns>Full path to the library file</returns>
        public static string GetLibraryFilePath(string libraryName)
        {
            // The name is appended as given, so a name holding path separators or invalid
            // file-name characters changes where the file lands or makes Path.Combine throw.
            return System.IO.Path.Combine(GetLibraryDirectory(), libraryName + ".tlb");
        }

        /// <summary>
        /// Get the directory path for holder libraries
        /// </summary>
        /// <returns>Library directory path</returns>
        public static string GetHolderLibraryDirectory()
        {
            // Use the PelvaLio.Tools.GetApplicationPath method to build a path in the application directory
            return PelvaLio.Tools.GetApplicationPath("Resource", "HolderLibrary");
        }

        /// <summary>
        /// Get the full path for a holder library file
        /// </summary>
        /// <param name="libraryName">Library name</param>
        /// <returns>Full path to the library file</returns>
        public static string GetHolderLibraryFilePath(string libraryName)
        {
            // Holder libraries use the ".hlb" extension, separate from the ".hld" files that
            // LoadHolders enumerates, so they are never picked up as single holders.
            return System.IO.Path.Combine(GetHolderLibraryDirectory(), libraryName + ".hlb");
        }

        /// <summary>
        /// Get the default holders file path
        /// </summary>
        /// <returns>Path to the default holders file</returns>
        public static string GetDefaultHoldersFilePath()
        {
            // This file ends in ".hld" and sits in the directory LoadHolders scans, so it is also
            // deserialized as a holder there.
            return System.IO.Path.Combine(GetHolderLibraryDirectory(), "Holders.hld");
        }

        /// <summary>
        /// Get the full path for a holder file
        /// </summary>
        /// <param name="holderName">Holder name</param>
        /// <returns>Full path to the holder file</returns>
        public static string GetHolderFilePath(string holderName)
        {
            // Each holder is one file named after HolderName; two holders with the same name map
            // to the same path, and saving the second overwrites the first.
            return System.IO.Path.Combine(GetHolderLibraryDirectory(), holderName + ".hld");
        }

        /// <summary>
        /// Singleton pattern to get instance of PersistenceUtil
        /// </summary>
        public static PersistenceUtil GetInstance()
        {
            // This lazy creation has no lock, so concurrent first calls from different threads
            // could each create an instance.
            if (_instance == null)
                _instance = new PersistenceUtil();
            return _instance;
        }

        /// <summary>
        /// Save a tool library to the default library directory
        /// </summary>
        /// <param name="library">Tool library to save</param>
        public static void SaveToolLibrary(GalnoZo.CAM.ToolLibrary library)
        {
            // Any failure is shown to the user in an NX error box instead of being rethrown, so
            // callers cannot tell whether the save succeeded.
            try
            {
                // A null library is silently ignored.
                if (library != null)
                {
                    // Construct the full file path in the default library directory
                    string filePath = GetLibraryFilePath(library.Name);

                    // Use DormeTia.SerializerHelper to serialize to file
                    DormeTia.SerializerHelper.SecureSerializeToFile<GalnoZo.CAM.ToolLibrary>(library, filePath);
                }
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Save Tool Library", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Load all tool libraries from the default library directory
        /// </summary>
        /// <returns>List of tool libraries</returns>
        public static System.Collections.Generic.List<GalnoZo.CAM.ToolLibrary> LoadToolLibraries()
        {
            System.Collections.Generic.List<GalnoZo.CAM.ToolLibrary> libraries = new System.Collections.Generic.List<GalnoZo.CAM.ToolLibrary>();

            try
            {
                string directory = GetLibraryDirectory();

                // A missing directory yields an empty list, not an error.
                if (System.IO.Directory.Exists(directory))
                {
                    string[] files = System.IO.Directory.GetFiles(directory, "*.tlb");

                    foreach (string file in files)
                    {
                        // Each file is loaded in its own try, so one corrupt or unreadable file is
                        // skipped and only written to the debug output while the rest still load.
                        try
                        {
                            // Use DormeTia.SerializerHelper to deserialize from file
                            GalnoZo.CAM.ToolLibrary library = DormeTia.SerializerHelper.SecureDeserializeFromFile<GalnoZo.CAM.ToolLibrary>(file);

                            // Files that deserialize to null are dropped, so the list never
                            // contains null entries.
                            if (library != null)
                            {
                                libraries.Add(library);
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.WriteLine("Failed to load library file " + file + ": " + e.Message);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Load Tool Libraries", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }

            // The list is returned even after an outer failure, holding whatever was loaded before
            // it.
            return libraries;
        }

        /// <summary>
        /// Save a holder to the default holder library directory
        /// </summary>
        /// <param name="holder">Holder to save</param>
        /// <returns>True if successful, false if failed</returns>
        public static bool SaveHolder(GalnoZo.CAM.Holder holder)
        {
            try
            {
                // Returns false for a null holder without showing any message.
                if (holder != null)
                {
                    // Construct the full file path in the default holder library directory
                    string filePath = GetHolderFilePath(holder.HolderName);

                    // Ensure directory exists
                    string directory = System.IO.Path.GetDirectoryName(filePath);
                    // Unlike SaveToolLibrary, this creates the holder directory first, so the
                    // first save works on a fresh install.
                    if (!System.IO.Directory.Exists(directory))
                    {
                        System.IO.Directory.CreateDirectory(directory);
                    }

                    // Use DormeTia.SerializerHelper to serialize to file
                    DormeTia.SerializerHelper.SecureSerializeToFile<GalnoZo.CAM.Holder>(holder, filePath);
                    return true;
                }
                return false;
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Save Holder", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                // The error is already shown here, so callers should not report it again.
                return false;
            }
        }

        /// <summary>
        /// Load all holders from the default holder library directory
        /// </summary>
        /// <returns>List of holders</returns>
        public static System.Collections.Generic.List<GalnoZo.CAM.Holder> LoadHolders()
        {
            System.Collections.Generic.List<GalnoZo.CAM.Holder> holders = new System.Collections.Generic.List<GalnoZo.CAM.Holder>();

            try
            {
                string directory = GetHolderLibraryDirectory();

                if (System.IO.Directory.Exists(directory))
                {
                    // The pattern also matches the default "Holders.hld" file, so it is loaded
                    // alongside the per-holder files.
                    string[] files = System.IO.Directory.GetFiles(directory, "*.hld");

                    foreach (string file in files)
                    {
                        // A bad holder file is skipped and logged to debug output only, so the
                        // user gets no notice that it was not loaded.
                        try
                        {
                            // Use DormeTia.SerializerHelper to deserialize from file
                            GalnoZo.CAM.Holder holder = DormeTia.SerializerHelper.SecureDeserializeFromFile<GalnoZo.CAM.Holder>(file);

                            if (holder != null)
                            {
                                holders.Add(holder);
                            }
                        }
                        catch (System.Exception e)
                        {
                            Debug.WriteLine("Failed to load holder file " + file + ": " + e.Message);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Load Holders", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }

            return holders;
        }
    }
}
