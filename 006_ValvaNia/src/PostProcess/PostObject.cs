/*
 * Turns the program-group tree of an NX part's CAM setup into post-processing bills and table
 * rows. The PostPart constructor reads the part's bill attribute and resource id, optionally
 * captures the current NX selection, and finds the root program groups with GetBillRoot. It then
 * decides whether the part is an electrode and walks those groups in OrganizePartData. That walk
 * yields one PostBill per distinct bill name, a GroupPostNXObject per root group and a
 * PostNXObject per tool-path subgroup, whose NXObjects collect the subgroup's operations.
 * Selection, remarks, gouge-check results and resource names come from attributes stored on the
 * groups.
 */
using GalnoZo.Config;
using DormeTia;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Entity;
using ValvaNia.PostProcess.Entitys;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.CAM;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace ValvaNia.PostProcess
{
  /// <summary>
  /// Row for one tool-path subgroup: OrganizePartData fills NXObjects with the subgroup's
  /// operations and copies selection, gouge-check state and remarks from the bill and the
  /// subgroup's attributes.
  /// </summary>
  public class PostNXObject : NxSheetTableRowData
  {
    public bool HasGougeChecked { get; set; } = false;
    public bool GougeCheckPassed { get; set; } = true;
    public bool GougeCheckTrusted { get; set; } = false;
    public bool IsReferenceToolpath { get; set; } = false;
    public bool HoleWorking { get; set; } = false;
    public double MinToolLength { get; set; }
    public double ToolLengthAdded { get; set; }
    public string GougeCheckInfo { get; set; }
    public string GougeCheckFailedToolName { get; set; }
    public List<CAMObject> NXObjects { get; set; }
    public bool Updateed { get; set; }
    public CAMObject NXNcGroup { get; set; }
    public PostBill Owner { get; set; }
    public List<string> LocalNcFiles { get; set; }
    /// <summary>
    /// Owner is the bill that was current when the subgroup's first operation was read; both lists
    /// start empty.
    /// </summary>
    public PostNXObject(PostBill owner)
    {
      Owner = owner;
      this.NXObjects = new List<CAMObject>();
      this.LocalNcFiles = new List<string>();
    }
  }
  /// <summary>
  /// Row for one root program group; OrganizePartData sets its SerialNumber to 0 and appends its
  /// subgroup rows to PostNXObjects.
  /// </summary>
  [Obfuscation(Exclude = true)]
  public class GroupPostNXObject : NxSheetTableRowData
  {
    public bool Updateed { get; set; }
    public PostBillTypeEnum PostBillType { get; set; }
    public List<PostNXObject> PostNXObjects { get; set; }
    public CAMObject NXNcGroup { get; set; }
    public GroupPostNXObject() { PostNXObjects = new List<PostNXObject>(); }
  }

  /// <summary>
  /// Built once per part; all bills are produced inside the constructor, so PostBills is complete
  /// as soon as construction returns.
  /// </summary>
  public class PostPart
  {
    SystemConfig Config = ConfigData.Config;
    public Part OwnerPart { get; set; }
    public List<PostBill> PostBills { get; set; }
    public List<NCGroup> CurSelectGroups { get; set; }
    public bool IsElectorde { get; set; }
    public string ResId { get; set; }
    /// <summary>
    /// Groups returned by GetBillRoot; each one is the parent of at least one subgroup that holds
    /// operations directly.
    /// </summary>
    List<NCGroup> BillRootGroups;
    public DormeTia.ProgramBillAttribute ProgramAttribute { get; set; }
    /// <summary>
    /// 当前表模板配置（用于判定刀路搜索） G_Z01。
    /// </summary>
    public GalnoZo.Config.ProgramBillTemplateConfig Template { get; set; }

    /// <param name="respectNxSelection">
    /// G_Z01：true 仅在引导式读取路径下读取 NX 内部当前选中的刀组；
    /// 右键菜单路径必须传 false，否则会把右键报表无关的工序选择误判为
    /// "仅选中部分刀组输出"。
    /// </param>
    public PostPart(Part ownerPart, GalnoZo.Config.ProgramBillTemplateConfig template, bool respectNxSelection = true)
    {
      CurSelectGroups = respectNxSelection ? GetCurSelects() : new List<NCGroup>();
      ProgramAttribute = PropertyTool.GetProperty<ProgramBillAttribute>(ownerPart);
      OwnerPart = ownerPart;
      Template = template;
      // ResId is later compared with parent group names and with the owner-id attributes that
      // guard ResName and NCRemarks.
      ResId = ProgramAttribute.Electorde_ID;
      if (string.IsNullOrEmpty(ResId))
      {
        ResId = ownerPart.JournalIdentifier;
      }

      PostBills = new List<PostBill>();
      BillRootGroups = GetBillRoot(ownerPart);
      // With no root groups, PostBills stays empty and IsElectorde stays false.
      if (BillRootGroups.Count > 0)
      {
        // IsElectorde must be set before OrganizePartData, because GetNewGroupPost and the
        // bill-splitting rule read it.
        IsElectorde = CheckIsElectrode(BillRootGroups);
        OrganizePartData(BillRootGroups);
      }
    }

    /// <summary>
    /// 解析整个 Part 下的所有资源代号（去重、按首次出现顺序返回）；
    /// 其中程序由 NC_PROGRAM 下的刀组名和可选手动 ResName 决定。
    /// </summary>
    public static string GetResNamesForPart(Part ownerPart, GalnoZo.Config.ProgramBillTemplateConfig template)
    {
      if (ownerPart == null) return string.Empty;
      var attr = PropertyTool.GetProperty<ProgramBillAttribute>(ownerPart);
      string eid = ((DormeTia.ElectrodeAttribute)attr)?.Electorde_ID;
      if (string.IsNullOrEmpty(eid)) eid = ownerPart.JournalIdentifier;
      // GetBillRoot dereferences CAMSetup, so a part without a CAM setup returns the electrode id
      // or journal identifier instead.
      if (ownerPart.CAMSetup == null) return eid ?? string.Empty;

      var roots = GetBillRoot(ownerPart);
      var names = roots
        .Select(g => ResolveResName(g, eid, template))
        .Where(n => !string.IsNullOrEmpty(n))
        .Distinct()
        .ToList();
      // For example, roots "A_1" and "A_2" that both resolve to "X" give "X"; if no names resolve,
      // the resource id is returned.
      return names.Count > 0 ? string.Join(",", names) : (eid ?? string.Empty);
    }

    void OrganizePartData(List<NCGroup> ncGroups)
    {
      // Serial numbers run across the whole part, starting at 1, and only subgroup rows consume
      // them.
      int serialNumber = 1;
      PostBill postBill = null;

      var billNames = new Dictionary<string, PostBill>();
      // The MCS of the current bill; it is reset after each root group, so every root group starts
      // a fresh bill.
      OrientGeometry postMCS = null;
      foreach (var groupChild in ncGroups)
      {
        var postGroupName = groupChild.Name;
        var groupPostNXObject = GetNewGroupPost(postGroupName);
        groupPostNXObject.NXNcGroup = groupChild;
        foreach (var memberChild in groupChild.GetMembers())
        {
          if (!(memberChild is NCGroup)) continue;// 跳过非NCGroup类型
          var ncSubGroup = (NCGroup)memberChild;
          PostNXObject postNXObject = null;
          foreach (var ncGroupMemberChild in ncSubGroup.GetMembers())
          {
            var operation = ncGroupMemberChild as Operation;//获取ncGroup的操作
            if (operation == null) continue;
            var orientGeometry = GetOrientGeometry(operation);// 获取操作的工件坐标系
            if (orientGeometry == null) continue;
            // A bill is started when no MCS is current yet, or, for non-electrode parts, when an
            // operation's MCS differs from the previous one; electrode parts start one bill per
            // root group regardless of MCS.
            if (postMCS != orientGeometry && IsElectorde == false || postMCS == null)
            {
              postMCS = orientGeometry;
              postBill = new PostBill(this, this.ProgramAttribute, IsElectorde);
              bool selected = false;
              if (IsElectorde)
              {
                if (CurSelectGroups.Count > 0)
                {
                  // With an NX selection, an electrode group counts only if it or one of its
                  // ancestors was selected; with no selection every group counts.
                  selected = IsGroupOrAncestorSelected(groupChild, CurSelectGroups);
                }
                else
                {
                  selected = true;
                }
              }
              else
              {
                var parentName = groupChild.GetParent().Name;
                bool autoReference = Template != null && Template.AutoProgramGroup;
                bool excludeReferenceCandidate = false;
                if (autoReference)
                {
                  if (!string.IsNullOrEmpty(Template?.ReferenceToolpathExcludePattern))
                  {
                    excludeReferenceCandidate = System.Text.RegularExpressions.Regex.IsMatch(groupChild.Name, Template.ReferenceToolpathExcludePattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                  }
                  else
                  {
                    // With automatic program grouping on and no exclude pattern, every group is a
                    // reference candidate and so is selected.
                    excludeReferenceCandidate = true;
                  }
                }
                // The parent-name check ignores case, so a root group under a parent named like
                // ResId is selected whatever the casing.
                selected = (parentName.ToUpper() == ResId.ToUpper()
                  || CurSelectGroups.Contains(groupChild) || autoReference && excludeReferenceCandidate);
              }
              postBill.Selected = selected;
              //workpiece remark
              ReadWorkpieceRemark(groupChild, postBill);

              SetMCS(postMCS, postBill);
              if (IsElectorde)
              {
                // Electrode root groups sitting directly under NC_PROGRAM share the bill name
                // ResId, while deeper ones share their parent's name, so several root groups merge
                // into one bill through billNames.
                if (groupChild.GetParent().Name == "NC_PROGRAM")
                {
                  postBill.BillName = ResId;
                }
                else
                {
                  postBill.BillName = groupChild.GetParent().Name;
                }
              }
              else
              {
                postBill.BillName = groupChild.Name;
                // A trailing number in the group name, such as "_3", pins the bill to layer 3; -1
                // leaves TargetLayer untouched.
                var layerNum = ParseLayerNumberFromGroupName(groupChild.Name);
                if (layerNum > 0) postBill.TargetLayer = layerNum;
              }
              // ResName and NCRemarks are read only when a bill name is first seen; NCRemarks is
              // taken only when its owner id equals ResId.
              if (!billNames.ContainsKey(postBill.BillName))
              {
                postBill.ResName = ResolveResName(groupChild, ResId, Template);
                var ncRemarks = PropertyTool.GetAttribute(groupChild, "NCRemarks");
                var ncRemarksOwnerId = PropertyTool.GetAttribute(groupChild, "NCRemarksOwnerId");
                if (ncRemarks != null && ncRemarksOwnerId != null && ncRemarksOwnerId.ToString() == ResId)
                {
                  postBill.NCRemarks = ncRemarks.ToString();
                }
                billNames.Add(postBill.BillName, postBill);
                PostBills.Add(postBill);
              }
              else
              {
                // The bill just created is dropped and the existing one is reused, so the existing
                // bill keeps its first MCS and workpiece remark.
                postBill = billNames[postBill.BillName];
                //写在这里 保证选择任一文件 读取输出都将这个文件选择上
                if (selected && !postBill.Selected)
                {
                  postBill.Selected = true;
                }
              }
              // Selected is overwritten each time a bill starts within this root group, so the
              // last bill's selection wins.
              groupPostNXObject.SerialNumber = 0;
              groupPostNXObject.Selected = selected;
              // Several MCS changes inside one root group can map to the same bill, so the group
              // row is added only once.
              if (!postBill.GroupPostNXObjects.Contains(groupPostNXObject))
              {
                postBill.GroupPostNXObjects.Add(groupPostNXObject);
              }
            }
            if (postNXObject == null)
            {
              postNXObject = new PostNXObject(postBill);
              postNXObject.SerialNumber = serialNumber;
              postNXObject.ProgramGroupName = memberChild.Name;
              postNXObject.NXNcGroup = ncSubGroup;
              // The subgroup row takes the selection of the bill that is current when its first
              // operation is read.
              postNXObject.Selected = postBill.Selected;
              var gougeTrusted = PropertyTool.GetAttribute(ncSubGroup, "GougeCheckTrusted");
              // Only a stored bool true marks the result as trusted; a missing or non-bool
              // attribute leaves it false.
              postNXObject.GougeCheckTrusted = gougeTrusted is bool && (bool)gougeTrusted;
              // 从 NX 属性读取 GougeCheck 状态（仅在已校验时读取）
              var hasChecked = PropertyTool.GetAttribute(ncSubGroup, "HasGougeChecked");
              if (hasChecked != null)
              {
                // The mere presence of HasGougeChecked marks the subgroup as checked, and a
                // non-bool value also counts as checked.
                postNXObject.HasGougeChecked = !(hasChecked is bool) || (bool)hasChecked;
                var passed = PropertyTool.GetAttribute(ncSubGroup, "GougeCheckPassed");
                postNXObject.GougeCheckPassed = passed != null && (bool)passed;
                var info = PropertyTool.GetAttribute(ncSubGroup, "GougeCheckInfo");
                postNXObject.GougeCheckInfo = info != null ? info.ToString() : null;
                var toolName = PropertyTool.GetAttribute(ncSubGroup, "GougeCheckFailedToolName");
                postNXObject.GougeCheckFailedToolName = toolName != null ? toolName.ToString() : null;
              }
              var remark = PropertyTool.GetAttribute(ncSubGroup, "Remarks");
              if (remark != null)
              {
                postNXObject.Remarks = remark.ToString();
              }
              else
              {
                postNXObject.Remarks = PropertyTool.GetAttribute(ncSubGroup, "Remarks") as string;
              }
              if (IsElectorde)
              {
                // The program type is the last character of the root group name, e.g. "E01R" gives
                // "R"; GetNewGroupPost uses the same character.
                postNXObject.ProgramType = postGroupName.Substring(postGroupName.Length - 1, 1);
              }
              else
              {
                postNXObject.ProgramType = "Steel";
              }
              groupPostNXObject.PostNXObjects.Add(postNXObject);
              serialNumber++;
            }
            // Operations without an MCS were skipped above, so a subgroup whose operations all
            // lack one gets no row.
            postNXObject.NXObjects.Add(ncGroupMemberChild);
          }
          // Reset so the next subgroup starts its own row even when it stays on the same bill.
          postNXObject = null;
        }
        postMCS = null;
      }
      Debug.WriteLine("");
    }
    /// <summary>
    /// 资源代号解析
    /// </summary>
    static string ResolveResName(NCGroup programGroup, string resId, GalnoZo.Config.ProgramBillTemplateConfig template)
    {
      var manual = PropertyTool.GetAttribute(programGroup, "ResName");
      var resOwner = PropertyTool.GetAttribute(programGroup, "ResNameOwnerId");
      // A manual ResName counts only when ResNameOwnerId equals resId, so a value written under
      // another resource id is ignored.
      string manualStr = (manual != null && resOwner != null && resOwner.ToString() == resId) ? manual.ToString() : null;
      // ResName 与 ResourceId 相同或为空时，回退到刀组名
      var autoName = programGroup.Name;
      // A manual name equal to the resource id or to the group name falls through to the mapping
      // table.
      if (!string.IsNullOrEmpty(manualStr) && manualStr != resId && manualStr != autoName) return manualStr;
      if (template?.ProgramGroupNameMappings == null) return autoName;
      // The first mapping whose label matches decides: its Remark if set, otherwise the group
      // name; e.g. label "_R$" with Remark "Rough" turns "P1_R" into "Rough".
      foreach (var map in template.ProgramGroupNameMappings)
      {
        if (string.IsNullOrEmpty(map.MatchLabel)) continue;
        bool matched = false;
        try
        {
          matched = Regex.IsMatch(programGroup.Name, map.MatchLabel, RegexOptions.IgnoreCase);
        }
        catch (Exception)
        {
          // When the label cannot be used as a regex, a case-insensitive substring test is used
          // instead.
          matched = programGroup.Name.IndexOf(map.MatchLabel, StringComparison.OrdinalIgnoreCase) >= 0;
        }
        if (matched)
        {
          if (!string.IsNullOrEmpty(map.Remark))
          {
            return map.Remark;
          }
          break;
        }
      }
      return autoName;
    }

    private GroupPostNXObject GetNewGroupPost(string TypeName)
    {
      var groupPostNXObject = new GroupPostNXObject();
      groupPostNXObject.ProgramGroupName = TypeName;
      // Electrode rows default to CU and switch to GR when the material for the stage named by the
      // last character (R rough, S semi-finish, F fine) passes CheckElectrodeGR; non-electrode
      // rows keep the enum's default value.
      if (IsElectorde == true)
      {
        string programType = TypeName.Substring(TypeName.Length - 1, 1);
        groupPostNXObject.PostBillType = PostBillTypeEnum.CU;
        switch (programType)
        {
          case "R":
            if (ElectrodeBase.CreateElectrodeBase.CheckElectrodeGR(ProgramAttribute.Rough_Materials))
            {
              groupPostNXObject.PostBillType = PostBillTypeEnum.GR;
            }
            break;
          case "S":
            if (ElectrodeBase.CreateElectrodeBase.CheckElectrodeGR(ProgramAttribute.Semi_Finish_Materials))
            {
              groupPostNXObject.PostBillType = PostBillTypeEnum.GR;
            }
            break;
          case "F":
            if (ElectrodeBase.CreateElectrodeBase.CheckElectrodeGR(ProgramAttribute.Fine_Materials))
            {
              groupPostNXObject.PostBillType = PostBillTypeEnum.GR;
            }
            break;
          default:
            break;
        }
      }
      return groupPostNXObject;
    }
    bool CheckIsElectrode(List<NCGroup> ncGroups)
    {
      if (string.IsNullOrEmpty(Template.ElectrodeProgramNameSuffix.Trim()))
      {
        return false;
      }
      else
      {
        // Suffixes are separated by commas or semicolons; every root group has to end with one of
        // them.
        var suffixs = Template.ElectrodeProgramNameSuffix.Split(new[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries);
        int okCount = 0;
        foreach (var item in ncGroups)
        {
          foreach (var suffix in suffixs)
          {
            string lastChar = item.Name.Substring(item.Name.Length - suffix.Length, suffix.Length);
            if (lastChar == suffix)
            {
              okCount++;
            }
          }
        }
        // For example, suffixes "R,S,F" with groups "A_R" and "A_F" give 2 matches for 2 groups,
        // so the part is treated as an electrode.
        return ncGroups.Count == okCount;
      }
    }

    /// <summary>
    /// 获取当前界面选择的刀组（用于引导式读取）。
    /// </summary>
    List<NCGroup> GetCurSelects()
    {
      var ncGroups = new List<NCGroup>();
      // Only selected NCGroup objects are kept; selected operations and other objects are dropped.
      int selectCount = UI.GetUI().SelectionManager.GetNumSelectedObjects();
      if (selectCount > 0)
      {
        for (int i = 0; i < selectCount; i++)
        {
          var selected = UI.GetUI().SelectionManager.GetSelectedTaggedObject(i);
          if (selected is NCGroup)
          {
            var group = (NCGroup)selected;
            ncGroups.Add(group);
          }
        }
      }
      return ncGroups;
    }

    /// <summary>
    /// Only groups whose parent is NC_PROGRAM start a search; the search goes at most three group
    /// levels below them.
    /// </summary>
    static List<NCGroup> GetBillRoot(Part part)
    {

      var ncGroups = new List<NCGroup>();
      var members = part.CAMSetup.CAMGroupCollection.ToArray();
      foreach (var item in members)
      {
        // If a child of this group holds an operation directly, the group itself is the root and
        // its other children are not searched.
        if (item.GetParent() != null && item.GetParent().Name == "NC_PROGRAM")//有些程序只在地下一层 有刀片直接插在NC_PROGRAM 这种算一个确定
        {
          bool rootAdded = false;
          foreach (var level1Child in item.GetMembers())
          {
            if (level1Child is NCGroup)
            {
              var level2Group = (NCGroup)level1Child;
              bool level2Added = false;
              foreach (var level2Child in level2Group.GetMembers())
              {
                if (level2Child is Operation)
                {
                  Debug.Write("");
                  ncGroups.Add(item);
                  rootAdded = true;
                  break;
                }
                else if (level2Child is NCGroup)
                {
                  var level3Group = (NCGroup)level2Child;
                  foreach (var level3Child in level3Group.GetMembers())
                  {
                    if (level3Child is Operation)
                    {
                      // Operations two levels down make the intermediate child the root instead,
                      // and searching continues with the next first-level child.
                      ncGroups.Add(level2Group);
                      level2Added = true;
                      break;
                    }
                    else if (level3Child is NCGroup)
                    {
                      var level4Group = (NCGroup)level3Child;
                      bool level3Added = false;
                      foreach (var level4Child in level4Group.GetMembers())
                      {
                        if (level4Child is Operation)
                        {
                          // Operations three levels down make the third-level group the root.
                          ncGroups.Add(level3Group);
                          level3Added = true;
                          break;
                        }
                      }
                      if (level3Added) break;
                    }
                  }
                  if (level2Added) break;
                }
              }
            }
            if (rootAdded) break;
          }
        }
      }
      return ncGroups;
    }

    private void SetMCS(OrientGeometry orientGeometry, PostBill postMCS)
    {
      if (orientGeometry != null)
      {
        // The builder comes from the current work part's CAM setup, not from OwnerPart; its origin
        // and orientation are copied into a new CoordinateSystem on the bill.
        var builder = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.CreateMillOrientGeomBuilder(orientGeometry);
        postMCS.MCS = new CoordinateSystem(builder.Mcs.Origin, builder.Mcs.Orientation.Element);
        postMCS.MCSName = orientGeometry.Name;
      }
    }

    private void ReadWorkpieceRemark(NCGroup ncgroup, PostBill postBill)
    {
      var xtype = PropertyTool.GetAttribute(ncgroup, "WorkpieceSettingXType");
      var ytype = PropertyTool.GetAttribute(ncgroup, "WorkpieceSettingYType");
      var ztype = PropertyTool.GetAttribute(ncgroup, "WorkpieceSettingZType");
      // Each axis is written only when its attribute exists, so unset axes keep the bill's
      // defaults.
      if (xtype != null)
      {
        postBill.WorkpieceRemarkData.WorkpieceSettingXType = (WorkpieceSettingXYTypeEnum)xtype;
      }
      if (ytype != null)
      {
        postBill.WorkpieceRemarkData.WorkpieceSettingYType = (WorkpieceSettingXYTypeEnum)ytype;
      }
      if (ztype != null)
      {
        postBill.WorkpieceRemarkData.WorkpieceSettingZType = (WorkpieceSettingZTypeEnum)ztype;
      }
    }

    OrientGeometry GetOrientGeometry(Operation operation)
    {
      try
      {
        // The search starts at the operation's parent in the geometry view and climbs until it
        // reaches the MCS group.
        var curGroup = operation.GetParent(CAMSetup.View.Geometry);
        while (curGroup != null)
        {
          if (curGroup is OrientGeometry)
          {
            return (OrientGeometry)curGroup;
          }
          curGroup = curGroup.GetParent();
        }
      }
      catch (Exception)
      {
        // 树结构异常时返回 null
      }
      // A null result makes OrganizePartData skip the operation.
      return null;
    }

    /// <summary>
    /// 判断目标组或其父/祖父组是否被选中。
    /// NX 选择粒度可能是任意组级别，子刀组的父组被选中也应视为选中。
    /// </summary>
    private bool IsGroupOrAncestorSelected(NCGroup target, List<NCGroup> selectedGroups)
    {
      // Groups are matched by Tag, and the parent walk continues up to the root of the tree.
      if (target == null || selectedGroups == null || selectedGroups.Count == 0)
        return false;
      // 直接包含
      if (selectedGroups.Any(g => g != null && g.Tag == target.Tag))
        return true;
      // 父链包含
      try
      {
        var parent = target.GetParent();
        while (parent != null)
        {
          if (selectedGroups.Any(g => g != null && g.Tag == parent.Tag))
            return true;
          parent = parent.GetParent();
        }
      }
      catch (Exception)
      {
        // 树结构异常时退化到只匹配目标组本身
      }
      return false;
    }

    /// <summary>
    /// 从刀组名里解析层数（例如 FR-003A4_1 → 1, FR-003A4_10 → 10）。
    /// 解析失败返回 -1（表示不指定，由 PostBill 用文件名匹配）。
    /// </summary>
    private int ParseLayerNumberFromGroupName(string name)
    {
      if (string.IsNullOrWhiteSpace(name)) return -1;
      var m = System.Text.RegularExpressions.Regex.Match(name, @"\d+$");
      if (m.Success && int.TryParse(m.Value, out int n))
      {
        // Values outside 1 to 256 and digit runs too long for int both give -1, e.g. "FR_0" and
        // "FR_300".
        if (n > 0 && n <= 256) return n;
      }
      return -1;
    }
  }
}
