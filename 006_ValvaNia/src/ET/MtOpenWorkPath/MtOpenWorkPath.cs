/*
 * When a part is displayed, opens Windows Explorer on the folder that holds the part's file, with
 * that file selected. If no part is displayed, it shows an information box instead. If the part's
 * path does not name an existing file, it does nothing. The second entry point passes control to
 * the box-creation command. Both methods return Continue to the menu bar.
 */
using System;
using System.Diagnostics;
using System.IO;
using ValvaNia.ET.CreateBox;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.Assemblies;
using NXOpen.CAM;
using NXOpen.MenuBar;
using NXOpen.Utilities;


namespace ValvaNia.ET.MtOpenWorkPath
{
    public class MtOpenWorkPath
    {
        public static MenuBarManager.CallbackStatus Main()
        {
            Session theSession = NXOpen.Session.GetSession();
            NXOpen.UI theUI = NXOpen.UI.GetUI();

            // Display is null when the session shows no part, which leads to the information box
            // below.
            if (theSession.Parts.Display != null)
            {
                try
                {
                    // 获取当前显示部件的完整路径
                    string fullPath = theSession.Parts.Display.FullPath;

                    // 获取文件信息
                    FileInfo fileInfo = new FileInfo(fullPath);
                    // A part with no file on disk at this path, such as one never saved, is
                    // skipped without any message.
                    if (fileInfo.Exists)
                    {
                        // 构建命令行参数
                        string arguments = string.Format("/select,\"{0}\"", fullPath);

                        // 创建进程启动信息
                        ProcessStartInfo startInfo = new ProcessStartInfo
                        {
                            FileName = "explorer.exe",
                            Arguments = arguments
                        };

                        // 启动进程
                        Process.Start(startInfo);
                    }
                }
                catch (Exception ex)
                {
                    // Errors from reading the path or starting Explorer are reported here rather
                    // than passed on to NX.
                    theUI.NXMessageBox.Show("错误", NXMessageBox.DialogType.Error, "打开文件所在文件夹时出错: " + ex.Message);
                }
            }
            else
            {
                theUI.NXMessageBox.Show("提示", NXMessageBox.DialogType.Information, "当前没有显示的部件。");
            }


            // Continue is returned on every path, including after an error.
            return MenuBarManager.CallbackStatus.Continue;
        }

        public static MenuBarManager.CallbackStatus Mt_Open_Custom_Pat(MenuButtonEvent menu)
        {
            // Runs the box-creation command and then reports Continue to the menu bar.
            CreateBox.CreateBox.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
    }

}
