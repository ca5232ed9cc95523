/*
 * Pairs an integer key value with an integer count.
 */
namespace ELMod.LongKeyPress
{
    public class KeyExemptionModel
    {
      public int KeyEnum { get; set; }
      public int KeyCount {get; set;}
    }
}
