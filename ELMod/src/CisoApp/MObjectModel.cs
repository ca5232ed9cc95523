/*
 * One input row of the table1 list in AppConfigModel.
 */
namespace ELMod.CisoApp
{
    /// <summary>
    /// Holds string, integer and boolean fields, including three boolean flags: IsDateTime, IsArray
    /// and IsOthers; none has a default value set, so each flag starts false and each string starts
    /// null.
    /// </summary>
    public class MObjectModel
    {    
        public string MScope { get; set; }
        public string MQuery { get; set; }
        public string CProperty { get; set; } 
        public int MPropID { get; set; }
        public int MQueryID { get; set; }
        public string MProperty { get; set; }
        public int MDays { get; set; }
        public bool IsDateTime { get; set; }
        public bool IsArray { get; set; }
        public bool IsOthers { get; set; }
    }
}
