using System;
using System.Runtime;

namespace DorlaRen
{
    /// <summary>
    /// 装夹坐标数据实体类
    /// </summary>
    public class El_Coordinate
    {
        public El_Coordinate()
        {
        }

        /// <summary>
        /// Copies every field from the library coordinate record. Id is not copied, so it stays 0
        /// until it is assigned.
        /// </summary>
        public El_Coordinate(DormeTia.Server.ElectrodeCoordinateData ec)
        {
            PoleId = ec.PoleId;
            SortId = ec.SortId;
            XAxis = ec.XAxis;
            YAxis = ec.YAxis;
            ZAxis = ec.ZAxis;
            Worker = ec.Worker;
            WorkDate = ec.WorkDate;
            MinHeight = ec.MinHeight;
            ComponentId = ec.ComponentId;
            Angle = ec.Angle;
            CoordinateType = ec.CoordinateType;
            CoordinateHeight = ec.CoordinateHeight;
            SideDirection = ec.SideDirection;
            GoBackSideDistance = ec.GoBackSideDistance;
            MatrixDXC = ec.MatrixDXC;
            MatrixDYC = ec.MatrixDYC;
            MatrixCol = ec.MatrixCol;
            MatrixRow = ec.MatrixRow;
            IsSide = ec.IsSide;
            SXAxis = ec.SXAxis;
            SYAxis = ec.SYAxis;
            SZAxis = ec.SZAxis;
            // The property name keeps the library's spelling of MatrixBitSrart so that the
            // one-to-one mapping stays visible.
            MatrixBitSrart = ec.MatrixBitSrart;
            MatrixBitEnd = ec.MatrixBitEnd;
            DirectionJump = ec.DirectionJump;
            FirstQuantity = ec.FirstQuantity;
            MakeQuantity = ec.MakeQuantity;
            MaxQuantity = ec.MaxQuantity;
            XBodyAxis = ec.XBodyAxis;
            YBodyAxis = ec.YBodyAxis;
            XGapAxis = ec.XGapAxis;
            YGapAxis = ec.YGapAxis;
            DepthEqualize = ec.DepthEqualize;
            IsOnlyOne = ec.IsOnlyOne;
            ClampingDirection = ec.ClampingDirection;
            Gap = ec.Gap;
            GapR = ec.GapR;
            GapS = ec.GapS;
            Rmax = ec.Rmax;
            SideRmax = ec.SideRmax;
            BottomOrbit = ec.BottomOrbit;
            OrbitPattern = ec.OrbitPattern;
            EDMShapeType = ec.EDMShapeType;
            Dimension = ec.Dimension;
            Workstation = ec.Workstation;
            ElectrodeType = ec.ElectrodeType;
        }

        /// <summary>
        /// Local identity only; it is neither set from nor passed to the library type.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 电极图号
        /// </summary>
        public string PoleId { get; set; } = string.Empty;

        /// <summary>
        /// 坐标编号(P001)
        /// </summary>
        public string SortId { get; set; } = string.Empty;

        /// <summary>
        /// X轴坐标
        /// </summary>
        public decimal XAxis { get; set; }

        /// <summary>
        /// Y轴坐标
        /// </summary>
        public decimal YAxis { get; set; }

        /// <summary>
        /// Z轴坐标
        /// </summary>
        public decimal ZAxis { get; set; }

        /// <summary>
        /// 操作员工号
        /// </summary>
        public string Worker { get; set; } = string.Empty;

        /// <summary>
        /// 测量时间
        /// </summary>
        public DateTime WorkDate { get; set; }

        /// <summary>
        /// 最低高度
        /// </summary>
        public decimal MinHeight { get; set; }

        /// <summary>
        /// 工装编号
        /// </summary>
        public string ComponentId { get; set; } = string.Empty;

        /// <summary>
        /// 角度
        /// </summary>
        public decimal Angle { get; set; }

        /// <summary>
        /// 检测方式  坐标C A D T
        /// </summary>
        public string CoordinateType { get; set; } = string.Empty;

        /// <summary>
        /// 坐标高度
        /// </summary>
        public decimal CoordinateHeight { get; set; }

