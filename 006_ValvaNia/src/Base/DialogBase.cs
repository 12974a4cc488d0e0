/*
 * Base class for Block Styler dialogs whose layout file is embedded as a resource. The constructor
 * writes the layout bytes to a .dlx file named after the runtime type, and first swaps in
 * localised label strings when a resource manager is given. It then creates the NX dialog from
 * that file and registers every callback, some abstract and some with virtual defaults. Show
 * displays the dialog and turns failures into Cancel. Dispose releases the dialog and deletes the
 * written file.
 */
using PelvaLio;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;

namespace ValvaNia.Base
{
    /*
     * 块UI样式 对话框 基类
    */

    public abstract class DialogBase : IDisposable
    {
        /// <summary>
        /// Static, so all dialog instances share one session and UI reference, which each
        /// constructor refreshes.
        /// </summary>
        protected static NXOpen.Session theSession;     // nx会话 --  获取当前nx启动会话

        protected static NXOpen.UI theUI;               // UI主管理类 -- 管理所有UI对话框/二次开发扩展

        /// <summary>
        /// Holds only the file name; the full path written to disk is kept in filePathName.
        /// </summary>
        protected string theDlxFileName;                // 布局文件名称


        //nx块UI样式对话框--控制和管理所有对话框 
        protected BlockDialog theDialog;                //块样式对话框类

        /// <summary>
        /// Read inside the base constructor, before a derived constructor body runs, so overrides
        /// must not depend on instance fields set there.
        /// </summary>
        protected abstract byte[] DlxResource { get; }
        /// <summary>
        /// When null, the layout bytes are written unchanged; otherwise its strings replace quoted
        /// keys in the layout text.
        /// </summary>
        protected abstract ResourceManager DlxLableResource { get; }

        /// <summary>
        ///  实现块UI样式接口--初始化回调
        /// </summary>
        public abstract void initialize_cb();

        /// <summary>
        /// 实现块UI样式接口--对话框应用接口
        /// </summary>
        /// <returns></returns>
        public abstract int apply_cb();

        /// <summary>
        /// 块对话框Update更新回调接口
        /// </summary>
        /// <param name="block">显示对象</param>
        /// <returns>更新结果</returns>
        public abstract int update_cb(NXOpen.BlockStyler.UIBlock block);
        /// <summary>
        /// 实现块UI样式接口--对话框显示回调
        /// </summary>
        /// <returns></returns>
        public abstract void dialogShown_cb();

        /// <summary>
        /// The full path of the layout file written by UpdataLabelText and deleted again in
        /// Dispose.
        /// </summary>
        private string filePathName { get; set; }                    // 布局文件所在的路径


