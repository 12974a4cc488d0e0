/*
 * Static helpers for an NX Open add-in that check, find, load and display parts, set the work part
 * and the WCS, build folder and file paths, show NX and Windows Forms dialogs, write to the
 * listing window and log, and run an electrode check. Most methods fetch the NX session on each
 * call and keep nothing between calls. The shared state is the static counters in DalleLin, which
 * callers reset and update before drawing progress on the status line. The path helpers chain: the
 * short GetPartPath overloads pass empty strings down to the full overload, so CheckFileNameExist
 * and OpenPartPath resolve against the current work part's folder.
 */
using System.Linq;
using System.Text.RegularExpressions;
using 系统 = System;
using 图像 = System.Drawing;
using Dialog = System.Windows.Forms;
using 矢量 = System.Collections.Generic;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxResult = System.Windows.MessageBoxResult;
using NXOpen;
using NXOpen.UF;
namespace ValvaNia.Utils
{
    public static class PubTools
    {
        /// <summary>
        /// Runs the electrode checking tool on one workpiece/electrode pair. The builder comes from
        /// the work part's tooling manager, so a work part must be set before calling.
        /// </summary>
        public static void ElectrodeChecking(NXOpen.Assemblies.Component Workpiece, NXOpen.Assemblies.Component Electrode)
        {
            NXOpen.Session theSession = NXOpen.Session.GetSession();
            NXOpen.Part workPart = theSession.Parts.Work;
            NXOpen.Part displayPart = theSession.Parts.Display;
            NXOpen.Tooling.ElectrodeCheckingBuilder electrodeCheckingBuilder = workPart.ToolingManager.ElectrodeDesign.CreateCheckingBuilder();
            // The wildcard name filters keep the explicitly added workpiece and electrode from
            // being excluded by name.
            electrodeCheckingBuilder.WorkpieceNameFilter = "*";
            electrodeCheckingBuilder.ElectrodeNameFilter = "*";
            NXOpen.Body body = null;
            try
            {
                body = workPart.Bodies.FindObject("UNPARAMETERIZED_FEATURE(0)");
            }
            catch (系统.Exception)
            {
                body = null;
            }
            bool notifyOnCreate = electrodeCheckingBuilder.Workpiece.Add(Workpiece);
            bool notifyOnCreate2 = electrodeCheckingBuilder.Electrode.Add(Electrode);
            electrodeCheckingBuilder.SameParent = true;
            electrodeCheckingBuilder.MapFaceColor = true;
            electrodeCheckingBuilder.InterSolid = true;
            electrodeCheckingBuilder.TouchArea = true;
            electrodeCheckingBuilder.TouchArea = true;
            electrodeCheckingBuilder.SaveResultsInPart = true;


            NXOpen.NXObject nXObject = electrodeCheckingBuilder.Commit();

            // Destroy runs only when Commit returns normally, because there is no try/finally
            // around the commit.
            electrodeCheckingBuilder.Destroy();
        }
        /// <summary>
        /// Shows a prompt and returns false when no work part is set. OpenPartPath uses it as a
        /// guard before reading Parts.Work.
        /// </summary>
        public static bool CheckWorkPrtExist()
        {
            if (NXOpen.Session.GetSession().Parts.Work == null)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Question, ToolsRes.Please_open_a_file);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 必须在工作部件下 操作 打开NX Log窗口 并在NX Log中打印msg
        /// </summary>
        /// <param name="msg"></param>
        public static void ShowListingWindow(string msg)
        {
            // A null or empty message is dropped so the listing window is not opened for nothing.
            // Otherwise the message is forwarded to the array overload.
            if (string.IsNullOrEmpty(msg)) return;

            ShowListingWindow(new string[] { msg });
        }

