/*
 * Represents one row of Mk_MouldRes. Description attributes give display labels to some columns.
 * Init fills an electrode entry from an ElectrodeAttribute: it merges stage materials and remarks,
 * derives the clamping height, and sets fixed unit and type markers. The ElectrodeAttribute
 * constructor only delegates to Init. CMMBenchmarkType and EDMShapeType can fall back on
 * BenchmarkType when unset. IsRotate reads its answer from the dimensions in ElectrodeFineSize.
 */
using DormeTia;
using DormeTia.Server;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;

namespace DorlaRen
{
    public class Mk_MouldRes
    {
        public const string SqlText = "select Id,ResId,ResName,Spec,Material,Unit,Quantity,QuantityA,ResType,ResDataType,Worker,WorkDate,Remark,MouldId,DataType,MaterialsDemand,ProduceDemand,ProduceDemandA,OldResId,NeedPurchase,State,Picture,MouldType,Rmax,OrbitPattern,BottomOrbit,RoughGap,MediumGap,FineGap,MinHeight,ClampingBlock,ClampingBlockHeight,QuantityB,ProduceDemandB,NcProgram,MaxZ,ElectrodeFineSize,ComponentsMaterials,Craft,BenchmarkType,CoordinateDate,NcProgramer,CNCChcekdata,WEDMChcekdata,Dimension,ElectrodeType,EleZpoint,ElectrodeSize,MakeGroupR,MakeGroupF,ToolInfoR,ToolInfoF,ProgramTime,IsBroadside,EDMHeight,CMMBenchmarkType,EDMShapeType From Mk_MouldRes";
        public const string TableName = "Mk_MouldRes";        
        public int Id { get; set; }

        [Description("零件编号")]
        public string ResId { get; set; } = string.Empty;

        [Description("零件名称")]
        public string ResName { get; set; } = string.Empty;

        [Description("描述1")]
        public string Spec { get; set; } = string.Empty;

        [Description("描述2")]
        public string Material { get; set; } = string.Empty;
        public string Unit { get; set; } = string.Empty;

        [Description("数量")]
        public decimal Quantity { get; set; }
        public decimal QuantityA { get; set; }
        public decimal QuantityB { get; set; }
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
        public decimal ProduceDemandB { get; set; }
        /// <summary>
        /// TempState, Dynamic, IsSelect, TempClassId, Image, StandardResId, GenerateType, RFID and
        /// the properties after IsBroadside, apart from EDMHeight, are not selected by SqlText.
        /// </summary>
        public int TempState { get; set; } = 0;
        public string Dynamic { get; set; }

        [Description("物料编号")]
        public string OldResId { get; set; } = string.Empty;
        /// <summary>
        /// Starts true. Init overwrites it from the inventory flag.
        /// </summary>
        public bool NeedPurchase { get; set; } = true;
        public string Picture { get; set; } = string.Empty;

        [Description("状态")]
        public string State { get; set; } = "初稿";

        [Description("物料类别")]
        public string MouldType { get; set; } = string.Empty;

