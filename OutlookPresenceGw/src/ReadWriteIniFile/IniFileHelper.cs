/*
 * Reads single values from INI files through the Win32 GetPrivateProfileString call.
 */
using System.Text;
using System.Runtime.InteropServices;
using AllaTro;

namespace ReadWriteIniFile
{
    public static class IniFileHelper
    {
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section,
       string key, string defaultValue,
       StringBuilder value, int size, string filePath);

        /// <summary>
        /// Buffer size in characters, shared by every ReadValue call. Values longer than capacity -
        /// 1 characters come back truncated.
        /// </summary>
        public static int capacity = 512;

        public static string ReadValue(string section, string key, string filePath, string defaultValue = "")
        {
            StringBuilder strRes = new StringBuilder(capacity);
            // The count the API returns is ignored. When the section or key is absent, the buffer
            // receives defaultValue.
            GetPrivateProfileString(section, key, defaultValue, strRes, strRes.Capacity, filePath);
            return strRes.ToString();
        }
    }

}
