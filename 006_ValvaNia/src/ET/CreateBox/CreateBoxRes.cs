/*
 * Gives strongly typed access to the localized Length, Width and Height strings in the embedded
 * CreateBoxRes resources. It uses one ResourceManager created on first use and an optional culture
 * override.
 */
namespace ValvaNia.ET.CreateBox
{
    /// <summary>
    /// CreateBox.CreateBoxRes 强类型资源类
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class CreateBoxRes
    {
        /// <summary>
        /// Created lazily by the ResourceManager getter and reused for every lookup after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Left null unless Culture is set; a null culture makes GetString use the current thread's
        /// UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CreateBoxRes()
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
                // Only the first call builds the manager; later calls return the cached instance.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the namespace and name of the embedded resource, or
                    // lookups cannot find the resource set.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.ET.CreateBox.CreateBoxRes", typeof(CreateBoxRes).Assembly);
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
            // Setting this changes all three string lookups at once, since each one passes
            // resourceCulture.
            set
            {
                resourceCulture = value;
            }
        }
        /// <summary>
        /// 查找类似 Height 的本地化字符串。
        /// </summary>
        internal static string Height
        {
            get
            {
                // Returns null when the key is absent from both the chosen culture and the neutral
                // resources.
                return ResourceManager.GetString("Height", resourceCulture);
            }
        }

        /// <summary>
        /// 查找类似 Length 的本地化字符串。
        /// </summary>
        internal static string Length
        {
            get
            {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }

        /// <summary>
        /// 查找类似 Width 的本地化字符串。
        /// </summary>
        internal static string Width
        {
            get
            {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }
    }
}