        public static void ShowListingWindow(string[] msg)
        {
            // A null or empty array returns before the listing window is opened.
            if (msg == null || msg.Length == 0) return;
            NXOpen.ListingWindow theLW = NXOpen.Session.GetSession().ListingWindow;
            theLW.Open();
            // Each line goes first to the listing window and then to the system log, in array
            // order.
            foreach (string stt in msg)
            {
                theLW.WriteLine(stt);
                WriteNXLog(stt);
            }
        }
        public static void WriteNXLog(string msg)
        {
            NXOpen.UF.UFSession theUFSession = NXOpen.UF.UFSession.GetUFSession();
            // Each log entry gets a visible marker prefix and a trailing newline so it stands out
            // among other syslog lines.
            theUFSession.UF.PrintSyslog("■■■■■■■■■■ " + msg + "\n", false);
        }
        #region 通过 参数来 显示 NX 消息框
        /// <summary>
        /// 通过 参数来 显示 NX 消息框
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="msnText">内容</param>
        /// <param name="mnsType">消息类型</param>
        /// <param name="msnButton">按钮类型</param>
        /// <returns></returns>
        public static MessageBoxResult MessageShow(string title, string msnText, NXOpen.UF.UiMessageDialogType mnsType, MessageBoxButton msnButton)
        {
            // Maps the WPF button choice onto three slots: slot 1 holds OK or Yes, slot 2 holds
            // No, and slot 3 holds Cancel. For OKCancel, slot 2 stays off, so Cancel still sits in
            // slot 3. An unlisted value leaves the struct at its defaults.
            NXOpenAPI._MessageButtons buttons = new NXOpenAPI._MessageButtons();
            switch (msnButton)
            {
                case MessageBoxButton.OK:
                    buttons.button1 = true;
                    buttons.button2 = false;
                    buttons.button3 = false;
                    buttons.label1 = ToolsRes.OK;
                    break;
                case MessageBoxButton.OKCancel:
                    buttons.button1 = true;
                    buttons.button2 = false;
                    buttons.button3 = true;
                    buttons.label1 = ToolsRes.OK;
                    buttons.label3 = ToolsRes.Cancel;
                    break;
                case MessageBoxButton.YesNoCancel:
                    buttons.button1 = true;
                    buttons.button2 = true;
                    buttons.button3 = true;
                    buttons.label1 = ToolsRes.Yes;
                    buttons.label2 = ToolsRes.No;
                    buttons.label3 = ToolsRes.Cancel;
                    break;
                case MessageBoxButton.YesNo:
                    buttons.button1 = true;
                    buttons.button2 = true;
                    buttons.button3 = false;
                    buttons.label1 = ToolsRes.Yes;
                    buttons.label2 = ToolsRes.No;
                    break;
                default:
                    break;
            }
            int response;
            NXOpenAPI.MessageDialog(title, msnText, mnsType, ref buttons, out response);
            // -2 maps to Yes, -3 to Cancel and -4 to No, and any other code maps to Cancel.
            // MessageBoxResult.OK is never returned, so callers that pass OK or OKCancel must test
            // for Yes or Cancel instead.
            switch (response)
            {
                case -2:
                    return MessageBoxResult.Yes;
                case -3:
                    return MessageBoxResult.Cancel;
                case -4:
                    return MessageBoxResult.No;
                default:
                    return MessageBoxResult.Cancel;
            }
        }
        #endregion
        /// <summary>
        /// 改变图片的大小
        /// </summary>
        /// <param name="image">需要改变大小的图像对象</param>
        /// <param name="width">调整后的宽度</param>
        /// <param name="height">调整后的高度</param>
        /// <returns>返回处理后的一个Image对象</returns>
        public static 图像.Bitmap ResizeImage(图像.Image image, int width, int height)
        {
            //新建一个Bitmap 位图对象
            图像.Bitmap bmp = new 图像.Bitmap(width, height);
            // The Graphics is disposed after drawing, but the bitmap is returned to the caller,
            // who owns and must dispose it. The whole source image is stretched to width×height
            // without keeping its aspect ratio. For example, 200×100 drawn into 50×50 scales x by
            // 0.25 and y by 0.5.
            using (图像.Graphics graphics = 图像.Graphics.FromImage(bmp))
            {
                图像.Rectangle rectangle = new 图像.Rectangle(0, 0, width, height);
                graphics.DrawImage(image, rectangle, 0, 0, image.Width, image.Height, 图像.GraphicsUnit.Pixel);
            }
            return bmp;
        }
        public static string Replace(string pattern, string input, string replacement)
        {
            // The pattern is compiled on every call. An invalid pattern throws from the Regex
            // constructor, and this method does not catch it.
            Regex rgx = new Regex(pattern);
            return rgx.Replace(input, replacement);
        }
        /// <summary>
        /// 设置 显示器
        /// </summary>
        /// <param name="workPart"></param>
        public static bool SetDisPlay(NXOpen.Part workPart)
        {
            // Both flags are true: the part also becomes the work part, and the entire part is
            // loaded.
            return SetDisPlay(workPart, true, true);
        }

