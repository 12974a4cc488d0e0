namespace ValvaNia.PostProcess
{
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
    internal class PostProcessRes
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PostProcessRes()
        {
        }

        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.PostProcess.PostProcessRes", typeof(PostProcessRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   查找类似 {0}批量后处理 的本地化字符串。
        /// </summary>
        internal static string Batch_Processing
        {
            get
            {
                return ResourceManager.GetString("Batch_Processing", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 电极 的本地化字符串。
        /// </summary>
        internal static string Electrode
        {
            get
            {
                return ResourceManager.GetString("Electrode", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 后缀 的本地化字符串。
        /// </summary>
        internal static string Extension
        {
            get
            {
                return ResourceManager.GetString("Extension", resourceCulture);
            }
        }


        internal static string Found_gouge_motions
        {
            get
            {
                return ResourceManager.GetString("Found_gouge_motions", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 加载更多
        /// 零件列表 的本地化字符串。
        /// </summary>
        internal static string Load_more_parts
        {
            get
            {
                return ResourceManager.GetString("Load_more_parts", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 机床 的本地化字符串。
        /// </summary>
        internal static string Machine
        {
            get
            {
                return ResourceManager.GetString("Machine", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 完成后删除后处理文件 的本地化字符串。
        /// </summary>
        internal static string Mt_Delete_File_After_Completed
        {
            get
            {
                return ResourceManager.GetString("Mt_Delete_File_After_Completed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 删除选中备注信息 的本地化字符串。
        /// </summary>
        internal static string Mt_Delete_Selected_Remarks
        {
            get
            {
                return ResourceManager.GetString("Mt_Delete_Selected_Remarks", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 打包 的本地化字符串。
        /// </summary>
        internal static string Mt_Package
        {
            get
            {
                return ResourceManager.GetString("Mt_Package", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 加工备注 的本地化字符串。
        /// </summary>
        internal static string Mt_Program_remark
        {
            get
            {
                return ResourceManager.GetString("Mt_Program_remark", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 备注 的本地化字符串。
        /// </summary>
        internal static string Mt_Remark
        {
            get
            {
                return ResourceManager.GetString("Mt_Remark", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 上传 的本地化字符串。
        /// </summary>
        internal static string Mt_Upload
        {
            get
            {
                return ResourceManager.GetString("Mt_Upload", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 零件 的本地化字符串。
        /// </summary>
        internal static string Part
        {
            get
            {
                return ResourceManager.GetString("Part", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 请勾选需要后处理的程序 的本地化字符串。
        /// </summary>
        internal static string Please_check_the_programs_that_need_post_processing
        {
            get
            {
                return ResourceManager.GetString("Please_check_the_programs_that_need_post_processing", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 后处理名称 的本地化字符串。
        /// </summary>
        internal static string Post_name
        {
            get
            {
                return ResourceManager.GetString("Post_name", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 移除零件 的本地化字符串。
        /// </summary>
        internal static string Remove_Part
        {
            get
            {
                return ResourceManager.GetString("Remove_Part", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 选择基准面 的本地化字符串。
        /// </summary>
        internal static string Select_datum_plane
        {
            get
            {
                return ResourceManager.GetString("Select_datum_plane", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 选择机床 的本地化字符串。
        /// </summary>
        internal static string Select_Machine
        {
            get
            {
                return ResourceManager.GetString("Select_Machine", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 设置装夹方式 的本地化字符串。
        /// </summary>
        internal static string Set_clamping_method
        {
            get
            {
                return ResourceManager.GetString("Set_clamping_method", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 设置零件属性 的本地化字符串。
        /// </summary>
        internal static string Set_part_properties
        {
            get
            {
                return ResourceManager.GetString("Set_part_properties", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 指定Z轴基准 的本地化字符串。
        /// </summary>
        internal static string Specify_Z_datum
        {
            get
            {
                return ResourceManager.GetString("Specify_Z_datum", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 电极未编程，无法生成程单 的本地化字符串。
        /// </summary>
        internal static string The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated
        {
            get
            {
                return ResourceManager.GetString("The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 以下切削刀具未设置刀号，请重新设置刀号 的本地化字符串。
        /// </summary>
        internal static string The_following_cutting_tools_do_not_have_tool_numbers_Please_reset_the_tool_numbers
        {
            get
            {
                return ResourceManager.GetString("The_following_cutting_tools_do_not_have_tool_numbers_Please_reset_the_tool_numbers", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 以下输出刀号不一致，请重新设置刀号 的本地化字符串。
        /// </summary>
        internal static string The_following_tool_numbers_are_inconsistent_in_output_Please_reset_the_tool_numbers
        {
            get
            {
                return ResourceManager.GetString("The_following_tool_numbers_are_inconsistent_in_output_Please_reset_the_tool_numbers", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 电极程序组名称不一致，无法生成程单 的本地化字符串。
        /// </summary>
        internal static string The_names_of_the_electrode_program_groups_are_inconsistent_and_the_program_sheet_cannot_be_generated
        {
            get
            {
                return ResourceManager.GetString("The_names_of_the_electrode_program_groups_are_inconsistent_and_the_program_sheet_cannot_be_generated", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 输出后处理文件失败 的本地化字符串。
        /// </summary>
        internal static string The_output_post_processing_file_failed
        {
            get
            {
                return ResourceManager.GetString("The_output_post_processing_file_failed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 程序组换刀次数过多 的本地化字符串。
        /// </summary>
        internal static string The_program_group_changes_tools_multiple_times
        {
            get
            {
                return ResourceManager.GetString("The_program_group_changes_tools_multiple_times", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 刀柄和过切位移碰撞 的本地化字符串。
        /// </summary>
        internal static string The_tool_holder_collided_with_gouging_movements
        {
            get
            {
                return ResourceManager.GetString("The_tool_holder_collided_with_gouging_movements", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 没有刀号，请检查刀具设置 的本地化字符串。
        /// </summary>
        internal static string There_is_no_tool_number_Please_check_the_tool_settings
        {
            get
            {
                return ResourceManager.GetString("There_is_no_tool_number_Please_check_the_tool_settings", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 刀具碰撞检查 的本地化字符串。
        /// </summary>
        internal static string Tool_collision_check
        {
            get
            {
                return ResourceManager.GetString("Tool_collision_check", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 工件轮廓备注信息 的本地化字符串。
        /// </summary>
        internal static string Workpiece_Setting_Remark
        {
            get
            {
                return ResourceManager.GetString("Workpiece_Setting_Remark", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Attachment Not Loaded: {0}.
        /// </summary>
        internal static string Attachment_Not_Loaded
        {
            get
            {
                return ResourceManager.GetString("Attachment_Not_Loaded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Auto Save Part Failed: {0}.
        /// </summary>
        internal static string Auto_Save_Part_Failed
        {
            get
            {
                return ResourceManager.GetString("Auto_Save_Part_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Batch Cancel Gouge Check Trust: {0}.
        /// </summary>
        internal static string Batch_Cancel_Gouge_Check_Trust
        {
            get
            {
                return ResourceManager.GetString("Batch_Cancel_Gouge_Check_Trust", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Batch Trust Programs For Gouge Check: {0}.
        /// </summary>
        internal static string Batch_Trust_Programs_For_Gouge_Check
        {
            get
            {
                return ResourceManager.GetString("Batch_Trust_Programs_For_Gouge_Check", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bill ID.
        /// </summary>
        internal static string Bill_ID
        {
            get
            {
                return ResourceManager.GetString("Bill_ID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel Gouge Check Trust.
        /// </summary>
        internal static string Cancel_Gouge_Check_Trust
        {
            get
            {
                return ResourceManager.GetString("Cancel_Gouge_Check_Trust", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Centering Method.
        /// </summary>
        internal static string CenteringMethod
        {
            get
            {
                return ResourceManager.GetString("CenteringMethod", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm.
        /// </summary>
        internal static string ConfirmTitle
        {
            get
            {
                return ResourceManager.GetString("ConfirmTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm the bill names: {0}.
        /// </summary>
        internal static string Confirm_BillNames_Message
        {
            get
            {
                return ResourceManager.GetString("Confirm_BillNames_Message", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create At.
        /// </summary>
        internal static string CreateAt
        {
            get
            {
                return ResourceManager.GetString("CreateAt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create Machine Directory Failed: {0} {1}.
        /// </summary>
        internal static string Create_Machine_Directory_Failed
        {
            get
            {
                return ResourceManager.GetString("Create_Machine_Directory_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create Output Directory Failed Message: {0} {1}.
        /// </summary>
        internal static string Create_Output_Directory_Failed_Message
        {
            get
            {
                return ResourceManager.GetString("Create_Output_Directory_Failed_Message", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drawing Export Failed: {0} {1}.
        /// </summary>
        internal static string Drawing_Export_Failed
        {
            get
            {
                return ResourceManager.GetString("Drawing_Export_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Get Latest Document Number Failed: {0}.
        /// </summary>
        internal static string Get_Latest_Document_Number_Failed
        {
            get
            {
                return ResourceManager.GetString("Get_Latest_Document_Number_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gouge Check.
        /// </summary>
        internal static string Gouge_Check
        {
            get
            {
                return ResourceManager.GetString("Gouge_Check", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gouge Check Trusted.
        /// </summary>
        internal static string Gouge_Check_Trusted
        {
            get
            {
                return ResourceManager.GetString("Gouge_Check_Trusted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Local Post Process File Uploaded: {0}.
        /// </summary>
        internal static string Local_Post_Process_File_Uploaded
        {
            get
            {
                return ResourceManager.GetString("Local_Post_Process_File_Uploaded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing Bill Description Message: {0} {1}.
        /// </summary>
        internal static string Missing_Bill_Description_Message
        {
            get
            {
                return ResourceManager.GetString("Missing_Bill_Description_Message", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to NC File Not Loaded: {0}.
        /// </summary>
        internal static string NC_File_Not_Loaded
        {
            get
            {
                return ResourceManager.GetString("NC_File_Not_Loaded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to NC Program Sheet Pdf Upload Failed: {0} {1}.
        /// </summary>
        internal static string NC_Program_Sheet_Pdf_Upload_Failed
        {
            get
            {
                return ResourceManager.GetString("NC_Program_Sheet_Pdf_Upload_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to NC Remarks.
        /// </summary>
        internal static string NC_Remarks
        {
            get
            {
                return ResourceManager.GetString("NC_Remarks", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overcut Check.
        /// </summary>
        internal static string Overcut_Check
        {
            get
            {
                return ResourceManager.GetString("Overcut_Check", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overcut Check Failed Stop Process.
        /// </summary>
        internal static string Overcut_Check_Failed_Stop_Process
        {
            get
            {
                return ResourceManager.GetString("Overcut_Check_Failed_Stop_Process", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overcut Check Process Error: {0} {1}.
        /// </summary>
        internal static string Overcut_Check_Process_Error
        {
            get
            {
                return ResourceManager.GetString("Overcut_Check_Process_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Part Image Not Loaded.
        /// </summary>
        internal static string Part_Image_Not_Loaded
        {
            get
            {
                return ResourceManager.GetString("Part_Image_Not_Loaded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Part Screenshot Failed: {0} {1}.
        /// </summary>
        internal static string Part_Screenshot_Failed
        {
            get
            {
                return ResourceManager.GetString("Part_Screenshot_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Path Error.
        /// </summary>
        internal static string Path_Error
        {
            get
            {
                return ResourceManager.GetString("Path_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please open the drawing to be uploaded.
        /// </summary>
        internal static string Please_open_the_drawing_to_be_uploaded
        {
            get
            {
                return ResourceManager.GetString("Please_open_the_drawing_to_be_uploaded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select at least one post processing machine tool.
        /// </summary>
        internal static string Please_select_at_least_one_post_processing_machine_tool
        {
            get
            {
                return ResourceManager.GetString("Please_select_at_least_one_post_processing_machine_tool", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Require WorkshopDocument Or PostProcess.
        /// </summary>
        internal static string Require_WorkshopDocument_Or_PostProcess
        {
            get
            {
                return ResourceManager.GetString("Require_WorkshopDocument_Or_PostProcess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Res Name.
        /// </summary>
        internal static string ResName
        {
            get
            {
                return ResourceManager.GetString("ResName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Res ID.
        /// </summary>
        internal static string Res_ID
        {
            get
            {
                return ResourceManager.GetString("Res_ID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skip NC Output Due To Overcut Check: {0}.
        /// </summary>
        internal static string Skip_NC_Output_Due_To_Overcut_Check
        {
            get
            {
                return ResourceManager.GetString("Skip_NC_Output_Due_To_Overcut_Check", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The program cannot be uploaded without electrodes being dotted.
        /// </summary>
        internal static string The_program_cannot_be_uploaded_without_electrodes_being_dotted
        {
            get
            {
                return ResourceManager.GetString("The_program_cannot_be_uploaded_without_electrodes_being_dotted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trust Program For Gouge Check.
        /// </summary>
        internal static string Trust_Program_For_Gouge_Check
        {
            get
            {
                return ResourceManager.GetString("Trust_Program_For_Gouge_Check", resourceCulture);
            }
        }
    }
}
