/*
 * Runs as a hidden window that, on load, shows its own file version and then removes the installed
 * product and reinstalls it from an MSI in the program's base directory. RemoveProduct drives the
 * sequence: it finds and uninstalls the product through a WMI scope on the local CIMV2 namespace,
 * clears local files, and removes service registry entries. If any service entry was removed, it
 * reboots the machine; otherwise it runs InstallNewApp. Outcomes travel as exception messages,
 * with "Err: Success" marking a good install. DataShipment.DBMovement is called after the log
 * writes, and Application.Exit ends every path.
 */
using EcholockInstallerSetup;
using EcholockUnInstallerSetup.Common;
using EcholockUnInstallerSetup.DTO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace EcholockUnInstallerSetup
{
    public partial class echolockUninstaller : Form
    {
        /// <summary>
        /// GWL_EXSTYLE selects the extended window style for GetWindowLong and SetWindowLong, and
        /// WS_EX_TOOLWINDOW is the extended style of a tool window, which stays out of the taskbar
        /// and the Alt+Tab list.
        /// </summary>
        const int GWL_EXSTYLE = -20;
        const int WS_EX_TOOLWINDOW = 0x00000080;
        const int WS_EX_APPWINDOW = 0x00040000;

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr window, int index, int value);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr window, int index);

        public echolockUninstaller()
        {
            // Reading this.Handle below makes WinForms create the native window at this point, so
            // the tool-window style is in place before the form is first shown.
            InitializeComponent();
            //hide in alt+tab
            this.Visible = false;
            ShowInTaskbar = false;
            WindowState = FormWindowState.Minimized;
            // OR-ing into the current extended style keeps every other style bit the window
            // already has.
            int exStyle = GetWindowLong(this.Handle, GWL_EXSTYLE);
            //Hide from taskbar
            SetWindowLong(this.Handle, GWL_EXSTYLE, exStyle | WS_EX_TOOLWINDOW);
        }

        /// <summary>
        /// If the version read fails, the label keeps a bare "v". The finally block exits the
        /// application whether RemoveProduct returns or throws, and the rethrow still passes the
        /// exception up to the code that raised Load.
        /// </summary>
        private void echolockUninstaller_Load(object sender, EventArgs e)
        {
            try
            {
                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                label2.Text = "v" + fileVersionInfo.FileVersion;
            }
            catch { label2.Text = "v"; }
            try
            {
                RemoveProduct();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Application.Exit();
            }
        }

        internal static void RemoveProduct()
        {
            ManagementScope Scope = null;
            ConnectionOptions options = null;
            try
            {
                Logs.WriteLogs("Product Remove Start:");
                string result = string.Empty;
                // The MSI path is built by plain concatenation, so it relies on BaseDirectory
                // ending with a separator.
                string installFile = AppDomain.CurrentDomain.BaseDirectory + @"TALSAZO_EchoLock_Setup.msi";

                // The same scope is used for the uninstall here and for the later install in
                // InstallNewApp, so these impersonation, privacy and privilege settings apply to
                // both.
                options = new ConnectionOptions();
                options.Impersonation = ImpersonationLevel.Impersonate;
                options.Authentication = AuthenticationLevel.PacketPrivacy;
                options.EnablePrivileges = true;
                Scope = new ManagementScope(@"\\.\root\CIMV2", options);

                ProductInfo productInfo = ManageApp.AppUninstall("echolock", Scope);

                // An empty ErrorMsg means the product was found. Only this branch uninstalls the
                // service and deletes local files.
                if (string.IsNullOrEmpty(productInfo.ErrorMsg))
                {
                    wService.UninstallService();
                    Logs.WriteLogs("UnInsProdCode Info: " + productInfo.ProductName + " " + productInfo.ProductVersion);
                    result = RemoveApp.RemoveManageProduct(productInfo, Scope);
                    Logs.WriteLogs("UnIns Result: " + result + "|" + productInfo.ProductName + " " + productInfo.ProductVersion);
                    DataShipment.WriteDBErrorLog(DateTime.UtcNow, "UninstallSetup - Remove App", "Uninstall Status: " + result + "|" + productInfo.ProductVersion);
                    // A result containing "Err: " marks a failed uninstall. Throwing here skips
                    // file removal, the service step and the reinstall.
                    if (result.Contains("Err: "))
                        throw new Exception(result);
                    RemoveLocalFiles();
                    // When service entries were removed, the machine restarts and no install
                    // happens in this run. The logged restart message says the app must be
                    // installed after the restart.
                    bool restartNeeded = RemoveService();
                    if (restartNeeded)
                    {
                        RestartSystem(restartNeeded);
                    }
                    else
                    {
                        InstallNewApp(installFile, Scope);
                    }
                }
                else
                {
                    // Here the product was not found. An "Err: " message aborts, and any other
                    // message goes straight to the service step and the install, with no file
                    // cleanup.
                    Logs.WriteLogs("UnInsProdCode Info not available: " + productInfo.ErrorMsg);
                    if (productInfo.ErrorMsg.Contains("Err: "))
                        throw new Exception(productInfo.ErrorMsg);

                    bool restartNeeded = RemoveService();
                    if (restartNeeded)
                    {
                        RestartSystem(restartNeeded);
                    }
                    else
                    {
                        InstallNewApp(installFile, Scope);
                    }


                }
            }
            catch (Exception ex)
            {
                // "Err: Success" is InstallNewApp's success outcome, so it is not recorded as a
                // database error. Every other message is logged, and after a 500 ms pause the
                // shipment runs before the rethrow.
                if (!ex.Message.Contains("Err: Success"))
                {
                    DataShipment.WriteDBErrorLog(DateTime.UtcNow, "UninstallSetup - Remove prod err", DataShipment.ErrorInfo(ex));
                    Thread.Sleep(500);
                    DataShipment.DBMovement();
                }
                Logs.WriteLogs("Final Reslult: " + ex.Message);
                throw;
            }
            finally
            {
                Scope = null;
                options = null;

                // This runs on every path, including success, restart and failure, so DBMovement
                // can run twice after an error.
                DataShipment.DBMovement();
                Application.Exit();
            }
        }
        /// <summary>
        /// Checks each service that ManageApp.isServiceInstalled reports. The result is true if at
        /// least one registry removal returns exactly "Success". A null result, an error message or
        /// an empty list gives false.
        /// </summary>
        internal static bool RemoveService()
        {
            string result = string.Empty;
            bool restartNeeded = false;
            ServiceInfoDTO serviceInfo = ManageApp.isServiceInstalled();
            if (serviceInfo != null && string.IsNullOrEmpty(serviceInfo.ErrorMsg))
            {
                if (serviceInfo.Result != null && serviceInfo.Result.Count > 0)
                {
                    for (int i = 0; i < serviceInfo.Result.Count; i++)
                    {
                        if (serviceInfo.Result[i].IsInstalled)
                        {
                            string serviceName = serviceInfo.Result[i].ServiceName;
                            result = GetRegInfo.RemoveServiceRegistry(serviceName);

                            if (result == "Success")
                            {
                                restartNeeded = true;
                            }
                        }
                    }
                }
            }
            return restartNeeded;
        }
        /// <summary>
        /// Does nothing when the flag is false. Otherwise it logs and ships the reason, then starts
        /// "shutdown /r /t 0", which asks Windows to reboot with no delay. Control then returns to
        /// RemoveProduct, whose finally block still runs.
        /// </summary>
        internal static void RestartSystem(bool restartNeeded)
        {
            if (restartNeeded)
            {
                DataShipment.WriteDBErrorLog(DateTime.UtcNow, "UninstallSetup - Restart", "System need to restart on service issue. After restart need to install app");
                Thread.Sleep(500);
                DataShipment.DBMovement();
                //Restart the PC
                System.Diagnostics.Process.Start("shutdown", "/r /t 0");
                return;
            }
        }
        /// <summary>
        /// Every path ends in an exception whose message carries the outcome, including success,
        /// which is marked "Err: Success". RemoveProduct's catch logs every other message as an
        /// error and rethrows it.
        /// </summary>
        internal static void InstallNewApp(string installFile, ManagementScope Scope)
        {
            string installResult = string.Empty;

            if (File.Exists(installFile))
            {
                installResult = AddNewProduct.AppInstall(installFile, Scope);
                Logs.WriteLogs("Install Result: " + installResult);

                Thread.Sleep(700);


                // Only the exact string "Success" counts. It produces the message "Err: Success",
                // which RemoveProduct's filter treats as success. Any other result is thrown
                // without the "Err: " prefix, so it is logged as an error.
                if (installResult == "Success")
                {
                    DataShipment.SendLog(26);

                    Thread.Sleep(700);
                    DataShipment.DBMovement();
                    throw new Exception("Err: " + installResult);
                }
                else
                {
                    DataShipment.WriteDBErrorLog(DateTime.UtcNow, "UninstallSetup - Install setup", "Not installed: " + installResult);
                    DataShipment.SendLog(23);
                    Thread.Sleep(700);
                    DataShipment.DBMovement();

                    throw new Exception("Not installed " + installResult);
                }
            }
            else
            {
                // A missing MSI is not sent through DataShipment here, but RemoveProduct's catch
                // logs it.
                Logs.WriteLogs("Install Result: Install file not available ");
                throw new Exception("Install file not available");
            }
        }

        /// <summary>
        /// Empties two fixed folders but keeps the folders themselves, then deletes the top-level
        /// files of the root folder. Any exception is swallowed, including the one
        /// Directory.EnumerateFiles throws when the root folder is missing.
        /// </summary>
        private static void RemoveLocalFiles()
        {
            try
            {
                var paths = new List<string> { @"C:\EchoLock\ELP\", @"C:\EchoLock\RunApp\" };

                foreach (string path in paths)
                {
                    if (Directory.Exists(path))
                    {
                        DeleteAll(path);
                    }
                }
                removeFileList();
            }
            catch (Exception)
            {
            }
        }
        private static void DeleteAll(string directoryPath)
        {
            // Subfolders are listed before any deletion. Files are deleted first and then each
            // subfolder recursively, and each failure is skipped so that one locked item does not
            // stop the rest.
            var dirList = Directory.EnumerateDirectories(directoryPath).ToList();

            string[] files = Directory.GetFiles(directoryPath);
            foreach (string file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception)
                {
                }

            }
            if (dirList != null && dirList.Any())
            {
                for (int d = 0; d < dirList.Count; d++)
                {
                    try
                    {
                        Directory.Delete(dirList[d], true);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        private static void removeFileList()
        {
            string dirPath = @"C:\EchoLock\";
            // The extension comparison ignores case, so "cfg.DAT" is kept while "app.log" is
            // deleted. Files with no extension get "" from Path.GetExtension, so they are deleted
            // too.
            string[] excludeExtn = { ".dat" };

            string[] fileList = Directory.EnumerateFiles(dirPath, "*.*", SearchOption.TopDirectoryOnly).ToArray();
            var filesToDelete = fileList.Where(file => !excludeExtn.Contains(Path.GetExtension(file), StringComparer.OrdinalIgnoreCase)).ToList();

            if (filesToDelete != null && filesToDelete.Any())
            {
                for (int c = 0; c < filesToDelete.Count; c++)
                {
                    try
                    {
                        File.Delete(filesToDelete[c]);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Repeats RemoveProduct's uninstall step for the "echoinstaller" product, but without the
        /// service, file or install steps. Every exception, including an "Err: " result, is
        /// swallowed, so the caller sees no outcome.
        /// </summary>
        internal static void RemoveEchoInstaller(ManagementScope Scope)
        {
            try
            {
                ProductInfo productInfo = ManageApp.AppUninstall("echoinstaller", Scope);

                if (string.IsNullOrEmpty(productInfo.ErrorMsg))
                {
                    Logs.WriteLogs("UnInsProdCode Info: " + productInfo.ProductName + " " + productInfo.ProductVersion);
                    string result = RemoveApp.RemoveManageProduct(productInfo, Scope);
                    Logs.WriteLogs("UnIns Result: " + result + "|" + productInfo.ProductName + " " + productInfo.ProductVersion);
                    DataShipment.WriteDBErrorLog(DateTime.UtcNow, "UninstallSetup - Remove App", "Uninstall Status: " + result + "|" + productInfo.ProductVersion);
                    if (result.Contains("Err: "))
                        throw new Exception(result);
                }
            }
            catch (Exception)
            {
            }

        }
    }
}