        /// <summary>
        /// 获取对应布局文件 即要和布局对话框类名一致
        /// </summary>
        /// <returns>布局文件名称</returns>
        public string DlxFileName
        {
            // Based on the runtime type, so ColumnSetupDialog uses ColumnSetupDialog.dlx and
            // TreeColumnLayoutDialog gets its own file even though both use the same resource.
            get => this.GetType().Name + ".dlx";
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DialogBase()
        {
            try
            {
                theSession = NXOpen.Session.GetSession();     // 初始化 nx当前会话 和 nx UI主管理类

                theUI = NXOpen.UI.GetUI();

                // The layout file has to be on disk before CreateDialog below opens it by name.
                UpdataLabelText();                      //还原布局文件 

                theDlxFileName = DlxFileName;           //赋值布局文件名称  -- 保证运行的是修改后的布局文件

                theDialog = theUI.CreateDialog(theDlxFileName);         // 通过布局文件在 UI管理类 来创建对话框

                // 对话框 ------实现块UI样式接口  
                theDialog.AddApplyHandler(new BlockDialog.Apply(apply_cb));     //接口 应用回调 --  Apply按钮
                // Registering the handlers here gives every derived dialog all of them: OK
                // defaults to calling apply_cb, and the other virtual handlers do nothing unless
                // overridden.
                theDialog.AddOkHandler(new BlockDialog.Ok(ok_cb));              //接口 确定回调 -- OK按钮
                theDialog.AddUpdateHandler(new BlockDialog.Update(update_cb));  //接口 更新回调 -- 对话框内部选择更新处理
                theDialog.AddCloseHandler(new BlockDialog.Close(close_cb));     //接口 关闭回调 -- 点击X 关闭内部事件

                theDialog.AddInitializeHandler(new BlockDialog.Initialize(initialize_cb));      //接口 初始化回调 -- 当打开对话框时，进行一些初始化处理
                theDialog.AddDialogShownHandler(new BlockDialog.DialogShown(dialogShown_cb));   //接口 对话框显示回调 -- 每次显示对话框都会进行回调

                theDialog.AddFilterHandler(new BlockDialog.Filter(filter_cb));                  //接口 选择过滤回调 -- 作用是在弹开对话框后 用户选择时进行过滤筛选
                theDialog.AddCancelHandler(new BlockDialog.Cancel(Cancel_cb));                  //接口 关闭回调 -- 点击Cancel按钮 取消事件处理

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        ///  块UI样式 对话框 -- 显示对话框
        /// </summary>
        /// <param name="DialogMode">对话框显示模式</param>
        /// <returns>显示对话框结果</returns>
        public NXOpen.Selection.Response Show(BlockDialog.DialogMode? DialogMode = null)
        {
            try
            {
                // With no mode, the dialog's own default Show is used; an exception is shown with
                // its message and stack trace, and Cancel is returned instead.
                if (DialogMode != null)
                    return theDialog.Show((BlockDialog.DialogMode)DialogMode);
                else
                    return theDialog.Show();
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            return Selection.Response.Cancel;
        }

        /// <summary>
        /// 释放对话框
        /// </summary>
        public void Dispose()
        {
            // Guarded by theDialog, so a second Dispose does nothing; a failure to delete the
            // layout file is ignored.
            if (theDialog != null)
            {
                theDialog.Dispose();
                theDialog = null;

                try
                {
                    if (File.Exists(this.filePathName))
                    {
                        File.Delete(this.filePathName);
                    }
                }
                catch (Exception)
                {
                }

            }
        }


        /// <summary>
        /// 对话框OK回调
        /// </summary>
        /// <returns>回调结果</returns>
        public virtual int ok_cb()
        {
            int errorCode = 0;

            try
            {
                // OK runs the derived apply logic; apply_cb's own return value is passed through,
                // and an exception becomes 1 after the error box.
                errorCode = apply_cb();
            }
            catch (System.Exception ex)
            {
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return errorCode;
        }


        /// <summary>
        /// 对话框对象 焦点变化
        /// </summary>
        /// <param name="block"></param>
        /// <param name="focus"></param>
        public virtual void focusNotify_cb(UIBlock block, bool focus)
        {
        }

        /// <summary>
        /// 对话框关闭回调
        /// </summary>
        /// <returns>回调结果</returns>
        public virtual int close_cb()
        {
            return 0;
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <returns></returns>
        public virtual int Cancel_cb()
        {
            return 0;
        }

        /// <summary>
        /// 过滤器回调函数
        /// </summary>
        /// <param name="block"></param>
        /// <param name="selectedObject"></param>
        /// <returns></returns>
        public virtual int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            return 1;
        }

        /// <summary>
        /// 还原字符信息
        /// </summary>
        protected void UpdataLabelText()
        {
            // The layout file is written beside the application under the type-based name.
            filePathName = Tools.GetApplicationPath(string.Empty) + DlxFileName;

            if (DlxLableResource == null)
            {
                File.WriteAllBytes(filePathName, this.DlxResource);
            }
            else
            {
                // The embedded layout is decoded as UTF-8 text so the label keys can be replaced
                // as strings.
                string dlxText = Encoding.UTF8.GetString(DlxResource);

                // Looks up strings for the current UI culture, creating the resource set if needed
                // and falling back to parent cultures.
                ResourceSet lableRes = DlxLableResource.GetResourceSet(CultureInfo.CurrentUICulture, true, true);

                // When no resource set is found, this branch writes no file.
                if (lableRes != null)
                {
                    foreach (DictionaryEntry entry in lableRes)
                    {
                        // Only whole quoted tokens are replaced: a key Title with value Columns
                        // turns "Title" into "Columns" wherever that quoted string appears, and
                        // unquoted text is left alone.
                        string keyWord = "\"" + entry.Key.ToString() + "\"";
                        string valueWord = "\"" + entry.Value.ToString() + "\"";

                        if (dlxText.Contains(keyWord))
                        {
                            dlxText = dlxText.Replace(keyWord, valueWord);
                        }
                    }

                    // FileMode.Create overwrites an earlier copy, so each construction writes a
                    // fresh layout.
                    FileStream dlx = new FileStream(filePathName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);

                    byte[] bTemplate = Encoding.UTF8.GetBytes(dlxText);
                    dlx.Write(bTemplate, 0, bTemplate.Length);
                    // 释放资源
                    dlx.Close();
                    dlx.Dispose();
                }
            }
        }
    }
}
