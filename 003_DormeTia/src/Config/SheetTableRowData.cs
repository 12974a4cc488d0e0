/*
 * Holds one row of a tool and program sheet table as a flat set of auto-properties with no logic:
 * serial number, program and tool identity, cutting parameters, stock allowances, holder and
 * extension data, Z range, timing and remarks. Every property is marked [DataMember], so a
 * DataContractSerializer reads and writes all of them, and each also carries a Multilingual
 * attribute with four header strings in English, Chinese, English and Japanese. Instances share no
 * state and need no call order; they are filled and read field by field.
 */
using System;
using System.Runtime.Serialization;

namespace DormeTia.Config
{
    /// <summary>
    /// Because the class uses [DataContract], only [DataMember] properties take part in
    /// data-contract serialization, and their element names are the property names as written.
    /// Renaming a property, even an odd one such as ZAxisigMaximum, changes the stored name, and
    /// data written under the old name no longer fills it. Members with no Order are written in
    /// alphabetical order, not in declaration order.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SheetTableRowData
    {
        /// <summary>
        /// Plain int that defaults to 0; nothing here assigns or checks the numbering.
        /// </summary>
        [Multilingual("Serial Number", "序号", "Serial Number", "シリアル番号")]
        [DataMember]
        public int SerialNumber { get; set; }

        [Multilingual("Program Name", "程序名称", "Program Name", "プログラム名")]
        [DataMember]
        public string ProgramGroupName { get; set; }

        [Multilingual("Name", "刀具名称", "Name", "ツール名")]
        [DataMember]
        public string ToolName { get; set; }

        [Multilingual("Arbor Type", "刀柄类型", "Arbor Type", "アーバータイプ")]
        [DataMember]
        public string ArborType { get; set; }

        [Multilingual("Feed", "进给速度", "Feedrate", "送り速度")]
        [DataMember]
        public double Feed { get; set; }

        /// <summary>
        /// The header strings mark this value as spindle speed in RPM.
        /// </summary>
        [Multilingual("Speed", "主轴转速（RPM）", "RPM", "主轴回転数（RPM）")]
        [DataMember]
        public double Speed { get; set; }

        [Multilingual("Tool Name", "刀具名称", "Tool Name", "ツール名")]
        [DataMember]
        public string ToolDisplayName { get; set; }

        [Multilingual("Tool Length", "刀具长度", "Tool Length", "工具長さ")]
        [DataMember]
        public double ToolLength { get; set; }

        [Multilingual("Min tool length", "最短刀长", "Min tool length", "工具の長さ")]
        [DataMember]
        public double MinToolLength { get; set; }

        [Multilingual("Tool flute length", "刃长", "Tool flute length", "刃の長さ")]
        [DataMember]
        public double ToolFluteLength { get; set; }

        [Multilingual("Tool Diameter", "刀具直径", "Tool Diameter", "工具の直径")]
        [DataMember]
        public double ToolDiameter { get; set; }

        [Multilingual("Tool No.", "刀具号", "Tool No.", "ナイフ番号")]
        [DataMember]
        public int ToolNumber { get; set; }

        /// <summary>
        /// Nullable, so a row with no D register can be told apart from register 0. A null value is
        /// written as an explicit nil element rather than left out.
        /// </summary>
        [Multilingual("Tool Cutcom register D", "刀具补偿D", "Tool Cutcom register D", "ツール補正D")]
        [DataMember]
        public int? ToolCutcomD { get; set; }

        [Multilingual("Part stock", "侧余量", "Part stock", "部品の余剰量")]
        [DataMember]
        public double PartStock { get; set; }

        [Multilingual("Floor stock", "底余量", "Floor stock", "底面余剰量")]
        [DataMember]
        public double FloorStock { get; set; }

        /// <summary>
        /// Kept as text alongside the numeric PartStock and FloorStock. Nothing here keeps the
        /// three in step, so whoever fills a row sets this one separately.
        /// </summary>
        [Multilingual("Part/floor Stock", "侧/底余量", "Part/floor Stock", "部品/底面余剰量")]
        [DataMember]
        public string PartAndFloorStock { get; set; }

        [Multilingual("Cutting Condition Ap", "切削深度（Ap）", "Cutting Condition Ap", "切削深度（Ap）")]
        [DataMember]
        public double CutDepth { get; set; }

        /// <summary>
        /// Unlike CutDepth, the Ae value is a string, so it can hold text that is not a single
        /// number.
        /// </summary>
        [Multilingual("Cutting Condition Ae", "切削宽度（Ae）", "Cutting Condition Ae", "切削幅（Ae）")]
        [DataMember]
        public string Stepover { get; set; }

        [Multilingual("Extension rod", "延长杆直径", "Extension rod", "延長ロッド")]
        [DataMember]
        public int ExtensionRod { get; set; }

        [Multilingual("Extension rod length", "延长杆长度", "Extension rod length", "ロッドの長さを延ばす")]
        [DataMember]
        public int ExtensionRodLength { get; set; }

        [Multilingual("Holder name", "夹持器", "Holder name", "ホルダー")]
        [DataMember]
        public string HolderName { get; set; }

        [Multilingual("Holder length", "夹持器长度", "Holder length", "ホルダー長さ")]
        [DataMember]
        public double HolderLength { get; set; }

        /// <summary>
        /// The header strings give the unit as minutes.
        /// </summary>
        [Multilingual("Cut time (min)", "时间（分）", "Cut time(min)", "時間（分）")]
        [DataMember]
        public double CutTime { get; set; }

        [Multilingual("Machining type", "加工类型 ", "Machining type", "加工タイプ")]
        [DataMember]
        public string MachiningType { get; set; }

        [Multilingual("Machining Method", "加工策略", "Machining Method", "加工戦略")]
        [DataMember]
        public string MachiningMethod { get; set; }

        [Multilingual("Program type", "程序类型 ", "Program type", "プログラムの種類")]
        [DataMember]
        public string ProgramType { get; set; }

        [Multilingual("Z-axis maximum", "Z轴最高 ", "Z-axis maximum", "Z 軸が最も高い。")]
        [DataMember]
        public double ZAxisigMaximum { get; set; }

        [Multilingual("Z min", "最小 Z 值", "Z min", "最小 Z 値")]
        [DataMember]
        public double ZAxisigMinimum { get; set; }

        [Multilingual("Operation Drawing Path", "图档路径 ", "Operation Drawing Path", "図面ファイルのパス")]
        [DataMember]
        public string OperationDrawingPath { get; set; }

        [Multilingual("Res Name", "描述名称", "Res Name", "名前の説明")]
        [DataMember]
        public string ResName { get; set; }

        [Multilingual("NC Remarks", "NC备注", "NC Remarks", "NC備考")]
        [DataMember]
        public string NCRemarks { get; set; }

        [Multilingual("Tool Shank Length", "刀柄长度", "Tool Shank Length", "柄の長さ")]
        [DataMember]
        public double ToolShankLength { get; set; }

        [Multilingual("Holder Offset", "夹持器偏置", "Holder Offset", "グリッパオフセット")]
        [DataMember]
        public double TlHolderOffset { get; set; }

        [Multilingual("Tool Corner Radius", "刀尖圆角半径", "Tool Corner Radius", "工具コーナー半径")]
        [DataMember]
        public double ToolCornerRadius { get; set; }

        [Multilingual("Tool Tooth", "刀齿数", "Tool Tooth", "工具の歯数")]
        [DataMember]
        public int ToolTooth { get; set; }

        [Multilingual("Total Length", "刀具总长度", "Total Length", "全長")]
        [DataMember]
        public double TotalLength { get; set; }

        [Multilingual("Overhang Length", "刀具伸出长度", "Overhang Length", "オーバーハング長")]
        [DataMember]
        public double OverhangLength { get; set; }

        [Multilingual("Stock Z", "Z 向留量", "Stock Z", "Z方向余剰")]
        [DataMember]
        public double StockZ { get; set; }

        [Multilingual("Stock XY", "XY 向留量", "Stock XY", "XY方向余剰")]
        [DataMember]
        public double StockXY { get; set; }

        [Multilingual("Drill Zp", "钻孔深度（Zp）", "Drill Zp", "穴の深さ（Zp）")]
        [DataMember]
        public double HoleDepth { get; set; }

        [Multilingual("Dwell Time", "停留时间", "Dwell Time", "停留時間")]
        [DataMember]
        public double DwellTime { get; set; }

        [Multilingual("Original Tool Length", "原始刀具长度", "Original Tool Length", "元の工具長さ")]
        [DataMember]
        public double OriginalToolLength { get; set; }

        /// <summary>
        /// Only Remarks and ProcessTime start as string.Empty; the other strings start null. The
        /// initializer runs only when the object is constructed. DataContractSerializer creates
        /// objects without running it, so a deserialized row whose data lacks this member has null
        /// here.
        /// </summary>
        [Multilingual("Remarks", "备注", "Remarks", "備考")]
        [DataMember]
        public string Remarks { get; set; } = string.Empty;

        /// <summary>
        /// Text rather than a number like CutTime, so its format is set by whoever fills it. It
        /// shares the empty-string default with Remarks, and the same null result when the member
        /// is missing from deserialized data.
        /// </summary>
        [Multilingual("Process Time", "加工时间", "Process Time", "処理時間")]
        [DataMember]
        public string ProcessTime { get; set; } = string.Empty;
    }
}
