/*
 * Gives strongly typed access to the localized captions of the electrode body dialog, such as
 * Offset Value, Select Filters and Body Transparent. They are read from the embedded
 * CreateElectrodeBodyRes resources through one lazily created ResourceManager and an optional
 * culture override.
 */
namespace ValvaNia.ET.CreateElectrodeBody
{
    /// <summary>
    /// CreateElectrodeBody.CreateElectrodeBodyRes 强类型资源类
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class CreateElectrodeBodyRes
    {
        /// <summary>
        /// Built on the first ResourceManager read and kept afterwards; every string property goes
        /// through it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null until Culture is set, which makes each GetString call fall back to the current
        /// thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CreateElectrodeBodyRes()
        {
        }
        /// <summary>
        /// 返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Only the first access constructs the manager; later calls reuse the same
                // instance.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name has to equal the embedded resource name built from this
                    // namespace and class, otherwise the resource set is not found.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.ET.CreateElectrodeBody.CreateElectrodeBodyRes", typeof(CreateElectrodeBodyRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // Changes the culture used by all six string properties from the next lookup on.
                resourceCulture = value;
            }
        }
        /// <summary>
        ///   查找类似 => “...”..., + 1 others] 的本地化字符串。
        /// </summary>
        internal static string All
        {
            get
            {
                // The key passed to GetString is the property name, so renaming a property without
                // renaming its resource key makes the lookup return null.
                return ResourceManager.GetString("All", resourceCulture);
            }
        }

        /// <summary>
        /// 查找类似 Body Transparent 的本地化字符串。
        /// </summary>
        internal static string Body_Transparent
        {
            get
            {
                return ResourceManager.GetString("Body_Transparent", resourceCulture);
            }
        }

        /// <summary>
        /// 查找类似 Bool Subtract 的本地化字符串。
        /// </summary>
        internal static string Bool_Subtract
        {
            get
            {
                return ResourceManager.GetString("Bool_Subtract", resourceCulture);
            }
        }

        /// <summary>
        /// 查找类似 Create Electrode Body 的本地化字符串。
        /// </summary>
        internal static string Create_Electrode_Body
        {
            get
            {
                // Returns null if the key is missing from both the selected culture and the
                // neutral resources.
                return ResourceManager.GetString("Create_Electrode_Body", resourceCulture);
            }
        }

        /// <summary>
        /// 查找类似 Offset Value 的本地化字符串。
        /// </summary>
        internal static string Offset_Value
        {
            get
            {
                return ResourceManager.GetString("Offset_Value", resourceCulture);
            }
        }

        /// <summary>
        /// 查找类似 Select Filters 的本地化字符串。
        /// </summary>
        internal static string Select_Filters
        {
            get
            {
                return ResourceManager.GetString("Select_Filters", resourceCulture);
            }
        }
    }
}
