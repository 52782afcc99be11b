using System;
using System.IO;
using System.Text;
using System.Threading;
using static Globals.ApplicationGlobals;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;
using System.Security.Permissions;

namespace AllaTro
{
    public enum BTBCOLLogLevel
    {
        BTBCOL_NOLOG = 0,
        BTBCOL_ERROR = 1,
        BTBCOL_WARNING = 2,
        BTBCOL_INFO = 3,
        BTBCOL_DEBUG = 4,
        BTBCOL_TRACE = 5
    };

    /// <summary>
    /// MELMEFEN Logger Class
    /// Default Implementation: Writes log messages to given file
    /// Thread Safe
    /// </summary>

    public class Log
    {
        /// <summary>
        /// To get the instance of this class
        /// </summary>
        /// <returns>The singleton instance of logger</returns>
        public static Log getLoggerInstance()
        {
            lock (newInstanceCreationLock)
            {
                if (m_allaTro == null)
                {
                    m_allaTro = new Log();
                }
                return m_allaTro;
            }
        }

        /// <summary>
        /// getLoggerInstance()
        /// Allows only one thread to enter newInstanceCreationLock to get new logger instance atomically.
        /// </summary>
        static object newInstanceCreationLock = new object();

        /// <summary>
        /// Write log message with specific identifier
        /// </summary>
        /// <param level"BTBCOLLogLevel">The current log level of the message. If the CurrentDebugLevel is not set to at least equal to level, the message is suppressed.</param>
        /// <param className"string">The name of the class in which the message will be printed</param>
        /// <param methodName"string">The name of the method in which the message will be printed</param>
        /// <param msg"string">The message to be printed</param>

        public void logMsg(BTBCOLLogLevel level, string className, string methodName, string msg)
        {
            // Messages above the current level are dropped before taking the lock, so filtered
            // calls cost no file or cache work. With the level at BTBCOL_NOLOG (0) every level
            // from ERROR up is dropped.
            if (level > m_CurrentDebugLevel || (int)level > DEBUG_MAX_LEVEL)
                return;

            // The lock is static, so every thread writing through the single instance shares one
            // cache and one file.
            lock(tmpFileLock)
            {
                string sFmtMessage = formatLogMessage(msg, className, methodName);
                // Each line gets a timestamp, the managed thread id and a level prefix, e.g.
                // "2024-01-05 09:03:11,042: [7]: INFO: Log::InitLogFile: text". The prefix array
                // is indexed by level, so a level above 5 would throw; the DEBUG_MAX_LEVEL check
                // above prevents that.
                sFmtMessage = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff: ") + "[" + Thread.CurrentThread.ManagedThreadId.ToString() + "]: " + m_debugInfo[(int)level] + sFmtMessage;               
                // Each entry ends with a line break; a flush writes the cache as it is.
                m_logCacheString += sFmtMessage + Environment.NewLine;

                // The cache is flushed once it passes 51200 characters, or on every message when
                // caching is disabled. Messages still cached when the process ends are not written
                // by this method.
                if (m_logCacheString.Length > LOGCACHE_SIZE || m_bDisableLogCache == true)
                {
                    WriteAllCacheToFile();
                }
            }           
        }

        /// <summary>
        /// Categorize Log message based on class, method names.
        /// </summary>
        /// <param msg"string">The message to be printed in log file.</param>
        /// <param className"string">Name of the class to which the message belongs to.</param>
        /// <param methodName"string">Name of the method to which the message belongs to.</param>
        /// <returns>The formatted string </returns>

        private string formatLogMessage(string msg, string className, string methodName)
        {
            // Parts are joined as "Class::Method: msg"; an empty part is left out together with
            // its separator. A null argument throws on Length.
            string sFmttedString = "";
            if (className.Length > 0)
            {
                sFmttedString = sFmttedString + className + "::";
            }
            if (methodName.Length > 0 )
            {
                sFmttedString += methodName;
            }
            if (msg.Length > 0)
            {
                sFmttedString = sFmttedString + ": " + msg;
            }

            return sFmttedString;
        }

        /// <summary>
        /// Write All Log Message to File
        /// </summary>

        public void WriteAllCacheToFile()
        {
            StreamWriter sw;

            // No date header is requested for ordinary flushes; a header is written only when the
            // file has just rolled over.
            sw = createtracefile(false);
            if (sw != null)
            {
                sw.Write(m_logCacheString);
                // The cache is cleared only after a successful open; when logging is off (no
                // writer returned) the text stays cached and keeps growing.
                m_logCacheString = "";
                sw.Close();
            }
        }

        /// <summary>
        /// Clear the log file and start new log not affecting any current level of logging
        /// </summary>

        public void ClearAllLogs()
        {
            // Under tmpFileLock, so it cannot overlap a message or flush from another thread.
            lock (tmpFileLock)
            {
                File.WriteAllText(m_logFilePath, string.Empty);
                File.Delete(m_oldLogFilePath);
                m_logCacheString = "";
            }
        }

