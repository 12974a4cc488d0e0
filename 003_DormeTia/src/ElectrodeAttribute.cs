using System;
using System.Runtime.Serialization;

namespace DormeTia
{
    /// <summary>
    /// 电极基本参数
    /// </summary>
    [Multilingual(
    @"electrode",
    "电极",
    "電極"
    )]
    [DataContract]
    [KnownType(typeof(ElectrodeAttribute))]
    public class ElectrodeAttribute : PartAssemblyComponents
    {
        #region 电极信息

        /// <summary>
        /// 电极编号
        /// </summary>
        [Multilingual(
        @"Electrode number",
        "电极编号",
        "電極番号"
        )]
        [ShowOnColumn(false, 0)]
        [DataMember]
        public string Electorde_ID { get; set; }

        /// <summary>
        /// 粗工数量
        /// </summary>
        [Multilingual(
        @"Rough count",
        "粗工数量",
        "粗工の数"
        )]
        [ShowOnColumn(false, 2)]
        [DataMember]
        public int Rough_Count { get; set; }

        /// <summary>
        /// 粗工材质
        /// </summary>
        [Multilingual(
        @"rough material",
        "粗工材质",
        "粗加工材料"
        )]
        [ShowOnColumn(false, 3)]
        [DataMember]
        public string Rough_Materials { get; set; }

        /// <summary>
        /// 精工数量
        /// </summary>
        [Multilingual(
        @"Fine count",
        "精工数量",
        "セイコーの数"
        )]
        [ShowOnColumn(false, 4)]
        [DataMember]
        public int Fine_Count { get; set; }

        /// <summary>
        /// 精工材质
        /// </summary>
        [Multilingual(
        @"Fine material",
        "精工材质",
        "セイコー素材"
        )]
        [ShowOnColumn(false, 5)]
        [DataMember]
        public string Fine_Materials { get; set; }

        /// <summary>
        /// 中工数量
        /// </summary>
        [Multilingual(
        @"Semi finish count",
        "中工数量",
        "中間労働者の数"
        )]
        [ShowOnColumn(false, 6)]
        [DataMember]
        public int Semi_Finish_Count { get; set; }

        /// <summary>
        /// 中工材质
        /// </summary>
        [Multilingual(
        @"Semi finish material",
        "中工材质",
        "中工素材"
        )]
        [ShowOnColumn(false, 7)]
        [DataMember]
        public string Semi_Finish_Materials { get; set; }

        /// <summary>
        /// 粗工火花间隙
        /// </summary>
        [Multilingual(
        @"Rough gap",
        "粗工火花间隙",
        "スパークギャップ"
        )]
        [DataMember]
        [ShowOnColumn(false, 11)]
        public double Rough_Gap { get; set; }

        /// <summary>
        /// 精工火花间隙
        /// </summary>
        [Multilingual(
        @"Fine gap",
        "精工火花间隙",
        "セイコースパークギャップ"
        )]
        [DataMember]
        [ShowOnColumn(false, 12)]
        public double Fine_Gap { get; set; }

        /// <summary>
        /// 中工火花间隙
        /// </summary>
        [Multilingual(
        @"Semi finish gap",
        "中工火花间隙",
        "スパークギャップ"
        )]
        [DataMember]
        [ShowOnColumn(false, 13)]
        public double Semi_Finish_Gap { get; set; }

        /// <summary>
        /// roughness
        /// </summary>
        [Multilingual(
        @"roughness",
        "粗糙度",
        "粗さ"
        )]
        [DataMember]
        [ShowOnColumn(false, 14)]
        public string Surface_Roughness { get; set; }

        /// <summary>
        /// 摇动方式
        /// </summary>
        [Multilingual(
        @"Shaking method",
        "摇动方式",
        "振る方法"
        )]
        [DataMember]
        public string Shake_Method { get; set; }

        /// <summary>
        /// 加工方式
        /// </summary>
        [Multilingual(
        @"Processing method",
        "加工方式",
        "加工方法"
        )]
        [DataMember]
        public string Processing_Method { get; set; }

        /// <summary>
        /// 电极形状
        /// </summary>
        [Multilingual(
        @"Electrode shape",
        "电极形状",
        "電極形状"
        )]
        [DataMember]
        public string Electrode_Shape { get; set; }

