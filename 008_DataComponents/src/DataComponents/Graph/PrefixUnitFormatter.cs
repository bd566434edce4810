using System;

namespace DataComponents.Graph
{
    /** Formats numbers for axis labels with an SI prefix, e.g. 1500 as "1.5k".*/
    public static class PrefixUnitFormatter
    {
        private static readonly string[] prefixes = { "f", "p", "n", "µ", "m", "", "k", "M", "G", "T" };

        /** Formats a value with the SI prefix that leaves 1 to 999 before the point.
         * @param value The value to format.
         * @param unit The unit written after the prefix, may be empty.
         * @param digits The number of significant digits.
         * @return The formatted text.*/
        public static string format(double value, string unit, int digits)
        {
            if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
                return value + unit;
            // Index 5 is the prefix-less range; each step is a factor of 1000.
            int index = (int)Math.Floor(Math.Log10(Math.Abs(value)) / 3) + 5;
            index = Math.Max(0, Math.Min(prefixes.Length - 1, index));
            double scaled = value / Math.Pow(1000, index - 5);
            return scaled.ToString("G" + digits) + prefixes[index] + unit;
        }
    }
}
