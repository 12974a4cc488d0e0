using System;

namespace DorlaRen
{
    /// <summary>
    /// 电极坐标
    /// </summary>
    public class El_Coordinate
    {

        /// <summary> 
        /// ID 
        /// </summary> 
        public int Id { get; set; }

        /// <summary> 
        /// 电极ID 
        /// </summary> 
        public string PoleId {  get; set; }= string.Empty;

        /// <summary> 
        /// 跳跃ID 
        /// </summary> 
        public string SortId {  get; set; }= string.Empty;

        /// <summary> 
        /// 本体放电坐标X值 
        /// </summary> 
        public decimal XAxis { get; set; }

        /// <summary> 
        /// 本体放电坐标Y值 
        /// </summary> 
        public decimal YAxis { get; set; }

        /// <summary> 
        /// 本体放电坐标Z值 
        /// </summary> 
        public decimal ZAxis { get; set; }

        /// <summary> 
        /// 作业者 
        /// </summary> 
        public string Worker {  get; set; }= string.Empty;

        /// <summary> 
        /// 作业日期 
        /// </summary> 
        public DateTime WorkDate { get; set; }

        /// <summary> 
        /// 最高处 
        /// </summary> 
        public decimal MinHeight { get; set; }

        /// <summary> 
        /// 组件ID 
        /// </summary> 
        public string ComponentId {  get; set; }= string.Empty;

        /// <summary> 
        /// 夹装角度 
        /// </summary> 
        public decimal Angle { get; set; }

        /// <summary> 
        /// 专用作业区标识 
        /// </summary> 
        public string CoordinateType {  get; set; }= string.Empty;

        /// <summary> 
        /// 电极顶点高度 
        /// </summary> 
        public decimal CoordinateHeight { get; set; }

        /// <summary> 
        /// 侧向上下方，L方:-1，R方：1 
        /// </summary> 
        public string SideDirection {  get; set; }= string.Empty;

        /// <summary> 
        /// 回退侧向方向距离 
        /// </summary> 
        public decimal GoBackSideDistance { get; set; }

        /// <summary> 
        /// 矩阵放电X轴值 
        /// </summary> 
        public decimal MatrixDXC { get; set; }

        /// <summary> 
        /// 矩阵放电Y轴值 
        /// </summary> 
        public decimal MatrixDYC { get; set; }

        /// <summary> 
        /// 矩阵放电Z轴值 
        /// </summary> 
        public decimal MatrixDZC { get; set; }

        /// <summary> 
        /// 矩阵列数 
        /// </summary> 
        public int MatrixCol { get; set; }

        /// <summary> 
        /// 矩阵行数 
        /// </summary> 
        public int MatrixRow { get; set; }

        /// <summary> 
        /// 侧加工电极 
        /// </summary> 
        public bool IsSide { get; set; }

        /// <summary> 
        /// 侧加工X轴值 
        /// </summary> 
        public decimal SXAxis { get; set; }

        /// <summary> 
        /// 侧加工Y轴值 
        /// </summary> 
        public decimal SYAxis { get; set; }

        /// <summary> 
        /// 侧加工Z轴值 
        /// </summary> 
        public decimal SZAxis { get; set; }

        /// <summary> 
        /// 矩阵偏移开始编号 
        /// </summary> 
        public int MatrixBitSrart { get; set; }

        /// <summary> 
        /// 矩阵偏移结束编号 
        /// </summary> 
        public int MatrixBitEnd { get; set; }

        /// <summary> 
        /// 清角方向 
        /// </summary> 
        public string DirectionJump {  get; set; }= string.Empty;

        /// <summary> 
        /// 优先补加工数量
        /// </summary> 
        public int FirstQuantity { get; set; }

        /// <summary> 
        /// 作为补加工数量
        /// </summary> 
        public int MakeQuantity { get; set; }

        /// <summary> 
        /// 电极最大数量 
        /// </summary> 
        public int MaxQuantity { get; set; }

        /// <summary> 
        /// 本体放电X轴值  
        /// </summary> 
        public decimal XBodyAxis { get; set; }

        /// <summary> 
        /// 本体放电Y轴值 
        /// </summary> 
        public decimal YBodyAxis { get; set; }

        /// <summary> 
        /// 小间隙放电X轴值 
        /// </summary> 
        public decimal XGapAxis { get; set; }

        /// <summary> 
        /// 小间隙放电Y轴值 
        /// </summary> 
        public decimal YGapAxis { get; set; }

        /// <summary> 
        /// 深度均化值 
        /// </summary> 
        public decimal DepthEqualize { get; set; }

        /// <summary> 
        /// 是否是一次性电极 
        /// </summary> 
        public bool IsOnlyOne { get; set; }

        /// <summary> 
        /// 夹装方向 
        /// </summary> 
        public string ClampingDirection { get; set; }

