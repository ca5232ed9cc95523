/*
 * Finds a running process with a given name that belongs to the current user and brings its main
 * window to the front. BringFrontWinForm lists processes by name and asks GetProcessOwner, which
 * uses the WMI Win32_Process GetOwner method, who owns each one. On the first match it shows the
 * window, restores or maximizes it, and gives it focus through WinAPI. The return value tells the
 * caller whether such an instance was found.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Windows;
using System.Windows.Interop;
using System.Security.Principal;
using System.DirectoryServices.AccountManagement;

namespace ELPPasswordChange.Library
{
    class FrmView
    {
        /// <summary>
        /// Win32 ShowWindow and window-style constants; this file uses only SW_SHOWNORMAL,
        /// SW_SHOWMAXIMIZED and SW_RESTORE.
        /// </summary>
        const int SW_SHOW = 5;
        const int WS_EX_APPWINDOW = 0x40000;
        const int GWL_EXSTYLE = -0x14;
        const int WS_EX_TOOLWINDOW = 0x80;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_RESTORE = 9;
        private const int SW_HIDE = 0;
        /// <summary>
        /// appName is the process name without ".exe", as GetProcessesByName expects; returns false
        /// when nothing matches or anything throws.
        /// </summary>
        internal static bool BringFrontWinForm(string appName, bool isMaximize = false)
        {
            bool _isAppRunning = false;
            string _processOwner = null;
            try
            {
                Process[] processes = Process.GetProcessesByName(appName);
                foreach (var p in processes)
                {
                    _processOwner = GetProcessOwner(p.Id).ToLower();
                    _processOwner = _processOwner == "SYSTEM" ? "" : _processOwner.ToLower();
                    // Compares only user names, case-insensitively, because GetOwner's first out
                    // value holds the user name without the domain.
                    if(_processOwner == Environment.UserName.ToLower()) 
                    {
                        // Showing the window normally first makes a minimized window visible
                        // before the final maximize or restore, and SetForegroundWindow then moves
                        // focus to it.
                        WinAPI.SafeNativeMethods.ShowWindow(p.MainWindowHandle, SW_SHOWNORMAL);
                        if (isMaximize)												
                        {															
                            WinAPI.SafeNativeMethods.ShowWindow(p.MainWindowHandle, SW_SHOWMAXIMIZED);	
                        }															
                        else														
                        {															
                            WinAPI.SafeNativeMethods.ShowWindow(p.MainWindowHandle, SW_RESTORE);	
                        }	
                        WinAPI.SafeNativeMethods.SetForegroundWindow(p.MainWindowHandle);
                        _isAppRunning = true;
                        break;
                    }
                }
                return _isAppRunning;
            }
            catch
            {
                return false;
            }
            finally
            {
                _processOwner = null;
            }
        }
        /// <summary>
        /// Returns the owner's user name, or "SYSTEM" when no matching process is found, when
        /// GetOwner reports a non-zero status, or when the query throws.
        /// </summary>
        internal static string GetProcessOwner(int processId)
        {
            string[] ownerArgs = null;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_Process Where ProcessID = " + processId))
                using (ManagementObjectCollection results = searcher.Get())
                    foreach (ManagementObject mo in results)
                    {
                        ownerArgs = new string[] { string.Empty, string.Empty };
                        // GetOwner fills ownerArgs with the user and domain and returns 0 on
                        // success.
                        if (Convert.ToInt32(mo.InvokeMethod("GetOwner", ownerArgs)) == 0)
                        {
                            return ownerArgs[0];
                        }
                    }
                return "SYSTEM";
            }
            catch
            {
                return "SYSTEM";
            }
            finally
            {
            }
        }        
    }
}
