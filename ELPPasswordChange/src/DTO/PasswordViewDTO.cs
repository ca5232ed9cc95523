/*
 * Holds a password and reports validation errors to WPF through IDataErrorInfo; only a null or
 * empty Password produces a message.
 */
using System.ComponentModel;

namespace ELPPasswordChange.DTO
{
    class PasswordViewDTO : IDataErrorInfo
    {
        public string Password { get; set; }
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Password")
                {
                    if (string.IsNullOrEmpty(Password))
                    {
                        return "Password is required";
                    }
                }

                // Any other property name, or a non-empty Password, counts as valid and returns
                // null.
                return null;
            }
        }
        public string Error { get { return null; } }
    }
}
