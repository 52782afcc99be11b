/*
 * A static file logger whose state lives entirely in static fields. logMsg drops messages above
 * the current level, prefixes a timestamp and a label, and appends the text to a shared string
 * cache under tmpFileLock. It then flushes through WriteAllCacheToFile, which gets its writer from
 * createtracefile. createtracefile rolls the log to a single backup once it reaches maxFileSize,
 * and can write a dated header. InitLogFile has to run first: it reads the level and cache setting
 * from the registry, sets both file paths (using the temp folder if anything throws), writes a
 * header and logs what it found.
 */
using System;
using System.IO;
using System.Runtime;
using Microsoft.Win32;
using System.Diagnostics;

namespace AlriLin
{
public class Log {
  public static string oldLogFilePath = "";
  public static string logFilePath = "";
  public static string debugInfoPath = "";
  public static string m_addinRegRoot = string.Empty;
  public static bool bDisableLogCache = true;
  /// <summary>
  /// Counted in characters of glogCacheString: the cache is written out once it grows past 51200.
  /// </summary>
  public const long LOGCACHE_SIZE = 51200;
  /// <summary>
  /// 10485760 bytes is 10 MiB. A log at or above this length is renamed to oldLogFilePath before
  /// the next write.
  /// </summary>
  public static long maxFileSize = 10485760;
  public static string glogCacheString = "";
  public static BTBCOLLogLevel gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_INFO;
  /// <summary>
  /// Indexed by (int)level, so the order must follow the enum. Entry 0 is the empty label for
  /// NOLOG.
  /// </summary>
  public static string[] gdebugInfo = { "", "ERROR: ", "WARNING: ", "INFO: ", "DEBUG: ", "TRACE: " };
  static object tmpFileLock = new object();

  public static void logMsg(BTBCOLLogLevel level, string msg) {
    // The second test keeps the gdebugInfo index within its six entries when gCurrentDebugLevel
    // holds a number above 5 read from the registry.
    if (level > gCurrentDebugLevel || level > BTBCOLLogLevel.BTBCOL_TRACE) {
      return;
    }
    lock (tmpFileLock) {
      // The timestamp uses the 24-hour "HH" form, and each cached message ends with a newline.
      msg = System.DateTime.Now.ToString("HH.mm.ss.fff: ") + gdebugInfo[(int)level] + msg + System.Environment.NewLine;
      glogCacheString += msg;
      // With the default bDisableLogCache = true, every message is flushed at once. With caching
      // on, messages build up, e.g. 400 messages of 130 characters give 52000 > 51200 and trigger
      // a single write.
      if (glogCacheString.Length > LOGCACHE_SIZE || bDisableLogCache) {
        WriteAllCacheToFile();
      }
    }
  }

  public static void WriteAllCacheToFile() {
    // If createtracefile returns null (logging off), the cache is not cleared and stays for a
    // later flush.
    StreamWriter trace = createtracefile(false);
    if (null != trace) {
      trace.Write(glogCacheString);
      glogCacheString = "";
      trace.Close();
    }
  }

  public static StreamWriter createtracefile(Boolean addDate) {
    if (gCurrentDebugLevel == BTBCOLLogLevel.BTBCOL_NOLOG) {
      return null;
    }
    // FileMode.Append creates the file if it is missing and only allows writing at the end. Open
    // failures throw rather than returning null.
    FileStream fso = new FileStream(logFilePath, FileMode.Append);
    if (null == fso) {
      return null;
    }
    Boolean recreated = false;
    fso.Seek(0, SeekOrigin.End);
    long fileLen = fso.Length;
    // Rotation: close the file, delete the old backup (File.Delete ignores a missing file), rename
    // the current log to the backup and open a fresh log. This leaves at most two files on disk.
    if (fileLen >= maxFileSize) {
      fso.Close();
      File.Delete(oldLogFilePath);
      File.Move(logFilePath, oldLogFilePath);
      fso = new FileStream(logFilePath, FileMode.Append);
      if (null == fso) {
        return null;
      }
      fso.Seek(0, SeekOrigin.End);
      fileLen = fso.Length;
      // Forces the dated header onto the new file even when the caller passed addDate = false.
      recreated = true;

    }

    StreamWriter tempStreamWriter = new StreamWriter(fso);
    if (recreated || addDate) {
      // A leading newline separates the header from earlier content only when the file is not
      // empty.
      if (fileLen > 0) {
        tempStreamWriter.Write("\n");
      }
      string titleStr = "************* Logging date:" +
            System.DateTime.Now.ToString("MM:dd:yyyy") + 
            " *************\n\n";
      Byte[] tb = System.Text.Encoding.UTF8.GetBytes(titleStr);
      tempStreamWriter.Write(titleStr);
    }
    return tempStreamWriter;
  }