        /// <summary> 
        /// 电极最大轮廓可放电宽度/直径，朝上/左加工电极用到，包括本体和侧向调整 
        /// </summary> 
        public decimal Dimension { get; set; }

        /// <summary> 
        /// 本体放电间隙 
        /// </summary> 
        public decimal Gap { get; set; }

        /// <summary> 
        /// 电极清角间隙 
        /// </summary> 
        public decimal GapR { get; set; }

        /// <summary> 
        /// 侧加工放电间隙 
        /// </summary> 
        public decimal GapS { get; set; }

        /// <summary> 
        /// 本体放电清角轨迹 
        /// </summary> 
        public string Rmax {  get; set; }= string.Empty;

        /// <summary> 
        /// 侧加工放电清角轨迹 
        /// </summary> 
        public string SideRmax {  get; set; }= string.Empty;

        /// <summary> 
        /// 底部放电轴向轨迹 
        /// </summary> 
        public string BottomOrbit {  get; set; }= string.Empty;

        /// <summary> 
        /// prt 清角 通用 0x01，X方向 0x02，Y方向 0x03 
        /// </summary> 
        public string OrbitPattern {  get; set; }= string.Empty;

        /// <summary> 
        /// EDM加工类型 
        /// </summary> 
        public string EDMShapeType {  get; set; }= string.Empty;

        /// <summary> 
        /// 保存粗加工Z位移 
        /// </summary> 
        public decimal EleDisplacement { get; set; }

        /// <summary> 
        /// 保存半精加工Z位移 
        /// </summary> 
        public decimal SemiFinishDisplacement { get; set; }

        /// <summary> 
        /// 保存精加工Z位移 
        /// </summary> 
        public decimal FinishDisplacement { get; set; }

        /// <summary> 
        /// 电极类型 
        /// </summary> 
        public string ElectrodeType {  get; set; }= string.Empty;

        /// <summary>
        /// 该加工跳跃是属于哪个工位的电极
        /// </summary>
        public string Workstation { get; set; } = string.Empty;

        /// <summary>
        /// Text fields start empty, except ClampingDirection, which has no initializer and starts
        /// null.
        /// </summary>
        public El_Coordinate() { }
        /// <summary>
        /// Copies the library's coordinate data field for field. Id is not set and stays 0, and a
        /// null text field in the source replaces the empty default.
        /// </summary>
        public El_Coordinate(DormeTia.Server.ElectrodeCoordinateData ec)
        {
            this.PoleId = ec.PoleId;
            // Kept as text exactly as the source holds it.
            this.SortId = ec.SortId;
            this.XAxis = ec.XAxis;
            this.YAxis = ec.YAxis;
            this.ZAxis = ec.ZAxis;
            this.Worker = ec.Worker;
            this.WorkDate = ec.WorkDate;
            this.MinHeight = ec.MinHeight;
            this.ComponentId = ec.ComponentId;
            this.Angle = ec.Angle;
            this.CoordinateType = ec.CoordinateType;
            this.CoordinateHeight = ec.CoordinateHeight;
            this.SideDirection = ec.SideDirection;
            this.GoBackSideDistance = ec.GoBackSideDistance;
            this.MatrixDXC = ec.MatrixDXC;
            this.MatrixDYC = ec.MatrixDYC;
            this.MatrixDZC = ec.MatrixDZC;
            this.MatrixCol = ec.MatrixCol;
            this.MatrixRow = ec.MatrixRow;
            this.IsSide = ec.IsSide;
            this.SXAxis = ec.SXAxis;
            this.SYAxis = ec.SYAxis;
            this.SZAxis = ec.SZAxis;
            this.MatrixBitSrart = ec.MatrixBitSrart;
            this.MatrixBitEnd = ec.MatrixBitEnd;
            this.DirectionJump = ec.DirectionJump;
            this.FirstQuantity = ec.FirstQuantity;
            this.MakeQuantity = ec.MakeQuantity;
            this.MaxQuantity = ec.MaxQuantity;
            this.XBodyAxis = ec.XBodyAxis;
            this.YBodyAxis = ec.YBodyAxis;
            this.XGapAxis = ec.XGapAxis;
            this.YGapAxis = ec.YGapAxis;
            this.DepthEqualize = ec.DepthEqualize;
            this.IsOnlyOne = ec.IsOnlyOne;
            // Null unless the source supplies a value, since this field has no default.
            this.ClampingDirection = ec.ClampingDirection;
            this.Gap = ec.Gap;
            this.GapR = ec.GapR;
            this.GapS = ec.GapS;
            this.Rmax = ec.Rmax;
            this.SideRmax = ec.SideRmax;
            this.BottomOrbit = ec.BottomOrbit;
            this.OrbitPattern = ec.OrbitPattern;
            this.EDMShapeType = ec.EDMShapeType;
            this.Dimension = ec.Dimension;
            this.Workstation = ec.Workstation;
            this.ElectrodeType = ec.ElectrodeType;
        }
    }
}
