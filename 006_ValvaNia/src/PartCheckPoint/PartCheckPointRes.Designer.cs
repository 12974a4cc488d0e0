namespace ValvaNia.PartCheckPoint {
    using System.Reflection;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PartCheckPointRes {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal PartCheckPointRes() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.PartCheckPoint.PartCheckPointRes", typeof(PartCheckPointRes).Assembly);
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
        ///   Looks up a localized string similar to Cavity Face.
        /// </summary>
        internal static string Cavity_Face {
            get {
                return ResourceManager.GetString("Cavity_Face", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Check data order.
        /// </summary>
        internal static string Check_data_order {
            get {
                return ResourceManager.GetString("Check_data_order", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please set the part check-point (dotting) configuration.
        /// </summary>
        internal static string Please_set_the_part_dotting_configuration {
            get {
                return ResourceManager.GetString("Please_set_the_part_dotting_configuration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Workstation.
        /// </summary>
        internal static string Workstation {
            get {
                return ResourceManager.GetString("Workstation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to At least one datum side face at a right angle to the datum plane is needed.
        /// </summary>
        internal static string at_least_one_right_angle_edge_face {
            get {
                return ResourceManager.GetString("at_least_one_right_angle_edge_face", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to : circle centering needs exactly 4 points.
        /// </summary>
        internal static string circle_centering_exactly_4_points {
            get {
                return ResourceManager.GetString("circle_centering_exactly_4_points", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Circle centering requires a cylindrical datum face.
        /// </summary>
        internal static string circle_centering_requires_cylinder_datum {
            get {
                return ResourceManager.GetString("circle_centering_requires_cylinder_datum", resourceCulture);
            }
        }
    }
}
