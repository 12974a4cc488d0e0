using System;
using System.Runtime.InteropServices;
using System.Threading;
using GalnoZo.Config;

namespace ValvaNia.CAM
{
    /// <summary>
    /// The electrode program dialog's shortcut key: while started, a press of the template's
    /// hide key (HideShortcutKey, F1-F12) raises HideKeyPressed. Stop pauses listening (the
    /// dialog stops it while it toggles itself); Reset also drops the dialog's handler.
    /// </summary>
    public static class ElectrodeFKeyManager
    {
        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int virtualKey);

        private const int PollMilliseconds = 100;
        private static readonly object sync = new object();
        private static Timer timer;
        private static byte hideKey;
        private static bool keyWasDown;

        /// <summary>Raised once per press of the hide key.</summary>
        public static event Action HideKeyPressed;

        public static void Start(ElectrodeProgramTemplate template)
        {
            lock (sync)
            {
                StopTimer();
                hideKey = ShortcutKey.ParseFKey(template?.HideShortcutKey);
                // No (or an unsupported) key configured: nothing to listen for.
                if (hideKey == 0) return;
                // A key held while listening starts counts as already down, so it does not fire.
                keyWasDown = true;
                timer = new Timer(Poll, null, PollMilliseconds, PollMilliseconds);
            }
        }

        public static void Stop()
        {
            lock (sync) StopTimer();
        }

        public static void Reset()
        {
            lock (sync)
            {
                StopTimer();
                hideKey = 0;
                HideKeyPressed = null;
            }
        }

        private static void StopTimer()
        {
            timer?.Dispose();
            timer = null;
        }

        private static void Poll(object state)
        {
            bool down;
            try
            {
                down = (GetAsyncKeyState(hideKey) & 0x8000) != 0;
            }
            catch (Exception)
            {
                // No keyboard state on this system (user32 missing): listening ends.
                Stop();
                return;
            }
            bool pressed = down && !keyWasDown;
            keyWasDown = down;
            if (pressed) HideKeyPressed?.Invoke();
        }
    }
}
