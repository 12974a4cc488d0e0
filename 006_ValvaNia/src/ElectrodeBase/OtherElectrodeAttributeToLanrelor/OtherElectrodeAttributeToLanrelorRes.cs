/*
 * Gives typed, read-only access to named localized strings stored as resources in this class's
 * assembly. Every string property goes through the shared static ResourceManager, which is built
 * on the first property read and then reused. The static Culture value is passed to every lookup,
 * so setting it once changes the language of all strings read afterward. No setup call is needed
 * before reading any property.
 */
namespace ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor
{
	[global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	internal class OtherElectrodeAttributeToLanrelorRes
	{

		/// <summary>
		/// Cached manager shared by every string property; it stays null until ResourceManager is
		/// first read.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Null by default, and a null culture makes each GetString call use the calling thread's
		/// CurrentUICulture at that moment.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

		internal OtherElectrodeAttributeToLanrelorRes()
		{
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// There is no lock here, so concurrent first reads may each build a manager. The
				// one assigned last is kept, and both read the same embedded resources.
				if (resourceMan == null)
				{
					// The base name must match the namespace plus class name under which the
					// resources are embedded in the assembly. If it does not, every lookup throws
					// MissingManifestResourceException instead of returning text.
					global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor.OtherElectrodeAttributeToLanrelorRes", typeof(OtherElectrodeAttributeToLanrelorRes).Assembly);
					resourceMan = resourceManager;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			// This static setter changes the culture for every later lookup from any caller in the
			// process, not only for the current thread. Setting it back to null returns to
			// following CurrentUICulture.
			set
			{
				resourceCulture = value;
			}
		}

		internal static string Attribute_type
		{
			get
			{
				// The lookup runs at call time. It checks resourceCulture's resource set, then
				// falls back through parent cultures to the neutral resources, and returns null if
				// the key is in none of them. For example, with Culture null and a UI culture of
				// de-DE, it tries de-DE, then de, then the neutral set.
				return ResourceManager.GetString("Attribute_type", resourceCulture);
			}
		}

		internal static string Close_electrode_layer_after_completion
		{
			get
			{
				return ResourceManager.GetString("Close_electrode_layer_after_completion", resourceCulture);
			}
		}

		internal static string Coordinate_Redirection
		{
			get
			{
				return ResourceManager.GetString("Coordinate_Redirection", resourceCulture);
			}
		}

		internal static string Other_Electrode_Attribute_To_Lanrelor
		{
			get
			{
				return ResourceManager.GetString("Other_Electrode_Attribute_To_Lanrelor", resourceCulture);
			}
		}

		internal static string Other_Electrode_Attribute_Type
		{
			get
			{
				return ResourceManager.GetString("Other_Electrode_Attribute_Type", resourceCulture);
			}
		}

		internal static string Please_select_the_attribute_type
		{
			get
			{
				return ResourceManager.GetString("Please_select_the_attribute_type", resourceCulture);
			}
		}

		internal static string Select_Exist_Coordinates
		{
			get
			{
				return ResourceManager.GetString("Select_Exist_Coordinates", resourceCulture);
			}
		}

		internal static string Select_other_electrode
		{
			get
			{
				return ResourceManager.GetString("Select_other_electrode", resourceCulture);
			}
		}

		internal static string Set_WCS_to_Absolute
		{
			get
			{
				return ResourceManager.GetString("Set_WCS_to_Absolute", resourceCulture);
			}
		}

		internal static string There_is_no_attribute_information
		{
			get
			{
				return ResourceManager.GetString("There_is_no_attribute_information", resourceCulture);
			}
		}
		/// <summary>
		/// Key matching is case-sensitive because the manager's IgnoreCase stays false. A key that
		/// differs from the resource entry only in letter case yields null rather than the text.
		/// </summary>
		internal static string ConvertToOtherAikunWriteFailed
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherAikunWriteFailed", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchDisplayNotSwitched
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchDisplayNotSwitched", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchFailed
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchFailed", resourceCulture);
			}
		}

		/// <summary>
		/// This getter returns the stored text unchanged. Any placeholders in that text are left
		/// for the caller to fill, for example with string.Format.
		/// </summary>
		internal static string ConvertToOtherBatchFileCount
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchFileCount", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchFileFilter
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchFileFilter", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchInvalidTarget
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchInvalidTarget", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchMissingConfig
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchMissingConfig", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchNullPart
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchNullPart", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchOpenFailed
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchOpenFailed", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchSelectTarget
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchSelectTarget", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchSetDisplayFailed
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchSetDisplayFailed", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchSetWorkFailed
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchSetWorkFailed", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchSucceeded
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchSucceeded", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchSwitchFailed
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchSwitchFailed", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchTarget
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchTarget", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchTitle
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchTitle", resourceCulture);
			}
		}

		internal static string ConvertToOtherBatchWorkNotSwitched
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherBatchWorkNotSwitched", resourceCulture);
			}
		}

		/// <summary>
		/// Each property name mirrors its key string exactly. Renaming one without renaming the
		/// matching resource entry makes that property return null.
		/// </summary>
		internal static string ConvertToOtherConvertedGroups
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherConvertedGroups", resourceCulture);
			}
		}

		internal static string ConvertToOtherMissingAttributes
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherMissingAttributes", resourceCulture);
			}
		}

		internal static string ConvertToOtherNoElectrodes
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherNoElectrodes", resourceCulture);
			}
		}

		internal static string ConvertToOtherNullPart
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherNullPart", resourceCulture);
			}
		}

		internal static string ConvertToOtherPartWriteFailed
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherPartWriteFailed", resourceCulture);
			}
		}

		internal static string ConvertToOtherTargetTitle
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherTargetTitle", resourceCulture);
			}
		}

		internal static string ConvertToOtherTitle
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherTitle", resourceCulture);
			}
		}

		internal static string ConvertToOtherUnsupportedTarget
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherUnsupportedTarget", resourceCulture);
			}
		}

		internal static string ConvertToOtherUpWriteFailed
		{
			get
			{
				return ResourceManager.GetString("ConvertToOtherUpWriteFailed", resourceCulture);
			}
		}

		/// <summary>
		/// As with every getter here, the value is not formatted or trimmed; callers get exactly
		/// what the resource entry holds for the chosen culture.
		/// </summary>
		internal static string Convert_Completed_Count
		{
			get
			{
				return ResourceManager.GetString("Convert_Completed_Count", resourceCulture);
			}
		}

		internal static string DuplicateBodyNoDirectionChangedRed
		{
			get
			{
				return ResourceManager.GetString("DuplicateBodyNoDirectionChangedRed", resourceCulture);
			}
		}

		/// <summary>
		/// Results are not cached in this class, so each read repeats the lookup. A Culture change
		/// made between two reads shows up in the second one.
		/// </summary>
		internal static string MultipleElectrodesKeepOne
		{
			get
			{
				return ResourceManager.GetString("MultipleElectrodesKeepOne", resourceCulture);
			}
		}
	}
}
