using System;
using System.Runtime.Serialization;

namespace SelneRio.ServerApi.Model
{
    /// <summary>
    /// One application's usage summed over a consolidation period; the queue carries whole
    /// app-usage records.
    /// </summary>
    [DataContract]
    [Serializable]
    public class ConsolidatedAppWatcherDTO : AppWatcherDTO
    {
    }
}
