/*
 * Flattens an exception and its chain of inner exceptions into one string for logging. GetErrorMsg
 * gathers the chain through the recursive GetAllInnerExceptions, strips HRESULT suffixes, removes
 * duplicates and joins the messages with "|". ErrorInfoLoop walks the same chain with a loop and
 * appends each message followed by " | ".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELPPasswordChange.Library;

namespace ELPPasswordChange.Logs
{
    class ErrorLog
    {
        /// <summary>
        /// Example: an outer "A" wrapping an inner "B" gives "A  | B  | ", with a trailing
        /// separator.
        /// </summary>
        internal static string ErrorInfoLoop(Exception exception)
        {
            string _msg = string.Empty;
            try
            {
                for (Exception inner = exception; inner != null; inner = inner.InnerException)
                {
                    string _stackTrace = string.Empty;
                    _msg += inner.Message + " " + _stackTrace + " | ";
                }
            }
            catch { }
            return _msg;
        }        
        /// <summary>
        /// A null exception ends in a caught NullReferenceException inside GetAllInnerExceptions,
        /// so the result is an empty string.
        /// </summary>
        internal static string GetErrorMsg(Exception exception)
        {
            string _errorMessage = string.Empty;
            List<string> _message = new List<string>();
            List<string> _innerMessage = new List<string>();
            try
            {
                List<Exception> exceptionList = GetAllInnerExceptions(exception);

                if (exceptionList != null && exceptionList.Count > 0)
                {
                    foreach (Exception _exp in exceptionList)
                    {
                        try
                        {
                            // Removes suffixes such as " (Exception from HRESULT: 0x1234ABCD)" so
                            // that messages differing only by their code compare equal.
                            string pattern = @" \(Exception from HRESULT: 0x[0-9A-Fa-f]+\)";
                            string _msg = System.Text.RegularExpressions.Regex.Replace(_exp.Message, pattern, "");
                            _message.Add(_msg);
                        }
                        catch (Exception)
                        { }
                    }

                    // Distinct keeps the first occurrence in order: an outer "X (Exception from
                    // HRESULT: 0x1)" wrapping an inner "X" becomes a single "X".
                    _innerMessage = _message.Distinct().ToList();
                    if (_innerMessage != null && _innerMessage.Count > 0)
                    {
                        _errorMessage = string.Join("|", _innerMessage);
                    }                    
                }
            }
            catch (Exception _ex)
            { }
            return _errorMessage;
        }
        /// <summary>
        /// The outermost exception comes first, followed by each inner one in nesting order; the
        /// recursion depth equals the chain length.
        /// </summary>
        private static List<Exception> GetAllInnerExceptions(Exception ex)
        {
            List<Exception> exceptions = new List<Exception>();
            exceptions.Add(ex);
            if (ex.InnerException != null)
            {
                exceptions.AddRange(GetAllInnerExceptions(ex.InnerException));
            }
            return exceptions;
        }        
    }
}
