/*
 * Describes a cutting tool as a flat, serializable record of identity, geometry and per-stage
 * cutting data, and groups tools into named ToolLibrary collections. Each displayed property
 * carries a three-language Multilingual label and a ShowOnColumn attribute whose second argument
 * runs from 0 to 66 in declaration order, giving each property a fixed column index.
 * ToolTypeString and IconName are read-only, recomputed from ToolType on every read and marked
 * XmlIgnore, so XML output keeps only ToolType itself. ToolLibrary starts with an empty Tools
 * list, so tools can be added straight after construction.
 */
using DormeTia;
using System;
using System.Collections.Generic;
namespace GalnoZo.CAM
{
    /// <summary>
    /// Every member except the two derived strings is an auto-property with no checks on set, so
    /// any number, including zero or a negative one, is accepted as given.
    /// </summary>
    [Serializable]
    [DormeTia.Multilingual("Tool", "刀具", "刃物")]
    public class Tool
    {
        /// <summary>
        /// Identifier text with neither a label nor a column; nothing in this class assigns it, so
        /// a new Tool starts with null here.
        /// </summary>
        public string Guid { get; set; }

        [DormeTia.Multilingual("Tool Name", "刀具名称", "刃物の名前")]
        [ShowOnColumn(false, 0)]
        public string ToolName { get; set; }
        /// <summary>
        /// Stored enum value; it has no ShowOnColumn, and column 1 goes to ToolTypeString instead,
        /// which reuses the same labels.
        /// </summary>
        [DormeTia.Multilingual("Tool Type", "刀具类别", "刃物の種類")]
        public ToolTypeEnum ToolType { get; set; }
        [DormeTia.Multilingual("Tool Type", "刀具类别", "刃物の種類")]
        [ShowOnColumn(false, 1)]
        [System.Xml.Serialization.XmlIgnore]
        public string ToolTypeString
        {
            // Looks up the enum field whose name equals ToolType.ToString() and passes it to
            // PubClass.GetItemDispName. GetField finds a field only when ToString yields a
            // declared member name, which an undefined numeric value cast into ToolTypeEnum does
            // not.
            get
            {
                Type enumType = typeof(ToolTypeEnum);
                var dispName = PubClass.GetItemDispName(enumType.GetField(this.ToolType.ToString()));
                return dispName;
            }
        }
        /// <summary>
        /// Built by prefixing the enum member name, so a member named A gives "Mt_A". It is
        /// recomputed on each get and has no setter, so renaming an enum member also changes the
        /// icon name.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string IconName
        {
            get
            {
                return "Mt_" + this.ToolType.ToString();
            }
        }
        /// <summary>
        /// The holder is referenced by plain name text rather than by an object, so nothing here
        /// checks that a holder with this name exists.
        /// </summary>
        [DormeTia.Multilingual("Holder Name", "夹持器名称", "チャック名")]
        [ShowOnColumn(false, 2)]
        public string HolderName { get; set; }
        /// <summary>
        /// The tool number and the two register numbers below are whole numbers that default to 0
        /// when unset.
        /// </summary>
        [DormeTia.Multilingual("Tool number", "刀号", "工具番号")]
        [ShowOnColumn(false, 3)]
        public int ToolNumber { get; set; }
        [DormeTia.Multilingual("AdjustRegister", "寄存补偿器", "預け入れ補償器")]
        [ShowOnColumn(false, 4)]
        public int AdjustRegister { get; set; }
        [DormeTia.Multilingual("CutcomRegister", "刀具继承补偿器", "工具継承コンペンセータ")]
        [ShowOnColumn(false, 5)]
        public int CutcomRegister { get; set; }
        /// <summary>
        /// The bracketed codes at the start of these geometry labels, such as (D) and (L), are part
        /// of the displayed text; every geometry value defaults to 0 when not set.
        /// </summary>
        [DormeTia.Multilingual("(D)Diameter", "(D)直径", "(D)直径")]
        [ShowOnColumn(false, 6)]
        public double Diameter { get; set; }
        [DormeTia.Multilingual("(L)Length", "(L)长度", "(L)長さ")]
        [ShowOnColumn(false, 7)]
        public double Length { get; set; }
        [DormeTia.Multilingual("(FL)FluteLength", "(FL)刃长", "(FL)刃の長さ")]
        [ShowOnColumn(false, 8)]
        public double FluteLength { get; set; }
        [DormeTia.Multilingual("(FL)Flutes", "(FL)刀刃", "(FL)刃数")]
        [ShowOnColumn(false, 9)]
        public int Flutes { get; set; }
        [DormeTia.Multilingual("(Y)Ycenter", "(Y))Y中心", "(Y)Y センター")]
        [ShowOnColumn(false, 10)]
        public int Ycenter { get; set; }
        [DormeTia.Multilingual("(R1)LowerRadius", "(R1)下半径", "(R1)下半径")]
        [ShowOnColumn(false, 11)]
        public double LowerRadius { get; set; }
        [DormeTia.Multilingual("(R2)UpRadius", "(R2)上半径", "(R2)上半径")]
        [ShowOnColumn(false, 12)]
        public double UpRadius { get; set; }
        /// <summary>
        /// TipAngle is declared int, unlike the other angle properties, so it holds whole values
        /// only.
        /// </summary>
        [DormeTia.Multilingual("(A)TipAngle", "(A)尖角", "(A)尖った角")]
        [ShowOnColumn(false, 13)]
        public int TipAngle { get; set; }
        [DormeTia.Multilingual("(B)TaperAngle", "(B)锥角", "(B)円錐角")]
        [ShowOnColumn(false, 14)]
        public double TaperAngle { get; set; }
        [DormeTia.Multilingual("(P)Pitch", "(P)螺距", "(P)ピッチ")]
        [ShowOnColumn(false, 15)]
        public double Pitch { get; set; }
        [DormeTia.Multilingual("(C)ChamferLength", "(C)倒斜角长度", "(C)面取り長さ")]
        [ShowOnColumn(false, 16)]
        public double ChamferLength { get; set; }
        [DormeTia.Multilingual("(C)ChamferAngle", "(C)倒斜角角度", "(C)面取り角度")]
        [ShowOnColumn(false, 17)]
        public double ChamferAngle { get; set; }
        [DormeTia.Multilingual("(ND)NeckDiameter", "(ND)颈部直径", "(ND)首の直径")]
        [ShowOnColumn(false, 18)]
        public double NeckDiameter { get; set; }
        [DormeTia.Multilingual("(R)BarrelRadius", "(R)桶状半径", "(R)バケツ状の半径")]
        [ShowOnColumn(false, 19)]
        public double BarrelRadius { get; set; }
        [DormeTia.Multilingual("(PA)PointAngle", "(PA)刀尖角度", "(PA)刃先の角度")]
        [ShowOnColumn(false, 20)]
        public double PointAngle { get; set; }
        [DormeTia.Multilingual("(PL)PointLength", "(PL)刀尖长度", "(PL)刃先の長さ")]
        [ShowOnColumn(false, 21)]
        public double PointLength { get; set; }
        [DormeTia.Multilingual("(CR)CornerRadius", "(CR)拐角半径", "(CR)角丸半径")]
        [ShowOnColumn(false, 22)]
        public double CornerRadius { get; set; }
        [DormeTia.Multilingual("(TDD)TaperDiameterDistance", "(TDD)锥度直径距离", "(TDD)テーパー直径距離")]
        [ShowOnColumn(false, 23)]
        public double TaperDiameterDistance { get; set; }
        [DormeTia.Multilingual("(TD)TipDiameter", "(TD)刀尖直径", "(TD)刃先直径")]
        [ShowOnColumn(false, 24)]
        public double TipDiameter { get; set; }
        [DormeTia.Multilingual("(MHD)MinHoleDiameter", "(MHD)最小孔径", "(MHD)最小孔径（さいしょうこうけい）")]
        [ShowOnColumn(false, 25)]
        public double MinHoleDiameter { get; set; }
        [DormeTia.Multilingual("(IS)InsertSize", "(IS)刀片尺寸", "(IS)刃物のサイズ")]
        [ShowOnColumn(false, 26)]
        public double InsertSize { get; set; }
        [DormeTia.Multilingual("(BA)BellAngle", "(BA)刀铃角度", "(BA)刀鈴の角度")]
        [ShowOnColumn(false, 27)]
        public double BellAngle { get; set; }
        [DormeTia.Multilingual("(BD)BellDiameter", "(BD)刀铃直径", "(BD)刀鈴の直径")]
        [ShowOnColumn(false, 28)]
        public double BellDiameter { get; set; }
        [DormeTia.Multilingual("(TL)TipLength", "(TL)刃尖长度", "(TL)刃先の長さ")]
        [ShowOnColumn(false, 29)]
        public double TipLength { get; set; }
        [DormeTia.Multilingual("(FIL)FrontInsertLength", "(FIL)前刀片长度", "(FIL)前ブレードの長さ")]
        [ShowOnColumn(false, 30)]
        public double FrontInsertLength { get; set; }
        [DormeTia.Multilingual("(BIL)BackInsertLength", "(BIL)后刀片长度", "(BIL)後刃の長さ")]
        [ShowOnColumn(false, 31)]
        public double BackInsertLength { get; set; }
        [DormeTia.Multilingual("(LA)LeadAngle", "(LA)前倾角", "(LA)前傾角")]
        [ShowOnColumn(false, 32)]
        public double LeadAngle { get; set; }
        [DormeTia.Multilingual("(IA)InsertAngle", "(IA)刀片角", "(IA)刃先角")]
        [ShowOnColumn(false, 33)]
        public double InsertAngle { get; set; }
        [DormeTia.Multilingual("(RL)ReliefLength", "(RL)退刀槽长度", "(RL)逃げ溝の長さ")]
        [ShowOnColumn(false, 34)]
        public double ReliefLength { get; set; }
        [DormeTia.Multilingual("(RW)ReliefWidth", "(RW)退刀槽宽度", "(RW)切り戻し溝の幅")]
        [ShowOnColumn(false, 35)]
        public double ReliefWidth { get; set; }
        [DormeTia.Multilingual("(PD)PilotDiameter", "(PD)前导直径", "(PD)先行直径")]
        [ShowOnColumn(false, 36)]
        public double PilotDiameter { get; set; }
        /// <summary>
        /// The flag and the three shank dimensions that follow are independent properties; nothing
        /// in this class clears or ignores those dimensions when DefineShank is false.
        /// </summary>
        [DormeTia.Multilingual("Define Shank", "定义刀柄", "柄を定義する")]
        [ShowOnColumn(false, 37)]
        public bool DefineShank { get; set; }
        [DormeTia.Multilingual("(SD)Shank Diameter", "(SD)刀柄直径", "(SD)柄の直径")]
        [ShowOnColumn(false, 38)]
        public double ShankDiameter { get; set; }
        [DormeTia.Multilingual("(SL)Shank Length", "(SL)刀柄长度", "(SL)ハンドルの長さ")]
        [ShowOnColumn(false, 39)]
        public double ShankLength { get; set; }
        [DormeTia.Multilingual("(STL)Shank Taper Length", "(STL)锥柄长度", "(STL)Shank Taper Length", "(STL)錐柄の長さ")]
        [ShowOnColumn(false, 40)]
        public double ShankTaperLength { get; set; }
        /// <summary>
        /// The cutting data comes in five stages: rough, semi-finish contour, semi-finish planar,
        /// finish contour and finish planar. Each stage has the same five properties in the same
        /// order (spindle speed, feed rate, depth per cut, stepover type and maximum value) and
        /// takes five consecutive columns, starting here at 41.
        /// </summary>
        [DormeTia.Multilingual("Rough Spindle Speed", "粗加工主轴速度", "ラフスピンドル速度")]
        [ShowOnColumn(false, 41)]
        public double RoughSpindleSpeed { get; set; }
        [DormeTia.Multilingual("Rough Feed Rates", "粗加工进给率", "ラフ送り速度")]
        [ShowOnColumn(false, 42)]
        public double RoughFeedRates { get; set; }