        public DataStateEnum DataState { get; set; } = DataStateEnum.None;
        public string Rmax { get; set; } = string.Empty;
        public string OrbitPattern { get; set; } = string.Empty;
        public string BottomOrbit { get; set; } = string.Empty;
        public decimal RoughGap { get; set; }
        public decimal MediumGap { get; set; }
        public decimal FineGap { get; set; }
        public decimal MinHeight { get; set; }
        public string ClampingBlock { get; set; } = string.Empty;
        public decimal ClampingBlockHeight { get; set; }
        public string ElectrodeSize { get; set; } = string.Empty;
        public string ElectrodeFineSize { get; set; } = string.Empty;
        public bool IsSelect { get; set; }
        public DateTime? NcProgram { get; set; }
        public string ComponentsMaterials { get; set; } = string.Empty;
        public decimal MaxZ { get; set; }
        public string Craft { get; set; } = string.Empty;
        public string BenchmarkType { get; set; } = string.Empty;
        /// <summary>
        /// An empty or null value means unset, and the getter then follows BenchmarkType.
        /// </summary>
        private string _CMMBenchmarkType = string.Empty;        
        /// <summary>
        /// Example: with BenchmarkType "A" and nothing set, this returns "A". Setting it to ""
        /// makes it follow BenchmarkType again.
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
        private string _EDMShapeType = string.Empty;
        /// <summary>
        /// Falls back only when BenchmarkType equals the SingleBody enum name and no value is set;
        /// otherwise it returns the stored field. Example: BenchmarkType "SingleBody" with nothing
        /// set gives "SingleBody". Any other BenchmarkType with nothing set gives "".
        /// </summary>
        public string EDMShapeType
        {
            get
            {
                if (BenchmarkType == EDMShapeTypeEnum.SingleBody.ToString() && string.IsNullOrEmpty(_EDMShapeType))
                    return BenchmarkType;
                else
                    return _EDMShapeType;
            }
            set => _EDMShapeType = value;
        }
        public string NcProgramer { get; set; } = string.Empty;
        public string ElectrodeType { get; set; } = string.Empty;
        public string EleZpoint { get; set; } = string.Empty;
        public string TempClassId { get; set; }
        public Image Image { get; set; }
        public DateTime? CoordinateDate { get; set; }
        public DateTime? CNCChcekdata { get; set; }
        public DateTime? WEDMChcekdata { get; set; }
        public string StandardResId { get; set; } = string.Empty;
        public decimal Dimension { get; set; }
        public string MakeGroupR { get; set; } = string.Empty;
        public string MakeGroupF { get; set; } = string.Empty;
        public string ToolInfoR { get; set; } = string.Empty;
        public string ToolInfoF { get; set; } = string.Empty;
        public GenerateType GenerateType { get; set; }
        public string RFID { get; set; } = string.Empty;

        /// <summary>
        /// Splits ElectrodeFineSize on "*" and drops empty pieces. It is true only for exactly
        /// three pieces where the first is smaller than the second. Examples: "10*20*5" gives true,
        /// "20*10*5" gives false, "10*20" gives false. A non-numeric first or second piece makes
        /// double.Parse throw FormatException, and parsing follows the current culture.
        /// </summary>
        public bool IsRotate
        {
            get
            {
                if (!string.IsNullOrEmpty(ElectrodeFineSize))
                {
                    string[] arr = ElectrodeFineSize.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
                    if (arr.Length == 3 && double.Parse(arr[0]) < double.Parse(arr[1]))
                        return true;
                }
                return false;
            }
        }
        public decimal ProgramTime { get; set; }
        public bool IsBroadside { get; set; }
        public Base64UploadImageDTO ImgData { get; set; }
        public decimal EDMHeight { get; set; }
        public string AssociationPartNo { get; set; }
        public string ElectrodeDescription1 { get; set; }
        public string ElectrodeDescription2 { get; set; }
        public string ElectrodeDescription3 { get; set; }
        public string DesignOffset { get; set; }
        public bool IsBodyOffset { get; set; }
        public string WorkstationInfo { get; set; }

