/*
 * Base class for NX Block Styler dialogs whose layout file is carried as an embedded resource. The
 * constructor writes that layout to a file in the application path, replacing quoted labels with
 * localized text. It then creates the NX dialog from the file and registers the instance's
 * callback methods. Subclasses supply the layout bytes, the label resources and the required
 * callbacks, while OK, close, cancel and filter have defaults. Show opens the dialog, and Dispose
 * releases it and deletes the written file.
 */
using System;
using NXOpen;
using NXOpen.BlockStyler;
using System.IO;
using System.Globalization;
using System.Resources;
using System.Collections;
using System.Text;
using PelvaLio;

namespace ValvaNia.Base
{
    public abstract class DialogBase
    {
        /// <summary>
        /// These are static, so every dialog instance shares them and each constructor reassigns
        /// them.
        /// </summary>
        protected static Session theSession = null;
        protected static UI theUI = null;

        protected string theDlxFileName = null;
        protected BlockDialog theDialog = null;

        protected abstract byte[] DlxResource { get; }
        protected abstract ResourceManager DlxLableResource { get; }

        private string DlxPath { get; set; }
        /// <summary>
        /// Built from the runtime type, for example ColumnSetupDialog.dlx, so each subclass gets
        /// its own file.
        /// </summary>
        public string DlxFileName => GetType().Name + ".dlx";

        public DialogBase()
        {
            try
            {
                theSession = Session.GetSession();
                theUI = UI.GetUI();

                // This must run before CreateDialog, which opens the dialog by this file name.
                UpdataLabelText();

                this.theDlxFileName = DlxFileName;
                this.theDialog = theUI.CreateDialog(theDlxFileName);

                // Each handler calls a virtual or abstract method, so NX invokes the subclass
                // override.
                this.theDialog.AddApplyHandler(new BlockDialog.Apply(apply_cb));
                this.theDialog.AddOkHandler(new BlockDialog.Ok(ok_cb));
                this.theDialog.AddUpdateHandler(new BlockDialog.Update(update_cb));
                this.theDialog.AddCloseHandler(new BlockDialog.Close(close_cb));
                this.theDialog.AddInitializeHandler(new BlockDialog.Initialize(initialize_cb));
                this.theDialog.AddDialogShownHandler(new BlockDialog.DialogShown(dialogShown_cb));
                this.theDialog.AddFilterHandler(new BlockDialog.Filter(filter_cb));
                this.theDialog.AddCancelHandler(new BlockDialog.Cancel(Cancel_cb));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Selection.Response Show(BlockDialog.DialogMode? DialogMode)
        {
            try
            {
                // A null mode uses the parameterless Show. Any exception is shown in a message box
                // and reported as Cancel.
                return DialogMode == null ? theDialog.Show() : theDialog.Show(DialogMode.Value);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.Message);
            }
            return Selection.Response.Cancel;
        }
        public void Dispose()
        {
            // Setting theDialog to null makes a second call do nothing. An error while deleting
            // the file is ignored.
            if (theDialog != null)
            {
                theDialog.Dispose();
                theDialog = null;
                try
                {
                    if (File.Exists(DlxPath))
                    {
                        File.Delete(DlxPath);
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Callback Method
        /// </summary>
        public virtual int ok_cb()
        {
            int errorCode = 0;
            try
            {
                // OK runs the same work as Apply; a thrown exception becomes error code 1.
                errorCode = apply_cb();
            }
            catch (Exception ex)
            {
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return errorCode;

        }

        /// <summary>
        /// Callback Method
        /// </summary>
        public virtual void focusNotify_cb(UIBlock block, bool focus)
        {
        }

        public abstract void initialize_cb();
        public abstract int apply_cb();
        public abstract int update_cb(UIBlock block);
        public abstract void dialogShown_cb();

        public virtual int close_cb()
        {
            return 0;
        }

        public virtual int Cancel_cb()
        {
            return 0;
        }

        public virtual int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            // Returns 1 for every block and object.
            return 1;
        }
        protected void UpdataLabelText()
        {
            // 获取dlx文件路径
            DlxPath = PelvaLio.Tools.GetApplicationPath(string.Empty) + DlxFileName;

            if (DlxLableResource == null)
            {
                // 如果Label替换没有成功那么直接生成dlx文件
                File.WriteAllBytes(DlxPath, DlxResource);
                return;
            }
            // 获取dlx的文本
            string dlxText = System.Text.Encoding.UTF8.GetString(DlxResource);
            //通过语言条件筛选资源
            ResourceSet resourceSet = DlxLableResource.GetResourceSet(CultureInfo.CurrentUICulture, true, true);

            CultureInfo currentCulture = System.Globalization.CultureInfo.CurrentCulture;
            if (resourceSet != null)
            {
                foreach (DictionaryEntry entry in resourceSet)
                {
                    // Quotes around the key and the value limit matches to whole quoted strings.
                    // For example, a key Title replaces "Title" but leaves "SubTitle" alone.
                    string key = $"\"{entry.Key}\"";
                    string value = $"\"{entry.Value}\"";
                    // 检查文本是否包含需要替换的键
                    if (dlxText.Contains(key))
                    {
                        // 替换文本
                        dlxText = dlxText.Replace(key, value);
                    }
                }

                // 将更改后的文本写回文件
                FileStream dlxFile = new FileStream(DlxPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);

                byte[] data = Encoding.UTF8.GetBytes(dlxText);
                dlxFile.Write(data, 0, data.Length);
                dlxFile.Close();
                dlxFile.Dispose();
            }
        }
    }
}