        /// <summary>
        /// Depth per cut is stored once per stage, so each of the five stages can hold a different
        /// value for the same tool.
        /// </summary>
        [DormeTia.Multilingual("Rough Depth per Cut", "粗加工每刀切削深度", "ラフ１カットあたりの深さ")]
        [ShowOnColumn(false, 43)]
        public double RoughDepthPerCut { get; set; }

        /// <summary>
        /// Stepover type is an enum choice; its paired RoughMaximumValue is stored separately and
        /// is not checked against it.
        /// </summary>
        [DormeTia.Multilingual("Rough Stepover Type", "粗加工步距类型", "ラフステップオーバータイプ")]
        [ShowOnColumn(false, 44)]
        public StepoverTypeEnum RoughStepoverType { get; set; }
        [DormeTia.Multilingual("Rough Maximum Value", "粗加工最大距离", "ラフ最大値")]
        [ShowOnColumn(false, 45)]
        public double RoughMaximumValue { get; set; }

        /// <summary>
        /// Semi-finish contour block, columns 46 to 50.
        /// </summary>
        [DormeTia.Multilingual("Semi Finish Contour Spindle Speed", "半精加工轮廓主轴速度", "セミ仕上げ輪郭スピンドル速度")]
        [ShowOnColumn(false, 46)]
        public double SemiFinishContourSpindleSpeed { get; set; }
        [DormeTia.Multilingual("Semi Finish Contour Feed Rates", "半精加工轮廓进给率", "セミ仕上げ輪郭送り速度")]
        [ShowOnColumn(false, 47)]
        public double SemiFinishContourFeedRates { get; set; }

