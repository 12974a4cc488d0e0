using System.Reflection;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using global::System.Drawing;

namespace ValvaNia.Properties 
{
	[DebuggerNonUserCodeAttribute()]
	[GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	internal class Resources 
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources() 
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager 
		{
			get 
			{
				if (object.ReferenceEquals(resourceMan, null)) 
				{
					ResourceManager temp = new ResourceManager("ValvaNia.Properties.Resources", typeof(Resources).Assembly);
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

		internal static Bitmap Mt_Detailed_Information
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Detailed_Information", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Drafting
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Drafting", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Edit_Electrode_EDM_Direction
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Edit_Electrode_EDM_Direction", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Edit_Electrode_Information
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Edit_Electrode_Information", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Electrode_Check_Data
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Electrode_Check_Data", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Electrode_Drawing_B
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Electrode_Drawing_B", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Export
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Export", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Export_Excel
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Export_Excel", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Export_Part
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Export_Part", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Export_PDF
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Export_PDF", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Export1
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Export1", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Delete
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Delete", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_In
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_In", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_List
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_List", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Open_File
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Open_File", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Open_File_A
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Open_File_A", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Open_File_B
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Open_File_B", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Out
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Out", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Page_Preview
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Page_Preview", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Print
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Print", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Program_Bill
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Program_Bill", resourceCulture);
				return ((Bitmap)(obj));
			}
		}

		internal static Bitmap Mt_Save
		{
			get 
			{
				object obj = ResourceManager.GetObject("Mt_Save", resourceCulture);
				return ((Bitmap)(obj));
			}
		}
	}
}