        /// <summary>
        /// Initialize Log File
        /// If log file size exceeds 10 MB, rename the current log file with pid concatenated with date and create new file.
        /// </summary>
        /// <param addDate"bool">Flag to indicate whether to add date of logging to file. In case log file rotates, failes to create a file then date of logging will be added.</param>

        private StreamWriter createtracefile(bool addDate)
        {
            // At NOLOG no file is opened or created, and the caller gets null.
            if (m_CurrentDebugLevel == BTBCOLLogLevel.BTBCOL_NOLOG)
                return null;

            FileStream fs = new FileStream(m_logFilePath, FileMode.Append);
            if (fs == null)
                return null;
            bool rolled = false;
            // FileMode.Append already places the stream at the end; Length is the current file
            // size in bytes.
            fs.Seek(0, SeekOrigin.End);
            long currentSize = fs.Length;
            // Rollover at 10 MB (10 * 1024 * 1024 = 10485760 bytes): the single ".1" archive is
            // replaced, so at most about 20 MB is kept on disk.
            if (currentSize >= maxFileSize)
            {
                // The stream must be closed before File.Move, otherwise the file is still open and
                // the move fails.
                fs.Close();
                // Delete old log file and move current log file
                File.Delete(m_oldLogFilePath);
                File.Move(m_logFilePath, m_oldLogFilePath);

                // Open log file
                fs = new FileStream(m_logFilePath, FileMode.Append );
                if (fs == null)
                    return null;
                fs.Seek(0, SeekOrigin.End);
                currentSize = fs.Length;
                rolled = true;
            }
            StreamWriter finalOutput = new StreamWriter(fs);

            if (rolled || addDate)
            {
                // The header starts on a new line only when the file already holds text.
                if (currentSize > 0)
                {
                    finalOutput.Write ("\n");
                }
                string date_str = "************* Logging date:" + DateTime.Now.ToString("MM:dd:yyyy") + " *************\n";
                date_str = date_str + "\n";
                // The return value of this call is not used; StreamWriter applies its own
                // encoding.
                Encoding.UTF8.GetBytes(date_str);
                finalOutput.Write (date_str);
            }
            return finalOutput;
         }

        public void InitLogFile(string logFileName, string parentProcessName)
        {
          
            m_logFileName = logFileName;
            m_parentProcessName = parentProcessName;
            m_logCacheString = ""; // Remove any cache left due to recreation of log object.
            string sCompanyName = getCompanyName();
            string sProductName = getProductName();
            string msg = String.Empty;
            try
            {               
                // The registry path is built from the fixed company and product names under
                // HKEY_CURRENT_USER.
                m_addinRegRoot = @"HKEY_CURRENT_USER\Software\" + sCompanyName + "\\" + sProductName + @"\OutlookPlugin";

                string path = m_addinRegRoot;

                // Registry.GetValue returns null when the key does not exist and the default (-1)
                // when only the value is missing. The cast below throws if the value is not a
                // DWORD, and the exception leads to the temp-folder fallback.
                if (Registry.GetValue(path, "LoggingLevel", -1) != null)
                {
                    int iPersistentValue = (int)Registry.GetValue(path, "LoggingLevel", -1);
                    if (iPersistentValue != -1)
                    {
                        m_CurrentDebugLevel = (BTBCOLLogLevel)iPersistentValue;
                    }
                    else
                    {
                        m_CurrentDebugLevel = BTBCOLLogLevel.BTBCOL_INFO;
                    }

                    // If DisableCache is absent, the field keeps its current value, which starts
                    // as true (no caching).
                    int iDisableCacheValue = (int)Registry.GetValue(path, "DisableCache", -1);
                    if (iDisableCacheValue != -1)
                    {
                        if (iDisableCacheValue == 1)
                        {
                            m_bDisableLogCache = true;
                        }
                        else
                        {
                            m_bDisableLogCache = false;
                        }
                    }

                    msg = "Found logging values: \"" + m_CurrentDebugLevel + "\" and \"" + m_bDisableLogCache + "\"";
                }
                else
                {                    
                    msg = "Could not read \"" + m_addinRegRoot + "\"";                   
                    m_CurrentDebugLevel = BTBCOLLogLevel.BTBCOL_INFO;
                }              
              
                string logsFolderPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + sCompanyName + "\\" + sProductName + "\\logs");

                if (!Directory.Exists(logsFolderPath))
                {
                    Directory.CreateDirectory(logsFolderPath);
                }


            
                // The live file is the given name; the archive is the same name with ".1"
                // appended.
                m_logFilePath = Path.Combine(logsFolderPath + "\\" + m_logFileName);
                m_oldLogFilePath = Path.Combine(logsFolderPath + "\\" + m_logFileName + ".1");
                StreamWriter outfp;
                // Passing true writes a date header even when the file does not roll, marking
                // where this session starts.
                outfp = createtracefile(true);
                if (outfp != null)
                {
                    outfp.Close();
                }

                // Caching is forced off for this one message so the init line reaches disk at
                // once, then the configured setting is restored.
                bool disableCache = m_bDisableLogCache;
                m_bDisableLogCache = true;
                logMsg(BTBCOLLogLevel.BTBCOL_INFO, GetType().Name, MethodBase.GetCurrentMethod().Name, msg);
                m_bDisableLogCache = disableCache;

            }
            catch(Exception ex)
            {
                // Any failure above (registry, folder or file access) lands here. Writing to the
                // event log can itself throw if the source is not registered; the fallback below
                // runs all the same.
                try
                {
                    using (EventLog eventLog = new EventLog("Application"))
                    {
                        eventLog.Source = m_parentProcessName;
                        eventLog.WriteEntry("Initializing/creating log file failed and now log file will be created in $TEMP/MELMEFEN_Outlook_Plugin folder", EventLogEntryType.Warning);
                    }
                }
                catch (Exception)
                {
                }
                // The fallback path does not re-read the registry; the levels already set before
                // the failure stay in effect.
                string logsFolderPath = Path.GetTempPath() + "\\MELMEFEN_Outlook_Plugin";

                if (!Directory.Exists(logsFolderPath))
                {
                    Directory.CreateDirectory(logsFolderPath);
                }

                m_logFilePath = Path.Combine(logsFolderPath + "\\" + m_logFileName);
                m_oldLogFilePath = Path.Combine(logsFolderPath + "\\" + m_logFileName + ".1");
                StreamWriter outfp;
                outfp = createtracefile(true);
                if (outfp != null)
                {
                    outfp.Close();
                }
            }
           
        }

