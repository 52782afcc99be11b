/*
 * Log is a single shared logger: each accepted message is stamped with time, thread id and level
 * prefix, added to an in-memory string, and flushed to a log file under the roaming application
 * data folder. The file paths stay empty until InitLogFile sets them, so InitLogFile must run
 * before logging. InitLogFile reads two ini settings, which handleApplicationLoggingSetting turns
 * into the current level, then builds the current and rollover paths and writes a date banner.
 * createtracefile opens the file for appending and, once it reaches the size limit, turns it into
 * the ".1" file. tmpFileLock serializes logMsg and ClearAllLogs over the shared cache and files.
 */
namespace AllaTro
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading;
    using Globals;

    public class Log
    {
        /// <summary>
        /// Guards m_logCacheString and both log files against concurrent logMsg and ClearAllLogs
        /// calls.
        /// </summary>
        private static object tmpFileLock = new object();
        private static object newInstanceCreationLock = new object();
        private static Log m_allaTro = null;

        public static Log getLoggerInstance()
        {
            // Locking around the null check keeps two threads from each creating their own
            // instance.
            lock (newInstanceCreationLock)
            {
                if (m_allaTro == null)
                {
                    m_allaTro = new Log();
                }

                return m_allaTro;
            }
        }

        private string m_oldLogFilePath = "";
        private string m_logFilePath = "";
        private string m_parentProcessName = "";
        private string m_logFileName = "";

        public string m_addinRegRoot = string.Empty;

        private bool m_bDisableLogCache = false;

        public bool m_BasicLoggingOn = true;
        public bool m_AdvancedLoggingOn = false;
        /// <summary>
        /// Rollover threshold in bytes: 10 * 1024 * 1024 = 10,485,760.
        /// </summary>
        private long maxFileSize = 10 * 1024 * 1024;
        private string m_logCacheString = "";
        /// <summary>
        /// Compared against the cached string's Length, so this limit counts characters (51,200),
        /// not bytes.
        /// </summary>
        private const long LOGCACHE_SIZE = 50 * 1024;
        private BTBCOLLogLevel m_CurrentDebugLevel = BTBCOLLogLevel.BTBCOL_INFO;
        /// <summary>
        /// Indexed by the numeric value of the level, so the entry order must follow the level
        /// enum's order.
        /// </summary>
        private string[] m_debugInfo = { "", "ERROR: ", "WARNING: ", "INFO: ", "DEBUG: ", "TRACE: " };

        private Log()
        {
        }

        public void logMsg(BTBCOLLogLevel level, string className, string methodName, string msg)
        {
            // Drops messages more verbose than the configured level; the TRACE test also keeps the
            // m_debugInfo index within the levels up to TRACE.
            if ((level > m_CurrentDebugLevel) || (level > BTBCOLLogLevel.BTBCOL_TRACE))
            {
                return;
            }

            lock (tmpFileLock)
            {
                string logMessage = formatLogMessage(msg, className, methodName);
                // Result looks like "yyyy-MM-dd HH:mm:ss,fff: [threadId]: INFO: Class::Method:
                // text" followed by a newline.
                logMessage = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff: ") + "[" + Thread.CurrentThread.ManagedThreadId + "]: " + m_debugInfo[(int)level] + logMessage;

                m_logCacheString += logMessage;

                if ((m_logCacheString.Length > LOGCACHE_SIZE) || m_bDisableLogCache)
                {
                    WriteAllCacheToFile();
                }

                WriteAllCacheToFile();
            }
        }

        /// <summary>
        /// Builds "className::methodName: msg" plus a newline, leaving out empty parts; for
        /// example, an empty className with methodName "Run" and msg "ok" gives "Run: ok". All
        /// three arguments must be non-null because Length is read.
        /// </summary>
        private string formatLogMessage(string msg, string className, string methodName)
        {
            string logMessage = "";

            if (className.Length > 0)
            {
                logMessage = logMessage + className + "::";
            }

            if (methodName.Length > 0)
            {
                logMessage += methodName;
            }

            if (msg.Length > 0)
            {
                logMessage = logMessage + ": " + msg;
            }

            logMessage += System.Environment.NewLine;

            return logMessage;
        }

        /// <summary>
        /// Takes no lock itself; logMsg calls it while holding tmpFileLock. When createtracefile
        /// returns null, the cache is kept rather than cleared.
        /// </summary>
        public void WriteAllCacheToFile()
        {
            StreamWriter sw = createtracefile(false);

            if (sw != null)
            {
                sw.Write(m_logCacheString);
                m_logCacheString = "";
                sw.Close();
            }
        }

        public void ClearAllLogs()
        {
            lock (tmpFileLock)
            {
                // Empties the current file rather than deleting it, so the path stays valid for
                // later appends; unwritten cached text is also discarded.
                File.WriteAllText(m_logFilePath, string.Empty);
                File.Delete(m_oldLogFilePath);
                m_logCacheString = "";
            }
        }

        /*
         * returns new stream whether rollover was required or no
         */
        private StreamWriter createtracefile(bool addDate)
        {
            // With logging off, no file is opened and callers get null.
            if (m_CurrentDebugLevel == BTBCOLLogLevel.BTBCOL_NOLOG)
            {
                return null;
            }

            // Append mode creates the file if it does not exist yet.
            FileStream fileStream = new FileStream(m_logFilePath, FileMode.Append);
            if (fileStream == null)
            {
                return null;
            }

            bool rolloverDone = false;

            fileStream.Seek(0, SeekOrigin.End);
            long currentSize = fileStream.Length;

            // At or above 10,485,760 bytes, the current file becomes the ".1" file and a new empty
            // file is started, so at most two files are kept.
            if (currentSize >= maxFileSize)
            {
                /* we maintain only two log files i.e. currrent one and previous one
                 * therefore delete previous one and rename current to previous one
                 */

                fileStream.Close();

                // The old ".1" file has to go first because File.Move fails when the target
                // already exists.
                File.Delete(m_oldLogFilePath);
                File.Move(m_logFilePath, m_oldLogFilePath);

                fileStream = new FileStream(m_logFilePath, FileMode.Append);
                if (fileStream == null)
                {
                    return null;
                }

                fileStream.Seek(0, SeekOrigin.End);
                currentSize = fileStream.Length;

                rolloverDone = true;
            }

            // The caller owns this writer and must close it, which also closes the underlying
            // stream.
            StreamWriter sw = new StreamWriter(fileStream);

            if (rolloverDone || addDate)
            {
                // The leading newline keeps the banner from being glued onto the last line of
                // existing content.
                if (currentSize > 0)
                {
                    sw.Write("\n");
                }

                string banner = "************* Logging date:" + DateTime.Now.ToString("MM:dd:yyyy") + " *************\n\n";

                sw.Write(banner);
            }

            return sw;
        }

        public void InitLogFile(string logFileName, string parentProcessName)
        {
            m_logFileName = logFileName;
            m_parentProcessName = parentProcessName;
            // Drops any text cached before this initialization.
            m_logCacheString = "";

            string companyName = ApplicationGlobals.getCompanyName();
            string productName = ApplicationGlobals.getProductName();

            try
            {
                // read logging settings from application_setting.ini file
                string appSettingsFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + companyName + "\\" + productName + "\\application_setting.ini");
                // Basic logging is read before advanced because the advanced branch of
                // handleApplicationLoggingSetting uses m_BasicLoggingOn. For example,
                // loggingenabled=false with advloggingenabled=true first gives NOLOG, then TRACE.
                string isLoggingOn = ReadWriteIniFile.IniFileHelper.ReadValue("settings", "loggingenabled", appSettingsFilePath, "true");
                handleApplicationLoggingSetting("EnableBasicLogging", isLoggingOn);

                string isAdvancedLoggingOn = ReadWriteIniFile.IniFileHelper.ReadValue("settings", "advloggingenabled", appSettingsFilePath, "false");
                handleApplicationLoggingSetting("EnableAdvancedLogging", isAdvancedLoggingOn);

                // create user folder and log file if not exists
                string logsFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + companyName + "\\" + productName + "\\logs");

                if (!Directory.Exists(logsFolderPath))
                {
                    Directory.CreateDirectory(logsFolderPath);
                }

                // create log file if not exists else update log file paths
                m_logFilePath = Path.Combine(logsFolderPath + "\\" + m_logFileName);
                m_oldLogFilePath = Path.Combine(logsFolderPath + "\\" + m_logFileName + ".1");

                // addDate true writes a session banner even when no rollover is needed.
                StreamWriter sw = createtracefile(true);
                if (sw != null)
                {
                    sw.Close();
                }
            }
            catch (Exception)
            {
                // If the settings couldn't be read or the user folder couldn't be created, create folder in temp folder

                using (EventLog eventLog = new EventLog("Application"))
                {
                    // Any failure above, such as an unreadable settings file or an uncreatable
                    // folder, is reported under the parent process name as event source. Logging
                    // then moves to a folder under the temp path.
                    eventLog.Source = m_parentProcessName;
                    eventLog.WriteEntry("Initializing/creating log file failed and now log file will be created in $TEMP/MELMEFEN_Outlook_Plugin folder", EventLogEntryType.Warning);
                }

                string logsFolderPath = Path.GetTempPath() + "\\MELMEFEN_Outlook_Plugin";

                if (!Directory.Exists(logsFolderPath))
                {
                    Directory.CreateDirectory(logsFolderPath);
                }

                m_logFilePath = Path.Combine(logsFolderPath + "\\" + m_logFileName);
                m_oldLogFilePath = Path.Combine(logsFolderPath + "\\" + m_logFileName + ".1");

                // Errors raised in this fallback path are not caught and reach the caller of
                // InitLogFile.
                StreamWriter sw = createtracefile(true);
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Only the exact string "true" enables a setting; any other value, including "True",
        /// disables it. Unknown keys change nothing.
        /// </summary>
        public void handleApplicationLoggingSetting(string key, string value)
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
                    // Turning advanced off falls back to INFO or NOLOG, depending on the basic
                    // setting.
                    m_CurrentDebugLevel = m_BasicLoggingOn ? BTBCOLLogLevel.BTBCOL_INFO : BTBCOLLogLevel.BTBCOL_NOLOG;
                    m_AdvancedLoggingOn = false;
                }
            }
            else if (key == "EnableBasicLogging")
            {
                if (value == "true")
                {
                    // While advanced logging is on, the basic setting is only recorded and the
                    // level stays at TRACE.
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
    }
}
