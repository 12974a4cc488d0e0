/*
 * Holds one measurement record: the main craft type, creator, work date, probe name, design file
 * names and files, and the list of CheckPoint entries. CheckDataPacket holds a list of these, and
 * PartCheckBill extends it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DormeTia.Server
{
    [DataContract]
    public class CheckBill
    {
        /// <summary>
        /// 主检工艺
        /// </summary>
        [DataMember]
        public CheckPointCraftTypeEnum MainCheckCraftType { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
        [DataMember]
        public string CreatorName { get; set; }

        /// <summary>
        /// 工作日期
        /// </summary>
        [DataMember]
        public DateTime WorkDate { get; set; }

        /// <summary>
        /// 测头名称
        /// </summary>
        [DataMember]
        public string Measuring_Needle_Name { get; set; }

        /// <summary>
        /// 设计文件名称
        /// </summary>
        [DataMember]
        public string JtFileName { get; set; }

        /// <summary>
        /// STP设计文件名称
        /// </summary>
        [DataMember]
        public string StpFileName { get; set; }

        /// <summary>
        /// 设计文件集合
        /// </summary>
        /// <remarks>集合根据扩展名区分不同文件，以排序分区多个文件</remarks>
        [DataMember]
        public List<FileContent> FileDatas { get; set; }

        [DataMember] public List<CheckPoint> CheckPoints { get; set; }

        /// <summary>
        /// 是否无治具
        /// </summary>
        [DataMember]
        public bool IsWithoutFixture { get; set; } = false;

        /// <summary>
        /// Only a bill built with new gets these empty lists. DataContractSerializer does not run
        /// this constructor when loading, so a file lacking these members leaves both lists null.
        /// </summary>
        public CheckBill()
        {
            FileDatas = new List<FileContent>();
            CheckPoints = new List<CheckPoint>();
        }
    }
}
