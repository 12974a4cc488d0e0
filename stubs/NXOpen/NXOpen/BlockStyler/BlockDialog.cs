// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NXOpen.BlockStyler
{
    /// <summary>
    /// A block dialog made from a layout file. The layout is XML: every element that has a block id
    /// (attribute BlockID, id or name) and a type (attribute Type, BlockType or class: the name of a
    /// block class of this namespace, e.g. Toggle) makes one block; its other attributes, and child
    /// elements &lt;Property name=".." value=".."/&gt;, give the block's starting properties.
    /// A layout attribute EnumMembers="a,b,c" gives an enumeration's members (Value is the index).
    /// Show() runs the callbacks in the host's order: initialize, dialog shown, then each of the
    /// user's answers followed by update, then OK; it returns Response.Ok (Cancel when a callback
    /// cancelled). The user's answers come from the file named by the environment variable
    /// NX_STUB_DIALOG_ANSWERS (see Answers): each showing takes the next section "[Name]" (Name
    /// the layout file's name without .dlx) and its lines "blockId = value"; a showing with no
    /// section left is closed with Cancel, as a user closes it. A selection block's value is a
    /// comma-separated list of object tags (numbers) or names; a button's value is ignored (the
    /// button is pressed).
    /// </summary>
    public partial class BlockDialog : TaggedObject
    {
        public enum DialogMode { Create, Edit, Modal }

        public delegate int Apply();
        public delegate int Ok();
        public delegate int Update(UIBlock block);
        public delegate int Close();
        public delegate int Cancel();
        public delegate void Initialize();
        public delegate void DialogShown();
        public delegate int Filter(UIBlock block, TaggedObject selectedObject);
        public delegate bool EnableOKButton();

        public const string AnswersVariable = "NX_STUB_DIALOG_ANSWERS";

        private Apply applyHandler;
        private Ok okHandler;
        private Update updateHandler;
        private Close closeHandler;
        private Cancel cancelHandler;
        private Initialize initializeHandler;
        private DialogShown dialogShownHandler;
        private Filter filterHandler;
        private EnableOKButton enableOKButtonHandler;
        private Selection.Response? closedWith;

        /// <summary>Reads the layout file and makes the blocks it names.</summary>
        public BlockDialog(string layoutFile)
        {
            LayoutFile = layoutFile;
            TopBlock = new CompositeBlock { Dialog = this };
            string found = FindLayout(layoutFile);
            if (found != null) ReadLayout(File.ReadAllText(found));
        }

        /// <summary>The layout file as given, else in the add-in's application folder (beside the
        /// folder the add-in runs from), where the host looks for dialogs.</summary>
        private static string FindLayout(string name)
        {
            if (File.Exists(name)) return name;
            DirectoryInfo parent = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent;
            if (parent == null) return null;
            foreach (string candidate in new[] { Path.Combine(parent.FullName, "application", name), parent.FullName + @"\application\" + name })
                if (File.Exists(candidate)) return candidate;
            return null;
        }

        public string LayoutFile { get; }

        public CompositeBlock TopBlock { get; }

        private void ReadLayout(string text)
        {
            XDocument doc;
            try { doc = XDocument.Parse(text); }
            catch (Exception) { return; }
            foreach (XElement e in doc.Descendants())
            {
                string id = Attr(e, "BlockID", "id", "name");
                string type = Attr(e, "Type", "BlockType", "class");
                if (id == null || type == null || e.Name.LocalName == "Property") continue;
                Type blockType = typeof(UIBlock).Assembly.GetType("NXOpen.BlockStyler." + type.Trim(), false, true);
                if (blockType == null || !typeof(UIBlock).IsAssignableFrom(blockType)) continue;
                UIBlock block = (UIBlock)Activator.CreateInstance(blockType);
                foreach (XAttribute a in e.Attributes())
                    block.properties.Set(a.Name.LocalName, a.Value);
                foreach (XElement p in e.Elements().Where(p => p.Name.LocalName == "Property"))
                {
                    string pname = Attr(p, "name", "Name");
                    if (pname != null) block.properties.Set(pname, Attr(p, "value", "Value"));
                }
                block.Name = id;
                block.properties.Set("Enable", !string.Equals(block.properties.Get<string>("Enable", "true"), "false", StringComparison.OrdinalIgnoreCase));
                block.properties.Set("Show", !string.Equals(block.properties.Get<string>("Show", "true"), "false", StringComparison.OrdinalIgnoreCase));
                block.Dialog = this;
                TopBlock.blocks.Add(block);
            }
        }

        private static string Attr(XElement e, params string[] names)
        {
            foreach (string n in names)
            {
                XAttribute a = e.Attributes().FirstOrDefault(x => string.Equals(x.Name.LocalName, n, StringComparison.OrdinalIgnoreCase));
                if (a != null) return a.Value;
            }
            return null;
        }

        public void AddApplyHandler(Apply handler) { applyHandler = handler; }
        public void AddOkHandler(Ok handler) { okHandler = handler; }
        public void AddUpdateHandler(Update handler) { updateHandler = handler; }
        public void AddCloseHandler(Close handler) { closeHandler = handler; }
        public void AddCancelHandler(Cancel handler) { cancelHandler = handler; }
        public void AddInitializeHandler(Initialize handler) { initializeHandler = handler; }
        public void AddDialogShownHandler(DialogShown handler) { dialogShownHandler = handler; }
        public void AddFilterHandler(Filter handler) { filterHandler = handler; }
        public void AddEnableOKButtonHandler(EnableOKButton handler) { enableOKButtonHandler = handler; }

        public Selection.Response Show() { return Show(DialogMode.Create); }

        public Selection.Response Show(DialogMode mode)
        {
            closedWith = null;
            string dialogName = Path.GetFileNameWithoutExtension(LayoutFile);
            List<KeyValuePair<string, string>> answers = Answers.Take(dialogName);
            initializeHandler?.Invoke();
            dialogShownHandler?.Invoke();
            while (answers != null)
            {
                foreach (KeyValuePair<string, string> answer in answers)
                {
                    if (closedWith != null) return closedWith.Value;
                    UIBlock block = TopBlock.FindBlock(answer.Key);
                    if (block == null)
                    {
                        Console.WriteLine("[BlockDialog] {0}: no block {1}", dialogName, answer.Key);
                        continue;
                    }
                    block.TakeAnswer(answer.Value);
                    updateHandler?.Invoke(block);
                }
                if (closedWith != null) return closedWith.Value;
                PerformOK();
                if (closedWith != null) return closedWith.Value;
                // OK refused: the dialog stays open, and the user's next answers for it go into it.
                answers = Answers.Take(dialogName);
            }
            if (closedWith != null) return closedWith.Value;
            // With no answers left the user closes the dialog.
            Console.WriteLine("[BlockDialog] {0}: no answers left, closed with Cancel", dialogName);
            PerformCancel();
            return Selection.Response.Cancel;
        }

        /// <summary>Passes an object through the dialog's filter callback (1 accepts).</summary>
        internal bool Accepts(UIBlock block, TaggedObject obj)
        {
            return filterHandler == null || filterHandler(block, obj) != 0;
        }

        public void PerformApply()
        {
            applyHandler?.Invoke();
        }

        /// <summary>OK: runs the OK callback (Apply when there is none) and closes the dialog.</summary>
        public void PerformOK()
        {
            if (enableOKButtonHandler != null && !enableOKButtonHandler())
            {
                PerformCancel();
                return;
            }
            int result = okHandler != null ? okHandler() : (applyHandler != null ? applyHandler() : 0);
            // A callback that refuses OK (non-zero) keeps the dialog open.
            if (result != 0)
            {
                Console.WriteLine("[BlockDialog] {0}: OK refused ({1}), the dialog stays open", Path.GetFileNameWithoutExtension(LayoutFile), result);
                return;
            }
            closedWith = Selection.Response.Ok;
        }

        public void PerformCancel()
        {
            cancelHandler?.Invoke();
            closedWith = Selection.Response.Cancel;
        }

        public void PerformClose()
        {
            closeHandler?.Invoke();
            closedWith = Selection.Response.Cancel;
        }

        public void Dispose() { }
    }
}
