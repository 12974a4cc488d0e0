/*
 * Holds the saved coordinate sheet for one electrode: its ElectrodeCoordinateData rows, attached
 * PDF files and an ElectrodeAttribute, under the DataFileBase header.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DormeTia.Server
{
    [DataContract]
    [KnownType(typeof(ElectrodeCoordinateBill))]
    public class ElectrodeCoordinateBill : DataFileBase
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        [DataMember]
        public string Electorde_ID { get; set; }
        /// <summary>
        /// 电极坐标集合
        /// </summary>
        [DataMember]
        public List<ElectrodeCoordinateData> ElectrodeCoordinates { get; set; }
        /// <summary>
        /// New bills get empty coordinate and PDF lists, but Attribute stays null until assigned.
        /// Bills loaded by DataContractSerializer skip this constructor, so their lists come only
        /// from the file.
        /// </summary>
        public ElectrodeCoordinateBill()
        {
            ElectrodeCoordinates = new List<ElectrodeCoordinateData>();
            PdfFiles = new List<FileContent>();
        }

        /// <summary>
        /// PDF文件集合
        /// </summary>
        [DataMember]
        public List<FileContent> PdfFiles { get; set; }

        /// <summary>
        /// 属性类
        /// </summary>
        [DataMember]
        public ElectrodeAttribute Attribute { get; set; }
    }
}
