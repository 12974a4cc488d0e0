using System.Reflection;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace ValvaNia.SelectCoordinatesDialog 
{
	[DebuggerNonUserCodeAttribute()]
	[GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	internal class SelectCoordinatesRes 
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal SelectCoordinatesRes() 
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager 
		{
			get 
			{
				if (object.ReferenceEquals(resourceMan, null)) 
				{
					ResourceManager temp = new ResourceManager("ValvaNia.SelectCoordinatesDialog.SelectCoordinatesRes", typeof(SelectCoordinatesRes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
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
	}
}
