/*
 * P/Invoke declarations for user32 and kernel32 functions that handle window focus, window styles
 * and low-level keyboard hooks. The SuppressUnmanagedCodeSecurity attribute skips the per-call
 * security stack walk for every method in the nested class.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace ELPPasswordChange.Library
{
    internal class WinAPI
    {
        [SuppressUnmanagedCodeSecurity]
        internal static class SafeNativeMethods
        {
            [DllImport("user32.dll")]
            public static extern IntPtr GetForegroundWindow();

            [DllImport("user32.dll")]
            public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

            /// <summary>
            /// With GWL_EXSTYLE, this pair reads and writes the extended style bits such as
            /// WS_EX_APPWINDOW and WS_EX_TOOLWINDOW.
            /// </summary>
            [DllImport("user32.dll")]
            public static extern int SetWindowLong(System.IntPtr window, int index, int value);

            [DllImport("user32.dll")]
            public static extern int GetWindowLong(System.IntPtr window, int index);

            [DllImport("user32.dll")]
            public static extern int SetForegroundWindow(IntPtr hWnd);

            [DllImport("user32.dll")]
            public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

            /// <summary>
            /// The delegate passed as callback must stay referenced while the hook is installed, or
            /// the garbage collector may collect it while native code still calls it.
            /// </summary>
            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr SetWindowsHookEx(int id, LowLevelKeyboardProc callback, IntPtr hMod, uint dwThreadId);

            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool UnhookWindowsHookEx(IntPtr hook);

            /// <summary>
            /// A hook callback calls this to pass the event on to the next hook in the chain.
            /// </summary>
            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr CallNextHookEx(IntPtr hook, int nCode, IntPtr wp, IntPtr lp);

            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr GetModuleHandle(string name);

            /// <summary>
            /// Callback signature for a low-level keyboard hook; lParam points to the native key
            /// event data.
            /// </summary>
            public delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);
        }
    }
}
