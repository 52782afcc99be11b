/*
 * Per-user file logging: InitLogFile reads the log level and cache setting from the current user's
 * registry, sets the log file paths, and stamps a date banner. If anything there throws, it writes
 * an Application event log warning and uses a temp folder instead. LogMsg drops messages above the
 * level, adds a time and level tag, and appends them to a shared string cache under a lock. The
 * cache is flushed through WriteAllCacheToFile, which writes it via createtracefile; that method
 * opens the file for append and rotates it to a ".1" file once it reaches maxFileSize. InitLogFile
 * must run first so that logFilePath is set.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using System.Diagnostics;

using Microsoft.Win32;

namespace OutlookPresenceGw
{
    public class LOG
    {
        /// <summary>
        /// Rotation target: createtracefile deletes this file and renames the current log to it, so
        /// at most one older generation is kept.
        /// </summary>
        public static string oldLogFilePath = "";
        public static string logFilePath = "";
        public static string debugInfoPath = "";
        /// <summary>
        /// While true, each message is written as soon as it is logged; InitLogFile sets it false
        /// when the DisableCache value is anything other than 1 or -1.
        /// </summary>
        public static bool bDisableLogCache = true;

        /// <summary>
        /// 10485760 bytes is 10 MiB; size is only checked when the file is opened for a flush, so a
        /// file can exceed it by one flush before it rotates.
        /// </summary>
        public static long maxFileSize = 10485760;
        /// <summary>
        /// Compared with the string Length of the cache, so the threshold counts characters, not
        /// bytes.
        /// </summary>
        public const long LOGCACHE_SIZE = 51200;


        /// <summary>
        /// Text that has been logged but not yet written; LogMsg only changes it while holding
        /// tmpFileLock.
        /// </summary>
        public static string glogCacheString = "";
        /// <summary>
        /// Higher values are more verbose; a message is kept when its level is at or below
        /// gCurrentDebugLevel, so at INFO (3) a DEBUG (4) message is dropped.
        /// </summary>
        public enum BTBCOLLogLevel
        {
            BTBCOL_NOLOG = 0,
            BTBCOL_ERROR = 1,
            BTBCOL_WARNING = 2,
            BTBCOL_INFO = 3,
            BTBCOL_DEBUG = 4,
            BTBCOL_TRACE = 5

        }
        public static BTBCOLLogLevel gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_INFO;

        /// <summary>
        /// Indexed by the level's integer value, so the order must match the enum.
        /// </summary>
        public static string[] gdebugInfo = new string[6]{
        "", 
        "ERROR: ",
        "WARNING: ",
        "INFO: ",
        "DEBUG: ",
        "TRACE: " };

    
        private static object tmpFileLock = new Object();
        /// <summary>
        /// Calls that omit the level default to TRACE, so they are only written when the configured
        /// level is TRACE.
        /// </summary>
        public static void LogMsg(String msg, BTBCOLLogLevel level = BTBCOLLogLevel.BTBCOL_TRACE)
        {
            // Messages more verbose than the configured level are dropped before taking the lock;
            // the second check keeps the gdebugInfo lookup within its six entries.
            if ((level > gCurrentDebugLevel) || (level > BTBCOLLogLevel.BTBCOL_TRACE))
            {
                return;
            }

            lock (tmpFileLock)
            {
                // Time uses the 24-hour "HH" format.
                msg = DateTime.Now.ToString("HH.mm.ss.fff: ") +  gdebugInfo[(int)level] + msg + "\n";
                glogCacheString = glogCacheString + msg;

                // With caching on, messages pile up until the cache passes 51200 characters, and
                // then the whole cache is written in one call.
                if (glogCacheString.Length > LOGCACHE_SIZE || bDisableLogCache == true)
                {
                    WriteAllCacheToFile();
                }
            }

        }


        public static void WriteAllCacheToFile()
        {
            StreamWriter fileWriter = LOG.createtracefile(false);
            if (fileWriter != null)
            {
                fileWriter.Write(glogCacheString);
                // The cache is cleared only after a writer was obtained; at NOLOG the text stays
                // in memory.
                glogCacheString = "";
                fileWriter.Close();
            }
        }
        /// <summary>
        /// addDate forces the date banner, which is also written after every rotation.
        /// </summary>
        public static StreamWriter createtracefile(Boolean addDate)
        {
            if (gCurrentDebugLevel == BTBCOLLogLevel.BTBCOL_NOLOG)
                return null;
            FileStream fileStream = new FileStream(logFilePath, FileMode.Append);
            StreamWriter fileWriter = null;
            long filesize;
            Boolean bRewrite = false;
            if (fileStream == null)
            {
                return null;
            }
            fileStream.Seek(0, SeekOrigin.End);
            filesize = fileStream.Length;

            // Rotation: closes the full file, replaces the old copy with it, and reopens an empty
            // file at the same path.
            if (filesize >= maxFileSize)
            {
                fileStream.Close();
                File.Delete(oldLogFilePath);
                File.Move(logFilePath, oldLogFilePath);
                fileStream = new FileStream(logFilePath, FileMode.Append);
                if (fileStream == null)
                {
                    return null;
                }
                fileStream.Seek(0, SeekOrigin.End);
                filesize = fileStream.Length;
                bRewrite = true;
            }
            fileWriter = new StreamWriter(fileStream);
            if (bRewrite || addDate)
            {
                string dateInfo;
                // A blank line separates the banner from existing content only when the file
                // already has data.
                if (filesize > 0)
                {
                    fileWriter.Write("\n");
                }

                dateInfo = "************* Logging date:" + DateTime.Now.ToString("MM:dd:yyyy") + " *************\n\n";

                fileWriter.Write(dateInfo);
            }
            return fileWriter;
        }


        public static void InitLogFile()
        {
            glogCacheString = "";

            string companyName = Globals.ApplicationGlobals.getCompanyName();
            string productName = Globals.ApplicationGlobals.getProductName();

            string msg = string.Empty;
            try
            {
                // Registry.GetValue with a full key path returns null when the key is missing, and
                // returns the default -1 when the key exists but the value does not.
                string hKeyPath = @"HKEY_CURRENT_USER\Software\" + companyName + @"\" + productName + @"\OutlookPlugin";

                if (Registry.GetValue(hKeyPath, "LoggingLevel", -1) != null)
                {
                    // The cast expects a DWORD value; any other type throws and is handled by the
                    // catch block.
                    int nLoggingLevel = (int)Registry.GetValue(hKeyPath, @"LoggingLevel", -1);

                    if (nLoggingLevel != -1)
                    {
                        gCurrentDebugLevel = (BTBCOLLogLevel)nLoggingLevel;
                    }
                    else
                    {
                        gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_NOLOG;
                    }

                    // A missing DisableCache value returns -1 and leaves bDisableLogCache
                    // unchanged.
                    int nDisableLogCache = (int)Registry.GetValue(hKeyPath, @"DisableCache", -1);
                    
                    if (nDisableLogCache != -1)
                    {
                        if (nDisableLogCache == 1)
                        {
                            LOG.bDisableLogCache = true;
                        }
                        else
                        {
                            LOG.bDisableLogCache = false;
                        }
                    }
                    msg = "Found logging values: \"" + gCurrentDebugLevel + "\" and \"" + LOG.bDisableLogCache.ToString() + "\"";
                }
                else
                {
                    msg = "Could not read \"" + hKeyPath + "\"";
                    // A missing key turns logging off, but the paths below are still set.
                    gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_NOLOG;
                }

                string specialFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\AppData\Local\" + companyName + @"\" + productName + @"\logs";

                string folderPath = System.IO.Path.Combine(new string[] {specialFolder});

                if (!System.IO.Directory.Exists(folderPath))
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                }
                logFilePath = System.IO.Path.Combine(new string[] {folderPath, "OutlookPluginGW.log"});
                oldLogFilePath = System.IO.Path.Combine(new string[] { folderPath, "OutlookPluginGW.log.1" });


                // Writes only the date banner; at NOLOG this returns null and the file is not
                // touched.
                StreamWriter fileWriter = LOG.createtracefile(true);
                if (fileWriter != null)
                {
                    fileWriter.Close();
                }

                // Forces an immediate write so the settings message reaches the file now, then
                // restores the configured cache setting.
                Boolean bSavedDisableLogCache = bDisableLogCache;
                bDisableLogCache = true;

                LogMsg(msg, BTBCOLLogLevel.BTBCOL_INFO);
                bDisableLogCache = bSavedDisableLogCache;
            }
            catch (Exception e)
            {
                // Reached on any exception while reading the registry or preparing the folder; the
                // level keeps whatever value was set before the throw.
                using (var eventLog = new EventLog("Application"))
                {
                    eventLog.Source = "PresenceGW";
                    eventLog.WriteEntry("Initializing/creating log file failed and now log file will be created in $TEMP/MELMEFEN_Outlook_Plugin folder", System.Diagnostics.EventLogEntryType.Warning);
                }

                string folderPath = System.IO.Path.GetTempPath() + @"\MELMEFEN_Outlook_Plugin";

                if (!System.IO.Directory.Exists(folderPath))
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                }
                logFilePath = System.IO.Path.Combine(new string[] {folderPath, "OutlookPluginGW.log"});
                oldLogFilePath = System.IO.Path.Combine(new string[] {folderPath, "OutlookPluginGW.log.1"});


                // This fallback has no try block, so a failure here propagates to the caller.
                StreamWriter fileWriter = LOG.createtracefile(true);
                if (fileWriter != null)
                {
                    fileWriter.Close();
                }
            }
        }
    }
}
