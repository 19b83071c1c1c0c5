using System;
using System.Collections.Generic;

using System.Reflection;

namespace Obmero
{
    /// <summary>
    /// Statyczna klasa przechowująca właściwości programu Obmero.
    /// </summary>
    public static class Props
    {
        /// <summary>
        /// Rok sezonu.
        /// </summary>
        public static int selectedYear = 0;
        /// <summary>
        /// Informacje o właścicielu licencji.
        /// </summary>
        public static List<string> lic;

        /// <summary>
        /// Wersja programu.
        /// </summary>
        public static string appVersion;
        /// <summary>
        /// Nazwa programu.
        /// </summary>
        public static string appName = "Obmero";
        /// <summary>
        /// The version comes from the entry assembly, so it reflects the started executable, not
        /// this library.
        /// </summary>
        static Props()
        {
            appVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
            // Licence details are filled in at type initialisation, so lic is never null once
            // Props is touched.
            LoadLic();
        }

        /// <summary>
        /// Wczytuje informacje o właścicielu licencji.
        /// </summary>
        private static void LoadLic()
        {
            lic = new List<string>();
            lic.Add("Jan Przykładowy");
            lic.Add("Przykładowa 1");
            lic.Add("00-000 Miasteczko");
            lic.Add("000 000 000");
            lic.Add("www.program-home.example");
            // The list always holds six entries; the last is an empty line.
            lic.Add("");
        }

    }
}
