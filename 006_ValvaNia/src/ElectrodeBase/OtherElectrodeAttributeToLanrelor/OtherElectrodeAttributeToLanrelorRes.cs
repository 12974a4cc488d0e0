namespace ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor
{
	/// <summary>
	/// Generated the same way as CreateElectrodeBaseRes; regenerate from the .resx rather than
	/// editing by hand.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	internal class OtherElectrodeAttributeToLanrelorRes
	{

		/// <summary>
		/// Separate from the cache in CreateElectrodeBaseRes, so each resource class loads its own
		/// resource set.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Setting Culture here does not change the language of CreateElectrodeBaseRes, and the
		/// reverse also holds.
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
				// Same unlocked lazy creation as the other resource class; a duplicate manager
				// built in a race is simply replaced.
				if (resourceMan == null)
				{
					// The base name includes the extra namespace segment, matching where this
					// .resx is embedded.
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
			set
			{
				resourceCulture = value;
			}
		}

		internal static string Attribute_type
		{
			get
			{
				// Returns null when the key is absent from every culture, including the neutral
				// one.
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
	}
}
