using System.Globalization;
using System.Resources;

namespace ValvaNia.CAM
{
    /// <summary>Strongly typed resources of the dialog: its texts, read from ValvaNia.CAM.SetCutLevelRes.resources.</summary>
    internal class SetCutLevelRes
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // Built lazily and cached, and the name must equal the embedded resources
                    // name.
                    resourceMan = new ResourceManager("ValvaNia.CAM.SetCutLevelRes", typeof(SetCutLevelRes).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Null selects the current UI culture, and any other value applies to all texts below.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Every read is a fresh lookup, so a key missing from the resources yields null here.
        /// </summary>
        internal static string Auto => ResourceManager.GetString("Auto", resourceCulture);

        internal static string Bottom_Only => ResourceManager.GetString("Bottom_Only", resourceCulture);

        internal static string Constant => ResourceManager.GetString("Constant", resourceCulture);

        internal static string Flute_Length => ResourceManager.GetString("Flute_Length", resourceCulture);

        internal static string Optimized => ResourceManager.GetString("Optimized", resourceCulture);

        internal static string Scallop_Height => ResourceManager.GetString("Scallop_Height", resourceCulture);

        internal static string Single => ResourceManager.GetString("Single", resourceCulture);

        internal static string Tool_Diameter => ResourceManager.GetString("Tool_Diameter", resourceCulture);

        internal static string User_Defined => ResourceManager.GetString("User_Defined", resourceCulture);
    }
}
