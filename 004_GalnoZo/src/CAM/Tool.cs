/*
 * Describes one cutting tool and the cutting data that goes with it. A Tool carries its identity
 * (Guid, name, tool number, two register numbers), its type and holder name, and a long set of
 * geometry and shank dimensions. It also holds the chosen cutting-parameter type and name, a
 * DepthRatio and a list of per-tool cutting parameters. ToolTypeString and IconName are derived
 * from ToolType and kept out of XML. CreateDefaultCuttingParameters builds a fresh eleven-entry
 * template list of ToolCuttingParameter rows. DepthRatio supplies two ratios with built-in
 * defaults.
 */
using DormeTia;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GalnoZo.CAM
{
    /// <summary>
    /// ShowOnColumn indexes run 0 to 43 in member order, and only CuttingParameterType and
    /// CuttingParameterName pass true as the first argument.
    /// </summary>
    [System.Serializable]
    [Multilingual("Tool", "刀具", "刃物")]
    public class Tool
    {
        /// <summary>
        /// A plain string with no initializer or constructor, so it stays null until something
        /// assigns it; nothing in this class generates a value.
        /// </summary>
        public string Guid { get; set; }

        [Multilingual("Tool Name", "刀具名称", "刃物の名前")]
        [ShowOnColumn(false, 0)]
        public string ToolName { get; set; }

        /// <summary>
        /// The stored type; ToolTypeString and IconName both derive from it, so changing it changes
        /// both.
        /// </summary>
        [Multilingual("Tool Type", "刀具类别", "刃物の種類")]
        public ToolTypeEnum ToolType { get; set; }

        [Multilingual("Tool Type", "刀具类别", "刃物の種類")]
        [ShowOnColumn(false, 1)]
        [XmlIgnore]
        public string ToolTypeString
        {
            // Reflects the ToolTypeEnum field named by the current value and passes it to
            // PubClass.GetItemDispName; an undefined value gives a numeric name and GetField
            // returns null.
            get
            {
                System.Type type = typeof(ToolTypeEnum);
                return PubClass.GetItemDispName(type.GetField(ToolType.ToString()));
            }
        }

        [XmlIgnore]
        public string IconName
        {
            // ROUND_NOSE_MILL borrows the MILL icon, giving "Mt_MILL"; every other type yields
            // "Mt_" plus its own enum name, so a MILL tool also gives "Mt_MILL", and a new enum
            // member needs a matching icon name.
            get
            {
                if (ToolType == ToolTypeEnum.ROUND_NOSE_MILL)
                    return "Mt_" + ToolTypeEnum.MILL.ToString();
                else
                    return "Mt_" + ToolType.ToString();
            }
        }

        /// <summary>
        /// Stores the holder by name as text, not as a reference to a Holder object.
        /// </summary>
        [Multilingual("Holder Name", "夹持器名称", "チャック名")]
        [ShowOnColumn(false, 2)]
        public string HolderName { get; set; }

        /// <summary>
        /// ToolNumber, AdjustRegister and CutcomRegister are ints that start at zero when not set.
        /// </summary>
        [Multilingual("Tool number", "刀号", "工具番号")]
        [ShowOnColumn(false, 3)]
        public int ToolNumber { get; set; }

        [Multilingual("AdjustRegister", "寄存补偿器", "預け入れ補償器")]
        [ShowOnColumn(false, 4)]
        public int AdjustRegister { get; set; }

        [Multilingual("CutcomRegister", "刀具继承补偿器", "工具継承コンペンセータ")]
        [ShowOnColumn(false, 5)]
        public int CutcomRegister { get; set; }

        [Multilingual("(D)Diameter", "(D)直径", "(D)直径")]
        [ShowOnColumn(false, 6)]
        public double Diameter { get; set; }

        [Multilingual("(L)Length", "(L)长度", "(L)長さ")]
        [ShowOnColumn(false, 7)]
        public double Length { get; set; }

        [Multilingual("(FL)FluteLength", "(FL)刃长", "(FL)刃の長さ")]
        [ShowOnColumn(false, 8)]
        public double FluteLength { get; set; }

        [Multilingual("(FL)Flutes", "(FL)刀刃", "(FL)刃数")]
        [ShowOnColumn(false, 9)]
        public int Flutes { get; set; }

        /// <summary>
        /// Ycenter and TipAngle are int, so they hold whole numbers only, while the neighbouring
        /// dimensions are double.
        /// </summary>
        [Multilingual("(Y)Ycenter", "(Y))Y中心", "(Y)Y センター")]
        [ShowOnColumn(false, 10)]
        public int Ycenter { get; set; }

        [Multilingual("(R1)LowerRadius", "(R1)下半径", "(R1)下半径")]
        [ShowOnColumn(false, 11)]
        public double LowerRadius { get; set; }

        [Multilingual("(R2)UpRadius", "(R2)上半径", "(R2)上半径")]
        [ShowOnColumn(false, 12)]
        public double UpRadius { get; set; }

        [Multilingual("(A)TipAngle", "(A)尖角", "(A)尖った角")]
        [ShowOnColumn(false, 13)]
        public int TipAngle { get; set; }

        [Multilingual("(B)TaperAngle", "(B)锥角", "(B)円錐角")]
        [ShowOnColumn(false, 14)]
        public double TaperAngle { get; set; }

        [Multilingual("(P)Pitch", "(P)螺距", "(P)ピッチ")]
        [ShowOnColumn(false, 15)]
        public double Pitch { get; set; }

        [Multilingual("(C)ChamferLength", "(C)倒斜角长度", "(C)面取り長さ")]
        [ShowOnColumn(false, 16)]
        public double ChamferLength { get; set; }

        [Multilingual("(C)ChamferAngle", "(C)倒斜角角度", "(C)面取り角度")]
        [ShowOnColumn(false, 17)]
        public double ChamferAngle { get; set; }

        [Multilingual("(ND)NeckDiameter", "(ND)颈部直径", "(ND)首の直径")]
        [ShowOnColumn(false, 18)]
        public double NeckDiameter { get; set; }

        [Multilingual("(R)BarrelRadius", "(R)桶状半径", "(R)バケツ状の半径")]
        [ShowOnColumn(false, 19)]
        public double BarrelRadius { get; set; }

        [Multilingual("(PA)PointAngle", "(PA)刀尖角度", "(PA)刃先の角度")]
        [ShowOnColumn(false, 20)]
        public double PointAngle { get; set; }

        [Multilingual("(PL)PointLength", "(PL)刀尖长度", "(PL)刃先の長さ")]
        [ShowOnColumn(false, 21)]
        public double PointLength { get; set; }

        [Multilingual("(CR)CornerRadius", "(CR)拐角半径", "(CR)角丸半径")]
        [ShowOnColumn(false, 22)]
        public double CornerRadius { get; set; }

        [Multilingual("(TDD)TaperDiameterDistance", "(TDD)锥度直径距离", "(TDD)テーパー直径距離")]
        [ShowOnColumn(false, 23)]
        public double TaperDiameterDistance { get; set; }

        [Multilingual("(TD)TipDiameter", "(TD)刀尖直径", "(TD)刃先直径")]
        [ShowOnColumn(false, 24)]
        public double TipDiameter { get; set; }

        [Multilingual("(MHD)MinHoleDiameter", "(MHD)最小孔径", "(MHD)最小孔径（さいしょうこうけい）")]
        [ShowOnColumn(false, 25)]
        public double MinHoleDiameter { get; set; }

        [Multilingual("(IS)InsertSize", "(IS)刀片尺寸", "(IS)刃物のサイズ")]
        [ShowOnColumn(false, 26)]
        public double InsertSize { get; set; }

        [Multilingual("(BA)BellAngle", "(BA)刀铃角度", "(BA)刀鈴の角度")]
        [ShowOnColumn(false, 27)]
        public double BellAngle { get; set; }

        [Multilingual("(BD)BellDiameter", "(BD)刀铃直径", "(BD)刀鈴の直径")]
        [ShowOnColumn(false, 28)]
        public double BellDiameter { get; set; }

        [Multilingual("(TL)TipLength", "(TL)刃尖长度", "(TL)刃先の長さ")]
        [ShowOnColumn(false, 29)]
        public double TipLength { get; set; }

        [Multilingual("(FIL)FrontInsertLength", "(FIL)前刀片长度", "(FIL)前ブレードの長さ")]
        [ShowOnColumn(false, 30)]
        public double FrontInsertLength { get; set; }

        [Multilingual("(BIL)BackInsertLength", "(BIL)后刀片长度", "(BIL)後刃の長さ")]
        [ShowOnColumn(false, 31)]
        public double BackInsertLength { get; set; }

        [Multilingual("(LA)LeadAngle", "(LA)前倾角", "(LA)前傾角")]
        [ShowOnColumn(false, 32)]
        public double LeadAngle { get; set; }

        [Multilingual("(IA)InsertAngle", "(IA)刀片角", "(IA)刃先角")]
        [ShowOnColumn(false, 33)]
        public double InsertAngle { get; set; }

        [Multilingual("(RL)ReliefLength", "(RL)退刀槽长度", "(RL)逃げ溝の長さ")]
        [ShowOnColumn(false, 34)]
        public double ReliefLength { get; set; }

        [Multilingual("(RW)ReliefWidth", "(RW)退刀槽宽度", "(RW)切り戻し溝の幅")]
        [ShowOnColumn(false, 35)]
        public double ReliefWidth { get; set; }

        [Multilingual("(PD)PilotDiameter", "(PD)前导直径", "(PD)先行直径")]
        [ShowOnColumn(false, 36)]
        public double PilotDiameter { get; set; }

        /// <summary>
        /// Nothing in this class links DefineShank to the three shank values below; they keep their
        /// values whether it is true or false.
        /// </summary>
        [Multilingual("Define Shank", "定义刀柄", "柄を定義する")]
        [ShowOnColumn(false, 37)]
        public bool DefineShank { get; set; }

        [Multilingual("(SD)Shank Diameter", "(SD)刀柄直径", "(SD)柄の直径")]
        [ShowOnColumn(false, 38)]
        public double ShankDiameter { get; set; }

        [Multilingual("(SL)Shank Length", "(SL)刀柄长度", "(SL)ハンドルの長さ")]
        [ShowOnColumn(false, 39)]
        public double ShankLength { get; set; }

        [Multilingual("(STL)Shank Taper Length", "(STL)锥柄长度", "(STL)Shank Taper Length", "(STL)錐柄の長さ")]
        [ShowOnColumn(false, 40)]
        public double ShankTaperLength { get; set; }

        /// <summary>
        /// The tool's chosen cutting-parameter type; together with CuttingParameterName these are
        /// the two members shown with true as ShowOnColumn's first argument.
        /// </summary>
        [Multilingual("Cutting Parameter Type", "切削参数类型", "切削パラメータタイプ")]
        [ShowOnColumn(true, 41)]
        public CuttingParameterTypeEnum CuttingParameterType { get; set; }

        [Multilingual("Cutting Parameter Name", "类型名称", "タイプ名")]
        [ShowOnColumn(true, 42)]
        public string CuttingParameterName { get; set; }

        /// <summary>
        /// Last column index, 43; a new displayed member added after it would continue at 44.
        /// </summary>
        [Multilingual("(OS)Offset", "(OS)偏置", "(OS)オフセット")]
        [ShowOnColumn(false, 43)]
        public double Offset { get; set; }

        /// <summary>
        /// 比例系数
        /// </summary>
        public DepthRatio DepthRatio { get; set; } = new DepthRatio();

        /// <summary>
        /// 切削参数
        /// </summary>
        [Multilingual("Cutting Parameters", "切削参数", "切削パラメータ")]
        public List<ToolCuttingParameter> CuttingParameters { get; set; } = new List<ToolCuttingParameter>();

        /// <summary>
        /// 生成默认的切削参数
        /// </summary>
        /// <returns></returns>
        public static List<ToolCuttingParameter> CreateDefaultCuttingParameters()
        {
            // Builds a new list on every call, so callers can edit the entries without touching
            // another call's result. It holds eleven entries: one with TypeValue "Null", then two
            // RoughCut, three SemiFinishContour, one SemiFinishPlanar, three FinishContour and one
            // FinishPlanar. Each starts with zero speed, feed, depth, maximum value and feeds,
            // Constant stepover and None for both unit types. A new Tool's CuttingParameters
            // starts empty, so this template is applied only where a caller assigns it.
            return new List<ToolCuttingParameter>
            {
                //Custome 自定义
                new ToolCuttingParameter(){
                    // TypeValue here is the four-letter text "Null", not a null reference, so it
                    // compares as an ordinary string.
                    TypeValue="Null", Name="自定义",Speed=0,Feed=0,Depth=0,StepoverType=StepoverTypeEnum.Constant, MaximumValue=0,EngageFeed=0,
                    EngageUnitType = FeedUnitTypeEnum.None,
                    TransferFeed =0,TransferUnitType = FeedUnitTypeEnum.None
                },

                // RoughCut 粗加工

                new ToolCuttingParameter()
                {
                    TypeValue = "RoughCut", Name = "常规开粗",Speed=0,Feed=0,Depth=0,StepoverType=StepoverTypeEnum.Constant, MaximumValue=0,EngageFeed=0,
                    EngageUnitType = FeedUnitTypeEnum.None,
                    TransferFeed =0,TransferUnitType = FeedUnitTypeEnum.None
                },
                new ToolCuttingParameter()
                {
                    TypeValue = "RoughCut", Name = "挖槽开粗",Speed=0,Feed=0,Depth=0,StepoverType=StepoverTypeEnum.Constant, MaximumValue=0,EngageFeed=0,
                    EngageUnitType = FeedUnitTypeEnum.None,
                    TransferFeed =0,TransferUnitType = FeedUnitTypeEnum.None
                },

                //SemiFinishContour  中光轮廓
                new ToolCuttingParameter()
                {
                    TypeValue = "SemiFinishContour", Name = "中光曲面",Speed=0,Feed=0,Depth=0,StepoverType=StepoverTypeEnum.Constant, MaximumValue=0,EngageFeed=0,
                    EngageUnitType = FeedUnitTypeEnum.None,
                    TransferFeed =0,TransferUnitType = FeedUnitTypeEnum.None
                },
                new ToolCuttingParameter()
                {
                    TypeValue = "SemiFinishContour", Name = "中光轮廓",Speed=0,Feed=0,Depth=0,StepoverType=StepoverTypeEnum.Constant, MaximumValue=0,EngageFeed=0,
                    EngageUnitType = FeedUnitTypeEnum.None,
                    TransferFeed =0,TransferUnitType = FeedUnitTypeEnum.None
                },
                new ToolCuttingParameter()
                {
                    TypeValue = "SemiFinishContour", Name = "中光侧光",Speed=0,Feed=0,Depth=0,StepoverType=StepoverTypeEnum.Constant, MaximumValue=0,EngageFeed=0,
                    EngageUnitType = FeedUnitTypeEnum.None,
                    TransferFeed =0,TransferUnitType = FeedUnitTypeEnum.None
                },

                //SemiFinishPlanar 中光平面
                new ToolCuttingParameter()
                {
                    TypeValue = "SemiFinishPlanar", Name = "中光平面",Speed=0,Feed=0,Depth=0,StepoverType=StepoverTypeEnum.Constant, MaximumValue=0,EngageFeed=0,
                    EngageUnitType = FeedUnitTypeEnum.None,
                    TransferFeed =0,TransferUnitType = FeedUnitTypeEnum.None
                },


                //FinishContour 精光轮廓
                new ToolCuttingParameter()
                {
                    TypeValue = "FinishContour", Name = "精光曲面",Speed=0,Feed=0,Depth=0,StepoverType=StepoverTypeEnum.Constant, MaximumValue=0,EngageFeed=0,
                    EngageUnitType = FeedUnitTypeEnum.None,
                    TransferFeed =0,TransferUnitType = FeedUnitTypeEnum.None
                },
                new ToolCuttingParameter()
                {
                    TypeValue = "FinishContour", Name = "精光轮廓",Speed=0,Feed=0,Depth=0,StepoverType=StepoverTypeEnum.Constant, MaximumValue=0,EngageFeed=0,
                    EngageUnitType = FeedUnitTypeEnum.None,
                    TransferFeed =0,TransferUnitType = FeedUnitTypeEnum.None
                },
                new ToolCuttingParameter()
                {
                    TypeValue = "FinishContour", Name = "精光侧光",Speed=0,Feed=0,Depth=0,StepoverType=StepoverTypeEnum.Constant, MaximumValue=0,EngageFeed=0,
                    EngageUnitType = FeedUnitTypeEnum.None,
                    TransferFeed =0,TransferUnitType = FeedUnitTypeEnum.None
                },
                //FinishPlanar 精光平面
                new ToolCuttingParameter()
                {
                    TypeValue = "FinishPlanar", Name = "精光平面",Speed=0,Feed=0,Depth=0,StepoverType=StepoverTypeEnum.Constant, MaximumValue=0,EngageFeed=0,
                    EngageUnitType = FeedUnitTypeEnum.None,
                    TransferFeed =0,TransferUnitType = FeedUnitTypeEnum.None
                }
            };

        }
    }

    /// <summary>
    /// One cutting-parameter row, grouped by TypeValue and told apart by Name; it has no
    /// constructor, so strings start null, numbers at zero and each enum at its zero value.
    /// </summary>
    [System.Serializable]
    public class ToolCuttingParameter
    {
        /// <summary>
        /// Several default entries share a TypeValue, with three under FinishContour, so TypeValue
        /// alone does not single out one row; Name differs within each group.
        /// </summary>
        public string TypeValue { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Speed and Feed are int while Depth, MaximumValue and the two feeds below are double, so
        /// storing a fractional speed or feed needs an explicit conversion.
        /// </summary>
        public int Speed { get; set; }
        public int Feed { get; set; }
        public double Depth { get; set; }
        /// <summary>
        /// Uses the same enum as ProgramDataItem.StepoverType, and all default entries set it to
        /// Constant.
        /// </summary>
        public StepoverTypeEnum StepoverType { get; set; }
        public double MaximumValue { get; set; }

        /// <summary>
        /// 进刀速度
        /// </summary>
        public double EngageFeed { get; set; }

        /// <summary>
        /// 进刀速度单位
        /// </summary>
        public FeedUnitTypeEnum EngageUnitType { get; set; }

        /// <summary>
        /// 移刀速度
        /// </summary>
        public double TransferFeed { get; set; }

        /// <summary>
        /// Has the same enum type as EngageUnitType; the default entries set both to None next to a
        /// zero feed.
        /// </summary>
        public FeedUnitTypeEnum TransferUnitType { get; set; }
    }

    /// <summary>
    /// Holds two ratios whose defaults, 1.1 and 1.2, come from property initializers; every Tool
    /// builds its own instance through its DepthRatio initializer, so editing one tool's ratios
    /// leaves other tools unchanged.
    /// </summary>
    public class DepthRatio
    {
        public double STFDepthRatio { get; set; } = 1.1;
        public double RTFDepthRatio { get; set; } = 1.2;
    }
}
