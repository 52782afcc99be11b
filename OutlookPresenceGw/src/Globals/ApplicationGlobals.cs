/*
 * Returns fixed product, company and version values; Log uses the company and product names to
 * build its settings and logs folder paths.
 */
namespace Globals
{
    using System;

    public static class ApplicationGlobals
    {
        public static string getProductName()
        {
            return "COMMaffaires";
        }

        public static string getCompanyName()
        {
            return "Syvaza";
        }

        public static string getVersionMajor()
        {
            return "22";
        }

        public static string getVersionMinor()
        {
            return "9";
        }

        public static bool getLyncIntegration()
        {
            // Converting "0" to an integer and then to a boolean always yields false.
            return Convert.ToBoolean(Convert.ToInt32("0"));
        }
    }
}
