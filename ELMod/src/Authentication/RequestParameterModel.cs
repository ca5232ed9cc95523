/*
 * A single named string value, held as a name and value pair.
 */
namespace ELMod.Authentication
{
    public class RequestParameterModel
    {
        public string ParameterName { get; set; }
        public string ParameterValue { get; set; }
    }
}
