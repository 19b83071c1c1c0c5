using System;

namespace Obmero
{
    public static class Filtering
    {
        /// <summary>
        /// Every line break becomes Environment.NewLine, because XML loading leaves bare "\n".
        /// </summary>
        public static string CheckNewLinesChars(string s)
        {
            return s.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", Environment.NewLine);
        }

        /// <summary>
        /// Numbers are saved with a dot and parsed in the Polish culture, which uses a comma.
        /// </summary>
        public static string DotsToCommas(string s)
        {
            return s.Replace('.', ',');
        }
    }
}