        /// <summary>
        /// 放电面积
        /// </summary>
        [Multilingual(
        @"discharge area",
        "放电面积",
        "放電面積"
        )]
        [DataMember]
        public double Processing_Area { get; set; }

        /// <summary>
        /// 通用备注
        /// </summary>
        [Multilingual(
        @"General remarks",
        "通用备注",
        "一般的な備考"
        )]
        [ShowOnColumn(false, 10)]
        [DataMember]
        public string Remarks { get; set; }

        /// <summary>
        /// 加工备注
        /// </summary>
        [Multilingual(
        @"Processing remarks",
        "加工备注",
        "加工備考"
        )]
        [DataMember]
        public string Processing_Remarks { get; set; }

        /// <summary>
        /// 放电备注
        /// </summary>
        [Multilingual(
        @"Discharge remarks",
        "放电备注",
        "放電の備考"
        )]
        [DataMember]
        public string EDM_Remarks { get; set; }

        /// <summary>
        /// 加工工艺
        /// </summary>
        [Multilingual(
        @"Processing technology",
        "加工工艺",
        "加工プロセス"
        )]
        [DataMember]
        public string Process_Description { get; set; }

        /// <summary>
        /// 圆柱电极
        /// </summary>
        [DataMember]
        public bool IsCylinderElectrode { get; set; }

        /// <summary>
        /// 旋转角度
        /// </summary>
        [Multilingual(
        @"Rotation angle",
        "旋转角度",
        "回転角度"
        )]
        [DataMember]
        public double Rotation_Angle { get; set; }

        /// <summary>
        /// 上公差
        /// </summary>
        [Multilingual(
        @"upper tolerance",
        "上公差",
        "公差を上げる"
        )]
        [DataMember]
        public double Tolerance_Maximum { get; set; }

        /// <summary>
        /// 下公差
        /// </summary>
        [Multilingual(
        @"lower tolerance",
        "下公差",
        "下の公差"
        )]
        [DataMember]
        public double Tolerance_Minimum { get; set; }

        /// <summary>
        /// 公差类型
        /// </summary>
        [Multilingual(
        @"Tolerance type",
        "公差类型",
        "公差タイプ"
        )]
        [DataMember]
        public string Tolerance_Type { get; set; }

        /// <summary>
        /// 火花间隙已扣体
        /// </summary>
        [Multilingual(
        @"Spark gap buckled body",
        "火花间隙已扣体",
        "スパークギャップがスナップされました"
        )]
        [DataMember]
        public bool Gap_Offset_Body { get; set; }

        /// <summary>
        /// 基准留缝（扣火花间隙时基准的偏置）
        /// </summary>
        [DataMember]
        public double BaseSparkGapOffset { get; set; }

        /// <summary>
        /// 描述（生成方式，如 Quick）
        /// </summary>
        [DataMember]
        public string Depict { get; set; }

        /// <summary>
        /// 人工放电加工
        /// </summary>
        [Multilingual(
        @"manual discharge machining",

        "人工放电加工",
        "人工放電加工"
        )]
        [DataMember]
        public bool Manual_Processing { get; set; }

        /// <summary>
        /// 夹持块名称
        /// </summary>
        [Multilingual(
        @"Clamp block name",
        "夹持块名称",
        "ホールディングブロック名"
        )]
        [DataMember]
        public string Clamping_Block_Name { get; set; }

        /// <summary>
        /// 夹持块的高度，从钉脚到夹持块顶部
        /// </summary>
        [Multilingual(
        @"The height of the clamping block, from the nail foot to the top of the clamping block",
        "夹持块高度,从钉脚到夹持块顶部",
        "クランプブロックの高さ、釘からクランプブロックの上部まで"
        )]
        [DataMember]
        public double Clamping_Block_Height { get; set; }

        /// <summary>
        /// 形状高度的最大值
        /// </summary>
        [Multilingual(
        @"Maximum value of shape height",
        "形体+基准台最高值",
        "形状の高さの最大値"
        )]
        [DataMember]
        public double Shape_Height_Maximun { get; set; }

        /// <summary>
        /// 基准平面Z轴的最大值
        /// </summary>
        [Multilingual(
        @"Maximum value of datum plane Z-axis",
        "基准平面Z最高值",
        "基準平面Zの最高値"
        )]
        [DataMember]
        public double Datum_Plane_Z_Maximun { get; set; }

