namespace ValvaNia.MouldDesign {
    using System.Reflection;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PartDrawingRes {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal PartDrawingRes() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.MouldDesign.PartDrawingRes", typeof(PartDrawingRes).Assembly);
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

        /// <summary>
        ///   Looks up a localized string similar to Could not compute the bounding box of the part.
        /// </summary>
        internal static string Bounding_Box_Failed {
            get {
                return ResourceManager.GetString("Bounding_Box_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The drawing configuration was not found.
        /// </summary>
        internal static string Configuration_Not_Found {
            get {
                return ResourceManager.GetString("Configuration_Not_Found", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drawing cancelled.
        /// </summary>
        internal static string Drawing_Cancelled {
            get {
                return ResourceManager.GetString("Drawing_Cancelled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drawing failed.
        /// </summary>
        internal static string Drawing_Failed {
            get {
                return ResourceManager.GetString("Drawing_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The part has no visible solid body.
        /// </summary>
        internal static string No_Visible_Solid_Body {
            get {
                return ResourceManager.GetString("No_Visible_Solid_Body", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The parent drawing could not be created.
        /// </summary>
        internal static string Parent_Drawing_Create_Failed {
            get {
                return ResourceManager.GetString("Parent_Drawing_Create_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Part Drawing.
        /// </summary>
        internal static string Part_Drawing {
            get {
                return ResourceManager.GetString("Part_Drawing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please open a part.
        /// </summary>
        internal static string Please_Open_A_Part {
            get {
                return ResourceManager.GetString("Please_Open_A_Part", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select a template.
        /// </summary>
        internal static string Please_Select_A_Template {
            get {
                return ResourceManager.GetString("Please_Select_A_Template", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select a view.
        /// </summary>
        internal static string Please_Select_A_View {
            get {
                return ResourceManager.GetString("Please_Select_A_View", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The template was not found; the standard template is used.
        /// </summary>
        internal static string Template_Not_Found_Use_Standard {
            get {
                return ResourceManager.GetString("Template_Not_Found_Use_Standard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The view exceeds the drawing frame. Continue?.
        /// </summary>
        internal static string View_Exceeds_Frame_Continue {
            get {
                return ResourceManager.GetString("View_Exceeds_Frame_Continue", resourceCulture);
            }
        }
    }
}
