// Stand-in for Excel (Microsoft Excel's object model) written for this project, not Microsoft's
// interop assembly. Shows a number as Excel's Text does for the formats the add-in meets: General,
// "@", numeric masks such as "0.##", "0.00" or "#####", and date and time formats.

using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    internal static class NumberFormats
    {
        public static string Show(double number, string format)
        {
            if (format == null || format == "@" || string.Equals(format, "General", StringComparison.OrdinalIgnoreCase))
            {
                return General(number);
            }
            // Elapsed time such as [h] is shown as a clock time; other brackets (colours, locales) are dropped.
            format = Regex.Replace(format, @"\[([hms]+)\]", "$1", RegexOptions.IgnoreCase);
            if (IsDateFormat(format))
            {
                try
                {
                    return DateTime.FromOADate(number).ToString(ToDotNetDateFormat(format), CultureInfo.InvariantCulture);
                }
                catch (ArgumentException)
                {
                    return "########";
                }
            }
            string text = number.ToString(format, CultureInfo.InvariantCulture);
            // Excel keeps the decimal point of a mask like "0.##" when no decimals follow: 5 -> "5.".
            if (format.Contains(".") && !format.Contains(";") && format.IndexOfAny(new[] { 'E', 'e' }) < 0 && !text.Contains("."))
            {
                text += ".";
            }
            return text;
        }

        // Excel's General: whole numbers without decimals, others to 10 significant digits,
        // very large or very small ones in scientific notation.
        private static string General(double number)
        {
            double size = Math.Abs(number);
            if (number == 0)
            {
                return "0";
            }
            if (size >= 1e11 || size < 1e-9)
            {
                return number.ToString("0.#####E+00", CultureInfo.InvariantCulture);
            }
            if (number == Math.Floor(number))
            {
                return number.ToString("0", CultureInfo.InvariantCulture);
            }
            return number.ToString("G10", CultureInfo.InvariantCulture);
        }

        // A format showing a date or time holds y, m, d, h or s outside quotes, escapes and brackets.
        private static bool IsDateFormat(string format)
        {
            for (int i = 0; i < format.Length; i++)
            {
                char c = char.ToLowerInvariant(format[i]);
                if (c == '"')
                {
                    int end = format.IndexOf('"', i + 1);
                    i = end < 0 ? format.Length : end;
                }
                else if (c == '[')
                {
                    int end = format.IndexOf(']', i + 1);
                    i = end < 0 ? format.Length : end;
                }
                else if (c == '\\')
                {
                    i++;
                }
                else if ("ymdhs".IndexOf(c) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        // Excel's "m" is minutes right after an hour or right before seconds and months elsewhere;
        // its "h" is 24-hour unless the format has AM/PM.
        private static string ToDotNetDateFormat(string format)
        {
            bool twelveHour = format.IndexOf("AM/PM", StringComparison.OrdinalIgnoreCase) >= 0;
            var result = new StringBuilder();
            char previous = '\0';
            int i = 0;
            while (i < format.Length)
            {
                char c = format[i];
                char letter = char.ToLowerInvariant(c);
                if (string.Compare(format, i, "AM/PM", 0, 5, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    result.Append("tt");
                    i += 5;
                }
                else if (c == '"')
                {
                    int end = format.IndexOf('"', i + 1);
                    end = end < 0 ? format.Length : end;
                    result.Append('"').Append(format, i + 1, end - i - 1).Append('"');
                    i = end + 1;
                }
                else if (c == '[')
                {
                    int end = format.IndexOf(']', i + 1);
                    i = end < 0 ? format.Length : end + 1;
                }
                else if (c == '\\' && i + 1 < format.Length)
                {
                    result.Append('\\').Append(format[i + 1]);
                    i += 2;
                }
                else if ("ymdhs".IndexOf(letter) >= 0)
                {
                    int run = 1;
                    while (i + run < format.Length && char.ToLowerInvariant(format[i + run]) == letter)
                    {
                        run++;
                    }
                    switch (letter)
                    {
                        case 'y':
                            result.Append(run <= 2 ? "yy" : "yyyy");
                            break;
                        case 'd':
                            result.Append('d', Math.Min(run, 4));
                            break;
                        case 'h':
                            result.Append(twelveHour ? 'h' : 'H', Math.Min(run, 2));
                            break;
                        case 's':
                            result.Append('s', Math.Min(run, 2));
                            break;
                        default:
                            bool minutes = previous == 'h' || NextDateLetter(format, i + run) == 's';
                            result.Append(minutes ? 'm' : 'M', Math.Min(run, minutes ? 2 : 4));
                            break;
                    }
                    previous = letter;
                    i += run;
                }
                else
                {
                    result.Append('\\').Append(c);
                    i++;
                }
            }
            // A single letter would be read by .NET as a standard format.
            return result.Length == 1 ? "%" + result : result.ToString();
        }

        private static char NextDateLetter(string format, int start)
        {
            for (int i = start; i < format.Length; i++)
            {
                if (char.IsLetter(format[i]))
                {
                    return char.ToLowerInvariant(format[i]);
                }
            }
            return '\0';
        }
    }
}
