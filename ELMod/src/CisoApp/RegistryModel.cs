/*
 * One registry input row for an AppID, given as hive, path, key and value.
 */
namespace ELMod.CisoApp
{
    public class RegistryModel
    {
        public int AppID { get; set; }
        public string RegistryHive { get; set; }
        public string RegPath { get; set; }
        public string RegKey { get; set; }
        public string RegValue { get; set; }
        /// <summary>
        /// Starts as false unless set; the strings start as null.
        /// </summary>
        public bool IsEdit { get; set; } = false;
    }
}
