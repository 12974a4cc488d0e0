/*
 * Supports batch electrode programming in NX with four jobs: adding finish (F) operations for
 * rough (R) operations that have none, from a saved page snapshot; restoring the display and work
 * parts and closing the parts a batch opened; saving and later restoring the finished batch list
 * by part path or name; and wrapping NX UI calls so their errors are logged. These methods share
 * electrodeState, the analysis fields and the completedBatch* fields. CaptureCompletedBatchProject
 * must run before ResetSessionStateCore(false) so that the saved list outlives the reset.
 * ReleaseBatchPartsAndReset ends with ResetSessionStateCore(true), which discards that list.
 * TryRestoreCompletedBatchProject uses the list once and then clears it.
 */
using Exception = System.Exception;
using GalnoZo.CAM;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.CAM.Data;
using ValvaNia.Utils;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using NXOpen.CAM;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramV2
	{
		/// <summary>
		/// Returns true with applicable false when there is nothing to do. Returns false with error
		/// set when completion was needed but could not run or failed. The early exits do not
		/// change the part. Some checks that set applicable to true do so before any change is
		/// made.
		/// </summary>
		private bool TryCompleteMissingFinishOperations(ElectrodeProgramPageSnapshotV2 snapshot, out bool applicable, out string error)
		{
			applicable = false;
			error = null;
			Part workPart = Session.GetSession().Parts.Work;
			CAMSetup camSetup = workPart?.CAMSetup;
			string electrodeId = snapshot?.ElectrodeId;
			// With no CAM setup, no electrode id or no snapshot groups there is nothing to
			// compare, so this counts as success.
			if (camSetup == null || string.IsNullOrWhiteSpace(electrodeId) || snapshot.Groups == null)
			{
				return true;
			}

			string roughOperationGroupName = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName;
			string finishOperationGroupName = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName;
			// The root names join the electrode id and the template group name. For example, id
			// "E1" and rough name "R" give "E1-R".
			string roughRootName = electrodeId + "-" + roughOperationGroupName;
			string finishRootName = electrodeId + "-" + finishOperationGroupName;
			// The snapshot must hold a step group whose display name starts with the rough root.
			// Without one, this electrode has no R program to complete.
			if (!snapshot.Groups.Any(group => group != null && CamProgramGroupNameMatcherV2.HasPrefix(group.DisplayName, roughRootName)))
			{
				return true;
			}

			NCGroup roughRoot;
			NCGroup finishRoot;
			try
			{
				roughRoot = camSetup.CAMGroupCollection.FindObject(roughRootName);
				finishRoot = camSetup.CAMGroupCollection.FindObject(finishRootName);
			}
			catch (Exception)
			{
				return true;
			}
			// Completion only fills gaps in an F program that already exists. It needs both roots
			// and at least one F subgroup that already holds an operation.
			if (roughRoot == null || finishRoot == null ||
				!finishRoot.GetMembers().OfType<NCGroup>().Any(group => group.GetMembers().OfType<Operation>().Any()))
			{
				return true;
			}

			WorkingScheme snapshotScheme = BuildWorkingScheme(snapshot);
			List<ElectrodeProgramPendingLoadedOperationV2> pendingOperations =
				new List<ElectrodeProgramPendingLoadedOperationV2>();
			// Each R subgroup is paired with the snapshot step group of the same display name,
			// ignoring case. R subgroups that are not in the snapshot are skipped.
			foreach (NCGroup roughGroup in roughRoot.GetMembers().OfType<NCGroup>())
			{
				StepGroup displayStepGroup = snapshotScheme.DisplayStepGroups.FirstOrDefault(
					group => string.Equals(group.DisplayName, roughGroup.Name, StringComparison.OrdinalIgnoreCase));
				if (displayStepGroup == null)
				{
					continue;
				}

				string roughGroupName = roughGroup.Name;
				// The F subgroup name takes the R root prefix off and puts the F root in its
				// place. For example, "E1-R_2" has suffix "_2", which gives "E1-F_2".
				string roughGroupSuffix = roughGroupName.Substring(roughRootName.Length);
				string finishGroupName = finishRootName + roughGroupSuffix;
				NCGroup finishGroup = finishRoot.GetMembers().OfType<NCGroup>().FirstOrDefault(
					group => string.Equals(group.Name, finishGroupName, StringComparison.OrdinalIgnoreCase));
				// A missing F subgroup gives an empty list, so every R operation in that subgroup
				// is treated as missing.
				List<string> finishOperationNames = finishGroup?.GetMembers().OfType<Operation>().Select(operation => operation.Name).ToList()
                                                    ?? new List<string>();
				List<Operation> roughOperations = roughGroup.GetMembers().OfType<Operation>().ToList();
				List<Operation> missingRoughOperations = new List<Operation>();
				// First pass: an operation ending in "-R" plus digits pairs only with the F
				// operation whose name swaps that ending for "-F" and the same digits. For
				// example, "POCKET-R2" expects "POCKET-F2". A matched name is removed so it cannot
				// pair a second time.
				foreach (Operation roughOperation in roughOperations)
				{
					System.Text.RegularExpressions.Match supersedingMatch = System.Text.RegularExpressions.Regex.Match(
						roughOperation.Name ?? string.Empty,
						"-" + System.Text.RegularExpressions.Regex.Escape(roughOperationGroupName) + "(\\d+)$",
						System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if (supersedingMatch.Success)
					{
						string expectedName = roughOperation.Name.Substring(0, supersedingMatch.Index)
							+ "-" + finishOperationGroupName
							+ supersedingMatch.Groups[1].Value;
						int expectedIndex = finishOperationNames.FindIndex(
							name => string.Equals(name, expectedName, StringComparison.OrdinalIgnoreCase));
						if (expectedIndex >= 0)
						{
							finishOperationNames.RemoveAt(expectedIndex);
							continue;
						}
					}

					missingRoughOperations.Add(roughOperation);
				}
				// Second pass: operations without a digit suffix pair by base name once stage
				// suffixes are stripped. Digit-suffixed operations that missed their exact partner
				// get index -1, so they always become pending.
				foreach (Operation roughOperation in missingRoughOperations)
				{
					string roughOperationName = roughOperation.Name ?? string.Empty;
					bool hasSupersedingSuffix = System.Text.RegularExpressions.Regex.IsMatch(
						roughOperationName,
						"-" + System.Text.RegularExpressions.Regex.Escape(roughOperationGroupName) + "\\d+$",
						System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					string baseName = CamOperationAttributeNamesV2.StripAllStageSuffixes(roughOperation.Name);
					int finishIndex = hasSupersedingSuffix
						? -1
						: finishOperationNames.FindIndex(name => string.Equals(CamOperationAttributeNamesV2.StripAllStageSuffixes(name), baseName, StringComparison.OrdinalIgnoreCase));
					if (finishIndex >= 0)
					{
						finishOperationNames.RemoveAt(finishIndex);
					}
					else
					{
						// A pending operation needs its snapshot item, looked up by operation
						// name. Without that item completion stops before any F group is changed.
						OperationItemData item = displayStepGroup.Items.FirstOrDefault(
							candidate => candidate != null && string.Equals(candidate.OperationName, roughOperation.Name,
								StringComparison.OrdinalIgnoreCase));
						if (item == null)
						{
							applicable = true;
							error = "R 工序“" + roughOperation.Name + "”不在当前方案快照中，请重新打开方案页面保存后再试。";
							return false;
						}

						pendingOperations.Add(new ElectrodeProgramPendingLoadedOperationV2(roughOperation.Tag, item));
					}
				}
			}

			// Every R operation has an F partner, so nothing is pending and applicable stays
			// false.
			if (pendingOperations.Count == 0)
			{
				return true;
			}

			applicable = true;
			ElectrodeProgramLogV2.Write("PROJECT", "独立批量窗口：检测到 F 组待补齐工序 | 部件=" + SafePartName(workPart) + " | 数量=" + pendingOperations.Count);
			try
			{
				// Sets the instance fields (tool library, stock type, spark gaps) that EleAnalysis
				// and the completion service read, so they must be set before those calls.
				ToolLibraryName = snapshot.ToolLibrary;
				stockType = ResolveStockType(snapshot.ProcessingMethodKey);
				sparkGapConfig = new SparkGapConfig
				{
					Rough = snapshot.EnableRough,
					Fine = snapshot.EnableFinish,
					RoughGap = snapshot.RoughGap,
					FinishGap = snapshot.FinishGap
				};
				// Snapshots before version 2 carry no datum plane protection value, so the
				// template default is used. A missing scan height falls back to 3.0.
				double datumPlaneProtection = snapshot.Version >= 2 ? snapshot.DatumPlaneProtection : GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.DatumPlaneProtection;
				EleAnalysis(datumPlaneProtection, snapshot.ScanHeightUserValue ?? 3.0);
				if (!IsAnalysised || electrode == null)
				{
					throw new InvalidOperationException(ElectrodeProgramRes.BatchAnalysisNoData);
				}
				var loadedProgram = new ElectrodeProgramLoadedProgramServiceV2();
				// TryEnter must bind the current R program before pending operations are added. On
				// failure this throws before the F group is touched.
				if (!loadedProgram.TryEnter(snapshotScheme, camSetup, workPart, roughOperationGroupName))
				{
					throw new InvalidOperationException("无法绑定当前 R 程序组，未修改 F 组。");
				}
				loadedProgram.PendingOperations.AddRange(pendingOperations);
				var service = new ElectrodeProgramLoadedProgramCompletionServiceV2(
					loadedProgram,
					new ElectrodeProgramCamProgramServiceV2());
				string warning = null;
				// The callback that receives an item sets each such item to GenerateDisabled. The
				// message callback keeps the last warning, which becomes the error text if
				// completion reports failure.
				service.Complete(
					snapshotScheme,
					this,
					electrodeId,
					roughOperationGroupName,
					finishOperationGroupName,
					stockType,
					snapshot.RoughGap,
					snapshot.FinishGap,
					(operation, item) => { },
					item => { if (item != null) item.Generate = OperationItemData.GenerateDisabled; },
					message => { warning = message; },
					() => { });
				if (!service.LastCompletionSucceeded)
				{
					error = warning ?? "增量补齐未完成，已回滚。";
					return false;
				}
                return true;
            }
			catch (Exception ex)
			{
				// Any exception during analysis or completion is turned into a false result, with
				// the message and stack trace joined together as the error.
				error = ex.Message + ex.StackTrace;
				return false;
			}
		}

		/// <summary>
		/// Rebuilds a WorkingScheme from the snapshot. Groups that are null, empty, or contain only
		/// null items are skipped, display names are kept, and items go in as ToClone results. The
		/// caller has already checked that snapshot.Groups is not null.
		/// </summary>
		private static WorkingScheme BuildWorkingScheme(ElectrodeProgramPageSnapshotV2 snapshot)
		{
			var scheme = new WorkingScheme
			{
				ToolLibrary = snapshot.ToolLibrary,
				GroupByTool = snapshot.GroupByTool,
				DisplayStepGroups = new List<StepGroup>()
			};
			foreach (ElectrodeProgramStepGroupSnapshotV2 sourceGroup in snapshot.Groups)
			{
				if (sourceGroup?.Items == null || sourceGroup.Items.Count == 0)
				{
					continue;
				}
				var groupItems = sourceGroup.Items
					.Where(item => item != null)
					.Select(item => item.ToClone<OperationItemData>())
					.ToList();
				if (groupItems.Count == 0)
				{
					continue;
				}
				StepGroup group = new StepGroup(sourceGroup.StepType, groupItems)
				{
					DisplayName = sourceGroup.DisplayName
				};
				scheme.DisplayStepGroups.Add(group);
			}
			// RebuildFlatList runs after all groups are added, and MarkAsCreated follows it.
			scheme.RebuildFlatList();
			scheme.MarkAsCreated();
			return scheme;
		}

		/// <summary>
		/// Accepts either the localized resource text or the enum name, ignoring case. For example,
		/// "negativetool_z" gives NegativeToolZ. A null or unknown value gives None.
		/// </summary>
		private static AutoCamStockTypeEnum ResolveStockType(string value)
		{
			if (string.Equals(value, ElectrodeProgramRes.Stock_Allowance, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(value, "NegativeStock", StringComparison.OrdinalIgnoreCase))
			{
				return AutoCamStockTypeEnum.NegativeStock;
			}
			if (string.Equals(value, ElectrodeProgramRes.Tool_Path_Offset, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(value, "NegativeTool", StringComparison.OrdinalIgnoreCase))
			{
				return AutoCamStockTypeEnum.NegativeTool;
			}
			if (string.Equals(value, ElectrodeProgramRes.NegativeToolZ, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(value, "NegativeTool_Z", StringComparison.OrdinalIgnoreCase))
			{
				return AutoCamStockTypeEnum.NegativeToolZ;
			}
			return AutoCamStockTypeEnum.None;
		}

		/// <summary>
		/// A null result gives the resource message. Otherwise the first failure's message is
		/// returned, or fixed generic text when that message is blank or there are no failures.
		/// </summary>
		private static string FirstOperationError(OperationBatchResultV2 result)
		{
			if (result == null)
			{
				return ElectrodeProgramRes.BatchOperationNoResult;
			}
			OperationGenerationResultV2 failed = result.Failures.FirstOrDefault();
			return string.IsNullOrWhiteSpace(failed?.ErrorMessage) ? "工序或刀路计算失败。" : failed.ErrorMessage;
		}

		/// <summary>
		/// Reading the name of a stale part object can throw. This returns null in that case, so
		/// logging and identity matching can go on.
		/// </summary>
		private static string SafePartName(Part part)
		{
			try
			{
				return ((NXObject)part)?.Name;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Same as SafePartName, but for the full path. The path is the main key in FindOpenPart
		/// and IsSamePartIdentity.
		/// </summary>
		private static string SafePartPath(Part part)
		{
			try
			{
				return ((BasePart)part)?.FullPath;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Picks the first entry on the electrode layer that is non-null, has a non-null tag and is
		/// a solid body. An entry that throws while being checked is logged and skipped rather than
		/// ending the search.
		/// </summary>
		public bool TryGetPrimaryElectrodeBody(out Body body)
		{
			body = null;
			if (bodiesOnElectrodeLayer == null || bodiesOnElectrodeLayer.Length <= 0)
			{
				return false;
			}

			foreach (Body candidate in bodiesOnElectrodeLayer)
			{
				if (candidate == null)
				{
					continue;
				}

				try
				{
					if (candidate.Tag == NXOpen.Tag.Null || !candidate.IsSolidBody)
					{
						continue;
					}

					body = candidate;
					return true;
				}
				catch (Exception ex)
				{
					Debug.WriteLine("忽略已经失效的电极层实体: " + ex.Message + ex.StackTrace);
				}
			}

			return false;
		}

		/// <summary>
		/// Clears the analysis result so that IsAnalysised is false until EleAnalysis runs again.
		/// </summary>
		private void ResetAnalysisState()
		{
			IsAnalysised = false;
			dataAnalysis = null;
			electrode = null;
			electrodeAttribute = null;
			TextConfig = null;
		}

		public void ReleaseBatchPartsAndReset(Part originalDisplayPart)
		{
			ReleaseBatchPartsAndReset(originalDisplayPart, originalDisplayPart);
		}

		/// <summary>
		/// Capture must come first: the reset passes false, so the list captured here survives for
		/// TryRestoreCompletedBatchProject.
		/// </summary>
		public void ResetSessionStateAfterCompletedBatch()
		{
			CaptureCompletedBatchProject();
			ResetSessionStateCore(false);
		}

		/// <summary>
		/// First moves display and work to parts the batch does not own, then closes the owned
		/// parts that are still open. Each step logs and absorbs its own errors, and the finally
		/// block always resets the session, including the saved completed list.
		/// </summary>
		public void ReleaseBatchPartsAndReset(Part originalDisplayPart, Part originalWorkPart)
		{
			// The owned-part list is taken from GetOwnedPartsSnapshot before anything else, and
			// the close loop walks this list.
			List<Part> batchParts = electrodeState.GetOwnedPartsSnapshot();
			ElectrodeProgramBugLogV2.WriteStep("收尾-释放图档：开始 | 批量图档数="
				+ batchParts.Count.ToString(CultureInfo.InvariantCulture) + " | 原始显示部件="
				+ SafePartName(originalDisplayPart) + " | 原始工作部件=" + SafePartName(originalWorkPart));
			try
			{
				// Display target: the original display part if it is open and not owned, otherwise
				// the first open part that is not owned. Work target: the original work part under
				// the same test, otherwise the display target.
				Part restorePart = FindOpenNonOwnedPart(originalDisplayPart);
				Part restoreWorkPart = IsPartOpen(originalWorkPart) && !electrodeState.IsOwnedPart(originalWorkPart)
					? originalWorkPart
					: restorePart;
				try
				{
					Session session = Session.GetSession();
					// The display is reselected whenever either the display or the work part
					// differs from the target, not only when the display differs.
					bool shouldRestoreDisplayPart = restorePart != null
						&& (!IsSamePart(session.Parts.Display, restorePart)
							|| !IsSamePart(session.Parts.Work, restorePart));
					bool shouldRestoreWorkPart = restoreWorkPart != null && !IsSamePart(session.Parts.Work, restoreWorkPart);
					PartLoadStatus status = null;
					try
					{
						if (restorePart != null && shouldRestoreDisplayPart)
						{
							ElectrodeProgramBugLogV2.WriteStep("收尾-释放图档：恢复显示部件 | 目标=" + SafePartName(restorePart));
							PrepareNavigatorForCamPartSwitch(session);
							session.Parts.SetActiveDisplay(
								restorePart,
								DisplayPartOption.AllowAdditional,
								PartDisplayPartWorkPartOption.UseLast,
								out status);
						}

						// The work part is checked again here, after any display switch, rather
						// than relying on the earlier shouldRestoreWorkPart value.
						if (restoreWorkPart != null && !IsSamePart(session.Parts.Work, restoreWorkPart))
						{
							ElectrodeProgramBugLogV2.WriteStep("收尾-释放图档：恢复工作部件 | 目标=" + SafePartName(restoreWorkPart));
							session.Parts.SetWork(restoreWorkPart);
						}
					}
					finally
					{
						// The load status from SetActiveDisplay is disposed even if SetWork
						// throws.
						status?.Dispose();
					}
				}
				catch (Exception ex)
				{
					Debug.WriteLine("恢复原显示/工作部件失败: " + ex.Message + ex.StackTrace);
					ElectrodeProgramBugLogV2.WriteException("EXCEPTION", "收尾-释放图档：恢复原显示/工作部件失败（已兜住）", ex);
				}

				foreach (Part part in batchParts)
				{
					if (!IsPartOpen(part))
					{
						continue;
					}
					// A batch part that is still the display or work part stays open.
					// IsDisplayOrWorkPart returns true when it cannot tell, so a part in doubt is
					// also kept.
					if (IsDisplayOrWorkPart(part))
					{
						Debug.WriteLine("跳过仍为显示或工作部件的批量部件，避免关闭活动 NX 对象: "
							+ ((NXObject)part).Name);
						continue;
					}

					// A part that fails to close is logged, and the loop moves on to the next
					// part.
					try
					{
						ElectrodeProgramBugLogV2.WriteStep("收尾-释放图档：关闭图档 | " + SafePartName(part));
						// Keep already generated toolpaths/operations. Never discard unsaved model changes here.
						part.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.DontCloseModified, null);
					}
					catch (Exception ex)
					{
						Debug.WriteLine("批量电极部件未关闭（可能包含修改）: " + ex.Message + ex.StackTrace);
						ElectrodeProgramBugLogV2.WriteException("EXCEPTION",
							"收尾-释放图档：图档未关闭（已兜住） | " + SafePartName(part), ex);
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLine("清理批量电极部件失败: " + ex.Message + ex.StackTrace);
				ElectrodeProgramBugLogV2.WriteException("EXCEPTION", "收尾-释放图档：清理批量电极部件失败（已兜住）", ex);
			}
			finally
			{
				ResetSessionStateCore(true);
				ElectrodeProgramBugLogV2.WriteStep("收尾-释放图档：复位完成");
			}
		}

		/// <summary>
		/// Records path, name, status, page state and error for each electrode in list order.
		/// Entries with neither a path nor a name are dropped. If nothing is kept, the field is set
		/// to null instead of an empty list.
		/// </summary>
		private void CaptureCompletedBatchProject()
		{
			List<CompletedBatchElectrodeState> states = new List<CompletedBatchElectrodeState>();
			for (int index = 0; index < electrodeState.ElectrodeList.Count; index++)
			{
				Part part = electrodeState.ElectrodeList[index];
				string partPath = SafePartPath(part);
				string partName = SafePartName(part);
				if (string.IsNullOrWhiteSpace(partPath) && string.IsNullOrWhiteSpace(partName))
				{
					continue;
				}
				states.Add(new CompletedBatchElectrodeState
				{
					PartPath = partPath,
					PartName = partName,
					State = electrodeState.GetStatus(index),
					PageState = electrodeState.GetPageState(index),
					Error = electrodeState.GetError(index)
				});
			}
			completedBatchProjectState = states.Count > 0 ? states : null;
			// The current electrode is saved by identity, not by index, because indexes change
			// when the list is rebuilt.
			Part currentPart = electrodeState.IsCurrentIndexValid
				? electrodeState.ElectrodeList[electrodeState.CurrentIndex]
				: null;
			completedBatchCurrentPartPath = SafePartPath(currentPart);
			completedBatchCurrentPartName = SafePartName(currentPart);
		}

		/// <summary>
		/// Returns true only if at least one saved electrode was found open again and added back.
		/// </summary>
		private bool TryRestoreCompletedBatchProject()
		{
			List<CompletedBatchElectrodeState> states = completedBatchProjectState;
			if (states == null || states.Count == 0)
			{
				return false;
			}
			// The saved fields are cleared before any work, so a restore is tried at most once,
			// even if enumeration fails.
			completedBatchProjectState = null;
			string currentPartPath = completedBatchCurrentPartPath;
			string currentPartName = completedBatchCurrentPartName;
			completedBatchCurrentPartPath = null;
			completedBatchCurrentPartName = null;

			List<Part> openParts = new List<Part>();
			try
			{
				foreach (Part part in Session.GetSession().Parts)
				{
					if (part != null && IsPartOpen(part))
					{
						openParts.Add(part);
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLine("枚举已打开部件以恢复批量项目失败: " + ex.Message + ex.StackTrace);
				return false;
			}

			Part current = null;
			int restored = 0;
			foreach (CompletedBatchElectrodeState state in states)
			{
				Part part = FindOpenPart(openParts, state.PartPath, state.PartName);
				if (part == null)
				{
					continue;
				}
				// The index is looked up after adding rather than assumed. If the part cannot be
				// found in the list after adding, its saved state is not applied.
				electrodeState.AddElectrode(part, false);
				int index = electrodeState.IndexOfPart(part);
				if (index < 0)
				{
					continue;
				}
				if (!string.IsNullOrWhiteSpace(state.PageState))
				{
					electrodeState.SetPageState(index, state.PageState);
				}
				// Only Success and Failed are applied again. Any other saved status is left as
				// AddElectrode set it.
				if (state.State == ElectrodeState.Success)
				{
					electrodeState.MarkSuccess(index);
				}
				else if (state.State == ElectrodeState.Failed)
				{
					electrodeState.MarkFailed(index, state.Error);
				}
				if (IsSamePartIdentity(part, currentPartPath, currentPartName))
				{
					current = part;
				}
				restored++;
			}
			if (current != null)
			{
				electrodeState.SetCurrentByPart(current);
			}
			if (restored > 0)
			{
				ElectrodeProgramLogV2.Write("PROJECT", "已恢复上次完成的批量项目列表 | 电极数="
					+ restored.ToString(CultureInfo.InvariantCulture));
			}
			return restored > 0;
		}

		/// <summary>
		/// The path takes priority. The name is used only when no path was recorded, so a recorded
		/// path with no open match returns null even if a part with the same name is open.
		/// </summary>
		private static Part FindOpenPart(IEnumerable<Part> openParts, string partPath, string partName)
		{
			if (openParts == null)
			{
				return null;
			}
			if (!string.IsNullOrWhiteSpace(partPath))
			{
				foreach (Part part in openParts)
				{
					if (string.Equals(SafePartPath(part), partPath, StringComparison.OrdinalIgnoreCase))
					{
						return part;
					}
				}
			}
			if (string.IsNullOrWhiteSpace(partPath) && !string.IsNullOrWhiteSpace(partName))
			{
				foreach (Part part in openParts)
				{
					if (string.Equals(SafePartName(part), partName, StringComparison.OrdinalIgnoreCase))
					{
						return part;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the same rule as FindOpenPart: compare by path when one was recorded, and by name
		/// only when the path is blank.
		/// </summary>
		private static bool IsSamePartIdentity(Part part, string partPath, string partName)
		{
			if (part == null)
			{
				return false;
			}
			if (!string.IsNullOrWhiteSpace(partPath)
				&& string.Equals(SafePartPath(part), partPath, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			return string.IsNullOrWhiteSpace(partPath)
				&& !string.IsNullOrWhiteSpace(partName)
				&& string.Equals(SafePartName(part), partName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Clears the batch list, displays, CAM references, analysis and scheme. The electrode body
		/// array becomes empty rather than null, so TryGetPrimaryElectrodeBody returns false. The
		/// saved completed list is cleared only when the flag is set.
		/// </summary>
		private void ResetSessionStateCore(bool clearCompletedBatchProject)
		{
			electrodeState.Clear();
			displays?.Clear();
			bodiesOnElectrodeLayer = new Body[0];
			camSetup = null;
			camHelper = null;
			ResetAnalysisState();
			FinishGenerate = false;
			CreateOperationScheme = null;
			if (clearCompletedBatchProject)
			{
				completedBatchProjectState = null;
				completedBatchCurrentPartPath = null;
				completedBatchCurrentPartName = null;
			}
			ElectrodeProgramCamNavigatorV2.Reset();
		}

		/// <summary>
		/// Returns true if it cannot check, so callers leave the part open.
		/// </summary>
		private static bool IsDisplayOrWorkPart(Part part)
		{
			try
			{
				PartCollection parts = Session.GetSession().Parts;
				return IsSamePart(parts.Display, part) || IsSamePart(parts.Work, part);
			}
			catch (Exception)
			{
				return true;
			}
		}

		/// <summary>
		/// Two parts count as the same when they are the same reference or share a tag. A null
		/// argument or an exception gives false.
		/// </summary>
		private static bool IsSamePart(BasePart first, BasePart second)
		{
			if (first == null || second == null)
			{
				return false;
			}
			try
			{
				return ReferenceEquals(first, second) || first.Tag == second.Tag;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Falls back to the first part, in session enumeration order, that is not owned by the
		/// batch. It returns null if every part is owned or the enumeration throws.
		/// </summary>
		private Part FindOpenNonOwnedPart(Part preferredPart)
		{
			if (IsPartOpen(preferredPart) && !electrodeState.IsOwnedPart(preferredPart))
			{
				return preferredPart;
			}
			try
			{
				foreach (Part part in Session.GetSession().Parts)
				{
					if (!electrodeState.IsOwnedPart(part))
					{
						return part;
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLine("查找可恢复显示部件失败: " + ex.Message + ex.StackTrace);
			}
			return null;
		}

		/// <summary>
		/// A part counts as open when the session's part collection holds it, by reference or tag.
		/// Enumeration errors give false.
		/// </summary>
		private static bool IsPartOpen(Part part)
		{
			if (part == null)
			{
				return false;
			}
			try
			{
				foreach (Part candidate in Session.GetSession().Parts)
				{
					if (ReferenceEquals(candidate, part) || candidate.Tag == part.Tag)
					{
						return true;
					}
				}
			}
			catch (Exception)
			{
				return false;
			}
			return false;
		}

		/// <summary>
		/// Does nothing if the session is already in the target application. An exception from the
		/// switch is tolerated only when the application has changed anyway. A final check throws
		/// if the session is still not in the target.
		/// </summary>
		private static void SwitchApplicationAndVerify(string targetApplication)
		{
			Session session = Session.GetSession();
			if (string.Equals(session.ApplicationName, targetApplication, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}
			ElectrodeProgramBugLogV2.WriteStep("切换 NX 应用模块 | 当前=" + session.ApplicationName + " | 目标=" + targetApplication
				+ " | NX锁=" + UI.GetUI().AskLockStatus().ToString());
			try
			{
				session.ApplicationSwitchImmediate(targetApplication);
			}
			catch (Exception ex)
			{
				if (!string.Equals(session.ApplicationName, targetApplication, StringComparison.OrdinalIgnoreCase))
				{
					throw new InvalidOperationException(
						"NX 未能切换到目标应用模块 " + targetApplication + "：" + ex.Message + ex.StackTrace, ex);
				}
				NXException nxException = ex as NXException;
				string errorCode = nxException == null ? ex.GetType().Name : nxException.ErrorCode.ToString();
				Debug.WriteLine("应用已切换到 " + targetApplication + "，忽略切换完成后的回调异常 " + errorCode
					+ ": " + ex.Message + ex.StackTrace);
			}
			if (!string.Equals(session.ApplicationName, targetApplication, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidOperationException("NX 未能切换到目标应用模块 " + targetApplication
					+ "，当前模块为 " + session.ApplicationName + "。");
			}
			ElectrodeProgramBugLogV2.WriteStep("NX 应用模块切换完成 | 当前=" + session.ApplicationName);
		}

		private static void ShowMessageSafe(string message, NXMessageBox.DialogType dialogType)
        {
			ShowMessageSafe(null, message, dialogType);
		}

		/// <summary>
		/// A blank title uses the resource Tip text. A failure to show the box is logged, together
		/// with the message, and is not rethrown.
		/// </summary>
		private static void ShowMessageSafe(string title, string message, NXMessageBox.DialogType dialogType)
		{
			try
			{
				UI.GetUI().NXMessageBox.Show(string.IsNullOrWhiteSpace(title) ? ElectrodeProgramRes.Tip : title,
					dialogType, message);
			}
			catch (Exception ex)
			{
				Debug.WriteLine("显示 NX 提示失败: " + ex.Message + ex.StackTrace + "；原始消息: " + message);
				ElectrodeProgramLogV2.WriteException("UI", "显示 NX 提示失败", ex);
			}
		}

		/// <summary>
		/// Null lines are removed first, and nothing is written when none remain. By default the
		/// lines go through PubTools.WriteListingLog. Only when openWindow is true is the NX
		/// listing window opened and written line by line.
		/// </summary>
		private static void WriteToListingWindow(IEnumerable<string> lines, bool openWindow = false)
		{
			if (lines == null)
			{
				return;
			}
			string[] safeLines = lines.Where(line => line != null).ToArray();
			if (safeLines.Length == 0)
			{
				return;
			}
			try
			{
				if (!openWindow)
				{
					PubTools.WriteListingLog(safeLines);
					return;
				}
				ListingWindow listing = Session.GetSession().ListingWindow;
				listing.Open();
				foreach (string line in safeLines)
				{
					listing.WriteLine(line ?? string.Empty);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLine("写入 NX 信息窗口失败: " + ex.Message + ex.StackTrace);
				ElectrodeProgramLogV2.WriteException("UI", "写入 NX 信息窗口失败", ex);
			}
		}
		/// <summary>
		/// Writes the start banner with openWindow left false, so it goes through the listing log
		/// path. It also writes the count to the project log.
		/// </summary>
		private static void NotifyBatchStart(int electrodeCount)
		{
			WriteToListingWindow(new[]
			{
				"==================================================================",
				"电极自动编程：开始批量生成工序与刀路",
				"图档数量：" + electrodeCount.ToString(),
				"说明：生成期间 NX 界面会锁定，请等待“批量完成”提示后再操作；",
				"      生成过程中请不要点击工序导航器。",
				"==================================================================",
			});
			ElectrodeProgramLogV2.Write("PROJECT", "开始批量生成 | 图档数=" + electrodeCount.ToString());
		}
	}
}
