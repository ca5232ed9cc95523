/*
 * Holds one geolocation record for a user and computer: latitude and longitude kept as strings,
 * the run time and the app version.
 */
using System;

namespace ELMod.DTOGeoLocation
{
    public class DTOGLInfo
    {
        public string UserId { get; set; }
        public string UserAccount { get; set; }
        public string ComputerName { get; set; }
        public string ServiceTag { get; set; }
        /// <summary>
        /// Coordinates are text, so any numeric parsing or range check is left to the code that
        /// reads them.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public DateTime RunAt { get; set; }
        public string AppVersion { get; set; }
    }
}
