using System.Globalization;
using System.Resources;

namespace ValvaNia.CAM
{
    /// <summary>Strongly typed resources of the dialog: its texts, read from ValvaNia.CAM.SetCutDirectionRes.resources.</summary>
    internal class SetCutDirectionRes
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // Created on first use, and a wrong base name makes every lookup throw
                    // MissingManifestResourceException.
                    resourceMan = new ResourceManager("ValvaNia.CAM.SetCutDirectionRes", typeof(SetCutDirectionRes).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// A null culture means the current UI culture. Setting one changes every text below.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Each property calls GetString again on every read, so a changed Culture takes effect at
        /// once.
        /// </summary>
        internal static string Automatic => ResourceManager.GetString("Automatic", resourceCulture);

        /// <summary>
        /// A key absent from the resources for every culture returns null, so callers see null
        /// rather than an exception.
        /// </summary>
        internal static string Climb => ResourceManager.GetString("Climb", resourceCulture);

        internal static string Conventional => ResourceManager.GetString("Conventional", resourceCulture);

        internal static string Depth_First => ResourceManager.GetString("Depth_First", resourceCulture);

        internal static string Depth_First_Always => ResourceManager.GetString("Depth_First_Always", resourceCulture);

        internal static string Follow_Boundary => ResourceManager.GetString("Follow_Boundary", resourceCulture);

        internal static string Inward => ResourceManager.GetString("Inward", resourceCulture);

        internal static string Level_First => ResourceManager.GetString("Level_First", resourceCulture);

        internal static string Longest_Edge => ResourceManager.GetString("Longest_Edge", resourceCulture);

        internal static string Mixed => ResourceManager.GetString("Mixed", resourceCulture);

        internal static string Outward => ResourceManager.GetString("Outward", resourceCulture);

        internal static string Reverse_Boundary => ResourceManager.GetString("Reverse_Boundary", resourceCulture);

        internal static string Specify => ResourceManager.GetString("Specify", resourceCulture);

        internal static string Vector => ResourceManager.GetString("Vector", resourceCulture);
    }
}
