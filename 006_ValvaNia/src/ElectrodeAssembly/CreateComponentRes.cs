#pragma warning disable
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
namespace ValvaNia.ElectrodeAssembly
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
    internal class CreateComponentRes
	{

		internal CreateComponentRes()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				bool flag = CreateComponentRes.resourceMan == null;
				if (flag)
				{
					ResourceManager resourceManager = new ResourceManager("ValvaNia.ElectrodeAssembly.CreateComponentRes", typeof(CreateComponentRes).Assembly);
					CreateComponentRes.resourceMan = resourceManager;
				}
				return CreateComponentRes.resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return CreateComponentRes.resourceCulture;
			}
			set
			{
				CreateComponentRes.resourceCulture = value;
			}
		}

		internal static string Component_Name
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Component_Name", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Component_Name_Preview
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Component_Name_Preview", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Create_Component
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Create_Component", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Create_Program_Component
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Create_Program_Component", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Customer
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Customer", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Designer
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Designer", CreateComponentRes.resourceCulture);
			}
		}

		internal static string File_exists
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("File_exists", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Machinist_Leader
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Machinist_Leader", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Mold_numbers_and_part_numbers_are_not_allowed_to_be_empty
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Mold_numbers_and_part_numbers_are_not_allowed_to_be_empty", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Mould_Number
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Mould_Number", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Object_Type
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Object_Type", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Order_Type
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Order_Type", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Part_Information
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Part_Information", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Part_Material
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Part_Material", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Part_Name
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Part_Name", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Part_Number
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Part_Number", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Part_Quantity
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Part_Quantity", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Reset
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Reset", CreateComponentRes.resourceCulture);
			}
		}

		internal static string Select_Body
		{
			get
			{
				return CreateComponentRes.ResourceManager.GetString("Select_Body", CreateComponentRes.resourceCulture);
			}
		}

		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;
	}
}
