using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace ValvaNia.ElectrodeTools
{
	[CompilerGenerated]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
	internal class CarveCharactersRes
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (CarveCharactersRes.resourceMan == null)
				{
					ResourceManager resourceManager = new ResourceManager("ValvaNia.ElectrodeTools.CarveCharactersRes", typeof(CarveCharactersRes).Assembly);
					CarveCharactersRes.resourceMan = resourceManager;
				}
				return CarveCharactersRes.resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return CarveCharactersRes.resourceCulture;
			}
			set
			{
				CarveCharactersRes.resourceCulture = value;
			}
		}

		internal static string An_exception_occurred_during_engraving
		{
			get
			{
				return CarveCharactersRes.ResourceManager.GetString("An_exception_occurred_during_engraving", CarveCharactersRes.resourceCulture);
			}
		}

		internal static string Engraving_Exception
		{
			get
			{
				return CarveCharactersRes.ResourceManager.GetString("Engraving_Exception", CarveCharactersRes.resourceCulture);
			}
		}

		internal static string Engraving_failed
		{
			get
			{
				return CarveCharactersRes.ResourceManager.GetString("Engraving_failed", CarveCharactersRes.resourceCulture);
			}
		}

		internal static string Engraving_prompt
		{
			get
			{
				return CarveCharactersRes.ResourceManager.GetString("Engraving_prompt", CarveCharactersRes.resourceCulture);
			}
		}

		internal static string MultiBodyCarveRefreshFailed
		{
			get
			{
				return CarveCharactersRes.ResourceManager.GetString("MultiBodyCarveRefreshFailed", CarveCharactersRes.resourceCulture);
			}
		}

		internal static string Possible_causes
		{
			get
			{
				return CarveCharactersRes.ResourceManager.GetString("Possible_causes", CarveCharactersRes.resourceCulture);
			}
		}

		internal static string SelectMultiBodyCarveFace
		{
			get
			{
				return CarveCharactersRes.ResourceManager.GetString("SelectMultiBodyCarveFace", CarveCharactersRes.resourceCulture);
			}
		}

		internal CarveCharactersRes()
		{
		}
	}
}
