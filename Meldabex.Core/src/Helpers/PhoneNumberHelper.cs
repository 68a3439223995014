using System.Linq;
using System.Text.RegularExpressions;

namespace Meldabex.Core.Helpers
{
    /// <summary>
    /// Russian phone numbers: 11 digits starting with 7 or 8, as "+7 (912) 345-67-89",
    /// "89123456789" or "7 912 345 67 89". Spaces, brackets and dashes are allowed between digits.
    /// </summary>
    public static class PhoneNumberHelper
    {
        public static bool IsValid(string phone)
        {
            if (string.IsNullOrEmpty(phone) || !Regex.IsMatch(phone, @"^\+?[\d\s\-()]+$"))
                return false;

            var digits = Digits(phone);
            return digits.Length == 11 && (digits[0] == '7' || digits[0] == '8');
        }

        /// <summary>
        /// The number as "+7" and its last ten digits, e.g. "8 (912) 345-67-89" gives
        /// "+79123456789". Call it on a number that IsValid accepts.
        /// </summary>
        public static string FormatWithClean(string phone)
        {
            var digits = Digits(phone);
            return "+7" + digits.Substring(digits.Length - 10);
        }

        private static string Digits(string phone) => new string(phone.Where(char.IsDigit).ToArray());
    }
}
