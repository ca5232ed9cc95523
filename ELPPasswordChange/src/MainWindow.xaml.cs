/*
 * Runs as a hidden WPF window that asks DServices whether the signed-in user's password is
 * expiring and, when told to, shows a change-password form and keeps it in front. The constructor
 * calls LoadInfo, which records the process id, lets ReviewExit end the process unless the PWD
 * argument and single-instance checks pass, hides the window and then runs ReviewExpDate.
 * ReviewExpDate does one of three things: it exits, it shows the form (sometimes with a keyboard
 * hook that swallows window-switching keys), or, on a lookup error, it starts a 10-second timer
 * that repeats the check while the session is unlocked. The Update handlers validate input locally
 * and call DServices.ChangePassword, then exit on success or after three rejected attempts. Every
 * exit goes through ExitForm, which removes the hook before ending the process.
 */
using ELPPasswordChange.AD;
using ELPPasswordChange.Control;
using ELPPasswordChange.DTO;
using ELPPasswordChange.Library;
using ELPPasswordChange.Logs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Screen = System.Windows.Forms.Screen;
using static ELPPasswordChange.Library.WinAPI;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using EventArgs = System.EventArgs;

namespace ELPPasswordChange
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window, IDisposable
    {
        #region Structure
        /// <summary>
        /// Layout mirrors the native low-level keyboard record that captureKey reads with
        /// Marshal.PtrToStructure, so field order and sizes must not change; key receives the
        /// virtual-key code, and Keys, being int-backed, has the same four-byte size.
        /// </summary>
        private struct KBDLLHOOKSTRUCT
        {
            public Keys key;
            public int scanCode;
            /// <summary>
            /// HasAltModifier tests a bit of this value to detect Alt.
            /// </summary>
            public int flags;
            public int time;
            public IntPtr extra;
        }
        #endregion
        #region Global Variables
        /// <summary>
        /// Filled in by LoadInfo before ReviewExit runs, so ReviewExit can tell its own process
        /// apart from other copies; stays 0 if the lookup throws.
        /// </summary>
        internal int pid = 0;
        /// <summary>
        /// Set by SessionSwitch on lock; while it is true, reRun_Tick skips the expiry check.
        /// </summary>
        private bool _IsLock = false;
        /// <summary>
        /// True only while the last expiry lookup returned an error; StartTimer does nothing unless
        /// it is set, so an unlock after the form is shown does not restart polling.
        /// </summary>
        private bool _isRun = false;
        /// <summary>
        /// Set once an errored lookup has started the retry timer; ReviewExpDate reads it in the
        /// mandatory branch.
        /// </summary>
        private bool _isAppReRun = false;
        /// <summary>
        /// Retry timer for ReviewExpDate; System.Timers.Timer raises Elapsed on a thread-pool
        /// thread, which is why reRun_Tick goes through the dispatcher.
        /// </summary>
        System.Timers.Timer reRun = new System.Timers.Timer();
        /// <summary>
        /// Counts ChangePassword replies other than "Success"; local validation failures do not add
        /// to it, and the Update handlers exit once it reaches 3.
        /// </summary>
        private int _updErrCount = 0;
        /// <summary>
        /// Guards StartTimer so repeated errors or unlocks do not re-arm a timer that is already
        /// running.
        /// </summary>
        private bool _timerStarted = false;
        #endregion
        #region Constructor
        /// <summary>
        /// Any exception while building the window or loading state is logged and ends the process.
        /// SessionSwitch is a static event subscribed only after LoadInfo, so lock state is not
        /// tracked during the first expiry check.
        /// </summary>
        public MainWindow()
        {
            try
            {
                InitializeComponent();
                LoadInfo();
                SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SessionSwitch);
            }
            catch (Exception ex)
            {
                string Msg = ErrorLog.GetErrorMsg(ex);
                Log.ErrorLogWrite("ElpPC Main", Msg);
                ExitForm();
            }
        }
        /// <summary>
        /// Order matters here: pid must be known before ReviewExit, ReviewExit may end the process
        /// before anything is shown, and ShowForm(false) hides the window and keeps it out of
        /// Alt+Tab before ReviewExpDate decides whether to show it.
        /// </summary>
        private void LoadInfo()
        {
            try
            {
                Process thisProc = Process.GetCurrentProcess();
                pid = thisProc == null ? 0 : thisProc.Id;
            }
            catch { }

            ShowInTaskbar = false;
            txt_StatusInfo.Text = "Status";
            txt_StatusInfo.Foreground = Brushes.Black;

            ReviewExit();
            ShowForm(false);

            lbl_UserName.Content = Environment.UserName.ToLower() + "  ";
            // This text shows the current time only until ReviewExpDate replaces it with
            // DServices._expDate and _expTime.
            lbl_pwdExpire.Content = "Your password expires on " + DateTime.Now.ToString("dd-MMM-yyyy") + " at " + DateTime.Now.ToString("HH:mm");
            // Empty context menus take the place of the default Cut/Copy/Paste menu on the three
            // password boxes, so right-click paste is unavailable alongside the paste command
            // handler.
            txt_OldPassword.ContextMenu = new System.Windows.Controls.ContextMenu();
            txt_NewPassword.ContextMenu = new System.Windows.Controls.ContextMenu();
            txt_ConfirmPassword.ContextMenu = new System.Windows.Controls.ContextMenu();

            // LoadInfo runs on the UI thread from the constructor, so Dispatcher.Invoke calls
            // ReviewExpDate synchronously before the constructor returns.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { ReviewExpDate(); }));
        }
        /// <summary>
        /// Decides what the window does from the DServices.IsPasswordExpired result: exit, retry
        /// later, or show the form in one of three modes. It runs first from LoadInfo and then from
        /// each timer tick; any exception is logged and ends the process.
        /// </summary>
        private void ReviewExpDate()
        {
            try
            { 
                ExpirDaysDTO expiry = DServices.IsPasswordExpired();
                
                // Reads static fields that DServices fills during IsPasswordExpired, so it must
                // come after that call.
                lbl_pwdExpire.Content = "Your password expires on " + DServices._expDate + " at " + DServices._expTime;
                if (!string.IsNullOrEmpty(expiry.IsError))
                {
                    // An error containing this text ends the process; any other error is retried
                    // every 10 seconds by the timer.
                    if (expiry.IsError.Contains("Invalide domain: "))
                    {
                        ExitForm();
                    }
                    else
                    {
                        // _isRun must be true before StartTimer, which does nothing otherwise.
                        _isRun = true;
                        StartTimer();
                        _isAppReRun = true;
                    }
                }
                else
                {
                    //*** Check Application Run Option
                    if (expiry.IsVisible == true)
                    {
                        // Once the form is shown, polling stops and _isRun is cleared so a later
                        // unlock does not restart it.
                        StopTimer();
                        _isRun = false;
                        this.Visibility = Visibility.Visible;
                        ShowForm(true);
                        //***Review Coustomer Settings
                        if (expiry.IsMandate)
                        {
                            // Both branches install the keyboard hook and hide the exit button,
                            // whether or not the form was reached through a timer retry.
                            if (_isAppReRun == false)
                            {
                                //*** Sudden Password Expire Need to force the User to Change the password
                                DisableHotKey();
                                LeaveFullScreenMode();
                            }
                            else if (_isAppReRun)
                            {
                                //*** Sudden Password Expire Need to force the User to Change the password
                                DisableHotKey();
                                LeaveFullScreenMode();
                            }
                        }
                        else
                        {
                            // With IsExit the exit button is shown and no keyboard hook is
                            // installed; without it the user is held on the form as in the
                            // mandatory case.
                            if (expiry.IsExit)
                            { 
                                //**Mandate with close Option
                                LeaveFullScreenMode(true);
                            }
                            else
                            {
                                DisableHotKey();
                                LeaveFullScreenMode();
                            }
                        }
                        // Focus goes to the old-password box in every shown mode.
                        txt_OldPassword.Focus();
                    }
                    else
                    {
                        // IsVisible false means no change is needed now, so the process ends.
                        ExitForm();
                    }
                }
            }
            catch (Exception e)
            {
                string Msg = ErrorLog.GetErrorMsg(e);
                Log.ErrorLogWrite("ELPPC: ReviewExpDate", Msg);
                ExitForm();
            }
        }
        /// <summary>
        /// Checks run in this order, and the first failure sets the status text: old and new both
        /// filled, new at least 14 characters, new equal to confirmation, new not one of the
        /// example passwords. Only after all four pass is DServices.ChangePassword called.
        /// </summary>
        private void btn_Update_Click(object sender, EventArgs e)
        {
            try
            {
                string EgInfo = string.Empty;
                txt_StatusInfo.Text = string.Empty;
                txt_StatusInfo.Foreground = Brushes.Red;
                if (!string.IsNullOrEmpty(txt_OldPassword.Password) && !string.IsNullOrEmpty(txt_NewPassword.Password))
                {
                    if (txt_NewPassword.Password.Length >= 14)
                    {
                        if (txt_NewPassword.Password == txt_ConfirmPassword.Password)
                        {
                            if (!ReviewHintPassword(txt_NewPassword.Password))
                            {
                                // CharacterReview only builds advice text; a non-empty result does
                                // not stop the ChangePassword call. For example, a 14-character
                                // password with two digits still goes to ChangePassword, and on
                                // failure the status shows the digit rule above the error.
                                string info = CharacterReview(txt_NewPassword.Password);

                                string result = DServices.ChangePassword(txt_OldPassword.Password, txt_NewPassword.Password);
                                // Only the exact string "Success" counts; any other reply is
                                // treated as an error text and passed through ErrorMsg.
                                if (result == "Success")
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { txt_StatusInfo.Text = "Update Successfully..."; }));
                                    System.Windows.Forms.MessageBox.Show("Update Successfully...", "echolock", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
                                    Log.ErrorLogWrite("ELP-PC: Success", DServices._ExpiryInfo);
                                    Log.CreateAppRunLogFile();
                                    // MessageBox.Show blocks until dismissed, so the two-second
                                    // pause starts after the user closes it; ExitForm then ends
                                    // the process.
                                    Thread.Sleep(2000);
                                    ExitForm();
                                }
                                else
                                {
                                    // Every non-"Success" reply counts, including policy
                                    // rejections and network errors.
                                    _updErrCount = _updErrCount + 1;
                                }
                                if (!string.IsNullOrEmpty(info))
                                {
                                    EgInfo = info;
                                }
                                // CharacterReview ends each line with a newline, so adding NewLine
                                // leaves a blank line between the advice and the mapped error.
                                string statusText = string.IsNullOrEmpty(info) ? ErrorMsg(result) : info + Environment.NewLine + ErrorMsg(result);
                                txt_StatusInfo.Text = statusText;
                            }
                            else
                            {
                                txt_StatusInfo.Text = "Password can not be same as example password";
                            }
                        }
                        else
                        {
                            txt_StatusInfo.Text = "New password does not match the password entered for confirmation";
                        }
                    }
                    else
                    {
                        txt_StatusInfo.Text = "Your password does not meet the minimum length of 14 characters";
                    }
                }
                else
                {
                    txt_StatusInfo.Text = "Please fill in all mandatory fields to continue";
                }
            }
            catch (Exception ex)
            {
                string Msg = ErrorLog.GetErrorMsg(ex);
                Log.ErrorLogWrite("ELPPC: Update Click", Msg);
                ExitForm();
            }
            finally
            { 
                // Checked after every click; on the click that brings the count to 3 the lockout
                // box is shown and the process ends.
                if (_updErrCount >= 3)
                {
                    System.Windows.Forms.MessageBox.Show("3 invalid attempts!!!, please try after some time", "echolock", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
                    ExitForm();
                }
            }
        }
        /// <summary>
        /// Exact, case-sensitive comparison against the three fixed sample strings; an exception
        /// leaves the result false, so the password moves on to the next step.
        /// </summary>
        private bool ReviewHintPassword(string password)
        {
            bool Result = false;
            try
            {
                List<string> examplePasswords = new List<string>() { "Ex@mple$$Corp456", "TN_Chennai@#$987", "Sample_R!ver35789" };

                Result = examplePasswords.Any(x => x == password);
                 
            }
            catch (Exception ex) { }
            return Result;
        }
        /// <summary>
        /// Opens the PasswordEg control in a small always-on-top window with Show rather than
        /// ShowDialog, so the main form stays usable while it is open; any failure is ignored.
        /// </summary>
        private void Btn_Pwd_Hint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PasswordEg p = new PasswordEg();
                Window window = new Window
                {
                    Content = p,
                    Title = "Some examples to guide you:",
                    ResizeMode = ResizeMode.NoResize,
                    Height = 165,
                    Width = 295,
                    Topmost = true,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    ShowInTaskbar = false
                 };
                window.Show();

            }
            catch (Exception ex) { }

        }
        private void Btn_Exit_Click(object sender, RoutedEventArgs e)
        {
            ExitForm();
        }
        /// <summary>
        /// CanExecute false disables the paste command in whichever boxes use this handler, and
        /// Handled stops it routing any further.
        /// </summary>
        private void txt_OldPassword_CanExecutePaste(object sender, CanExecuteRoutedEventArgs e)
        {
            //***Copy & Paste Disable In Account Info And New Pwd field
            e.CanExecute = false;
            e.Handled = true;
        }
        /// <summary>
        /// Starts polling only when the last lookup errored and no timer is running. The handler is
        /// removed before it is added, so repeated starts never attach it twice.
        /// </summary>
        private void StartTimer()
        {
            try
            {
                if (_isRun == true && _timerStarted == false)
                {
                    _timerStarted = true;
                    reRun.Elapsed -= new System.Timers.ElapsedEventHandler(reRun_Tick);
                    reRun.Elapsed += new System.Timers.ElapsedEventHandler(reRun_Tick);
                    reRun.Interval = 10000; // 10 sec
                    reRun.Enabled = true;
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Clears _timerStarted so a later StartTimer can arm the timer again; _isRun is left
        /// unchanged.
        /// </summary>
        private void StopTimer()
        {
            try
            {
                reRun.Enabled = false;
                reRun.Stop();
                _timerStarted = false;
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Runs on a thread-pool thread, so the check is marshalled to the UI thread because
        /// ReviewExpDate updates controls. Ticks that arrive while the session is locked are
        /// skipped.
        /// </summary>
        private void reRun_Tick(object sender, EventArgs e)
        {
            if (_IsLock == false)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { ReviewExpDate(); }));
            }
        }
        /// <summary>
        /// Builds advice text with one line per rule the input fails, or returns an empty string if
        /// all four hold. Each lookahead is tried at every position, so it matches when three
        /// characters of its class appear anywhere; for example, "Abc1!Def2@Ghi3#" has three
        /// capitals, digits and symbols and returns empty.
        /// </summary>
        private static string CharacterReview(string input)
        {
            string Result = string.Empty;
            string upper = @"(?=(.*[A-Z]){3,})";
            string lower = @"(?=(.*[a-z]){3,})";
            string digit = @"(?=(.*\d){3,})";
            // Any character other than an ASCII letter or digit counts as special here, including
            // spaces and non-ASCII letters.
            string special = @"^(.*[^a-zA-Z0-9]){3,}.*$"; 

            if (!Regex.IsMatch(input, upper))
                Result = Result + "Your password must have at least three upper case characters (A-Z)" + Environment.NewLine;
            if (!Regex.IsMatch(input, lower))
                Result = Result + "Your password must have at least three lower case characters (a-z)" + Environment.NewLine;
            if (!Regex.IsMatch(input, digit))
                Result = Result + "Your password must have at least three numeric characters (0-9)" + Environment.NewLine;
            if (!Regex.IsMatch(input, special))
                Result = Result + "Your password must have at least three special characters (!@#$%^&*)" + Environment.NewLine;

            return Result;
        }
        /// <summary>
        /// Maps known directory error texts, matched case-insensitively, to friendlier messages and
        /// returns any other text unchanged. In the wrong-password case only the " (Exception from
        /// HRESULT: 0x…)" suffix is removed and the rest of the wording is kept.
        /// </summary>
        private static string ErrorMsg(string msg)
        {
            if (msg.ToLower().Contains("the specified network password is not correct"))
            {
                string pattern = @" \(Exception from HRESULT: 0x[0-9A-Fa-f]+\)";
                return Regex.Replace(msg, pattern, "");
            }
            else if (msg.ToLower().Contains("the password does not meet the password policy requirements"))
            {
                // Unlike the other mapped messages, this one ends with a newline.
                return "The password you requested does not meet our policy requirements. Please read the rules mentioned alongside the form and provide a suitable password" + Environment.NewLine;
            }
            else if (msg.ToLower().Contains("the network path was not found"))
            {
                return "Error connecting with the Active Directory. Please check your network connection";
            }
            else
            {
                return msg;
            }
        }
        /// <summary>
        /// Tracks lock state for the retry timer. A lock sets _IsLock and stops the timer; an
        /// unlock clears the flag and calls StartTimer, which restarts it only if a lookup error is
        /// still pending. Logon and logoff just clear the flag, and exceptions are ignored.
        /// </summary>
        private void SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            try
            {
                if (e.Reason == SessionSwitchReason.SessionLogon)
                {
                    _IsLock = false;
                }
                else if (e.Reason == SessionSwitchReason.SessionLock)
                {
                    _IsLock = true;
                    StopTimer();
                }
                else if (e.Reason == SessionSwitchReason.SessionUnlock)
                {
                    _IsLock = false;
                    StartTimer();
                }
                else if (e.Reason == SessionSwitchReason.SessionLogoff)
                {
                    _IsLock = false;
                }
            }
            catch (Exception ex) { }
        }
        #endregion
        #region Review_Exit
        /// <summary>
        /// Startup continues only when a command-line argument equals "PWD" in any case,
        /// Log.IsFileExists reports false, and no other process with this executable's name belongs
        /// to the current user. Every other outcome, and any exception, calls ExitForm.
        /// </summary>
        private void ReviewExit()
        {
            try
            {
                bool Arg = false;
                // GetCommandLineArgs puts the program path first, so it is compared along with the
                // real arguments.
                string[] args = Environment.GetCommandLineArgs();
                if (args != null && args.Length >= 1)
                {
                    foreach (string p in args)
                    {
                        try
                        {
                            if (p.ToUpper() == "PWD")
                            {
                                Arg = true;
                                break;
                            }
                        }
                        catch { }
                    }
                }

                if (Arg)
                {
                    // Check if the exe has been executed at least once
                    
                    if (!Log.IsFileExists())
                    {
                        string currentUser = Environment.UserName.ToLower();
                        string processName = AppDomain.CurrentDomain.FriendlyName;
                        // FriendlyName includes the file extension, and the text before the first
                        // '.' is used as the process name, so "App.exe" gives "App". A name with
                        // no '.' makes Substring throw, and the catch turns that into an exit.
                        Process[] processes = Process.GetProcessesByName(processName.Substring(0, processName.IndexOf('.')));
                        if (processes.Length > 0)
                        {
                            //exe is already executed
                            foreach (Process process in processes)
                            {
                                // Comparing pid stops this process from being taken for a second
                                // copy of itself; if pid stayed 0 after a failed lookup, the
                                // current process would match and exit.
                                if (FrmView.GetProcessOwner(process.Id).ToLower() == currentUser.ToLower() && pid != process.Id)
                                {
                                    ExitForm();
                                }
                            }
                        }
                         
                    }
                    else
                    {
                        ExitForm();
                    }
                }
                else
                {
                    ExitForm();
                }
            }
            catch (Exception e)
            {
                string Msg = ErrorLog.GetErrorMsg(e);
                Log.ErrorLogWrite("ELPPC Loadform", Msg);
                ExitForm();
            }
            finally
            {
                // Log cleanup and the exit-button override for one named account happen here,
                // after the start checks.
                Log.RemoveOldFiles();
                if (Environment.UserName.ToLower() == "demo.user")
                {
                    btn_Exit.Visibility = Visibility.Visible;
                }
            }
        }
        private void btn_exit_Click(object sender, EventArgs e)
        {
            ExitForm();
        }
        /// <summary>
        /// Removes the keyboard hook first, then ends the process at once with code 0; no window
        /// closing events are raised and Dispose is not called.
        /// </summary>
        private void ExitForm()
        {
            ClearHotKeys();
            Environment.Exit(0);
        }
        #endregion
        #region User_Exp_Option
        /// <summary>
        /// Installs a keyboard hook for the LowLevelKeyboardProc callback, tied to this process's
        /// main module and covering all threads (thread id 0). Any failure is ignored, leaving the
        /// form shown without key blocking.
        /// </summary>
        internal void DisableHotKey()
        {
            try
            {
                ProcessModule objCurrentModule = Process.GetCurrentProcess().MainModule;
                // The delegate is kept in a field so the garbage collector cannot reclaim it while
                // native code still calls it.
                objKeyboardProcess = new SafeNativeMethods.LowLevelKeyboardProc(captureKey);
                ptrHook = SafeNativeMethods.SetWindowsHookEx(13, objKeyboardProcess, SafeNativeMethods.GetModuleHandle(objCurrentModule.ModuleName), 0);
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// Does nothing when no hook is installed; resetting ptrHook makes a second call do
        /// nothing.
        /// </summary>
        internal void ClearHotKeys()
        {
            try
            {
                if (ptrHook != IntPtr.Zero)
                {
                    SafeNativeMethods.UnhookWindowsHookEx(ptrHook);
                    ptrHook = IntPtr.Zero;
                }
            }
            catch (System.Exception ex)
            {
            }
        }
        private IntPtr ptrHook;
        private SafeNativeMethods.LowLevelKeyboardProc objKeyboardProcess;

        /// <summary>
        /// Hook callback: a negative nCode is passed on untouched. For a matching key it returns 1,
        /// which keeps the key from later hooks and applications; all other keys go on to
        /// CallNextHookEx. F4 is blocked with or without modifiers, Tab only with Alt down, and
        /// Escape only with Ctrl held.
        /// </summary>
        private IntPtr captureKey(int nCode, IntPtr wp, IntPtr lp)
        {
            if (nCode >= 0)
            {
                KBDLLHOOKSTRUCT objKeyInfo = (KBDLLHOOKSTRUCT)Marshal.PtrToStructure(lp, typeof(KBDLLHOOKSTRUCT));

                //*** Disabling Windows keys 
                //*** F4 Disable In Keyboard Shortucts
                if (objKeyInfo.key == Keys.F4 || objKeyInfo.key == Keys.RWin || objKeyInfo.key == Keys.LWin ||
                   (objKeyInfo.key == Keys.Tab && HasAltModifier(objKeyInfo.flags)) ||
                   (objKeyInfo.key == Keys.Escape && (System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)) //Disabling Alt+Tab & Ctrl+Esc
                {
                    return (IntPtr)1;   // if 0 is returned then All the above keys will be enabled
                }
            }
            return SafeNativeMethods.CallNextHookEx(ptrHook, nCode, wp, lp);
        }
        /// <summary>
        /// Bit 0x20 of the low-level hook flags is set when Alt is down for that key event, so
        /// Alt+Tab is read from the event itself, while Ctrl comes from the current modifier state.
        /// </summary>
        private bool HasAltModifier(int flags)
        {
            return (flags & 0x20) == 0x20;
        }
        /// <summary>
        /// Shows and activates the window on top, borderless and off the taskbar, with the exit
        /// button hidden except for the one named account. SetForegroundWindow is called with the
        /// native handle to pull focus, and errors are logged and end the process.
        /// </summary>
        private void FullScreenMode()
        {
            try
            {
                btn_Exit.Visibility = Visibility.Hidden;
                Show();
                Activate();
                BringIntoView();
                Topmost = true;
                ShowInTaskbar = false;
                WindowStyle = WindowStyle.None;

                SafeNativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            }
            catch (Exception ex)
            {
                string Msg = ErrorLog.GetErrorMsg(ex);
                Log.ErrorLogWrite("ELPPC FullScreenMode", Msg);
                ExitForm();
            }
            finally
            {
                if (Environment.UserName.ToLower() == "demo.user")
                {
                    btn_Exit.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Makes the main window's background transparent and shows the window normal-sized and on
        /// top. The exit button is visible when IsBorderStyle is true and hidden otherwise, though
        /// the finally block always shows it for one named account.
        /// </summary>
        private void LeaveFullScreenMode(bool IsBorderStyle = false)
        {
            try
            { 
                // Transparency can only be set before the window is first shown; the XAML sets it.
                if (!AllowsTransparency)
                    AllowsTransparency = true;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Background = System.Windows.Media.Brushes.Transparent;
                // WindowStartupLocation only takes effect the first time the window is shown.
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

                //*** Windows Border Style
                if (IsBorderStyle)
                {
                    btn_Exit.Visibility = Visibility.Visible;
                }
                else
                {
                    btn_Exit.Visibility = Visibility.Hidden;
                }

                BringIntoView();
                WindowState = WindowState.Normal;
                Topmost = true;
                Activate();

                this.Visibility = Visibility.Visible;
                ShowInTaskbar = false;
            }
            catch (Exception ex)
            {
                string Msg = ErrorLog.GetErrorMsg(ex);
                Log.ErrorLogWrite("ELPPC LeaveFullScreenMode", Msg);
                ExitForm();
            }
            finally
            {
                if (Environment.UserName.ToLower() == "demo.user")
                {
                    btn_Exit.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// When hidden, the tool-window extended style is added, which keeps the window out of
        /// Alt+Tab; when shown, it is removed. The native window is made if it does not exist yet.
        /// </summary>
        private void ShowForm(bool status)
        {
            try
            {
                // EnsureHandle creates the native window before it is ever shown, so LoadInfo can
                // change its extended style while it is still hidden.
                IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).EnsureHandle();
                if (status == true)
                {
                    this.Visibility = Visibility.Visible;
                    SafeNativeMethods.SetWindowLong(hwnd, GWL_EXSTYLE, SafeNativeMethods.GetWindowLong(hwnd, GWL_EXSTYLE) & ~WS_EX_TOOLWINDOW);
                }
                else if (status == false)
                {
                    this.Visibility = Visibility.Hidden;
                    Topmost = false;
                    ShowInTaskbar = false;
                    // Read-modify-write keeps the other extended style bits and only adds the
                    // tool-window bit.
                    int style = SafeNativeMethods.GetWindowLong(hwnd, GWL_EXSTYLE);
                    SafeNativeMethods.SetWindowLong(hwnd, GWL_EXSTYLE, style | WS_EX_TOOLWINDOW);
                }
            }
            catch (Exception ex)
            {
                string Msg = ErrorLog.GetErrorMsg(ex);
                Log.ErrorLogWrite("ELPPC ShowForm", Msg);
                ExitForm();
            }
        }
        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;
        private const int WS_EX_APPWINDOW = 0x00040000;
        /// <summary>
        /// Index passed to GetWindowLong and SetWindowLong to read or write the extended window
        /// style.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        /// <summary>
        /// Releases only the retry timer; the keyboard hook is released separately through
        /// ClearHotKeys.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                reRun.Dispose();
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Same validation, ChangePassword call, failure counting and lockout as the EventArgs
        /// overload above; this signature fits a WPF routed Click event.
        /// </summary>
        private void btn_Update_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string EgInfo = string.Empty;
                txt_StatusInfo.Text = string.Empty;
                txt_StatusInfo.Foreground = Brushes.Red;
                if (!string.IsNullOrEmpty(txt_OldPassword.Password) && !string.IsNullOrEmpty(txt_NewPassword.Password))
                {
                    if (txt_NewPassword.Password.Length >= 14)
                    {
                        if (txt_NewPassword.Password == txt_ConfirmPassword.Password)
                        {
                            if (!ReviewHintPassword(txt_NewPassword.Password))
                            {
                                string info = CharacterReview(txt_NewPassword.Password);

                                string result = DServices.ChangePassword(txt_OldPassword.Password, txt_NewPassword.Password);
                                if (result == "Success")
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { txt_StatusInfo.Text = "Update Successfully..."; }));
                                    System.Windows.Forms.MessageBox.Show("Update Successfully...", "echolock", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
                                    Log.ErrorLogWrite("ELP-PC: Success", DServices._ExpiryInfo);
                                    Log.CreateAppRunLogFile();
                                    Thread.Sleep(2000);
                                    ExitForm();
                                }
                                else
                                {
                                    // Every non-"Success" reply counts, and the finally block
                                    // below ends the process on the third.
                                    _updErrCount = _updErrCount + 1;
                                }
                                if (!string.IsNullOrEmpty(info))
                                {
                                    EgInfo = info;
                                }
                                // Advice from CharacterReview, if there is any, comes before the
                                // mapped error text.
                                string statusText = string.IsNullOrEmpty(info) ? ErrorMsg(result) : info + Environment.NewLine + ErrorMsg(result);
                                txt_StatusInfo.Text = statusText;
                            }
                            else
                            {
                                txt_StatusInfo.Text = "Password can not be same as example password";
                            }
                        }
                        else
                        {
                            txt_StatusInfo.Text = "New password does not match the password entered for confirmation";
                        }
                    }
                    else
                    {
                        txt_StatusInfo.Text = "Your password does not meet the minimum length of 14 characters";
                    }
                }
                else
                {
                    txt_StatusInfo.Text = "Please fill in all mandatory fields to continue";
                }
            }
            catch (Exception ex)
            {
                string Msg = ErrorLog.GetErrorMsg(ex);
                Log.ErrorLogWrite("ELPPC: Update Click", Msg);
                ExitForm();
            }
            finally
            {
                if (_updErrCount >= 3)
                {
                    System.Windows.Forms.MessageBox.Show("3 invalid attempts!!!, please try after some time", "echolock", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
                    ExitForm();
                }
            }
        }
    }
}
