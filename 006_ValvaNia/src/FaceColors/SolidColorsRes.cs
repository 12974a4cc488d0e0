using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace ValvaNia.FaceColors
{
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    internal class SolidColorsRes
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal SolidColorsRes()
        {
        }


        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    ResourceManager resourceManager = new ResourceManager("ValvaNia.FaceColors.SolidColorsRes", typeof(SolidColorsRes).Assembly);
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

        internal static string Apply_to_Component
        {
            get
            {
                return ResourceManager.GetString("Apply_to_Component", resourceCulture);
            }
        }

    
        internal static string Default_Settings
        {
            get
            {
                return ResourceManager.GetString("Default_Settings", resourceCulture);
            }
        }

        internal static string Error
        {
            get
            {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

     
        internal static string FaceColorConfigs
        {
            get
            {
                return ResourceManager.GetString("FaceColorConfigs", resourceCulture);
            }
        }




        internal static string Open_Part
        {
            get
            {
                return ResourceManager.GetString("Open_Part", resourceCulture);
            }
        }





        internal static string Please_modify_the_default_value_in_Settings_Color_Management
        {
            get
            {
                return ResourceManager.GetString("Please_modify_the_default_value_in_Settings_Color_Management", resourceCulture);
            }
        }


        internal static string Prompt
        {
            get
            {
                return ResourceManager.GetString("Prompt", resourceCulture);
            }
        }







        internal static string Remove_Face_Color
        {
            get
            {
                return ResourceManager.GetString("Remove_Face_Color", resourceCulture);
            }
        }

        internal static string Select_Face
        {
            get
            {
                return ResourceManager.GetString("Select_Face", resourceCulture);
            }
        }

        internal static string SetFaceColor
        {
            get
            {
                return ResourceManager.GetString("SetFaceColor", resourceCulture);
            }
        }




    }
}