        /// <summary>
        /// 物料编号
        /// </summary>
        [Multilingual(
        @"Material number",
        "物料编号",
        "マテリアル番号"
        )]
        [DataMember]
        public string Material_ID { get; set; }

        /// <summary>
        /// 是否有材料库存
        /// </summary>
        [Multilingual(
        @"There is material inventory",
        "有材料库存",
        "材料の在庫があります"
        )]
        [DataMember]
        public bool Is_Materials_inventory { get; set; } = false;

        /// <summary>
        /// 夹具中心偏移X
        /// </summary>
        [Multilingual(
        @"Fixture center offset X",
        "夹具中心偏移X",
        "フィクスチャ中心オフセットX"
        )]
        [DataMember]
        public double Fixture_Center_Offset_X { get; set; }

        /// <summary>
        /// 夹具中心偏移Y
        /// </summary>
        [Multilingual(
        @"Fixture center offset Y",
        "夹具中心偏移Y",
        "フィクスチャ中心オフセットY"
        )]
        [DataMember]
        public double Fixture_Center_Offset_Y { get; set; }

        /// <summary>
        /// 基准倒角方向
        /// </summary>
        [Multilingual(
        @"Fixture center offset Y",
        "夹具中心偏移Y",
        "フィクスチャ中心オフセットY"
        )]
        [DataMember]
        public ChamferDirectionType BaseChamferDirection { get; set; }

        /// <summary>
        /// 分中类型
        /// </summary>
        [Multilingual(
        @"Middle type",
        "分中类型",
        "分中タイプ"
        )]
        [DataMember]
        public MiddleTypeEnum MiddleType { get; set; }

        /// <summary>
        /// 分中类型名称
        /// </summary>
        [Multilingual(
        @"Middle type name",
        "分中类型名称",
        "分中タイプ名前"
        )]
        public string MiddleTypeName { get; set; }

        /// <summary>
        /// 放电剩余高度
        /// </summary>
        [Multilingual(
        @"EDM remaining height",
        "放电剩余高度",
        "EDM残り高さ"
        )]
        [DataMember]
        public double EDM_Remaining_Height { get; set; }

        /// <summary>
        /// EDM 加工方向
        /// </summary>
        [Multilingual(
        @"EDM processing direction",
        "EDM加工方向",
        "EDM加工方向"
        )]
        [DataMember]
        public EDMSideDirectionEnum Processing_Side_Direction { get; set; }

        /// <summary>
        /// EDM 加工后退距离
        /// </summary>
        [Multilingual(
        @"EDM machining back distance",
        "EDM加工后退距离",
        "EDM加工の後退距離"
        )]
        [DataMember]
        public double Processing_Retreat_Distance { get; set; }
      
        /// <summary>
        /// EDM 加工后退距离备注
        /// </summary>
        [Multilingual(
        @"EDM machining back distance remark",
        "EDM加工后退距离备注",
        "EDM 加工後の後退距離の備考"
        )]
        [DataMember]
        public string EDM_Retreat_DistanceRemark { get; set; }

        /// <summary>
        /// 后退向量X
        /// </summary>
        [Multilingual(
        @"EDM machining direction retreat vector X",
        "EDM加工方向后退向量X",
        "EDM加工方向後退ベクトル X"
        )]
        [DataMember]
        public double Retreat_Vector_X { get; set; }

        /// <summary>
        /// 后退向量Y
        /// </summary>
        [Multilingual(
        @"EDM machining direction retreat vector Y",
        "EDM加工方向后退向量Y",
        "EDM加工方向後退ベクトル Y"
        )]
        [DataMember]
        public double Retreat_Vector_Y { get; set; }

        /// <summary>
        /// 后退向量Z
        /// </summary>
        [Multilingual(
        @"EDM machining direction retreat vector Z",
        "EDM加工方向后退向量Z",
        "EDM加工方向後退ベクトル Z"
        )]
        [DataMember]
        public double Retreat_Vector_Z { get; set; }

        /// <summary>
        /// 电极设计火花位方式
        /// </summary>
        [Multilingual(
        @"Electrode design spark gap method",
        "电极设计火花位方式",
        "電極設計スパークギャップ方式"
        )]
        [DataMember]
        public DesignOffsetEnums Design_Gap_Type { get; set; } = DesignOffsetEnums.None;

