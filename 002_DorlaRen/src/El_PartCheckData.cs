/*
 * Maps a part-check record between the El_PartCheckData table row and the PartCheckData type. The
 * constructor copies a PartCheckData in, and ToPartCheckData copies one back out, renaming several
 * fields along the way. The corner name of the coordinate is translated between two spellings by a
 * pair of private helpers. The helpers are inverses for the four corner names and pass any other
 * value through unchanged, so a round trip keeps the coordinate. ImgData and CheckResults are
 * carried in neither direction.
 */
using DormeTia;
using DormeTia.Server;
using System;
using System.Collections.Generic;

namespace DorlaRen
{
    public class El_PartCheckData
    {
        /// <summary>
        /// DataType, ImgData and CheckResults are not among the selected columns, so a row read
        /// with this query leaves them at their defaults.
        /// </summary>
        public const string SqlText = "select Id,PartId,PartName,CheckType,CheckGuid,Worker,WorkDate,ImagePath,Coordinate,MouldId,BenchmarkType,IsBottom,CoordinateHeight,ZHeight,PositioningType,TrayConfig,TrayHeight From El_PartCheckData";
        public const string TableName = "El_PartCheckData";
        public string PartId { get; set; } = string.Empty;
        public string PartName { get; set; } = string.Empty;
        public string CheckType { get; set; } = string.Empty;
        public DateTime WorkDate { get; set; }
        public Base64UploadImageDTO ImgData { get; set; }
        public string CheckGuid { get; set; } = string.Empty;
        public string Worker { get; set; } = string.Empty;
        public string Coordinate { get; set; } = string.Empty;
        public string MouldId { get; set; } = string.Empty;
        public string BenchmarkType { get; set; } = string.Empty;
        public bool IsBottom { get; set; }
        //坐标系设置中的Z高度
        public decimal CoordinateHeight { get; set; }
        /// <summary>
        /// Copied to and from PartCheckData.PartMaxZ.
        /// </summary>
        public decimal ZHeight { get; set; }
        /// <summary>
        /// 侦孔定位矫正类型。是否托盘
        /// </summary>
        public string PositioningType { get; set; } = string.Empty;
        /// <summary>
        /// WMS托盘类型
        /// </summary>
        public string TrayConfig { get; set; } = string.Empty;
        /// <summary>
        /// 托盘高度
        /// </summary>
        public decimal TrayHeight { get; set; }
        /// <summary>
        /// Has no initializer, so it is null by default, unlike most string properties here.
        /// </summary>
        public string ImagePath { get; set; }
        public List<El_PartCheckResult> CheckResults { get; set; }
        public string DataType { get; set; } = string.Empty;

        public El_PartCheckData() { }
        /// <summary>
        /// Worker comes from Creater, WorkDate from CreateAt, BenchmarkType from
        /// CheckPointCenterType and IsBottom from IsBottomZero. A null argument throws
        /// NullReferenceException on the first read.
        /// </summary>
        public El_PartCheckData(PartCheckData partCheckData) {
            PartId = partCheckData.PartId;
            PartName = partCheckData.PartName;
            ImagePath = partCheckData.ImagePath;
            MouldId = partCheckData.MouldId;
            CheckType = partCheckData.CheckType;
            CheckGuid = partCheckData.CheckGuid;
            Worker = partCheckData.Creater;
            WorkDate = partCheckData.CreateAt;
            // Example: a client value of "TopLeft" is stored as "LeftTop".
            Coordinate = ToServerCoordinateName(partCheckData.CoordinateReferencePosition);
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
        /// Builds a fresh PartCheckData that reverses the constructor's field mapping. ImgData and
        /// CheckResults are not copied.
        /// </summary>
        public PartCheckData ToPartCheckData() {
            PartCheckData partCheckData = new PartCheckData();
            partCheckData.PartId = PartId;
            partCheckData.PartName = PartName;
            partCheckData.ImagePath = ImagePath;
            partCheckData.MouldId = MouldId;
            partCheckData.CheckType = CheckType;
            partCheckData.CheckGuid = CheckGuid;
            partCheckData.Creater = Worker;
            partCheckData.CreateAt = WorkDate;
            // Example: a stored "RightBottom" becomes "BottomRight".
            partCheckData.CoordinateReferencePosition = ToClientCoordinateName(Coordinate);
            partCheckData.CheckPointCenterType = BenchmarkType;
            partCheckData.IsBottomZero = IsBottom;
            partCheckData.PartHeight = CoordinateHeight;
            partCheckData.PartMaxZ = ZHeight;
            partCheckData.PositioningType = PositioningType;
            partCheckData.TrayConfig = TrayConfig;
            partCheckData.TrayHeight = TrayHeight;
            partCheckData.DataType = DataType;
            return partCheckData;
        }

        /// <summary>
        /// Only the four corner names are rewritten. Any other string, including null, falls to the
        /// default case and is returned as given.
        /// </summary>
        private static string ToServerCoordinateName(string coordinate)
        {
            switch (coordinate)
            {
                case "TopLeft": return "LeftTop";
                case "BottomLeft": return "LeftBottom";
                case "TopRight": return "RightTop";
                case "BottomRight": return "RightBottom";
                default: return coordinate;
            }
        }

        /// <summary>
        /// Exact inverse of ToServerCoordinateName for the four corner names. Other values pass
        /// through unchanged.
        /// </summary>
        private static string ToClientCoordinateName(string coordinate)
        {
            switch (coordinate)
            {
                case "LeftTop": return "TopLeft"; 
                case "LeftBottom": return "BottomLeft";
                case "RightTop": return "TopRight";
                case "RightBottom": return "BottomRight";
                default: return coordinate;
            }
        }
    }
}
