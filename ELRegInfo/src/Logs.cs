/*
 * Joins the messages of an exception and all its inner exceptions into one string, outermost
 * first, each followed by a " | " separator.
 */
using System;

namespace ELRegInfo
{
    internal class Logs
    {
        internal static string ErrorInfoLoop(Exception exception)
        {
            string msg = string.Empty;
            try
            {
                while (exception != null)
                {
                    msg = msg + exception.Message + " | ";
                    exception = exception.InnerException;
                }
            }
            catch (Exception) { }
            return msg;
        }
    }
}
