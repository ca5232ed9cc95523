/*
 * Fetches the "AppRun" configuration table for the current service account and caches it in a
 * static list keyed by user and configuration name. GetConfigInfo runs only when an account is set
 * and the service is not locked, reviews the token first, then hands the table to UpdateConfig.
 */
using OtherSvcEL.Config;
using OtherSvcEL.DB;
using ELBL.Logging;
using ELMod.Logging;
using System;
using System.Collections.Generic;
using System.Data;

namespace OtherSvcEL.Helper
{
    class AppRun
    {
        /// <summary>
        /// UpdateConfig removes before it adds, so this list holds at most one entry per
        /// configuration name and user, compared case-insensitively.
        /// </summary>
        internal static List<RAppConfig> _masterConfig = new List<RAppConfig> { };
        internal static void GetConfigInfo(string User)
        {
            if (!string.IsNullOrEmpty(OtherSvcEL.useraccount) && !OtherSvcEL.IsLocked)
            {
                Token.ReviewToken("Configuration");
                // The table is fetched for OtherSvcEL.useraccount but cached under the User
                // argument.
                DataTable dataTable = ElpConfig.GetConfigInfo(OtherSvcEL.useraccount, "AppRun");
                UpdateConfig(User, "AppRun", dataTable);
            }
        }

        private static void UpdateConfig(string User, string CInfo, DataTable data)
        {
            // A null or empty table keeps any earlier cached entry for this user.
            if (data != null && data.Rows.Count > 0)
            {
                _masterConfig.RemoveAll(x => x.ConfigInfo.ToLower() == CInfo.ToLower() && x.UserAccount.ToLower() == User.ToLower());
                _masterConfig.Add(new RAppConfig
                {
                    ConfigInfo = CInfo,
                    UserAccount = User,
                    Datatable = data
                });
            }
        }
    }

    class RAppConfig
    {
        public string UserAccount { get; set; }
        public string ConfigInfo { get; set; }
        public DataTable Datatable { get; set; }
    }
}