        [DormeTia.Multilingual("Semi Finish Contour Depth per Cut", "半精加工轮廓每刀切削深度", "セミ仕上げ輪郭１カットあたりの深さ")]
        [ShowOnColumn(false, 48)]
        public double SemiFinishContourDepthPerCut { get; set; }

        [DormeTia.Multilingual("Semi Finish Contour Stepover Type", "半精加工轮廓步距类型", "セミ仕上げ輪郭ステップオーバータイプ")]
        [ShowOnColumn(false, 49)]
        public StepoverTypeEnum SemiFinishContourStepoverType { get; set; }
        [DormeTia.Multilingual("Semi Finish Contour Maximum Value", "半精加工轮廓最大距离", "セミ仕上げ輪郭最大値")]
        [ShowOnColumn(false, 50)]
        public double SemiFinishContourMaximumValue { get; set; }

        /// <summary>
        /// Semi-finish planar block, columns 51 to 55.
        /// </summary>
        [DormeTia.Multilingual("Semi Finish Planar Spindle Speed", "半精加工平面主轴速度", "セミ仕上げ平面スピンドル速度")]
        [ShowOnColumn(false, 51)]
        public double SemiFinishPlanarSpindleSpeed { get; set; }
        [DormeTia.Multilingual("Semi Finish Planar Feed Rates", "半精加工平面进给率", "セミ仕上げ平面送り速度")]
        [ShowOnColumn(false, 52)]
        public double SemiFinishPlanarFeedRates { get; set; }

