using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoZo.Config
{
    public class ShortcutKey
    {
        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        private const uint KEYEVENTF_KEYDOWN = 0;
        private const uint KEYEVENTF_KEYUP = 0x2;

        public static List<string> LoadDataStaticMethod()
        {
            return new List<string>
            {
                "F1", "F2", "F3", "F4", "F5", "F6",
                "F7", "F8", "F9", "F10", "F11", "F12"
            };
        }

        /// <summary>
        /// Windows virtual-key codes for F1 to F12; lookups ignore case.
        /// </summary>
        public static readonly Dictionary<string, byte> FKeyMap = new Dictionary<string, byte>(StringComparer.OrdinalIgnoreCase)
        {
            { "F1", 0x70 }, { "F2", 0x71 }, { "F3", 0x72 }, { "F4", 0x73 },
            { "F5", 0x74 }, { "F6", 0x75 }, { "F7", 0x76 }, { "F8", 0x77 },
            { "F9", 0x78 }, { "F10", 0x79 }, { "F11", 0x7A }, { "F12", 0x7B }
        };

        /// <summary>
        /// Returns 0 for blank or unknown names; no entry maps to 0, so 0 means unsupported.
        /// </summary>
        public static byte ParseFKey(string fKey)
        {
            if (string.IsNullOrWhiteSpace(fKey))
                return 0;
            string normalized = fKey.Trim().ToUpperInvariant();
            return FKeyMap.TryGetValue(normalized, out byte vk) ? vk : (byte)0;
        }

        public static void SimulateFKeyPress(string fKey)
        {
            byte vk = ParseFKey(fKey);
            if (vk == 0)
                throw new ArgumentException("不支持的快捷键: " + fKey + "，仅支持 F1-F12");

            // Key down, 50 ms pause, key up, 50 ms pause; the keys go to whichever window has
            // focus, and the calling thread blocks about 100 ms.
            keybd_event(vk, 0, KEYEVENTF_KEYDOWN, UIntPtr.Zero);
            System.Threading.Thread.Sleep(50);
            keybd_event(vk, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
            System.Threading.Thread.Sleep(50);
        }
    }
}
