using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;

namespace ValvaNia.ElectrodeAssembly
{
    [DebuggerNonUserCode()]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    internal class ComponentManagerRes
    {
        private static ResourceManager resourceManager;
        private static CultureInfo resourceCulture;

        internal ComponentManagerRes()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    ResourceManager temp = new ResourceManager("ValvaNia.ElectrodeAssembly.ComponentManagerRes", typeof(ComponentManagerRes).Assembly);
                    resourceManager = temp;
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

        internal static string Add_Component
        {
            get
            {
                return ResourceManager.GetString("Add_Component", resourceCulture);
            }
        }
        internal static string Add_Products
        {
            get
            {
                return ResourceManager.GetString("Add_Products", resourceCulture);
            }
        }

        internal static string Component_Manager
        {
            get
            {
                return ResourceManager.GetString("Component_Manager", resourceCulture);
            }
        }

        internal static string Component_Name
        {
            get
            {
                return ResourceManager.GetString("Component_Name", resourceCulture);
            }
        }

        internal static string CreateAt
        {
            get
            {
                return ResourceManager.GetString("CreateAt", resourceCulture);
            }
        }

        internal static string Creator
        {
            get
            {
                return ResourceManager.GetString("Creator", resourceCulture);
            }
        }

        internal static string Customer
        {
            get
            {
                return ResourceManager.GetString("Customer", resourceCulture);
            }
        }

        internal static string Delete_Component
        {
            get
            {
                return ResourceManager.GetString("Delete_Component", resourceCulture);
            }
        }

        internal static string Designer
        {
            get
            {
                return ResourceManager.GetString("Designer", resourceCulture);
            }
        }

        internal static string Edit_Component
        {
            get
            {
                return ResourceManager.GetString("Edit_Component", resourceCulture);
            }
        }

        internal static string Load_Component
        {
            get
            {
                return ResourceManager.GetString("Load_Component", resourceCulture);
            }
        }

        internal static string Mould_ID
        {
            get
            {
                return ResourceManager.GetString("Mould_ID", resourceCulture);
            }
        }

        internal static string New_Component
        {
            get
            {
                return ResourceManager.GetString("New_Component", resourceCulture);
            }
        }

        internal static string Object_type
        {
            get
            {
                return ResourceManager.GetString("Object_type", resourceCulture);
            }
        }
        internal static string Part_ID
        {
            get
            {
                return ResourceManager.GetString("Part_ID", resourceCulture);
            }
        }
        
        internal static string Please_Select_Body
        {
            get
            {
                return ResourceManager.GetString("Please_Select_Body", resourceCulture);
            }
        }
        
        internal static string Please_enter_the_subcomponent_name
        {
            get
            {
                return ResourceManager.GetString("Please_enter_the_subcomponent_name", resourceCulture);
            }
        }
        
        internal static string please_rename_it
        {
            get
            {
                return ResourceManager.GetString("please_rename_it", resourceCulture);
            }
        }
        
    }
}
