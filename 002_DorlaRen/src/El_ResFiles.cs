/*
 * Holds one row of El_ResFiles describing a stored file, and reports its change state through
 * IDataState. DataState starts at None. TempPath and ImageIndex are not among the selected
 * columns.
 */
using DormeTia.Server;
using DorlaRen.Interface;
using System;

namespace DorlaRen
{
    public class El_ResFiles : IDataState
    {
        public const string SqlText = "select Id,ResGui,FileName,FileType,FilePath,FileSize,FileDate,Worker,Remark,ParentId From El_ResFiles";
        public const string TableName = "El_ResFiles";
        public DataStateEnum DataState { get; set; } = DataStateEnum.None;
        public string Id { get; set; } = string.Empty;
        public string ResGui { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public string FileType { get; set; } = string.Empty;
        public string FilePath { get; set; } = string.Empty;
        /// <summary>
        /// Kept as a string, not a number.
        /// </summary>
        public string FileSize { get; set; } = string.Empty;
        public DateTime? FileDate { get; set; }
        public string Worker { get; set; } = string.Empty;
        public string Remark { get; set; } = string.Empty;
        public string ParentId { get; set; } = string.Empty;
        public string TempPath { get; set; } = string.Empty;
        /// <summary>
        /// The attribute sits on the backing field, so serializers that honour NonSerialized leave
        /// ImageIndex out.
        /// </summary>
        [NonSerialized]
        private int _ImageIndex;
        public int ImageIndex { get => _ImageIndex; set => _ImageIndex = value; }
        public El_ResFiles() { }
    }
}
