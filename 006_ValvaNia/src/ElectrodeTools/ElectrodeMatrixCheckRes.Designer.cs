namespace ValvaNia.ElectrodeTools {
    
    
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ElectrodeMatrixCheckRes {
        
        private static global::System.Resources.ResourceManager _resMgr;
        
        private static global::System.Globalization.CultureInfo _resCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ElectrodeMatrixCheckRes() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resMgr, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.ElectrodeTools.ElectrodeMatrixCheckRes", typeof(ElectrodeMatrixCheckRes).Assembly);
                    _resMgr = temp;
                }
                return _resMgr;
            }
        }
        
        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return _resCulture;
            }
            set {
                _resCulture = value;
            }
        }
        
        internal static string Change_Category {
            get {
                return ResourceManager.GetString("Change_Category", _resCulture);
            }
        }
        
        internal static string Electrode_Matrix_Check {
            get {
                return ResourceManager.GetString("Electrode_Matrix_Check", _resCulture);
            }
        }
        
        internal static string Electrode_Matrix_Inspection {
            get {
                return ResourceManager.GetString("Electrode_Matrix_Inspection", _resCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", _resCulture);
            }
        }
        
        internal static string Notice {
            get {
                return ResourceManager.GetString("Notice", _resCulture);
            }
        }
        
        internal static string Please_open_a_PartFile {
            get {
                return ResourceManager.GetString("Please_open_a_PartFile", _resCulture);
            }
        }
        
        internal static string Please_select_a_solid {
            get {
                return ResourceManager.GetString("Please_select_a_solid", _resCulture);
            }
        }
        
        internal static string Rotation_parameters {
            get {
                return ResourceManager.GetString("Rotation_parameters", _resCulture);
            }
        }
        
        internal static string Select_solid {
            get {
                return ResourceManager.GetString("Select_solid", _resCulture);
            }
        }
        
        internal static string Translation_parameters {
            get {
                return ResourceManager.GetString("Translation_parameters", _resCulture);
            }
        }
    }
}