        /// <summary>
        /// 探针笔名称
        /// </summary>
        [Multilingual(
        @"Probe stylus",

        "探测针名称",
        "探針の名前"
        )]
        [DataMember]
        public string Probe_Stylus { get; set; }

        /// <summary>
        /// 手动取点
        /// </summary>
        [Multilingual(
        @"Manual check point",

        "手动取点",
        "手動で点を取る"
        )]
        [DataMember]
        public bool Manual_Check_Point { get; set; }

        /// <summary>
        /// 自动编程模板名称
        /// </summary>
        [Multilingual(
        @"Auto - programming template name",

        "自动编程模板名称",
        "自動プログラミングテンプレート名"
        )]
        [DataMember]
        public string Auto_Programming_Template_Name { get; set; }

        /// <summary>
        /// 处理器名称
        /// </summary>
        [Multilingual(
        @"Postprocess name",
        "处理器名称",
        "名前を後処理する"
        )]
        [DataMember]
        public string Postprocess_Name { get; set; }

        /// <summary>
        /// EDM形状多齿类型
        /// </summary>
        [Multilingual(
        @"EDM shape multi-tooth type",
        
        "EDM形状多齿类型",
        "EDM形状多歯タイプ"
        )]
        [DataMember]
        public string EDMShapeMultiBodyType { get; set; } = string.Empty;

        /// <summary>
        /// 多工位火花间隙
        /// </summary>
        [Multilingual(
        @"Multi-work spark gap",
        
        "多工位火花间隙",
        "マルチワークスパークギャップ"
        )]
        [DataMember]
        public string MultiWorkGaps { get; set; } = string.Empty;



        #endregion
    }

    /// <summary>
    /// 多齿电极
    /// </summary>
    [Multilingual(
    @"Multi body electrode",

    "多齿电极",
    "電極"
    )]
    [DataContract]
    [KnownType(typeof(MultiBodyElectrodeAttribute))]
    public class MultiBodyElectrodeAttribute
    {
        /// <summary>
        /// 多齿类型枚举
        /// </summary>
        [Multilingual(
        @"Multi Body Type",

        "多齿类型",
        "マルチボディタイプ"
        )]
        [DataMember]
        public ObjectTypeEnum Object_Type { get; set; }


    

        /// <summary>
        /// 粗工范围
        /// </summary>
        [Multilingual(
        @"Rough Range",

        "粗工范围",
        "粗工の範囲"
        )]
        [DataMember]
        public int Rough_Range { get; set; }

        /// <summary>
        /// 是否利用中工作为多齿
        /// </summary>
        public bool Use_Semi_Finish_Multi { get; set; }

        /// <summary>
        /// 中工范围
        /// </summary>
        [Multilingual(
        @"Semi finish Range",

        "中工范围",
        "中工の範囲"
        )]
        [DataMember]
        public int Semi_finish_Range { get; set; }

        /// <summary>
        /// 精工范围
        /// </summary>
        [Multilingual(
        @"Fine Range",

        "精工范围",
        "细工の範囲"
        )]
        [DataMember]
        public int Fine_Range { get; set; }

        /// <summary>
        /// 矩阵DXC
        /// </summary>
        [Multilingual(
        @"Matrix DXC",

        "矩阵DXC",
        "マトリックスDXC"
        )]
        [DataMember]
        public double Matrix_DXC { get; set; }

        /// <summary>
        /// 矩阵DYC
        /// </summary>
        [Multilingual(
        @"Matrix DYC",

        "矩阵DYC",
        "マトリックスDYC"
        )]
        [DataMember]
        public double Matrix_DYC { get; set; }

        /// <summary>
        /// 矩阵DZC (Z step per line, used when Line_Height_Z is on)
        /// </summary>
        [Multilingual(
        @"Matrix DZC",

        "矩阵DZC",
        "マトリックスDZC"
        )]
        [DataMember]
        public double Matrix_DZC { get; set; }

        /// <summary>
        /// Z向线高 (each line of the array is raised by Matrix_DZC)
        /// </summary>
        [Multilingual(
        @"Line Height Z",

        "Z向线高",
        "Z方向ライン高さ"
        )]
        [DataMember]
        public bool Line_Height_Z { get; set; }

        /// <summary>
        /// 矩阵列
        /// </summary>
        [Multilingual(
        @"Matrix Colunm",

        "矩阵列",
        "マトリックスの列"
        )]
        [DataMember]
        public int Matrix_Colunm { get; set; } = 1;

