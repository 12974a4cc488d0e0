/*
 * Wraps three user32 functions to simulate an F2 key press and to read the system or per-window
 * DPI as a percentage scale.
 */
using System;
using System.Runtime.InteropServices;

namespace ValvaNia.Utils
{
    public class WindowsAPI
    {
        // F2键的虚拟键码
        private const byte VK_F2 = 0x71;

        // 按键事件标志
        private const uint KEYEVENTF_KEYUP = 0x0002;

        // 模拟按下F2键
        public static void SimulateF2KeyPress()
        {
            // 按下F2
            keybd_event(VK_F2, 0, 0, UIntPtr.Zero);
            // 释放F2
            keybd_event(VK_F2, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
        }

        /// <summary>
        /// keybd_event injects the key into the input stream, so the press and release reach
        /// whichever window has keyboard focus at the time.
        /// </summary>
        [DllImport("user32.dll")]
        static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        // 获取当前系统的DPI（返回系统级缩放比例）
        public static double GetSystemScaleFactor()
        {
            // If user32 lacks GetDpiForSystem, the call throws EntryPointNotFoundException and
            // this returns 100. For example, 144 DPI gives 150.
            try
            {
                // 使用Windows API获取DPI
                uint dpi = GetDpiForSystem();
                // 将DPI转换为缩放比例（96 DPI = 100%）
                return (dpi / 96.0) * 100;
            }
            catch (Exception)
            {
                // 默认返回100%
                return 100;
            }
        }

        // 获取窗口的DPI缩放比例
        public static double GetWindowScaleFactor(IntPtr hWnd)
        {
            // 获取窗口DPI
            int dpi = GetDpiForWindow(hWnd);
            // 将DPI转换为缩放比例（96 DPI = 100%）
            return (dpi / 96.0) * 100;
        }

        [DllImport("user32.dll")]
        static extern uint GetDpiForSystem();

        /// <summary>
        /// GetDpiForWindow is called without a try, so a missing entry point reaches the caller of
        /// GetWindowScaleFactor.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetDpiForWindow(IntPtr hwnd);
    }
}