  /// <summary>
  /// Must be called before logMsg, since logFilePath is empty until it sets it. It gets the vendor
  /// and product names from Globals.ApplicationGlobals to build the registry key and the logs
  /// folder.
  /// </summary>
  public static void InitLogFile() {
    glogCacheString = "";
    string vendor = Globals.ApplicationGlobals.getCompanyName();
    string appName = Globals.ApplicationGlobals.getProductName();

    string msg = string.Empty;
    try {
      {
        m_addinRegRoot = "HKEY_CURRENT_USER\\Software\\" + vendor + "\\" + appName + "\\OutlookPlugin";

        string regPath = m_addinRegRoot;

        // Registry.GetValue returns null when the key itself does not exist, and the -1 default
        // when only the value is missing. A missing key therefore turns logging off.
        object val = Registry.GetValue(regPath, "LoggingLevel", -1);
        if (val != null) {
          // The direct cast requires a DWORD value; any other registry type throws and sends
          // control to the catch block.
          int iLog = (int)Registry.GetValue(regPath, "LoggingLevel", -1);
          if (iLog != -1) {
            gCurrentDebugLevel = (BTBCOLLogLevel)iLog;
          }
          else {
            gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_NOLOG;
          }
          // 1 disables caching and any other number enables it. A missing value (-1) keeps the
          // current setting, true by default.
          int iBDisableLogCache = (int)Registry.GetValue(regPath, "DisableCache", -1);
          if (iBDisableLogCache != -1) {
            if (iBDisableLogCache == 1) {
              bDisableLogCache = true;
            }
            else {
              bDisableLogCache = false;
            }
          }
          msg = "Found logging values: \"" + gCurrentDebugLevel + "\" and \"" + bDisableLogCache.ToString() + "\"";
        }
        else {
          msg = "Could not read \"" + m_addinRegRoot + "\"";
          gCurrentDebugLevel = BTBCOLLogLevel.BTBCOL_NOLOG;
        }

        string CommunicatorLogsFolder = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) 
                                                      + "\\AppData\\Local\\" + vendor + "\\" + appName + "\\logs");
        if (!Directory.Exists(CommunicatorLogsFolder)) {
          Directory.CreateDirectory(CommunicatorLogsFolder);
        }
        logFilePath = Path.Combine(new string[] { CommunicatorLogsFolder + "\\OutlookPluginDLL.log" });
        oldLogFilePath = Path.Combine(new string[] { CommunicatorLogsFolder + "\\OutlookPluginDLL.log.1" });

        // Passing true writes a dated header into the log at the start of each session.
        StreamWriter tracefile = createtracefile(true);
        if (null != tracefile) {
          tracefile.Close();
        }

        // Temporarily forces an immediate flush so the startup message reaches the file even when
        // caching is on, then restores the registry setting.
        bool saveDisableLogCache = bDisableLogCache;
        bDisableLogCache = true;
        logMsg(BTBCOLLogLevel.BTBCOL_INFO, msg);
        bDisableLogCache = saveDisableLogCache;
      }
    }
    catch (System.Exception) {
      using (EventLog eventLog = new EventLog("Application")) {
        eventLog.Source = "Outlook Add-In for " + appName;
        eventLog.WriteEntry("Initializing/creating log file failed and now log file will be created in $TEMP/MELMEFEN_Outlook_Plugin folder",
                            EventLogEntryType.Warning);
      }
      string CommunicatorLogsFolder = Path.GetTempPath() + "\\MELMEFEN_Outlook_Plugin";
      if (!Directory.Exists(CommunicatorLogsFolder)) {
        Directory.CreateDirectory(CommunicatorLogsFolder);
      }
      logFilePath = Path.Combine(new string[] { CommunicatorLogsFolder + "\\OutlookPluginDLL.log" });
      oldLogFilePath = Path.Combine(new string[] { CommunicatorLogsFolder + "\\OutlookPluginDLL.log.1" });

      // This call is not guarded, so an exception here propagates out of InitLogFile.
      StreamWriter tracefile = createtracefile(true);
      if (null != tracefile) {
        tracefile.Close();
      }
    }
  }
}
} //End of namespace
