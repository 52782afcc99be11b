using Microsoft.Win32;

namespace OutlookPresenceGw
{
    /// <summary>
    /// Registration of a class as a COM local server: HKEY_CLASSES_ROOT\CLSID\{guid}\LocalServer32
    /// holds, as its default value, the path of the executable that serves the class.
    /// </summary>
    internal static class BTBCCOMHelper
    {
        public static void RegasmRegisterLocalServer(System.Type t)
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("CLSID\\" + t.GUID.ToString("B") + "\\LocalServer32"))
            {
                key.SetValue("", t.Assembly.Location, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Removing a registration that is not there is not an error.
        /// </summary>
        public static void RegasmUnregisterLocalServer(System.Type t)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID\\" + t.GUID.ToString("B"), true))
            {
                if (key != null)
                {
                    key.DeleteSubKeyTree("LocalServer32", false);
                }
            }
        }
    }
}