        /// <summary>
        /// 设置 显示器
        /// </summary>
        /// <param name="workPart">部件</param>
        /// <param name="mainWorkPart">为True 则重置工作部件 多窗体会有影响</param>
        /// <param name="setEntirePart">在显示工程图模版的时候该参数需要为True 否则无法显示 其它情况一般为False</param>
        /// <returns></returns>
        public static bool SetDisPlay(NXOpen.Part workPart, bool mainWorkPart, bool setEntirePart)
        {
            try
            {
                //先获取NX的部件会话
                NXOpen.Session theSession = NXOpen.Session.GetSession();
                // A null part returns false before any session call.
                if (workPart == null)
                    return false;
                // 判断 显示的部件 和 输入的部件 是否是同一个
                if (theSession.Parts.Display != workPart)
                {
                    NXOpen.PartLoadStatus pLoadStatus1;
                    theSession.Parts.SetDisplay((NXOpen.BasePart)workPart, mainWorkPart, setEntirePart, out pLoadStatus1);
                    // The load status is disposed right away. Any exception from SetDisplay is
                    // turned into a false result by the catch below.
                    pLoadStatus1.Dispose();
                }
            }
            catch (系统.Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 设置 工作部件
        /// </summary>
        /// <param name="Display"></param>
        public static bool SetWorkPart(NXOpen.Part Display)
        {
            try
            {
                // A null part or a null OwningPart returns false. Exceptions from reading
                // OwningPart are also caught and return false.
                if (Display == null)
                    return false;
                if (Display.OwningPart == null)
                    return false;
            }
            catch (系统.Exception)
            {
                return false;
            }
            NXOpen.Session theSession = NXOpen.Session.GetSession();
            // SetWork is outside the try block, so its exceptions reach the caller. The call is
            // skipped when the part is already the work part.
            if (theSession.Parts.Work != Display)
                theSession.Parts.SetWork((NXOpen.BasePart)Display);
            return true;
        }


        /// <summary>
        ///  检查文件是否存在
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool CheckFileNameExist(string name)
        {
            // Checks two places: a file named name.prt in the work part's folder, and then a part
            // already loaded in the session under that name.
            string _name = name + ".prt";
            string _path = GetPartPath();
            if (系统.IO.File.Exists(_path + "\\" + _name))
                return true;
            else if (GetPart(name) != null)
                return true;
            else
                return false;
        }
        /// <summary>
        /// 通过绝对路径打开/装载部件
        /// </summary>
        public static bool LoadPart(string fileName)
        {
            // A missing file returns false before any loaded part is touched.
            if (!系统.IO.File.Exists(fileName)) {
                return false;
            }

            Part part1 = GetPart(fileName);
            // A copy of the same file already in the session is closed first, so the open below
            // reloads it from disk.
            if (part1 != null)//判断当前部件是否已经打开，如果已经打开则先关闭
            {
                part1.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified, null);
            }
            PartLoadStatus partLoadStatus1 = null;
            try
            {
                // OpenBaseDisplay opens the file and makes it the display part.
                NXOpen.Session.GetSession().Parts.OpenBaseDisplay(fileName, out partLoadStatus1);
            }
            catch (系统.Exception ex)
            {
                // The failure text goes to the listing window and the log, and false is returned.
                ShowListingWindow("Tools LoadPart " + ex.Message);
                return false;
            }
            finally
            {
                // The null-conditional is needed because the out value can stay null when the open
                // throws.
                partLoadStatus1?.Dispose();
            }
            return true;
        }
        /// <summary>
        /// 更加部件名 获取 部件
        /// </summary>
        /// <param name="PartName"></param>
        /// <returns></returns>
        public static NXOpen.Part GetPart(string PartName)
        {
            NXOpen.Part part;
            try
            {
                //判断部件是否已经打开
                part = NXOpen.Session.GetSession().Parts.FindObject(PartName) as NXOpen.Part;
            }
            catch (系统.Exception)
            {
                part = null;
            }
            return part;
        }

        /// <summary>
        /// 打开 当前部件目录
        /// </summary>
        public static void OpenPartPath()
        {
            if (CheckWorkPrtExist())
            {
                系统.Diagnostics.Process.Start(GetPartPath(), "/select");
            }
        }
        public static void OpenCustomPath()
        {
            矢量.List<string> paths = new 矢量.List<string>();
            // FastPath is split on ';' or ','. Empty entries are dropped and each remaining entry
            // is trimmed. For example, "C:\A; D:\B,," becomes ["C:\A", "D:\B"]. An entry of only
            // spaces still survives as an empty string and gets its own button.
            foreach (var item in GalnoZo.Config.ConfigData.Config.FastPath.Split(new string[] { ";", "," }, 系统.StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                paths.Add(item.Trim());
            }

            if (paths.Count > 0)
            {
               
                // Each row is 40 px tall, and the buttons are 35 px tall. The form height (count +
                // 3) × 40 leaves room below the path rows for Cancel, the label and the window
                // frame. With 2 paths, the form is 200 px tall, the path buttons sit at y = 10 and
                // 50, and Cancel sits at y = 90.
                int radioH = 40;
                int btnH = 35;
                //可以创建一个窗体来容纳相应的控件
                Dialog.Form dialog = new Dialog.Form();
                dialog.Size = new 图像.Size(300, (paths.Count + 3) * radioH);
                dialog.StartPosition = Dialog.FormStartPosition.CenterScreen;
                dialog.ShowInTaskbar = false;
                dialog.MinimizeBox = false;
                dialog.MaximizeBox = false;
                dialog.Icon = PelvaLio.Properties.Resources.lanrelor_orange;
                dialog.Text = ToolsRes.Please_choose_a_shortcut_path;
                //添加相应的选项
                for (int i = 0; i < paths.Count; i++)
                {
                    Dialog.Button radioButton = new Dialog.Button();
                    radioButton.Size = new 图像.Size(240, btnH);
                    radioButton.Location = new 图像.Point(25, i * radioH + 10);
                    radioButton.Text = paths[i];
                   
                    dialog.Controls.Add(radioButton);
                    // Clicking a path opens it but leaves the dialog open. Only Cancel or Escape
                    // closes it.
                    radioButton.Click += PathButton_Click;
                    // The Tag holds the owning form so a click handler can reach it.
                    // CancelButton_Click relies on this.
                    radioButton.Tag = dialog;
                }
                Dialog.Button applyButton = new Dialog.Button();
                applyButton.Size = new 图像.Size(240, btnH);
                applyButton.Location = new 图像.Point(25, paths.Count * radioH + 10);
                applyButton.Text = ToolsRes.Cancel;
                applyButton.Click += CancelButton_Click;
                applyButton.Tag = dialog;
                // Setting CancelButton lets the Escape key trigger the same close handler.
                dialog.CancelButton = applyButton;
                dialog.Controls.Add(applyButton);
                var lb = new Dialog.Label();
                lb.Text = ToolsRes.You_can_set_more_shortcut_paths;
                lb.AutoSize = true;
                // The label is placed 10 px below the last control added, which is the Cancel
                // button. With 2 paths, that gives y = 90 + 35 + 10 = 135.
                lb.Location = new 图像.Point(25, dialog.Controls[dialog.Controls.Count - 1].Location.Y+ dialog.Controls[dialog.Controls.Count-1].Height+10);
              
                dialog.Controls.Add(lb);

                //显示对话框
                dialog.ShowDialog();
            }
            else
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, ToolsRes.Shortcut_path_not_set);
            }
        }

