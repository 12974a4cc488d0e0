namespace ValvaNia.LabelPositionDesigner {
        /// <summary>
        ///   一个强类型的资源类，用于查找本地化的字符串等。
        /// </summary>
        // 此类是由 StronglyTypedResourceBuilder
        // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
        // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
        // (以 /str 作为命令选项)，或重新生成 VS 项目。
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        internal class LabelPositionDesignerRes {
            
            private static global::System.Resources.ResourceManager resourceMan;
            
            private static global::System.Globalization.CultureInfo resourceCulture;
            
            [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            internal LabelPositionDesignerRes() {
            }
            
            /// <summary>
            ///   返回此类使用的缓存的 ResourceManager 实例。
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.LabelPositionDesigner.LabelPositionDesignerRes", typeof(LabelPositionDesignerRes).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
            }
            
            /// <summary>
            ///   重写当前线程的 CurrentUICulture 属性，对
            ///   使用此强类型资源类的所有资源查找执行重写。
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
            
            /// <summary>
            ///   查找类似 新属性已全部添加 的本地化字符串。
            /// </summary>
            internal static string all_properties_added {
                get {
                    return ResourceManager.GetString("all_properties_added", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 分类 的本地化字符串。
            /// </summary>
            internal static string Category {
                get {
                    return ResourceManager.GetString("Category", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 完成 的本地化字符串。
            /// </summary>
            internal static string complete {
                get {
                    return ResourceManager.GetString("complete", resourceCulture);
                }
            }

            /// <summary>
            ///   查找类似 创建预览标签失败 的本地化字符串。
            /// </summary>
            internal static string create_preview_label_error {
                get {
                    return ResourceManager.GetString("create_preview_label_error", resourceCulture);
                }
            }

            /// <summary>
            ///   查找类似 文本 的本地化字符串。
            /// </summary>
            internal static string Display_text {
                get {
                    return ResourceManager.GetString("Display_text", resourceCulture);
                }
            }

            /// <summary>
            ///   查找类似 错误 的本地化字符串。
            /// </summary>
            internal static string error {
                get {
                    return ResourceManager.GetString("error", resourceCulture);
                }
            }

            /// <summary>
            ///   查找类似 初始化枚举数据失败 的本地化字符串。
            /// </summary>
            internal static string initialization_enum_failed {
                get {
                    return ResourceManager.GetString("initialization_enum_failed", resourceCulture);
                }
            }

            /// <summary>
            ///   查找类似 {0} 个标签无效，不存在或已被删除 的本地化字符串。
            /// </summary>
            internal static string labels_invalid {
                get {
                    return ResourceManager.GetString("labels_invalid", resourceCulture);
                }
            }

            /// <summary>
            ///   查找类似 设置图层失败 的本地化字符串。
            /// </summary>
            internal static string layer_setting_error {
                get {
                    return ResourceManager.GetString("layer_setting_error", resourceCulture);
                }
            }

            /// <summary>
            ///   查找类似 当前零件为空 的本地化字符串。
            /// </summary>
            internal static string no_active_part {
                get {
                    return ResourceManager.GetString("no_active_part", resourceCulture);
                }
            }

            /// <summary>
            ///   查找类似 图纸中没有图纸页，无法进行标签设计 的本地化字符串。
            /// </summary>
            internal static string no_drawing_sheets {
                get {
                    return ResourceManager.GetString("no_drawing_sheets", resourceCulture);
                }
            }

            /// <summary>
            ///   查找类似 预览标签已生成，共创建 {0} 个预览标签 的本地化字符串。
            /// </summary>
            internal static string preview_generated {
                get {
                    return ResourceManager.GetString("preview_generated", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 检测到现有预览标签，请点击保存以实现预览标签编辑 的本地化字符串。
            /// </summary>
            internal static string preview_label_detected {
                get {
                    return ResourceManager.GetString("preview_label_detected", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 所有标签已清除 的本地化字符串。
            /// </summary>
            internal static string preview_labels_cleared {
                get {
                    return ResourceManager.GetString("preview_labels_cleared", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 Prompt 的本地化字符串。
            /// </summary>
            internal static string Prompt {
                get {
                    return ResourceManager.GetString("Prompt", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 组件属性库与导出文件中，均不存在属性 的本地化字符串。
            /// </summary>
            internal static string property_library_empty {
                get {
                    return ResourceManager.GetString("property_library_empty", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 属性名称 的本地化字符串。
            /// </summary>
            internal static string Property_name {
                get {
                    return ResourceManager.GetString("Property_name", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 读取完成 的本地化字符串。
            /// </summary>
            internal static string read_complete {
                get {
                    return ResourceManager.GetString("read_complete", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 读取标签位置信息完成 的本地化字符串。
            /// </summary>
            internal static string read_positions_complete {
                get {
                    return ResourceManager.GetString("read_positions_complete", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 请选择要删除的标签 的本地化字符串。
            /// </summary>
            internal static string select_label_to_delete {
                get {
                    return ResourceManager.GetString("select_label_to_delete", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 X 坐标 的本地化字符串。
            /// </summary>
            internal static string X_Coordinate {
                get {
                    return ResourceManager.GetString("X_Coordinate", resourceCulture);
                }
            }
            
            /// <summary>
            ///   查找类似 Y 坐标 的本地化字符串。
            /// </summary>
            internal static string Y_Coordinate {
                get {
                    return ResourceManager.GetString("Y_Coordinate", resourceCulture);
                }
            }
        }
}
