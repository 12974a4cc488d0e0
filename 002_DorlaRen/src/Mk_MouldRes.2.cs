/*
 * Holds one row of the Mk_MouldRes table as a mutable record, with SqlText naming the columns read
 * and TableName the table. An instance is either built empty and filled property by property, or
 * built from an ElectrodeAttribute, whose values Init copies, combines and converts into the part
 * fields before fixing the unit, data type and picture path. A few properties are computed on each
 * read: CMMBenchmarkType and EDMShapeType can fall back to BenchmarkType, and IsRotate compares
 * the first two numbers in ElectrodeFineSize. Properties such as Dynamic, IsSelect, TempState,
 * DataState, Image and RFID are not in SqlText's column list.
 */
using DormeTia;
using DorlaRen.Interface;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
namespace DorlaRen
{
    public class Mk_MouldRes
    {
        /// <summary>
        /// Each column named here matches a property of the same name. The text has no WHERE
        /// clause, so on its own it reads every row, and properties left out of the list are not
        /// filled from it.
        /// </summary>
        public const string SqlText = "select Id,ResId,ResName,Spec,Material,Unit,Quantity,QuantityA,ResType,ResDataType,Worker,WorkDate,Remark,MouldId,DataType,MaterialsDemand,ProduceDemand,ProduceDemandA,OldResId,NeedPurchase,State,Picture,MouldType,Rmax,OrbitPattern,BottomOrbit,RoughGap,MediumGap,FineGap,MinHeight,ClampingBlock,ClampingBlockHeight,QuantityB,ProduceDemandB,NcProgram,MaxZ,ElectrodeFineSize,ComponentsMaterials,Craft,BenchmarkType,CoordinateDate,NcProgramer,CNCChcekdata,WEDMChcekdata,Dimension,ElectrodeType,EleZpoint,ElectrodeSize,MakeGroupR,MakeGroupF,ToolInfoR,ToolInfoF,ProgramTime,IsBroadside,EDMHeight,CMMBenchmarkType,EDMShapeType From Mk_MouldRes";
        public const string TableName = "Mk_MouldRes";
        public Mk_MouldRes()
        {
        }
        /// <summary>
        /// Delegates straight to Init, so ea must not be null; Init reads from it in its first
        /// statement.
        /// </summary>
        public Mk_MouldRes(ElectrodeAttribute ea)
        {
            Init(ea);
        }
        /// <summary>
        /// 默认值和索引
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 零件编号
        /// </summary>
        [Description("零件编号")]
        public string ResId { get; set; } = string.Empty;
        /// <summary>
        /// 零件名称
        /// </summary>
        [Description("零件名称")]
        public string ResName { get; set; } = string.Empty;
        [Description("描述1")]
        public string Spec { get; set; } = string.Empty;
        [Description("描述2")]
        public string Material { get; set; } = string.Empty;
        public string Unit { get; set; } = string.Empty;
        [Description("数量")]
        public decimal Quantity { get; set; }
        //披锋数量
        public decimal QuantityA { get; set; }
        [Description("类别")]
        public string ResType { get; set; } = string.Empty;
        public ResDataTypeEnum ResDataType { get; set; }
        public string Worker { get; set; } = string.Empty;
        public DateTime? WorkDate { get; set; }
        [Description("备注")]
        public string Remark { get; set; } = string.Empty;
        public string MouldId { get; set; } = string.Empty;
        public string DataType { get; set; } = string.Empty;
        public decimal MaterialsDemand { get; set; }
        public decimal ProduceDemand { get; set; }
        public decimal ProduceDemandA { get; set; }
        public string Dynamic { get; set; }
        public bool IsSelect { get; set; }
        public int TempState { get; set; } = 0;

        [Description("物料编号")]
        public string OldResId { get; set; } = string.Empty;
        /// <summary>
        /// 是否需要采购
        /// </summary>
        public bool NeedPurchase { get; set; } = true;
        public string Picture { get; set; } = string.Empty;
        [Description("状态")]
        public string State { get; set; } = "初稿";
        /// <summary>
        /// 物料类型 1采购的、2辅材、3刀具类 4 精磨 5 电子件 6 气动 7 刀塔资源 8 零件包 9 刀具 10 夹具 11 机台
        /// </summary>
        [Description("物料类别")]
        public string MouldType { get; set; } = string.Empty;
        /// <summary>
        /// 数据状态
        /// </summary>
        public DataStateEnum DataState { get; set; } = DataStateEnum.None;
        /// <summary>
        /// 表面粗糙度
        /// </summary>
        public string Rmax { get; set; } = string.Empty;
        /// <summary>
        /// 轨迹形态
        /// </summary>
        public string OrbitPattern { get; set; } = string.Empty;
        /// <summary>
        /// 底部轨迹
        /// </summary>
        public string BottomOrbit { get; set; } = string.Empty;


