/*
 * Builds one electrode material bill per mould ID from the electrode data of the displayed NX
 * part, then shows each bill in a modal form. Main reloads the configuration, calls GetBill,
 * optionally attaches MES task IDs, and hands each bill to a single reused form. GetBill groups
 * the electrodes by Mould_ID. It copies each electrode's attribute, normalises its spec and maps
 * its material names, then splits it into one row per distinct material with
 * CloneElectrodeMaterialBills. It computes each row's weight before adding it. Every step reads
 * ConfigData.Config, so the reload at the start of Main must come first.
 */
using GalnoZo.Config;
using DormeTia;
using DormeTia.Server;
using ValvaNia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

#nullable disable
namespace ValvaNia.ElectrodeInfo
{
  public class ElectrodeMaterialList
  {
    public static void Main()
    {
      // GetBill, CloneChangeMaterial_Spec and MapMaterial all read ConfigData.Config, so the
      // reload has to happen before the bills are built.
      ConfigData.ReloadConfig();
      // One form instance serves every bill; ShowDialog blocks, so the bills are shown one after
      // another in dictionary order.
      ElectrodeMaterialListForm electrodeMaterialListForm = new ElectrodeMaterialListForm();
      foreach (KeyValuePair<string, ElectrodeMaterialBill> keyValuePair in ElectrodeMaterialList.GetBill())
      {
        // With a non-zero MES task type, each bill needs task info for its mould; if none comes
        // back, Main returns at once and no later bill is shown.
        if (ConfigData.Config.MESTaskType != 0)
        {
          ElectrodeMaterialBill electrodeMaterialBill = keyValuePair.Value;
          MESTaskInfo mesTaakInfo = MESTaskTypeSelectFrm.GetMESTaakInfo(electrodeMaterialBill.Mould_ID);
          if (mesTaakInfo == null)
            return;
          electrodeMaterialBill.ClassBill = mesTaakInfo.BillId;
          electrodeMaterialBill.PrTaskBillId = mesTaakInfo.PmTaskBillId;
        }
        electrodeMaterialListForm.Bill = keyValuePair.Value;
        // NeedSave is set again before every dialog, so each bill is shown as needing to be saved.
        electrodeMaterialListForm.NeedSave = true;
        electrodeMaterialListForm.ShowDialog();
      }
    }

    /// <summary>
    /// Returns bills keyed by Mould_ID, each holding every electrode of that mould: its adjusted
    /// attribute, its picture if one exists, and its per-material rows with weights.
    /// </summary>
    private static Dictionary<string, ElectrodeMaterialBill> GetBill()
    {
      Dictionary<string, ElectrodeMaterialBill> dictionary = new Dictionary<string, ElectrodeMaterialBill>();
      List<ElectrodeInfoData> graphicDatas = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
      foreach (ElectrodeInfoData electrodeInfoData in graphicDatas)
      {
        // Only the first electrode of a mould creates the bill header; later electrodes of the
        // same mould add to that existing bill.
        if (!dictionary.ContainsKey(electrodeInfoData.Attribute.Mould_ID))
        {
          ElectrodeMaterialBill materialBill = new ElectrodeMaterialBill();
          materialBill.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
          materialBill.CreateAt = DateTime.Now;
          materialBill.Mould_ID = electrodeInfoData.Attribute.Mould_ID;
          // The order number comes from the displayed part's journal identifier, so every bill
          // built in one call uses the same source part for it.
          materialBill.OrderNumber = LocalFileManager.GetElectrodeMaterialBillID(NXOpen.Session.GetSession().Parts.Display.JournalIdentifier);
          // Demand date is now plus the configured number of days; a setting of 7 gives one week
          // from the moment the bill is built.
          materialBill.DemandDate = new DateTime?(DateTime.Now.AddDays((double) ConfigData.Config.ElectrodeMaterialDemandDateDays));
          dictionary.Add(electrodeInfoData.Attribute.Mould_ID, materialBill);
        }
        ElectrodeMaterialBill electrodeMaterialBill = dictionary[electrodeInfoData.Attribute.Mould_ID];
        // Works on a copy, so the spec swap, the runner-wire count reset and the material mapping
        // do not touch the attribute held in electrodeInfoData.
        ElectrodeAttribute electrodeAttribute = ElectrodeMaterialList.CloneChangeMaterial_Spec(electrodeInfoData.Attribute);
        electrodeAttribute.Rough_Materials = MapMaterial(electrodeAttribute.Rough_Materials);
        electrodeAttribute.Semi_Finish_Materials = MapMaterial(electrodeAttribute.Semi_Finish_Materials);
        electrodeAttribute.Fine_Materials = MapMaterial(electrodeAttribute.Fine_Materials);
        electrodeAttribute.Materials = MapMaterial(electrodeAttribute.Materials);
        electrodeMaterialBill.ElectrodePropertys.Add(electrodeAttribute);
        if (electrodeInfoData.ElectrodeGraphic?.Picture != null)
          electrodeMaterialBill.Pictures.Add(electrodeInfoData.ElectrodeGraphic.Picture);
        ElectrodeMaterialBillList source = new ElectrodeMaterialBillList(electrodeAttribute);
        var cloned = CloneElectrodeMaterialBills(source);
        // An attribute with no rough, semi-finish or fine material makes
        // CloneElectrodeMaterialBills return an empty list, so the unsplit row is used instead;
        // either way each added row gets its weight first.
        if (cloned != null && cloned.Count > 0)
        {
          foreach (var item in cloned)
          {
            ElectrodeMaterialWeightCalculator.Calculate(item);
            electrodeMaterialBill.Electrodes.Add(item);
          }
        }
        else
        {
          ElectrodeMaterialWeightCalculator.Calculate(source);
          electrodeMaterialBill.Electrodes.Add(source);
        }
      }
      return dictionary;
    }

