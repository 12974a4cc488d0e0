// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>The function library's user interface: there is no user, so a pick returns the
    /// objects of UI.SelectionManager (cancel when there are none) and other prompts answer cancel.</summary>
    public partial class UFUi
    {
        public enum SelMaskAction { SelMaskDisableSpecific, SelMaskEnableSpecific, SelMaskClearAndEnableSpecific, SelMaskAllAndDisableSpecific }

        public struct Mask
        {
            public int object_type;
            public int object_subtype;
            public int solid_type;
        }

        public struct MotionCbData
        {
            public Tag view_tag;
        }

        public struct MessageButtons
        {
            public bool button1;
            public bool button2;
            public bool button3;
            public string label1;
            public string label2;
            public string label3;
            public int response1;
            public int response2;
            public int response3;
        }

        public delegate int SelInitFnT(IntPtr select, IntPtr userData);
        public delegate int SelFilterFnT(Tag obj, int[] type, IntPtr userData, IntPtr select);
        public delegate void MotionFnT(double[] screenPos, ref MotionCbData motionCbData, IntPtr clientData);

        public const int Back = 1, Cancel = 2, Ok = 3, ObjectSelected = 4, ObjectSelectedByName = 5;

        private SelFilterFnT filter;

        public string Status { get; private set; }

        public string Prompt { get; private set; }

        /// <summary>Writes the message to standard output; the answer is button NX_STUB_MESSAGE_ANSWER
        /// (1 when unset), and response is that button's response value.</summary>
        public void MessageDialog(string title, UiMessageDialogType type, string[] messages, int numMessages, bool translate, ref MessageButtons buttons, out int response)
        {
            Console.WriteLine("[{0}] {1}: {2}", type, title, string.Join(" ", messages.Take(numMessages)));
            int answer;
            if (!int.TryParse(Environment.GetEnvironmentVariable("NX_STUB_MESSAGE_ANSWER"), out answer)) answer = 1;
            response = answer == 3 ? buttons.response3 : answer == 2 ? buttons.response2 : buttons.response1;
        }

        /// <summary>Locks the host's interface for the add-in: answers 5 (locked).</summary>
        public int LockUgAccess(int lockType) { return 5; }

        /// <summary>Gives the interface back: answers 8 (unlocked).</summary>
        public int UnlockUgAccess(int lockType) { return 8; }

        public void SetStatus(string message) { Status = message; Console.WriteLine("[status] " + message); }

        public void SetPrompt(string message) { Prompt = message; }

        public void OpenListingWindow() { }

        public void WriteListingWindow(string text) { Console.Write(text); }

        public void SetSelMask(IntPtr select, SelMaskAction action, int count, Mask[] masks) { }

        public void SetSelProcs(IntPtr select, SelFilterFnT filterProc, object selCb, IntPtr userData) { filter = filterProc; }

        private Tag[] Picked(SelInitFnT init)
        {
            filter = null;
            init?.Invoke(IntPtr.Zero, IntPtr.Zero);
            return UI.GetUI().SelectionManager.Selected.Select(o => o.Tag)
                .Where(t => filter == null || filter(t, new int[2], IntPtr.Zero, IntPtr.Zero) != 0).ToArray();
        }

        public void SelectWithSingleDialog(string message, string title, int scope, SelInitFnT initProc, IntPtr userData, out int response, out Tag obj, double[] cursor, out Tag view)
        {
            Tag[] picked = Picked(initProc);
            obj = picked.Length > 0 ? picked[0] : Tag.Null;
            response = picked.Length > 0 ? ObjectSelected : Cancel;
            view = Tag.Null;
        }

        public void SelectWithClassDialog(string message, string title, int scope, SelInitFnT initProc, IntPtr userData, out int response, out int count, out Tag[] objects)
        {
            objects = Picked(initProc);
            count = objects.Length;
            response = count > 0 ? Ok : Cancel;
        }

        public int PickPoint(string message, double[] point) { return Cancel; }

        public int PointSubfunction(string message, int[] mode, int pointDisplayMode, double[] point) { return Cancel; }

        public int PickCsys(string message, ref int irc, double[] csysMatrix, double[] origin) { return Cancel; }

        public void SpecifyScreenPosition(string message, MotionFnT motionCb, IntPtr motionCbData, double[] screenPos, out Tag viewTag, out int response)
        {
            viewTag = Tag.Null;
            response = Cancel;
        }
    }
}
