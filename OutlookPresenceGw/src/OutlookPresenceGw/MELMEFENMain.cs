/*
 * Works as a small launcher that either registers or unregisters an embedded DLL, or runs the
 * presence gateway COM server. Any command-line argument selects the registration path. That path
 * extracts the DLL next to the executable and passes it to regsvr32. With no arguments the process
 * starts the server's Run loop. Errors go to the AllaTro log file rather than being rethrown.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace OutlookPresenceGw
{
    internal class MELMEFENMain
    {
        /// <summary>
        /// Reads the whole manifest resource named "OutlookPresenceGw." plus binaryName into
        /// memory, writes it beside the executing assembly, and returns that full path. A missing
        /// resource yields a null stream, so reading Length throws to the caller.
        /// </summary>
        static string extractDLLFromResource(string binaryName)
        {
            Byte[] dataBuffer;
            using (System.IO.Stream dllToWrite = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("OutlookPresenceGw." + binaryName))
            {
                dataBuffer = new Byte[dllToWrite.Length];
                dllToWrite.Read(dataBuffer, 0, dataBuffer.Length);
            }

            // This will be the place of the destination dll
            string binaryFileName = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // For an assembly in directory D and binaryName "FenriTra.dll", the path becomes
            // D\FenriTra.dll.
            binaryFileName = binaryFileName + "\\" + binaryName;
            // Write out the embedded resource. Note that if the file exists it is overwritten.
            using (BinaryWriter writer = new BinaryWriter(File.Open(binaryFileName, FileMode.Create)))
            {
                writer.Write(dataBuffer);
            }
            return (binaryFileName);
        }
        /// <summary>
        /// Extracts a fresh copy on every call, for unregistering as well, because regsvr32 needs
        /// the file on disk. Every exception, including one from extraction, is logged and
        /// swallowed here.
        /// </summary>
        static void registerDLL(bool bReg = true)
        {
            try
            {
                string dllPath = extractDLLFromResource("FenriTra.dll");
                // Unregistering adds /u to the silent /s switch, and the path is quoted so
                // directories with spaces stay one argument.
                string option = bReg ? " /s  " : "  /u  /s  ";
                Process proc = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = Environment.SystemDirectory + "\\regsvr32.exe",
                        Arguments = option + "\"" + dllPath + "\"",
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        RedirectStandardOutput = true
                    }
                };
                proc.Start();
                // Waiting ensures regsvr32 has finished with the DLL before the file is deleted
                // below.
                proc.WaitForExit();
                proc.Close();
                if (bReg == false)
                {
                    // remove the dll from the file system.
                    File.Delete(dllPath);
                }
            }
            catch (Exception ex)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, "MELMEFENMain", MethodBase.GetCurrentMethod().Name, "Unable to register dll : " + ex.ToString());
                return;
            }
        }
        static void Main(string[] args)
        {
            // The log must be initialised first, because every later branch may write to it.
            AllaTro.Log.getLoggerInstance().InitLogFile("OutlookPresenceGw.log", "OutlookPresenceGw");
            // With any argument the process returns without starting the server, and values other
            // than the two switches do nothing.
            if (args.Length > 0)
            {
                try
                {
                    if (args[0] == "-register")
                    {
                        registerDLL(true);
                    }
                    if (args[0] == "-unregister")
                    {
                        registerDLL(false);
                    }
                }
                catch (Exception ex)
                {
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, "MELMEFENMain", MethodBase.GetCurrentMethod().Name, "register dll :" + ex.ToString());
                }
                return;
            }
            try
            {
                // This is reached only when no arguments were given.
                MELMEFENPresenceGwCOMServer.Instance.Run();
            }
            catch (Exception ex)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, "MELMEFENMain", MethodBase.GetCurrentMethod().Name, "Unable to run the process : " + ex.ToString());
            }
        }
    }
}
