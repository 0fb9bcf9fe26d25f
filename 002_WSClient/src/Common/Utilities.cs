/*
 * Shared helpers: regex validators for passwords, emails, numbers, names, mixed text and document
 * numbers, plus date, number and random-digit conversions, JSON dumping and removal of characters
 * that XML 1.0 forbids. Every regex helper throws on a null argument.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Security.Cryptography;

namespace WSClient.Common
{
    public class Utilities
    {
        public static string Dump(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static bool IsValidPassword(string password)
        {
            // Needs 8 or more characters with an upper-case letter, a lower-case letter, a digit
            // and one of .#?!@$%^&*-. For example, 'Abcdef1!' passes and 'abcdef1!' fails. The
            // Contains helpers below check these rules one at a time.
            Regex regex = new Regex(@"^(?=.*?[A-Z])(?=.*?[a-z])(?=.*?[0-9])(?=.*?[.#?!@$%^&*-]).{8,}$");
            return regex.Match(password).Success;
        }

        public static bool IsValidEmail(string email)
        {
            Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");
            return regex.Match(email).Success;
        }

        public static bool IsNumber(string number)
        {
            Regex regex = new Regex(@"^\d+$");
            return regex.Match(number).Success;
        }

        public static bool IsText(string text)
        {
            // Accepts only letters (including á, é, í, ó, ú and ñ, in any case) and whitespace,
            // with no character three times in a row. 'Anna' passes, 'Annna' fails, and an empty
            // string fails.
            Regex regex = new Regex(@"^(?!.*([a-záéíóúñ\s])\1{2})[a-záéíóúñ\s]+$", RegexOptions.IgnoreCase);
            return regex.Match(text).Success;
        }

        public static bool IsLettersAndNumbers(string text)
        {
            // Uses * so an empty string passes.
            Regex regex = new Regex(@"^[a-z0-9áéíóúñ\s]*$", RegexOptions.IgnoreCase);
            return regex.Match(text).Success;
        }

        public static bool IsDocument(string text)
        {
            // Digits only, not starting with 0 and with no digit six times in a row: '100000'
            // passes, '1000000' fails.
            Regex regex = new Regex(@"^(?!.*([\d])\1{5})(?!(0))[\d]+$");
            return regex.Match(text).Success;
        }

        public static string DateFormat(DateTime date)
        {
            return string.Format("{0:yyyy-MM-dd}", date);
        }

        public static DateTime ParseDate(string dateString)
        {
            if (dateString == null || dateString == "")
                return DateTime.MinValue;
            return DateTimeOffset.Parse(dateString).Date;
        }

        public static long Savelong(string number)
        {
            long longvalue;

            if (number != null && long.TryParse(number, out longvalue))
                return longvalue;

            // Returned for null, non-numeric or out-of-range input; for example, '12' gives 12
            // while 'abc' gives long.MinValue.
            return long.MinValue;
        }

        public static string RandomDigits(int length)
        {
            string s = string.Empty;
            using (var random = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < length; i++)
                {
                    random.GetBytes(buffer);
                    // Each digit comes from four fresh cryptographic random bytes taken modulo 10;
                    // a length of 0 or less returns an empty string.
                    s += (BitConverter.ToUInt32(buffer, 0) % 10).ToString();
                }
            }
            return s;
        }

        public static bool ContainsMinimumEight(string word)
        {
            Regex regex = new Regex(@".{8,}");
            return regex.Match(word).Success;
        }


        public static bool ContainsLowerCase(string word)
        {
            Regex regex = new Regex(@"(?=.*?[a-z])");
            return regex.Match(word).Success;
        }

        public static bool ContainsNumber(string word)
        {
            Regex regex = new Regex(@"(?=.*?[0-9])");
            return regex.Match(word).Success;
        }

        public static bool ContainsUpperCase(string word)
        {
            Regex regex = new Regex(@"(?=.*?[A-Z])");
            return regex.Match(word).Success;
        }

        public static bool ContainsSpecialCharacter(string word)
        {
            Regex regex = new Regex(@"(?=.*?[.#?!@$%^&*-])");
            return regex.Match(word).Success;
        }

        public static double ConvertDouble(string number)
        {
            // The fixed es-MX culture makes the parse independent of the device locale; a null
            // string gives 0.
            return Convert.ToDouble(number, new CultureInfo("es-MX"));

        }

        public static string CleanInvalidXmlChars(string text)
        {
            // Removes lone high or low surrogates and any character outside tab, LF, CR,
            // U+0020–U+D7FF and U+E000–U+FFFD. The surrogate range stays in the allowed class so
            // valid pairs survive; for example, 'a' + U+0001 + 'b' gives 'ab'.
            string re = @"[\uD800-\uDBFF](?![\uDC00-\uDFFF])|(?<![\uD800-\uDBFF])[\uDC00-\uDFFF]|[^\x09\x0A\x0D\x20-\uD7FF\uE000-\uFFFD\uD800-\uDFFF]";
            return Regex.Replace(text, re, "");
        }
    }
}
