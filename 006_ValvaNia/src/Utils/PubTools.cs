/*
 * Static helpers for an NX add-in that sit on top of the NX session: switching, finding, loading
 * and deleting parts; writing to the listing window and system log; showing NX message dialogs;
 * building folder paths from the work part, the add-in's install folder and the NX install folder;
 * regex extraction; reference-set edits; and status-line progress text. Most methods read the
 * current work or display part on each call rather than caching it, so their results follow
 * whatever part is active at that moment. GetNxMainPath is the root from which the step214ug,
 * catiav5 and dxfdwg settings paths are built.
 */
using GalnoZo.Config;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace ValvaNia.Utils
{
    public static class PubTools
    {
        /// <summary>
        /// Runs the NX electrode check for one workpiece component against one electrode component
        /// using a builder taken from the work part, so a work part must be open. Wildcard name
        /// filters, interference, touch-area and face-colour options are switched on and results
        /// are saved into the part.
        /// </summary>
        public static void ElectrodeChecking(Component Workpiece, Component Electrode)
        {
            Session theSession = Session.GetSession();
            Part workPart = theSession.Parts.Work;
            Part displayPart = theSession.Parts.Display;

            NXOpen.Tooling.ElectrodeCheckingBuilder electrodeCheckingBuilder1;
            electrodeCheckingBuilder1 =
                workPart.ToolingManager.ElectrodeDesign.CreateCheckingBuilder();

            electrodeCheckingBuilder1.WorkpieceNameFilter = "*";

            electrodeCheckingBuilder1.ElectrodeNameFilter = "*";

            Body body1 = workPart.Bodies.ToArray().FirstOrDefault(b => b.JournalIdentifier == "UNPARAMETERIZED_FEATURE(0)");


            bool added1;
            added1 = electrodeCheckingBuilder1.Workpiece.Add(Workpiece);

            bool added2;
            added2 = electrodeCheckingBuilder1.Electrode.Add(Electrode);

            electrodeCheckingBuilder1.SameParent = true;

            electrodeCheckingBuilder1.MapFaceColor = true;

            electrodeCheckingBuilder1.InterSolid = true;

            electrodeCheckingBuilder1.TouchArea = true;

            electrodeCheckingBuilder1.TouchArea = true;

            electrodeCheckingBuilder1.SaveResultsInPart = true;


            NXObject nXObject1;
            nXObject1 = electrodeCheckingBuilder1.Commit();

            // Destroy is reached only if Commit returns without throwing.
            electrodeCheckingBuilder1.Destroy();

        }
        /// <summary>
        /// Guard used before any step that needs a work part, such as OpenPartPath; it shows an
        /// information box and returns false when none is open.
        /// </summary>
        public static bool CheckWorkPrtExist()
        {

            if (Session.GetSession().Parts.Work == null)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, ToolsRes.Please_open_a_file);
                return false;
            }
            return true;
        }

        public static void ShowListingWindow(string msg)
        {
            if (string.IsNullOrEmpty(msg))
                return;
            ShowListingWindow(new string[] { msg });
        }

        /// <summary>
        /// Opens the listing window and writes every entry, including empty ones, while WriteNXLog
        /// mirrors only the non-empty entries into the system log.
        /// </summary>
        public static void ShowListingWindow(string[] msg)
        {
            if (msg == null || msg.Length == 0)
                return;

            ListingWindow listingWindow = Session.GetSession().ListingWindow;
            listingWindow.Open();
            foreach (var m in msg)
            {
                listingWindow.WriteLine(m);
                WriteNXLog(m);
            }
        }

        /// <summary>
        /// Writes only to the NX system log; the listing window is not opened, and null or empty
        /// entries are skipped.
        /// </summary>
        public static void WriteListingLog(string[] msg)
        {
            if (msg == null || msg.Length == 0)
                return;
            foreach (var m in msg)
            {
                if (!string.IsNullOrEmpty(m))
                {
                    WriteNXLog(m);
                }
            }
        }

        public static void WriteListingLog(string msg)
        {
            if (string.IsNullOrEmpty(msg))
                return;
            WriteNXLog(msg);
        }

        public static void WriteNXLog(string msg)
        {
            if (string.IsNullOrEmpty(msg))
                return;

            // NX UF calls are made only on the NX main thread; from any other thread the text goes
            // only to the debugger output.
            if (!NxThreadHelper.IsOnNxMainThread())
            {
                // 跳过日志，不再抛异常，以免影响正常UI流程
                Debug.WriteLine("[WriteNXLog·非NX主线程，已跳过] " + msg);
                return;
            }

            UFSession theUFSession = UFSession.GetUFSession();
            // The block-character prefix marks these lines in the system log, and the added
            // newline keeps each message on its own line.
            theUFSession.UF.PrintSyslog("■■■■■■■■■■ " + msg + "\n", false);
        }

        /// <summary>
        /// Builds the NX three-button dialog from a WPF button choice: the first slot holds OK or
        /// Yes, the second No, the third Cancel. A MessageBoxButton value not handled below leaves
        /// the button struct at its defaults.
        /// </summary>
        public static MessageBoxResult MessageShow(string title, string msnText, UiMessageDialogType mnsType, MessageBoxButton msnButton)
        {
            NXOpenAPI._MessageButtons messageButtons = new NXOpenAPI._MessageButtons();
            switch (msnButton)
            {
                case MessageBoxButton.OK:
                    messageButtons.button1 = true;
                    messageButtons.button2 = false;
                    messageButtons.button3 = false;
                    messageButtons.label1 = ToolsRes.OK;
                    break;
                case MessageBoxButton.OKCancel:
                    messageButtons.button1 = true;
                    messageButtons.button2 = false;
                    messageButtons.button3 = true;
                    messageButtons.label1 = ToolsRes.OK;
                    messageButtons.label3 = ToolsRes.Cancel;
                    break;
                case MessageBoxButton.YesNoCancel:
                    messageButtons.button1 = true;
                    messageButtons.button2 = true;
                    messageButtons.button3 = true;
                    messageButtons.label1 = ToolsRes.Yes;
                    messageButtons.label2 = ToolsRes.No;
                    messageButtons.label3 = ToolsRes.Cancel;
                    break;
                case MessageBoxButton.YesNo:
                    messageButtons.button1 = true;
                    messageButtons.button2 = true;
                    messageButtons.button3 = false;
                    messageButtons.label1 = ToolsRes.Yes;
                    messageButtons.label2 = ToolsRes.No;
                    break;
                default:
                    break;
            }
            
            int pressedButton;
            NXOpenAPI.MessageDialog(title, msnText, mnsType, ref messageButtons, out pressedButton);

            // Any returned code other than -2, -3 or -4 is reported as Cancel, so a caller cannot
            // tell an unexpected code apart from a real Cancel.
            switch (pressedButton)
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

        /// <summary>
        /// Stretches the whole source onto a width-by-height bitmap without keeping the aspect
        /// ratio; for example, a 200x100 image drawn at 50x50 is shrunk 4 times horizontally and 2
        /// times vertically. The caller owns the returned bitmap.
        /// </summary>
        public static Bitmap ResizeImage(Image image, int width, int height)
        {
            //按照参数设置新的Bitmap对象
            Bitmap resizedImage = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(resizedImage))
            {
                Rectangle rectangle = new Rectangle(0, 0, width, height);
                graphics.DrawImage(image, rectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
            }
            return resizedImage;
        }

        // 返回或者替换掉匹配的数据:
        // \d - 数字，相当于 [0-9]。 
        // \D - 非数字字符，相当于 [^0-9]。 
        // \s - 空白字符，相当于 [\f\n\r\t\v]。 
        // \S - 非空白字符，相当于 [^\f\n\r\t\v]。 
        // \w - 单词字符，相当于 [a-zA-Z_0-9]。 
        // \W - 非单词字符，相当于 [^a-zA-Z_0-9]。
        // [] - 字符范围，如[aeiou]或[^aeiou]。除^之外的特殊字符(- \ ] 因为这三个字符都可能用于字符集合的表达式)如果要查找，在前面添加\进行转义。
        public static string Replace(string pattern, string input, string replacement)
        {
            // The pattern is compiled on every call, and an invalid pattern throws to the caller,
            // whereas the GetRegexBy methods below catch that case.
            Regex regex = new Regex(pattern);
            return regex.Replace(input, replacement);
        }

        public static bool SetDisPlay(Part workPart)
        {
            return SetDisPlay(workPart, true, true);
        }
        // 配置显示部件
        public static bool SetDisPlay(Part workPart, bool mainWorkPart, bool setEntirePart)
        {
            if (workPart == null)
                return false;
            try
            {
                Session theSession = Session.GetSession();
                // Returning early when the part is already displayed avoids a second SetDisplay
                // call on it.
                if (theSession.Parts.Display == workPart)
                {
                    return true;
                }
                PartLoadStatus partLoadStatus;
                theSession.Parts.SetDisplay(workPart, mainWorkPart, setEntirePart, out partLoadStatus);
                // Any exception from SetDisplay, including from this Dispose, turns into a false
                // result.
                partLoadStatus.Dispose();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool SetWorkPart(Part Display)
        {
            if (Display == null)
                return false;
            try
            {
                // False when the part has no owning part or when reading OwningPart throws;
                // SetWork is called only when the part differs from the current work part.
                if (Display.OwningPart == null)
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
            Session theSession = Session.GetSession();
            if (theSession.Parts.Work != Display)
                theSession.Parts.SetWork(Display);
            return true;
        }

        // 检测文件名是否唯一(已存在返回TRUE)
        public static bool CheckFileNameExist(string name)
        {
            // A name counts as taken if name.prt is on disk in the work part's folder or if
            // FindObject finds a loaded part under that name. With no work part the folder is
            // empty, so the disk check looks for \name.prt.
            string fileName = name + ".prt";
            string path = GetPartPath();
            if (File.Exists(path + "\\" + fileName))
                return true;
            if (GetPart(name) != null)
                return true;
            return false;
        }

        public static bool LoadPart(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            // An already loaded part with this name is closed with its whole tree first, even when
            // modified, so the reopen reads the file from disk and unsaved changes in that tree
            // are lost.
            Part part = GetPart(fileName);
            if (part != null)
            {
                part.Close(NXOpen.BasePart.CloseWholeTree.True, NXOpen.BasePart.CloseModified.CloseModified, null);
            }
            PartLoadStatus partLoadStatus = null;
            try
            {
                // An open failure is reported in the listing window and gives false, and the load
                // status is disposed on both paths.
                Session.GetSession().Parts.OpenBaseDisplay(fileName, out partLoadStatus);
            }
            catch (System.Exception ex)
            {
                PubTools.ShowListingWindow("Tools LoadPart " + ex.Message + ex.StackTrace);
                return false;
            }
            finally { partLoadStatus?.Dispose(); }
            
            return true;
        }

        public static Part GetPart(string PartName)
        {
            Part part;
            try
            {
                // FindObject throws when nothing matches; that case, and a match that is not a
                // Part, both give null.
                part = Session.GetSession().Parts.FindObject(PartName) as Part;
            }
            catch (Exception)
            {
                part = null;
            }
            return part;
        }

        public static void OpenPartPath()
        {
            if (CheckWorkPrtExist())
            {
                Process.Start(GetPartPath(), "/select");
            }
        }

        public static void OpenCustomPath()
        {
            List<string> itemPaths = new List<string>();
            // FastPath entries may be split by semicolons or commas; empty pieces are dropped and
            // the rest are trimmed.
            List<string> splitList = ConfigData.Config.FastPath.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (string path in splitList)
            {
                itemPaths.Add(path.Trim());
            }
            if (itemPaths.Count > 0)
            {
                int buttonH = 40;
                int buttonW = 35;
                Form form = new Form();
                // Height grows by 40 px per entry plus three rows for Cancel, the label and the
                // frame; for 2 paths the form is 200 px tall, buttons sit at y = 10 and 50, Cancel
                // at 90.
                form.Size = new System.Drawing.Size(300, (itemPaths.Count + 3) * buttonH);
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ShowInTaskbar = false;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.Icon = PelvaLio.Properties.Resources.lanrelor_orange;
                form.Text = ToolsRes.Please_choose_a_shortcut_path;

                for(int i = 0; i < itemPaths.Count; i++)
                {
                    Button button = new Button();
                    button.Size = new System.Drawing.Size(240, buttonW);
                    button.Location = new Point(25, i * buttonH + 10);
                    button.Text = itemPaths[i];
                    form.Controls.Add(button);
                    button.Click += new System.EventHandler(Button_Click);
                    // Tag holds the form so CancelButton_Click can close it; Button_Click starts
                    // the path shown on the button and leaves the dialog open.
                    button.Tag = form;
                }
                // 添加Cancel按钮
                Button buttonCancel = new Button();
                buttonCancel.Size = new System.Drawing.Size(240, buttonW);
                buttonCancel.Location = new Point(25, itemPaths.Count * buttonH + 10);
                buttonCancel.Text = ToolsRes.Cancel;
                buttonCancel.Click += new System.EventHandler(CancelButton_Click);
                buttonCancel.Tag = form;
                // Setting CancelButton lets the Esc key close the dialog through the same handler.
                form.CancelButton = buttonCancel;
                form.Controls.Add(buttonCancel);
                // 添加一行文本
                Label configLabelText = new Label();
                configLabelText.Text = ToolsRes.You_can_set_more_shortcut_paths;
                configLabelText.AutoSize = true;
                // The label is placed 10 px under the last added control, which is Cancel: with 2
                // paths that is 90 + 35 + 10 = 135.
                configLabelText.Location = new Point(25, form.Controls[form.Controls.Count - 1].Location.Y + form.Controls[form.Controls.Count - 1].Height + 10);
                form.Controls.Add(configLabelText);
                form.ShowDialog();
            }
            else
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Shortcut_path_not_set);
            }
        }
        private static void CancelButton_Click(object sender, System.EventArgs e)
        {
            Button button = sender as Button;
            Form form = button.Tag as Form;
            form.Close();
        }
        private static void Button_Click(object sender, System.EventArgs e)
        {
            Button button = sender as Button;
            Process.Start(button.Text);
        }

        public static string GetPartPath()
        {
            return GetPartPath(string.Empty);
        }
        // subFolder为当前目录下的文件夹
        public static string GetPartPath(string SubFolder)
        {
            return GetPartPath(SubFolder, string.Empty);
        }
        // subFolder为当前目录下的文件夹
        public static string GetPartPath(string SubFolder1 , string SubFolder2)
        {
            Part workpart = Session.GetSession().Parts.Work;
            // With no work part the result is an empty string and no folder is created.
            if (workpart == null)
                return "";

            return GetPartPath( workpart, SubFolder1, SubFolder2);
        }
        // subFolder为当前目录下的文件夹
        public static string GetPartPath(Part workpart, string SubFolder1, string SubFolder2)
        {
       
            // Subfolders are appended in order and created if missing; for a work part at
            // D:\a\b.prt with "x" and "y" the result is D:\a\x\y. If creation fails, the work
            // part's own folder is returned instead.
            FileInfo info = new FileInfo(workpart.FullPath);
            string dir = info.DirectoryName;
            if (!string.IsNullOrEmpty(SubFolder1))
                dir = Path.Combine(dir, SubFolder1);
            if (!string.IsNullOrEmpty(SubFolder2))
                dir = Path.Combine(dir, SubFolder2);
            try
            {
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
            }
            catch (Exception)
            {
                dir = info.DirectoryName;
            }
            return dir;
        }

        public static string GetFileFullNameByReferenceFile(string referenceFile, params string[] itesm)
        {
            FileInfo prtFileInfo = new FileInfo(referenceFile);
            List<string> fullNames = new List<string>();
            string specPath = ConfigData.Config.ElectrodeExportOtherPath;
            // 如果已配置导出电极路径
            if (!string.IsNullOrEmpty(specPath) && Directory.Exists(specPath))
            {
                fullNames.Add(specPath);
                if (!ConfigData.Config.CreateElectrodeSubfolders)
                {
                    fullNames.Add(prtFileInfo.Name.Replace(prtFileInfo.Extension, ""));
                }
            }
            else
            {
                fullNames.Add(prtFileInfo.DirectoryName);
            }
            // The items are appended last; for example, with no export folder, C:\w\e1.prt plus
            // "out" and "e1.stp" gives C:\w\out\e1.stp.
            fullNames.AddRange(itesm);
            return Path.Combine(fullNames.ToArray());
        }

        /// <summary>
        /// Each character must be an ASCII letter, a digit, a parenthesis, a hyphen, an underscore
        /// or a dot. The first failing character is named in a warning and false is returned; an
        /// empty string passes, and a null string throws.
        /// </summary>
        public static bool InspectID(string nid)
        {
            foreach (var ch in nid.ToArray())
            {
                if (!Regex.IsMatch(ch.ToString(), "[A-Z]|[a-z]|\\d|\\(|\\)|-|_|\\."))
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, string.Format(ToolsRes.Numbers_are_not_allowed_to_contain_the_character_please_rename, ch));
                    return false;
                }
            }

            return true;
        }

        public static string GetApplicationPath()
        {
            return GetApplicationPath(string.Empty);
        }

        public static string GetApplicationPath(string path)
        {
            try
            {
                DirectoryInfo DicInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                // The folder named application sits beside the add-in's base folder, under its
                // parent, and is created on first use. On any error a message box is shown and an
                // empty string is returned.
                string strPath = DicInfo.Parent.FullName + "\\application\\";
                if (!string.IsNullOrEmpty(path))
                {
                    strPath = Path.Combine(strPath, path);
                }
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                return strPath;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Get Application Path", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return string.Empty;
            }
        }
        public static string GetBaseParentPath()
        {
            DirectoryInfo DicInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            return DicInfo.Parent.FullName;
        }

        /// <summary>
        /// One leading backslash is dropped. The path is returned as given if that file exists,
        /// otherwise joined to the base folder's parent. The joined path is returned even if
        /// missing, so callers must check that it exists.
        /// </summary>
        public static string GetFileTemplatePath(string TemplatePath)
        {
            if (TemplatePath.StartsWith("\\"))
                TemplatePath = TemplatePath.Substring(1);
            if (File.Exists(TemplatePath))
                return TemplatePath;
            string path = Path.Combine(GetBaseParentPath(), TemplatePath);
            if (File.Exists(path))
                return path;
            return path;
        }

        // 设置引用集
        public static void ReferenceAddObject(Part CurPart
                                              , List<NXObject> Objects
                                              , List<NXObject> Reobjs
                                              , string RefName)
        {
            // Null lists are treated as empty. Only the first reference set with a matching name
            // is changed, and nothing happens if none matches. Removal runs before adding, so an
            // object in both lists ends up in the set.
            if (Objects == null)
                Objects = new List<NXObject>();
            if (Reobjs == null)
                Reobjs = new List<NXObject>();

            ReferenceSet[] sets = CurPart.GetAllReferenceSets();
            foreach (ReferenceSet set in sets)
            {
                if (set.Name == RefName)
                {
                    set.RemoveObjectsFromReferenceSet(Reobjs.ToArray());

                    set.AddObjectsToReferenceSet(Objects.ToArray());

                    break;
                }
            }
        }

        /// <summary>
        /// 获取正则匹配后的结果值,拿匹配到的${pro}
        /// </summary>
        /// <param name="inputName">原值</param>
        /// <param name="regex">正则</param>
        /// <returns></returns>
        public static string GetRegexByPro(string inputName, string regex)
        {
            // Returns the named group pro of the first match; for example, (?<pro>\d+)- applied to
            // 12-A gives 12. An empty or invalid pattern, or no match, returns the input
            // unchanged.
            try
            {
                if (string.IsNullOrEmpty(regex))
                    return inputName;
                Regex regex2 = new Regex(regex);
                MatchCollection matches = regex2.Matches(inputName);
                if (!regex2.IsMatch(inputName))
                {
                    return inputName;
                }
                else
                {
                    foreach (Match item in matches)
                    {
                        string value = item.Result("${pro}");
                        // Result leaves the literal text ${pro} when the pattern has no group
                        // named pro, so that case also falls back to the input.
                        if (value == "${pro}")
                        {
                            return inputName;
                        }
                        return value;
                    }
                }
                return inputName;
            }
            catch (Exception)
            {
                return inputName;
            }
        }
        /// <summary>
        /// 获取正则匹配后的结果，拿合法数据
        /// </summary>
        /// <param name="inputName">原值</param>
        /// <param name="regex">正则</param>
        /// <returns></returns>
        public static string GetRegexByValue(string inputName, string regex)
        {
            // Returns the whole text of the first match; for example, \d+ applied to E12_3 gives
            // 12. An empty or invalid pattern, or no match, returns the input.
            try
            {
                if (string.IsNullOrEmpty(regex))
                    return inputName;
                Regex regex2 = new Regex(regex);
                MatchCollection matches = regex2.Matches(inputName);
                if (!regex2.IsMatch(inputName))
                {
                    return inputName;
                }
                else
                {
                    foreach (Match item in matches)
                    {
                        return item.Value;
                    }
                }
                return inputName;
            }
            catch (Exception)
            {
                return inputName;
            }
        }
        /// <summary>
        /// 设置绝对坐标
        /// </summary>
        public static void SetAbsoluteCoordinate()
        {
            Matrix3x3 mtx = CalcTools.GetAbsMatrix();

            Part displayPart = Session.GetSession().Parts.Display;
            // Puts the display part's WCS at the origin with the matrix from
            // CalcTools.GetAbsMatrix; it needs a display part to be open.
            displayPart.WCS.SetOriginAndMatrix(new Point3d(), mtx);
        }
        public static string GetJtConfigFile()
        {
            return Path.Combine(GetApplicationPath(), "tessUG.config");
        }

        public static string GetStepSettingsFilePath()
        {
            string curr = PubTools.GetNxMainPath();

            // This is the same step214ug folder from which PrtFile2StpFile runs step214ug.cmd.
            return Path.Combine(curr, @"step214ug\ugstep214.def");
        }
        public static string GetCatiaSettingsFilePath()
        {
            string curr = PubTools.GetNxMainPath();

            return Path.Combine(curr, @"catiav5\catiav5.def");
        }
        public static string GetDwgSettingsFilePath()
        {
            string curr = PubTools.GetNxMainPath();

            return Path.Combine(curr, @"dxfdwg\dxfdwg.def");
        }
        /// <summary>
        /// 获取 NX 主安装目录
        /// </summary>
        /// <returns></returns>
        public static string GetNxMainPath()
        {
            // Every release value yields the parent of the process startup folder; the NX V12.0
            // case assigns that same value.
            DirectoryInfo curr = new DirectoryInfo(System.Windows.Forms.Application.StartupPath);

            string result = curr.Parent.FullName;
            UFSession theUFSession = UFSession.GetUFSession();
            theUFSession.UF.GetRelease(out string release);
            switch (release)
            {
                case "NX V12.0":
                    result = curr.Parent.FullName;
                    break;
            }
            return result;
        }
        /// <summary>
        /// 删除Nx对象
        /// </summary>
        /// <param name="tags"></param>
        public static void DeleteNxObjs(TaggedObject[] tags)
        {
            // Null is ignored. An empty array still sets a visible undo mark named Delete, and the
            // deletion goes through the update manager so it can be undone to that mark.
            if (tags == null)
            {
                return;
            }
            Session theSession = Session.GetSession();

            Session.UndoMarkId markId1;
            markId1 = theSession.SetUndoMark(Session.MarkVisibility.Visible, "Delete");

            // Clearing the error list first keeps errors from earlier updates out of this
            // DoUpdate.
            theSession.UpdateManager.ClearErrorList();

            theSession.UpdateManager.AddObjectsToDeleteList(tags);

            theSession.UpdateManager.DoUpdate(markId1);
        }

        /// <summary>
        /// Progress counters held in static properties, shared by every caller in the session.
        /// InitProgress zeroes the four counters but keeps ProgressInfo, and callers advance the
        /// Index values themselves.
        /// </summary>
        public static class DalleLin
        {
            public static int AllBodyCount { get; set; }
            public static int IndexBody { get; set; }

            public static int AllFaceCount { get; set; }
            public static int IndexFace { get; set; }
            public static string ProgressInfo { get; set; }
            public static void InitProgress()
            {
                AllBodyCount = 0;
                IndexBody = 0;
                AllFaceCount = 0;
                IndexFace = 0;
            }

            public static void ShowBodyProgress()
            {
                UFSession theUFSession = UFSession.GetUFSession();
                // 体进度
                double progress = (double)IndexBody / (double)AllBodyCount * 100;
                // For example, 3 of 8 bodies shows 37.50%. With AllBodyCount at 0 the double
                // division gives NaN or infinity instead of throwing, and the n2 format uses the
                // current culture's separators.
                theUFSession.Ui.SetStatus($"{ProgressInfo}[{IndexBody}/{AllBodyCount}] {progress.ToString("n2")}%");
            }
            // 只显示体面进度
            public static void ShowBodyFaceProgress()
            {
                UFSession theUFSession = UFSession.GetUFSession();
                // 面进度
                double progressFace = (double)IndexFace / (double)AllFaceCount * 100;
                theUFSession.Ui.SetStatus($"{ProgressInfo}[{IndexFace}/{AllFaceCount}] {progressFace.ToString("n2")}%");
            }
            /// <summary>
            /// 显示体集进度
            /// </summary>
            public static void ShowAllProgress()
            {
                UFSession theUFSession = UFSession.GetUFSession();
                // 体进度
                double progress = (double)IndexBody / (double)AllBodyCount * 100;
                // Shows body progress as a percentage and the face counters only as raw counts.
                theUFSession.Ui.SetStatus($"{ProgressInfo}[{IndexBody}/{AllBodyCount}] {progress.ToString("n2")}% [{IndexFace}/{AllFaceCount}]");
            }
        }
    }
}
