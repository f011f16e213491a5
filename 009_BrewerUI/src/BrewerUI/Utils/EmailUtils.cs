/*
 * The check of an e-mail address that the feedback forms make before sending.
 */
using System;
using System.Net.Mail;

namespace BrewerUI.Utils
{
    public static class EmailUtils
    {
        /// <summary>
        /// True for a single address of the form name@domain, nothing before or after it.
        /// </summary>
        public static bool IsValidEmail(string Email)
        {
            if (string.IsNullOrWhiteSpace(Email)) return false;
            try
            {
                var Address = new MailAddress(Email);
                return Address.Address == Email.Trim() && Address.Host.Contains(".");
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