        public decimal RoughGap { get; set; }
        public decimal MediumGap { get; set; }
        public decimal FineGap { get; set; }
        public decimal MinHeight { get; set; }
        public string ClampingBlock { get; set; } = string.Empty;
        public decimal ClampingBlockHeight { get; set; }
        public decimal QuantityB { get; set; }
        public decimal ProduceDemandB { get; set; }

        /// <summary>
        /// NC程序制程日期
        /// </summary>
        public DateTime? NcProgram { get; set; }
        /// <summary>
        /// 负值生产时避刀实体的Z轴最大值
        /// </summary>
        public decimal MaxZ { get; set; }
        public string ElectrodeSize { get; set; } = string.Empty;
        /// <summary>
        /// 电极尺寸（修光）整体的X|Y|Z
        /// </summary>
        public string ElectrodeFineSize { get; set; } = string.Empty;
        public string ComponentsMaterials { get; set; } = string.Empty;
        public string Craft { get; set; } = string.Empty;
        public string BenchmarkType { get; set; } = string.Empty;
        /// <summary>
        /// The getter returns the stored value unless it is null or empty, in which case it returns
        /// BenchmarkType. Setting it to an empty string therefore makes it track BenchmarkType
        /// again.
        /// </summary>
        public string CMMBenchmarkType
        {
            get
            {
                if (string.IsNullOrEmpty(_CMMBenchmarkType))
                    return BenchmarkType;
                else
                    return _CMMBenchmarkType;
            }
            set => _CMMBenchmarkType = value;
        }
        /// <summary>
        /// The fallback applies only when BenchmarkType equals the name of that enum member and the
        /// stored value is empty. In every other case the stored value is returned, even when it is
        /// empty.
        /// </summary>
        public string EDMShapeType
        {
            get
            {
                if (BenchmarkType == EDMShapeTypeEnum.极心距基准.ToString() && string.IsNullOrEmpty(_EDMShapeType))
                    return BenchmarkType;
                else
                    return _EDMShapeType;
            }
            set => _EDMShapeType = value;
        }
        /// <summary>
        /// Both backing fields start empty, so the getters above use their fallback rules until a
        /// value is set.
        /// </summary>
        string _CMMBenchmarkType = string.Empty;
        string _EDMShapeType = string.Empty;
        public string NcProgramer { get; set; } = string.Empty;
        public string TempClassId { get; set; }
        public Image Image { get; set; }
        public DateTime? CoordinateDate { get; set; }
        public DateTime? CNCChcekdata { get; set; }
        public DateTime? WEDMChcekdata { get; set; }
        public decimal Dimension { get; set; }
        public string ElectrodeType { get; set; } = string.Empty;
        public string EleZpoint { get; set; } = string.Empty;
        /// <summary>
        /// 通用件物料号
        /// </summary>
        public string StandardResId { get; set; } = string.Empty;
        public string MakeGroupR { get; set; } = string.Empty;
        public string MakeGroupF { get; set; } = string.Empty;
        public string ToolInfoR { get; set; } = string.Empty;
        public string ToolInfoF { get; set; } = string.Empty;
        public GenerateType GenerateType { get; set; }
        public decimal ProgramTime { get; set; }
        /// <summary>
        /// 是否厢线烧
        /// </summary>
        public bool IsBroadside { get; set; }
        /// <summary>
        /// 物料录入时填写的EDM高度
        /// </summary>
        public decimal EDMHeight { get; set; }
        /// <summary>
        /// 是否需要旋转
        /// </summary>
        public bool IsRotate
        {
            // Splits ElectrodeFineSize on "*" and drops empty parts; only exactly three parts are
            // compared. Example: "10*20*5" gives 10 < 20, so true; "20*10*5" gives false; "10*20"
            // has two parts, so false. double.Parse uses the current culture and throws if either
            // of the first two parts is not a number.
            get
            {
                if (!string.IsNullOrEmpty(ElectrodeFineSize))
                {
                    var daXiao = ElectrodeFineSize.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
                    if (daXiao.Length == 3)
                    {
                        if (double.Parse(daXiao[0]) < double.Parse(daXiao[1]))
                            return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// 物料二进制图片
        /// </summary>
        public Base64UploadImageDTO ImgData { get; set; }
        /// <summary>
        /// 三个工作站之间的关联料号，方便SAP创建工艺
        /// </summary>
        public string AssociationPartNo { get; set; }
        public string ElectrodeDescription1 { get; set; }
        public string ElectrodeDescription2 { get; set; }
        public string ElectrodeDescription3 { get; set; }
        public string DesignOffset { get; set; }
        public bool IsBodyOffset { get; set; }
        public string WorkstationInfo { get; set; }
        public string RFID { get; set; } = string.Empty;
        public void Init(ElectrodeAttribute ea)
        {
            ResId = ea.Electorde_ID;
            Spec = ea.Material_Spec;
            // Collects a material name only for body kinds whose count is above zero, in rough,
            // fine, semi-finish order. Example: rough "Cu" (count 2) and fine "Cu" (count 1) have
            // one distinct value, giving "Cu"; rough "Cu" and fine "Gr" give "Cu\Gr". With all
            // counts zero the list is empty, Distinct().Count() is 0, and Join yields an empty
            // string, so materrial[0] is read only when exactly one distinct value exists.
            List<string> materrial = new List<string>();
            if (ea.Rough_Count > 0)
                materrial.Add(ea.Rough_Materials);
            if (ea.Fine_Count > 0)
                materrial.Add(ea.Fine_Materials);
            if (ea.Semi_Finish_Count > 0)
                materrial.Add(ea.Semi_Finish_Materials);
            if (materrial.Distinct().Count() == 1)
                Material = materrial[0];
            else
                Material = string.Join("\\", materrial);

            // Fine count goes to Quantity, rough count to QuantityA and semi-finish count to
            // QuantityB; the gaps below follow the same fine, rough, medium pairing.
            Quantity = ea.Fine_Count;
            QuantityA = ea.Rough_Count;
            QuantityB = ea.Semi_Finish_Count;
            FineGap = (decimal)ea.Fine_Gap;
            RoughGap = (decimal)ea.Rough_Gap;
            MediumGap = (decimal)ea.Semi_Finish_Gap;
            WorkDate = ea.CreateAt;
            Worker = ea.Creator;
            // Joins the three remark sources with single spaces, skipping null or empty ones but
            // keeping whitespace-only ones. Example: "A", empty and "B" give "A B"; all three
            // empty give an empty Remark.
            List<string> remarks = new List<string>();
            List<string> remarks2 = new List<string>();
            remarks.Add(ea.Remarks);
            remarks.Add(ea.Processing_Remarks);
            remarks.Add(ea.EDM_Remarks);
            remarks2.AddRange(remarks.Where(t => !string.IsNullOrEmpty(t)).ToList());
            Remark = string.Join(" ", remarks2);
            MouldId = ea.Mould_ID;
            Rmax = ea.Surface_Roughness;
            BottomOrbit = ea.Processing_Method;
            OrbitPattern = ea.Shake_Method;
            ElectrodeType = ea.Electrode_Shape;
            Dimension = (decimal)ea.Processing_Area;
            Craft = ea.Process_Description;
            ClampingBlock = ea.Clamping_Block_Name;
            ClampingBlockHeight = (decimal)ea.Clamping_Block_Height;
            MinHeight = (decimal)ea.Shape_Height_Maximun;
            MaxZ = (decimal)ea.Datum_Plane_Z_Maximun;
            // The same Specs text feeds both size fields, so IsRotate on an object built here
            // reads ea.Specs.
            ElectrodeSize = ea.Specs;
            ElectrodeFineSize = ea.Specs;
            // Runs after ResId is set, so the path uses the new id. Example: ResId "E01" gives
            // Files\ElectrodeImage\E01.png, a relative path that is not checked for existence.
            Picture = System.IO.Path.Combine(@"Files\ElectrodeImage", $"{ResId}.png");
            ComponentsMaterials = ea.Materials;
            // For the no-offset member DesignOffset is left unchanged, which is null on a freshly
            // built object.
            if (ea.Design_Gap_Type != DesignOffsetModeEnum.不偏移)
                DesignOffset = ea.Design_Gap_Type.ToString();
            IsBodyOffset = ea.Gap_Offset_Body;
            // Goes through the setter into the backing field. BenchmarkType is not set by Init, so
            // on a new object it stays empty and the getter returns this stored value.
            EDMShapeType = ea.EDMShapeMultiBodyType;
            WorkstationInfo = ea.MultiWorkGaps;
            // Fixed values mark the row as an electrode: unit PCS, data type text "Pole" and the
            // matching ResDataTypeEnum value.
            Unit = "PCS";
            DataType = "Pole";
            ResDataType = ResDataTypeEnum.Pole;
            // The inventory flag is inverted, so material already in stock needs no purchase.
            NeedPurchase = !ea.Is_Materials_inventory;
        }
    }
}
