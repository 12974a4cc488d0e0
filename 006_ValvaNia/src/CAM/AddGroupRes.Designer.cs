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
    internal class AddGroupRes
    {
        private static ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal AddGroupRes()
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
                    ResourceManager temp = new ResourceManager("ValvaNia.CAM.AddGroupRes", typeof(AddGroupRes).Assembly);
                    resourceMan = temp;
                    resourceManager = temp;
                }
                return resourceManager;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Roughing.
        /// </summary>
        internal static string Roughing
        {
            get { return ResourceManager.GetString("Roughing", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to RestRoughing.
        /// </summary>
        internal static string RestRoughing
        {
            get { return ResourceManager.GetString("RestRoughing", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Datum.
        /// </summary>
        internal static string Datum
        {
            get { return ResourceManager.GetString("Datum", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to SemiFinishing.
        /// </summary>
        internal static string SemiFinishing
        {
            get { return ResourceManager.GetString("SemiFinishing", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finishing.
        /// </summary>
        internal static string Finishing
        {
            get { return ResourceManager.GetString("Finishing", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to TextEngraving.
        /// </summary>
        internal static string TextEngraving
        {
            get { return ResourceManager.GetString("TextEngraving", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unclassified.
        /// </summary>
        internal static string Unclassified
        {
            get { return ResourceManager.GetString("Unclassified", resourceCulture); }
        }
    }
}