        /// <summary>
        /// 矩阵行
        /// </summary>
        [Multilingual(
        @"Matrix Row",

        "矩阵行",
        "マトリックスの行"
        )]
        [DataMember]
        public int Matrix_Row { get; set; } = 1;

        /// <summary>
        /// 生成坐标类型
        /// </summary>
        [Multilingual(
        @"Generate Coord Type",

        "生成坐标类型",
        "座標タイプを生成する"
        )]
        [DataMember]
        public MultiBodyGenerateCoordEnum Generate_Coord_Type { get; set; }

        /// <summary>
        /// 跳跃方向
        /// </summary>
        [Multilingual(
        @"Jump Direction",

        "跳跃方向",
        "ジャンプ方向"
        )]
        [DataMember]
        public JumpDirectionEnum Jump_Direction { get; set; }

        /// <summary>
        /// 是否旋转180°
        /// </summary>
        [Multilingual(
        @"Use Rotate 180°",

        "使用旋转180度",
        "180度回転を使用する"
        )]
        [DataMember]
        public bool Use_Rotate_180 { get; set; } = false;

        /// <summary>
        /// 多齿|间隙类型
        /// </summary>
        [Multilingual(
        @"Multi Body Gap Type",

        "多齿间隙类型",
        "多齒間隙タイプ"
        )]
        [DataMember]
        public MultiBodyGapTypeEnum Multi_Body_Gap_Type { get; set; }

        /// <summary>
        /// 首个零件使用精工电极数量
        /// </summary>
        [Multilingual(
        @"The number of fine electrodes used for the first part",

        "首个零件使用精工电极数量",
        "最初の部品に使用する精密加工用電極の数量"
        )]
        [DataMember]
        public int First_Quantity { get; set; }

        /// <summary>
        /// 每个电极-加工零件数量
        /// </summary>
        [Multilingual(
        @"Number of machined parts per electrode",

        "每个电极-加工零件数量",
        "各電極 - 加工部品数"
        )]
        [DataMember]
        public int Make_Quantity { get; set; }


        /// <summary>
        /// 每个零件加工-最大电极数量
        /// </summary>
        [Multilingual(
        @"Maximum number of electrodes per part processing",

        "每个零件加工-最大电极数量",
        "各パーツ加工 - 最大電極数"
        )]
        [DataMember]
        public int Max_Quantity { get; set; }

        /// <summary>
        /// 火花间隙类型识别
        /// </summary>
        [Multilingual(
        @"Spark gap type identification (R, S, F)",

        "火花间隙类型标识(R,S,F)",
        "火花ギャップタイプ識別子（R、S、F）"
        )]
        [DataMember]
        public string Spark_Gap_Types { get; set; }

        /// <summary>
        /// 是有使用粗工
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use rough multi]; otherwise, <c>false</c>.
        /// </value>
        public bool Use_Rough_Multi { get; set; } = true;

        #region 材质

        /// <summary>
        /// 粗工火花间隙
        /// </summary>
        [Multilingual(
        @"Rough gap",

        "粗工火花间隙",
        "スパークギャップ"
        )]
        [DataMember]
        public double Rough_Gap_Multi { get; set; }

      

        /// <summary>
        /// 精工火花间隙
        /// </summary>
        [Multilingual(
        @"Fine gap",

        "精工火花间隙",
        "セイコースパークギャップ"
        )]
        [DataMember]
        public double Fine_Gap_Multi { get; set; }

