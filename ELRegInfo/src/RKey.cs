/*
 * Reads registry values described by a list of request models and reports each outcome as one row
 * of a DataTable. RegInfo turns each model's hive name into a RegistryHive with GetRHive. It then
 * calls GetRegValue, which opens the base key through GetRKey, opens the subkey path, reads the
 * named value and compares it with an optional expected value. GetRegValue returns a numeric
 * status, the text it read and an error message. Failures inside a read become a status and a
 * message instead of an exception, so later entries are still processed.
 */
using ELMod.CisoApp;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;

namespace ELRegInfo
{
    public class RKey
    {
        /// <summary>
        /// Adds one row per model, in list order, with columns ID (the model's AppID), StatusID,
        /// CProperty, Output and ErrorMsg. CProperty is always written as null here.
        /// </summary>
        public static DataTable RegInfo(List<RegistryModel> list)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("StatusID", typeof(int));
            dt.Columns.Add("CProperty", typeof(string));
            dt.Columns.Add("Output", typeof(string));
            dt.Columns.Add("ErrorMsg", typeof(string));

            // A null or empty list returns the table with its columns but no rows.
            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    int AppId = list[i].AppID;
                    // GetRHive runs outside any catch. A null hive string throws there and ends
                    // the whole call.
                    RegistryHive registryHive = GetRHive(list[i].RegistryHive);
                    string RegPath = list[i].RegPath;
                    string RegKey = list[i].RegKey;
                    string RegValue = list[i].RegValue;

                    var RegOutput = GetRegValue(registryHive, RegPath, RegKey, RegValue);
                    dt.Rows.Add(AppId, RegOutput.StatusID, null, RegOutput.Output, RegOutput.ErrorMsg);
                }
            }
            return dt;
        }
        /// <summary>
        /// Opens the 64-bit registry view on a 64-bit OS. A 32-bit process then reads the native
        /// keys rather than the redirected 32-bit ones. Any exception while opening gives null,
        /// which the caller reports as status 6.
        /// </summary>
        private static RegistryKey GetRKey(RegistryHive registryHive)
        {
            RegistryKey rKey = null;
            try
            {
                if (Environment.Is64BitOperatingSystem)
                    rKey = RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64);
                else
                    rKey = RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32);
            }
            catch (Exception) { rKey = null; }
            return rKey;
        }
        /// <summary>
        /// Status codes: 1 means the value was read and no expected value was given. 2 means the
        /// value matched the expected one. 3 means it did not match or was empty or missing. 4
        /// means no value name was given. 5 means the subkey path was not found. 6 means the base
        /// key could not be opened or an exception occurred.
        /// </summary>
        private static RegistryOutputModel GetRegValue(RegistryHive registryHive, string RegPath, string RegKey, string RegValue)
        {
            RegistryOutputModel regOutputModel = new RegistryOutputModel();
            RegistryKey rKey = null, subKey = null;
            try
            {
                using (rKey = GetRKey(registryHive))
                {
                    if (rKey != null)
                    {
                        using (subKey = rKey.OpenSubKey(RegPath))
                        {
                            if (subKey != null)
                            {
                                if (!string.IsNullOrEmpty(RegKey))
                                {
                                    // GetValue returns null when the name does not exist under the
                                    // subkey. Output is then null and any comparison falls to
                                    // status 3. Array-typed values such as multi-string values
                                    // turn into their type name through ToString.
                                    var rawValue = subKey.GetValue(RegKey);

                                    string readValue = rawValue == null ? null : rawValue.ToString();

                                    regOutputModel.Output = readValue;

                                    if (string.IsNullOrEmpty(RegValue))
                                    {
                                        regOutputModel.StatusID = 1;
                                    }
                                    else
                                    {
                                        // The comparison ignores case after lowering both sides.
                                        // For example, expected "Yes" and read "YES" both become
                                        // "yes", giving status 2. An empty read value never
                                        // matches.
                                        if (!string.IsNullOrEmpty(readValue) && (readValue.ToLower() == RegValue.ToLower()))
                                        {
                                            regOutputModel.StatusID = 2;
                                        }
                                        else
                                        {
                                            regOutputModel.StatusID = 3;
                                        }
                                    }
                                }
                                else
                                {
                                    regOutputModel.StatusID = 4;// "Input not available"
                                    regOutputModel.ErrorMsg = "Input not available";
                                }
                            }
                            else
                            {
                                regOutputModel.StatusID = 5;// "Registry path not available."
                                regOutputModel.ErrorMsg = "Registry path not available.";
                            }
                        }
                    }
                    else
                    {
                        regOutputModel.StatusID = 6;// "RegistryView 32/64 identify issue."
                        regOutputModel.ErrorMsg = "RegistryView 32/64 identify issue.";
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions share status 6 with the unopened base key, but ErrorMsg holds the
                // chained exception messages instead of the fixed text.
                regOutputModel.StatusID = 6;
                regOutputModel.ErrorMsg = Logs.ErrorInfoLoop(ex);
            }
            finally
            {
                if (rKey != null)
                    rKey.Dispose();
                if (subKey != null)
                    subKey.Dispose();
            }
            return regOutputModel;
        }
        private static string UpdateRegValue(string RegPath, string RegName, object RegValue, RegistryValueKind ValueKind)
        {
            string msg = string.Empty;
            try
            {
                using (RegistryKey rKey = RKey.GetRKey(RegistryHive.LocalMachine))
                {
                    if (rKey != null)
                    {
                        using (RegistryKey subKey = rKey.OpenSubKey(RegPath, true))
                        {
                            if (subKey != null)
                            {
                                subKey.SetValue(RegName, RegValue, ValueKind);
                            }
                        }
                        rKey.Close();
                    }
                }
            }
            catch (Exception) { msg = string.Empty; }
            return msg;
        }
        /// <summary>
        /// Matches the hive name without regard to case against the RegistryHive member names.
        /// </summary>
        private static RegistryHive GetRHive(string rHive)
        {
            if (rHive.ToLower() == "localmachine")
                return RegistryHive.LocalMachine;
            else if (rHive.ToLower() == "currentuser")
                return RegistryHive.CurrentUser;
            else if (rHive.ToLower() == "users")
                return RegistryHive.Users;
            else if (rHive.ToLower() == "classesroot")
                return RegistryHive.ClassesRoot;
            else if (rHive.ToLower() == "currentconfig")
                return RegistryHive.CurrentConfig;
            else if (rHive.ToLower() == "dyndata")
                return RegistryHive.DynData;
            else if (rHive.ToLower() == "performancedata")
                return RegistryHive.PerformanceData;
            // Any unrecognised name, including an empty string, falls back to LocalMachine.
            return RegistryHive.LocalMachine;
        }
    }
}
