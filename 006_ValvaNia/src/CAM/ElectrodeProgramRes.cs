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
	}
}