        /// <summary>
        /// 是否使用精工
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use fine multi]; otherwise, <c>false</c>.
        /// </value>
        public bool Use_Fine_Multi { get; set; } = true;

        /// <summary>
        /// 中工火花间隙
        /// </summary>
        [Multilingual(
        @"Semi finish gap",

        "中工火花间隙",
        "スパークギャップ"
        )]
        [DataMember]
        public double Semi_Finish_Gap_Multi { get; set; }

        /// <summary>
        /// 放电粗糙度
        /// </summary>
        [Multilingual(
        @"roughness",

        "粗糙度",
        "粗さ"
        )]
        [DataMember]
        public string Surface_Roughness_Multi { get; set; }

        /// <summary>
        /// 摇动方式
        /// </summary>
        [Multilingual(
        @"Shaking method",

        "摇动方式",
        "振る方法"
        )]
        [DataMember]
        public string Shake_Method_Multi { get; set; }

        /// <summary>
        /// 加工方式
        /// </summary>
        [Multilingual(
        @"Processing method",

        "加工方式",
        "加工方法"
        )]
        [DataMember]
        public string Processing_Method_Multi { get; set; }

        /// <summary>
        /// 电极形状
        /// </summary>
        [Multilingual(
        @"Electrode shape",

        "电极形状",
        "電極形状"
        )]
        [DataMember]
        public string Electrode_Shape_Multi { get; set; }

        /// <summary>
        /// 放电面积
        /// </summary>
        [Multilingual(
        @"discharge area",

        "放电面积",
        "放電面積"
        )]
        [DataMember]
        public double Processing_Area_Multi { get; set; }

        /// <summary>
        /// 放电剩余高度
        /// </summary>
        [Multilingual(
        @"EDM remaining height",

        "放电剩余高度",
        "EDM残り高さ"
        )]
        [DataMember]
        public double EDM_Remaining_Height_Multi { get; set; }

        #endregion
        /// <summary>
        /// 加工时电极的位置
        /// </summary>
        public int WorkpiecePosition { get; set; } = 1;
    }


    /// <summary>
    /// 单个电极程序
    /// </summary>
    [DataContract]
    public class ProgramBillAttribute : ElectrodeAttribute
    {
        /// <summary>
        /// 装夹方式
        /// </summary>
        [Multilingual(
        @"Clamping Method",
        "装夹方式",
        "クランプ方法"
        )]
        public string Clamping_Method { get; set; }
    }

    /// <summary>
    /// 电极坐标系统
    /// </summary>
    [DataContract]
    public class CoordinateAttribute
    {
        /// <summary>
        /// 基准平面原点X
        /// </summary>
        public double SheetOriginX { get; set; }
        /// <summary>
        /// 基准平面原点Y
        /// </summary>
        public double SheetOriginY { get; set; }

        /// <summary>
        /// 基准平面原点Z
        /// </summary>
        public double SheetOriginZ { get; set; }


        /// <summary>
        /// 模型X轴方向向量
        /// </summary>
        public double Xx { get; set; }
        /// <summary>
        /// 模型X轴方向向量
        /// </summary>
        public double Xy { get; set; }
        /// <summary>
        /// 模型X轴方向向量
        /// </summary>
        public double Xz { get; set; }

        /// <summary>
        /// 模型y轴方向向量
        /// </summary>
        public double Yx { get; set; }
        /// <summary>
        /// 模型y轴方向向量
        /// </summary>
        public double Yy { get; set; }
        /// <summary>
        /// 模型y轴方向向量
        /// </summary>
        public double Yz { get; set; }

        /// <summary>
        /// 模型z轴方向向量
        /// </summary>
        public double Zx { get; set; }
        /// <summary>
        /// 模型z轴方向向量
        /// </summary>
        public double Zy { get; set; }
        /// <summary>
        /// 模型z轴方向向量
        /// </summary>
        public double Zz { get; set; }

    }

    /// <summary>
    /// 探针笔参数
    /// </summary>
    [DataContract]
    public class CheckPinAttribute
    {
        /// <summary>
        /// 探测器名称
        /// </summary>
        public string Check_Head_Name { get; set; }

        /// <summary>
        /// 探针笔名称
        /// </summary>
        public string Check_Pin_Name { get; set; }

        /// <summary>
        /// 探针笔角度A
        /// </summary>
        public double Check_Pin_Angle_A { get; set; }

        /// <summary>
        /// 探针笔角度B
        /// </summary>
        public double Check_Pin_Angle_B { get; set; }


        /// <summary>
        /// 探针笔方向I
        /// </summary>
        public double Check_Pin_I { get; set; }

        /// <summary>
        /// 探针笔方向J
        /// </summary>
        public double Check_Pin_J { get; set; }

        /// <summary>
        /// 探针笔方向K
        /// </summary>
        public double Check_Pin_K { get; set; }


        /// <summary>
        /// 探针笔半径
        /// </summary>
        public double Check_Pin_Radius { get; set; }

        /// <summary>
        /// 坐标用途
        /// </summary>
        public string Use_Direction { get; set; }

        /// <summary>
        /// 是单轴探测
        /// </summary>
        public bool Is_Single_Axis_Retreat { get; set; }

    }


}