        [DormeTia.Multilingual("Semi Finish Planar Depth per Cut", "半精加工平面每刀切削深度", "セミ仕上げ平面１カットあたりの深さ")]
        [ShowOnColumn(false, 53)]
        public double SemiFinishPlanarDepthPerCut { get; set; }

        [DormeTia.Multilingual("Semi Finish Planar Stepover Type", "半精加工平面步距类型", "セミ仕上げ平面ステップオーバータイプ")]
        [ShowOnColumn(false, 54)]
        public StepoverTypeEnum SemiFinishPlanarStepoverType { get; set; }
        
        [DormeTia.Multilingual("Semi Finish Planar Maximum Value", "半精加工平面最大距离", "セミ仕上げ平面最大値")]
        [ShowOnColumn(false, 55)]
        public double SemiFinishPlanarMaximumValue { get; set; }

        
        /// <summary>
        /// Finish contour block, columns 56 to 60.
        /// </summary>
        [DormeTia.Multilingual("Finish Contour Spindle Speed", "精加工轮廓主轴速度", "仕上げ輪郭スピンドル速度")]
        [ShowOnColumn(false, 56)]
        public double FinishContourSpindleSpeed { get; set; }
        [DormeTia.Multilingual("Finish Contour Feed Rates", "精加工轮廓进给率", "仕上げ輪郭送り速度")]
        [ShowOnColumn(false, 57)]
        public double FinishContourFeedRates { get; set; }

