namespace ValvaNia.ElectrodeInputOut;

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
internal class PartBodyNamingRes
{
	private static ResourceManager resourceMan;

	private static CultureInfo resourceCulture;

	internal PartBodyNamingRes()
	{
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal static ResourceManager ResourceManager
	{
		get
		{
			ResourceManager resourceManager = resourceMan;
			if (object.ReferenceEquals(resourceManager, null))
			{
				ResourceManager resourceManager2 = new ResourceManager("ValvaNia.ElectrodeInputOut.PartBodyNamingRes", typeof(PartBodyNamingRes).Assembly);
				resourceMan = resourceManager2;
				resourceManager = resourceManager2;
			}
			return resourceManager;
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

	internal static string Part_Body_Name => ResourceManager.GetString("Part_Body_Name", resourceCulture);

	internal static string Part_Body_Naming => ResourceManager.GetString("Part_Body_Naming", resourceCulture);

	internal static string Part_Name => ResourceManager.GetString("Part_Name", resourceCulture);

	internal static string Part_Naming => ResourceManager.GetString("Part_Naming", resourceCulture);
}
