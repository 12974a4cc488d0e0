namespace ValvaNia.EDMOperaionPath {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class EDMOperaionPathRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EDMOperaionPathRes() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.EDMOperaionPath.EDMOperaionPathRes", typeof(EDMOperaionPathRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   覆盖当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查找类似 建立操作时遇到问题, 错误信息: 的本地化字符串。
        /// </summary>
        internal static string Creation_operation_error {
            get {
                return ResourceManager.GetString("Creation_operation_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 EDM取放料路径生成 的本地化字符串。
        /// </summary>
        internal static string EDM_Operaion_Path {
            get {
                return ResourceManager.GetString("EDM_Operaion_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建图形组失败 的本地化字符串。
        /// </summary>
        internal static string Failed_to_create_a_graphics_group {
            get {
                return ResourceManager.GetString("Failed_to_create_a_graphics_group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建组{0}失败 的本地化字符串。
        /// </summary>
        internal static string Failed_to_create_the_group {
            get {
                return ResourceManager.GetString("Failed_to_create_the_group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GENERIC_MACHINE 的本地化字符串。
        /// </summary>
        internal static string GENERIC_MACHINE {
            get {
                return ResourceManager.GetString("GENERIC_MACHINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GetOperation 的本地化字符串。
        /// </summary>
        internal static string GetOperation {
            get {
                return ResourceManager.GetString("GetOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 mill_planar 的本地化字符串。
        /// </summary>
        internal static string mill_planar {
            get {
                return ResourceManager.GetString("mill_planar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有类似曲面 的本地化字符串。
        /// </summary>
        internal static string no_closed {
            get {
                return ResourceManager.GetString("no_closed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PLANAR_PROFILE 的本地化字符串。
        /// </summary>
        internal static string PLANAR_PROFILE {
            get {
                return ResourceManager.GetString("PLANAR_PROFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PLANAR_PROFILING 的本地化字符串。
        /// </summary>
        internal static string PLANAR_PROFILING {
            get {
                return ResourceManager.GetString("PLANAR_PROFILING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入直径 的本地化字符串。
        /// </summary>
        internal static string Please_enter_the_diameter {
            get {
                return ResourceManager.GetString("Please_enter_the_diameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请切换到建模或CAM模块 的本地化字符串。
        /// </summary>
        internal static string Please_switch_to_the_modeling_or_CAM_module {
            get {
                return ResourceManager.GetString("Please_switch_to_the_modeling_or_CAM_module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设置边界时遇到问题 的本地化字符串。
        /// </summary>
        internal static string Set_boundaries {
            get {
                return ResourceManager.GetString("Set_boundaries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指定底面 的本地化字符串。
        /// </summary>
        internal static string Specify_Bottom_Surface {
            get {
                return ResourceManager.GetString("Specify_Bottom_Surface", resourceCulture);
            }
        }
    }
}
