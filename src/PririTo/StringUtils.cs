/*
 * Formats large numbers with short-scale suffixes and checks strings against simple digit, phone
 * and email patterns.
 */
using UnityEngine;

namespace PririTo
{
    public static class StringUtils
    {
        private static string[] ShortScaleSymbol = { "K", "M", "B", "T", "q", "Q", "s", "S", "O", "N", "D" };

        /// <summary>
        /// Divides by 1000 until the value is under 1000, keeping the last remainder for one
        /// truncated decimal. For 1,234,567 the loop leaves 1 with remainder 234 after two
        /// divisions, giving "1.2M"; 1,050 gives "1.0K".
        /// </summary>
        public static string GetNumStr(this long num)
        {
            if (num < 1000)
            {
                return num.ToString();
            }
            else
            {
                long offset = 0;
                int sIdx = -1;
                while (num >= 1000)
                {
                    offset = num % 1000;
                    num /= 1000;
                    ++sIdx;
                }
                return num.ToString() + "." + offset.ToString("000").Substring(0, 1) + ShortScaleSymbol[sIdx];
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer, with halves going to the even neighbour,
        /// and throws outside the int range.
        /// </summary>
        public static string GetNumStr(float num)
        {
            return GetNumStr(System.Convert.ToInt32(num));
        }

        /// <summary>
        /// Every non-digit is removed before parsing, so "a1-2" gives 12 and any sign is lost;
        /// input without digits makes int.Parse throw.
        /// </summary>
        public static int GetIntNumber(string strInput)
        {
            return int.Parse(System.Text.RegularExpressions.Regex.Replace(strInput, "[^0-9]+", ""));
        }

        public static bool IsNumber(string strInput)
        {
            System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex(@"^[0-9]*$");
            if (rex.IsMatch(strInput))
            {
                return true;
            }
            return false;
        }

        public static bool IsPhoneNumber(string strInput)
        {
            // Matches exactly 11 or exactly 8 digits and nothing else.
            System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex(@"(^\d{11}$)|(^\d{8}$)");
            if (rex.IsMatch(strInput))
            {
                return true;
            }
            return false;
        }

        public static bool IsEmail(string strInput)
        {
            // Surrounding whitespace is allowed, and the last part after a dot must be 2 to 5 word
            // characters.
            System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
            if (rex.IsMatch(strInput))
            {
                return true;
            }
            return false;
        }
    }
}
