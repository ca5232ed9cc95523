/*
 * Holds the client id, user name and password for a login; data-annotation validation fails when
 * any of the three is missing.
 */
using System.ComponentModel.DataAnnotations;
namespace ELMod.Authentication
{
    public class LoginModel
    {
        /// <summary>
        /// Required rejects null, empty and whitespace-only strings and reports the given message.
        /// </summary>
        [Required(ErrorMessage = "Client Id is required")]
        public string ClientId { get; set; }
        [Required(ErrorMessage = "User Name is required")]
        public string Username { get; set; }

        [Required(ErrorMessage = "Password is required")]
        public string Password { get; set; }

    }
}
