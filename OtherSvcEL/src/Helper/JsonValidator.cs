/*
 * Reports whether a string deserializes as type T with Json.NET, treating any exception as
 * invalid.
 */
using Newtonsoft.Json;
using System;

namespace OtherSvcEL.Helper
{
    class JsonValidator
    {
        private static bool IsValidJson<T>(string data)
        {
            bool isValid = true;
            try
            {
                JsonConvert.DeserializeObject(data, typeof(T));
            }
            catch (Exception)
            {
                isValid = false;
            }
            return isValid;
        }
    }
}
