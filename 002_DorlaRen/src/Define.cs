using GalnoZo;


/// <summary>
/// 定义枚举
/// </summary>
namespace DorlaRen
{
    /// <summary>
    /// 数据状态
    /// </summary>
    public enum DataStateEnum
    {
        /// <summary>
        /// 未修改
        /// </summary>
        None = 0,
        /// <summary>
        /// 添加
        /// </summary>
        Add = 2,
        /// <summary>
        /// 修改
        /// </summary>
        Modify = 4,
        /// <summary>
        /// 删除
        /// </summary>
        Delete = 8,
    }
    /// <summary>
    /// 检查位置类型枚举
    /// </summary>
    public enum CheckPointCenterTypeEnum
    {
        /// <summary>
        /// 2点
        /// </summary>
        Two = 2,
        /// <summary>
        /// X方向3点
        /// </summary>
        XThree = 3,
        /// <summary>
        /// Y方向3点
        /// </summary>
        YThree = 4,
        /// <summary>
        /// 中心
        /// </summary>
        Middle = 5,
        /// <summary>
        /// X方向4点,中心孔+X方向3点=中心孔X方向4点=在工件X或孔X接触的点+孔X对边的2点
        /// </summary>
        XHoleCenter = 6,
        /// <summary>
        /// Y方向4点,中心孔+Y方向3点=中心孔Y方向4点=在工件X或孔X接触的点+孔X对边的2点
        /// </summary>
        YHoleCenter = 7,
        /// <summary>
        /// 点坐标
        /// </summary>
        PoinetCoords = 8,
    }
    /// <summary>
    /// 校靠寻边方式类型枚举
    /// </summary>
    public enum CheckMannerDatumTypeEnum
    {
        /// <summary>
        /// 左上
        /// </summary>
        LeftTop = 0,
        /// <summary>
        /// 左下
        /// </summary>
        LeftBottom = 1,
        /// <summary>
        /// 右上
        /// </summary>
        RightTop = 2,
        /// <summary>
        /// 右下
        /// </summary>
        RightBottom = 3,
        /// <summary>
        /// 中心
        /// </summary>
        Center = 4,
        /// <summary>
        /// 当前坐标系
        /// </summary>
        CurrentWCS = 5,
    }
    /// <summary>
    /// 执行器定位方式类型枚举
    /// </summary>
    public enum PositioningTypeEnum
    {
        /// <summary>
        /// 绝对定位
        /// </summary>
        Position = 0,
        /// <summary>
        /// 手工
        /// </summary>
        Manual = 1,
        /// <summary>
        /// 相对定位
        /// </summary>
        Distance = 2,
    }
    /// <summary>
    /// 程序单类型枚举
    /// </summary>
    public enum NcProgramTypeEnum
    {
        /// <summary>
        /// CNC
        /// </summary>
        CNC=1,
        /// <summary>
        /// WEDM
        /// </summary>
        WEDM=2,
    }
    /// <summary>
    /// 电极备料单生成类型
    /// 1、只生成电极备料单，不指定机床类型和电极单生成，审核时系统通过电极状态确定机床类型和生成电极单，
    /// 2、同时生成备料单及工艺单。(控制中心用)；
    /// 3、在电极备料数据提交时（已指定机床类型），仅产生电极备料单；在成型机上等待影响完成后，重新提交（影像文件已经上传），再产生备料单生产单）（其他机床使用）
    /// </summary>
    public enum GenerateType
    {
        /// <summary>
        /// 无
        /// </summary>
        No=0,
        /// <summary>
        /// 发料
        /// </summary>
        Materials=1,
        /// <summary>
        /// 生产
        /// </summary>
        Produce=2,
        /// <summary>
        /// 发料生产
        /// </summary>
        MaterialProduction=3,
    }
    /// <summary>
    /// 获取电极，成型信息类型枚举
    /// </summary>
    public enum ResDataTypeEnum
    {
        /// <summary>
        /// 标准件
        /// </summary>
        Standard=0,
        /// <summary>
        /// 模具总成
        /// </summary>
        Mould=10,
        /// <summary>
        /// 塑料件
        /// </summary>
        Part=20,
        /// <summary>
        /// 电极，非标
        /// </summary>
        Pole=30,
        /// <summary>
        /// 全部
        /// </summary>
        All=40,
    }
    /// <summary>
    /// 电极条码流转信息类型 LogType 1 CNC 'A 加工(CNC)
    //2 CMM 'C 检测(CMM)
    //3 EDM 'E 加工(EDM)
    //4 Quality 'G 检查(Q)
    //5 Print 'P 电箱打印(calibrationprint)
    //6 State 'S 电极编辑阶段(E-MM)
    //7 Stock 'S 仓库
    //8 InSite 'A 车间接货(行转)
    //9 UpMachine 'A 上设备
    //10 DownMachine 'A 下设备
    /// </summary>
    public enum PoleInfoLogTypeEnum
    {
        /// <summary>
        /// 空
        /// </summary>
        Blank=0,
        /// <summary>
        /// 加工(CNC)
        /// </summary>
        CNC = 1,
        /// <summary>
        /// 检测(CMM)
        /// </summary>
        CMM = 2,
        /// <summary>
        /// 加工(EDM)
        /// </summary>
        EDM = 3,
        /// <summary>
        /// 检查(Q)
        /// </summary>
        Quality = 4,
        /// <summary>
        /// 电箱打印(calibrationprint)
        /// </summary>
        Print = 5,
        /// <summary>
        /// 电极编辑阶段(E-MM)
        /// </summary>
        State =6,
        /// <summary>
        /// 仓库
        /// </summary>
        Stock = 7,
        /// <summary>
        /// 车间接货(行转)
        /// </summary>
        InSite = 8,
        /// <summary>
        /// 上设备
        /// </summary>
        UpMachine = 9,
        /// <summary>
        /// 下设备
        /// </summary>
        DownMachine = 10,
    }
}     
