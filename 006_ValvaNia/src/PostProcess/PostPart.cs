/*
 * Builds post-processing bills from the CAM setup of one NX part. The constructor reads the part's
 * program-bill attribute, maps each orientation geometry (MCS) to the operations under it, and
 * finds the program groups under NC_PROGRAM that hold operations. It then decides whether every
 * group name ends in a configured electrode suffix. Next it walks each group's subgroups and
 * operations, opening a new PostBill when the operation's MCS changes (for electrodes, only once
 * per group), and wrapping subgroups as PostNXObjects inside GroupPostNXObjects. For electrodes,
 * all bills are finally merged into the first one.
 */
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.ElectrodeBase;
using NXOpen;
using NXOpen.CAM;
using NXOpen.Utilities;
using System.Collections.Generic;
using System.Diagnostics;
using ValvaNia.Utils;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// 对应着一个work part，work part中，有多个文件
    /// </summary>
    public class PostPart
    {
        /// <summary>
        /// Read once when the object is created; only CheckIsElectorde uses it, to get the
        /// electrode suffix list.
        /// </summary>
        SystemConfig _systemConfig = ConfigData.Config;

        /// <summary>
        /// Filled by GetResOperations before the groups are walked; GetOriGeom searches it to find
        /// the MCS of each operation.
        /// </summary>
        Dictionary<OrientGeometry, List<Operation>> _operationsData = null;

        List<NCGroup> _programGroups = null;

        public Part OwnerPart { get; set; }

        /// <summary>
        /// 按照材料的粗中精，分的工单再细分
        /// </summary>
        public List<PostBill> PostBills { get; set; }

        /// <summary>
        /// NC程式的组名，是否以数字+制令名字结尾
        /// </summary>
        public bool IsElectorde { get; set; }

        /// <summary>
        /// Derived in the constructor from the Electorde_ID attribute, or from the part's
        /// JournalIdentifier when that is empty. It is compared case-insensitively with a group's
        /// parent name to preselect bills, and it names electrode bills whose group sits directly
        /// under NC_PROGRAM.
        /// </summary>
        public string ResId { get; set; } = null;

        public ProgramBillAttribute ProgramAttribute { get; set; } = null;

        public PostPart(Part ownerPart)
        {
            // Read first because ResId is derived from it and CreateEntityModel reads its material
            // fields.
            ProgramAttribute = PropertyTool.GetProperty<ProgramBillAttribute>(ownerPart);
            this.OwnerPart = ownerPart;
            this.ResId = ProgramAttribute.Electorde_ID;
            if (string.IsNullOrEmpty(this.ResId))
            {
                this.ResId = ownerPart.JournalIdentifier;
            }
            this.PostBills = new List<PostBill>();
            // Must be filled before CreateGroupPostNxObject runs, because that method resolves
            // every operation's MCS through this map.
            this._operationsData = this.GetResOperations(this.OwnerPart);
            this._programGroups = this.FindAllElectrodeGroups(ownerPart);//包括电极，壳体等
            // When no group holds operations, PostBills stays empty and IsElectorde keeps its
            // default false.
            if (this._programGroups.Count > 0)
            {

                // Has to be set before CreateGroupPostNxObject, because both bill creation and
                // CreateEntityModel branch on it.
                this.IsElectorde = this.CheckIsElectorde(this._programGroups);
                this.CreateGroupPostNxObject(this._programGroups);
                if (this.IsElectorde)
                {
                    //电极，将所有工单归为一组
                    this.SetSameGroup();
                }
            }
        }

        /// <summary>
        /// 将PostBills里面的所有程式组，合并到第一个工单下
        /// </summary>
        private void SetSameGroup()
        {
            // The first bill becomes the target; each later bill's GroupPostNXObjects are appended
            // to it in list order. With zero or one bill nothing changes.
            PostBill New = null;
            List<PostBill> removePostBills = new List<PostBill>();
            foreach (var item in this.PostBills)
            {
                if(New==null)
                {
                    New = item;
                }
                else
                {
                    New.GroupPostNXObjects.AddRange(item.GroupPostNXObjects);
                    removePostBills.Add(item);
                }
            }
            // Removal runs in a separate loop because changing PostBills while the foreach above
            // enumerates it would throw InvalidOperationException.
            foreach (var item in removePostBills)
            {
                this.PostBills.Remove(item);
            }
        }

        /// <summary>
        /// 创建PostNxobject并分组
        /// </summary>
        private void CreateGroupPostNxObject(List<NCGroup> NCProgramGroups)
        {
            // Numbers PostNXObjects across all groups, starting at 1 and rising once per subgroup
            // that yields one; group rows get 0 instead.
            int serial = 1;
            PostBill postBill = null;
            // Keys bills by BillName so that only the first bill with a given name is added to
            // PostBills and receives the group row.
            Dictionary<string, PostBill> billMapData = new Dictionary<string, PostBill>();
            OrientGeometry preoriGeom = null;
            foreach (var item in NCProgramGroups)
            {
                string groupName = item.Name;
                // The group row is created for every group, but it is attached to a bill only when
                // a newly named bill is registered below.
                GroupPostNXObject Model = this.CreateEntityModel(groupName);
                Model.NXNcGroup = item;
                foreach (NCGroup group in item.GetMembers())
                {
                    PostNXObject postNXObject = null;
                    foreach (Operation element in group.GetMembers())
                    {
                        OrientGeometry oriGeom = GetOriGeom(element);
                        // Operations not under any OrientGeometry (or not directly under one of
                        // its FeatureGeometry children) are skipped and create neither a bill nor
                        // a PostNXObject.
                        if (oriGeom == null) continue;

                        #region 创建工单
                        // Parsed as (MCS changed AND not electrode) OR first MCS in this group.
                        // Non-electrode example: a group whose operations sit under MCS1, MCS1,
                        // MCS2 gets a bill at the first and third operation. Electrode example:
                        // the same sequence gets one bill, because preoriGeom is only null at the
                        // group's first such operation.
                        if ((preoriGeom != oriGeom) && (!this.IsElectorde) || preoriGeom == null)
                        {
                            //组坐标系，与上一个组坐标系不同，需要重新生成新工单。如果是电极，另行设置
                            preoriGeom = oriGeom;
                            postBill = new PostBill(ProgramAttribute,IsElectorde);
                            string parentName = item.GetParent().Name;
                            // A match marks the bill Selected, and that flag is then copied to the
                            // group row and to each PostNXObject made under the bill.
                            if(parentName.ToUpper()==this.ResId.ToUpper())
                            {
                                postBill.Selected = true;
                            }
                            // Workpiece zero types are read from the top program group (item), not
                            // from the subgroup being walked.
                            this.SetWorkpieceTypeEnum(item, postBill);
                            //创建坐标系
                            this.CreateCoordinate(oriGeom, postBill);
                            if (this.IsElectorde)
                            {
                                var name = item.GetParent().Name;
                                // An electrode group directly under NC_PROGRAM takes ResId as its
                                // bill name; a deeper group takes the name of its parent group, so
                                // sibling groups share one bill.
                                if (name == "NC_PROGRAM")
                                {
                                    postBill.BillName = this.ResId;
                                }
                                else
                                {
                                    postBill.BillName = item.GetParent().Name;
                                }
                            }
                            else
                            {
                                postBill.BillName = item.Name;
                            }
                            // When a bill of the same name already exists, this new bill is not
                            // registered, yet postBill still refers to it and becomes the Owner of
                            // the PostNXObjects that follow.
                            if (!billMapData.ContainsKey(postBill.BillName))
                            {
                                billMapData.Add(postBill.BillName, postBill);
                                this.PostBills.Add(postBill);
                                Model.SerialNumber = 0;
                                Model.Selected = postBill.Selected;
                                postBill.GroupPostNXObjects.Add(Model);
                            }
                        }
                        #endregion
                        // One PostNXObject per subgroup, made at the first operation that has an
                        // MCS; later operations of the same subgroup are only appended to it.
                        if (postNXObject == null)
                        {
                            postNXObject = new PostNXObject(postBill);
                            postNXObject.SerialNumber = serial;
                            postNXObject.ProgramGroupName = group.Name;
                            postNXObject.NXNcGroup = group;
                            postNXObject.Selected = postBill.Selected;
                            postNXObject.Remarks = PropertyTool.GetAttribute(group, "Remarks") as string;
                            if (this.IsElectorde)
                            {
                                // For electrodes the type is the last character of the top group
                                // name, e.g. a group ending in "F" gives "F".
                                postNXObject.ProgramType = groupName.Substring(groupName.Length - 1, 1);
                            }
                            else
                            {
                                postNXObject.ProgramType = "Steel";
                            }
                            Model.PostNXObjects.Add(postNXObject);
                            serial++;
                        }
                        postNXObject.NXObjects.Add(element);
                    }
                    // Reset so the next subgroup gets its own PostNXObject even when it stays on
                    // the same bill.
                    postNXObject = null;
                }
                // Reset so each top group starts with a fresh bill through the preoriGeom == null
                // branch.
                preoriGeom = null;
            }
            Debug.WriteLine("");
        }

        /// <summary>
        /// 生成实体里面，程式基本组的数据模型（Program tree data structure).
        /// </summary>
        /// <param name="groupName">程式序号分组，如R005，F105（External), 或R250_BUFF(Internal)</param>
        /// <returns></returns>
        private GroupPostNXObject CreateEntityModel(string groupName)
        {
            GroupPostNXObject programData = new GroupPostNXObject();
            programData.ProgramGroupName = groupName;
            // For electrodes the row name is reduced to the last character of the group name.
            // PostBillType defaults to CU and becomes GR only when CheckElectrodeGR accepts the
            // material for R (rough), S (semi-finish) or F (fine); any other letter keeps CU.
            // Non-electrode rows keep the full name and the enum's default type.
            if (this.IsElectorde)
            {
                string type = groupName.Substring(groupName.Length - 1, 1);
                programData.ProgramGroupName = type;
                programData.PostBillType = PostBillTypeEnum.CU;
                switch (type)
                {
                    case "R":
                        if (CreateElectrodeBase.CheckElectrodeGR(ProgramAttribute.Rough_Materials))
                        {
                            programData.PostBillType = PostBillTypeEnum.GR;
                        }
                        break;
                    case "S":
                        if (CreateElectrodeBase.CheckElectrodeGR(ProgramAttribute.Semi_Finish_Materials))
                        {
                            programData.PostBillType = PostBillTypeEnum.GR;
                        }
                        break;
                    case "F":
                        if (CreateElectrodeBase.CheckElectrodeGR(ProgramAttribute.Fine_Materials))
                        {
                            programData.PostBillType = PostBillTypeEnum.GR;
                        }
                        break;
                }

            }
            return programData;
        }

        /// <summary>
        /// 检查是电极，还是非电极
        /// </summary>
        /// <returns></returns>
        private bool CheckIsElectorde(List<NCGroup> NCProgramGroups)
        {
            // A configured suffix list that is empty or only whitespace means no part is treated
            // as an electrode.
            if (string.IsNullOrEmpty(this._systemConfig.DefaultProgramBillTemplate.ElectrodeProgramNameSuffix.Trim())) return false;
            // Suffixes are separated by commas or semicolons, and empty entries are dropped.
            string[] all = this._systemConfig.DefaultProgramBillTemplate.ElectrodeProgramNameSuffix.Split(new string[] { ",", ";" }, System.StringSplitOptions.RemoveEmptyEntries);
            // Counts one hit for each suffix that a group name ends with. The result is true when
            // the hits equal the number of groups, e.g. suffixes "R,S,F" and groups "A1R" and
            // "A1F" give 2 hits for 2 groups.
            int containNumber = 0;
            foreach (var nc in NCProgramGroups)
            {
                foreach (var item in all)
                {
                    if (nc.Name.Length < item.Length) continue;
                    var value = nc.Name.Substring(nc.Name.Length - item.Length, item.Length);
                    if (value == item)
                    {
                        containNumber++;
                    }
                }
            }
            if (NCProgramGroups.Count == containNumber)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 找到直接位于program下的，带加工组的程式
        /// </summary>
        /// <returns></returns>
        private List<NCGroup> FindAllElectrodeGroups(Part part)
        {
            // Returns the group that sits two levels above the operations, so callers can treat
            // each result as program group, then subgroup, then operation. Examples:
            // NC_PROGRAM/A/A1/op yields A; NC_PROGRAM/A/A1/A11/op yields A1;
            // NC_PROGRAM/A/A1/A11/A111/op yields A11. Only groups whose parent is named NC_PROGRAM
            // start a search.
            List<NCGroup> resultGroups = new List<NCGroup>();
            var groups = part.CAMSetup.CAMGroupCollection.ToArray();
            foreach (NCGroup group in groups)
            {
                if (group.GetParent() == null) continue;
                if (group.GetParent().Name != "NC_PROGRAM") continue;
                //程序一定在NC_PROGRAM组下
                bool addedTop = false;
                foreach (var group1 in group.GetMembers())
                {
                    if (group1 is NCGroup)
                    {
                        NCGroup ncgroup1 = (NCGroup)group1;
                        bool addedChild = false;
                        foreach (var group2 in ncgroup1.GetMembers())
                        {
                            if (group2 is Operation)
                            {
                                Debug.Write("");
                                // The first operation found two levels down adds the top group
                                // once, and addedTop then ends the scan of its remaining members.
                                resultGroups.Add(group);
                                addedTop = true;
                                break;
                            }
                            if (group2 is NCGroup)
                            {
                                NCGroup ncgroup2 = (NCGroup)group2;
                                foreach (var group3 in ncgroup2.GetMembers())
                                {
                                    if (group3 is Operation)
                                    {
                                        // Adds A1-type groups at most once: addedChild stops the
                                        // scan of that child's other members.
                                        resultGroups.Add(ncgroup1);
                                        addedChild = true;
                                        break;
                                    }
                                    if (group3 is NCGroup)
                                    {
                                        NCGroup ncgroup3 = (NCGroup)group3;
                                        bool addedGrandChild = false;
                                        foreach (var group4 in ncgroup3.GetMembers())
                                        {
                                            if (group4 is Operation)
                                            {
                                                resultGroups.Add(ncgroup2);
                                                addedGrandChild = true;
                                                break;
                                            }
                                        }
                                        // This only leaves the loop over ncgroup2's members; the
                                        // loop over ncgroup1's members keeps going, so several
                                        // grandchild groups can each be added.
                                        if (addedGrandChild) break;
                                    }
                                }
                                if (addedChild) break;
                            }
                        }
                        if (addedTop) break;
                    }
                }
            }
            return resultGroups;
        }

        /// <summary>
        /// 坐标系跟soft part上的坐标系进行映射
        /// </summary>
        private void CreateCoordinate(OrientGeometry oriGeom, PostBill postBill)
        {
            if (oriGeom != null)
            {
                // The builder is created from the session's current work part, not from OwnerPart;
                // the bill gets the MCS origin and orientation matrix, plus the geometry name.
                MillOrientGeomBuilder builder = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.CreateMillOrientGeomBuilder(oriGeom);
                postBill.MCS = new CoordinateSystem(builder.Mcs.Origin, builder.Mcs.Orientation.Element);
                postBill.MCSName = oriGeom.Name;
            }
        }

        #region private methods
        /// <summary>
        /// 设置工作件X、Y、Z轴的零点位置
        /// </summary>
        private void SetWorkpieceTypeEnum(NCGroup NCGroup, PostBill postBill)
        {
            // Each axis attribute that is present is cast directly to its enum and stored on the
            // bill; a missing attribute (null) leaves the bill's existing value.
            object workpieceSettingXType = PropertyTool.GetAttribute(NCGroup, "WorkpieceSettingXType");
            object workpieceSettingYType = PropertyTool.GetAttribute(NCGroup, "WorkpieceSettingYType");
            object workpieceSettingZType = PropertyTool.GetAttribute(NCGroup, "WorkpieceSettingZType");
            if (workpieceSettingXType != null)
            {
                postBill.WorkpieceRemarkData.WorkpieceSettingXType = (WorkpieceSettingXYTypeEnum)workpieceSettingXType;
            }
            if (workpieceSettingYType != null)
            {
                postBill.WorkpieceRemarkData.WorkpieceSettingYType = (WorkpieceSettingXYTypeEnum)workpieceSettingYType;
            }
            if (workpieceSettingZType != null)
            {
                postBill.WorkpieceRemarkData.WorkpieceSettingZType = (WorkpieceSettingZTypeEnum)workpieceSettingZType;
            }
        }

        /// <summary>
        /// 获取操作下的坐标系
        /// </summary>
        /// <param name="ope"></param>
        /// <returns></returns>
        private OrientGeometry GetOriGeom(Operation ope)
        {
            // Linear search over every MCS list; returns the first key whose list holds the
            // operation, or null when none does.
            foreach (var item in this._operationsData)
            {
                foreach (var opes in item.Value)
                {
                    if (opes == ope)
                    {
                        return item.Key;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取与加工相应的坐标系，和数控程序。
        /// </summary>
        /// <returns>坐标系对象----所属的数控程序名</returns>
        private Dictionary<OrientGeometry, List<Operation>> GetResOperations(Part ownerPart)
        {
            // With no CAM setup the map stays null.
            if (ownerPart.CAMSetup == null) return null;
            Dictionary<OrientGeometry, List<Operation>> resultData = new Dictionary<OrientGeometry, List<Operation>>();
            var camGroups = ownerPart.CAMSetup.CAMGroupCollection.ToArray();
            foreach (NCGroup group1 in camGroups)
            {
                // Compares exact runtime types, so only groups that are exactly OrientGeometry
                // become keys.
                if (group1.GetType() == typeof(OrientGeometry))
                {
                    OrientGeometry group1Tmp = (OrientGeometry)group1;
                    resultData.Add(group1Tmp, new List<Operation>());
                    var members = ((NCGroup)group1Tmp).GetMembers();
                    foreach (var member in members)
                    {
                        // Only operations directly under the MCS, or directly under a
                        // FeatureGeometry child of it, are recorded; deeper nesting is not
                        // searched.
                        if (member.GetType() == typeof(FeatureGeometry))
                        {
                            FeatureGeometry featureGeometry = (FeatureGeometry)member;
                            var featureMembers = ((NCGroup)featureGeometry).GetMembers();
                            foreach (var fea in featureMembers)
                            {
                                if (fea is Operation)
                                {
                                    resultData[group1Tmp].Add((Operation)fea);//坐标系下，打孔组群
                                }
                            }
                        }
                        else if (member is Operation)
                        {
                            resultData[group1Tmp].Add((Operation)member);//坐标系下，操作
                        }
                    }
                }
            }
            return resultData;
        }
        #endregion
    }
}
