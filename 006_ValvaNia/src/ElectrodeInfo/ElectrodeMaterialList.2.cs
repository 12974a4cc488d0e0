/*
 * Builds electrode material bills from the electrode data of the displayed part and shows each
 * bill in a dialog. GetBills creates one bill per mould ID and stores a processed copy of every
 * electrode attribute in it, made by CloneAttribute_B. It also gathers any pictures and splits
 * each electrode into one row per distinct stage material through ResetMataerial. Each row then
 * gets a weight through CalcWeight, with a copper or graphite factor chosen by regex on its
 * material text.
 */
using PelvaLio.FormModule.Grid.Template;
using GalnoZo;
using GalnoZo.Box;
using GalnoZo.Config;
using DormeTia;
using DormeTia.Server;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodeMaterialList
    {
        public static void Main()
        {
            ElectrodeMaterialListForm form = new ElectrodeMaterialListForm();
            Dictionary<string, ElectrodeMaterialBill> bills = GetBills();

            // 遍历字典和列表
            foreach (var bill in bills)
            {
                // One form instance is reused for every bill. ShowDialog blocks until the dialog
                // closes, so bills are shown one after another, and Bill and NeedSave are set
                // afresh before each showing.
                form.Bill = bill.Value;
                form.NeedSave = true;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// 整理材料清单
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, ElectrodeMaterialBill> GetBills()
        {
            Dictionary<string, ElectrodeMaterialBill> bills = new Dictionary<string, ElectrodeMaterialBill>();

            // Both patterns are case-sensitive substring matches that spell out case variants, so
            // "cU" matches neither, while "Cu-GP" matches both.
            string gp_regex = @"GP|GR|石墨|Gp|gp|Gr|gr";
            string cu_regex = @"铜|CU|Cu|cu";

            // Every electrode in this list adds one entry to its mould's ElectrodePropertys and at
            // least one row to its Electrodes.
            List<ElectrodeInfoData> electrodeInfoDatas = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();

            foreach (ElectrodeInfoData electrodeInfoData in electrodeInfoDatas)
            {
                // A bill is created only for the first electrode of each Mould_ID, and later
                // electrodes of that mould are added to it.
                if (!bills.ContainsKey(electrodeInfoData.Attribute.Mould_ID))
                {
                    //创建或取得材料清单
                    ElectrodeMaterialBill bill = new ElectrodeMaterialBill();
                    bill.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                    bill.CreateAt = DateTime.Now;
                    bill.Mould_ID = electrodeInfoData.Attribute.Mould_ID;
                    // The order number is requested with the displayed part's journal identifier,
                    // not the mould, so every bill in one run is requested with the same
                    // identifier.
                    bill.OrderNumber = LocalFileManager.GetElectrodeMaterialBillID(Session.GetSession().Parts.Display.JournalIdentifier);
                    bill.DemandDate = DateTime.Now.AddDays(7);
                    bills.Add(electrodeInfoData.Attribute.Mould_ID, bill);
                }

                ElectrodeMaterialBill currentMaterialBill = bills[electrodeInfoData.Attribute.Mould_ID];

                //计算每个信息项的属性
                ElectrodeAttribute cloneAttribute = CloneAttribute_B(electrodeInfoData.Attribute);
                // The cloned attribute is the one stored, so the spec reordering and Rib count
                // reset from CloneAttribute_B show in the bill.
                currentMaterialBill.ElectrodePropertys.Add(cloneAttribute);

                //搜集图片
                if (electrodeInfoData.ElectrodeGraphic?.Picture != null)
                {
                    currentMaterialBill.Pictures.Add(electrodeInfoData.ElectrodeGraphic.Picture);
                }

                //计算每一个件号的属性
                ElectrodeMaterialBillList electrodeMaterialBillList = new ElectrodeMaterialBillList(cloneAttribute);
                // Example: rough "Cu", semi-finish "GP" and fine "Cu" give two rows, a "Cu" row
                // with the rough and fine counts and a "GP" row with the semi-finish count.
                List<ElectrodeMaterialBillList> mataeriales = ResetMataerial(electrodeMaterialBillList);

                foreach (var mataerial in mataeriales)
                {
                    // A row counts as copper only when it matches the copper pattern and not the
                    // graphite one: "Cu" gives 8.95, while "Cu+GP", "GP" and text matching neither
                    // pattern give 2.25.
                    if (Regex.IsMatch(mataerial.Materials, cu_regex) && !Regex.IsMatch(mataerial.Materials, gp_regex))
                    {
                        //是铜公材料
                        mataerial.CalcWeight(8.95);
                    }
                    else
                    {
                        //是石墨材料
                        mataerial.CalcWeight(2.25);
                    }

                    currentMaterialBill.Electrodes.Add(mataerial);
                }

                // With no stage material set, ResetMataerial returns an empty list, so the unsplit
                // row is added instead and CalcWeight is never called on it.
                if (mataeriales == null || mataeriales.Count == 0)
                {
                    currentMaterialBill.Electrodes.Add(electrodeMaterialBillList);
                }
            }
            return bills;
        }


        /// <summary>
        /// 克隆属性对象
        /// </summary>
        /// <param name="origAttribute"></param>
        /// <returns></returns>
        private static ElectrodeAttribute CloneAttribute_B(ElectrodeAttribute origAttribute)
        {
            ElectrodeAttribute newAttribute = null;
            ReflectionTool.Clone(origAttribute, ref newAttribute);
            //是否输入时输入材料长边
            if (ConfigData.Config.DefaultElectrodeBaseConfig.IsMaterialLengthBeforWidth)
            {
                double num1 = 0;
                double num2 = 0;

                double num3 = 0;

                // Only a spec with exactly three non-empty parts is rewritten: "30*50" stays as it
                // is, while "30**50*20" loses its empty part and is rewritten.
                string[] specs = newAttribute.Material_Spec.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
                if (specs.Length == 3)
                {
                    // A part that fails to parse counts as 0, so "abc*50*20" becomes "50*0*20".
                    double.TryParse(specs[0], out num1);
                    double.TryParse(specs[1], out num2);
                    double.TryParse(specs[2], out num3);

                    //重组放材料
                    var length = Math.Max(num1, num2);
                    var width = Math.Min(num1, num2);
                    // The larger of the first two values comes first. "n0" rounds to whole numbers
                    // and adds group separators, so "30.6*50*20" becomes "50*31*20" and
                    // "300*1200*20" becomes "1,200*300*20" under a comma-grouping culture. The
                    // third part keeps its original text.
                    newAttribute.Material_Spec = $"{length.ToString("n0")}*{width.ToString("n0")}*{specs[2]}";
                }
            }

            if (newAttribute.Object_Type == ObjectTypeEnum.Rib)
            {
                //剥皮铜公不需要加粗单
                newAttribute.Rough_Count = 0;
                newAttribute.Semi_Finish_Count = 0;
            }

            return newAttribute;
        }

        /// <summary>
        /// Gathers into one entry only the stages whose material matches cu_regex, checked in the
        /// order rough, semi-finish, fine. The first matching stage creates the entry and gives it
        /// its Materials, and later matching stages add their count, material and gap to it. Stage
        /// materials must not be null, since Regex.IsMatch throws on null input.
        /// </summary>
        private static void ResetRoutMataerial(ElectrodeMaterialBillList electrodeMaterialBillList, ref ElectrodeMaterialBillList electrodeMaterialBillListNew, string cu_regex)
        {
            if (Regex.IsMatch(electrodeMaterialBillList.Rough_Materials, cu_regex))
            {
                ReflectionTool.Clone(electrodeMaterialBillList, ref electrodeMaterialBillListNew);
                electrodeMaterialBillListNew.ResetMat();
                electrodeMaterialBillListNew.Rough_Count = electrodeMaterialBillList.Rough_Count;
                electrodeMaterialBillListNew.Rough_Materials = electrodeMaterialBillList.Rough_Materials;
                electrodeMaterialBillListNew.Rough_Gap = electrodeMaterialBillList.Rough_Gap;
                electrodeMaterialBillListNew.Materials = electrodeMaterialBillList.Rough_Materials;
            }

            if (Regex.IsMatch(electrodeMaterialBillList.Semi_Finish_Materials, cu_regex))
            {
                // Example: rough "GP", semi-finish "Cu" and fine "Cu" yield one entry with
                // Materials "Cu" holding both the semi-finish and fine fields.
                if (electrodeMaterialBillListNew == null)
                {
                    ReflectionTool.Clone(electrodeMaterialBillList, ref electrodeMaterialBillListNew);
                    electrodeMaterialBillListNew.ResetMat();
                    electrodeMaterialBillListNew.Materials = electrodeMaterialBillList.Semi_Finish_Materials;
                }
                electrodeMaterialBillListNew.Semi_Finish_Count = electrodeMaterialBillList.Semi_Finish_Count;
                electrodeMaterialBillListNew.Semi_Finish_Materials = electrodeMaterialBillList.Semi_Finish_Materials;
                electrodeMaterialBillListNew.Semi_Finish_Gap = electrodeMaterialBillList.Semi_Finish_Gap;
            }

            if (Regex.IsMatch(electrodeMaterialBillList.Fine_Materials, cu_regex))
            {
                if (electrodeMaterialBillListNew == null)
                {
                    ReflectionTool.Clone(electrodeMaterialBillList, ref electrodeMaterialBillListNew);
                    electrodeMaterialBillListNew.ResetMat();
                    electrodeMaterialBillListNew.Materials = electrodeMaterialBillList.Fine_Materials;
                }
                electrodeMaterialBillListNew.Fine_Count = electrodeMaterialBillList.Fine_Count;
                electrodeMaterialBillListNew.Fine_Materials = electrodeMaterialBillList.Fine_Materials;
                electrodeMaterialBillListNew.Fine_Gap = electrodeMaterialBillList.Fine_Gap;
            }
        }


        /// <summary>
        /// Splits one row into one entry per distinct stage material. Keys use the default
        /// case-sensitive ordinal comparison, so "Cu" and "CU" become two entries. Each entry
        /// starts as a clone passed through ResetMat and then receives the count, material and gap
        /// of every stage that uses its key.
        /// </summary>
        private static List<ElectrodeMaterialBillList> ResetMataerial(ElectrodeMaterialBillList electrodeMaterialBillList)
        {
            Dictionary<string, ElectrodeMaterialBillList> tempDic = new Dictionary<string, ElectrodeMaterialBillList>();

            ElectrodeMaterialBillList electrodeMaterialBillListNew = null;

            if (!string.IsNullOrEmpty(electrodeMaterialBillList.Rough_Materials))
            {
                ReflectionTool.Clone(electrodeMaterialBillList, ref electrodeMaterialBillListNew);
                electrodeMaterialBillListNew.ResetMat();
                electrodeMaterialBillListNew.Rough_Count = electrodeMaterialBillList.Rough_Count;
                electrodeMaterialBillListNew.Rough_Materials = electrodeMaterialBillList.Rough_Materials;
                electrodeMaterialBillListNew.Rough_Gap = electrodeMaterialBillList.Rough_Gap;
                electrodeMaterialBillListNew.Materials = electrodeMaterialBillList.Rough_Materials;
                tempDic.Add(electrodeMaterialBillList.Rough_Materials, electrodeMaterialBillListNew);
            }

            if (!string.IsNullOrEmpty(electrodeMaterialBillList.Semi_Finish_Materials))
            {
                // A shared material reuses the existing entry, so rough and semi-finish both "GP"
                // give a single "GP" entry carrying both counts.
                if (!tempDic.ContainsKey(electrodeMaterialBillList.Semi_Finish_Materials))
                {
                    electrodeMaterialBillListNew = null;
                    ReflectionTool.Clone(electrodeMaterialBillList, ref electrodeMaterialBillListNew);
                    electrodeMaterialBillListNew.ResetMat();
                    electrodeMaterialBillListNew.Materials = electrodeMaterialBillList.Semi_Finish_Materials;
                    tempDic.Add(electrodeMaterialBillList.Semi_Finish_Materials, electrodeMaterialBillListNew);
                }

                //存在拷贝过去
                electrodeMaterialBillListNew = tempDic[electrodeMaterialBillList.Semi_Finish_Materials];

                electrodeMaterialBillListNew.Semi_Finish_Count = electrodeMaterialBillList.Semi_Finish_Count;
                electrodeMaterialBillListNew.Semi_Finish_Materials = electrodeMaterialBillList.Semi_Finish_Materials;
                electrodeMaterialBillListNew.Semi_Finish_Gap = electrodeMaterialBillList.Semi_Finish_Gap;
            }

            if (!string.IsNullOrEmpty(electrodeMaterialBillList.Fine_Materials))
            {
                if (!tempDic.ContainsKey(electrodeMaterialBillList.Fine_Materials))
                {
                    electrodeMaterialBillListNew = null;
                    ReflectionTool.Clone(electrodeMaterialBillList, ref electrodeMaterialBillListNew);
                    electrodeMaterialBillListNew.ResetMat();
                    electrodeMaterialBillListNew.Materials = electrodeMaterialBillList.Fine_Materials;
                    tempDic.Add(electrodeMaterialBillList.Fine_Materials, electrodeMaterialBillListNew);
                }

                //存在拷贝过去
                electrodeMaterialBillListNew = tempDic[electrodeMaterialBillList.Fine_Materials];

                electrodeMaterialBillListNew.Fine_Count = electrodeMaterialBillList.Fine_Count;
                electrodeMaterialBillListNew.Fine_Materials = electrodeMaterialBillList.Fine_Materials;
                electrodeMaterialBillListNew.Fine_Gap = electrodeMaterialBillList.Fine_Gap;
            }

            // The list is empty only when all three stage materials are null or empty.
            return tempDic.Values.ToList();
        }
    }
}
