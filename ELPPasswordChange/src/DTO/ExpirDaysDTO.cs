/*
 * Result of DServices.IsPasswordExpired: the remaining days and the flags that decide whether the
 * password reminder is shown, required or can be skipped.
 */
namespace ELPPasswordChange.DTO
{
    class ExpirDaysDTO
    {
        public int Days { get; set; }
        public bool IsMandate { get; set; }
        public bool IsWeekEnd { get; set; }
        public bool IsVisible { get; set; }
        public bool IsExit { get; set; }
        /// <summary>
        /// Holds text: empty when the check completed, otherwise an error message.
        /// </summary>
        public string IsError { get; set; }
    }
}
