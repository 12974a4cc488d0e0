/*
 * Lets the user pick a point in the NX graphics window while live X/Y coordinates follow the
 * cursor. SpecifyScreenPosition locks NX access, runs the screen-position prompt with DragCallback
 * as its motion callback, unlocks, and refreshes the display. It returns the picked coordinates,
 * or null when the pick is not confirmed.
 */
using NXOpen;
using NXOpen.UF;
using System;
using System.Windows.Forms;

namespace ValvaNia.Utils
{
    public class SelectPointClass
    {
        /// <summary>
        /// Set once in the constructor and used by both methods, including from inside the drag
        /// callback.
        /// </summary>
        UFSession ufsession_ = null;

        public SelectPointClass()
        {
            ufsession_ = UFSession.GetUFSession();
        }

        /// <summary>
        /// Place Point
        /// </summary>
        /// <param name="Msg"></param>
        /// <returns></returns>
        public double[] SpecifyScreenPosition(string Msg)
        {
            UFUi.MotionFnT Drag = DragCallback;
            int Response = 0;
            Tag View;
            double[] p = new double[3];

            // The unlock is in finally, so NX access is released even if the prompt throws.
            ufsession_.Ui.LockUgAccess(1);
            try
            {
                ufsession_.Ui.SpecifyScreenPosition(Msg, Drag, new IntPtr(0), p, out View, out Response);
            }
            catch (System.Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                ufsession_.Ui.UnlockUgAccess(1);
            }

            // Erases the last temporary coordinate label drawn by DragCallback.
            ufsession_.Disp.Refresh();

            // Only a response of 1 counts as a pick; any other value, including the initial 0 left
            // after an exception, gives null.
            if (Response != 1)
                return null;

            return p;
        }

        private void DragCallback(double[] Position, ref UFUi.MotionCbData CallbackData, IntPtr UserData)
        {
            Part Part = Session.GetSession().Parts.Work;
            // Clearing first keeps a single label at the cursor instead of a trail of them.
            ufsession_.Disp.Refresh();

            double x = Position[0];
            double y = Position[1];
            // Text height follows the view scale; for example, scale 2 gives a height of 7.
            double ysize = 3.5 * Part.Views.WorkView.Scale;
            UFObj.DispProps Disp = new UFObj.DispProps();
            // Shows three decimals, such as "X:12.500,Y:-3.000", anchored at its lower-left corner
            // on the cursor position.
            ufsession_.Disp.DisplayTemporaryText(Tag.Null, UFDisp.ViewType.Current, string.Format("X:{0},Y:{1}", x.ToString("f3"), y.ToString("f3")),
                Position, UFDisp.TextRef.BaseLlc, ref Disp, ysize, 1);

        }



    }
}
