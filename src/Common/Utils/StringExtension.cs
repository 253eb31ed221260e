/*
 * String helpers that convert to SecureString, zero-pad runs of digits, and split a string into
 * fixed-length pieces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;

namespace MobileControls.Common.Utils
{
    public static class StringExtension
    {
        public static SecureString ToSecureString(this string plainString)
        {
            if (plainString == null)
                return null;

            var secureString = new SecureString();
            foreach (char c in plainString)
                secureString.AppendChar(c);

            return secureString;
        }

        public static String PadNumbers(string input)
        {
            if (input != null)
            {
                // Each run of digits is left-padded to ten characters, so "a7b123" becomes
                // "a0000000007b0000000123"; a run of ten or more digits stays unchanged.
                return Regex.Replace(input, "[0-9]+", match => match.Value.PadLeft(10, '0'));
            }
            else
            {
                return string.Empty;
            }
        }

        public static IEnumerable<string> Split(this string str, int n)
        {
            if (String.IsNullOrEmpty(str) || n < 1)
            {
                throw new ArgumentException();
            }

            // Yields Length / n pieces and drops a trailing remainder, so "abcde" with n 2 gives
            // "ab" and "cd".
            return Enumerable.Range(0, str.Length / n).Select(i => str.Substring(i * n, n));
        }
    }
}
