/*
 * Defines plain data-contract records that carry machine details, attached devices, network
 * adapters, internet speed results and error entries between parts of the program. All types are
 * nested inside one holder class and contain only auto-properties, so no logic, validation or
 * shared state lives here. ConsolidatedDeviceInfoDTO bundles one device record with lists of
 * device and network records, so a whole snapshot can be sent as a single object. Producers fill
 * the properties, and a serializer reads the [DataMember] properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Selnerio.CISO.SysInfo.DTO
{
    /// <summary>
    /// Declared without an access modifier, so it is internal, and the public nested types inside
    /// it can be reached only from this assembly. It holds no members of its own and serves only as
    /// a grouping scope.
    /// </summary>
    class SysInfoDTO
    {
        /// <summary>
        /// Each property carries [DataMember] with no Name, so the property name becomes the
        /// serialized name. Renaming a property changes the wire format that the receiving side
        /// must match.
        /// </summary>
        [Serializable]
        [DataContract]
        public class UserDeviceInfoDTO
        {
            [DataMember]
            public string UserAccount { get; set; }
            /// <summary>
            /// Dates and other values here are plain strings, so no format is enforced. The
            /// producer chooses the text, and consumers must parse it themselves.
            /// </summary>
            [DataMember]
            public string EventDate { get; set; }
            [DataMember]
            public string HostName { get; set; }
            [DataMember]
            public string UserDomain { get; set; }
            [DataMember]
            public string ServiceTag { get; set; }
            [DataMember]
            public string MachineMake { get; set; }
            [DataMember]
            public string OSVersion { get; set; }
            [DataMember]
            public string SystemType { get; set; }
            [DataMember]
            public string RunAt { get; set; }
            [DataMember]
            public string MachineModel { get; set; }
            [DataMember]
            public string TotalMemory { get; set; }
            [DataMember]
            public string ProcessorId { get; set; }
            [DataMember]
            public string ProcessorName { get; set; }
            /// <summary>
            /// Nullable, so a count that was never read serializes as null and stays distinct from
            /// a real 0.
            /// </summary>
            [DataMember]
            public int? ProcessorCount { get; set; }
            [DataMember]
            public int? ProcessorSpeed { get; set; }
            [DataMember]
            public string BIOSSerialNumber { get; set; }
            [DataMember]
            public string BIOSName { get; set; }
            [DataMember]
            public string BIOSVersion { get; set; }
            [DataMember]
            public string BIOSMake { get; set; }
            [DataMember]
            public string UpTime { get; set; }
            [DataMember]
            public string VersionId { get; set; }
        }

        [Serializable]
        [DataContract]
        public class UserDeviceStatusDTO
        {
            [DataMember]
            public long DeviceInfoId { get; set; }
            [DataMember]
            public string DeviceId { get; set; }
            [DataMember]
            public string DeviceType { get; set; }
            /// <summary>
            /// A nullable bool gives three states: true, false, or null when availability was not
            /// determined.
            /// </summary>
            [DataMember]
            public bool? Availability { get; set; }
            [DataMember]
            public string AdapterId { get; set; }
            [DataMember]
            public string InstalledOn { get; set; }
            [DataMember]
            public string LastUpTime { get; set; }
            [DataMember]
            public string RunAt { get; set; }
            [DataMember]
            public string Description { get; set; }
        }

        [Serializable]
        [DataContract]
        public class UserNetworkStatusDTO
        {

            [DataMember]
            public long DeviceInfoId { get; set; }
            [DataMember]
            public string NetworkId { get; set; }
            [DataMember]
            public string NetworkInterface { get; set; }
            [DataMember]
            public string NetworkName { get; set; }
            [DataMember]
            public string ConnectionType { get; set; }
            [DataMember]
            public string ConnectionStatus { get; set; }
            [DataMember]
            public string IP4Address { get; set; }
            [DataMember]
            public string IP6Address { get; set; }
            [DataMember]
            public string Connectivity { get; set; }
            [DataMember]
            public string DomainType { get; set; }
            /// <summary>
            /// These bools are not nullable, so an unset flag becomes false and cannot be told
            /// apart from a false value that was actually checked.
            /// </summary>
            [DataMember]
            public bool IsConnected { get; set; }
            [DataMember]
            public bool IsConnectedToInternet { get; set; }
            [DataMember]
            public string CreatedTime { get; set; }
            [DataMember]
            public string ConnectedTime { get; set; }
            [DataMember]
            public string NetworkDescription { get; set; }
            [DataMember]
            public string ConnectionName { get; set; }
            [DataMember]
            public bool IsActive { get; set; }
            [DataMember]
            public string MACAddress { get; set; }
        }

        [Serializable]
        [DataContract]
        public class ConsolidatedDeviceInfoDTO
        {
            /// <summary>
            /// None of these members is initialized, so a new instance has a null DeviceInfo and
            /// null lists. Code that iterates DeviceStatus or NetworkStatus must handle null as
            /// well as empty.
            /// </summary>
            [DataMember]
            public UserDeviceInfoDTO DeviceInfo { get; set; }
            [DataMember]
            public List<UserDeviceStatusDTO> DeviceStatus { get; set; }
            [DataMember]
            public List<UserNetworkStatusDTO> NetworkStatus { get; set; }
        }

        [Serializable]
        [DataContract]
        public class InternetSpeedInfoDTO
        {
            [DataMember]
            public string HostName { get; set; }
            [DataMember]
            public string NTUserName { get; set; }
            [DataMember]
            public string ProviderName { get; set; }
            [DataMember]
            public string ProviderIP { get; set; }
            [DataMember]
            public string Sponsor { get; set; }
            [DataMember]
            public string Location { get; set; }
            [DataMember]
            public string Country { get; set; }
            [DataMember]
            public string Latitude { get; set; }
            [DataMember]
            public string Longitude { get; set; }
            [DataMember]
            public string Distance { get; set; }
            /// <summary>
            /// Numeric measurements are not nullable, so a record built without a test run reports
            /// 0 rather than an absent value.
            /// </summary>
            [DataMember]
            public int Latency { get; set; }
            [DataMember]
            public double DownloadSpeed { get; set; }
            [DataMember]
            public double UploadSpeed { get; set; }
            /// <summary>
            /// Unlike the string dates in the device types, this is a DateTime, and if it is never
            /// set it holds DateTime.MinValue.
            /// </summary>
            [DataMember]
            public DateTime StatusCheckTime { get; set; }
            [DataMember]
            public int RunDuration { get; set; }
        }

        [Serializable]
        [DataContract]
        public class ErrorLogs
        {
            [DataMember]
            public string EventDetails { get; set; }
            [DataMember]
            public string ErrorMessage { get; set; }
            /// <summary>
            /// If left unset, ErrorOn is DateTime.MinValue, and that value is serialized rather
            /// than omitted.
            /// </summary>
            [DataMember]
            public DateTime ErrorOn { get; set; }
            [DataMember]
            public string UserName { get; set; }
            [DataMember]
            public string HostName { get; set; }
        }
    }
}
