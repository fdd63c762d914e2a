/*
 * String helpers that shorten a name to its first letter, check the shape of an e-mail address and
 * test for blank text.
 */
using System.Text.RegularExpressions;

namespace Basket2.Modules.Utils
{
    public static class StringsUtils
    {
        public static string firstLetter(string str, string append)
        {
            // Only strings of two or more characters are shortened: ("Martin", ".") gives "M.".
            // Null, empty and one-character strings come back unchanged, without append.
            if (!string.IsNullOrEmpty(str) && str.Length > 1)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append(str[0]);
                builder.Append(append);
                return builder.ToString();
            }
            else
            {
                return str;
            }
        }

        public static bool IsValidEmail(string strIn)
        {
            if (string.IsNullOrEmpty(strIn))
            {
                return false;
            }

            return Regex.IsMatch(
                strIn,
                @"^(?("")(""[^""]+?""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$",
                RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// True for null, empty or whitespace-only text.
        /// </summary>
        public static bool IsBlank(string value)
        {
            return string.IsNullOrEmpty(value) || value.Trim() == string.Empty;
        }
    }
}
