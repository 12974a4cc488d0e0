/*
 * Handles every value change and button press of the electrode programming dialog by comparing the
 * changed block with each known control and running the matching branch. The branches share the
 * working scheme (its CurrentScheme items and DisplayStepGroups), the electrode program object,
 * and the tree managers. The largest branch, Apply, has two modes. The first time, it builds NX
 * operations from the scheme. After that, it renumbers the rough sub-groups and their operations,
 * rebuilds a sibling "-F" group from copies of them, and generates tool paths for every operation.
 * The material, machine-type and stage toggles pick a tool library; the sync button pushes cutting
 * values from that library into the existing operations. Every branch except Hide and the early
 * returns ends with a check that the electrode ID field is not empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GalnoZo.CAM;
using GalnoZo.Config;
using GalnoZo.Utils;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialog : DialogBase
    {
        /// <summary>
        /// Runs once per BlockStyler change. Only the first matching block's branch runs, because
        /// the tests form one if/else-if chain. Any exception thrown inside a branch reaches the
        /// outer catch, which shows the full exception text; the callback then still returns 0. The
        /// only -1 return comes from Auto when the configured scheme is missing.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            // Declared at method scope but assigned only in the second mode of Apply, where it
            // becomes the prefix of every rough, finish and operation name that branch builds.
            string electrodeIdStr;
            try
            {
                // Analyze is started directly; it touches none of the scheme state handled here.
                if (block == buttonAnalyze) Analyze();
                else if (block == buttonAuto)
                {
                    // Finds the manufacturing scheme whose Name equals the configured AutoScheme.
                    // If several schemes share that name, FirstOrDefault takes the first in list
                    // order; if none does, the result is null.
                    ManufacturingScheme schemeData = camConfig.ManufacturingSchemes
                    .FirstOrDefault(a => a.Name == ConfigData.Config.DefaultElectrodeProgramTemplate.AutoScheme);
                    // Without a matching scheme there is nothing to build the items from, so the
                    // branch shows an error and returns -1 before touching the working scheme.
                    if (schemeData == null)
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Error, NXMessageBox.DialogType.Error, ElectrodeProgramRes.AutoSchemeNotFound);
                        return -1;
                    }
                    // Auto fills the scheme only while CurrentScheme is empty. A second press
                    // after items exist, from Auto or from step buttons, leaves the items and the
                    // preview as they are.
                    if (_workingScheme.CurrentScheme.Count == 0)
                    {
                        // The library is written both to the program and to the working scheme
                        // before Init, because Init receives the scheme's ToolLibrary and resolves
                        // the items' tools from it.
                        _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                        _workingScheme.ToolLibrary = enumToolLibrary.ValueAsString;
                        _workingScheme.CurrentScheme = OperationItemData.Init(schemeData, _workingScheme.ToolLibrary);
                        // Builds one StepGroup per distinct OperationStep. LINQ GroupBy keeps the
                        // order in which each key first appears, so items with steps [Roughing,
                        // Finishing, Roughing] give two groups: Roughing holding items 1 and 3,
                        // then Finishing holding item 2.
                        _workingScheme.DisplayStepGroups = _workingScheme.CurrentScheme
                            .GroupBy(item => item.OperationStep)
                            .Select(group => new StepGroup(group.Key, group.ToList()))
                            .ToList();
                        // The preview is built from the freshly grouped scheme, so the grouping
                        // above must come first.
                        _electrodeProgram.CreatePreviewOperation(_workingScheme);
                        // Apply and Add Group become usable only once a scheme exists to apply or
                        // extend.
                        buttonApply.Enable = true;
                        buttonAddGroup.Enable = true;
                        // The tree is refreshed before the scanning height sync, so the sync can
                        // find the top rough item among the refreshed nodes.
                        RefreshNodeShow();
                        SyncScanningHeightFromTopRough();
                    }
                }
                else if (block == enumToolLibrary) { _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString; _workingScheme.ToolLibrary = enumToolLibrary.ValueAsString; }
                else if (block == stringSparkGap) { }
                else if (block == buttonPrevious) { _electrodeProgram.GetPreviousElectrode(); displays = _electrodeProgram.GetElectrodeDisplays(); treeWorkpieceManager.RefreshNode(true); treeTemplateManager.ClearNode(); }
                else if (block == buttonNext) { _electrodeProgram.GetNextElectrode(); displays = _electrodeProgram.GetElectrodeDisplays(); treeWorkpieceManager.RefreshNode(true); treeTemplateManager.ClearNode(); }
                else if (block == buttonApply)
                {
                    // The step-adding and analysis buttons are switched off before any operation
                    // is created, so the scheme cannot be changed while it is turned into NX
                    // operations.
                    buttonAnalyze.Enable = buttonAuto.Enable = buttonRough.Enable = buttonRestRough.Enable = buttonDatum.Enable = buttonSemiFinish.Enable = buttonFinish.Enable = buttonEngraving.Enable = false;
                    // Reads every operation in the work part's CAM setup. With none at all,
                    // indexing [0] below throws and the outer catch shows the error box.
                    Operation[] operations = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.ToArray();
                    // Chooses the mode from the first operation's name. If it does not contain "-"
                    // plus the rough group name, the operations are taken as not yet built from
                    // the scheme, and the first mode runs. Otherwise the renumber-and-rebuild mode
                    // in the else branch runs.
                    if (!operations[0].Name.Contains("-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName))
                    {
                        // Packs the three generation toggles (allow generation, gouge check, tool
                        // collision check) into one object that is passed to CreateOperation.
                        CreateOperationScheme scheme = new CreateOperationScheme(toggleAllowGeneration.Value, toggleGougeCheck.Value, toggleToolCollisionCheck.Value);
                        // Maps the processing method text to a stock type. A text with no key in
                        // StockTypeMap throws KeyNotFoundException from the dictionary indexer,
                        // which ends the branch in the outer catch.
                        _electrodeProgram.stockType = StockTypeMap[enumProcessingMethod.ValueAsString];
                        _electrodeProgram.CreateOperation(_workingScheme, scheme);
                        // The collection is read again because CreateOperation added operations;
                        // the array taken before creation would miss them.
                        operations = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.ToArray();
                        try
                        {
                            // Removes the group named PROGRAM and commits the deletion under a
                            // visible undo mark. Any exception from the lookup or the delete is
                            // ignored, so an absent group does not stop Apply.
                            NCGroup programGroup = theSession.Parts.Work.CAMSetup.CAMGroupCollection.FindObject("PROGRAM");
                            if (programGroup != null)
                            {
                                theSession.UpdateManager.AddObjectsToDeleteList(new[] { programGroup });
                                theSession.UpdateManager.DoUpdate(theSession.SetUndoMark(Session.MarkVisibility.Visible, "delete"));
                            }
                        }
                        catch (Exception) { }
                        UFSession.GetUFSession().UiOnt.Refresh();
                        // Collects each rough sub-group's items, keyed by the parent group's name,
                        // so that each NX sub-group becomes one display group.
                        Dictionary<string, List<OperationItemData>> allroughOpData = new Dictionary<string, List<OperationItemData>>();
                        foreach (var operation in operations)
                        {
                            NCGroup parentGroup = null;
                            try
                            {
                                // Parent lookup in program-order view. An operation whose parent
                                // cannot be read is skipped rather than ending the loop.
                                parentGroup = operation.GetParent(CAMSetup.View.ProgramOrder);
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                            if (parentGroup == null) continue;
                            // Keeps only operations whose parent name starts with the electrode
                            // ID, a dash and the rough group name. For example, with ID "E1" and
                            // rough name "R", parents "E1-R1" and "E1-R12" match, while "E1-F1"
                            // does not.
                            if (parentGroup.Name.StartsWith(EleProperty.Electorde_ID + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName))
                            {
                                // Reuses the scheme item with the same operation name, so edits
                                // kept on that object survive. Otherwise a new item is made, and
                                // GetParamaters then fills it from the NX operation.
                                OperationItemData itemData = _workingScheme.CurrentScheme.FirstOrDefault(x => x.OperationName == operation.Name);
                                if (itemData == null) itemData = new OperationItemData();
                                GetParamaters(operation, itemData);
                                // Creates the list the first time a parent name is seen, so every
                                // list stored in the dictionary has at least one item.
                                if (!allroughOpData.ContainsKey(parentGroup.Name)) allroughOpData[parentGroup.Name] = new List<OperationItemData>();
                                allroughOpData[parentGroup.Name].Add(itemData);
                            }
                        }
                        _workingScheme.DisplayStepGroups = new List<StepGroup>();
                        // Sorts groups by the number at the end of their name, with 0 when there
                        // is none. "E1-R2" sorts before "E1-R10", unlike plain string order.
                        // OrderBy is stable, so names with equal numbers keep dictionary order.
                        foreach (var kv in allroughOpData.OrderBy(k =>
                        {
                            var match = Regex.Match(k.Key, @"\d+$");
                            return match.Success ? int.Parse(match.Value) : 0;
                        }))
                        {
                            // The group's step is taken from its first item; the list cannot be
                            // empty, because a list is created only when an item is added.
                            StepGroup group = new StepGroup(kv.Value[0].OperationStep, kv.Value);
                            group.DisplayName = kv.Key;
                            _workingScheme.DisplayStepGroups.Add(group);
                        }
                        // The flat item list is derived from DisplayStepGroups, so it has to be
                        // rebuilt after the groups are replaced.
                        _workingScheme.RebuildFlatList();
                        // Marks the current electrode as created in the per-electrode state and
                        // the working scheme as created. The next Apply then sees rough-named
                        // operations and takes the second mode.
                        _electrodeProgram.electrodeState.MarkCreated(_electrodeProgram.electrodeState.CurrentIndex);
                        _workingScheme.MarkAsCreated();
                        RefreshNodeShow();
                    }
                    else
                    {
                        // With no electrode property, or an empty ID, Apply ends quietly, because
                        // every name built below starts with this ID.
                        electrodeIdStr = EleProperty?.Electorde_ID;
                        if (string.IsNullOrEmpty(electrodeIdStr)) return 0;
                        CAMSetup camSetup = theSession.Parts.Work.CAMSetup;
                        string roughGroupName = electrodeIdStr + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName;
                        NCGroup roughGroup;
                        try
                        {
                            // The parent rough group must exist. If the lookup throws, the user is
                            // told the rough folder is missing and the branch returns.
                            roughGroup = camSetup.CAMGroupCollection.FindObject(roughGroupName);
                        }
                        catch (Exception)
                        {
                            theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.RoughFolderNotFound);
                            return 0;
                        }

                        // Takes the direct child groups of the rough group whose names carry the
                        // same ID-and-rough prefix; operations and other groups directly under it
                        // are ignored.
                        List<NCGroup> subGroups = new List<NCGroup>();
                        foreach (CAMObject obj in roughGroup.GetMembers())
                        {
                            NCGroup ng = obj as NCGroup;
                            if (ng != null && ng.Name.StartsWith(electrodeIdStr + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName))
                            {
                                subGroups.Add(ng);
                            }
                        }

                        List<NCGroup> emptyGroups = new List<NCGroup>();
                        foreach (NCGroup ng in subGroups)
                        {
                            // Empty sub-groups are collected here so they can be deleted before
                            // numbering, and so leave no gaps. For example, with R1, an empty R2
                            // and R3, the remaining groups become R1 and R2.
                            if (ng.GetMembers().Length == 0) emptyGroups.Add(ng);
                        }
                        if (emptyGroups.Count > 0)
                        {
                            theSession.UpdateManager.AddObjectsToDeleteList(emptyGroups.ToArray());
                            theSession.UpdateManager.DoUpdate(theSession.SetUndoMark(Session.MarkVisibility.Visible, "delete-empty-r-folders"));
                            // The list is rebuilt from the rough group after the deletion, because
                            // the old list still holds references to the deleted groups.
                            subGroups = new List<NCGroup>();
                            foreach (CAMObject obj in roughGroup.GetMembers())
                            {
                                NCGroup ng = obj as NCGroup;
                                if (ng != null && ng.Name.StartsWith(electrodeIdStr + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName))
                                {
                                    subGroups.Add(ng);
                                }
                            }
                        }

                        // The list that drives renaming is a copy taken before renaming. Both
                        // lists hold the same group objects in the same order.
                        List<NCGroup> processedGroups = new List<NCGroup>(subGroups);

                        // All operations are gathered before any rename, while their original
                        // names are still readable.
                        List<Operation> allOperations = new List<Operation>();
                        foreach (var group in subGroups)
                        {
                            foreach (CAMObject obj in group.GetMembers())
                            {
                                Operation op = obj as Operation;
                                if (op != null)
                                {
                                    allOperations.Add(op);
                                }
                            }
                        }

                        // Every group first gets a temporary name, so no final name below is given
                        // while another group still holds it. For example, if groups R2 and R1
                        // come in that order, renaming R2 straight to R1 would meet the existing
                        // R1.
                        int tempIndex = 1;
                        foreach (var group in processedGroups)
                        {
                            string tempName = "TEMP_F_" + tempIndex;
                            group.SetName(tempName);
                            tempIndex++;
                        }

                        // Maps each operation's original name to its temporary name. The lookup
                        // later finds the original name from the temporary one and rebuilds the
                        // final name from it.
                        Dictionary<string, string> groupNameMapping = new Dictionary<string, string>();
                        tempIndex = 1;
                        foreach (var op in allOperations)
                        {
                            string oldName = op.Name;
                            string tempName = "TEMP_OP_" + tempIndex;
                            groupNameMapping[oldName] = tempName;
                            op.SetName(tempName);
                            tempIndex++;
                        }

                        // Final group names are the prefix plus a 1-based position in list order,
                        // so N groups are always named 1..N.
                        int subIndex = 1;
                        foreach (var group in processedGroups)
                        {
                            string newName = electrodeIdStr + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName + subIndex;
                            group.SetName(newName);
                            subIndex++;
                        }

                        // The operation counter is not reset per group. If the first group holds
                        // two operations and the second holds one, their suffixes are 1, 2 and 3.
                        int operationIndex = 1;
                        foreach (var group in processedGroups)
                        {
                            List<Operation> opsInGroup = new List<Operation>();
                            foreach (CAMObject obj in group.GetMembers())
                            {
                                Operation op = obj as Operation;
                                if (op != null) opsInGroup.Add(op);
                            }
                            foreach (var op in opsInGroup)
                            {
                                string currentName = op.Name;
                                // Finds the original name by searching the map's values for the
                                // temporary name. An operation with no entry keeps its temporary
                                // name and does not advance the counter.
                                string oldName = groupNameMapping.FirstOrDefault(x => x.Value == currentName).Key;
                                if (oldName == null) continue;
                                // 从旧名称中移除 "-R数字" 后缀
                                string baseName = Regex.Replace(oldName, @"-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName + @"\d+$", "", RegexOptions.IgnoreCase);
                                string newName = baseName + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName + operationIndex;
                                op.SetName(newName);
                                // Renames the matching scheme item too, so later lookups by
                                // OperationName, such as the tool sync, still find the NX
                                // operation.
                                OperationItemData item = _workingScheme.CurrentScheme.FirstOrDefault(x => x.OperationName == oldName);
                                if (item != null) item.OperationName = newName;
                                operationIndex++;
                            }
                        }

                        // Looks for display groups by the sub-groups' current names, which are
                        // already the renumbered ones, and sets each matching group's display name
                        // to the prefix plus the sub-group's 1-based position. The outer loop
                        // repeats the same assignments once for every display group that has a
                        // display name.
                        foreach (var stepGroup in _workingScheme.DisplayStepGroups)
                        {
                            if (!string.IsNullOrEmpty(stepGroup.DisplayName))
                            {
                                string oldGroupName = electrodeIdStr + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName +
                                                      (Array.IndexOf(subGroups.ToArray(), subGroups.FirstOrDefault(g => g.Name == stepGroup.DisplayName)) + 1);
                                int subIndexForGroup = 1;
                                foreach (var subGroup in subGroups)
                                {
                                    StepGroup opGroup = _workingScheme.DisplayStepGroups.FirstOrDefault(g => g.DisplayName == subGroup.Name);
                                    if (opGroup != null)
                                    {
                                        opGroup.DisplayName = electrodeIdStr + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName + subIndexForGroup;
                                    }
                                    subIndexForGroup++;
                                }
                            }
                        }

                        theUfSession.UiOnt.Refresh();
                        // The finish tree is always named from the ID plus a literal "-F", while
                        // its sub-groups take the configured finish name below.
                        string fGroupName = electrodeIdStr + "-F";
                        // Deletes the old "-F" group with all nested members in one update, so the
                        // finish side is rebuilt from scratch. If the group is absent, or the
                        // delete fails, the exception is ignored and the rebuild continues.
                        try
                        {
                            NCGroup fGroup = camSetup.CAMGroupCollection.FindObject(fGroupName);
                            List<TaggedObject> allSubObjects = new List<TaggedObject>();
                            GetAllMembersRecursive(fGroup, allSubObjects);
                            if (allSubObjects.Count > 0) theSession.UpdateManager.AddObjectsToDeleteList(allSubObjects.ToArray());
                            theSession.UpdateManager.AddObjectsToDeleteList(new[] { fGroup });
                            theSession.UpdateManager.DoUpdate(theSession.SetUndoMark(Session.MarkVisibility.Visible, "delete-F-complete"));
                        }
                        catch (Exception) { }

                        // This check runs after the old "-F" group is gone. With no rough
                        // sub-groups left, the user is told and the branch returns without a new
                        // "-F" group.
                        if (subGroups.Count == 0)
                        {
                            theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.NoSubFolderUnderR);
                            return 0;
                        }

                        // The new "-F" group is placed under the rough group's parent, which makes
                        // the two groups siblings.
                        NCGroup parentGroup = roughGroup.GetParent();
                        NCGroup fGroupNew = GetOrCreateNCGroup(camSetup, parentGroup, fGroupName);

                        foreach (var subGroup in subGroups)
                        {
                            // Derives the finish sub-group name by swapping "-" plus the rough
                            // name for "-" plus the finish name. With names "R" and "F", "E1-R2"
                            // becomes "E1-F2".
                            string fSubName = subGroup.Name.Replace("-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName, "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName);
                            NCGroup fSub = GetOrCreateNCGroup(camSetup, fGroupNew, fSubName);
                            CAMObject[] existingMembers = fSub.GetMembers();
                            // GetOrCreateNCGroup can return a group that already exists, so any
                            // members it still holds are deleted before the new copies are added.
                            if (existingMembers.Length > 0)
                            {
                                theSession.UpdateManager.AddObjectsToDeleteList(existingMembers);
                                theSession.UpdateManager.DoUpdate(theSession.SetUndoMark(Session.MarkVisibility.Visible, "clear-f-subfolder"));
                            }
                            // The operation list is fixed here, before any copies are made, so the
                            // loop works only on the operations that were in the sub-group at this
                            // point.
                            var ops = subGroup.GetMembers().OfType<Operation>().ToList();
                            foreach (var op in ops)
                            {
                                string oldOpName = op.Name;
                                // Removes a trailing dash, one character of the rough or finish
                                // name, and digits. The two names are placed inside a regex
                                // character class, so with "R" and "F" both "CAV-E1-R3" and
                                // "CAV-E1-F3" become "CAV-E1".
                                oldOpName = Regex.Replace(oldOpName, @"-[" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName + ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName + @"]\d+$", "");
                                // The rough number is read from the operation's own name and falls
                                // back to "1" when it has none. The finish copy of "CAV-E1-R3" is
                                // therefore named "CAV-E1-F3".
                                Match indexMatch = Regex.Match(op.Name, @"-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName + @"(\d+)");
                                string roughIndex = indexMatch.Success ? indexMatch.Groups[1].Value : "1";
                                // The operation is buffered, then copied and pasted in
                                // program-order view; the first pasted object is taken as the new
                                // operation.
                                camSetup.BufferObjects(CAMSetup.View.ProgramOrder, new[] { op });
                                CAMObject[] pasted = camSetup.CopyObjects(CAMSetup.View.ProgramOrder, new[] { op }, op, CAMSetup.Paste.Inside);
                                Operation newOp = (Operation)pasted[0];
                                string fOpName = oldOpName + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName + roughIndex;
                                newOp.SetName(fOpName);
                                // The copy is moved into the finish sub-group after it is renamed.
                                camSetup.MoveObjects(CAMSetup.View.ProgramOrder, new[] { newOp }, fSub, CAMSetup.Paste.Inside);
                                // Reads the copy's parameters into a new item, then applies the
                                // finish spark gap and the stock type chosen by the processing
                                // method to the NX copy.
                                OperationItemData itemData = new OperationItemData();
                                GetParamaters(newOp, itemData);
                                ElectrodeProgramHelper helper = new ElectrodeProgramHelper(_electrodeProgram.electrode, _workingScheme);
                                helper.SetSpark(newOp, itemData, StockTypeMap[enumProcessingMethod.ValueAsString], _electrodeProgram.sparkGapConfig.FinishGap);
                            }
                        }
                        // The per-electrode success mark is set only for an electrode already
                        // marked as generated; for others the state is left as it is.
                        if (_electrodeProgram.electrodeState.IsCurrentGenerated)
                        {
                            _electrodeProgram.electrodeState.MarkSuccess(_electrodeProgram.electrodeState.CurrentIndex);
                        }

                        _workingScheme.MarkAsGenerated();
                        Dictionary<string, List<OperationItemData>> displayData = new Dictionary<string, List<OperationItemData>>();
                        List<string> insertOrder = new List<string>();
                        // Rebuilds the display from what NX now holds under the rough group.
                        // Sub-groups with no operations are skipped, and every item is a new
                        // object filled by GetParamaters.
                        foreach (CAMObject obj in roughGroup.GetMembers())
                        {
                            NCGroup ng = obj as NCGroup;
                            if (ng == null) continue;
                            string ngName = ng.Name;
                            if (!ngName.StartsWith(electrodeIdStr + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName)) continue;

                            List<OperationItemData> dataList = new List<OperationItemData>();
                            foreach (CAMObject opObj in ng.GetMembers())
                            {
                                Operation op = opObj as Operation;
                                if (op == null) continue;
                                OperationItemData itemData = new OperationItemData();
                                GetParamaters(op, itemData);
                                dataList.Add(itemData);
                            }
                            if (dataList.Count > 0)
                            {
                                displayData[ngName] = dataList;
                                // insertOrder records the NX member order, and the groups are
                                // built in that order below instead of in dictionary enumeration
                                // order.
                                insertOrder.Add(ngName);
                            }
                        }
                        _workingScheme.DisplayStepGroups = new List<StepGroup>();
                        foreach (string groupName in insertOrder)
                        {
                            var dataList = displayData[groupName];
                            // The group's step is taken from its first item; each stored list has
                            // at least one item because of the count check above.
                            StepGroup group = new StepGroup(dataList[0].OperationStep, dataList);
                            group.DisplayName = groupName;
                            _workingScheme.DisplayStepGroups.Add(group);
                        }
                        _workingScheme.RebuildFlatList();
                        displays = _electrodeProgram.GetElectrodeDisplays();
                        treeWorkpieceManager.RefreshNode(true);
                        // Deletes the PROGRAM group again after the copies and moves; any failure,
                        // such as the group being absent, is ignored.
                        try
                        {
                            TaggedObject[] deleteObjArray = new TaggedObject[1];
                            deleteObjArray[0] = camSetup.CAMGroupCollection.FindObject("PROGRAM");
                            theSession.UpdateManager.AddObjectsToDeleteList(deleteObjArray);
                            theSession.UpdateManager.DoUpdate(theSession.SetUndoMark(Session.MarkVisibility.Visible, "delete"));
                        }
                        catch (Exception) { }
                        CAMSetup camSetup2 = NXOpen.Session.GetSession().Parts.Work.CAMSetup;
                        // Tool paths are generated for every operation in the work part, including
                        // those of other electrodes.
                        CAMObject[] camOperationGroup = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.ToArray();
                        camSetup2.GenerateToolPath(camOperationGroup);
                        theUfSession.UiOnt.Refresh();
                        RefreshNodeShow();
                    }
                    // The nested assignment sets all five step-adding buttons (Rough, RestRough,
                    // SemiFinish, Finish, Engraving) to disabled after either Apply mode.
                    buttonRough.Enable = buttonSemiFinish.Enable = (buttonRestRough.Enable = buttonSemiFinish.Enable = buttonFinish.Enable = buttonEngraving.Enable = false);
                }
                else if (block == buttonShowMore) { group2.Show = !group2.Show; if (group2.Show) buttonShowMore.Bitmap = "Mt_Fold.24"; else buttonShowMore.Bitmap = "Mt_Expand.24"; }
                else if (block == buttonShowDetailed) { showDetail = !showDetail; RefreshCurrentDetailView(); }
                else if (block == buttonRough) AddManufacturingStep(OperationStepEnum.Roughing);
                else if (block == buttonRestRough) AddManufacturingStep(OperationStepEnum.RestRoughing);
                else if (block == buttonDatum) AddManufacturingStep(OperationStepEnum.Datum);
                else if (block == buttonSemiFinish) AddManufacturingStep(OperationStepEnum.SemiFinishing);
                else if (block == buttonFinish) AddManufacturingStep(OperationStepEnum.Finishing);
                else if (block == buttonEngraving) AddManufacturingStep(OperationStepEnum.TextEngraving);
                else if (block == buttonGenerate) GenerateSelectOperation();
                else if (block == buttonAddGroup)
                {
                    // A null result means no step was chosen, and nothing changes.
                    OperationStepEnum? value = AddGroup.Main();
                    if (value.HasValue)
                    {
                        if (treeProgramManager.CurrentNode != null)
                        {
                            // When the current node has a parent, it is an operation, so the new
                            // group goes next to the parent group's Id; a node without a parent is
                            // a group itself. If TryGetGroup returns null, reading Id throws and
                            // the outer catch reports it.
                            Guid groupId = treeProgramManager.CurrentNode.ParentNode != null
                                ? TryGetGroup(treeProgramManager.CurrentNode.ParentNode).Id
                                : TryGetGroup(treeProgramManager.CurrentNode).Id;
                            _workingScheme.AddGroup(groupId, value.Value);
                        }
                        else
                        {
                            // With nothing selected, the overload without a group Id is used.
                            _workingScheme.AddGroup(value.Value);
                        }
                        RefreshNodeShow();
                    }
                }
                else if (block == buttonDynamicProperty) DynamicGeometryAttributesDialog.Main();
                else if (block == buttonDynamicCircle) DynamicCircleDialog.Main();
                else if (block == buttonSurfaceOffset)
                {
                    // Any exception while reading the item or opening the dialog is treated as "no
                    // operation selected" and shown as a tip.
                    try { SurfaceOffsetDialog.Main(TryGetItem(treeProgramManager.CurrentNode)); }
                    catch (Exception) { theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst); }
                }
                else if (block == buttonSetArea)
                {
                    // Only the first selected node is used.
                    Node[] nodes = treeProgram.GetSelectedNodes();
                    if (nodes != null && nodes.Length > 0)
                    {
                        Node node = nodes[0];
                        OperationItemData itemData = TryGetItem(node);
                        // The cut-area dialog opens only for items whose strategy is one of the
                        // five pocket, immerse or classic planar strategies listed. The
                        // textured-surface strategy is rejected in every case, and all others get
                        // the tip.
                        if (!(itemData.SelectionStrategy != ManufacturingSchemeItem.SelectionStrategyEnum.先MillAllPockets
                            && itemData.SelectionStrategy != ManufacturingSchemeItem.SelectionStrategyEnum.先MillAllPockets单独出刀
                            && itemData.SelectionStrategy != ManufacturingSchemeItem.SelectionStrategyEnum.ImmergeMillingMethod
                            && itemData.SelectionStrategy != ManufacturingSchemeItem.SelectionStrategyEnum.ImmergeMillingMethod2
                            && itemData.SelectionStrategy != ManufacturingSchemeItem.SelectionStrategyEnum.ClassicPocketPlanarFinishis)
                            || itemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.TexturTexturedSurface)
                        {
                            theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.OpCannotSetCutArea);
                        }
                        else
                        {
                            SetArea.Main(_electrodeProgram.electrode, itemData);
                        }
                    }
                    else
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst);
                    }
                }
                else if (block == buttonSetCutLevel)
                {
                    // Uses the first selected node and passes its item and the electrode to the
                    // cut-level dialog.
                    Node[] nodes = treeProgram.GetSelectedNodes();
                    if (nodes != null && nodes.Length > 0)
                    {
                        Node node = nodes[0];
                        OperationItemData itemData = TryGetItem(node);
                        SetCutLevel.Main(_electrodeProgram.electrode, itemData);
                    }
                    else
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst);
                    }
                }
                else if (block == buttonSetCutDirection)
                {
                    // The cut-direction dialog receives only the operation name and works on the
                    // NX operation by that name.
                    Node[] nodes = treeProgram.GetSelectedNodes();
                    if (nodes != null && nodes.Length > 0)
                    {
                        Node node = nodes[0];
                        OperationItemData itemData = TryGetItem(node);
                        SetCutDirection.Main(itemData.OperationName);
                    }
                    else
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst);
                    }
                }
                else if (block == buttonEngagePoint)
                {
                    // The engage-point dialog, like cut direction, receives only the operation
                    // name.
                    Node[] nodes = treeProgram.GetSelectedNodes();
                    if (nodes != null && nodes.Length > 0)
                    {
                        Node node = nodes[0];
                        OperationItemData itemData = TryGetItem(node);
                        EngagePoint.Main(itemData.OperationName);
                    }
                    else
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst);
                    }
                }
                else if (block == buttonCheckBody)
                {
                    // Unlike the other tools, this branch uses every selected node. Nodes that
                    // resolve to no item are dropped, so group nodes add no names.
                    Node[] nodes = treeProgram.GetSelectedNodes();
                    if (nodes != null && nodes.Length > 0)
                    {
                        List<OperationItemData> itemDatas = new List<OperationItemData>();
                        foreach (Node node in nodes)
                        {
                            OperationItemData operationItemData = TryGetItem(node);
                            if (operationItemData != null) itemDatas.Add(operationItemData);
                        }
                        List<string> operationNames = itemDatas.Select(item => item?.OperationName).ToList();
                        CheckBodyDialog.SelecctCheckBody(operationNames);
                    }
                    else
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst);
                    }
                }
                else if (block == buttonTrimBoundary)
                {
                    // Uses the first selected node; with nothing selected, this branch shows no
                    // tip.
                    Node[] nodes = treeProgram.GetSelectedNodes();
                    if (nodes != null && nodes.Length > 0)
                    {
                        Node node = nodes[0];
                        OperationItemData itemData = TryGetItem(node);
                        TrimBoundary.Main(itemData);
                    }
                }
                else if (block == buttonCopy) CopySelectedOperation();
                else if (block == buttonMore)
                {
                    // The current item is captured before the edit dialog opens, so the same row
                    // can be selected again after the tree refresh.
                    OperationItemData curItemData = TryGetItem(treeProgramManager.CurrentNode);
                    OpenProgramOrderViewEdit();
                    RefreshAndReselect(curItemData);
                    // Edits made in the program-order dialog can change the top rough operation,
                    // so the scanning height is read again.
                    SyncScanningHeightFromTopRough();
                }
                else if (block == buttonEditDefaultTool) { EditDefaultToolSelectedOperation(); treeProgramManager.UpdateNode(treeProgramManager.CurrentDataRow); _workingScheme.MarkAsCreated(); }
                else if (block == buttonEditReferenceTool) { EditReferenceToolSelectedOperation(); treeProgramManager.UpdateNode(treeProgramManager.CurrentDataRow); _workingScheme.MarkAsCreated(); }
                else if (block == buttonDelete) DeleteSelectedOperation();
                else if (block == buttonUpProgram)
                {
                    // With no current row there is nothing to move, and the return skips the
                    // electrode ID check at the end.
                    if (treeProgramManager.CurrentDataRow == null) return 0;
                    object selectedItem = treeProgramManager.CurrentDataRow;
                    // A group placeholder moves its whole group, and the NX operations are then
                    // sorted to follow the new scheme order.
                    if (selectedItem is StepGroupPlaceholder ph) { _workingScheme.MoveGroupUp(ph.GroupId); _electrodeProgram.SortOperations(_workingScheme); }
                    else if (selectedItem is OperationItemData opItem)
                    {
                        var stepGroup = _workingScheme.FindGroupOfItem(opItem);
                        int index = stepGroup.Items.IndexOf(opItem);
                        // Items move only inside their own group; the first item stays put. For
                        // example, in [A, B, C] with B selected, the list becomes [B, A, C], and B
                        // is moved ahead of A in NX.
                        if (index > 0)
                        {
                            string preOpName = stepGroup.Items[index - 1].OperationName;
                            stepGroup.Items.Remove(opItem);
                            stepGroup.Items.Insert(index - 1, opItem);
                            _workingScheme.RebuildFlatList();
                            _electrodeProgram.MoveOperationUp(opItem.OperationName, preOpName);
                        }
                    }
                    // Both group and operation moves end with a refresh that keeps the same object
                    // selected.
                    RefreshAndReselect(selectedItem);
                }
                else if (block == buttonDownProgram)
                {
                    if (treeProgramManager.CurrentDataRow == null) return 0;
                    object selectedItem = treeProgramManager.CurrentDataRow;
                    if (selectedItem is StepGroupPlaceholder ph) { _workingScheme.MoveGroupDown(ph.GroupId); _electrodeProgram.SortOperations(_workingScheme); }
                    else if (selectedItem is OperationItemData opItem)
                    {
                        var stepGroup = _workingScheme.FindGroupOfItem(opItem);
                        int index = stepGroup.Items.IndexOf(opItem);
                        // The last item of a group stays put. In [A, B, C] with B selected, the
                        // list becomes [A, C, B], and B is moved after C in NX.
                        if (index < stepGroup.Items.Count - 1)
                        {
                            string nextOpName = stepGroup.Items[index + 1].OperationName;
                            stepGroup.Items.Remove(opItem);
                            stepGroup.Items.Insert(index + 1, opItem);
                            _workingScheme.RebuildFlatList();
                            _electrodeProgram.MoveOperationDown(opItem.OperationName, nextOpName);
                        }
                    }
                    RefreshAndReselect(selectedItem);
                }
                else if (block == drawingArea0) { }
                else if (block == msSchemeDescription) { }
                else if (block == stringTool) { }
                else if (block == stringMachiningMethod) { }
                else if (block == stringPartSideStock) { }
                else if (block == stringFloorStock) { }
                else if (block == stringTolerance) { }
                else if (block == label013) { }
                else if (block == label012) { }
                else if (block == useRough)
                {
                    // The enable flag and the current gap value are both stored, so turning a
                    // stage on also takes the gap already shown in the field.
                    _electrodeProgram.sparkGapConfig.Rough = useRough.Value;
                    _electrodeProgram.sparkGapConfig.RoughGap = RoughGap.Value;
                    // MaterialCheck receives the rough stage's label before the tool library is
                    // picked.
                    MaterialCheck(ElectrodeProgramRes.RoughB);
                    // While the stage is on, its material and the machine type choose one of four
                    // configured libraries. Any other material or machine text leaves the enum as
                    // it is.
                    if (useRough.Value)
                    {
                        if (string.Equals(stringRoughMaterials.Value, ElectrodeProgramRes.Cu) &&
                            string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenCuToolLibrary;
                        }
                        else if (string.Equals(stringRoughMaterials.Value, ElectrodeProgramRes.Cu) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSCuToolLibrary;
                        }
                        else if (string.Equals(stringRoughMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenGrToolLibrary;
                        }
                        else if (string.Equals(stringRoughMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSGrToolLibrary;
                        }
                    }
                    // The enum value, whether changed above or not, is then copied to both
                    // holders.
                    _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                    _workingScheme.ToolLibrary = enumToolLibrary.ValueAsString;
                }
                else if (block == stringRoughMaterials)
                {
                    // Changing the rough material picks a library only while the rough stage is
                    // on; the enum value is copied to both holders either way.
                    if (useRough.Value)
                    {
                        if (string.Equals(stringRoughMaterials.Value, ElectrodeProgramRes.Cu) &&
                            string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenCuToolLibrary;
                        }
                        else if (string.Equals(stringRoughMaterials.Value, ElectrodeProgramRes.Cu) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSCuToolLibrary;
                        }
                        else if (string.Equals(stringRoughMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenGrToolLibrary;
                        }
                        else if (string.Equals(stringRoughMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSGrToolLibrary;
                        }
                    }
                    _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                    _workingScheme.ToolLibrary = enumToolLibrary.ValueAsString;
                }
                else if (block == RoughGap) _electrodeProgram.sparkGapConfig.RoughGap = RoughGap.Value;
                else if (block == useSemiFinish)
                {
                    // Same pattern as the rough toggle, for the semi-finish stage and its gap.
                    _electrodeProgram.sparkGapConfig.SemiFinish = useSemiFinish.Value;
                    _electrodeProgram.sparkGapConfig.SemiFinishGap = SemiFinishGap.Value;
                    MaterialCheck(ElectrodeProgramRes.Semi_Finish);
                    if (useSemiFinish.Value)
                    {
                        if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Cu) &&
                            string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenCuToolLibrary;
                        }
                        else if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Cu) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSCuToolLibrary;
                        }
                        else if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenGrToolLibrary;
                        }
                        else if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSGrToolLibrary;
                        }
                    }
                    _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                    _workingScheme.ToolLibrary = enumToolLibrary.ValueAsString;
                }
                else if (block == stringSemiFinishMaterials)
                {
                    // Same material rule as the rough material, gated by the semi-finish toggle.
                    if (useSemiFinish.Value)
                    {
                        if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Cu) &&
                            string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenCuToolLibrary;
                        }
                        else if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Cu) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSCuToolLibrary;
                        }
                        else if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenGrToolLibrary;
                        }
                        else if (string.Equals(stringSemiFinishMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSGrToolLibrary;
                        }
                    }
                    _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                    _workingScheme.ToolLibrary = enumToolLibrary.ValueAsString;
                }
                else if (block == SemiFinishGap) _electrodeProgram.sparkGapConfig.SemiFinishGap = SemiFinishGap.Value;
                else if (block == useFine)
                {
                    // Same pattern as the rough toggle, for the fine stage and its finish gap.
                    // That finish gap is also what Apply passes to SetSpark for the finish copies.
                    _electrodeProgram.sparkGapConfig.Fine = useFine.Value;
                    _electrodeProgram.sparkGapConfig.FinishGap = FinishGap.Value;
                    MaterialCheck(ElectrodeProgramRes.FineA);
                    if (useFine.Value)
                    {
                        if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Cu) &&
                            string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenCuToolLibrary;
                        }
                        else if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Cu) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSCuToolLibrary;
                        }
                        else if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenGrToolLibrary;
                        }
                        else if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSGrToolLibrary;
                        }
                    }
                    _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                    _workingScheme.ToolLibrary = enumToolLibrary.ValueAsString;
                }
                else if (block == stringFinishMaterials)
                {
                    // Same material rule, gated by the fine toggle.
                    if (useFine.Value)
                    {
                        if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Cu) &&
                            string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenCuToolLibrary;
                        }
                        else if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Cu) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSCuToolLibrary;
                        }
                        else if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenGrToolLibrary;
                        }
                        else if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Graphite) &&
                                 string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                        {
                            enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSGrToolLibrary;
                        }
                    }
                    _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                    _workingScheme.ToolLibrary = enumToolLibrary.ValueAsString;
                }
                else if (block == emumMachineType)
                {
                    // The machine-type change picks the library from the finish material alone,
                    // whatever stages are turned on.
                    if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Cu) &&
                            string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                    {
                        enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenCuToolLibrary;
                        enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenCuToolLibrary;
                    }
                    else if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Cu) &&
                             string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                    {
                        enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSCuToolLibrary;
                    }
                    else if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Graphite) &&
                             string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                    {
                        enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.GenGrToolLibrary;
                    }
                    else if (string.Equals(stringFinishMaterials.Value, ElectrodeProgramRes.Graphite) &&
                             string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                    {
                        enumToolLibrary.ValueAsString = ConfigData.Config.DefaultElectrodeProgramTemplate.HSGrToolLibrary;
                    }
                    _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                    _workingScheme.ToolLibrary = enumToolLibrary.ValueAsString;
                }
                else if (block == btSynchronizeToolLibrary)
                {
                    // The material comes from the first enabled stage in the order rough,
                    // semi-finish, fine. With none enabled, it stays empty, no library name is
                    // derived, and no operation is touched.
                    string material = string.Empty;
                    string toolLibraryName = string.Empty;
                    if (useRough.Value) material = stringRoughMaterials.Value;
                    else if (useSemiFinish.Value) material = stringSemiFinishMaterials.Value;
                    else if (useFine.Value) material = stringFinishMaterials.Value;
                    if (string.Equals(material, ElectrodeProgramRes.Cu) && string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                    {
                        toolLibraryName = ConfigData.Config.DefaultElectrodeProgramTemplate.GenCuToolLibrary;
                    }
                    else if (string.Equals(material, ElectrodeProgramRes.Cu) && string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                    {
                        toolLibraryName = ConfigData.Config.DefaultElectrodeProgramTemplate.HSCuToolLibrary;
                    }
                    else if (string.Equals(material, ElectrodeProgramRes.Graphite) && string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.General_Machine_Tool))
                    {
                        toolLibraryName = ConfigData.Config.DefaultElectrodeProgramTemplate.GenGrToolLibrary;
                    }
                    else if (string.Equals(material, ElectrodeProgramRes.Graphite) && string.Equals(emumMachineType.ValueAsString, ElectrodeProgramRes.High_Speed_Machine_Tool))
                    {
                        toolLibraryName = ConfigData.Config.DefaultElectrodeProgramTemplate.HSGrToolLibrary;
                    }
                    // Both holders receive the library currently shown in the enum, while the
                    // lookup below uses the name derived from the material and the machine type.
                    _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                    _workingScheme.ToolLibrary = enumToolLibrary.ValueAsString;
                    if (!string.IsNullOrWhiteSpace(toolLibraryName))
                    {
                        // Finds the library whose Name equals the derived name.
                        ToolLibrary toolLibrary = CamConfigData.Config.ToolLibrarys.Where(e => e.Name == toolLibraryName).FirstOrDefault();
                        foreach (OperationItemData o in _workingScheme.CurrentScheme)
                        {
                            // Each item is matched to a tool by its DefaultTool and then to a
                            // cutting set by its Cutting name. Items with no matching tool or set
                            // keep their values, and their NX operations are left as they are.
                            GalnoZo.CAM.Tool tool = toolLibrary.Tools.FirstOrDefault(t => t.ToolName == o.DefaultTool);
                            if (tool != null)
                            {
                                ToolCuttingParameter toolCuttingParameter = tool.CuttingParameters.FirstOrDefault(t => t.Name == o.Cutting);
                                if (toolCuttingParameter == null) continue;
                                // Each value is cloned out of the library before it is stored on
                                // the item.
                                o.StepoverType = CloneTool.ToClone(toolCuttingParameter.StepoverType);
                                o.Stepover = CloneTool.ToClone(toolCuttingParameter.MaximumValue);
                                o.DepthPerCut = CloneTool.ToClone(toolCuttingParameter.Depth);
                                o.SpindleSpeed = CloneTool.ToClone(toolCuttingParameter.Speed);
                                o.FeedRate = CloneTool.ToClone(toolCuttingParameter.Feed);
                                o.EngageFeed = CloneTool.ToClone(toolCuttingParameter.EngageFeed);
                                o.EngageUnitType = CloneTool.ToClone(toolCuttingParameter.EngageUnitType);
                                o.TransferFeed = CloneTool.ToClone(toolCuttingParameter.TransferFeed);
                                o.TransferUnitType = CloneTool.ToClone(toolCuttingParameter.TransferUnitType);
                                // Looks up the NX operation by the item's name, which is why the
                                // renames in Apply also update OperationName.
                                Operation operation = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(o.OperationName);
                                MillOperationBuilder millBuilderNow = OperationHelper.GetOperationBuilder(operation as MillOperation);
                                // A zero stepover leaves the operation's stepover as it is.
                                // Otherwise the type code and value are written through UF
                                // parameter calls, using a different value slot for Constant than
                                // for the other types.
                                if (o.Stepover != 0d)
                                {
                                    if (o.StepoverType == StepoverTypeEnum.Constant)
                                    {
                                        UFSession.GetUFSession().Param.SetIntValue(operation.Tag, 270, 1);
                                        UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, 272, o.Stepover);
                                    }
                                    else
                                    {
                                        UFSession.GetUFSession().Param.SetIntValue(operation.Tag, 270, 4);
                                        UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, 273, o.Stepover);
                                    }
                                }
                                // Depth, speed and feed are written only when all three are
                                // positive; engage and traversal feeds and their units go along
                                // with them.
                                if (o.DepthPerCut > 0 && o.SpindleSpeed > 0 && o.FeedRate > 0)
                                {
                                    millBuilderNow.CutParameters.MultiDepthCut.Increment.Value = o.DepthPerCut;
                                    millBuilderNow.FeedsBuilder.SpindleRpmBuilder.Value = o.SpindleSpeed;
                                    millBuilderNow.FeedsBuilder.FeedCutBuilder.Value = o.FeedRate;
                                    millBuilderNow.FeedsBuilder.FeedEngageBuilder.Value = o.EngageFeed;
                                    millBuilderNow.FeedsBuilder.FeedEngageBuilder.Unit = ElectrodeProgramHelper.FeedRateUnits[o.EngageUnitType];
                                    millBuilderNow.FeedsBuilder.FeedTraversalBuilder.Value = o.TransferFeed;
                                    millBuilderNow.FeedsBuilder.FeedTraversalBuilder.Unit = ElectrodeProgramHelper.FeedRateUnits[o.TransferUnitType];
                                }
                                // The builder is committed and destroyed for every matched
                                // operation, even when the depth-and-feed block was skipped.
                                millBuilderNow.Commit();
                                millBuilderNow.Destroy();
                            }
                        }
                        // The tree is refreshed only when display groups exist.
                        if (_workingScheme.DisplayStepGroups != null)
                        {
                            RefreshNodeShow();
                            _workingScheme.MarkAsCreated();
                        }
                    }
                }
                else if (block == FinishGap) { }
                else if (block == doubleDatumProtectionAllowance) _electrodeProgram.SetDatumPlaneProtect(doubleDatumProtectionAllowance.Value);
                else if (block == doubleScanningHeight)
                {
                    // 标记用户已修改，阻止之后从新加铁的 TOP_ROUGH 刷新覆盖
                    _scanningHeightUserSet = true;
                    // Kept so later top-rough syncs can reapply the user's value.
                    _scanningHeightUserValue = doubleScanningHeight.Value;
                    // 写到 UI 上方当前激活的 top rough 刀路的 Blank Distance
                    try
                    {
                        // Only the first top rough operation found gets the new blank distance. A
                        // missing operation or builder is skipped, and any exception is ignored,
                        // so the field value is kept even when the write fails.
                        OperationItemData topRough = FindTopRoughOperation();
                        if (topRough != null)
                        {
                            var wPart = theSession.Parts.Work;
                            Operation op = wPart.CAMSetup.CAMOperationCollection.FindObject(topRough.OperationName);
                            if (op != null)
                            {
                                MillOperationBuilder builder = OperationHelper.GetOperationBuilder(op as MillOperation);
                                if (builder != null)
                                {
                                    builder.CutParameters.BlankDistance.Value = doubleScanningHeight.Value;
                                    builder.Commit();
                                    builder.Destroy();
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }
                else if (block == enumProcessingMethod) { }
                else if (block == toggleShopDocumentation) { }
                else if (block == toggleSphericalMillR) { ConfigData.Config.DefaultElectrodeProgramTemplate.SphericalMillR = toggleSphericalMillR.Value; }
                else if (block == stringTemplate) { }
                else if (block == toggleGougeCheck)
                {
                    // Collision checking depends on gouge checking: turning gouge check off also
                    // clears and locks the collision toggle, and turning it back on unlocks the
                    // toggle but leaves it off.
                    if (toggleGougeCheck.Value == false)
                    {
                        toggleToolCollisionCheck.Value = false;
                        toggleToolCollisionCheck.Enable = false;
                    }
                    else if (toggleGougeCheck.Value == true && toggleToolCollisionCheck.Enable == false) toggleToolCollisionCheck.Enable = true;
                }
                else if (block == toggleToolCollisionCheck) { }
                else if (block == toggleGroupBy)
                {
                    // Only the scheme's GroupByTool flag changes here; the tree is not redrawn in
                    // this branch.
                    _workingScheme.GroupByTool = toggleGroupBy.Value;
                }
                else if (block == buttonOpen)
                {
                    // PerformOK runs from a 10 ms Windows Forms timer, so it fires on a later
                    // message-loop pass after this callback has returned. The first tick stops the
                    // timer, so OK runs once with the batch-electrode result.
                    System.Windows.Forms.Timer delayTimer = new System.Windows.Forms.Timer();
                    delayTimer.Interval = 10;
                    delayTimer.Tick += (s, e) =>
                    {
                        delayTimer.Stop();
                        DialogResult = DialogResultEnum.BatchElectrode;
                        theDialog.PerformOK();
                    };
                    delayTimer.Start();
                }
                else if (block == buttonCreateTool) CreateTempTool();
                else if (block == buttonText)
                {
                    try
                    {
                        Part p = NXOpen.Session.GetSession().Parts.Work;
                        // The WCS origin and orientation are saved first; the finally block puts
                        // them back, however the text dialog ends.
                        Point3d originalOrigin = p.WCS.CoordinateSystem.Origin;
                        Matrix3x3 originalMatrix = p.WCS.CoordinateSystem.Orientation.Element;
                        try
                        {
                            CreateTextNodeDialog dialog = new CreateTextNodeDialog();
                            // The text settings are built only the first time; later presses reuse
                            // the object the dialog last edited.
                            if (_electrodeProgram.TextConfig == null)
                            {
                                string idStr = "";
                                // The ID comes from the part's "Id" attribute; a failed read is
                                // ignored, and an empty result falls back to the part name.
                                try { object o = PropertyTool.GetAttribute(p.Tag, "Id"); if (o != null) idStr = o.ToString(); } catch (Exception) { }
                                if (string.IsNullOrEmpty(idStr)) idStr = p.Name;
                                var tmpl = ConfigData.Config.DefaultElectrodeProgramTemplate;
                                int colorInt = 0;
                                // The configured font colour is used only if it parses as an
                                // integer; otherwise colour 0 is used.
                                if (!string.IsNullOrEmpty(tmpl.FontColor) && int.TryParse(tmpl.FontColor, out int cv))
                                    colorInt = cv;
                                // The three label strings are the ID with suffixes appended, so ID
                                // "E7" gives "E7F", "E7SF" and "E7R". All three labels start
                                // enabled, on layer 1, with text size 3.5.
                                _electrodeProgram.TextConfig = new CreateTextNodeData
                                {
                                    BaseElectrodeId = idStr,
                                    StringF = idStr + "F",
                                    StringSF = idStr + "SF",
                                    StringR = idStr + "R",
                                    TextSize = 3.5,
                                    AspectRatio = 1,
                                    TextSpacingFactor = 0,
                                    LineSpacingFactor = 1,
                                    FontAngle = 0,
                                    FontName = tmpl.FontTypeName ?? "blockfont",
                                    FontColor = colorInt,
                                    FontWidth = tmpl.FontWidth,
                                    FontMargin = tmpl.FontMargin,
                                    FontMaxHeight = tmpl.FontMaxHeight,
                                    FontMinHeight = tmpl.FontMinHeight,
                                    FontMinMargin = tmpl.FontMinMargin,
                                    Layer = 1,
                                    IsFEnabled = true,
                                    IsREnabled = true,
                                    IsSFEnabled = true
                                };
                            }
                            dialog.Data = _electrodeProgram.TextConfig;
                            dialog.Show();
                        }
                        finally
                        {
                            p.WCS.SetOriginAndMatrix(originalOrigin, originalMatrix);
                        }
                    }
                    catch (Exception) { }
                }
                else if (block == stringElectrodeId)
                {
                    try
                    {
                        // Reads the "Value" property and falls back to "WideValue" when it is
                        // blank.
                        string newValue = stringElectrodeId.GetProperties().GetString("Value");
                        if (string.IsNullOrWhiteSpace(newValue))
                        {
                            newValue = stringElectrodeId.GetProperties().GetString("WideValue");
                        }
                        // A blank entry changes neither the remembered ID nor the body attribute;
                        // the check at the end of the callback handles that case.
                        if (!string.IsNullOrWhiteSpace(newValue))
                        {
                            // The remembered value is the one the blank-ID check restores later.
                            _originalElectrodeId = newValue;
                            // 同步写入电极实体属性 Electorde_ID
                            ((NXObject)_electrodeProgram.bodiesOnElectrodeLayer[0]).SetUserAttribute("Electorde_ID", -1, newValue, Update.Option.Now);
                        }
                    }
                    catch (Exception) { }
                }
                else if (block == integerRough)
                {
                    // Stores the rough count as a string attribute on the first body of the work
                    // part. A part with no bodies throws when indexed, and that exception is
                    // ignored.
                    try
                    {
                        Part p = NXOpen.Session.GetSession().Parts.Work;
                        if (p != null)
                        {
                            Body body = p.Bodies.ToArray()[0];
                            body.SetUserAttribute("ELE_R_COUNT", -1, integerRough.Value.ToString(), Update.Option.Now);
                        }
                    }
                    catch (Exception) { }
                }
                else if (block == integerSemiFinish)
                {
                    // Same as the rough count, under the semi-finish count attribute.
                    try
                    {
                        Part p = NXOpen.Session.GetSession().Parts.Work;
                        if (p != null)
                        {
                            Body body = p.Bodies.ToArray()[0];
                            body.SetUserAttribute("ELE_S_COUNT", -1, integerSemiFinish.Value.ToString(), Update.Option.Now);
                        }
                    }
                    catch (Exception) { }
                }
                else if (block == integerFinish)
                {
                    // Same as the rough count, under the finish count attribute.
                    try
                    {
                        Part p = NXOpen.Session.GetSession().Parts.Work;
                        if (p != null)
                        {
                            Body body = p.Bodies.ToArray()[0];
                            body.SetUserAttribute("ELE_F_COUNT", -1, integerFinish.Value.ToString(), Update.Option.Now);
                        }
                    }
                    catch (Exception) { }
                }
                else if (block == buttonHide)
                {
                    // The key manager is stopped while visibility changes, and the finally block
                    // restarts it with the current template even when toggling fails.
                    try
                    {
                        try
                        {
                            ElectrodeFKeyManager.Stop();
                            ToggleDialogVisibility();
                        }
                        catch (Exception ex) { theUI.NXMessageBox.Show(ElectrodeProgramRes.Hide, NXMessageBox.DialogType.Error, ex.ToString()); }
                    }
                    finally { ElectrodeFKeyManager.Start(ConfigData.Config.DefaultElectrodeProgramTemplate); }
                    // Returning here skips the electrode ID check below.
                    return 0;
                }
                else if (block == toggleAllowGeneration) { }
                // Runs after every branch that did not return early. A blank ID brings up a tip
                // and puts back the last ID accepted by the ID field branch, if one was
                // remembered.
                string eleId = stringElectrodeId.GetProperties().GetString("Value");
                if (string.IsNullOrWhiteSpace(eleId))
                {
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.Electrode_ID_Cannot_Be_Empty);
                    // 恢复之前的值
                    if (!string.IsNullOrWhiteSpace(_originalElectrodeId))
                    {
                        stringElectrodeId.GetProperties().SetString("Value", _originalElectrodeId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows the full exception text with the "Block Styler" title; the callback still
                // returns 0 afterwards.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Every path that reaches here, including the caught exceptions, reports 0 to
            // BlockStyler.
            return 0;
        }
    }
}
