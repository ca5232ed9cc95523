/*
 * Pairs the host and user details with two DataTables: one for registry results and one for
 * MObject results.
 */
using ELMod.PCInfo;
using System.Data;

namespace ELMod.CisoApp
{
    public class AppConfigOutputModel
    {
        public UserHostModel UserHostInfo { get; set; }
        public DataTable registryOutput { get; set; }
        public DataTable mObjectOutput { get; set; }
    }
}
