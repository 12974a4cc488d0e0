namespace ValvaNia.MouldDesign {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal static class PartListRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.MouldDesign.PartListRes", typeof(PartListRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        private static string Get(string name) {
            return ResourceManager.GetString(name, resourceCulture);
        }

        internal static string Title {
            get {
                return Get("Title");
            }
        }
        
        internal static string Please_Open_A_Part {
            get {
                return Get("Please_Open_A_Part");
            }
        }
        
        internal static string No_Parts {
            get {
                return Get("No_Parts");
            }
        }
        
        internal static string Mould_Id {
            get {
                return Get("Mould_Id");
            }
        }
        
        internal static string Replace_Mould_Id {
            get {
                return Get("Replace_Mould_Id");
            }
        }
        
        internal static string Delete {
            get {
                return Get("Delete");
            }
        }
        
        internal static string Remove_Blank {
            get {
                return Get("Remove_Blank");
            }
        }
        
        internal static string Merge_Duplicates {
            get {
                return Get("Merge_Duplicates");
            }
        }
        
        internal static string Remove_Existing {
            get {
                return Get("Remove_Existing");
            }
        }
        
        internal static string Export_Excel {
            get {
                return Get("Export_Excel");
            }
        }
        
        internal static string Upload_ERP {
            get {
                return Get("Upload_ERP");
            }
        }
        
        internal static string Save_Attributes {
            get {
                return Get("Save_Attributes");
            }
        }
        
        internal static string Close {
            get {
                return Get("Close");
            }
        }
        
        internal static string Part_Id {
            get {
                return Get("Part_Id");
            }
        }
        
        internal static string Part_Name {
            get {
                return Get("Part_Name");
            }
        }
        
        internal static string English_Name {
            get {
                return Get("English_Name");
            }
        }
        
        internal static string Specification {
            get {
                return Get("Specification");
            }
        }
        
        internal static string Material {
            get {
                return Get("Material");
            }
        }
        
        internal static string Heat_Treatment {
            get {
                return Get("Heat_Treatment");
            }
        }
        
        internal static string Material_Category {
            get {
                return Get("Material_Category");
            }
        }
        
        internal static string Supplier {
            get {
                return Get("Supplier");
            }
        }
        
        internal static string Quantity {
            get {
                return Get("Quantity");
            }
        }
        
        internal static string Remark {
            get {
                return Get("Remark");
            }
        }
        
        internal static string Confirm {
            get {
                return Get("Confirm");
            }
        }
        
        internal static string Invalid_Quantity {
            get {
                return Get("Invalid_Quantity");
            }
        }
        
        internal static string Missing_Part_Id {
            get {
                return Get("Missing_Part_Id");
            }
        }
        
        internal static string Save_Success {
            get {
                return Get("Save_Success");
            }
        }
        
        internal static string Export_Success {
            get {
                return Get("Export_Success");
            }
        }
        
        internal static string Upload_Success {
            get {
                return Get("Upload_Success");
            }
        }
        
        internal static string Upload_Confirm {
            get {
                return Get("Upload_Confirm");
            }
        }
        
        internal static string Server_Not_Available {
            get {
                return Get("Server_Not_Available");
            }
        }
        
        internal static string Remove_Existing_Confirm {
            get {
                return Get("Remove_Existing_Confirm");
            }
        }
        
        internal static string No_Existing {
            get {
                return Get("No_Existing");
            }
        }
        
        internal static string Excel_Filter {
            get {
                return Get("Excel_Filter");
            }
        }
        
        internal static string Excel_Sheet {
            get {
                return Get("Excel_Sheet");
            }
        }
        
        internal static string Part_Count {
            get {
                return Get("Part_Count");
            }
        }
    }
}
