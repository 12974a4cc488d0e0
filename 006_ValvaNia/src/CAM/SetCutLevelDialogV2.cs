/*
 * Runs an NX Block Styler dialog that reads and edits the cut levels of one cavity-milling or
 * Z-level milling operation. The constructor resolves the operation from the work part.
 * dialogShown_cb then loads the global settings through an operation builder. RefreshCutLevelData
 * reloads the level array into cut_levels through native UF_CUT_LEVELS_load calls, and every
 * callback reads that array. Level 0 of the array is the top, and each later entry is a range
 * bottom shown as one list row. Edits from the geometry, depth and ZC fields and from apply_cb run
 * inside an invisible undo mark, are reloaded and checked, and are rolled back when a check
 * throws.
 */
using PelvaLio.Properties;
using GalnoZo.CAM;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using ValvaNia.CAM.Helper;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using BlockStyler = NXOpen.BlockStyler;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Holds one operation for its whole lifetime: Operation, WorkPart and CutDepth are fixed in
    /// the constructor, while cut_levels is replaced on every reload.
    /// </summary>
    public class SetCutLevelDialogV2 : DialogBase
    {
        #region 公共方法

        /// <summary>
        /// Checks run in this order: electrode, operation name, work part, CAM setup, the named
        /// operation, then its type. The first failure throws. Only after every check passes does
        /// it fill the static lookup maps and register CanApplyCutLevels, which the dialog consults
        /// to enable the OK button.
        /// </summary>
        public SetCutLevelDialogV2(ElectrodeProgramData electrode, OperationItemData selectedItem)
        {
            try
            {
                if (electrode == null)
                {
                    throw new ArgumentNullException(nameof(electrode));
                }

                if (selectedItem == null || string.IsNullOrWhiteSpace(selectedItem.OperationName))
                {
                    throw new ArgumentException("未选择有效的加工操作。", nameof(selectedItem));
                }

                SelectedName = selectedItem.OperationName;
                WorkPart = theSession?.Parts?.Work;
                if (WorkPart == null)
                {
                    throw new InvalidOperationException("当前没有有效的工作部件。");
                }

                if (WorkPart.CAMSetup == null)
                {
                    throw new InvalidOperationException("当前工作部件没有有效的 CAM Setup。");
                }

                Operation = WorkPart.CAMSetup.CAMOperationCollection.FindObject(SelectedName);
                if (Operation == null)
                {
                    throw new InvalidOperationException("未找到所选加工操作: " + SelectedName);
                }

                if (!SetCutLevelV2.IsSupportedOperation(Operation))
                {
                    throw new NotSupportedException("当前工序类型不支持设置切削层。设置切削层仅适用于型腔铣削和等高铣削工序。");
                }

                // The operation's own depth per cut is what doubleDepthPerCut shows whenever no
                // range row is selected.
                CutDepth = selectedItem.DepthPerCut;
                // These maps translate between the dialog's enumeration strings and NX enum values
                // in both directions. ApplyCutLevel and update_cb look values up by string, while
                // AskCutLevel and RefreshCutLevelData look strings up by value.
                InitTypesMap();
                InitStepoverTypesMap();
                InitParamValueIntentMap();
                InitParamClvRangeTypeMap();
                uFSession = UFSession.GetUFSession();
                theDialog.AddEnableOKButtonHandler(CanApplyCutLevels);
            }
            catch (Exception)
            {
                // A failure during construction releases the dialog before rethrowing. An error
                // from Dispose is discarded so the caller still sees the original exception, which
                // the bare throw rethrows with its stack intact.
                try
                {
                    Dispose();
                }
                catch (Exception)
                {
                }

                throw;
            }
        }

        /// <summary>
        /// Creates no level itself. It enters add mode and clears and focuses selection1, so the
        /// next face, edge or point picked there is added as a new range bottom by update_cb. While
        /// add is set, the OK button stays disabled and apply_cb refuses. Returns 0 on success and
        /// 1 after an error has been reported.
        /// </summary>
        public int AddCallback(ListBox list_box)
        {
            // updating is set while the dialog itself changes blocks. Returning early here keeps
            // list-box events raised by those changes from being handled as user actions.
            if (updating)
                return 0;

            updating = true;
            try
            {
                EnsureCutLevelCount(1, "Add cut level");
                add = true;
                // A range depth of 0 with the field disabled marks that no existing row is being
                // edited. The depth-per-cut field stays enabled so the user can set the new
                // range's depth before picking.
                doubleRangeDepth.Value = 0;

                doubleRangeDepth.Enable = false;
                doubleDepthPerCut.Enable = true;
                selection1.Enable = true;

                selection1.SetSelectedObjects(Array.Empty<TaggedObject>());
                selection1.Focus();
                return 0;
            }
            catch (Exception ex)
            {
                RecoverCutLevelData(ex);
                return 1;
            }
            finally
            {
                updating = false;
            }
        }

        public int DeleteCallback(ListBox list_box)
        {
            if (updating)
                return 0;

            updating = true;
            try
            {
                if (list_box0.SelectedItemIndex < 0)
                    return 0;

                // List rows start at level 1 because level 0 is the top, so row 2 deletes level id
                // 3. EnsureCutLevelIndex(3) then requires at least 4 loaded levels before the
                // native delete is called.
                int cl_id = list_box0.SelectedItemIndex + 1;
                int preferredIndex = list_box0.SelectedItemIndex;
                EnsureCutLevelIndex(cl_id, "Delete cut level");
                var deletedLevels = new UFCutLevels.CutLevelsStruct();
                uFSession.CutLevels.DeleteLevel(Operation.Tag, cl_id, ref deletedLevels);
                add = false;
                // Passing the old row index keeps the selection near where it was, because
                // RefreshCutLevelData clamps it. Deleting the last of 3 rows (index 2) leaves 2
                // rows and selects index 1.
                RefreshCutLevelData(preferredListIndex: preferredIndex);
                return 0;
            }
            catch (Exception ex)
            {
                // On failure the level data is reloaded so the list matches NX again, and the
                // error is shown to the user.
                RecoverCutLevelData(ex);
                return 1;
            }
            finally
            {
                updating = false;
            }
        }
        #endregion

        #region 内部私有方法

        /// <summary>
        /// Takes either a cavity or a Z-level milling builder as object and drives it through
        /// dynamic, since both are used here through the same CutLevel members. It writes the
        /// cut-level type and global depth per cut from the dialog and commits. The builder is
        /// destroyed in finally, even when a lookup or the commit throws.
        /// </summary>
        private void ApplyCutLevel(object builder)
        {
            try
            {
                dynamic camBuilder = builder;

                camBuilder.CutLevel.InitializeData();
                camBuilder.CutLevel.CutLevelType = TypesMap[enumCutLevel.ValueAsString];
                camBuilder.CutLevel.GlobalDepthPerCut.StepoverType = StepoverTypesMap[enumDepthPerCut.ValueAsString];
                // Constant uses a distance with a unit intent (mm, tool-diameter percent or flute
                // length). Any other stepover type uses the maximum scallop height instead.
                if (enumDepthPerCut.ValueAsString == SetCutLevelRes.Constant)
                {
                    camBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value = doubleMaxDistance.Value;
                    camBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Intent = ParamValueIntentMap[enumUnit.ValueAsString];
                }
                else
                {
                    camBuilder.CutLevel.GlobalDepthPerCut.ScallopBuilder.Value = doubleMaxScallopHeight.Value;
                }

                // Parameter 5400 is read as the range-type value and compared with
                // ParamClvRangeType. Only user-defined ranges have per-range depths written back.
                uFSession.Param.AskIntValue(Operation.Tag, 5400, out var rangeType);
                if (rangeType == (int)ParamClvRangeType.User_Defined)
                {
                    // Level i in cut_levels is range i-1 in the builder because level 0 is the
                    // top. With 4 levels, ranges 0, 1 and 2 receive the local depths of levels 1,
                    // 2 and 3.
                    for (var i = 1; i < cut_levels.num_levels; i++)
                    {
                        camBuilder.CutLevel.SetRangeDepthPerCut(i - 1, cut_levels.cut_levels[i].local_cut_depth);
                    }
                }

                camBuilder.Commit();
            }
            finally
            {
                ((dynamic)builder).Destroy();
            }
        }

        /// <summary>
        /// Does the reverse of ApplyCutLevel. It reads the type, stepover and values from the
        /// builder into the enumerations and fields and shows only the fields for the current
        /// stepover type. It then commits and destroys the builder and reloads the list with the
        /// first row selected. The previous updating value is restored rather than cleared, so a
        /// caller that already holds the flag, such as update_cb, keeps it.
        /// </summary>
        private void AskCutLevel(object bulider)
        {
            var previousUpdating = updating;
            updating = true;

            try
            {
                try
                {
                    dynamic builder = bulider;

                    builder.CutLevel.InitializeData();

                    enumCutLevel.ValueAsString = TypesMap.GetKey(builder.CutLevel.CutLevelType);

                    enumDepthPerCut.ValueAsString = StepoverTypesMap.GetKey(builder.CutLevel.GlobalDepthPerCut.StepoverType);
                    if (builder.CutLevel.GlobalDepthPerCut.StepoverType == StepoverBuilder.StepoverTypes.Constant)
                    {
                        doubleMaxDistance.Value = builder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value;
                        enumUnit.ValueAsString = ParamValueIntentMap.GetKey(builder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Intent);
                        StepoverTypeShow(true);
                    }
                    else
                    {
                        doubleMaxScallopHeight.Value = builder.CutLevel.GlobalDepthPerCut.ScallopBuilder.Value;
                        StepoverTypeShow(false);
                    }

                    builder.Commit();
                }
                finally
                {
                    ((dynamic)bulider).Destroy();
                }

                add = false;
                RefreshCutLevelData(preferredListIndex: 0);
            }
            finally
            {
                updating = previousUpdating;
            }
        }

        /// <summary>
        /// Reloads the level array and rebuilds the list, the top fields and the selected-row
        /// fields. The new data is validated before it replaces cut_levels, so a failed load leaves
        /// the previous array in place. Callers choose the row to select by tag, by Z or by list
        /// index. When none is given, the tag and Z of the current selection are captured first, so
        /// the same level stays selected even if rows shift.
        /// </summary>
        private void RefreshCutLevelData(Tag preferredTag = default, double? preferredZ = null, int? preferredListIndex = null)
        {
            var previousUpdating = updating;
            updating = true;
            try
            {
                var selectedIndex = preferredListIndex ?? list_box0.SelectedItemIndex;
                // The guard selectedIndex + 1 < num_levels keeps the lookup inside the old array.
                // With 3 levels, rows 0 and 1 are valid and a row index of 2 is skipped.
                if (preferredListIndex == null && preferredTag == Tag.Null && preferredZ == null &&
                    cutLevelDataAvailable && selectedIndex >= 0 && selectedIndex + 1 < cut_levels.num_levels)
                {
                    var selectedLevel = cut_levels.cut_levels[selectedIndex + 1];
                    preferredTag = selectedLevel.entity_tag;
                    preferredZ = selectedLevel.z_level;
                }

                var newData = ReadCutLevelData();
                ValidateCutLevelCount(newData, 1, "Refresh cut levels");
                uFSession.Param.AskIntValue(Operation.Tag, 5400, out var rangeType);
                var rangeTypeText = ParamClvRangeTypeMap.GetKey((ParamClvRangeType)rangeType);

                cut_levels = newData;
                cutLevelDataAvailable = true;
                var entries = new List<string>();
                for (var i = 1; i < cut_levels.num_levels; i++)
                {
                    // Each row shows depth below the top instead of absolute Z, next to that
                    // level's local depth. A top at 50 and a level at 30 display 20.
                    var range = cut_levels.cut_levels[0].z_level - cut_levels.cut_levels[i].z_level;
                    entries.Add(string.Format(ElectrodeProgramRes.CutLevelFormat,
                        range, cut_levels.cut_levels[i].local_cut_depth));
                }

                list_box0.SetListItems(entries.ToArray());
                // FindCutLevelIndex returns a level index of 1 or more, or -1; level 3 selects row
                // 2. Without a match the old row index is clamped into range: index 5 with 3 rows
                // becomes row 2, and -1 becomes row 0.
                var preferredListIndexInternal = FindCutLevelIndex(preferredTag, preferredZ);
                if (entries.Count > 0)
                {
                    list_box0.SelectedItemIndex = preferredListIndexInternal > 0
                        ? preferredListIndexInternal - 1
                        : Math.Max(0, Math.Min(selectedIndex, entries.Count - 1));
                }
                group1.Enable = true;
                group2.Enable = true;

                enumRangeType.ValueAsString = rangeTypeText;
                doubleZC.Value = cut_levels.cut_levels[0].z_level;
                // The top is the only level whose geometry is shown in selection0. The selected
                // range's geometry goes to selection1 in SyncSelectedCutLevel.
                SyncGeometrySelection(selection0, cut_levels.cut_levels[0].entity_tag);

                SyncSelectedCutLevel();
            }
            finally
            {
                updating = previousUpdating;
            }
        }

        /// <summary>
        /// Copies the selected row's depth below the top, its local depth and its geometry into the
        /// edit fields and enables them. With no valid row, it resets the range depth to 0 and the
        /// depth per cut to the operation's CutDepth, disables the fields and clears selection1.
        /// </summary>
        private void SyncSelectedCutLevel()
        {
            EnsureCutLevelCount(1, "Select cut level");
            if (list_box0.SelectedItemIndex >= 0 &&
                list_box0.SelectedItemIndex < cut_levels.num_levels - 1)
            {
                var levelIndex = list_box0.SelectedItemIndex + 1;
                doubleRangeDepth.Value = cut_levels.cut_levels[0].z_level - cut_levels.cut_levels[levelIndex].z_level;
                doubleDepthPerCut.Value = cut_levels.cut_levels[levelIndex].local_cut_depth;
                doubleRangeDepth.Enable = true;
                doubleDepthPerCut.Enable = true;
                selection1.Enable = true;
                SyncGeometrySelection(selection1, cut_levels.cut_levels[levelIndex].entity_tag);
            }
            else
            {
                doubleRangeDepth.Value = 0;
                doubleDepthPerCut.Value = CutDepth;

                doubleRangeDepth.Enable = false;
                doubleDepthPerCut.Enable = false;
                selection1.Enable = false;
                selection1.SetSelectedObjects(Array.Empty<TaggedObject>());
            }
        }

        /// <summary>
        /// Supplies every new level array that RefreshCutLevelData uses. The default loads the data
        /// natively for the current operation, and a derived class can override it because it is
        /// protected virtual.
        /// </summary>
        protected virtual UFCutLevels.CutLevelsStruct ReadCutLevelData()
        {
            LoadCutLevels(Operation.Tag, out var data);
            return data;
        }

        /// <summary>
        /// Searches levels 1 onward and never the top. It matches first by entity tag and then by Z
        /// within CutLevelTolerance, so a tag match wins even when a Z is also given. Returns -1
        /// when neither matches or both are absent.
        /// </summary>
        private int FindCutLevelIndex(Tag tag, double? z)
        {
            if (tag != Tag.Null)
            {
                for (var i = 1; i < cut_levels.num_levels; i++)
                {
                    if (cut_levels.cut_levels[i].entity_tag == tag)
                        return i;
                }
            }

            if (z.HasValue)
            {
                for (var i = 1; i < cut_levels.num_levels; i++)
                {
                    if (AreEqual(cut_levels.cut_levels[i].z_level, z.Value))
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Shows a level's defining geometry in a selection block. Points that
        /// GetSelectedLevelGeometry created on an edge are shown as that edge, which matches what
        /// the user picked. Null tags and objects that are not faces, edges or points clear the
        /// selection.
        /// </summary>
        private void SyncGeometrySelection(NXOpen.BlockStyler.SelectObject selection, Tag tag)
        {
            if (tag != Tag.Null)
            {
                TaggedObject obj = edgeReferences.TryGetValue(tag, out var reference)
                    ? reference.Edge
                    : NXOpen.Utilities.NXObjectManager.Get(tag);
                if (obj is Face || obj is Edge || obj is Point)
                {
                    selection.SetSelectedObjects(new TaggedObject[] { obj });
                    return;
                }
            }

            selection.SetSelectedObjects(Array.Empty<TaggedObject>());
        }

        /// <summary>
        /// Uses an absolute tolerance of 1e-8, so 30.000000005 equals 30 but 30.00000002 does not.
        /// </summary>
        private static bool AreEqual(double first, double second)
        {
            return Math.Abs(first - second) <= CutLevelTolerance;
        }

        /// <summary>
        /// Rejects NaN, both infinities and negative values; zero passes.
        /// </summary>
        private static bool IsFiniteNonNegative(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value) && value >= 0;
        }

        private double GetDepthPerCutValue()
        {
            var value = doubleDepthPerCut.Value;
            if (!IsFiniteNonNegative(value))
            {
                throw new InvalidOperationException("每刀切削深度必须是大于或等于零的有效数值。");
            }

            return value;
        }

        /// <summary>
        /// Shared error path for callbacks. It leaves add mode, tries to reload so the dialog shows
        /// what NX now holds, and reports the error. If the reload also fails, the data is marked
        /// unavailable, both exceptions are kept in the reported error, CanApplyCutLevels disables
        /// OK and EnsureCutLevelCount rejects later edits.
        /// </summary>
        private void RecoverCutLevelData(Exception error)
        {
            add = false;
            try
            {
                RefreshCutLevelData();
            }
            catch (Exception refreshException)
            {
                cutLevelDataAvailable = false;
                try
                {
                    group1.Enable = false;
                    group2.Enable = false;
                }
                catch (Exception)
                {
                }

                error = new InvalidOperationException(
                    error.Message + "\n切削层数据重新读取失败，请取消并重新打开设置切削层。",
                    new AggregateException(error, refreshException));
            }

            ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, error);
        }

        /// <summary>
        /// Every edit first checks that the last load succeeded, so the dialog never edits from an
        /// array that RecoverCutLevelData or dialogShown_cb has marked unusable.
        /// </summary>
        private void EnsureCutLevelCount(int minimumCount, string context)
        {
            if (!cutLevelDataAvailable)
            {
                throw new InvalidOperationException("切削层数据不可用，请取消并重新打开设置切削层。");
            }

            ValidateCutLevelCount(cut_levels, minimumCount, context);
        }

        /// <summary>
        /// Requires num_levels of at least minimumCount, a non-null array, and num_levels no larger
        /// than the array length, so every index below num_levels can be read. For a minimum of 2,
        /// a native count of 3 with a 2-element array fails, and the message reports both counts.
        /// </summary>
        private static void ValidateCutLevelCount(UFCutLevels.CutLevelsStruct data, int minimumCount, string context)
        {
            if (minimumCount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(minimumCount));
            }

            var levels = data.cut_levels;
            if (data.num_levels < minimumCount || levels == null || data.num_levels > levels.Length ||
                levels.Length < minimumCount)
            {
                var managedCount = levels == null ? 0 : levels.Length;
                throw new InvalidOperationException(
                    context + ": NX returned incomplete cut-level data " +
                    string.Format("(required {0}, native count {1}, managed count {2}).",
                        minimumCount, data.num_levels, managedCount));
            }
        }

        /// <summary>
        /// Level index n needs n+1 loaded levels, so index 2 requires 3. Negative indexes throw
        /// before the count check.
        /// </summary>
        private void EnsureCutLevelIndex(int levelIndex, string context)
        {
            if (levelIndex < 0)
            {
                throw new InvalidOperationException(
                    string.Format("{0}: invalid cut-level index {1}.", context, levelIndex));
            }

            EnsureCutLevelCount(levelIndex + 1, context);
        }

        /// <summary>
        /// The distance and unit fields and the scallop-height field are always shown opposite each
        /// other, matching the two branches in ApplyCutLevel.
        /// </summary>
        private void StepoverTypeShow(bool show)
        {
            doubleMaxDistance.Show = show;
            enumUnit.Show = show;
            doubleMaxScallopHeight.Show = !show;
        }

        /// <summary>
        /// Per-level edits call this first. When the range type is not user-defined, it is switched
        /// to user-defined with an empty struct; otherwise nothing changes.
        /// </summary>
        private void EnsureUserDefinedRanges()
        {
            uFSession.Param.AskIntValue(Operation.Tag, 5400, out var rangeType);
            var rangeData = new UFCutLevels.CutLevelsStruct();
            if (rangeType != (int)ParamClvRangeType.User_Defined)
                uFSession.CutLevels.SetRangeType(Operation.Tag, ParamClvRangeType.User_Defined, ref rangeData);
        }

        /// <summary>
        /// Runs an edit between an invisible undo mark and the mark's deletion. Any exception
        /// inside the edit, including a validation error thrown after the edit reloaded data,
        /// undoes to the mark and then rethrows the original. If the undo itself fails, both errors
        /// are wrapped together. The mark is deleted in every case.
        /// </summary>
        private void ExecuteCutLevelEdit(Action edit)
        {
            var mark = theSession.SetUndoMark(Session.MarkVisibility.Invisible, "Edit cut levels");
            try
            {
                edit();
            }
            catch (Exception editException)
            {
                try
                {
                    theSession.UndoToMark(mark, null);
                }
                catch (Exception rollbackException)
                {
                    throw new InvalidOperationException(
                        "切削层修改及撤销失败，请检查工序后重新打开对话框。",
                        new AggregateException(editException, rollbackException));
                }

                throw;
            }
            finally
            {
                theSession.DeleteUndoMark(mark, null);
            }
        }

        /// <summary>
        /// Moves level 0 to an explicit Z when newZ is given, or to the geometry in selection0 when
        /// newZ is null, and keeps the top's local depth. The checks run before the undo mark. The
        /// new Z must be finite and above the first range bottom by more than the tolerance: with
        /// the first bottom at 30, Z 30 is rejected and 31 accepted. An unchanged Z does nothing.
        /// </summary>
        private void EditTopLevel(double? newZ)
        {
            EnsureCutLevelCount(1, "Edit top cut level");
            // A copy of the live levels taken before the edit is needed because
            // RefreshCutLevelData replaces cut_levels, and ValidatePreservedRanges compares
            // against this copy.
            var previousLevels = cut_levels.cut_levels.Take(cut_levels.num_levels).ToArray();
            if (newZ.HasValue)
            {
                if (double.IsNaN(newZ.Value) || double.IsInfinity(newZ.Value))
                    throw new InvalidOperationException("顶部 ZC 必须是有效数值。");
                if (previousLevels.Length > 1 && newZ.Value <= previousLevels[1].z_level + CutLevelTolerance)
                    throw new InvalidOperationException("顶部必须高于第一个范围底部，请先调整范围边界。");
                if (AreEqual(newZ.Value, previousLevels[0].z_level))
                    return;
            }

            ExecuteCutLevelEdit(() =>
            {
                var geom = newZ.HasValue ? Tag.Null : GetSelectedLevelGeometry(selection0).Tag;
                // Picking the top's current geometry again returns from the lambda without any
                // native edit.
                if (!newZ.HasValue && geom == previousLevels[0].entity_tag)
                    return;
                EnsureUserDefinedRanges();
                var editedLevels = new UFCutLevels.CutLevelsStruct();
                if (newZ.HasValue)
                    uFSession.CutLevels.EditLevelUsingZ(Operation.Tag, 0, newZ.Value,
                        previousLevels[0].local_cut_depth, ref editedLevels);
                else
                    uFSession.CutLevels.EditLevelUsingGeom(Operation.Tag, 0, geom,
                        previousLevels[0].local_cut_depth, ref editedLevels);
                add = false;
                RefreshCutLevelData();
                // Index 0 is the only level allowed to change. If NX moved, merged or dropped any
                // range, the check throws and the undo mark restores the operation.
                ValidatePreservedRanges(previousLevels, 0);
            });
        }

        /// <summary>
        /// The level count must be unchanged, and every level except editedIndex must keep its tag,
        /// Z and local depth within tolerance. Each level must also sit more than the tolerance
        /// below the one before it. An editedIndex of -1, used by apply_cb, requires every level to
        /// be unchanged. Levels at 50, 30 and 20 pass; 50, 30 and 30 fail at index 2.
        /// </summary>
        private void ValidatePreservedRanges(CutLevelSingle[] previousLevels, int editedIndex)
        {
            if (cut_levels.num_levels != previousLevels.Length)
                throw new InvalidOperationException("修改会合并或删除已有范围，已撤销本次修改。请先调整范围边界。");

            for (var i = 0; i < previousLevels.Length; i++)
            {
                var current = cut_levels.cut_levels[i];
                var old = previousLevels[i];
                if (i != editedIndex && (current.entity_tag != old.entity_tag ||
                    !AreEqual(current.z_level, old.z_level) ||
                    !AreEqual(current.local_cut_depth, old.local_cut_depth)))
                {
                    throw new InvalidOperationException("修改影响了其他范围的边界或每刀切深，已撤销本次修改。");
                }

                if (i > 0 && cut_levels.cut_levels[i - 1].z_level <= current.z_level + CutLevelTolerance)
                    throw new InvalidOperationException("范围底部必须低于相邻范围的顶部，已撤销本次修改。");
            }
        }

        /// <summary>
        /// Turns the single picked object into the tag that defines a level. Faces and points are
        /// used as they are. An edge is reduced to the curve parameter nearest the pick point and
        /// represented by a smart point on the edge at that parameter. More than one selected
        /// object makes SingleOrDefault throw.
        /// </summary>
        private NXObject GetSelectedLevelGeometry(NXOpen.BlockStyler.SelectObject selection)
        {
            var selected = selection.GetSelectedObjects().SingleOrDefault();
            if (selected == null || selected.Tag == Tag.Null)
                throw new InvalidOperationException("请选择用于定义层高的面、边或点。");
            if (selected is Face || selected is Point)
                return (NXObject)selected;
            var edge = selected as Edge;
            if (edge == null)
                throw new InvalidOperationException("切削层仅支持选择面、边或点。");

            var evaluator = IntPtr.Zero;
            double parameter = 0;
            try
            {
                // The evaluator is freed in finally whenever it was created, even if the
                // closest-point evaluation throws.
                uFSession.Eval.Initialize2(edge.Tag, out evaluator);
                var point = selection.PickPoint;
                uFSession.Eval.EvaluateClosestPoint(evaluator, new double[] { point.X, point.Y, point.Z },
                    ref parameter, new double[3]);
            }
            finally
            {
                if (evaluator != IntPtr.Zero)
                    uFSession.Eval.Free(evaluator);
            }

            // A point made earlier on the same edge at the same parameter is reused. Picking the
            // same spot twice therefore gives the existing level's tag instead of creating another
            // point.
            foreach (var level in cut_levels.cut_levels.Take(cut_levels.num_levels))
            {
                if (edgeReferences.TryGetValue(level.entity_tag, out var existing) &&
                    existing.Edge.Tag == edge.Tag && AreEqual(existing.Parameter, parameter))
                {
                    return (NXObject)NXOpen.Utilities.NXObjectManager.Get(level.entity_tag);
                }
            }

            // The scalar and point are created in the work part with within-modeling update. They
            // are recorded in edgeReferences so SyncGeometrySelection can show the edge again.
            var scalar = WorkPart.Scalars.CreateScalar(parameter, Scalar.DimensionalityType.None, SmartObject.UpdateOption.WithinModeling);
            var point3d = WorkPart.Points.CreatePoint(edge, scalar, SmartObject.UpdateOption.WithinModeling);
            point3d.SetVisibility(SmartObject.VisibilityOption.Visible);
            edgeReferences[point3d.Tag] = new EdgeReference { Edge = edge, Parameter = parameter };
            return point3d;
        }

        /// <summary>
        /// Callers wrap native UF work in a using block over this. UF is initialized only when it
        /// is not already initialized, and terminated only in that case.
        /// </summary>
        internal static IDisposable EnterUfContext()
        {
            return new UfContext();
        }

        private sealed class EdgeReference
        {
            public Edge Edge;
            public double Parameter;
        }

        /// <summary>
        /// Remembers whether it performed the initialization, so disposal never terminates a UF
        /// session that was already running.
        /// </summary>
        private sealed class UfContext : IDisposable
        {
            private readonly bool ownsInitialization;

            internal UfContext()
            {
                // A return of 1 means UF is already initialized, so nothing is owned. A return of
                // 0 means it is not, so this context initializes it. Any other value throws.
                var initialized = _UF_is_initialized();
                if (initialized == 1)
                    return;
                if (initialized != 0)
                    throw new InvalidOperationException("无法确定 UF 初始化状态：" + initialized);
                var ret = _UF_initialize();
                if (ret != 0)
                    throw new InvalidOperationException("UF_initialize 失败，错误码=" + ret);
                ownsInitialization = true;
                ElectrodeProgramBugLogV2.WriteStep("切削层 UF 上下文：已按需初始化");
            }

            /// <summary>
            /// Terminates only if this instance initialized UF. Failures are logged and not thrown,
            /// so disposal at the end of a using block does not replace the exception that ended
            /// that block.
            /// </summary>
            public void Dispose()
            {
                if (!ownsInitialization)
                    return;
                try
                {
                    var ret = _UF_terminate();
                    if (ret != 0)
                        ElectrodeProgramBugLogV2.Write("UF", "切削层 UF_terminate 失败，错误码=" + ret);
                    else
                        ElectrodeProgramBugLogV2.WriteStep("切削层 UF 上下文：已释放");
                }
                catch (Exception ex)
                {
                    ElectrodeProgramBugLogV2.WriteException("UF", "切削层 UF_terminate 异常", ex);
                }
            }
        }

        /// <summary>
        /// Public entry for reading an operation's cut levels outside the dialog. The UF context
        /// covers both the load and the free.
        /// </summary>
        public static void LoadCutLevels(Tag operationTag, out UFCutLevels.CutLevelsStruct cutLevels)
        {
            using (EnterUfContext())
            {
                LoadCutLevelsCore(operationTag, out cutLevels);
            }
        }

        /// <summary>
        /// Calls UF_CUT_LEVELS_load, copies the header and both native level arrays into managed
        /// memory, then frees the native struct in finally. The first error wins: a load or marshal
        /// error is kept even if the free also fails, and a free error is thrown only when loading
        /// succeeded. On error, cutLevels stays default and the kept error is thrown after the
        /// free.
        /// </summary>
        private static void LoadCutLevelsCore(Tag operationTag, out UFCutLevels.CutLevelsStruct cutLevels)
        {
            cutLevels = default(UFCutLevels.CutLevelsStruct);
            IntPtr nativeStruct = IntPtr.Zero;
            Exception error = null;

            try
            {
                int ret = _CUT_LEVELS_load(operationTag, out nativeStruct);
                if (ret != 0)
                {
                    throw NXException.Create(ret);
                }

                if (nativeStruct == IntPtr.Zero)
                {
                    throw new InvalidOperationException("UF_CUT_LEVELS_load returned a null cut-level structure.");
                }

                _CutLevelsStruct headerData;
                try
                {
                    headerData = (_CutLevelsStruct)Marshal.PtrToStructure(nativeStruct, typeof(_CutLevelsStruct));
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Failed to marshal the native cut-level structure.", ex);
                }

                // Counts are checked against the range 0 to 100000 before marshalling. A negative
                // or huge count fails with a message instead of causing a large allocation or
                // out-of-range reads.
                ValidateNativeCount(headerData.num_levels, "cut_levels");
                ValidateNativeCount(headerData.num_top_off_levels, "top_off_levels");

                var cutLevelArray = MarshalNativeLevels(
                    headerData.cut_levels, headerData.num_levels, "cut_levels");
                var topOffLevelArray = MarshalNativeLevels(
                    headerData.top_off_levels, headerData.num_top_off_levels, "top_off_levels");

                cutLevels.num_levels = headerData.num_levels;
                cutLevels.cut_levels = cutLevelArray;
                cutLevels.num_top_off_levels = headerData.num_top_off_levels;
                cutLevels.top_off_levels = topOffLevelArray;
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                if (nativeStruct != IntPtr.Zero)
                {
                    try
                    {
                        var freeRet = _CUT_LEVELS_free(ref nativeStruct);
                        if (freeRet != 0 && error == null)
                        {
                            error = NXException.Create(freeRet);
                        }
                    }
                    catch (Exception freeException)
                    {
                        if (error == null)
                        {
                            error = new InvalidOperationException("UF_CUT_LEVELS_free failed.", freeException);
                        }
                    }
                }
            }

            if (error != null)
            {
                throw error;
            }
        }

        private static void ValidateNativeCount(int count, string fieldName)
        {
            if (count < 0 || count > MaxNativeCutLevelCount)
            {
                throw new InvalidOperationException(
                    string.Format("UF_CUT_LEVELS_load returned an invalid {0} count: {1}.", fieldName, count));
            }
        }

        /// <summary>
        /// Copies count consecutive CutLevelSingle structs starting at nativeArray. A count of 0
        /// returns an empty array without touching the pointer, while a non-zero count with a null
        /// pointer throws.
        /// </summary>
        private static CutLevelSingle[] MarshalNativeLevels(IntPtr nativeArray, int count, string fieldName)
        {
            if (count == 0)
            {
                return Array.Empty<CutLevelSingle>();
            }

            if (nativeArray == IntPtr.Zero)
            {
                throw new InvalidOperationException(
                    string.Format("UF_CUT_LEVELS_load returned a null {0} pointer for {1} entries.", fieldName, count));
            }

            var levels = new CutLevelSingle[count];
            try
            {
                var elementSize = Marshal.SizeOf(typeof(CutLevelSingle));
                for (var index = 0; index < count; index++)
                {
                    // The element index times the struct size gives the byte offset; with a
                    // 24-byte element, index 3 starts at byte 72. checked turns an overflowing
                    // offset into an exception, which the catch below wraps.
                    var byteOffset = checked(index * elementSize);
                    var elementPtr = IntPtr.Add(nativeArray, byteOffset);
                    levels[index] = (CutLevelSingle)Marshal.PtrToStructure(
                        elementPtr, typeof(CutLevelSingle));
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Failed to marshal native " + fieldName + " data.", ex);
            }

            return levels;
        }

        /// <summary>
        /// Traces the exception and then shows it with its stack trace in an NX error box. Any
        /// exception from tracing or from the message box is discarded, so reporting never throws
        /// back into the callback that called it.
        /// </summary>
        private static void ShowCallbackErrorSafely(string title, Exception ex)
        {
            try
            {
                Trace.TraceError("电极编程异常: {0}", ex);
            }
            catch (Exception)
            {
            }

            try
            {
                if (theUI != null)
                {
                    theUI.NXMessageBox.Show(title, NXOpen.NXMessageBox.DialogType.Error,
                        "电极编程功能执行异常，本次操作已停止：" + ex.Message + ex.StackTrace);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
        #region 私有变量和属性

        /// <summary>
        /// The dialog layout comes from embedded resource bytes, and its labels come from
        /// SetCutLevelRes.
        /// </summary>
        protected override byte[] DlxResource => Resources.OperationSetCutLevelDialog;
        protected override ResourceManager DlxLableResource => SetCutLevelRes.ResourceManager;
        /// <summary>
        /// Block references are filled by initialize_cb through FindBlock by name. They stay null
        /// until it succeeds, which is why callbacks check initialized first.
        /// </summary>
        private BlockStyler.Group group;
        private BlockStyler.Enumeration enumRangeType;
        private BlockStyler.Enumeration enumCutLevel;
        private BlockStyler.Enumeration enumDepthPerCut;
        private BlockStyler.DoubleBlock doubleMaxDistance;
        private BlockStyler.DoubleBlock doubleMaxScallopHeight;
        private BlockStyler.Enumeration enumUnit;
        private BlockStyler.Group group1;
        private BlockStyler.SelectObject selection0;
        private BlockStyler.DoubleBlock doubleZC;
        private BlockStyler.Group group2;
        private BlockStyler.SelectObject selection1;
        private BlockStyler.DoubleBlock doubleRangeDepth;
        private BlockStyler.Enumeration enumMeasurementOrigin;
        private BlockStyler.DoubleBlock doubleDepthPerCut;
        private BlockStyler.ListBox list_box0;

        private string SelectedName { get; set; }
        /// <summary>
        /// Holds the last loaded level data: index 0 is the top, and level i is shown as list row
        /// i-1. It is valid only while cutLevelDataAvailable is true.
        /// </summary>
        private UFCutLevels.CutLevelsStruct cut_levels = new UFCutLevels.CutLevelsStruct();
        private UFSession uFSession;
        /// <summary>
        /// True between AddCallback and the next selection1 pick. It is cleared by deletes, reloads
        /// after errors, range-type changes and row selection.
        /// </summary>
        private bool add;
        private Operation Operation { get; set; }
        /// <summary>
        /// Reentrancy guard. Callbacks that find it set return at once, so block values written by
        /// the dialog do not trigger edits.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Set after a successful RefreshCutLevelData and cleared when loading fails. The OK button
        /// and every EnsureCutLevelCount check depend on it.
        /// </summary>
        private bool cutLevelDataAvailable;
        /// <summary>
        /// True only after initialize_cb found every block. dialogShown_cb, apply_cb and update_cb
        /// do nothing before that.
        /// </summary>
        private bool initialized;
        private double CutDepth { get; set; }
        private Part WorkPart { get; set; }
        /// <summary>
        /// Maps the tag of each point made by GetSelectedLevelGeometry to the edge and parameter it
        /// was made from. The map is used both to reuse a point and to display that point as its
        /// edge.
        /// </summary>
        private readonly Dictionary<Tag, EdgeReference> edgeReferences =
            new Dictionary<Tag, EdgeReference>();

        /// <summary>
        /// Shared by all instances and filled by the constructor's Init calls. Each map goes from a
        /// display string to an NX enum value and back.
        /// </summary>
        private static BidirectionalDictionary<string, CutLevel.Types> TypesMap = new BidirectionalDictionary<string, CutLevel.Types>();
        private static BidirectionalDictionary<string, StepoverBuilder.StepoverTypes> StepoverTypesMap = new BidirectionalDictionary<string, StepoverBuilder.StepoverTypes>();
        private static BidirectionalDictionary<string, ParamValueIntent> ParamValueIntentMap = new BidirectionalDictionary<string, ParamValueIntent>();
        private static BidirectionalDictionary<string, ParamClvRangeType> ParamClvRangeTypeMap = new BidirectionalDictionary<string, ParamClvRangeType>();

        /// <summary>
        /// Absolute tolerance used for every Z and depth comparison, including the strict ordering
        /// checks between neighbouring levels.
        /// </summary>
        private const double CutLevelTolerance = 1e-8;
        /// <summary>
        /// Upper bound accepted by ValidateNativeCount for both native level counts.
        /// </summary>
        private const int MaxNativeCutLevelCount = 100000;

        /// <summary>
        /// The native load returns a pointer to a struct that must be released with
        /// UF_CUT_LEVELS_free, as LoadCutLevelsCore does.
        /// </summary>
        [DllImport("libufun_cam.dll", EntryPoint = "UF_CUT_LEVELS_load", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int _CUT_LEVELS_load(Tag operation_tag, out IntPtr cut_levels_ptr_addr);

        [DllImport("libufun_cam.dll", EntryPoint = "UF_CUT_LEVELS_free", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int _CUT_LEVELS_free(ref IntPtr cut_levels_ptr_addr);

        [DllImport("libufun.dll", EntryPoint = "UF_is_initialized", CallingConvention = CallingConvention.Cdecl)]
        private static extern int _UF_is_initialized();

        [DllImport("libufun.dll", EntryPoint = "UF_initialize", CallingConvention = CallingConvention.Cdecl)]
        private static extern int _UF_initialize();

        [DllImport("libufun.dll", EntryPoint = "UF_terminate", CallingConvention = CallingConvention.Cdecl)]
        private static extern int _UF_terminate();

        /// <summary>
        /// Mirrors the native header read by Marshal.PtrToStructure, so its field order and types
        /// determine the layout. Each count is followed by a pointer to its level array.
        /// </summary>
        private struct _CutLevelsStruct
        {
            public int num_levels;

            public IntPtr cut_levels;

            public int num_top_off_levels;

            public IntPtr top_off_levels;
        }

        #endregion

        #region 类初始化

        /// <summary>
        /// The labels added here are the strings enumCutLevel shows, so they must match that
        /// enumeration's items for lookups to succeed.
        /// </summary>
        private static void InitTypesMap()
        {
            TypesMap.Add(SetCutLevelRes.Constant, CutLevel.Types.Constant);
            TypesMap.Add(SetCutLevelRes.Optimized, CutLevel.Types.Optimized);
            TypesMap.Add(SetCutLevelRes.Bottom_Only, CutLevel.Types.BottomOnly);
        }

        private static void InitStepoverTypesMap()
        {
            StepoverTypesMap.Add(SetCutLevelRes.Constant, StepoverBuilder.StepoverTypes.Constant);
            StepoverTypesMap.Add(SetCutLevelRes.Scallop_Height, StepoverBuilder.StepoverTypes.ScallopHeight);
        }

        private static void InitParamValueIntentMap()
        {
            // Metric intent uses the literal label mm, while the other two labels come from
            // resources.
            ParamValueIntentMap.Add("mm", ParamValueIntent.Metric);
            ParamValueIntentMap.Add(SetCutLevelRes.Tool_Diameter, ParamValueIntent.DiaPct);
            ParamValueIntentMap.Add(SetCutLevelRes.Flute_Length, ParamValueIntent.FluteLength);
        }

        private static void InitParamClvRangeTypeMap()
        {
            ParamClvRangeTypeMap.Add(SetCutLevelRes.Auto, ParamClvRangeType.Auto);
            ParamClvRangeTypeMap.Add(SetCutLevelRes.Single, ParamClvRangeType.Single);
            ParamClvRangeTypeMap.Add(SetCutLevelRes.User_Defined, ParamClvRangeType.User_Defined);
        }
        #endregion

        #region Block UI Styler 回调

        /// <summary>
        /// Writes the global cut-level settings through a new builder for the operation's subtype
        /// and reloads the levels. When ranges were user-defined before applying, every range must
        /// be unchanged, otherwise the undo mark rolls the apply back. Returns 1 without acting
        /// while updating, before initialization, or in add mode.
        /// </summary>
        public override int apply_cb()
        {
            if (updating || !initialized)
                return 1;

            updating = true;
            try
            {
                EnsureCutLevelCount(1, "Apply cut levels");
                if (add)
                {
                    throw new InvalidOperationException("请先选择新增切削层的底部面、边或点。");
                }

                // The snapshot and the range type are both taken before the edit, so the later
                // check compares against the state the user started from.
                var previousLevels = cut_levels.cut_levels.Take(cut_levels.num_levels).ToArray();
                uFSession.Param.AskIntValue(Operation.Tag, 5400, out var rangeType);
                ExecuteCutLevelEdit(() =>
                {
                    uFSession.Obj.AskTypeAndSubtype(Operation.Tag, out _, out var subtype);
                    if (subtype == 260)
                        ApplyCutLevel(WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation));
                    else if (subtype == 263)
                        ApplyCutLevel(WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation));
                    else
                        throw new NotSupportedException("当前工序类型不支持设置切削层。设置切削层仅适用于型腔铣削和等高铣削工序。");
                    RefreshCutLevelData();
                    if (rangeType == (int)ParamClvRangeType.User_Defined)
                        ValidatePreservedRanges(previousLevels, -1);
                });
                return 0;
            }
            catch (Exception ex)
            {
                RecoverCutLevelData(ex);
                return 1;
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>
        /// Performs the first load of the dialog's data, and runs only after initialize_cb
        /// succeeded. The builder is chosen by operation subtype and handed to AskCutLevel, which
        /// also fills the list. A failure leaves cutLevelDataAvailable false, which keeps OK
        /// disabled and rejects edits.
        /// </summary>
        public override void dialogShown_cb()
        {
            if (!initialized)
                return;

            try
            {
                uFSession.Obj.AskTypeAndSubtype(Operation.Tag, out _, out var operationSubtype);

                // 260: Cavity Milling
                if (operationSubtype == 260)
                {
                    var bulider = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation);
                    AskCutLevel(bulider);
                }
                // 263: Zlevel Milling
                else if (operationSubtype == 263)
                {
                    var bulider = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation);
                    AskCutLevel(bulider);
                }
                else
                {
                    throw new NotSupportedException("当前工序类型不支持设置切削层。设置切削层仅适用于型腔铣削和等高铣削工序。");
                }
            }
            catch (Exception ex)
            {
                cutLevelDataAvailable = false;
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        /// <summary>
        /// Blocks while the dialog is open. An exception from showing the dialog is reported
        /// instead of thrown, and the value returned is always the default DialogResponse.
        /// </summary>
        public NXOpen.UIStyler.DialogResponse Show()
        {
            try
            {
                theDialog.Show();
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }

            return default(NXOpen.UIStyler.DialogResponse);
        }

        /// <summary>
        /// Both flags are cleared first, so a failed lookup leaves the dialog inert instead of
        /// half-initialized.
        /// </summary>
        public override void initialize_cb()
        {
            initialized = false;
            cutLevelDataAvailable = false;
            try
            {
                group = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                enumRangeType = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumRangeType");
                enumCutLevel = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCutLevel");
                enumDepthPerCut = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumDepthPerCut");
                doubleMaxDistance = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMaxDistance");
                doubleMaxScallopHeight = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMaxScallopHeight");
                enumUnit = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumUnit");
                group1 = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group1");
                selection0 = (BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");
                doubleZC = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleZC");
                group2 = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group2");
                selection1 = (BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection1");
                doubleRangeDepth = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleRangeDepth");
                enumMeasurementOrigin = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumMeasurementOrigin");
                doubleDepthPerCut = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleDepthPerCut");
                list_box0 = (BlockStyler.ListBox)theDialog.TopBlock.FindBlock("list_box0");
                list_box0.SetAddHandler(AddCallback);
                list_box0.SetDeleteHandler(DeleteCallback);
                // Faces and edges of solid bodies and point objects are the only selectable types
                // in both selection blocks, which matches what GetSelectedLevelGeometry accepts.
                Selection.MaskTriple[] mask =
                {
                    new Selection.MaskTriple(UFConstants.UF_solid_type, UFConstants.UF_solid_body_subtype, UFConstants.UF_UI_SEL_FEATURE_ANY_FACE),
                    new Selection.MaskTriple(UFConstants.UF_solid_type, UFConstants.UF_solid_body_subtype, UFConstants.UF_UI_SEL_FEATURE_ANY_EDGE),
                    new Selection.MaskTriple(UFConstants.UF_point_type, 0, 0)
                };
                selection0.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, mask);
                selection1.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, mask);
                selection0.PointOverlay = true;
                selection1.PointOverlay = true;
                selection0.StepStatusAsString = "Optional";
                selection1.StepStatusAsString = "Optional";
                // Set last, so if any block lookup or cast fails, initialized stays false and
                // every later callback returns early.
                initialized = true;
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        /// <summary>
        /// Enables OK only with initialized, loaded data, no pending add, at least the top level,
        /// and an array long enough for num_levels.
        /// </summary>
        private bool CanApplyCutLevels()
        {
            return initialized && cutLevelDataAvailable && !add && cut_levels.num_levels >= 1 &&
                   cut_levels.cut_levels != null && cut_levels.cut_levels.Length >= cut_levels.num_levels;
        }

        /// <summary>
        /// Dispatches on the block that changed. Every branch runs with updating set, so field
        /// changes made while handling it do not re-enter. Any exception goes to
        /// RecoverCutLevelData and returns 1.
        /// </summary>
        public override int update_cb(BlockStyler.UIBlock block)
        {
            if (updating || !initialized)
                return 0;

            updating = true;
            try
            {
                // A range-type change is applied natively at once, outside an undo mark. The
                // settings and levels are then re-read through a builder for the operation's
                // subtype.
                if (block == enumRangeType)
                {
                    EnsureCutLevelCount(1, "Change cut level range type");
                    add = false;
                    var newRangeType = ParamClvRangeTypeMap[enumRangeType.ValueAsString];
                    var data = new UFCutLevels.CutLevelsStruct();
                    uFSession.CutLevels.SetRangeType(this.Operation.Tag, newRangeType, ref data);
                    uFSession.Obj.AskTypeAndSubtype(Operation.Tag, out _, out var operationSubtype);
                    if (operationSubtype == 260)
                    {
                        var bulider = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(this.Operation);
                        AskCutLevel(bulider);
                    }
                    else if (operationSubtype == 263)
                    {
                        var bulider = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(this.Operation);
                        AskCutLevel(bulider);
                    }
                    else
                    {
                        throw new NotSupportedException("当前工序类型不支持设置切削层。设置切削层仅适用于型腔铣削和等高铣削工序。");
                    }
                }
                else if (block == enumCutLevel)
                {
                    // Changing the cut-level type only makes the visible stepover fields match the
                    // current enumDepthPerCut value again.
                    if (enumDepthPerCut.ValueAsString == SetCutLevelRes.Constant)
                    {
                        StepoverTypeShow(true);
                    }
                    else
                    {
                        StepoverTypeShow(false);
                    }
                }
                else if (block == enumDepthPerCut)
                {
                    if (enumDepthPerCut.ValueAsString == SetCutLevelRes.Constant)
                    {
                        StepoverTypeShow(true);
                    }
                    else
                    {
                        StepoverTypeShow(false);
                    }
                }
                else if (block == doubleMaxDistance)
                {
                }
                else if (block == doubleMaxScallopHeight)
                {
                }
                else if (block == enumUnit)
                {
                }
                else if (block == selection0)
                {
                    // An empty selection is ignored, so clearing selection0 never edits the top.
                    if (selection0.GetSelectedObjects().Length != 0)
                        EditTopLevel(null);
                }
                else if (block == doubleZC)
                {
                    EditTopLevel(doubleZC.Value);
                }
                else if (block == selection1)
                {
                    if (selection1.GetSelectedObjects().Length == 0)
                        return 0;

                    EnsureCutLevelCount(1, "Select cut level geometry");
                    // The depth is read and validated before the undo mark, so an invalid value
                    // throws without any edit.
                    var maxDepthPerCut = GetDepthPerCutValue();
                    ExecuteCutLevelEdit(() =>
                    {
                        var geom = GetSelectedLevelGeometry(selection1).Tag;
                        var editedLevels = new UFCutLevels.CutLevelsStruct();
                        if (add)
                        {
                            // In add mode, geometry that already defines a range is not added
                            // again; the refresh just selects that range.
                            var canAddRange = FindCutLevelIndex(geom, null) < 0;
                            var topZ = cut_levels.cut_levels[0].z_level;
                            if (canAddRange)
                            {
                                EnsureUserDefinedRanges();
                                uFSession.CutLevels.AddLevelsUsingGeom(Operation.Tag, 1, ref geom, maxDepthPerCut, ref editedLevels);
                            }
                            add = false;
                            RefreshCutLevelData(geom);
                            var newIndex = FindCutLevelIndex(geom, null);
                            // After a real add, the top must still be at its old Z, and the new
                            // level must exist below the top by more than the tolerance. With the
                            // top at 50, a new bottom at 50 throws and the add is undone.
                            if (canAddRange && (!AreEqual(cut_levels.cut_levels[0].z_level, topZ) ||
                                newIndex < 1 || cut_levels.cut_levels[newIndex].z_level >= topZ - CutLevelTolerance))
                                throw new InvalidOperationException("新增范围底部必须低于顶部，不能与顶部重合。");
                        }
                        else
                        {
                            if (list_box0.SelectedItemIndex < 0)
                                return;

                            var index = list_box0.SelectedItemIndex + 1;
                            EnsureCutLevelIndex(index, "Edit cut level geometry");
                            var existing = cut_levels.cut_levels[index];
                            // The same geometry with the same depth means nothing changed, so the
                            // fields are resynced without a native edit.
                            if (existing.entity_tag == geom && AreEqual(existing.local_cut_depth, maxDepthPerCut))
                            {
                                SyncSelectedCutLevel();
                                return;
                            }

                            var previousLevels = cut_levels.cut_levels.Take(cut_levels.num_levels).ToArray();
                            EnsureUserDefinedRanges();
                            uFSession.CutLevels.EditLevelUsingGeom(Operation.Tag, index, geom, maxDepthPerCut, ref editedLevels);
                            RefreshCutLevelData(geom);
                            ValidatePreservedRanges(previousLevels, index);
                        }
                    });
                }
                else if (block == doubleRangeDepth)
                {
                    if (add || list_box0.SelectedItemIndex < 0)
                        return 0;

                    var index = list_box0.SelectedItemIndex + 1;
                    EnsureCutLevelIndex(index, "Edit cut level depth");
                    if (!IsFiniteNonNegative(doubleRangeDepth.Value))
                    {
                        throw new InvalidOperationException("范围深度必须是大于或等于零的有效数值。");
                    }

                    // The field holds depth below the top, so a top at 50 with depth 15 targets Z
                    // 35. A target equal to the current Z is skipped.
                    var newZ = cut_levels.cut_levels[0].z_level - doubleRangeDepth.Value;
                    if (AreEqual(newZ, cut_levels.cut_levels[index].z_level))
                        return 0;

                    ExecuteCutLevelEdit(() =>
                    {
                        var previousLevels = cut_levels.cut_levels.Take(cut_levels.num_levels).ToArray();
                        EnsureUserDefinedRanges();
                        var editedLevels = new UFCutLevels.CutLevelsStruct();
                        uFSession.CutLevels.EditLevelUsingZ(Operation.Tag, index, newZ,
                            cut_levels.cut_levels[index].local_cut_depth, ref editedLevels);
                        RefreshCutLevelData(preferredZ: newZ);
                        ValidatePreservedRanges(previousLevels, index);
                    });
                }
                else if (block == enumMeasurementOrigin)
                {
                }
                else if (block == doubleDepthPerCut)
                {
                    // Only the selected range's depth changes. It is re-applied with the level's
                    // own geometry when it has one, otherwise with its Z, so the boundary stays
                    // where it is. In add mode, or with no row selected, the value just stays in
                    // the field for the next add.
                    var depthPerCut = GetDepthPerCutValue();
                    if (!add && list_box0.SelectedItemIndex >= 0)
                    {
                        var index = list_box0.SelectedItemIndex + 1;
                        EnsureCutLevelIndex(index, "Edit local cut depth");
                        var level = cut_levels.cut_levels[index];
                        if (AreEqual(level.local_cut_depth, depthPerCut))
                            return 0;

                        ExecuteCutLevelEdit(() =>
                        {
                            var previousLevels = cut_levels.cut_levels.Take(cut_levels.num_levels).ToArray();
                            EnsureUserDefinedRanges();
                            var editedLevels = new UFCutLevels.CutLevelsStruct();
                            if (level.entity_tag != Tag.Null)
                                uFSession.CutLevels.EditLevelUsingGeom(Operation.Tag, index, level.entity_tag, depthPerCut, ref editedLevels);
                            else
                                uFSession.CutLevels.EditLevelUsingZ(Operation.Tag, index, level.z_level, depthPerCut, ref editedLevels);
                            RefreshCutLevelData(level.entity_tag, level.z_level);
                            ValidatePreservedRanges(previousLevels, index);
                        });
                    }
                }
                else if (block == list_box0)
                {
                    // Selecting a row cancels add mode and loads that row into the edit fields.
                    add = false;
                    SyncSelectedCutLevel();
                }
            }
            catch (Exception ex)
            {
                RecoverCutLevelData(ex);
                return 1;
            }
            finally
            {
                updating = false;
            }

            return 0;
        }
        #endregion
    }
}
