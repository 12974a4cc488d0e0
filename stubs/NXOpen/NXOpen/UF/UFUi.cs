// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>The function library's user interface. Each pick takes the next section of its kind
    /// left in the answers file (see BlockStyler.Answers); with none left, the pick is cancelled:
    /// "[Pick]" objects = names or tags (a face also as BODY/n), kept when the pick's masks and
    /// filter callback let them through; "[Point]" point = x,y,z (PickPoint, PointSubfunction,
    /// SpecifyScreenPosition); "[Csys]" origin = x,y,z and matrix = the X and Y axes (and Z),
    /// nine or six numbers (identity when not given). Other prompts answer cancel.</summary>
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
        private Mask[] masks;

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

        public void SetSelMask(IntPtr select, SelMaskAction action, int count, Mask[] masks) { this.masks = masks.Take(count).ToArray(); }

        public void SetSelProcs(IntPtr select, SelFilterFnT filterProc, object selCb, IntPtr userData) { filter = filterProc; }

        /// <summary>The objects of the next [Pick] section that the masks and the filter let through.</summary>
        private Tag[] Picked(string message, SelInitFnT init)
        {
            filter = null;
            masks = null;
            init?.Invoke(IntPtr.Zero, IntPtr.Zero);
            var answer = BlockStyler.Answers.Take("Pick");
            if (answer == null)
            {
                Console.WriteLine("[Pick] {0}: no answers left, cancelled", message);
                return null;
            }
            string objects = BlockStyler.Answers.Value(answer, "objects");
            Tag[] picked = Selection.FindAll(objects)
                .Where(o => masks == null || masks.Length == 0 || masks.Any(m => Selection.Fits(o, m.object_type, m.object_subtype, m.solid_type)))
                .Select(o => o.Tag)
                .Where(t => filter == null || filter(t, new int[2], IntPtr.Zero, IntPtr.Zero) != 0).ToArray();
            Console.WriteLine("[Pick] {0}: {1} ({2} taken)", message, objects, picked.Length);
            return picked;
        }

        public void SelectWithSingleDialog(string message, string title, int scope, SelInitFnT initProc, IntPtr userData, out int response, out Tag obj, double[] cursor, out Tag view)
        {
            Tag[] picked = Picked(message, initProc);
            obj = picked != null && picked.Length > 0 ? picked[0] : Tag.Null;
            response = obj != Tag.Null ? ObjectSelected : Cancel;
            view = Tag.Null;
        }

        public void SelectWithClassDialog(string message, string title, int scope, SelInitFnT initProc, IntPtr userData, out int response, out int count, out Tag[] objects)
        {
            objects = Picked(message, initProc);
            response = objects != null ? Ok : Cancel;
            objects = objects ?? new Tag[0];
            count = objects.Length;
        }

        /// <summary>Puts the point of the next [Point] section into point; false when none is left.</summary>
        private static bool PickedPoint(string message, double[] point)
        {
            var answer = BlockStyler.Answers.Take("Point");
            if (answer == null)
            {
                Console.WriteLine("[Point] {0}: no answers left, cancelled", message);
                return false;
            }
            string text = BlockStyler.Answers.Value(answer, "point");
            Array.Copy(Numbers(text, 3), point, 3);
            Console.WriteLine("[Point] {0}: {1}", message, text);
            return true;
        }

        private static double[] Numbers(string text, int count)
        {
            double[] numbers = (text ?? string.Empty).Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            if (numbers.Length < count) throw new NXException("Give " + count + " numbers: " + text);
            return numbers;
        }

        /// <summary>A picked point answers 5, as its callers take it.</summary>
        public int PickPoint(string message, double[] point) { return PickedPoint(message, point) ? 5 : Cancel; }

        public int PointSubfunction(string message, int[] mode, int pointDisplayMode, double[] point) { return PickedPoint(message, point) ? 5 : Cancel; }

        /// <summary>The coordinate system of the next [Csys] section: origin, and the matrix's rows
        /// (X, Y, Z axes; Z made from X and Y when six numbers are given). Answers Ok.</summary>
        public int PickCsys(string message, ref int irc, double[] csysMatrix, double[] origin)
        {
            var answer = BlockStyler.Answers.Take("Csys");
            if (answer == null)
            {
                Console.WriteLine("[Csys] {0}: no answers left, cancelled", message);
                return Cancel;
            }
            string o = BlockStyler.Answers.Value(answer, "origin");
            string m = BlockStyler.Answers.Value(answer, "matrix");
            (o != null ? Numbers(o, 3) : new double[3]).CopyTo(origin, 0);
            double[] x = m != null ? Numbers(m, 6) : new double[] { 1, 0, 0, 0, 1, 0 };
            double[] matrix = x.Length >= 9 ? x : x.Take(6).Concat(StoredGeometry.Cross(x.Take(3).ToArray(), x.Skip(3).Take(3).ToArray())).ToArray();
            Array.Copy(matrix, csysMatrix, 9);
            return Ok;
        }

        /// <summary>A position placed from the next [Point] section answers 1, as its callers take it.</summary>
        public void SpecifyScreenPosition(string message, MotionFnT motionCb, IntPtr motionCbData, double[] screenPos, out Tag viewTag, out int response)
        {
            viewTag = Tag.Null;
            response = PickedPoint(message, screenPos) ? 1 : Cancel;
        }
    }
}
