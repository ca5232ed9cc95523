using ELBL.DB;
using ELMod.Authentication;
using System;
using System.Collections.Generic;

namespace OtherSvcEL.DB
{
    class Token
    {
        private static readonly List<TokenInfoModel> tokens = new List<TokenInfoModel>();

        /// <summary>
        /// The service's identity token, fetched again when it is missing or expired.
        /// </summary>
        internal static string ReviewToken(string serviceName)
        {
            lock (tokens)
            {
                TokenInfoModel token = tokens.Find(t => t.ServiceName == serviceName);
                if (token == null || token.TokenExpire <= DateTime.Now)
                {
                    ResponseTokenModel response = TokenInfo.GetIdentityToken(serviceName);
                    if (response == null || string.IsNullOrEmpty(response.Token))
                        return string.Empty;
                    tokens.RemoveAll(t => t.ServiceName == serviceName);
                    token = new TokenInfoModel { ServiceName = serviceName, Token = response.Token, TokenExpire = response.Expiry.ToLocalTime() };
                    tokens.Add(token);
                }
                return token.Token;
            }
        }
    }
}
