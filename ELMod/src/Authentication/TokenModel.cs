/*
 * Holds a token with its ID, expiry and an error text, and is disposable.
 */
using System;

namespace ELMod.Authentication
{
    public class TokenModel : IDisposable
    {
        public string token { get; set; }
        public string tokenID { get; set; }
        public DateTime tokenExpire { get; set; }
        public string tokenError { get; set; }
        /// <summary>
        /// Releases nothing and only suppresses finalization, so the object can sit in a using
        /// block.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
