/*
 * Holds two lists of input rows: registry entries in table and MObjectModel entries in table1.
 */
using System.Collections.Generic;

namespace ELMod.CisoApp
{
    public class AppConfigModel
    {
        public List<RegistryModel> table { get; set; }
        public List<MObjectModel> table1 { get; set; }
    }
}
