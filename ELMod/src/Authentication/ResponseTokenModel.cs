/*
 * A token string with its expiry, given both as a DateTime and as a count of seconds.
 */
using System;

namespace ELMod.Authentication
{
    public class ResponseTokenModel
    {
        public string Token { get; set; }
        public DateTime Expiry { get; set; }

        public int ExpiryInSeconds { get; set; }
    }
}
