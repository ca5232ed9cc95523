/*
 * Holds a single byte array in a settable property, with no logic of its own.
 */
namespace Selnerio.CISO.SysInfo.DB
{
    /// <summary>
    /// With no access modifier this class is internal to its assembly, unlike the public models.
    /// </summary>
    class BinaryDataDTO
    {
        public byte[] BinaryData { get; set; }
    }
}
