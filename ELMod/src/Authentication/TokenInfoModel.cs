/*
 * Pairs a service name with its token and the token's expiry time.
 */
using System;

namespace ELMod.Authentication
{
    public class TokenInfoModel
    {
        public string ServiceName { get; set; }
        public string Token { get; set; }   
        public DateTime TokenExpire { get; set; }

    }
}
