/*
 * Strongly typed access to the localized strings used by the importer. Each property looks up one
 * key through a single ResourceManager that is created on first use, with an optional culture
 * override shared by every lookup.
 */
using System.Globalization;
using System.Resources;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// ImporterToPart 资源管理类
    /// 使用静态方法获取本地化字符串
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ImporterToPartRes
    {
        /// <summary>
        /// Cached on the first read of ResourceManager and shared by every string property.
        /// </summary>
        private static ResourceManager resourceMan;
        /// <summary>
        /// Stays null until Culture is set, and it is passed unchanged to every GetString call.
        /// </summary>
        private static CultureInfo resourceCulture;

        internal ImporterToPartRes() { }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is built lazily on first access. Concurrent first reads may each
                // build one, and the last one written is the one that stays cached.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resource's namespace and file name in
                    // this assembly, or every GetString call finds nothing.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.ElectrodeTools.ImporterToPartRes", typeof(ImporterToPartRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // When this is null, ResourceManager.GetString falls back to the thread's current
                // UI culture.
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// 正在转换文件 - 格式化器：文件名
        /// </summary>
        internal static string ConvertingFile
        {
            get
            {
                // The value is a format string whose {0} is the file path, filled in by
                // string.Format in CreatePrtFiles.
                return ResourceManager.GetString("ConvertingFile", resourceCulture);
            }
        }

        /// <summary>
        /// 转换完成 - 格式化器：用时时间信息
        /// </summary>
        internal static string ConversionCompleted
        {
            get
            {
                // The value is formatted with the elapsed time in seconds as a double, for example
                // 2.5.
                return ResourceManager.GetString("ConversionCompleted", resourceCulture);
            }
        }

        /// <summary>
        /// 将记录总数量
        /// </summary>
        internal static string ConversionTotal
        {
            get
            {
                // The value is formatted with the number of queued files before the batch starts.
                return ResourceManager.GetString("ConversionTotal", resourceCulture);
            }
        }

        internal static string CreateStpToPrtError
        {
            get
            {
                return ResourceManager.GetString("CreateStpToPrtError", resourceCulture);
            }
        }

        internal static string CreateXTToPrtError
        {
            get
            {
                return ResourceManager.GetString("CreateXTToPrtError", resourceCulture);
            }
        }

        /// <summary>
        /// 文件状态信息
        /// </summary>
        internal static string FileAlreadyExists
        {
            get
            {
                // The value is added after the path of the file that was blocked, with no
                // separator, so any spacing must be part of the resource text.
                return ResourceManager.GetString("FileAlreadyExists", resourceCulture);
            }
        }

        internal static string InvalidFileType
        {
            get
            {
                return ResourceManager.GetString("InvalidFileType", resourceCulture);
            }
        }

        internal static string SelectFileDialogTitle
        {
            get
            {
                return ResourceManager.GetString("SelectFileDialogTitle", resourceCulture);
            }
        }
    }
}
