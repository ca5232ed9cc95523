/*
 * Reads the signed-in user's password expiry from Active Directory, turns it into a reminder
 * decision, and changes the password. IsPasswordExpired calls GetExpireDate, an LDAP search on
 * msDS-UserPasswordExpiryTimeComputed, and ReviewWeekEnd. It then fills an ExpirDaysDTO and four
 * static strings that stay set after the call returns. ChangePassword uses AccountManagement to
 * check the old password before changing it. Each method catches its own exceptions and logs them
 * through Log, except for errors mentioning "the network path was not found".
 */
using ELPPasswordChange.DTO;
using ELPPasswordChange.Logs;
using System;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security;

namespace ELPPasswordChange.AD
{
    class DServices
    {
        /// <summary>
        /// Returns DateTime.MinValue when the user is not found, when the attribute is zero or
        /// less, or when anything throws; callers treat MinValue as having no date.
        /// </summary>
        private static DateTime GetExpireDate()
        {
            DateTime _expireDT = DateTime.MinValue;
            try
            {
                string _userName = Environment.UserName;
                string _domainName = Environment.UserDomainName;
                // Escapes LDAP filter special characters so the user name cannot alter the
                // filter's structure; backslash is replaced first so the escapes added afterwards
                // are not escaped again.
                string _filterUserName = _userName.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
                using (DirectoryEntry directoryEntry = new DirectoryEntry($"LDAP://{_domainName}"))
                {                    
                    directoryEntry.AuthenticationType = AuthenticationTypes.Secure;
                    using (DirectorySearcher userSearcher = new DirectorySearcher(directoryEntry))
                    {
                        userSearcher.Filter = $"(&(objectCategory=person)(sAMAccountName={_filterUserName}))";
                        userSearcher.PropertiesToLoad.Add("msDS-UserPasswordExpiryTimeComputed");
                        SearchResult result = userSearcher.FindOne();
                        if (result != null)
                        {
                            // The value is a FILETIME in 100 ns ticks, and FromFileTime converts
                            // it to local time.
                            long _expiry = (long)result.Properties["msDS-UserPasswordExpiryTimeComputed"][0];
                            if (_expiry > 0)
                            {
                                _expireDT = DateTime.FromFileTime(_expiry);
                            }
                        }
                        else
                        {
                            Log.ErrorLogWrite("ElpPC - PasswordExpired", "User not found.");
                        }
                    }
                }
            }
            catch (Exception _ex)
            {
                string _error = ErrorLog.GetErrorMsg(_ex);
                if (!_error.ToLower().Contains("the network path was not found"))
                {
                    Log.ErrorLogWrite("ElpPC GetExpireDate", _error);
                }
            }
            return _expireDT;
        }
        /// <summary>
        /// Text results of the most recent IsPasswordExpired call; they keep earlier values when a
        /// call takes the invalid-domain or exception path.
        /// </summary>
        internal static string _DayInfo = string.Empty;
        internal static string _ExpiryInfo = string.Empty;
        internal static string _expDate = string.Empty;
        internal static string _expTime = string.Empty;
        internal static ExpirDaysDTO IsPasswordExpired()
        {
            bool _isWeekEnd = false;
            bool _isMandate = false;
            bool _isVisible = false;
            bool _isExit = false;
            ExpirDaysDTO _result = new ExpirDaysDTO();
            try
            {
                string _domainName = Environment.UserDomainName.ToLower(); 
                // Only this one domain name, compared in lower case, is processed; any other
                // domain returns IsError "Invalide domain: ..." with every flag left false.
                if (_domainName == "norvevio")
                {
                    DateTime _expireDT = GetExpireDate();
                    if (_expireDT != DateTime.MinValue)
                    {
                        _ExpiryInfo = _expireDT.ToString("dd-MMM-yy HH:mm");
                        _expDate = _expireDT.ToString("dd-MM-yyyy");
                        _expTime = _expireDT.ToString("HH:mm");

                        DateTime _currentDT = DateTime.UtcNow;
                        // "Now" is UTC shifted by a fixed +5:30, while _expireDT is local time
                        // from FromFileTime; the differences below are taken between these two
                        // clocks.
                        _currentDT = _currentDT.AddHours(5).AddMinutes(30);
                        TimeSpan _ts = _expireDT - _currentDT;

                        // An expiry that falls on Saturday or Sunday is moved back to the Friday
                        // before it, but only for the threshold test; _ts, _DayInfo and
                        // _result.Days keep the true expiry. Example: expiry Sunday 10:00 and now
                        // Wednesday 10:00 gives _ts = 4 days, while the adjusted Friday gives
                        // _tsAdj = 2 days, so the change becomes mandatory.
                        int _dayInc = ReviewWeekEnd(_expireDT);
                        if (_dayInc > 0)
                        {
                            _isWeekEnd = true;
                            _expireDT = _expireDT.AddDays(-_dayInc);
                        }
                        TimeSpan _tsAdj = _expireDT - _currentDT;

                        // TimeSpan.Days truncates toward zero, so 2 days 23 hours counts as 2;
                        // already-expired passwords give zero or negative Days and also land here.
                        if (_tsAdj.Days <= 2)  
                        {
                            _isVisible = true;
                            _isMandate = true;
                            _DayInfo = _ts.Days.ToString() + " Days " + _ts.Hours + " Hrs";
                        }
                        else if (_tsAdj.Days > 2 && _tsAdj.Days <= 5)
                        {
                            _isVisible = true;
                            _isMandate = false;
                            _isExit = true;
                            _DayInfo = _ts.Days.ToString() + " Days " + _ts.Hours + " Hrs";
                        }
                        else
                        {
                            _DayInfo = _ts.Days.ToString() + " Days " + _ts.Hours + " Hrs";
                            _isMandate = false;
                            _isVisible = false;
                            _isExit = true;
                            Log.CreateAppRunLogFile();
                        }
                        _result.Days = _ts.Days;
                    }
                    else
                    {
                        _DayInfo = "Password Expiration - Min Date";
                        _result.Days = 0;
                        _isMandate = false;
                        _isVisible = false;
                        _isExit = true;
                    }
                    _result.IsMandate = _isMandate;
                    _result.IsWeekEnd = _isWeekEnd;
                    _result.IsVisible = _isVisible;
                    _result.IsExit = _isExit;
                    _result.IsError = string.Empty;
                }
                else
                {
                    _result.IsError = "Invalide domain: " + _domainName ;
                }
            }
            catch (Exception _ex)
            {
                string _error = ErrorLog.GetErrorMsg(_ex);
                if(!_error.ToLower().Contains("the network path was not found"))
                {
                    Log.ErrorLogWrite("ElpPC IsPasswordExpired", _error);
                }
                _result.IsError = _error;
            }
            finally
            {
                // Runs on every path, logging the expiry and remaining-time strings through the
                // error log even when they are empty or left over from an earlier call.
                Log.ErrorLogWrite("ElpPC - PasswordExpired", _ExpiryInfo + "|" + _DayInfo);
            }
            return _result;
        }
        /// <summary>
        /// Gives the number of days to step back to Friday: 2 for Sunday, 1 for Saturday, and 0
        /// otherwise.
        /// </summary>
        private static int ReviewWeekEnd(DateTime dt)
        {
            int _inc = 0;
            try
            {
                DayOfWeek _week = dt.DayOfWeek;
                switch(_week)
                {
                    case DayOfWeek.Sunday:
                        _inc = 2;
                        break;
                    case DayOfWeek.Saturday:
                        _inc = 1;
                        break;
                    default:
                        _inc = 0;
                        break;
                }
            }
            catch { }
            return _inc;
        }
        /// <summary>
        /// Returns "Success", a message for the user, or the exception's Message when something
        /// throws.
        /// </summary>
        internal static string ChangePassword(string oldPassword, string newPassword)
        {
            string _status = string.Empty;
            try
            {
                string _domainName = Environment.UserDomainName;
                string _userName = Environment.UserName;

                using (var context = new PrincipalContext(ContextType.Domain, _domainName))
                {
                    var user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, _userName);
                    if (user != null)
                    {
                        // Checks the old password against the domain first, so a wrong password
                        // gives a plain message instead of an exception from ChangePassword.
                        if (context.ValidateCredentials(_userName, oldPassword))
                        {
                            user.ChangePassword(oldPassword, newPassword);
                            user.Save();
                            _status = "Success";
                        }
                        else 
                        {
                            _status = "The old password you entered is not correct";
                        }
                    }
                    else
                    {
                        _status = "Failed to change password. User not found.";
                    }
                }
            }
            catch (Exception _ex)
            {
                string _error = ErrorLog.GetErrorMsg(_ex);
                if (!_error.ToLower().Contains("the network path was not found"))
                {
                    Log.ErrorLogWrite("ElpPC ChangePassword", _error);
                }
                _status = _ex.Message;
            }
            return _status;
        }
    }
}