        /// <summary>
        /// 侧面方向
        /// </summary>
        public string SideDirection { get; set; } = string.Empty;

        /// <summary>
        /// 退后距离
        /// </summary>
        public decimal GoBackSideDistance { get; set; }

        /// <summary>
        /// 阵列间距X
        /// </summary>
        public decimal MatrixDXC { get; set; }

        /// <summary>
        /// 阵列间距Y
        /// </summary>
        public decimal MatrixDYC { get; set; }

        /// <summary>
        /// 阵列列数
        /// </summary>
        public int MatrixCol { get; set; }

        /// <summary>
        /// 阵列行数
        /// </summary>
        public int MatrixRow { get; set; }

        /// <summary>
        /// 是否侧面
        /// </summary>
        public bool IsSide { get; set; }

        /// <summary>
        /// 侧面X轴坐标
        /// </summary>
        public decimal SXAxis { get; set; }

        /// <summary>
        /// 侧面Y轴坐标
        /// </summary>
        public decimal SYAxis { get; set; }

        /// <summary>
        /// 侧面Z轴坐标
        /// </summary>
        public decimal SZAxis { get; set; }

        /// <summary>
        /// 阵列起始位
        /// </summary>
        public int MatrixBitSrart { get; set; }

        /// <summary>
        /// 阵列结束位
        /// </summary>
        public int MatrixBitEnd { get; set; }

        /// <summary>
        /// Copied straight from the library record and undocumented here; keep the text unchanged.
        /// </summary>
        public string DirectionJump { get; set; } = string.Empty;

        /// <summary>
        /// 初次点位下放数量
        /// </summary>
        public int FirstQuantity { get; set; }

        /// <summary>
        /// 加工中点位下放数量
        /// </summary>
        public int MakeQuantity { get; set; }

        /// <summary>
        /// 点位下放上限
        /// </summary>
        public int MaxQuantity { get; set; }

        /// <summary>
        /// 落料面所在X坐标
        /// </summary>
        public decimal XBodyAxis { get; set; }

        /// <summary>
        /// 落料面所在Y坐标
        /// </summary>
        public decimal YBodyAxis { get; set; }

        /// <summary>
        /// 火花间隙侧面X坐标
        /// </summary>
        public decimal XGapAxis { get; set; }

        /// <summary>
        /// 火花间隙侧面Y坐标
        /// </summary>
        public decimal YGapAxis { get; set; }

        /// <summary>
        /// 深度均等量
        /// </summary>
        public decimal DepthEqualize { get; set; }

        /// <summary>
        /// 是否为孤立点
        /// </summary>
        public bool IsOnlyOne { get; set; }

        /// <summary>
        /// 装夹方向
        /// </summary>
        public string ClampingDirection { get; set; }

        /// <summary>
        /// 火花间隙半径
        /// </summary>
        public decimal Gap { get; set; }

        /// <summary>
        /// 火花间隙R半径
        /// </summary>
        public decimal GapR { get; set; }

        /// <summary>
        /// 火花间隙S半径
        /// </summary>
        public decimal GapS { get; set; }

        /// <summary>
        /// 最大轨道半径
        /// </summary>
        public string Rmax { get; set; } = string.Empty;

        /// <summary>
        /// 最大轨道半径
        /// </summary>
        public string SideRmax { get; set; } = string.Empty;

        /// <summary>
        /// 收尾Z向轨道
        /// </summary>
        public string BottomOrbit { get; set; } = string.Empty;

        /// <summary>
        /// 走位模式
        /// </summary>
        public string OrbitPattern { get; set; } = string.Empty;

        /// <summary>
        /// 基本型
        /// </summary>
        public string EDMShapeType { get; set; } = string.Empty;

        /// <summary>
        /// D值
        /// </summary>
        public decimal Dimension { get; set; }
        /// <summary>
        /// Workstation and ElectrodeType are copied from the library record like the other fields.
        /// </summary>
        public string Workstation { get; set; } = string.Empty;
        public string ElectrodeType { get; set; } = string.Empty;
    }
}
