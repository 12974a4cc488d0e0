/*
 * Holds the common header of saved data files: creator, creation, modification and upload times,
 * and the last paths saved to and opened from. CheckDataPacket, PartCheckDataPacket and
 * ElectrodeCoordinateBill derive from it.
 */
using System;
using System.Runtime.Serialization;

namespace DormeTia.Server
{
    /// <summary>
    /// This base carries [DataContract], so its members are written along with those of derived
    /// data-contract classes. Unset DateTime members hold DateTime.MinValue.
    /// </summary>
    [DataContract]
    public class DataFileBase
    {
        /// <summary>
        /// 创建者
        /// </summary>
        [Multilingual("creator", "创建者", "creator", "作成者")]
        [DataMember]
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Multilingual("Creation date", "创建日期", "Creation date","日付の作成")]
        [DataMember]
        public DateTime CreateAt { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Multilingual("Creation date", "创建日期", "Creation date", "日付の作成")]
        [DataMember]
        public DateTime ModifyAt { get; set; }

        /// <summary>
        /// 上传时间
        /// </summary>
        [DataMember]
        public DateTime UploadAt { get; set; }

        /// <summary>
        /// 最新保存成功的路径
        /// </summary>
        [DataMember]
        public string LastSavedPath { get; set; }

        /// <summary>
        /// 最新打开成功的路径
        /// </summary>
        [DataMember]
        public string LastOpenedPath { get; set; }

    }
}
