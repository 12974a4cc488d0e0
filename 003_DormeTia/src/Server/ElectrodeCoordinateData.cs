using System;
using System.Runtime.Serialization;

namespace DormeTia.Server
{
    /// <summary>
    /// One coordinate row for an electrode, with decimal coordinates. Members marked 停用 keep
    /// [DataMember], so they are still written and read. Element names come from property names, so
    /// renaming a member makes older files load it as its default. ElectrodeType has no initializer
    /// and starts null, while the other strings start empty.
    /// </summary>
    [DataContract]
    public class ElectrodeCoordinateData
    {
        /// <summary>
        /// 序号
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// EDM安装主基准点
        /// </summary>
        [DataMember]
        public string Workstation { get; set; } = string.Empty;

        /// <summary>
        /// 坐标X
        /// </summary>
        [DataMember]
        public decimal XAxis { get; set; }

        /// <summary>
        /// 坐标Y
        /// </summary>
        [DataMember]
        public decimal YAxis { get; set; }

        /// <summary>
        /// 坐标Z
        /// </summary>
        [DataMember]
        public decimal ZAxis { get; set; }

        /// <summary>
        /// 电极编号
        /// </summary>
        [DataMember]
        public string PoleId { get; set; } = string.Empty;

        /// <summary>
        /// 数据ID
        /// </summary>
        [DataMember]
        public string SortId { get; set; } = string.Empty;
 
        /// <summary>
        /// 作成日
        /// </summary>
        [DataMember]
        public DateTime WorkDate { get; set; }
        /// <summary> 
        /// 操作者
        /// </summary>
        [DataMember]
        public string Worker { get; set; } = string.Empty;
        /// <summary>
        /// 零部件号
        /// </summary>
        [DataMember]
        public string ComponentId { get; set; } = string.Empty;
        /// <summary> 
        /// 座標高さ
        /// </summary>
        [DataMember]
        public decimal MinHeight { get; set; }

        /// <summary>
        ///  座標種類
        /// </summary>
        [DataMember]
        public string CoordinateType { get; set; } = string.Empty;

        /// <summary>
        /// 角度
        /// </summary>
        [DataMember]
        public decimal Angle { get; set; }

        /// <summary>
        /// 座高橫TYPE
        /// </summary>
        [DataMember]
        public decimal CoordinateHeight { get; set; }

        /// <summary>
        /// 點加 WITH TYPE
        /// </summary>
        [DataMember]
        public decimal GoBackSideDistance { get; set; }
        /// <summary>
        /// 側面方向
        /// </summary>
        [DataMember]
        public string SideDirection { get; set; } =string.Empty;
        /// <summary>
        /// 方向乾涉
        /// </summary>
        [DataMember]
        public string ClampingDirection { get; set; } = string.Empty;

        /// <summary>
        /// 間接TYPE
        /// </summary>
        [DataMember]
        public string DirectionJump { get; set; } = string.Empty;
        /// <summary>
        /// 加工肩角度
        /// </summary> 
        [DataMember]
        public string Rmax { get; set; } = string.Empty;
        /// <summary>
        /// XY軌道パタン
        /// </summary>
        [DataMember]
        public string OrbitPattern { get; set; } =string.Empty;
        /// <summary>
        /// 底部軌道量
        /// </summary>
        [DataMember]
        public string BottomOrbit { get; set; } = string.Empty;
        ///停用 底面止まり 1 底面貫通 0
        [DataMember]
        public decimal MatrixDXC { get; set; }
        ///停用 放電間隙:粗
        [DataMember]
        public decimal MatrixDYC { get; set; }
        ///停用 線条合計段／面数
        public decimal MatrixDZC { get; set; }
        ///停用 磨耗同歩数
        [DataMember]
        public int MatrixCol { get; set; }
        ///停用 磨耗線条数
        [DataMember]
        public int MatrixRow { get; set; }

        /// <summary>
        /// 側面加工塩梅
        /// </summary>
        [DataMember]
        public string SideRmax { get; set; } = string.Empty;
        /// <summary>
        /// 側面加工塩梅高さ
        /// </summary>
        [DataMember]
        public bool IsSide { get; set; }
        /// <summary>
        /// 側面取付け主基準点
        /// </summary>
        [DataMember]
        public decimal SXAxis { get; set; }
        /// <summary>
        /// 側面取付け主基準点
        /// </summary>
        [DataMember]
        public decimal SYAxis { get; set; }
        /// <summary>
        /// 側面取付け主基準点
        /// </summary>
        [DataMember]
        public decimal SZAxis { get; set; }
        /// <summary>
        /// 停用 加工形状ビット飛躍回数開始
        /// </summary>
        [DataMember]
        public int MatrixBitSrart { get; set; }
        /// <summary>
        /// 停用 加工形状ビット飛躍回数終了
        /// </summary>
        [DataMember]
        public int MatrixBitEnd { get; set; }
        /// <summary>
        /// 停用 電極個数
        /// </summary>
        [DataMember]
        public int FirstQuantity { get; set; }
        /// <summary>
        /// 停用 作製数
        /// </summary>
        [DataMember]
        public int MakeQuantity { get; set; }
        /// <summary>
        /// 停用  
        /// </summary>
        [DataMember]
        public int MaxQuantity { get; set; }
        /// <summary>
        /// Like MatrixDZC, this has no [DataMember], so DataContractSerializer neither writes nor
        /// reads it, and it is 0 after loading.
        /// </summary>
        public int MatrixRQuantity { get; set; }
        /// <summary>
        /// 加工形状 X 
        /// </summary>
        [DataMember]
        public decimal XBodyAxis { get; set; }
        /// <summary>
        /// 加工形状 Y 
        /// </summary>
        [DataMember]
        public decimal YBodyAxis { get; set; }
        /// <summary>
        /// 停用 カウンター X 
        /// </summary>
        [DataMember]
        public decimal XGapAxis { get; set; }
        /// <summary>
        /// 停用 カウンター Y 
        /// </summary>
        [DataMember]
        public decimal YGapAxis { get; set; }
        
        /// <summary>
        /// 深さ偏差合計
        /// </summary>
        [DataMember]
        public decimal DepthEqualize { get; set; }
       
        /// <summary>
        /// 代表電極フレグ
        /// </summary>
        [DataMember]
        public bool IsOnlyOne { get; set; }
        /// <summary>
        /// 極間
        /// </summary>
        [DataMember]
        public decimal Dimension { get; set; }
        /// <summary>
        /// 電極種類
        /// </summary>
        [DataMember]
        public string ElectrodeType { get; set; }
        /// <summary>
        /// 放電間隙全
        /// </summary>
        [DataMember]
        public decimal Gap { get; set; }
        /// <summary>
        /// 放電間隙(停用)
        /// </summary>
        [DataMember]
        public decimal GapR { get; set; } = 0;
        /// <summary>
        /// 放電間隙(停用)
        /// </summary>
        [DataMember]
        public decimal GapS { get; set; } = 0;
        /// <summary>
        /// 加工形状Type 
        /// </summary>
        [DataMember]
        public string EDMShapeType { get; set; } = string.Empty;
    }
}
