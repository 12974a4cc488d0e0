/*
 * Describes one stored resource file: its ids, name, type, path, size, last-change time, worker,
 * remark and optional parent entry. It implements IDataState through DataState, which starts at
 * DataStateEnum.None. TempPath and ImageIndex sit beside the stored columns and are not in
 * SqlText.
 */
using DorlaRen.Interface;
using System;

namespace DorlaRen
{
    /// <summary>
    /// 资源文件数据实体类
    /// </summary>
    public class El_ResFiles : IDataState
    {
        public El_ResFiles()
        {
        }

        public const string TableName = "El_ResFiles";

        public const string SqlText = "select Id,ResGui,FileName,FileType,FilePath,FileSize,FileDate,Worker,Remark,ParentId From El_ResFiles";

        /// <summary>
        /// A freshly created object reports None until its state is set.
        /// </summary>
        public DataStateEnum DataState { get; set; }=DataStateEnum.None;

        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// 资源ID
        /// </summary>
        public string ResGui { get; set; } = string.Empty;

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; } = string.Empty;

        /// <summary>
        /// 文件类型
        /// </summary>
        public string FileType { get; set; } = string.Empty;

        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get; set; } = string.Empty;

        /// <summary>
        /// 文件大小
        /// </summary>
        public string FileSize { get; set; } = string.Empty;

        /// <summary>
        /// 最后更改日期
        /// </summary>
        public DateTime? FileDate { get; set; }

        /// <summary>
        /// 员工
        /// </summary>
        public string Worker { get; set; } = string.Empty;

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; } = string.Empty;

        /// <summary>
        /// 备份父类
        /// </summary>
        public string ParentId { get; set; } = string.Empty;

        /// <summary>
        /// Not among the SqlText columns; starts empty.
        /// </summary>
        public string TempPath { get; set; } = string.Empty;

        /// <summary>
        /// NonSerialized excludes this backing field from formatters that honor the attribute. The
        /// public ImageIndex property reads and writes it directly.
        /// </summary>
        [NonSerialized]
        private int _ImageIndex;
        /// <summary>
        /// A plain get/set around _ImageIndex with no range check; starts at 0.
        /// </summary>
        public int ImageIndex
        {
            get { return _ImageIndex; }
            set { _ImageIndex = value; }
        }
    }
}
