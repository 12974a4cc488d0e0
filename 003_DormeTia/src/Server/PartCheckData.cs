/*
 * Defines the part-check records. PartCheckData describes a part and how it is positioned and
 * measured. OrderConfigData holds Z-axis and layer options for a check order, and PartCheckResult
 * carries measured axis values and deviations. Only PartCheckData is a data contract; the other
 * two are plain classes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DormeTia.Config;

namespace DormeTia.Server
{
    /// <summary>
    /// BenchmarkType and DataType have no DataMember, so they are left out when the class is
    /// serialized as a data contract.
    /// </summary>
    [DataContract]
    public class PartCheckData
    {

        [DataMember]
        public string PartId { get; set; } = string.Empty;

        [DataMember]
        public string PartName { get; set; } = string.Empty;
        [DataMember]
        public string ImagePath { get; set; } = string.Empty;
        [DataMember]
        public string MouldId { get; set; } = string.Empty;
        [DataMember]
        public string CheckType { get; set; } = string.Empty;
        [DataMember]
        public string CheckGuid { get; set; } = string.Empty;
        /// <summary>
        /// Held as a string and not serialized. BenchmarkTypeEnum below is a separate enum type
        /// that this class does not link to the string.
        /// </summary>
        public string BenchmarkType { get; set; } = string.Empty;
        [DataMember]
        public string Creater { get; set; }
        [DataMember]
        public DateTime CreateAt { get; set; }
        /// <summary>
        /// 工件底部是否为0
        /// </summary>
        [DataMember]
        public bool IsBottomZero { get; set; }
        /// <summary>
        /// Heights use decimal, which keeps exact decimal digits rather than binary approximations.
        /// </summary>
        [DataMember]
        public decimal PartHeight { get; set; }
        ///工件最高点的Z坐标
        ///
        [DataMember]
        public decimal PartMaxZ { get; set; }
        [DataMember]
        public decimal TrayHeight { get; set; }
        [DataMember]
        public string CoordinateReferencePosition { get; set; } = string.Empty; //坐标参考位置，（上端面、下端面）
        /// <summary>
        /// 按中心位置
        /// </summary>
        [DataMember]
        public string CheckPointCenterType { get; set; } = string.Empty; //坐标中心测量点
        /// <summary>
        /// 定位方式
        /// </summary>
        [DataMember]
        public string PositioningType { get; set; } = string.Empty; //定位方式
        [DataMember]
        public string TrayConfig { get; set; } = string.Empty;
        public string DataType { get; set; } = string.Empty;

        /// <summary>
        /// The explicit values 0, 1 and 2 fix the integer each name maps to; Auto, at 0, is the
        /// enum's default value.
        /// </summary>
        public enum BenchmarkTypeEnum
        {
            Auto = 0,
            InnerCircle = 1,
            OuterCircle = 2
        }
    }

    /// <summary>
    /// 订单请求配置
    /// </summary>
    public class OrderConfigData
    {
        /// <summary>
        /// Z轴方向使用基准面坐标
        /// </summary>
        public bool UseDatumPlaneZOrigin { get; set; }
        /// <summary>
        /// Z轴方向不移动
        /// </summary>
        public bool ZDoesNotMove { get; set; }
        /// <summary>
        /// Z轴方向下端面
        /// </summary>
        public bool ZBottom { get; set; }
        /// <summary>
        /// Z轴方向上端面
        /// </summary>
        public bool ZTop { get; set; }
        /// <summary>
        /// 点位与坐标的中心点测量类型（坐标CPM设置-Z轴设置）
        /// </summary>
        public CoordinateReferencePositionTypeEnum CoordinateReferencePositionType { get; set; }

        /// <summary>
        /// Z轴方向的偏移量（mm）
        /// </summary>
        public double ZOffset { get; set; } = 0;

        /// <summary>
        /// 点位数据的Z轴数据从基准面的坐标而来
        /// </summary>
        public bool ShapePointZFromDatumPlane { get; set; }

        /// <summary>
        /// Defaults to PartSymmetry when not set.
        /// </summary>
        public PartCheckTypeEnum PartCheckType { get; set; } = PartCheckTypeEnum.PartSymmetry;

        public List<int> PartLayers { get; set; }
        public List<int> WorkPieceIds { get; set; }
        

        /// <summary>
        /// Both lists start empty, so callers can add to them without a null check.
        /// </summary>
        public OrderConfigData()
        {
            PartLayers = new List<int>();
            WorkPieceIds = new List<int>();
        }

    }






    /// <summary>
    /// A plain result record that uses decimal values, as PartCheckData does. The PartCheckData
    /// member here is a string property, not the class of the same name.
    /// </summary>
    public class PartCheckResult
    {
        public decimal XAxis { get; set; }
        public decimal YAxis { get; set; }
        public decimal ZAxis { get; set; }
        public decimal CAxis { get; set; }
        public string CheckType { get; set; } = string.Empty;
        public string CheckGuid { get; set; } = string.Empty;
        public string MouldId { get; set; } = string.Empty;
        public decimal DeviationHorizontal { get; set; } // 水平偏差
        public decimal DeviationVertical { get; set; } // 垂直偏差
        public string PartId { get; set; } = string.Empty;

        public string PartCheckData { get; set; } = string.Empty;

    }

}
