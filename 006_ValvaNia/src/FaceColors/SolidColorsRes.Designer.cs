using System.Text;

namespace ValvaNia.FaceColors
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SolidColorsRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SolidColorsRes() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.FaceColors.SolidColorsRes", typeof(SolidColorsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Apply_to_Component {
            get {
                return ResourceManager.GetString("Apply_to_Component", resourceCulture);
            }
        }
        
        internal static string Default_Settings {
            get {
                return ResourceManager.GetString("Default_Settings", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        internal static string FaceColorConfigs {
            get {
                return ResourceManager.GetString("FaceColorConfigs", resourceCulture);
            }
        }
        
        internal static string Open_Part {
            get {
                return ResourceManager.GetString("Open_Part", resourceCulture);
            }
        }
        
        internal static string Please_modify_the_default_value_in_Settings_Color_Management {
            get {
                return ResourceManager.GetString("Please_modify_the_default_value_in_Settings_Color_Management", resourceCulture);
            }
        }
        
        internal static string Prompt {
            get {
                return ResourceManager.GetString("Prompt", resourceCulture);
            }
        }

        internal static string Remove_Face_Color {
            get {
                return ResourceManager.GetString("Remove_Face_Color", resourceCulture);
            }
        }
        
        internal static string Select_Face {
            get {
                return ResourceManager.GetString("Select_Face", resourceCulture);
            }
        }
        
        internal static string SetFaceColor {
            get {
                return ResourceManager.GetString("SetFaceColor", resourceCulture);
            }
        }
    }
}