    /// <summary>
    /// Returns a copy of the attribute via ReflectionTool.Clone. When the length-before-width
    /// setting is on, it puts the larger of the first two spec values first: "30*50*20" becomes
    /// "50*30*20". Those two values are rounded by the "n0" format, while the third part keeps its
    /// original text. A spec that does not split into exactly three parts is left unchanged.
    /// </summary>
    public static ElectrodeAttribute CloneChangeMaterial_Spec(ElectrodeAttribute attribute)
    {
      ElectrodeAttribute target = null;
      ValvaNia.Utils.ReflectionTool.Clone<ElectrodeAttribute>(attribute, ref target);
      if (ConfigData.Config.DefaultElectrodeBaseConfig.IsMaterialLengthBeforWidth)
      {
        double length = 0.0;
        double width = 0.0;
        double height = 0.0;
        string[] specParts = target.Material_Spec.Split(new string[1]
        {
          "*"
        }, StringSplitOptions.RemoveEmptyEntries);
        if (specParts.Length == 3)
        {
          // A part that fails to parse stays 0, so "abc*40*10" becomes "40*0*10".
          double.TryParse(specParts[0], out length);
          double.TryParse(specParts[1], out width);
          double.TryParse(specParts[2], out height);
          double longSide = Math.Max(length, width);
          double shortSide = Math.Min(length, width);
          target.Material_Spec = string.Format("{0}*{1}*{2}", longSide.ToString("n0"), shortSide.ToString("n0"), specParts[2]);
        }
      }
      // Runner-wire electrodes keep only their fine count; their rough and semi-finish counts are
      // zeroed.
      if (target.Object_Type == ObjectTypeEnum.RunnerWire)
      {
        target.Rough_Count = 0;
        target.Semi_Finish_Count = 0;
      }
      return target;
    }

    /// <summary>
    /// Merges into target every stage whose material matches pattern. Rough is checked first and
    /// creates target from a clone of source. Semi-finish and fine create it only if it is still
    /// null, and then set Materials to their own material. Each stage that matches copies its
    /// count, material and gap onto the target.
    /// </summary>
    private static void CloneElectrodeMaterialBillList(
      ElectrodeMaterialBillList source,
      ref ElectrodeMaterialBillList target,
      string pattern)
    {
      if (Regex.IsMatch(source.Rough_Materials, pattern))
      {
        ValvaNia.Utils.ReflectionTool.Clone<ElectrodeMaterialBillList>(source, ref target);
        target.ResetMat();
        target.Rough_Count = source.Rough_Count;
        target.Rough_Materials = source.Rough_Materials;
        target.Rough_Gap = source.Rough_Gap;
        target.Materials = source.Rough_Materials;
      }
      if (Regex.IsMatch(source.Semi_Finish_Materials, pattern))
      {
        if (target == null)
        {
          ValvaNia.Utils.ReflectionTool.Clone<ElectrodeMaterialBillList>(source, ref target);
          target.ResetMat();
          target.Materials = source.Semi_Finish_Materials;
        }
        target.Semi_Finish_Count = source.Semi_Finish_Count;
        target.Semi_Finish_Materials = source.Semi_Finish_Materials;
        target.Semi_Finish_Gap = source.Semi_Finish_Gap;
      }
      if (!Regex.IsMatch(source.Fine_Materials, pattern))
        return;
      if (target == null)
      {
        ValvaNia.Utils.ReflectionTool.Clone<ElectrodeMaterialBillList>(source, ref target);
        target.ResetMat();
        target.Materials = source.Fine_Materials;
      }
      target.Fine_Count = source.Fine_Count;
      target.Fine_Materials = source.Fine_Materials;
      target.Fine_Gap = source.Fine_Gap;
    }

