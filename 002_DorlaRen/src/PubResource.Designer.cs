using System.Text;

namespace DorlaRen
{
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
    internal class PubResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PubResource() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DorlaRen.PubResource", typeof(PubResource).Assembly);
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
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   类似于 “Abnormal detection of updated electrode list: &quot;{0}
        ///“. 的本地化字符串。
        /// </summary>
        internal static string Abnormal_detection_of_updated_electrode_list {
            get {
                return ResourceManager.GetString("Abnormal_detection_of_updated_electrode_list", resourceCulture);
            }
        }

        /// <summary>
        ///   类似于 “Obtaining electrode list is abnormal: &quot;{0}
        ///“. 的本地化字符串。
        /// </summary>
        internal static string Obtaining_electrode_list_is_abnormal {
            get {
                return ResourceManager.GetString("Obtaining_electrode_list_is_abnormal", resourceCulture);
            }
        }

        /// <summary>
        ///   类似于 “The electrode list does not exist, unable to upload. Please reprocess!
        ///“. 的本地化字符串。
        /// </summary>
        internal static string The_electrode_list_does_not_exist_unable_to_upload {
            get {
                return ResourceManager.GetString("The_electrode_list_does_not_exist_unable_to_upload", resourceCulture);
            }
        }

        /// <summary>
        ///   类似于 “The file(&quot;{0}&quot;) upload failed: &quot;{1}
        ///“. 的本地化字符串。
        /// </summary>
        internal static string The_file_upload_failed {
            get {
                return ResourceManager.GetString("The_file_upload_failed", resourceCulture);
            }
        }

        /// <summary>
        ///   类似于 “The saved data contains duplicate electrode numbers. Please modify it and save it again.
        ///“. 的本地化字符串。
        /// </summary>
        internal static string The_saved_data_contains_duplicate_electrode_numbers {
            get {
                return ResourceManager.GetString("The_saved_data_contains_duplicate_electrode_numbers", resourceCulture);
            }
        }

        /// <summary>
        ///   类似于 “There is no program sheet! Please reprocess!
        ///“. 的本地化字符串。
        /// </summary>
        internal static string There_is_no_program_sheet_please_reprocess {
            get {
                return ResourceManager.GetString("There_is_no_program_sheet_please_reprocess", resourceCulture);
            }
        }

        /// <summary>
        ///   类似于 UpladCheckdata 的本地化字符串。
        /// </summary>
        internal static string UploadCheckData {
            get {
                return ResourceManager.GetString("UploadCheckData", resourceCulture);
            }
        }

        /// <summary>
        ///   类似于 UpladCoordinatedata 的本地化字符串。
        /// </summary>
        internal static string UploadCoordinateData {
            get {
                return ResourceManager.GetString("UploadCoordinateData", resourceCulture);
            }
        }

        /// <summary>
        ///   类似于 UpladElectrodeMaterial 的本地化字符串。
        /// </summary>
        internal static string UploadElectrodeMaterial {
            get {
                return ResourceManager.GetString("UploadElectrodeMaterial", resourceCulture);
            }
        }

        /// <summary>
        ///   类似于 Upladelestrodelist 的本地化字符串。
        /// </summary>
        internal static string UploadElestrodeList {
            get {
                return ResourceManager.GetString("UploadElestrodeList", resourceCulture);
            }
        }

        /// <summary>
        ///   类似于 UpladFiles 的本地化字符串。
        /// </summary>
        internal static string UploadFiles {
            get {
                return ResourceManager.GetString("UploadFiles", resourceCulture);
            }
        }

        /// <summary>
        ///   类似于 Upladprogrambill 的本地化字符串。
        /// </summary>
        internal static string UploadProgramBill {
            get {
                return ResourceManager.GetString("UploadProgramBill", resourceCulture);
            }
        }
    }
}
