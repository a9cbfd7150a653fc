/*
 * Small string helpers: case normalisation, a control-character check, and SafeFormat overloads.
 * Each overload substitutes a placeholder pattern for a missing or malformed format, logs a
 * FormatException, and still returns text built from the arguments.
 */
using System;
using BelsaNex.ClientFramework;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;


namespace MeltaTro.Utils
{
    public static class StringUtils
    {            
        /// <summary>
        /// Upper-cases the first character and lower-cases the rest, so "hELLO wORLD" becomes
        /// "Hello world".
        /// </summary>
        public static string FirstLetterUpperCase(this string str)
        {
            return Char.ToUpper(str[0]) + str.Substring(1).ToLower();
        }

        public static bool ContainsControlCharacters(string text)
        {
            // Stops at the first character Char.IsControl accepts, such as a tab or newline.
            for (int i = 0; i < text.Length; ++i)
            {
                char c = text[i];
                if (Char.IsControl(c))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A null or empty format is replaced before formatting, so only a malformed pattern such
        /// as "{1}" with one argument reaches the catch.
        /// </summary>
        public static string SafeFormat(string format, object param)
        {
            if (String.IsNullOrEmpty(format))
            {
                format = "BAD_FORMAT {0}";
                LogUtils.LogException(new FormatException("No format given"));
            }
            try
            {
                return String.Format(format, param);
            }
            catch (FormatException fe)
            {
                // this also means an ordinary listener for thrown exceptions will not find our exception!
                LogUtils.LogException(new FormatException("Invalid format [" + format + "]", fe));
                // The placeholder pattern keeps the argument visible in the output, so the bad
                // format shows up in the text as well as in the log.
                format = "BAD_FORMAT {0}";
                return String.Format(format, param);
            }
        }

        public static string SafeFormat(string format, object param1, object param2)
        {
            if (String.IsNullOrEmpty(format))
            {
                format = "BAD_FORMAT {0} {1}";
                LogUtils.LogException(new FormatException("No format given"));
            }
            try
            {
                return String.Format(format, param1, param2);
            }
            catch (FormatException fe)
            {
                // this also means an ordinary listener for thrown exceptions will not find our exception!
                LogUtils.LogException(new FormatException("Invalid format [" + format + "]", fe));
                format = "BAD_FORMAT {0} {1}";
                return String.Format(format, param1, param2);
            }
        }

        /// <summary>
        /// Only the first two arguments appear in the fallback text, because the placeholder
        /// pattern references only {0} and {1}.
        /// </summary>
        public static string SafeFormat(string format, params object[] paramList)
        {
            if (String.IsNullOrEmpty(format))
            {
                format = "BAD_FORMAT {0} {1}";
                LogUtils.LogException(new FormatException("No format given"));
            }
            try
            {
                return String.Format(format, paramList);
            }
            catch (FormatException fe)
            {
                // this also means an ordinary listener for thrown exceptions will not find our exception!
                LogUtils.LogException(new FormatException("Invalid format [" + format + "]", fe));
                format = "BAD_FORMAT {0} {1}";
                return String.Format(format, paramList);
            }
        }
    }
}
