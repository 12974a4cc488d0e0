namespace ValvaNia.MouldDesign {
    using System.Reflection;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PartPropertyRes {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal PartPropertyRes() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.MouldDesign.PartPropertyRes", typeof(PartPropertyRes).Assembly);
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
        ///   Looks up a localized string similar to Part Property.
        /// </summary>
        internal static string Part_Property {
            get {
                return ResourceManager.GetString("Part_Property", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Small to large.
        /// </summary>
        internal static string Small_To_Large {
            get {
                return ResourceManager.GetString("Small_To_Large", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rectangle.
        /// </summary>
        internal static string Shape_Rectangle {
            get {
                return ResourceManager.GetString("Shape_Rectangle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cylinder.
        /// </summary>
        internal static string Shape_Cylinder {
            get {
                return ResourceManager.GetString("Shape_Cylinder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select a part.
        /// </summary>
        internal static string Please_Select_A_Part {
            get {
                return ResourceManager.GetString("Please_Select_A_Part", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please input a quantity (a whole number of at least 1).
        /// </summary>
        internal static string Please_Input_Quantity {
            get {
                return ResourceManager.GetString("Please_Input_Quantity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please input the material.
        /// </summary>
        internal static string Please_Input_Material {
            get {
                return ResourceManager.GetString("Please_Input_Material", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Original order.
        /// </summary>
        internal static string Original_Order {
            get {
                return ResourceManager.GetString("Original_Order", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Length first.
        /// </summary>
        internal static string Length_First {
            get {
                return ResourceManager.GetString("Length_First", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Large to small.
        /// </summary>
        internal static string Large_To_Small {
            get {
                return ResourceManager.GetString("Large_To_Small", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Component Name.
        /// </summary>
        internal static string Component_Name {
            get {
                return ResourceManager.GetString("Component_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Component count: .
        /// </summary>
        internal static string Component_Count {
            get {
                return ResourceManager.GetString("Component_Count", resourceCulture);
            }
        }
    }
}
