/*
 * Shared helpers: a log-style timestamp and a Roman numeral table that is built once, when the
 * class is first initialised.
 */
using System;
using System.Text;

namespace MisaTix.Library
{
    public static class Util
    {
        /// <summary>
        /// Roman numerals for ranks and levels 0..30; index 0 is empty and never shown.
        /// </summary>
        public static readonly string[] NUMERALS = BuildNumerals(30);

        public static string Now
        {
            // Local 24-hour time with milliseconds, e.g. 14:05:09.123.
            get { return DateTime.Now.ToString("HH:mm:ss.fff"); }
        }

        private static string[] BuildNumerals(int max)
        {
            // Greedy, largest value first, with no L or XL, so output is standard only up to 39;
            // e.g. 29 takes X, X, then IX.
            int[] values = { 10, 9, 5, 4, 1 };
            string[] symbols = { "X", "IX", "V", "IV", "I" };
            // One slot per value 0..max, so the index is the number.
            string[] numerals = new string[max + 1];
            for (int n = 0; n <= max; n++)
            {
                StringBuilder sb = new StringBuilder();
                int rest = n;
                for (int i = 0; i < values.Length; i++)
                {
                    while (rest >= values[i])
                    {
                        sb.Append(symbols[i]);
                        rest -= values[i];
                    }
                }
                numerals[n] = sb.ToString();
            }
            return numerals;
        }
    }
}