    /// <summary>
    /// Splits one row into rows keyed by material name, merging stages that share a material. For
    /// rough "CU", semi-finish "GP" and fine "CU" you get two rows: a CU row with the rough and
    /// fine counts and gaps, and a GP row with the semi-finish values. Materials on each row is the
    /// material of the first stage that created it.
    /// </summary>
    public static List<ElectrodeMaterialBillList> CloneElectrodeMaterialBills(
      ElectrodeMaterialBillList source)
    {
      Dictionary<string, ElectrodeMaterialBillList> dictionary = new Dictionary<string, ElectrodeMaterialBillList>();
      ElectrodeMaterialBillList target = null;
      if (!string.IsNullOrEmpty(source.Rough_Materials))
      {
        ValvaNia.Utils.ReflectionTool.Clone<ElectrodeMaterialBillList>(source, ref target);
        target.ResetMat();
        target.Rough_Count = source.Rough_Count;
        target.Rough_Materials = source.Rough_Materials;
        target.Rough_Gap = source.Rough_Gap;
        target.Materials = source.Rough_Materials;
        // Rough always creates the first entry, so it cannot collide with an existing key.
        dictionary.Add(source.Rough_Materials, target);
      }
      if (!string.IsNullOrEmpty(source.Semi_Finish_Materials))
      {
        if (!dictionary.ContainsKey(source.Semi_Finish_Materials))
        {
          // Clearing target keeps the row already stored for an earlier stage from being passed
          // into Clone as the ref target.
          target = null;
          ValvaNia.Utils.ReflectionTool.Clone<ElectrodeMaterialBillList>(source, ref target);
          target.ResetMat();
          target.Materials = source.Semi_Finish_Materials;
          dictionary.Add(source.Semi_Finish_Materials, target);
        }
        // The row is fetched again from the dictionary, so a stage whose material matches an
        // earlier stage fills in that earlier row rather than a new one.
        target = dictionary[source.Semi_Finish_Materials];
        target.Semi_Finish_Count = source.Semi_Finish_Count;
        target.Semi_Finish_Materials = source.Semi_Finish_Materials;
        target.Semi_Finish_Gap = source.Semi_Finish_Gap;
      }
      if (!string.IsNullOrEmpty(source.Fine_Materials))
      {
        if (!dictionary.ContainsKey(source.Fine_Materials))
        {
          target = null;
          ValvaNia.Utils.ReflectionTool.Clone<ElectrodeMaterialBillList>(source, ref target);
          target.ResetMat();
          target.Materials = source.Fine_Materials;
          dictionary.Add(source.Fine_Materials, target);
        }
        target = dictionary[source.Fine_Materials];
        target.Fine_Count = source.Fine_Count;
        target.Fine_Materials = source.Fine_Materials;
        target.Fine_Gap = source.Fine_Gap;
      }
      // Empty when all three stage materials are null or empty, which GetBill treats as "keep the
      // unsplit row".
      return Enumerable.ToList<ElectrodeMaterialBillList>(dictionary.Values);
    }

    /// <summary>
    /// Maps a material name through the configured list of "name=replacement" pairs separated by
    /// ';'. With "X1=CU;X2=GR", an input of " X2 " returns "GR". The first pair whose trimmed left
    /// side equals the trimmed input wins, and the comparison is case-sensitive. Pairs that do not
    /// split into exactly two non-empty parts are skipped, and an unmatched name comes back
    /// unchanged with no trim.
    /// </summary>
    private static string MapMaterial(string material)
    {
      if (string.IsNullOrEmpty(material))
        return material;
      string electrodeMaterialReg = ConfigData.Config.DefaultElectrodeBaseConfig.OtherElectrodeMaterialReg;
      if (string.IsNullOrEmpty(electrodeMaterialReg))
        return material;
      string[] mappings = electrodeMaterialReg.Split(new char[1]
      {
        ';'
      }, StringSplitOptions.RemoveEmptyEntries);
      foreach (string mapping in mappings)
      {
        string[] pair = mapping.Split(new char[1]
        {
          '='
        }, StringSplitOptions.RemoveEmptyEntries);
        if (pair.Length == 2 && pair[0].Trim() == material.Trim())
          return pair[1].Trim();
      }
      return material;
    }
  }
}
