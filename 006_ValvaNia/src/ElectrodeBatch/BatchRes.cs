/*
 * Exposes the localized strings of the electrode batch tools as static properties, each of which
 * looks up one named entry through a single shared ResourceManager. The manager is created the
 * first time any property is read and is reused afterwards. Every lookup passes the static Culture
 * value, so setting Culture once changes the language of all strings that are read later. No setup
 * call is needed: reading any property is enough.
 */
namespace ValvaNia.ElectrodeBatch {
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
    internal class BatchRes {
        
        /// <summary>
        /// Cached manager; it stays null until the ResourceManager getter first runs, and is then
        /// kept for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// This culture is passed to every GetString call; while it is null, ResourceManager uses
        /// the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static, so an instance holds no state; the internal constructor only
        /// limits construction to this assembly.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BatchRes() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // No lock is taken here, so concurrent first calls can each build a manager and
                // the last assignment wins; both instances point at the same base name and
                // assembly.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resources name in this assembly; if
                    // the namespace or the .resx is renamed without changing this string, lookups
                    // throw MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.ElectrodeBatch.BatchRes", typeof(BatchRes).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Null by default, which means the thread's UI culture is used.
                return resourceCulture;
            }
            set {
                // The field is static, so a new value affects every later lookup in the process,
                // not only the caller's.
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   查找类似 修改电极编号 的本地化字符串。
        /// </summary>
        internal static string Batch_Modify_Electrode_Number {
            get {
                // The key string must stay identical to the .resx entry name; a key that is not
                // found makes GetString return null instead of throwing.
                return ResourceManager.GetString("Batch_Modify_Electrode_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建层名称 的本地化字符串。
        /// </summary>
        internal static string Create_Layer_Name {
            get {
                return ResourceManager.GetString("Create_Layer_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 截止层 的本地化字符串。
        /// </summary>
        internal static string End_Layer {
            get {
                return ResourceManager.GetString("End_Layer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 查找模号 的本地化字符串。
        /// </summary>
        internal static string Find_Mould_Number {
            get {
                return ResourceManager.GetString("Find_Mould_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 镜像电极 的本地化字符串。
        /// </summary>
        internal static string Mirror_Electrode {
            get {
                return ResourceManager.GetString("Mirror_Electrode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未设置 的本地化字符串。
        /// </summary>
        internal static string Not_set_up_yet {
            get {
                // Same lookup pattern as the other properties: a missing key yields null and a
                // missing culture falls back to the neutral resources.
                return ResourceManager.GetString("Not_set_up_yet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入替换模号 的本地化字符串。
        /// </summary>
        internal static string Please_enter_replaced {
            get {
                return ResourceManager.GetString("Please_enter_replaced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请输入查找模号 的本地化字符串。
        /// </summary>
        internal static string Please_enter_search {
            get {
                return ResourceManager.GetString("Please_enter_search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加工类型 的本地化字符串。
        /// </summary>
        internal static string Process_Type {
            get {
                return ResourceManager.GetString("Process_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 读取当前实体名称 的本地化字符串。
        /// </summary>
        internal static string Read_the_current_entity_name {
            get {
                return ResourceManager.GetString("Read_the_current_entity_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 替换模号 的本地化字符串。
        /// </summary>
        internal static string Replace_Mould_Number {
            get {
                return ResourceManager.GetString("Replace_Mould_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 跳过已含实体图层 的本地化字符串。
        /// </summary>
        internal static string Skip_Entity_Layer {
            get {
                return ResourceManager.GetString("Skip_Entity_Layer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 跳过空图层 的本地化字符串。
        /// </summary>
        internal static string Skip_Null_Layer {
            get {
                return ResourceManager.GetString("Skip_Null_Layer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始层 的本地化字符串。
        /// </summary>
        internal static string Start_Layer {
            get {
                return ResourceManager.GetString("Start_Layer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始编号 的本地化字符串。
        /// </summary>
        internal static string Start_Number {
            get {
                // The last key in the class; new entries are added through the .resx and
                // regenerated, not by editing here.
                return ResourceManager.GetString("Start_Number", resourceCulture);
            }
        }
    }
}
