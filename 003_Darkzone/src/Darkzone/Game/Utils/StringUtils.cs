/*
 * String helpers: capitalizing a word, detecting control characters, and string.Format wrappers
 * that log a FormatException and retry with a "BAD_FORMAT" pattern when the given format is empty
 * or rejected.
 */
using System;

namespace Darkzone.Game.Utils
{
    public static class StringUtils
    {
        // Capitalizes the first letter in a string
        public static string FirstLetterUpperCase(string str)
        {
            // Uppercases the first character and lowercases the rest, so "hELLO" becomes "Hello";
            // str must contain at least one character.
            return char.ToUpper(str[0]) + str.Substring(1).ToLower();
        }
        /// <summary>
        /// True as soon as any character counts as a control character under char.IsControl, such
        /// as a tab or newline.
        /// </summary>
        public static bool ContainsControlCharacters(string text)
        {
            for (int i = 0; i < text.Length; ++i)
            {
                char ch = text[i];
                if (char.IsControl(ch))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// An empty or null format is logged and replaced before formatting. If string.Format
        /// throws, for example on "{1}" with a single argument, the bad format is logged with the
        /// original exception as its inner exception. The call is then repeated with the
        /// placeholder pattern, which prints the argument after "BAD_FORMAT".
        /// </summary>
        public static string SafeFormat(string format, object param)
        {
            if (string.IsNullOrEmpty(format))
            {
                format = "BAD_FORMAT {0}";
                LogUtils.LogException(new FormatException("No format given"));
            }
            try
            {
                return string.Format(format, param);
            }
            catch (FormatException fe)
            {
                LogUtils.LogException(new FormatException("Invalid format [" + format + "]", fe));
                format = "BAD_FORMAT {0}";
                return string.Format(format, param);
            }
        }

        /// <summary>
        /// Same fallback as the single-argument version, using a pattern with a slot for each of
        /// the two arguments.
        /// </summary>
        public static string SafeFormat(
            string format,
            object param1,
            object param2)
        {
            if (string.IsNullOrEmpty(format))
            {
                format = "BAD_FORMAT {0} {1}";
                LogUtils.LogException(new FormatException("No format given"));
            }
            try
            {
                return string.Format(format, param1, param2);
            }
            catch (FormatException fe)
            {
                LogUtils.LogException(new FormatException("Invalid format [" + format + "]", fe));
                format = "BAD_FORMAT {0} {1}";
                return string.Format(format, param1, param2);
            }
        }

        /// <summary>
        /// The placeholder pattern here has exactly two slots, {0} and {1}, whatever the length of
        /// paramList.
        /// </summary>
        public static string SafeFormat(string format, params object[] paramList)
        {
            if (string.IsNullOrEmpty(format))
            {
                format = "BAD_FORMAT {0} {1}";
                LogUtils.LogException(new FormatException("No format given"));
            }
            try
            {
                return string.Format(format, paramList);
            }
            catch (FormatException fe)
            {
                LogUtils.LogException(new FormatException("Invalid format [" + format + "]", fe));
                format = "BAD_FORMAT {0} {1}";
                return string.Format(format, paramList);
            }
        }
    }
}