        /// <summary>
        /// Advanced logging takes precedence: while it is on, switching basic logging changes only
        /// the flag, not the level. Turning advanced off falls back to INFO or NOLOG depending on
        /// the basic flag. Values other than "true" count as off.
        /// </summary>
        public void handleApplicationLoggingSetting(String key, String value)
        {
            if (key == "EnableAdvancedLogging")
            {
                if (value == "true")
                {
                    m_AdvancedLoggingOn = true;
                    m_CurrentDebugLevel = BTBCOLLogLevel.BTBCOL_TRACE;
                }
                else
                {
                    m_CurrentDebugLevel = (m_BasicLoggingOn) ? BTBCOLLogLevel.BTBCOL_INFO : BTBCOLLogLevel.BTBCOL_NOLOG;
                    m_AdvancedLoggingOn = false;
                }
            }
            else if (key == "EnableBasicLogging")
            {
                if (value == "true")
                {
                    if (!m_AdvancedLoggingOn)
                    {
                        m_CurrentDebugLevel = BTBCOLLogLevel.BTBCOL_INFO;
                    }
                    m_BasicLoggingOn = true;
                }
                else
                {
                    if (!m_AdvancedLoggingOn)
                    {
                        m_CurrentDebugLevel = BTBCOLLogLevel.BTBCOL_NOLOG;
                    }
                    m_BasicLoggingOn = false;
                }
            }
        }
        public Boolean m_AdvancedLoggingOn = false;
        static object tmpFileLock = new object();

        /// <summary>
        /// Logger instance for the entire app
        /// </summary>
        static private Log m_allaTro = null; 
        
         
       
        /// <summary> 
        /// Fully qualifed path of archive log file
        /// </summary>
      
        private string m_oldLogFilePath = "";

        /// <summary> 
        /// Fully qualifed path of currently active log file
        /// </summary>
        
        private string m_logFilePath = "";

        private string m_parentProcessName = "";

        private string m_logFileName = "";

        public string m_addinRegRoot = string.Empty;
        /// <summary>
        /// Flag to set to disable caching
        /// </summary>
        private bool m_bDisableLogCache = true;

        public bool m_BasicLoggingOn = true;

        /// <summary>
        /// Maximum file size of log file in bytes
        /// </summary>
        private long maxFileSize = 10 * 1024 * 1024;

        /// <summary>
        /// Cache string to log message
        /// A mechanism to avoid writing to file for every log Message.
        /// </summary>
        private string m_logCacheString = "";

        /// <summary>
        /// Cache size for m_logCacheString
        /// </summary>
        private const long LOGCACHE_SIZE = 51200;

        /// <summary>
        /// To set maximum logging level
        /// </summary>
        private const int DEBUG_MAX_LEVEL = 5;

        /// <summary>
        /// Get current logging level
        /// </summary>
        private BTBCOLLogLevel m_CurrentDebugLevel = BTBCOLLogLevel.BTBCOL_INFO;

        /// <summary>
        /// Prefix with message based on its log level
        /// </summary>
        private readonly string[] m_debugInfo = { "",
                                    "ERROR: ",
                                    "WARNING: ",
                                    "INFO: ",
                                    "DEBUG: ",
                                    "TRACE: " };

        /// <summary>
        /// Constructor for Log Class
        /// </summary>
        private Log()
        {
        }
    }
}