        /// <summary>
        /// Expects sender to be a button whose Tag is the form to close, as set up in
        /// OpenCustomPath.
        /// </summary>
        private static void CancelButton_Click(object sender, 系统.EventArgs e)
        {
            Dialog.Button bt = sender as Dialog.Button;
            Dialog.Form form = bt.Tag as Dialog.Form;
            form.Close();
        }

        private static void PathButton_Click(object sender, 系统.EventArgs e)
        {
            Dialog.Button radioButton = sender as Dialog.Button;
            // The button text is the trimmed configured path, and it is passed to the shell to
            // open.
            系统.Diagnostics.Process.Start(radioButton.Text);
        }


        #region 获取文件路径
        /// <summary>
        /// 获取 文件路径(打开文件的路径)
        /// </summary>
        /// <returns></returns>
        public static string GetPartPath()
        {
            // Passes an empty subfolder down the chain, giving the work part's own folder.
            return GetPartPath(string.Empty);
        }


        /// <summary>
        /// 获取 文件路径(打开文件的路径) 如果有子文件夹 则 自动添加在 GetPartPath 后面
        /// </summary>
        /// <param name="SubFolder">子文件夹名称</param>
        /// <returns></returns>
        public static string GetPartPath(string SubFolder)
        {
            return GetPartPath(SubFolder, string.Empty);
        }
        /// <summary>
        /// 获取 文件路径(打开文件的路径) 如果有子文件夹 则 自动添加在 GetPartPath 后面 使用 Path.Combine 方式添加
        /// </summary>
        /// <param name="SubFolder1"></param>
        /// <param name="SubFolder2"></param>
        /// <returns></returns>
        public static string GetPartPath(string SubFolder1,string SubFolder2) {
            // With no work part, an empty string is returned and no folder is created.
            NXOpen.Part part = NXOpen.Session.GetSession().Parts.Work;
            if (part == null)
                return "";
            return GetPartPath(part, SubFolder1, SubFolder2);
        }
        /// <summary>
        /// 获取 文件路径(打开文件的路径) 如果有子文件夹 则 自动添加在 GetPartPath 后面 使用 Path.Combine 方式添加
        /// </summary>
        /// <param name="workpart"></param>
        /// <param name="SubFolder1"></param>
        /// <param name="SubFolder2"></param>
        /// <returns></returns>
        public static string GetPartPath(NXOpen.Part workpart, string SubFolder1, string SubFolder2)
        {
            // Starts from the part file's folder and appends each non-empty subfolder with
            // Path.Combine. A rooted subfolder replaces everything before it, as Path.Combine
            // does. For example, part D:\job\a.prt with "elec" and "out" gives D:\job\elec\out.
            系统.IO.FileInfo fileInfo1 = new 系统.IO.FileInfo(workpart.FullPath);
            string full = fileInfo1.DirectoryName;
            if (!string.IsNullOrEmpty(SubFolder1))
                full = 系统.IO.Path.Combine(full, SubFolder1);
            if (!string.IsNullOrEmpty(SubFolder2))
                full = 系统.IO.Path.Combine(full, SubFolder2);
            try
            {
                // Missing folders are created. If creation fails, the part's own folder is
                // returned instead, so callers may get a different folder than the one they asked
                // for.
                if (!系统.IO.Directory.Exists(full))
                    系统.IO.Directory.CreateDirectory(full);
            }
            catch (系统.Exception)
            {
                full = fileInfo1.DirectoryName;
            }
            return full;
        }

