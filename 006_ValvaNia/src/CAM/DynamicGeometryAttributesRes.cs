using System.Globalization;
using System.Resources;

namespace ValvaNia.CAM
{
    /// <summary>Strongly typed resources of the dialog: its texts, read from ValvaNia.CAM.DynamicGeometryAttributesRes.resources.</summary>
    internal class DynamicGeometryAttributesRes
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// Null by default, which makes GetString fall back to the current UI culture.
        /// </summary>
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // The base name must match the embedded resources name exactly, or every
                    // lookup below throws MissingManifestResourceException.
                    resourceMan = new ResourceManager("ValvaNia.CAM.DynamicGeometryAttributesRes", typeof(DynamicGeometryAttributesRes).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this switches the language of every text below for all later reads.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Each read looks the key up again, and a key missing from the resources yields null.
        /// </summary>
        internal static string Angle => ResourceManager.GetString("Angle", resourceCulture);

        internal static string Infinitesimal => ResourceManager.GetString("Infinitesimal", resourceCulture);

        internal static string Infinity => ResourceManager.GetString("Infinity", resourceCulture);

        internal static string Maximum_Radius => ResourceManager.GetString("Maximum_Radius", resourceCulture);

        internal static string Minimum_Radius => ResourceManager.GetString("Minimum_Radius", resourceCulture);

        internal static string Parameter_Ratio => ResourceManager.GetString("Parameter_Ratio", resourceCulture);

        internal static string Radius_Of_Curvature => ResourceManager.GetString("Radius_Of_Curvature", resourceCulture);

        internal static string Slot_Width => ResourceManager.GetString("Slot_Width", resourceCulture);

        internal static string Thickness => ResourceManager.GetString("Thickness", resourceCulture);
    }
}
