namespace ValvaNia.ElectrodeContactSurfaceAnalysis {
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
    internal class ElectrodeContactSurfaceAnalysisRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ElectrodeContactSurfaceAnalysisRes() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.ElectrodeContactSurfaceAnalysis.ElectrodeContactSurfaceAnalysisRes" +
                            "", typeof(ElectrodeContactSurfaceAnalysisRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   针对使用此强类型资源类的所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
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
        ///   查找类似 分析方式 的本地化字符串。
        /// </summary>
        internal static string Analyze_type {
            get {
                return ResourceManager.GetString("Analyze_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 接触面 的本地化字符串。
        /// </summary>
        internal static string Contact_surface {
            get {
                return ResourceManager.GetString("Contact_surface", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 电极接触面分析 的本地化字符串。
        /// </summary>
        internal static string Electrode_Contact_Surface_Analysis {
            get {
                return ResourceManager.GetString("Electrode_Contact_Surface_Analysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 电极接触面颜色 的本地化字符串。
        /// </summary>
        internal static string Electrode_contact_surface_color {
            get {
                return ResourceManager.GetString("Electrode_contact_surface_color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 干涉检查 的本地化字符串。
        /// </summary>
        internal static string Electrode_Interference_Check {
            get {
                return ResourceManager.GetString("Electrode_Interference_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 着色零件接触面 的本地化字符串。
        /// </summary>
        internal static string Part_contact_surface_color {
            get {
                return ResourceManager.GetString("Part_contact_surface_color", resourceCulture);
            }
        }

        internal static string Analyze_Electrode_Contact_Surface {
            get {
                return ResourceManager.GetString("Analyze_Electrode_Contact_Surface", resourceCulture);
            }
        }
        
        internal static string Color_Electrode_Contact_Surface {
            get {
                return ResourceManager.GetString("Color_Electrode_Contact_Surface", resourceCulture);
            }
        }
        
        internal static string Color_Steel_Workpiece_Contact_Surface {
            get {
                return ResourceManager.GetString("Color_Steel_Workpiece_Contact_Surface", resourceCulture);
            }
        }
        
        internal static string Detailed_Analysis {
            get {
                return ResourceManager.GetString("Detailed_Analysis", resourceCulture);
            }
        }
        
        internal static string Time_elapsed_for_calculating_contact_surfaces_of_electrodes {
            get {
                return ResourceManager.GetString("Time_elapsed_for_calculating_contact_surfaces_of_electrodes", resourceCulture);
            }
        }
        
        internal static string Electrode_may_contain_bad_faces_analysis_aborted {
            get {
                return ResourceManager.GetString("Electrode_may_contain_bad_faces_analysis_aborted", resourceCulture);
            }
        }
        
        internal static string Electrode_has_no_contact_with_part_analysis_failed {
            get {
                return ResourceManager.GetString("Electrode_has_no_contact_with_part_analysis_failed", resourceCulture);
            }
        }
        
        internal static string Bad_faces_detected_on_red_face_of_electrode {
            get {
                return ResourceManager.GetString("Bad_faces_detected_on_red_face_of_electrode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 几何快速分析.
        /// </summary>
        internal static string Geo_fast_analysis {
            get {
                return ResourceManager.GetString("Geo_fast_analysis", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 共 {0} 个电极，用时 {1:0.00} 秒.
        /// </summary>
        internal static string electrodes_time {
            get {
                return ResourceManager.GetString("electrodes_time", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 包容盒预过滤 跳过/检查：{0}/{1}.
        /// </summary>
        internal static string BBox_prefilter_skipped {
            get {
                return ResourceManager.GetString("BBox_prefilter_skipped", resourceCulture);
            }
        }
    }
}
