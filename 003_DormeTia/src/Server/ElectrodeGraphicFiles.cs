using System.Runtime.Serialization;

namespace DormeTia.Server
{
    /// <summary>
    /// Model and picture files for one electrode. Each slot is a single FileContent with no
    /// constructor filling it, so any of them can be null.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ElectrodeGraphicFiles))]
    public class ElectrodeGraphicFiles : DataFileBase
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        [DataMember]
        public string Electorde_ID { get; set; }
        /// <summary>
        /// STP模型
        /// </summary>
        [DataMember]
        public FileContent StpFile { get; set; }
        /// <summary>
        /// 零件模型
        /// </summary>
        [DataMember]
        public FileContent PartFile { get; set; }

        /// <summary>
        /// JT分解模型
        /// </summary>
        [DataMember]
        public FileContent JtFile { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        [DataMember]
        public FileContent Picture { get; set; }

        /// <summary>
        /// 正三图片
        /// </summary>
        [DataMember]
        public FileContent IsometricPicture { get; set; }

        /// <summary>
        /// 总成JT模型
        /// </summary>
        [DataMember]
        public FileContent AssemblyJtFile { get; set; }
    }
}
