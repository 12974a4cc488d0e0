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

        /// <summary>
        ///   Looks up a localized string similar to Hole List.
        /// </summary>
        internal static string Hole_List {
            get {
                return ResourceManager.GetString("Hole_List", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not load the component part: .
        /// </summary>
        internal static string Load_Component_Part_Failed {
            get {
                return ResourceManager.GetString("Load_Component_Part_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select holes.
        /// </summary>
        internal static string Select_Hole {
            get {
                return ResourceManager.GetString("Select_Hole", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the main view.
        /// </summary>
        internal static string Select_Main_View {
            get {
                return ResourceManager.GetString("Select_Main_View", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The view has more than one ordinate origin dimension.
        /// </summary>
        internal static string Only_One_Ordinate_Origin {
            get {
                return ResourceManager.GetString("Only_One_Ordinate_Origin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The view has no ordinate origin dimension. Select another view?.
        /// </summary>
        internal static string View_Has_No_Ordinate_Origin {
            get {
                return ResourceManager.GetString("View_Has_No_Ordinate_Origin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please open a file.
        /// </summary>
        internal static string Please_Open_A_File {
            get {
                return ResourceManager.GetString("Please_Open_A_File", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select view: .
        /// </summary>
        internal static string Select_View {
            get {
                return ResourceManager.GetString("Select_View", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create hole list: .
        /// </summary>
        internal static string Create_Hole_List {
            get {
                return ResourceManager.GetString("Create_Hole_List", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please switch to the drafting application.
        /// </summary>
        internal static string Please_Switch_To_Drafting {
            get {
                return ResourceManager.GetString("Please_Switch_To_Drafting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the reference (bottom) face of the part.
        /// </summary>
        internal static string Select_Reference_Face {
            get {
                return ResourceManager.GetString("Select_Reference_Face", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ejector Pin Hole Table.
        /// </summary>
        internal static string Ejector_Pin_Hole_Table {
            get {
                return ResourceManager.GetString("Ejector_Pin_Hole_Table", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert Pin Hole Table.
        /// </summary>
        internal static string Insert_Pin_Hole_Table {
            get {
                return ResourceManager.GetString("Insert_Pin_Hole_Table", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ejector Pin Clearance Hole Table.
        /// </summary>
        internal static string Ejector_Pin_Clearance_Hole_Table {
            get {
                return ResourceManager.GetString("Ejector_Pin_Clearance_Hole_Table", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete the {1} labels of {0}?.
        /// </summary>
        internal static string Delete_Hole_Notes_Confirm {
            get {
                return ResourceManager.GetString("Delete_Hole_Notes_Confirm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pick a point for the table.
        /// </summary>
        internal static string Pick_A_Point {
            get {
                return ResourceManager.GetString("Pick_A_Point", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Calculate hole list: .
        /// </summary>
        internal static string Calculate_Hole_List {
            get {
                return ResourceManager.GetString("Calculate_Hole_List", resourceCulture);
            }
        }
    }
}
