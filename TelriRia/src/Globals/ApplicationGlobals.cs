/*
 * Returns fixed identity values; the logger joins the company and product names into its registry
 * key and logs folder paths.
 */
using System;
using Microsoft.Win32;

namespace Globals
{
    public static class ApplicationGlobals
    {
        public static string getProductName() { return "Communicator"; }

        public static string getCompanyName() { return "CydeLin"; }

        public static string getVersionMajor() { return "22"; }

        public static string getVersionMinor() { return "7"; }

        /// <summary>
        /// Converting zero always yields false.
        /// </summary>
        public static bool getLyncIntegration() { return Convert.ToBoolean(0); }

    }

}
