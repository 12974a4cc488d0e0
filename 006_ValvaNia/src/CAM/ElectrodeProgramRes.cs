using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace ValvaNia.CAM
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
	internal class ElectrodeProgramRes
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					ResourceManager resourceManager = new ResourceManager("ValvaNia.CAM.ElectrodeProgramRes", typeof(ElectrodeProgramRes).Assembly);
					resourceMan = resourceManager;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string Application_Solution => ResourceManager.GetString("Application_Solution", resourceCulture);

		internal static string Datum_Plane_Safety_Distance => ResourceManager.GetString("Datum_Plane_Safety_Distance", resourceCulture);

		internal static string Electrode_Program => ResourceManager.GetString("Electrode_Program", resourceCulture);

		internal static string Gap_Processing_method => ResourceManager.GetString("Gap_Processing_method", resourceCulture);

		internal static string Semi_Finish => ResourceManager.GetString("Semi_Finish", resourceCulture);

		internal static string Spark_Gap => ResourceManager.GetString("Spark_Gap", resourceCulture);

		internal static string Tool_collision_check => ResourceManager.GetString("Tool_collision_check", resourceCulture);

		internal static string Tool_Library => ResourceManager.GetString("Tool_Library", resourceCulture);

		internal static string Top_Residual_Height => ResourceManager.GetString("Top_Residual_Height", resourceCulture);

		internal ElectrodeProgramRes()
		{
		}

		internal static string Already_at_the_end => ResourceManager.GetString("Already_at_the_end", resourceCulture);

		internal static string Already_at_the_first => ResourceManager.GetString("Already_at_the_first", resourceCulture);

		internal static string Analytical_Electrode => ResourceManager.GetString("Analytical_Electrode", resourceCulture);

		internal static string AutoSchemeNotFound => ResourceManager.GetString("AutoSchemeNotFound", resourceCulture);

		internal static string BatchActivateFailed => ResourceManager.GetString("BatchActivateFailed", resourceCulture);

		internal static string BatchAddElectrodes => ResourceManager.GetString("BatchAddElectrodes", resourceCulture);

		internal static string BatchAddFailed => ResourceManager.GetString("BatchAddFailed", resourceCulture);

		internal static string BatchAddFirst => ResourceManager.GetString("BatchAddFirst", resourceCulture);

		internal static string BatchAnalysisNoData => ResourceManager.GetString("BatchAnalysisNoData", resourceCulture);

		internal static string BatchAnalyzeCompleted => ResourceManager.GetString("BatchAnalyzeCompleted", resourceCulture);

		internal static string BatchAnalyzeFailed => ResourceManager.GetString("BatchAnalyzeFailed", resourceCulture);

		internal static string BatchAnalyzeInvalid => ResourceManager.GetString("BatchAnalyzeInvalid", resourceCulture);

		internal static string BatchCalculationComplete => ResourceManager.GetString("BatchCalculationComplete", resourceCulture);

		internal static string BatchCalculationSkipped => ResourceManager.GetString("BatchCalculationSkipped", resourceCulture);

		internal static string BatchCleanupSaveFailed => ResourceManager.GetString("BatchCleanupSaveFailed", resourceCulture);

		internal static string BatchClose => ResourceManager.GetString("BatchClose", resourceCulture);

		internal static string BatchCompleted => ResourceManager.GetString("BatchCompleted", resourceCulture);

		internal static string BatchCurrentElectrode => ResourceManager.GetString("BatchCurrentElectrode", resourceCulture);

		internal static string BatchEditScheme => ResourceManager.GetString("BatchEditScheme", resourceCulture);

		internal static string BatchElectrodeColumn => ResourceManager.GetString("BatchElectrodeColumn", resourceCulture);

		internal static string BatchGenerate => ResourceManager.GetString("BatchGenerate", resourceCulture);

		internal static string BatchGenerateDocumentation => ResourceManager.GetString("BatchGenerateDocumentation", resourceCulture);

		internal static string BatchGenerationFailed => ResourceManager.GetString("BatchGenerationFailed", resourceCulture);

		internal static string BatchGenerationFinished => ResourceManager.GetString("BatchGenerationFinished", resourceCulture);

		internal static string BatchGenerationFinishedWithErrors => ResourceManager.GetString("BatchGenerationFinishedWithErrors", resourceCulture);

		internal static string BatchGenerationStopped => ResourceManager.GetString("BatchGenerationStopped", resourceCulture);

		internal static string BatchGenerationSuccess => ResourceManager.GetString("BatchGenerationSuccess", resourceCulture);

		internal static string BatchInitCamFailed => ResourceManager.GetString("BatchInitCamFailed", resourceCulture);

		internal static string BatchInvalidElectrodePart => ResourceManager.GetString("BatchInvalidElectrodePart", resourceCulture);

		internal static string BatchMorePostIssues => ResourceManager.GetString("BatchMorePostIssues", resourceCulture);

		internal static string BatchNoPostMachineSelected => ResourceManager.GetString("BatchNoPostMachineSelected", resourceCulture);

		internal static string BatchNoPostTemplate => ResourceManager.GetString("BatchNoPostTemplate", resourceCulture);

		internal static string BatchNoResult => ResourceManager.GetString("BatchNoResult", resourceCulture);

		internal static string BatchNoSuitablePostMachine => ResourceManager.GetString("BatchNoSuitablePostMachine", resourceCulture);

		internal static string BatchNotChecked => ResourceManager.GetString("BatchNotChecked", resourceCulture);

		internal static string BatchNotConfigured => ResourceManager.GetString("BatchNotConfigured", resourceCulture);

		internal static string BatchNotExecuted => ResourceManager.GetString("BatchNotExecuted", resourceCulture);

		internal static string BatchNotSaved => ResourceManager.GetString("BatchNotSaved", resourceCulture);

		internal static string BatchNothingToPost => ResourceManager.GetString("BatchNothingToPost", resourceCulture);

		internal static string BatchNxBusy => ResourceManager.GetString("BatchNxBusy", resourceCulture);

		internal static string BatchOperationNoResult => ResourceManager.GetString("BatchOperationNoResult", resourceCulture);

		internal static string BatchOutputDirectory => ResourceManager.GetString("BatchOutputDirectory", resourceCulture);

		internal static string BatchPairCheckFailed => ResourceManager.GetString("BatchPairCheckFailed", resourceCulture);

		internal static string BatchPairCompletionFailed => ResourceManager.GetString("BatchPairCompletionFailed", resourceCulture);

		internal static string BatchPairSaveFailed => ResourceManager.GetString("BatchPairSaveFailed", resourceCulture);

		internal static string BatchPairSaved => ResourceManager.GetString("BatchPairSaved", resourceCulture);

		internal static string BatchPartFilter => ResourceManager.GetString("BatchPartFilter", resourceCulture);

		internal static string BatchPartLoadFailed => ResourceManager.GetString("BatchPartLoadFailed", resourceCulture);

		internal static string BatchPending => ResourceManager.GetString("BatchPending", resourceCulture);

		internal static string BatchPostActivateFailed => ResourceManager.GetString("BatchPostActivateFailed", resourceCulture);

		internal static string BatchPostDocumentation => ResourceManager.GetString("BatchPostDocumentation", resourceCulture);

		internal static string BatchPostFailedDetail => ResourceManager.GetString("BatchPostFailedDetail", resourceCulture);

		internal static string BatchPostInitFailed => ResourceManager.GetString("BatchPostInitFailed", resourceCulture);

		internal static string BatchPostItemResult => ResourceManager.GetString("BatchPostItemResult", resourceCulture);

		internal static string BatchPostMachineMismatch => ResourceManager.GetString("BatchPostMachineMismatch", resourceCulture);

		internal static string BatchPostMachinesMissing => ResourceManager.GetString("BatchPostMachinesMissing", resourceCulture);

		internal static string BatchPostOperationIncomplete => ResourceManager.GetString("BatchPostOperationIncomplete", resourceCulture);

		internal static string BatchPostProcess => ResourceManager.GetString("BatchPostProcess", resourceCulture);

		internal static string BatchPostSettings => ResourceManager.GetString("BatchPostSettings", resourceCulture);

		internal static string BatchPostSkippedDetail => ResourceManager.GetString("BatchPostSkippedDetail", resourceCulture);

		internal static string BatchPostSummary => ResourceManager.GetString("BatchPostSummary", resourceCulture);

		internal static string BatchPostTemplateMissing => ResourceManager.GetString("BatchPostTemplateMissing", resourceCulture);

		internal static string BatchPostTitle => ResourceManager.GetString("BatchPostTitle", resourceCulture);

		internal static string BatchPostUploaded => ResourceManager.GetString("BatchPostUploaded", resourceCulture);

		internal static string BatchPrepareAssembly => ResourceManager.GetString("BatchPrepareAssembly", resourceCulture);

		internal static string BatchPreviewClearedSaved => ResourceManager.GetString("BatchPreviewClearedSaved", resourceCulture);

		internal static string BatchPreviouslyCalculatedSaved => ResourceManager.GetString("BatchPreviouslyCalculatedSaved", resourceCulture);

		internal static string BatchProcessing => ResourceManager.GetString("BatchProcessing", resourceCulture);

		internal static string BatchProgramTitle => ResourceManager.GetString("BatchProgramTitle", resourceCulture);

		internal static string BatchReactivateFailed => ResourceManager.GetString("BatchReactivateFailed", resourceCulture);

		internal static string BatchRemoveElectrodes => ResourceManager.GetString("BatchRemoveElectrodes", resourceCulture);

		internal static string BatchResultColumn => ResourceManager.GetString("BatchResultColumn", resourceCulture);

		internal static string BatchRetryPost => ResourceManager.GetString("BatchRetryPost", resourceCulture);

		internal static string BatchRetryPostTitle => ResourceManager.GetString("BatchRetryPostTitle", resourceCulture);

		internal static string BatchRetryUploadWarning => ResourceManager.GetString("BatchRetryUploadWarning", resourceCulture);

		internal static string BatchSaveColumn => ResourceManager.GetString("BatchSaveColumn", resourceCulture);

		internal static string BatchSaved => ResourceManager.GetString("BatchSaved", resourceCulture);

		internal static string BatchSchemeColumn => ResourceManager.GetString("BatchSchemeColumn", resourceCulture);

		internal static string BatchSchemeOpenTimeout => ResourceManager.GetString("BatchSchemeOpenTimeout", resourceCulture);

		internal static string BatchSchemePartClosed => ResourceManager.GetString("BatchSchemePartClosed", resourceCulture);

		internal static string BatchSchemeReadFailed => ResourceManager.GetString("BatchSchemeReadFailed", resourceCulture);

		internal static string BatchSchemeRequired => ResourceManager.GetString("BatchSchemeRequired", resourceCulture);

		internal static string BatchSchemeUndefined => ResourceManager.GetString("BatchSchemeUndefined", resourceCulture);

		internal static string BatchSelectFirst => ResourceManager.GetString("BatchSelectFirst", resourceCulture);

		internal static string BatchSettingsNotRead => ResourceManager.GetString("BatchSettingsNotRead", resourceCulture);

		internal static string BatchShopDocumentation => ResourceManager.GetString("BatchShopDocumentation", resourceCulture);

		internal static string BatchSkipped => ResourceManager.GetString("BatchSkipped", resourceCulture);

		internal static string BatchSomePartsOpen => ResourceManager.GetString("BatchSomePartsOpen", resourceCulture);

		internal static string BatchStatusColumn => ResourceManager.GetString("BatchStatusColumn", resourceCulture);

		internal static string BatchUploadDocumentation => ResourceManager.GetString("BatchUploadDocumentation", resourceCulture);

		internal static string BatchUploadSkipped => ResourceManager.GetString("BatchUploadSkipped", resourceCulture);

		internal static string BoundaryDataError => ResourceManager.GetString("BoundaryDataError", resourceCulture);

		internal static string CannotCopyOpsFromDiffGroups => ResourceManager.GetString("CannotCopyOpsFromDiffGroups", resourceCulture);

		internal static string Choosing_Cancel_Will_Not_Save_The_Operation => ResourceManager.GetString("Choosing_Cancel_Will_Not_Save_The_Operation", resourceCulture);

		internal static string CreateOperationFailed => ResourceManager.GetString("CreateOperationFailed", resourceCulture);

		internal static string CreateTempTool => ResourceManager.GetString("CreateTempTool", resourceCulture);

		internal static string CreateToolInNX => ResourceManager.GetString("CreateToolInNX", resourceCulture);

		internal static string Cu => ResourceManager.GetString("Cu", resourceCulture);

		internal static string CutLevelFormat => ResourceManager.GetString("CutLevelFormat", resourceCulture);

		internal static string Cutting => ResourceManager.GetString("Cutting", resourceCulture);

		internal static string Default_Tool => ResourceManager.GetString("Default_Tool", resourceCulture);

		internal static string Depth_of_Cut => ResourceManager.GetString("Depth_of_Cut", resourceCulture);

		internal static string Electrode_ID_Cannot_Be_Empty => ResourceManager.GetString("Electrode_ID_Cannot_Be_Empty", resourceCulture);

		internal static string Error => ResourceManager.GetString("Error", resourceCulture);

		internal static string ErrorDetail => ResourceManager.GetString("ErrorDetail", resourceCulture);

		internal static string FaceSelectionConflict => ResourceManager.GetString("FaceSelectionConflict", resourceCulture);

		internal static string Failed => ResourceManager.GetString("Failed", resourceCulture);

		internal static string Failed_to_update_image_display => ResourceManager.GetString("Failed_to_update_image_display", resourceCulture);

		internal static string Feed_Rate => ResourceManager.GetString("Feed_Rate", resourceCulture);

		internal static string FineA => ResourceManager.GetString("FineA", resourceCulture);

		internal static string Floor_Stock => ResourceManager.GetString("Floor_Stock", resourceCulture);

		internal static string General_Machine_Tool => ResourceManager.GetString("General_Machine_Tool", resourceCulture);

		internal static string GetElectrodeIdFailed => ResourceManager.GetString("GetElectrodeIdFailed", resourceCulture);

		internal static string Graphite => ResourceManager.GetString("Graphite", resourceCulture);

		internal static string Hide => ResourceManager.GetString("Hide", resourceCulture);

		internal static string High_Speed_Machine_Tool => ResourceManager.GetString("High_Speed_Machine_Tool", resourceCulture);

		internal static string MethodNotApplicableToArea => ResourceManager.GetString("MethodNotApplicableToArea", resourceCulture);

		internal static string MoveFailed => ResourceManager.GetString("MoveFailed", resourceCulture);

		internal static string Name => ResourceManager.GetString("Name", resourceCulture);

		internal static string NegativeToolZ => ResourceManager.GetString("NegativeToolZ", resourceCulture);

		internal static string NoGap => ResourceManager.GetString("NoGap", resourceCulture);

		internal static string NoSolidBodyInElectrode => ResourceManager.GetString("NoSolidBodyInElectrode", resourceCulture);

		internal static string NoSubFolderUnderR => ResourceManager.GetString("NoSubFolderUnderR", resourceCulture);

		internal static string NotExecuted => ResourceManager.GetString("NotExecuted", resourceCulture);

		internal static string OpCannotSetCutArea => ResourceManager.GetString("OpCannotSetCutArea", resourceCulture);

		internal static string OpenPartFileFirst => ResourceManager.GetString("OpenPartFileFirst", resourceCulture);

		internal static string OperationsCreateFailedRemoved => ResourceManager.GetString("OperationsCreateFailedRemoved", resourceCulture);

		internal static string ParamCannotBeZero => ResourceManager.GetString("ParamCannotBeZero", resourceCulture);

		internal static string ParameterError => ResourceManager.GetString("ParameterError", resourceCulture);

		internal static string PartNavigatorNotOpen => ResourceManager.GetString("PartNavigatorNotOpen", resourceCulture);

		internal static string Please_enter_the_name_of_the_temporary_tool => ResourceManager.GetString("Please_enter_the_name_of_the_temporary_tool", resourceCulture);

		internal static string QuickGroupingBatchActivateFailed => ResourceManager.GetString("QuickGroupingBatchActivateFailed", resourceCulture);

		internal static string QuickGroupingBatchFailed => ResourceManager.GetString("QuickGroupingBatchFailed", resourceCulture);

		internal static string QuickGroupingBatchFileFilter => ResourceManager.GetString("QuickGroupingBatchFileFilter", resourceCulture);

		internal static string QuickGroupingBatchFileMissing => ResourceManager.GetString("QuickGroupingBatchFileMissing", resourceCulture);

		internal static string QuickGroupingBatchFileReadOnly => ResourceManager.GetString("QuickGroupingBatchFileReadOnly", resourceCulture);

		internal static string QuickGroupingBatchLoadFailed => ResourceManager.GetString("QuickGroupingBatchLoadFailed", resourceCulture);

		internal static string QuickGroupingBatchNotProcessed => ResourceManager.GetString("QuickGroupingBatchNotProcessed", resourceCulture);

		internal static string QuickGroupingBatchSaved => ResourceManager.GetString("QuickGroupingBatchSaved", resourceCulture);

		internal static string QuickGroupingBatchSelectFiles => ResourceManager.GetString("QuickGroupingBatchSelectFiles", resourceCulture);

		internal static string QuickGroupingBatchSkipped => ResourceManager.GetString("QuickGroupingBatchSkipped", resourceCulture);

		internal static string QuickGroupingBatchStopped => ResourceManager.GetString("QuickGroupingBatchStopped", resourceCulture);

		internal static string QuickGroupingBatchSummary => ResourceManager.GetString("QuickGroupingBatchSummary", resourceCulture);

		internal static string QuickGroupingBatchSwitchToManufacturing => ResourceManager.GetString("QuickGroupingBatchSwitchToManufacturing", resourceCulture);

		internal static string QuickGroupingBatchTitle => ResourceManager.GetString("QuickGroupingBatchTitle", resourceCulture);

		internal static string QuickGroupingBatchUnsaved => ResourceManager.GetString("QuickGroupingBatchUnsaved", resourceCulture);

		internal static string QuickGroupingMissingTool => ResourceManager.GetString("QuickGroupingMissingTool", resourceCulture);

		internal static string QuickGroupingNameInUse => ResourceManager.GetString("QuickGroupingNameInUse", resourceCulture);

		internal static string QuickGroupingNoGroups => ResourceManager.GetString("QuickGroupingNoGroups", resourceCulture);

		internal static string QuickGroupingOpenCamPart => ResourceManager.GetString("QuickGroupingOpenCamPart", resourceCulture);

		internal static string QuickGroupingOrderCheckFailed => ResourceManager.GetString("QuickGroupingOrderCheckFailed", resourceCulture);

		internal static string QuickGroupingRefreshFailed => ResourceManager.GetString("QuickGroupingRefreshFailed", resourceCulture);

		internal static string QuickGroupingRollbackFailed => ResourceManager.GetString("QuickGroupingRollbackFailed", resourceCulture);

		internal static string QuickGroupingRolledBack => ResourceManager.GetString("QuickGroupingRolledBack", resourceCulture);

		internal static string QuickGroupingSummary => ResourceManager.GetString("QuickGroupingSummary", resourceCulture);

		internal static string QuickGroupingTitle => ResourceManager.GetString("QuickGroupingTitle", resourceCulture);

		internal static string QuickGroupingTreeTooLarge => ResourceManager.GetString("QuickGroupingTreeTooLarge", resourceCulture);

		internal static string Reference_Tool => ResourceManager.GetString("Reference_Tool", resourceCulture);

		internal static string RoughB => ResourceManager.GetString("RoughB", resourceCulture);

		internal static string RoughFolderNotFound => ResourceManager.GetString("RoughFolderNotFound", resourceCulture);

		internal static string SelectOperationFirst => ResourceManager.GetString("SelectOperationFirst", resourceCulture);

		internal static string Selection_Strategy => ResourceManager.GetString("Selection_Strategy", resourceCulture);

		internal static string SetAllPlanes => ResourceManager.GetString("SetAllPlanes", resourceCulture);

		internal static string SetBoundaryMultiLayer => ResourceManager.GetString("SetBoundaryMultiLayer", resourceCulture);

		internal static string SetElectrodeBoundary => ResourceManager.GetString("SetElectrodeBoundary", resourceCulture);

		internal static string SetOperationParameters => ResourceManager.GetString("SetOperationParameters", resourceCulture);

		internal static string Side_Stock => ResourceManager.GetString("Side_Stock", resourceCulture);

		internal static string SortFailed => ResourceManager.GetString("SortFailed", resourceCulture);

		internal static string Spindle_Speed => ResourceManager.GetString("Spindle_Speed", resourceCulture);

		internal static string StateDisplay => ResourceManager.GetString("StateDisplay", resourceCulture);

		internal static string Stepover => ResourceManager.GetString("Stepover", resourceCulture);

		internal static string Stepover_Type => ResourceManager.GetString("Stepover_Type", resourceCulture);

		internal static string Stock_Allowance => ResourceManager.GetString("Stock_Allowance", resourceCulture);

		internal static string Success => ResourceManager.GetString("Success", resourceCulture);

		internal static string TempToolSameNameExists => ResourceManager.GetString("TempToolSameNameExists", resourceCulture);

		internal static string TextContentEmpty => ResourceManager.GetString("TextContentEmpty", resourceCulture);

		internal static string Tip => ResourceManager.GetString("Tip", resourceCulture);

		internal static string Tolerance => ResourceManager.GetString("Tolerance", resourceCulture);

		internal static string ToolNameExistsInPart => ResourceManager.GetString("ToolNameExistsInPart", resourceCulture);

		internal static string Tool_Path_Offset => ResourceManager.GetString("Tool_Path_Offset", resourceCulture);

		internal static string TreeRefreshError => ResourceManager.GetString("TreeRefreshError", resourceCulture);

		internal static string UnsupportedToolType => ResourceManager.GetString("UnsupportedToolType", resourceCulture);

		internal static string Update_image_display => ResourceManager.GetString("Update_image_display", resourceCulture);

		internal static string Upload => ResourceManager.GetString("Upload", resourceCulture);
	}
}