        [DormeTia.Multilingual("Finish Contour Depth per Cut", "精加工轮廓每刀切削深度", "仕上げ輪郭１カットあたりの深さ")]
        [ShowOnColumn(false, 58)]
        public double FinishContourDepthPerCut { get; set; }

        [DormeTia.Multilingual("Finish Contour Stepover Type", "精加工轮廓步距类型", "仕上げ輪郭ステップオーバータイプ")]
        [ShowOnColumn(false, 59)]
        public StepoverTypeEnum FinishContourStepoverType { get; set; }
        [DormeTia.Multilingual("Finish Contour Maximum Value", "精加工轮廓最大距离", "仕上げ輪郭最大値")]
        [ShowOnColumn(false, 60)]
        public double FinishContourMaximumValue { get; set; }

        /// <summary>
        /// Finish planar block, columns 61 to 65.
        /// </summary>
        [DormeTia.Multilingual("Finish Planar Spindle Speed", "精加工平面主轴速度", "仕上げ平面スピンドル速度")]
        [ShowOnColumn(false, 61)]
        public double FinishPlanarSpindleSpeed { get; set; }
        [DormeTia.Multilingual("Finish Planar Feed Rates", "精加工平面进给率", "仕上げ平面送り速度")]
        [ShowOnColumn(false, 62)]
        public double FinishPlanarFeedRates { get; set; }

        [DormeTia.Multilingual("Finish Planar Depth per Cut", "精加工平面每刀切削深度", "仕上げ平面１カットあたりの深さ")]
        [ShowOnColumn(false, 63)]
        public double FinishPlanarDepthPerCut { get; set; }

        [DormeTia.Multilingual("Finish Planar Stepover Type", "精加工平面步距类型", "仕上げ平面ステップオーバータイプ")]
        [ShowOnColumn(false, 64)]
        public StepoverTypeEnum FinishPlanarStepoverType { get; set; }
        [DormeTia.Multilingual("Finish Planar Maximum Value", "精加工平面最大距离", "仕上げ平面最大値")]
        [ShowOnColumn(false, 65)]
        public double FinishPlanarMaximumValue { get; set; }
        /// <summary>
        /// Offset follows the five stage blocks and takes the last column, 66.
        /// </summary>
        [DormeTia.Multilingual("(OS)Offset", "(OS)偏置", "(OS)オフセット")]
        [ShowOnColumn(false, 66)]
        public double Offset { get; set; }
    }

    /// <summary>
    /// Named container of tools with its own Guid; Name is its only displayed column, at index 0.
    /// </summary>
    [Serializable]
    public class ToolLibrary
    {
        public string Guid { get; set; }

        [DormeTia.Multilingual("Name", "名称", "Name", "名称")]
        [ShowOnColumn(false, 0)]
        public string Name { get; set; }
        /// <summary>
        /// Holds Tool objects directly, so a tool belongs to a library by sitting in this list, not
        /// through any property on Tool.
        /// </summary>
        public List<Tool> Tools { get; set; }

        /// <summary>
        /// Initialising Tools here gives a new library an empty list rather than null, so callers
        /// can Add at once; Guid and Name stay null until set.
        /// </summary>
        public ToolLibrary()
        {
            Tools = new List<Tool>();
        }
    }
}
