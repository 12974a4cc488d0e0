using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace ValvaNia.CAM
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal class DynamicCircleRes
    {
        private static ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DynamicCircleRes()
        {
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                ResourceManager resourceManager = resourceMan;
                if ((ReferenceEquals(resourceManager, null)))
                {
                    ResourceManager temp = new ResourceManager("ValvaNia.CAM.DynamicCircleRes", typeof(DynamicCircleRes).Assembly);
                    resourceMan = temp;
                    resourceManager = temp;
                }
                return resourceManager;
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

        internal static string Absolute_Coordinates => ResourceManager.GetString("Absolute_Coordinates", resourceCulture);

        internal static string Coordinate => ResourceManager.GetString("Coordinate", resourceCulture);

        internal static string Create_A_Box => ResourceManager.GetString("Create_A_Box", resourceCulture);

        internal static string Current_View_Coordinates => ResourceManager.GetString("Current_View_Coordinates", resourceCulture);

        internal static string Dynamic_Circle => ResourceManager.GetString("Dynamic_Circle", resourceCulture);

        internal static string Keep_The_Box => ResourceManager.GetString("Keep_The_Box", resourceCulture);

        internal static string Keep_The_Circle => ResourceManager.GetString("Keep_The_Circle", resourceCulture);

        internal static string LayerInvalidOrInoperable => ResourceManager.GetString("LayerInvalidOrInoperable", resourceCulture);

        internal static string Loop_Creation => ResourceManager.GetString("Loop_Creation", resourceCulture);

        internal static string Work_Coordinates => ResourceManager.GetString("Work_Coordinates", resourceCulture);
    }
}
