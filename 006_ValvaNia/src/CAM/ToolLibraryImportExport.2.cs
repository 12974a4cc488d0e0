using GalnoZo.CAM;
using System.Collections.Generic;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 刀庫資料 匯出 匯入
    /// </summary>
    public class ToolLibraryImportExport
    {
        /// <summary>
        /// The library data handed to the constructor, kept for the life of this object; no code
        /// here replaces it.
        /// </summary>
        private ToolLibraryData toolLibraryData;

        public ToolLibraryImportExport(ToolLibraryData data)
        {
            // The reference is stored as given, so a null argument stays null.
            this.toolLibraryData = data;
        }

        public void ExportExcel(List<global::GalnoZo.CAM.ToolLibrary> ToolLibrarys)
        {

        }
        /// <summary>
        /// Excel 匯入
        /// </summary>
        /// <returns></returns>
        public List<GalnoZo.CAM.ToolLibrary> InputExcel()
        {
            // A fresh list is made on each call, so a caller can change it without affecting later
            // calls.
            var result = new List<GalnoZo.CAM.ToolLibrary>();
            return result;
        }
    }
}
