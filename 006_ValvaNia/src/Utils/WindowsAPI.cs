/*
 * Wraps user32 calls. One sends a synthetic F2 press and release to whatever window has keyboard
 * focus. Two others turn DPI values into scale percentages by dividing by the standard 96 and
 * multiplying by 100.
 */
using System;
using System.Runtime.InteropServices;

namespace ValvaNia.Utils
{
    public class WindowsAPI
    {
        // 声明常量代表F2键的键码
        private const int VK_F2 = 0x71;
        // 声明常量代表按下键盘的状态
        private const uint KEYEVENTF_KEYDOWN = 0x0000;
        // 声明常量代表松开键盘的状态
        private const uint KEYEVENTF_KEYUP = 0x0002;

        // 声明使用keybd_event函数，该函数用于模拟键盘事件
        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);
        /// <summary>  
        /// 模拟按下并松开F2键  
        /// </summary>  
        public static void SimulateF2KeyPress()
        {
            // 按下F2键
            keybd_event(VK_F2, 0, KEYEVENTF_KEYDOWN, UIntPtr.Zero);

            // 松开F2键
            keybd_event(VK_F2, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
        }



        // 引入Windows API函数，获取系统DPI设置
        [DllImport("user32.dll")]
        private static extern uint GetDpiForSystem();
        // 获取指定窗口的DPI设置
        [DllImport("user32.dll")]
        private static extern int GetDpiForWindow(IntPtr hWnd);

        /// <summary>
        /// 获取Windows系统的缩放设置（缩放比例）
        /// Windows预设缩放比为 100%、125%、150%、175%、200%
        /// </summary>
        /// <returns>返回缩放百分比，如 100表示100%  125表示125%；获取失败时返回100</returns>
        public static double GetSystemScaleFactor()
        {
            // Example: a system DPI of 120 gives 120 / 96 * 100 = 125, and 144 gives 150.
            try
            {
                // 获取Windows系统的DPI值
                uint dpi = GetDpiForSystem();
                // Windows设置中的缩放等于 DPI值除以标准的DPI值（96）所得到值
                return ((double)dpi / 96) * 100;
            }
            catch (Exception)
            {
                // Reached when the user32 entry point cannot be found or called, as on Windows
                // versions without GetDpiForSystem.
                return 100;
            }
        }
        /// <summary>
        /// 得到窗口的缩放比，与Windows缩放比同理，为窗口DPI值除以标准DPI值（96）
        /// </summary>
        /// <param name="hWnd">本窗口或另一个窗口的句柄</param>
        /// <returns>返回窗口缩放百分比</returns>
        public static double GetWindowScaleFactor(IntPtr hWnd)
        {
            // There is no try here, so a missing entry point throws to the caller; a DPI of 0 from
            // the call gives 0.
            int dpi = GetDpiForWindow(hWnd);
            return ((double)dpi / 96) * 100;

        }

    }



}
