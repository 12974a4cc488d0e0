using System.Globalization;
using System.Resources;

namespace GalnoZo.Config
{
    /// <summary>
    /// 实体名称的本地化字符串资源 (default template, shape and machining names), read from
    /// EntityRes.resx.
    /// </summary>
    internal class EntityRes
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // The manager is built on first use and then cached; two first calls on different
                // threads can each build one, and the last assignment is kept.
                if (resourceMan == null)
                {
                    // The base name must match this namespace plus the resx name embedded in this
                    // assembly, or every GetString call below throws
                    // MissingManifestResourceException.
                    resourceMan = new ResourceManager("GalnoZo.Config.EntityRes", typeof(EntityRes).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// While Culture stays null, each lookup uses the thread's current UI culture.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Each property looks the string up on every read, so a later Culture change takes effect
        /// at once; an absent key yields null.
        /// </summary>
        internal static string Routine => ResourceManager.GetString("Routine", resourceCulture);

        internal static string Product => ResourceManager.GetString("Product", resourceCulture);

        internal static string Rib => ResourceManager.GetString("Rib", resourceCulture);

        internal static string Through => ResourceManager.GetString("Through", resourceCulture);

        internal static string Insert => ResourceManager.GetString("Insert", resourceCulture);

        internal static string Clean_corner => ResourceManager.GetString("Clean_corner", resourceCulture);

        internal static string blind_hole => ResourceManager.GetString("blind_hole", resourceCulture);

        internal static string Mirror => ResourceManager.GetString("Mirror", resourceCulture);

        internal static string Precision => ResourceManager.GetString("Precision", resourceCulture);

        internal static string Semi_finish => ResourceManager.GetString("Semi_finish", resourceCulture);

        internal static string Ordinary => ResourceManager.GetString("Ordinary", resourceCulture);

        internal static string Rough => ResourceManager.GetString("Rough", resourceCulture);
    }
}
