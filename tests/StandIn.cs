using System;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Tests
{
    static class StandIn
    {
        /// <summary>What the stand-in server holds (its GET /_state).</summary>
        public static string State()
        {
            using (var client = new WebClient())
                return client.DownloadString("http://127.0.0.1:5080/_state");
        }

        /// <summary>The records of one kind the stand-in server holds.</summary>
        public static JArray Held(string kind) => (JArray)JObject.Parse(State())[kind] ?? new JArray();

        /// <summary>A new empty folder, ending with a separator.</summary>
        public static string Folder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder + Path.DirectorySeparatorChar;
        }
    }
}
