using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace GalnoZo.Config
{
    /// <summary>
    /// 配置窗口的本地化字符串资源
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal class ConfigFormRes
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal ConfigFormRes()
        {
        }

        /// <summary>
        /// 资源管理器
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    ResourceManager temp = new ResourceManager("GalnoZo.Config.ConfigFormRes", typeof(ConfigFormRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 当前区域性
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Add => ResourceManager.GetString("Add", resourceCulture);

        internal static string Batch_Modify => ResourceManager.GetString("Batch_Modify", resourceCulture);

        internal static string Batch_Generate_Spec => ResourceManager.GetString("Batch_Generate_Spec", resourceCulture);

        internal static string Batch_generate_spec_invalid_range => ResourceManager.GetString("Batch_generate_spec_invalid_range", resourceCulture);

        internal static string Batch_generate_spec_result => ResourceManager.GetString("Batch_generate_spec_result", resourceCulture);

        internal static string Batch_generate_spec_too_many => ResourceManager.GetString("Batch_generate_spec_too_many", resourceCulture);

        internal static string Cancel => ResourceManager.GetString("Cancel", resourceCulture);

        internal static string Confirm_delete_selected => ResourceManager.GetString("Confirm_delete_selected", resourceCulture);

        internal static string Change => ResourceManager.GetString("Change", resourceCulture);

        internal static string Column => ResourceManager.GetString("Column", resourceCulture);

        internal static string Copy => ResourceManager.GetString("Copy", resourceCulture);

        internal static string Delete => ResourceManager.GetString("Delete", resourceCulture);

        internal static string Down => ResourceManager.GetString("Down", resourceCulture);

        internal static string Export => ResourceManager.GetString("Export", resourceCulture);

        internal static string Generate => ResourceManager.GetString("Generate", resourceCulture);

        internal static string Import => ResourceManager.GetString("Import", resourceCulture);

        internal static string Interval => ResourceManager.GetString("Interval", resourceCulture);

        internal static string Load_Data => ResourceManager.GetString("Load Data", resourceCulture);

        internal static string Login => ResourceManager.GetString("Login", resourceCulture);

        internal static string Max => ResourceManager.GetString("Max", resourceCulture);

        internal static string Min => ResourceManager.GetString("Min", resourceCulture);

        internal static string Login_failed => ResourceManager.GetString("Login_failed", resourceCulture);

        internal static string Login_successful => ResourceManager.GetString("Login_successful", resourceCulture);

        internal static string NoGap => ResourceManager.GetString("NoGap", resourceCulture);

        internal static string OK => ResourceManager.GetString("OK", resourceCulture);

        internal static string Please_select_a_column => ResourceManager.GetString("Please_select_a_column", resourceCulture);

        internal static string Prompt => ResourceManager.GetString("Prompt", resourceCulture);

        internal static string Select => ResourceManager.GetString("Select", resourceCulture);

        internal static string Spec_Length => ResourceManager.GetString("Spec_Length", resourceCulture);

        internal static string Spec_Width => ResourceManager.GetString("Spec_Width", resourceCulture);

        internal static string Stock_Allowance => ResourceManager.GetString("Stock_Allowance", resourceCulture);

        internal static string The_configuration_has_been_modified => ResourceManager.GetString("The_configuration_has_been_modified", resourceCulture);

        internal static string The_number_or_name_is_duplicated => ResourceManager.GetString("The_number_or_name_is_duplicated", resourceCulture);

        internal static string The_value_cannot_be_empty => ResourceManager.GetString("The_value_cannot_be_empty", resourceCulture);

        internal static string Tool_Path_Offset => ResourceManager.GetString("Tool_Path_Offset", resourceCulture);

        internal static string Tool_Path_Z_Offset => ResourceManager.GetString("Tool_Path_Z_Offset", resourceCulture);

        internal static string Up => ResourceManager.GetString("Up", resourceCulture);

        internal static string Value => ResourceManager.GetString("Value", resourceCulture);

        internal static string Value_validation_failed => ResourceManager.GetString("Value_validation_failed", resourceCulture);
    }
}
