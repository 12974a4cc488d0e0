namespace ValvaNia.CreateCamTools
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CreateNegativeToolRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CreateNegativeToolRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.CreateCamTools.CreateNegativeToolRes", typeof(CreateNegativeToolRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        
        internal static string Create_Tool {
            get {
                return ResourceManager.GetString("Create_Tool", resourceCulture);
            }
        }
        
        internal static string Do_Not_Deduct_Gap {
            get {
                return ResourceManager.GetString("Do Not Deduct Gap", resourceCulture);
            }
        }
        
        internal static string Finish_Gap {
            get {
                return ResourceManager.GetString("Finish_Gap", resourceCulture);
            }
        }
        
        internal static string Finish_Gap_must_be_a_negative_value {
            get {
                return ResourceManager.GetString("Finish_Gap_must_be_a_negative_value", resourceCulture);
            }
        }
        
        internal static string Gap_cannot_be_0 {
            get {
                return ResourceManager.GetString("Gap_cannot_be_0", resourceCulture);
            }
        }
        
        internal static string Load_Holder_Data_Failed {
            get {
                return ResourceManager.GetString("Load_Holder_Data_Failed", resourceCulture);
            }
        }
        
        internal static string Please_select_a_tool {
            get {
                return ResourceManager.GetString("Please_select_a_tool", resourceCulture);
            }
        }
        
        internal static string Rough_Gap {
            get {
                return ResourceManager.GetString("Rough_Gap", resourceCulture);
            }
        }
        
        internal static string Rough_Gap_must_be_a_negative_value {
            get {
                return ResourceManager.GetString("Rough_Gap_must_be_a_negative_value", resourceCulture);
            }
        }
        
        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        internal static string Search_Characters {
            get {
                return ResourceManager.GetString("Search_Characters", resourceCulture);
            }
        }
        
        internal static string Semi_Finish_Gap {
            get {
                return ResourceManager.GetString("Semi_Finish_Gap", resourceCulture);
            }
        }
        
        internal static string Semi_Finish_Gap_must_be_a_negative_value {
            get {
                return ResourceManager.GetString("Semi_Finish_Gap_must_be_a_negative_value", resourceCulture);
            }
        }
        
        internal static string Spark_Gap {
            get {
                return ResourceManager.GetString("Spark_Gap", resourceCulture);
            }
        }
        
        internal static string Switch_to_Manufacturing {
            get {
                return ResourceManager.GetString("Switch_to_Manufacturing", resourceCulture);
            }
        }
        
        internal static string Tool_Information_emplate {
            get {
                return ResourceManager.GetString("Tool_Information_emplate", resourceCulture);
            }
        }
        
        internal static string Unsupported_tool_type {
            get {
                return ResourceManager.GetString("Unsupported_tool_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select an electrode.
        /// </summary>
        internal static string Please_select_electrode {
            get {
                return ResourceManager.GetString("Please_select_electrode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected object has no electrode attributes.
        /// </summary>
        internal static string Electrode_attribute_missing {
            get {
                return ResourceManager.GetString("Electrode_attribute_missing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The electrode ID is empty.
        /// </summary>
        internal static string Electrode_id_empty {
            get {
                return ResourceManager.GetString("Electrode_id_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get electrode data failed.
        /// </summary>
        internal static string Get_electrode_data_failed {
            get {
                return ResourceManager.GetString("Get_electrode_data_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select an electrode in the graphics window.
        /// </summary>
        internal static string Please_select_electrode_in_graphics {
            get {
                return ResourceManager.GetString("Please_select_electrode_in_graphics", resourceCulture);
            }
        }
    }
}