        public Mk_MouldRes()
        {
        }
        /// <summary>
        /// Delegates to Init so both ways of filling share one mapping.
        /// </summary>
        public Mk_MouldRes(ElectrodeAttribute ea)
        {
            Init(ea);
        }
        /// <summary>
        /// Overwrites only the fields it names; ResName, Id, State and the rest keep their current
        /// values. A null argument throws NullReferenceException.
        /// </summary>
        public void Init(ElectrodeAttribute ea)
        {
            ResId = ea.Electorde_ID;
            Spec = ea.Material_Spec;

            // Each stage whose count is above zero adds its material, in rough, fine, semi-finish
            // order. If all added materials are equal, one is kept; otherwise all are joined with
            // a backslash, duplicates included. Examples: "Cu","Cu" gives "Cu"; "Cu","Cu","Gr"
            // gives "Cu\Cu\Gr". With no counts above zero, the join yields "".
            var materials = new System.Collections.Generic.List<string>();
            if (ea.Rough_Count > 0) materials.Add(ea.Rough_Materials);
            if (ea.Fine_Count > 0) materials.Add(ea.Fine_Materials);
            if (ea.Semi_Finish_Count > 0) materials.Add(ea.Semi_Finish_Materials);
            if (materials.Distinct().Count() == 1)
                Material = materials[0];
            else
                Material = string.Join("\\", materials);

            // The fine stage maps to the unlettered fields, rough to the A fields and semi-finish
            // to the B fields. The gaps below follow the same split.
            Quantity = ea.Fine_Count;
            QuantityA = ea.Rough_Count;
            QuantityB = ea.Semi_Finish_Count;
            FineGap = (decimal)ea.Fine_Gap;
            RoughGap = (decimal)ea.Rough_Gap;
            MediumGap = (decimal)ea.Semi_Finish_Gap;
            WorkDate = ea.CreateAt;
            Worker = ea.Creator;

            // Null or empty remarks are dropped and the rest are joined with one space. Example:
            // "A", null, "B" gives "A B".
            var remarks = new System.Collections.Generic.List<string>();
            var resultRemarks = new System.Collections.Generic.List<string>();
            remarks.Add(ea.Remarks);
            remarks.Add(ea.Processing_Remarks);
            remarks.Add(ea.EDM_Remarks);
            resultRemarks.AddRange(remarks.Where(t => !string.IsNullOrEmpty(t)).ToList());
            Remark = string.Join(" ",resultRemarks);

            MouldId = ea.Mould_ID;
            Rmax = ea.Surface_Roughness;
            BottomOrbit = ea.Processing_Method;
            OrbitPattern = ea.Shake_Method;
            ElectrodeType = ea.Electrode_Shape;
            Dimension = (decimal)ea.Processing_Area;
            Craft = ea.Process_Description;
            ClampingBlock = ea.Clamping_Block_Name;
            // Must be set before the next line, which adds it into the clamping height.
            MinHeight = (decimal)ea.Shape_Height_Maximun;
            // Example: a clamping block of 20 and a shape height of 15 give 35.
            ClampingBlockHeight = (decimal)ea.Clamping_Block_Height + MinHeight;
            MaxZ = (decimal)ea.Datum_Plane_Z_Maximun;
            ElectrodeSize = ea.Specs;
            // Both size fields get the same Specs text, so IsRotate reads the dimensions from
            // Specs.
            ElectrodeFineSize = ea.Specs;
            // A relative path. Example: ResId "E1" gives Files\ElectrodeImage\E1.png on Windows.
            Picture = Path.Combine(@"Files\ElectrodeImage", ResId + ".png");
            ComponentsMaterials = ea.Materials;
            // When the type is None, DesignOffset keeps its prior value, which is null on a new
            // object.
            if (ea.Design_Gap_Type != DesignOffsetEnums.None)
            {
                DesignOffset = ea.Design_Gap_Type.ToString();
            }
            IsBodyOffset = ea.Gap_Offset_Body;
            // Writes the backing field. The getter's fallback to BenchmarkType still applies when
            // this value is empty.
            EDMShapeType = ea.EDMShapeMultiBodyType;
            WorkstationInfo = ea.MultiWorkGaps;
            // Fixed markers that tag every record built by Init as a pole entry.
            Unit = "PCS";
            DataType = "Pole";
            ResDataType = ResDataTypeEnum.Pole;
            // Purchase is needed exactly when the attribute does not mark the material as in
            // inventory.
            NeedPurchase = !ea.Is_Materials_inventory;
        }

    }
}
