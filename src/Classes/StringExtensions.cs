using System;
using System.Text;

namespace TalneLor.Classes
{
    /// <summary>
    /// String helpers that .NET Framework lacks.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Replaces every occurrence of oldValue in text with newValue, finding them under the
        /// comparison given.
        /// </summary>
        public static string Replace(this string text, string oldValue, string newValue, StringComparison comparisonType)
        {
            StringBuilder sb = new StringBuilder();
            int start = 0;
            int index = text.IndexOf(oldValue, comparisonType);
            while (index > -1)
            {
                sb.Append(text, start, index - start).Append(newValue);
                start = index + oldValue.Length;
                index = text.IndexOf(oldValue, start, comparisonType);
            }
            sb.Append(text, start, text.Length - start);
            return sb.ToString();
        }
    }
}
