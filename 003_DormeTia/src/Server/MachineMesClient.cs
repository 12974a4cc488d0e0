/*
 * Defines the data records exchanged with the server for electrode material bills, transferred
 * files, machine programs and MES tasks. ElectrodeMaterialBillList is filled from an
 * ElectrodeAttribute: its remark fields are combined into one text and its per-stage materials
 * into one Materials value. It also exposes composite text columns that read and write the
 * per-stage counts and spark gaps, which are stored in separate members. The Multilingual and
 * ShowOnColumn attributes supply display labels in several languages and column placement, and
 * DataMember marks what is serialized. CalcWeight derives Weight from the stage counts, a blank
 * volume and a density, and ResetMat clears all stage data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DormeTia.Server
{
    /// <summary>
    /// One row of the electrode material bill. Each of the three machining stages (rough,
    /// semi-finish, fine) has its own count, material and spark gap members.
    /// </summary>
    [DataContract]
    public class ElectrodeMaterialBillList
    {
        [Multilingual("Electrode number", "电极编号", "Electrode number", "電極番号")]
        [ShowOnColumn(false, 0)]
        [DataMember]
        public string Electorde_ID { get; set; }

        [Multilingual("Mold number", "模具编号", "Mold number", "金型番号")]
        [ShowOnColumn(false, 1)]
        [DataMember]
        public string Mould_ID { get; set; }

        [DataMember]
        public bool IsCylinderElectrode { get; set; }

        [Multilingual("Material specification", "材料规格", "Material specification", "材料仕様")]
        [ShowOnColumn(true, 3)]
        [DataMember]
        public string Material_Spec { get; set; }

        [Multilingual("material", "材质", "material", "素材")]
        [ShowOnColumn(true, 4)]
        [DataMember]
        public string Materials { get; set; }

        /// <summary>
        /// Count has no DataMember, so it is not serialized; it is only a view over the three stage
        /// counts. Reading gives Rough/Semi/Fine, so counts 2, 1 and 3 read as "2/1/3". Writing
        /// "2/1/3" sets all three; a string that does not have exactly three parts, or has any
        /// non-integer part, changes nothing.
        /// </summary>
        [Multilingual("Count", "数量", "Count", "数量")]
        [ShowOnColumn(true, 5)]
        public string Count
        {
            get => $"{Rough_Count}/{Semi_Finish_Count}/{Fine_Count}";
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                // RemoveEmptyEntries drops empty pieces, so "2//1/3" still yields three parts and
                // is accepted.
                var parts = value.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 3)
                    if (int.TryParse(parts[0].Trim(), out var rough) && int.TryParse(parts[1].Trim(), out var semiFinish) && int.TryParse(parts[2].Trim(), out var fine))
                    {
                        Rough_Count = rough;
                        Semi_Finish_Count = semiFinish;
                        Fine_Count = fine;
                    }
            }
        }

        /// <summary>
        /// Like Count, this is a non-serialized view, here in count/gap form for the rough stage;
        /// Rough_Count 2 and Rough_Gap 0.15 read as "2/0.15". Writing needs exactly two parts, an
        /// integer then a number, or nothing changes.
        /// </summary>
        [Multilingual("Rough", "粗工", "Rough", "粗工")]
        [ShowOnColumn(true, 6)]
        public string RoughString
        {
            get => $"{Rough_Count}/{Rough_Gap}";
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                var parts = value.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                    if (int.TryParse(parts[0].Trim(), out var count) && double.TryParse(parts[1].Trim(), out var gap))
                    {
                        Rough_Count = count;
                        Rough_Gap = gap;
                    }
            }
        }


        /// <summary>
        /// Uses the same two-part count/gap format as RoughString, applied to the semi-finish
        /// stage.
        /// </summary>
        [Multilingual("Semi Finish", "中工", "Semi Finish", "中工")]
        [ShowOnColumn(true, 7)]
        public string Semi_FinishString
        {
            get => $"{Semi_Finish_Count}/{Semi_Finish_Gap}";
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                var parts = value.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                    if (int.TryParse(parts[0].Trim(), out var count) && double.TryParse(parts[1].Trim(), out var gap))
                    {
                        Semi_Finish_Count = count;
                        Semi_Finish_Gap = gap;
                    }
            }
        }

        /// <summary>
        /// Uses the same two-part count/gap format as RoughString, applied to the fine stage.
        /// </summary>
        [Multilingual("Fine", "精工", "Fine", "精工")]
        [ShowOnColumn(true, 8)]
        public string FineString
        {
            get => $"{Fine_Count}/{Fine_Gap}";
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                var parts = value.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                    if (int.TryParse(parts[0].Trim(), out var count) && double.TryParse(parts[1].Trim(), out var gap))
                    {
                        Fine_Count = count;
                        Fine_Gap = gap;
                    }
            }
        }

        [Multilingual("Specifications", "规格", "Specifications", "仕様")]
        [ShowOnColumn(true, 9)]
        [DataMember]
        public string Specs { get; set; }

        [Multilingual("weight", "重量", "weight", "重量")]
        [ShowOnColumn(false, 10)]
        [DataMember]
        public double Weight
        {
            get;
            set;
        }

        [Multilingual("Materials Demand", "物料需求", "Materials Demand", "材料需要")]
        [ShowOnColumn(true, 11)]
        [DataMember]
        public bool MaterialsDemand
        {
            get;
            set;
        } = true;

        [Multilingual("Produce Demand", "生产需求", "Produce Demand", "生産需要")]
        [ShowOnColumn(true, 12)]
        [DataMember]
        public bool ProduceDemand
        {
            get;
            set;
        } = true;

        [Multilingual("Remarks", "备注", "Remarks", "備考")]
        [ShowOnColumn(true, 13)]
        [DataMember]
        public string Remarks
        {
            get;
            set;
        }

        [Multilingual("Clamp block name", "夹持块名称", "Clamp block name", "ホールディングブロック名")]
        [ShowOnColumn(false, 14)]
        [DataMember]
        public string Clamping_Block_Name
        {
            get;
            set;
        }

        /// <summary>
        /// Derived from Specs, read as three '*'-separated sizes; the mark is set only when the
        /// first size is smaller than the second. "200*20*20" gives "" because 200 is not below 20,
        /// while "20*200*20" gives "✓". A Specs value with other than three sizes, or a non-numeric
        /// first or second size, also gives "".
        /// </summary>
        [Multilingual("Horizontal rivet", "横装拉钉", "Horizontal rivet", "横装リベット")]
        [ShowOnColumn(false,15)]
        [DataMember]
        public string HorizontalRivet
        {
            get
            {
                if (string.IsNullOrEmpty(this.Specs))
                    return "";
                var sizes = this.Specs.Split(new char[] { '*' }); //200*20*20
                if (sizes.Length == 3)
                {
                    if (Double.TryParse(sizes[0], out var firstSize) && Double.TryParse(sizes[1], out var secondSize) && firstSize < secondSize)
                    {
                        return "✓";
                    }
                }
                return "";
            }
            // Any written value, including one read back from serialized data, is discarded, so
            // the mark always follows Specs.
            set { }
        }

        [Multilingual("Rough count", "粗工数量", "Rough count", "粗工の数")]
        [DataMember]
        public int Rough_Count
        {
            get;
            set;
        }

        [Multilingual("rough material", "粗工材质", "rough material", "粗加工材料")]
        [DataMember]
        public string Rough_Materials
        {
            get;
            set;
        }

        [Multilingual("Fine count", "精工数量", "Fine count", "セイコーの数")]
        [DataMember]
        public int Fine_Count
        {
            get;
            set;
        }

        [Multilingual("Fine material", "精工材质", "Fine material", "セイコー素材")]
        [DataMember]
        public string Fine_Materials
        {
            get;
            set;
        }

        [Multilingual("Semi finish count", "中工数量", "Semi finish count", "中間労働者の数")]
        [DataMember]
        public int Semi_Finish_Count
        {
            get;
            set;
        }

        [Multilingual("Semi finish material", "中工材质", "Semi finish material", "中工素材")]
        [DataMember]
        public string Semi_Finish_Materials
        {
            get;
            set;
        }

        [DataMember]
        public double ObjectWeight
        {
            get;
            set;
        }

        [Multilingual("Rough gap", "粗工火花间隙", "Rough gap", "スパークギャップ")]
        [DataMember]
        public double Rough_Gap
        {
            get;
            set;
        }

        [Multilingual("Fine gap", "精工火花间隙", "Fine gap", "セイコースパークギャップ")]
        [DataMember]
        public double Fine_Gap
        {
            get;
            set;
        }

        [Multilingual("Semi finish gap", "中工火花间隙", "Semi finish gap", "スパークギャップ")]
        [DataMember]
        public double Semi_Finish_Gap
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as an empty string rather than null. The ElectrodeAttribute constructor
        /// overwrites it with the source value.
        /// </summary>
        [Multilingual("Multi-work spark gap", "多工位火花间隙", "Multi-work spark gap", "マルチワークスパークギャップ")]
        [ShowOnColumn(false, 16)]
        [DataMember]
        public string MultiWorkGaps { get; set; } = string.Empty;

        public ElectrodeMaterialBillList()
        {

        }

        /// <summary>
        /// Copies stage data, specs and gaps from the electrode. Weight is not copied and stays 0
        /// until CalcWeight runs. MaterialsDemand and ProduceDemand keep their default of true.
        /// </summary>
        public ElectrodeMaterialBillList(ElectrodeAttribute ele)
        {
            Mould_ID = ele.Mould_ID;
            Electorde_ID = ele.Electorde_ID;
            Rough_Count = ele.Rough_Count;
            Rough_Materials = ele.Rough_Materials;
            Fine_Count = ele.Fine_Count;
            Fine_Materials = ele.Fine_Materials;
            Semi_Finish_Count = ele.Semi_Finish_Count;
            Semi_Finish_Materials = ele.Semi_Finish_Materials;
            Material_Spec = ele.Material_Spec;
            MultiWorkGaps = ele.MultiWorkGaps;
            List<string> lstRemarks = new List<string>();
            List<string> szRemark = new List<string>();
            lstRemarks.Add(ele.Remarks);
            lstRemarks.Add(ele.Processing_Remarks);
            lstRemarks.Add(ele.EDM_Remarks);
            lstRemarks.Add(ele.Process_Description);
            // Null or empty remarks are skipped, so the joined text has no doubled spaces; remarks
            // "A", null, "B" and "" give "A B".
            foreach (string item in lstRemarks)
            {
                if (string.IsNullOrEmpty(item))
                    continue;
                else
                    szRemark.Add(item);
            }
            Remarks = string.Join(" ", szRemark);
            ObjectWeight = ele.ObjectWeight;
            Specs = ele.Specs;
            IsCylinderElectrode = ele.IsCylinderElectrode;
            Rough_Gap = ele.Rough_Gap;
            Fine_Gap = ele.Fine_Gap;
            Semi_Finish_Gap = ele.Semi_Finish_Gap;
            Clamping_Block_Name = ele.Clamping_Block_Name;

            // Only stages with a positive count contribute a material. If every contributing
            // material is the same, that single value is used, so rough "Cu" ×2 and fine "Cu" ×1
            // give "Cu". Otherwise all contributing materials are joined with a backslash,
            // duplicates included, so rough "Cu", fine "Gr" and semi "Cu" give Cu\Gr\Cu. With no
            // positive counts the list is empty and Materials becomes an empty string.
            List<string> materials = new List<string>();
            if (ele.Rough_Count > 0)
                materials.Add(ele.Rough_Materials);
            if (ele.Fine_Count > 0)
                materials.Add(ele.Fine_Materials);
            if (ele.Semi_Finish_Count > 0)
                materials.Add(ele.Semi_Finish_Materials);
            if (materials.Distinct().Count() == 1)
                Materials = materials[0];
            else
                Materials = string.Join("\\", materials);
        }

        /// <summary>
        /// Clears materials, counts and gaps for all three stages. Specs, Remarks, Weight and
        /// MultiWorkGaps are left as they are.
        /// </summary>
        public void ResetMat()
        {
            Materials = string.Empty;
            Rough_Count = 0;
            Rough_Gap = 0;
            Rough_Materials = string.Empty;
            Semi_Finish_Count = 0;
            Semi_Finish_Gap = 0;
            Semi_Finish_Materials = string.Empty;
            Fine_Count = 0;
            Fine_Gap = 0;
            Fine_Materials = string.Empty;
        }

        /// <summary>
        /// Weight is blankVolume divided by 1e6, times density, times the total count over the
        /// three stages, rounded to two decimals. For example, blankVolume 100000, density 8.9 and
        /// counts 1/0/2 give 0.1 × 8.9 = 0.89, then × 3 = 2.67. A total count of zero gives 0.
        /// </summary>
        public void CalcWeight(double density, double blankVolume)
        {
            int allCount = Rough_Count + Semi_Finish_Count + Fine_Count;
            Weight = Math.Round(blankVolume / 1e6 * density * allCount, 2);
        }
    }

    /// <summary>
    /// Carries one file's name, contents and last-update time. The constructor does not set
    /// RelatedID or FileInformationType, so they keep their defaults until assigned.
    /// </summary>
    [DataContract]
    public class FileContent
    {
        [DataMember]
        private byte[] bytes;

        public FileContent(string fileName, byte[] bytes, DateTime update)
        {
            FileName = fileName;
            Bytes = bytes;
            Update = update;
        }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string RelatedID { get; set; }

        /// <summary>
        /// Reads and writes the private bytes field directly, so the array the caller passes is the
        /// same array that is held.
        /// </summary>
        [DataMember]
        public byte[] Bytes
        {
            get => bytes;
            set
            {
                bytes = value;
            }
        }

        [DataMember]
        public DateTime Update { get; set; }
        [DataMember]
        public FileInformationTypeEnum FileInformationType { get; set; }
    }


    /// <summary>
    /// Associates a program file with a machine name and a FileGui string.
    /// </summary>
    [DataContract]
    public class MachineProgram
    {
        [DataMember]
        public string MachineName { get; set; }
        [DataMember]
        public string FileGui { get; set; }
        [DataMember]
        public FileContent File { get; set; }
    }
    /// <summary>
    /// One MES task as shown in a task list. The nullable CreationDate and CompletionDate can be
    /// absent, while PlanStart and PlanEnd always hold a DateTime value.
    /// </summary>
    [DataContract]
    public class MESTaskInfo
    {

        [Multilingual("BillId", "单据编号", "書類番号")]
        [ShowOnColumn(false, 0, 100, true)]
        [DataMember]
        public string BillId { get; set; } = string.Empty;

        [Multilingual("Tooling No", "模具编号", "金型番号")]
        [ShowOnColumn(false, 1, 100, true)]
        [DataMember]
        public string ToolingNo { get; set; }

        [Multilingual("Part Number", "零件编号", "部品番号")]
        [ShowOnColumn(false, 2, 100, true)]
        [DataMember]
        public string PartNo { get; set; }

        [Multilingual("Task Type", "任务类别", "タスクカテゴリー")]
        [ShowOnColumn(false, 3, 100, true)]
        [DataMember]
        public string TaskType { get; set; }

        [ShowOnColumn(false, 4, 100, false)]
        [DataMember]
        public string Project { get; set; }

        [ShowOnColumn(false, 5, 100, false)]
        [DataMember]
        public DateTime PlanStart { get; set; }

        [Multilingual("Plan End", "计划结束", "プラン終了")]
        [ShowOnColumn(false, 6, 100, true)]
        [DataMember]
        public DateTime PlanEnd { get; set; }

        [ShowOnColumn(false, 7, 100, false)]
        [DataMember]
        public string State { get; set; }

        [ShowOnColumn(false, 8, 100, false)]
        [DataMember]
        public string Creator { get; set; }

        [Multilingual("Creation Date", "制单日期", "作成日")]
        [ShowOnColumn(false, 9, 100, true)]
        [DataMember]
        public DateTime? CreationDate { get; set; }

        [ShowOnColumn(false, 10, 100, false)]
        [DataMember]
        public DateTime? CompletionDate { get; set; }

        [ShowOnColumn(false, 11, 100, false)]
        [DataMember]
        public string Remarks { get; set; }

        /// <summary>
        /// Starts as an empty string, like BillId, so both are non-null on a newly created
        /// instance.
        /// </summary>
        [ShowOnColumn(false, 12, 100, false)] 
        [DataMember]
        public string PmTaskBillId { get; set; } = string.Empty;
    }

}
