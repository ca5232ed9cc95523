using System.Collections.Generic;

namespace EchoLockBL.SessionWrapper
{
    public class SkipEvent
    {
        /// <summary>
        /// A new list is built on each read, so callers cannot change the set. Each read allocates.
        /// </summary>
        public static List<string> ExceptionList
        {
            get
            {
                List<string> exceptions = new List<string>();
                exceptions.Add("RemoteConnect");
                exceptions.Add("RemoteDisconnect");
                exceptions.Add("ConsoleConnect");
                exceptions.Add("ConsoleDisconnect");
                return exceptions;
            }
        }
    }
}
