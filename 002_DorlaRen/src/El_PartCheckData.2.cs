/*
 * Holds the header of one part inspection and converts it to and from the server's PartCheckData.
 * The constructor and ToPartCheckData map the same sixteen fields in opposite directions. Several
 * fields are renamed on the way: Creater to Worker, CoordinateReferencePosition to Coordinate,
 * CheckPointCenterType to BenchmarkType, IsBottomZero to IsBottom, PartHeight to CoordinateHeight
 * and PartMaxZ to ZHeight. Neither conversion touches ImgData, ImagePath or CheckResults, so a
 * round trip through PartCheckData drops them.
 */
using DormeTia.Server;
using System;
using System.Collections.Generic;

namespace DorlaRen
{
    /// <summary>
    /// 料件检测数据实休类
    /// </summary>
    public class El_PartCheckData
    {
        /// <summary>
        /// Leaves ImgData, ImagePath and CheckResults null; the other strings start empty.
        /// </summary>
        public El_PartCheckData()
        {
        }

        /// <summary>
        /// A null partCheckData throws NullReferenceException on the first read.
        /// </summary>
        public El_PartCheckData(PartCheckData partCheckData)
        {
            PartId = partCheckData.PartId;
            PartName = partCheckData.PartName;
            MouldId = partCheckData.MouldId;
            CheckType = partCheckData.CheckType;
            CheckGuid = partCheckData.CheckGuid;
            Worker = partCheckData.Creater;
            WorkDate = partCheckData.CreateAt;
            Coordinate = partCheckData.CoordinateReferencePosition;
            BenchmarkType = partCheckData.CheckPointCenterType;
            IsBottom = partCheckData.IsBottomZero;
            CoordinateHeight = partCheckData.PartHeight;
            ZHeight = partCheckData.PartMaxZ;
            PositioningType = partCheckData.PositioningType;
            TrayConfig = partCheckData.TrayConfig;
            TrayHeight = partCheckData.TrayHeight;
            DataType = partCheckData.DataType;
        }

        /// <summary>
        /// Returns a new PartCheckData; the CheckResults list is not converted or attached.
        /// </summary>
        public PartCheckData ToPartCheckData()
        {
            var ele = new PartCheckData();
            ele.PartId = PartId;
            ele.PartName = PartName;
            ele.MouldId = MouldId;
            ele.CheckType = CheckType;
            ele.CheckGuid = CheckGuid;
            ele.Creater = Worker;
            ele.CreateAt =  WorkDate;
            ele.CoordinateReferencePosition = Coordinate;
            ele.CheckPointCenterType = BenchmarkType;
            ele.IsBottomZero = IsBottom;
            ele.PartHeight = CoordinateHeight;
            ele.PartMaxZ = ZHeight;
            ele.PositioningType = PositioningType;
            ele.TrayConfig = TrayConfig;
            ele.TrayHeight = TrayHeight;
            ele.DataType = DataType;
            return ele;
        }

        public const string TableName = "El_PartCheckData";

        /// <summary>
        /// Columns read from storage. ImagePath is one of them, while ImgData and CheckResults are
        /// not.
        /// </summary>
        public const string SqlText = "select Id,PartId,PartName,CheckType,CheckGuid,Worker,WorkDate,ImagePath,Coordinate,MouldId,BenchmarkType,IsBottom,CoordinateHeight,ZHeight,PositioningType,TrayConfig,TrayHeight From El_PartCheckData";

        /// <summary>
        /// 料件图号
        /// </summary>
        public string PartId { get; set; } = string.Empty;

        /// <summary>
        /// 料件名称
        /// </summary>
        public string PartName { get; set; } = string.Empty;

        /// <summary>
        /// 检测类型
        /// </summary>
        public string CheckType { get; set; } = string.Empty;

        /// <summary>
        /// 检测GUID
        /// </summary>
        public string CheckGuid { get; set; } = string.Empty;

        /// <summary>
        /// 操作员工号
        /// </summary>
        public string Worker { get; set; } = string.Empty;

        /// <summary>
        /// 检测日期
        /// </summary>
        public DateTime WorkDate { get; set; }

        /// <summary>
        /// 截图数据
        /// </summary>
        public Base64UploadImageDTO ImgData { get; set; }

        /// <summary>
        /// 截图路径
        /// </summary>
        public string ImagePath { get; set; }
        /// <summary>
        /// Child results of this inspection, null until assigned. El_PartCheckResult carries the
        /// same PartId, CheckType and CheckGuid fields.
        /// </summary>
        public List<El_PartCheckResult> CheckResults { get; set; }

        /// <summary>
        /// 坐标参考位置
        /// </summary>
        public string Coordinate { get; set; } = string.Empty;

        /// <summary>
        /// 模仁图号
        /// </summary>
        public string MouldId { get; set; } = string.Empty;
        /// <summary>
        /// 基准类型
        /// </summary>
        public string BenchmarkType { get; set; } = string.Empty;
        /// <summary>
        /// 是否底部为零
        /// </summary>
        public bool IsBottom { get; set; }
        /// <summary>
        /// 对刀高度
        /// </summary>
        public decimal CoordinateHeight { get; set; }
        /// <summary>
        /// Z向高度
        /// </summary>
        public decimal ZHeight { get; set; }

        /// <summary>
        /// 定位类型
        /// </summary>
        public string PositioningType { get; set; } = string.Empty;

        /// <summary>
        /// 托盘配置
        /// </summary>
        public string TrayConfig { get; set; } = string.Empty;

        /// <summary>
        /// Copied to and from PartCheckData.TrayHeight; starts at 0.
        /// </summary>
        public decimal TrayHeight { get; set; }

        /// <summary>
        /// Copied in both directions like the other mapped fields; starts empty.
        /// </summary>
        public string DataType { get; set; } = string.Empty;

    }

}
