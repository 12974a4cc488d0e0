namespace DorlaRen
{
    /// <summary>
    /// 定位方式枚举
    /// </summary>
    public enum PositioningTypeEnum
    {
        /// <summary>
        /// 根据定位
        /// </summary>
        Position,
        /// <summary>
        /// 根据手工填入
        /// </summary>
        Manual,
        /// <summary>
        /// 范围距离
        /// </summary>
        Distance
    }
    /// <summary>
    /// 检测数据方式枚举
    /// </summary>
    public enum CheckPointCenterTypeEnum
    {
        /// <summary>
        /// 获取全部点中心
        /// </summary>
        Two = 2,
        /// <summary>
        /// 获取X轴3点中心
        /// </summary>
        XThree = 3,
        /// <summary>
        /// 获取Y轴3点中心
        /// </summary>
        YThree = 4,
        /// <summary>
        /// 根据3点获取第二点
        /// </summary>
        Middle = 5,
        /// <summary>
        /// 获取X孔计算中心
        /// </summary>
        XHoleCenter = 6,
        /// <summary>
        /// 获取Y孔计算中心
        /// </summary>
        YHoleCenter = 7,
        /// <summary>
        /// 手工填入坐标 
        /// </summary>
        PoinetCoords = 8
    }
    /// <summary>
    /// 数据类型
    /// </summary>
    public enum ResDataTypeEnum
    {
        /// <summary>
        /// 标准
        /// </summary>
        Standard = 0,
        /// <summary>
        /// 模具详情
        /// </summary>
        Mould = 10,
        /// <summary>
        /// 零件详情
        /// </summary>
        Part = 20,
        /// <summary>
        /// 公/母电极资源
        /// </summary>
        Pole = 30,
        /// <summary>
        /// 全部显示
        /// </summary>
        All = 40,
    }
    /// <summary>
    /// 资源修改状态
    /// </summary>
    public enum DataStateEnum
    {
        /// <summary>
        /// 无需修改
        /// </summary>
        None = 0,
        /// <summary>
        /// 新增状态
        /// </summary>
        Add = 2,
        /// <summary>
        /// 修改状态
        /// </summary>
        Modify = 4,
        /// <summary>
        /// 删除状态
        /// </summary>
        Delete = 8
    }
    /// <summary>
    /// CheckMannerDatum 枚举 
    /// 找正方式（X,Y 对刀方式）
    /// </summary>
    public enum CheckMannerDatumTypeEnum
    {
        /// <summary>
        /// 左上
        /// </summary>
        LeftTop,
        /// <summary>
        /// 左下
        /// </summary>
        LeftBottom,
        /// <summary>
        /// 右上
        /// </summary>
        RightTop,
        /// <summary>
        /// 右下
        /// </summary>
        RightBottom,
        /// <summary>
        /// 中心
        /// </summary>
        Center
    }
    /// <summary>
    /// 加工位置类型枚举
    /// </summary>
    public enum PoleInfoLogTypeEnum
    {
        /// <summary>
        /// 空白
        /// </summary>
        Blank,
        /// <summary>
        /// CNC
        /// </summary>
        CNC,
        /// <summary>
        /// 三坐标
        /// </summary>
        CMM,
        /// <summary>
        /// 电火花
        /// </summary>
        EDM,
        /// <summary>
        /// 品质检验
        /// </summary>
        Quality,
        /// <summary>
        /// 打印室
        /// </summary>
        Print,
        /// <summary>
        /// 打印条码状态
        /// </summary>
        State,
        /// <summary>
        /// 座件入库
        /// </summary>
        Stock,
        /// <summary>
        /// 座件现场
        /// </summary>
        InSite,
        /// <summary>
        /// 上机
        /// </summary>
        UpMachine,
        /// <summary>
        /// 下机
        /// </summary>
        DownMachine
    }
    /// <summary>
    /// NC刀具轨迹类型
    /// </summary>
    public enum NcProgramTypeEnum
    {
        /// <summary>
        /// 刀具轨迹
        /// </summary>
        CNC = 1,
        /// <summary>
        /// 割丝轨迹
        /// </summary>
        WEDM = 2
    }
    /// <summary>
    /// 是否是物料 生产
    /// </summary>
    public enum GenerateType
    {
        /// <summary>
        /// 无
        /// </summary>
        No = 0,
        /// <summary>
        /// 生产物料
        /// </summary>
        Materials = 1,
        /// <summary>
        /// 生产电极
        /// </summary>
        Produce = 2,
        /// <summary>
        /// 物料|生产电极
        /// </summary>
        MaterialProduction = 3
    }
}