        /// <summary>
        /// 根据参考文件获取完整文件路径 若设置了电极导出路径则使用该路径
        /// </summary>
        /// <param name="referenceFile"></param>
        /// <param name="itesm"></param>
        /// <returns></returns>
        public static string GetFileFullNameByReferenceFile(string referenceFile, string[] itesm)
        {
            // Builds the path from either the configured export folder or the reference file's
            // folder, then appends the items. With export folder E:\out, reference D:\job\m1.prt
            // and items ["E1.prt"], the result is E:\out\m1\E1.prt when CreateElectrodeSubfolders
            // is false. Without a usable export folder, the result is D:\job\E1.prt. No folders
            // are created here.
            系统.IO.FileInfo fileInfo = new 系统.IO.FileInfo(referenceFile);
            矢量.List<string> parts = new 矢量.List<string>();
            string otherPath = GalnoZo.Config.ConfigData.Config.ElectrodeExportOtherPath;
            if (!string.IsNullOrEmpty(otherPath) && 系统.IO.Directory.Exists(otherPath))
            {
                parts.Add(otherPath);
                if (!GalnoZo.Config.ConfigData.Config.CreateElectrodeSubfolders)
                {
                    parts.Add(fileInfo.Name.Replace(fileInfo.Extension, ""));
                }
            }
            else
            {
                parts.Add(fileInfo.DirectoryName);
            }
            parts.AddRange(itesm);
            string fullName = 系统.IO.Path.Combine(parts.ToArray());
            return fullName;
        }
        #endregion
        #region 判断ID名称是否符合标准
        #region 判断ID名称是否符合标准
        /// <summary>
        /// 判断ID名称是否符合标准
        /// </summary>
        /// <param name="nid"></param>
        /// <returns></returns>
        public static bool InspectID(string nid)
        {
            // Tests each character on its own: ASCII letters, digits, parentheses, hyphen,
            // underscore and dot pass. The first character that fails is shown in a message, and
            // false is returned. An empty string passes.
            char[] array = nid.ToArray();
            foreach (char item in array)
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(item.ToString(), "[A-Z]|[a-z]|\\d|\\(|\\)|-|_|\\."))
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, 
                                                        string.Format(ToolsRes.Numbers_are_not_allowed_to_contain_the_character_please_rename,item));
                    return false;
                }
            }
            return true;
        }
        #endregion
        #endregion
        #region 获取 ugii文件路径
        /// <summary>
        /// 获取 ugii文件路径
        /// </summary>
        /// <returns></returns>
        public static string GetApplicationPath()
        {
            return GetApplicationPath(string.Empty);
        }

        #region
        /// <summary>
        /// 获取 ugii文件路径 （尾部会自动添加 反斜杠 和子路径）
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetApplicationPath(string path)
        {
            // Builds the "application" folder one level above the application domain's base
            // directory, optionally combined with a subpath, and creates it if missing. Any
            // exception is shown in an NX error box, and an empty string is returned.
            try
            {
                //先获取当前应用程序域
                系统.IO.DirectoryInfo dir = new 系统.IO.DirectoryInfo(系统.AppDomain.CurrentDomain.BaseDirectory);
                string strpath = dir.Parent.FullName + "\\application\\";
                if (!string.IsNullOrEmpty(path))
                {
                    //拼接路径
                    strpath = 系统.IO.Path.Combine(strpath, path);
                   
                }
                if (!系统.IO.Directory.Exists(strpath))
                {
                    系统.IO.Directory.CreateDirectory(strpath);
                }
                return strpath;
            }
            catch (系统.Exception wex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Get Application Path", NXOpen.NXMessageBox.DialogType.Error, wex.Message);
                return string.Empty;
            }
        }
        #endregion
        #endregion

        #region 获取.net 获得当前应用程序域
        /// <summary>
        /// 获取.net 获得当前应用程序域
        /// </summary>
        /// <returns></returns>
        public static string GetBaseParentPath()
        {
            //获取当前应用程序域
            系统.IO.DirectoryInfo dir = new 系统.IO.DirectoryInfo(系统.AppDomain.CurrentDomain.BaseDirectory);
            // Returns the parent of the base directory without creating or checking anything.
            string strpath = dir.Parent.FullName;
            return strpath;
        }
        #endregion
        /// <summary>
        /// 获取模版文件
        /// </summary>
        /// <param name="TemplatePath"></param>
        /// <returns></returns>
        public static string GetFileTemplatePath(string TemplatePath)
        {
            // One leading backslash is removed so the path is combined with the base parent folder
            // instead of a drive root.
            if (TemplatePath.StartsWith("\\"))
                TemplatePath = TemplatePath.Substring(1);
            // A path that already exists as given, whether absolute or relative to the current
            // folder, is returned unchanged. Otherwise the combined path is returned whether or
            // not it exists, so callers must check for the file themselves.
            if (系统.IO.File.Exists(TemplatePath))
                return TemplatePath;
            var path = 系统.IO.Path.Combine(GetBaseParentPath(), TemplatePath);
            if (系统.IO.File.Exists(path))
                return path;
            else
                return path;
        }
        /// <summary>
        /// 变更部件的参考集中所引用的物体（对象）给工程图视图使用
        /// 1.需要工程图视图ID不为空
        /// </summary>
        /// <param name="CurPart"></param>
        /// <param name="Objects"></param>
        /// <param name="Reobjs"></param>
        public static void ReferenceAddObject(NXOpen.Part CurPart, 矢量.List<NXObject> Objects, 矢量.List<NXObject> Reobjs, string RefName)
        {
            // Null lists become empty lists. Removal runs before addition, so an object in both
            // lists ends up in the reference set.
            if (Objects == null) Objects = new 矢量.List<NXObject>();
            if (Reobjs == null) Reobjs = new 矢量.List<NXObject>();
            //获取当前休的参考集合
            ReferenceSet[] refs = CurPart.GetAllReferenceSets();
            //遍历当前部件的参考集 查找 名为 RefName 的 参考集
            foreach (var item in refs)
            {
                // Only the first reference set with a matching name is changed. If no name
                // matches, nothing happens.
                if (item.Name == RefName)
                {
                    item.RemoveObjectsFromReferenceSet(Reobjs.ToArray());
                    item.AddObjectsToReferenceSet(Objects.ToArray());
                    break;
                }
            }
        }

        #region 通过正则表达式和输入的部件名称来获取 模版的实际名称
     

       
        /// <summary>
        /// 通过正则表达式和输入的部件名称来获取 模版的实际名称
        /// </summary>
        /// <param name="inputName"></param>
        /// <param name="regex"></param>
        /// <returns></returns>
        public static string GetRegexByPro(string inputName, string regex)
        {
            try
            {
                // An empty pattern, no match, an invalid pattern or any other exception all return
                // the input unchanged.
                if (string.IsNullOrEmpty(regex))
                    return inputName;
                Regex rgx = new Regex(regex);

                MatchCollection matches = rgx.Matches(inputName);
                if (!rgx.IsMatch(inputName))
                {
                    return inputName;
                }
                else
                {
                    foreach (Match m in matches)
                    {
                        // Only the first match is used. When the pattern has no group named pro,
                        // Result leaves the text "${pro}" literally, and the input is returned.
                        // For example, pattern (?<pro>\w+)_\d+ with "ABC_01" gives "ABC".
                        string newPro = m.Result("${pro}");
                        if (newPro == "${pro}")
                        { return inputName; }
                        return newPro;
                    }
                    return inputName;
                }
            }
            catch (系统.Exception)
            {

                return inputName;
            }
        }

        /// <summary>
        /// 通过正则表达式和输入的部件名称来获取 模版的实际名称
        /// </summary>
        /// <param name="inputName"></param>
        /// <param name="regex"></param>
        /// <returns></returns>
        public static string GetRegexByValue(string inputName, string regex)
        {
            try
            {
                if (string.IsNullOrEmpty(regex))
                    return inputName;
                Regex rgx = new Regex(regex);

                MatchCollection matches = rgx.Matches(inputName);
                if (!rgx.IsMatch(inputName))
                {
                    return inputName;
                }
                else
                {
                    foreach (Match m in matches)
                    {
                        // Returns the whole text of the first match. For example, pattern \d+ with
                        // "P12_3" gives "12".
                        string newValue = m.Value;
                        return newValue;
                    }
                    return inputName;
                }
            }
            catch (系统.Exception)
            {

                return inputName;
            }
        }

        /// <summary>
        /// 设置绝对坐标系
        /// </summary>
        public static void SetAbsoluteCoordinate()
        {
            var matrix = CalcTools.GetAbsMatrix();
            // The display part's WCS gets its origin at (0,0,0) from the default Point3d and takes
            // the matrix from CalcTools.GetAbsMatrix.
            NXOpen.Session.GetSession().Parts.Display.WCS.SetOriginAndMatrix(new Point3d(), matrix);
        }
        #endregion

        #region 获取NX安装目录下 文件位置
        /// <summary>
        /// 获取 NX 文件
        /// </summary>
        /// <returns></returns>
        public static string GetJtConfigFile()
        {
            // The application folder is created if missing by GetApplicationPath, but the config
            // file itself is not checked.
            var file = 系统.IO.Path.Combine(GetApplicationPath(), "tessUG.config");
            return file;
        }


        /// <summary>
        /// 获取STEP 参数文件
        /// </summary>
        /// <returns></returns>
        public static string GetStepSettingsFilePath()
        {
            // Relative to the folder from GetNxMainPath. The file is not checked for existence.
            var file = 系统.IO.Path.Combine(GetNxMainPath(), @"step214ug\ugstep214.def");
            return file;
        }
        /// <summary>
        /// 获取CATIA参数文件
        /// </summary>
        /// <returns></returns>
        public static string GetCatiaSettingsFilePath()
        {
            var file = 系统.IO.Path.Combine(GetNxMainPath(), @"catiav5\catiav5.def");
            return file;
        }

        public static string GetDwgSettingsFilePath()
        {
            var file = 系统.IO.Path.Combine(GetNxMainPath(), @"dxfdwg\dxfdwg.def");
            return file;
        }
        #endregion
        #region 获取NX的安装目录

        /// <summary>
        /// 获取 NX的安装目录
        /// </summary>
        /// <returns></returns>
        public static string GetNxMainPath()
        {
            // Returns the folder one level above the executable's startup folder.
            系统.IO.DirectoryInfo dir = new 系统.IO.DirectoryInfo(系统.Windows.Forms.Application.StartupPath);
            string strpath = dir.Parent.FullName;
            NXOpen.UF.UFSession theUfSession = NXOpen.UF.UFSession.GetUFSession();

            theUfSession.UF.GetRelease(out string nxver);
            switch (nxver)
            {
                case "NX V12.0":
                    strpath = dir.Parent.FullName;
                    break;
                default: break;
            }
            return strpath;
        }


        #endregion

        #region 输出进度显示

        /// <summary>
        /// Process-wide static progress state. Callers set the totals, indices and ProgressInfo
        /// prefix, then call a Show method. InitProgress resets the four counters but leaves
        /// ProgressInfo as it was.
        /// </summary>
        public static class DalleLin {
            /// <summary>
            /// 体数量
            /// </summary>
            public static int AllBodyCount { get; set; }
            /// <summary>
            /// 体当前序号
            /// </summary>
            public static int IndexBody { get; set; }
            /// <summary>
            /// 面总数量
            /// </summary>
            public static int AllFaceCount { get; set; }
            /// <summary>
            /// 面当前序号
            /// </summary>
            public static int IndexFace { get; set; }

            /// <summary>
            /// 信息提示
            /// </summary>
            public static string ProgressInfo { get; set; }
            /// <summary>
            /// 绘制进度之前 先 将进度条初始化
            /// </summary>
            public static void InitProgress() {
                DalleLin.AllBodyCount = 0;
                DalleLin.IndexBody = 0;
                DalleLin.AllFaceCount = 0;
                DalleLin.IndexFace = 0;
            }
            /// <summary>
            /// 显示 实体进度条
            /// </summary>

            public static void ShowBodyProgress() {
                UFSession theUFSession = UFSession.GetUFSession();
                // The division is done in double, so a zero total does not throw; it prints NaN or
                // infinity instead. For example, index 3 of 8 shows [3/8] 37.50%, formatted with
                // "n2" in the current culture.
                double count = (double)DalleLin.IndexBody / (double)DalleLin.AllBodyCount * 100;
                theUFSession.Ui.SetStatus($"{DalleLin.ProgressInfo}[{DalleLin.IndexBody}/{DalleLin.AllBodyCount}] {count.ToString("n2")}%");
            }
            /// <summary>
            /// 显示 实体 -> 面 ： 面 进度条 
            /// </summary>
            public static void ShowBodyFaceProgress() {
                UFSession theUFSession = UFSession.GetUFSession();
                double count = (double)DalleLin.IndexFace / (double)DalleLin.AllFaceCount * 100;
                theUFSession.Ui.SetStatus($"{DalleLin.ProgressInfo}[{DalleLin.IndexFace}/{DalleLin.AllFaceCount}] {count.ToString("n2")}%");
            }
            /// <summary>
            /// 显示 实体（面）进度条
            /// </summary>
            public static void ShowAllProgress() {
                UFSession theUFSession = UFSession.GetUFSession();
                double count = (double)DalleLin.IndexBody / (double)DalleLin.AllBodyCount * 100;
                // Shows the body percentage followed by the raw face counters. No face percentage
                // is computed here.
                theUFSession.Ui.SetStatus($"{DalleLin.ProgressInfo}[{DalleLin.IndexBody}/{DalleLin.AllBodyCount}] {count.ToString("n2")}% [{DalleLin.IndexFace}/{DalleLin.AllFaceCount}]");
            }
        }

        #endregion
    }
}
