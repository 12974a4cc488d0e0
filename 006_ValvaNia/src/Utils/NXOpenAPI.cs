using System.Text.RegularExpressions;
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.Utils
{
    /// <summary>
    /// Thin calls into the host: switching the application, the host's message dialog and its
    /// release number.
    /// </summary>
    public static class NXOpenAPI
    {
        /// <summary>
        /// The three buttons of MessageDialog: a button shows when its flag is set, with its label.
        /// </summary>
        public struct _MessageButtons
        {
            public bool button1;
            public bool button2;
            public bool button3;
            public string label1;
            public string label2;
            public string label3;
        }

        public static void ToUG_APP_MODELING() { Session.GetSession().ApplicationSwitchImmediate("UG_APP_MODELING"); }

        public static void ToUG_APP_DRAFTING() { Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING"); }

        public static void ToUG_APP_MANUFACTURING() { Session.GetSession().ApplicationSwitchImmediate("UG_APP_MANUFACTURING"); }

        /// <summary>
        /// The NoUI forms switch the same way; they are meant for calls made while no dialog of
        /// the add-in is up.
        /// </summary>
        public static void NoUI_ToUG_APP_MODELING() { ToUG_APP_MODELING(); }

        public static void NoUI_ToUG_APP_DRAFTING() { ToUG_APP_DRAFTING(); }

        public static void NoUI_ToUG_APP_MANUFACTURING() { ToUG_APP_MANUFACTURING(); }

        /// <summary>
        /// Shows the host's message dialog. flag tells the button pressed: -2 for button 1, -4 for
        /// button 2 and -3 for button 3.
        /// </summary>
        public static void MessageDialog(string title, string message, UiMessageDialogType type, ref _MessageButtons buttons, out int flag)
        {
            UFUi.MessageButtons ufButtons = new UFUi.MessageButtons
            {
                button1 = buttons.button1,
                button2 = buttons.button2,
                button3 = buttons.button3,
                label1 = buttons.label1,
                label2 = buttons.label2,
                label3 = buttons.label3,
                response1 = -2,
                response2 = -4,
                response3 = -3
            };
            UFSession.GetUFSession().Ui.MessageDialog(title, type, new[] { message }, 1, true, ref ufButtons, out flag);
        }

        /// <summary>
        /// The host's release as a number: "NX 2206" gives 2206, "NX V12.0" gives 12.0; 0 when the
        /// release text holds no number.
        /// </summary>
        public static double GetRelease()
        {
            string release;
            UFSession.GetUFSession().UF.GetRelease(out release);
            Match match = Regex.Match(release ?? string.Empty, @"\d+(\.\d+)?");
            return match.Success ? double.Parse(match.Value, System.Globalization.CultureInfo.InvariantCulture) : 0;
        }
    }
}
