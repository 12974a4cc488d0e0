using System.Globalization;
using System.Resources;

namespace ValvaNia.CAM
{
    /// <summary>Strongly typed resources of the dialog: its texts, read from ValvaNia.CAM.TrimBoundaryRes.resources.</summary>
    internal class TrimBoundaryRes
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // Created on first access, and a wrong base name fails every lookup with
                    // MissingManifestResourceException.
                    resourceMan = new ResourceManager("ValvaNia.CAM.TrimBoundaryRes", typeof(TrimBoundaryRes).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Null means the current UI culture is used for the texts below.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Each property looks its key up on every read and returns null for a missing key.
        /// </summary>
        internal static string Curve => ResourceManager.GetString("Curve", resourceCulture);

        internal static string Face => ResourceManager.GetString("Face", resourceCulture);

        internal static string Item => ResourceManager.GetString("Item", resourceCulture);

        internal static string Method => ResourceManager.GetString("Method", resourceCulture);

        internal static string Point => ResourceManager.GetString("Point", resourceCulture);

        internal static string Tool_Side => ResourceManager.GetString("Tool_Side", resourceCulture);

        internal static string Type => ResourceManager.GetString("Type", resourceCulture);
    }
}
