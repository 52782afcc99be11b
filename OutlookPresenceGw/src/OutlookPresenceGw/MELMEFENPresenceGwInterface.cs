using System;
using System.Runtime.InteropServices;
using System.Linq;

using FenriTra;

namespace OutlookPresenceGw
{
    /// <summary>
    /// This Guid must equal ClassId, because the class factory and registration use ClassId.
    /// ComSourceInterfaces exposes OnShuttingDown as a COM event.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)] 
    [Guid("E3D1613A-93B2-4237-B4B8-B50595462C25")]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(_IUCOfficeIntegrationEvents))]

    public class MELMEFENPresenceGwInterface : UCOfficeIntegration,  _IUCOfficeIntegrationEvents_Event
    {
        // GUID of the coclass 
        internal const string ClassId = "E3D1613A-93B2-4237-B4B8-B50595462C25";
        public bool m_bIsOutlookrunning;

        /// <summary>
        /// Access rights for OpenProcess. Only Synchronize is used, which is the right needed to
        /// wait on a process handle.
        /// </summary>
        public enum ProcessAccessFlags : uint
        {
            All = 0x001F0FFF,
            Terminate = 0x00000001,
            CreateThread = 0x00000002,
            VirtualMemoryOperation = 0x00000008,
            VirtualMemoryRead = 0x00000010,
            VirtualMemoryWrite = 0x00000020,
            DuplicateHandle = 0x00000040,
            CreateProcess = 0x000000080,
            SetQuota = 0x00000100,
            SetInformation = 0x00000200,
            QueryInformation = 0x00000400,
            QueryLimitedInformation = 0x00001000,
            Synchronize = 0x00100000
        }
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr OpenProcess(ProcessAccessFlags processAccess, bool bInheritHandle, int processId);

        /// <summary>
        /// Wait constants for WaitForSingleObject; only INFINITE and WAIT_OBJECT_0 are used here.
        /// </summary>
        const UInt32 INFINITE = 0xFFFFFFFF;
        const UInt32 WAIT_ABANDONED = 0x00000080;
        const UInt32 WAIT_OBJECT_0 = 0x00000000;
        const UInt32 WAIT_TIMEOUT = 0x00000102;

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern UInt32 WaitForSingleObject(IntPtr hHandle, UInt32 dwMilliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Occurs when shutting down.
        /// </summary>
        public event _IUCOfficeIntegrationEvents_OnShuttingDownEventHandler OnShuttingDown;
       
        /// <summary>
        /// Called during regasm registration. Any failure is printed to the console and rethrown,
        /// so registration fails.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [ComRegisterFunction]
        public static void Register(Type t)
        {
            try
            {
                    BTBCCOMHelper.RegasmRegisterLocalServer(t);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Called during regasm unregistration; failures are printed and rethrown, as in Register.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        public static void Unregister(Type t)
        {
            try
            {
                BTBCCOMHelper.RegasmUnregisterLocalServer(t);
            
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw e;
            }
        }
        /// <summary>
        /// Created once when the class is first used; GetInterface returns this same object for
        /// every IAutomation request.
        /// </summary>
        private static MELMEFENAutomation m_AutomationObj = new MELMEFENAutomation();
        private static MELMEFENPresenceGwInterface m_MELMEFENPresenceGwInterfaceObj = null;
        /// <summary>
        /// The object is created on the first call and reused after that, so the class factory
        /// always hands out the same instance.
        /// </summary>
        public static MELMEFENPresenceGwInterface getMELMEFENPresenceGwInterfaceObj()
        {
            if (m_MELMEFENPresenceGwInterfaceObj == null)
            {
                m_MELMEFENPresenceGwInterfaceObj = new MELMEFENPresenceGwInterface();
            }
            return m_MELMEFENPresenceGwInterfaceObj;
        }
        // Private ctor - to allow instantiation from the ClassFactory only 
        private MELMEFENPresenceGwInterface()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Constructor for MELMEFENPresenceGwInterface");

        }
        public void checkOutlookProcess()
        {
            try
            {
                // Only the first process with that name is watched. If none is running, the method
                // returns at once and m_bIsOutlookrunning keeps its value.
                System.Diagnostics.Process[] outlookProcess = System.Diagnostics.Process.GetProcessesByName("OUTLOOK");
                if (outlookProcess.Length != 0)
                {
                    IntPtr outlookHandle = OpenProcess(ProcessAccessFlags.Synchronize, false, outlookProcess[0].Id);
                    if (outlookHandle != IntPtr.Zero)
                    {
                        // Blocks this watcher thread until the process exits. On any other wait
                        // result the flag is left unchanged.
                        if (WaitForSingleObject(outlookHandle, INFINITE) == WAIT_OBJECT_0)
                        {
                            //Outlook application closed.
                            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Outlook is not running now");
                            m_bIsOutlookrunning = false;
                            refreshAllEventHandler();
                        }
                        // The handle is closed whether or not the wait succeeded.
                        CloseHandle(outlookHandle);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged at trace level, and the running flag keeps its value.
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Exception: " + ex.Message);
            }
        }
        private void refreshAllEventHandler()
        {
            // Dropping the OnShuttingDown subscribers means a later shuttingDownEvent has no one
            // to notify.
            this.OnShuttingDown = null; 
            BTBCIMClient.getIMCLient().refreshAllEventHandler();
        }
        /// <summary>
        /// Gets the authentication info for the requested version
        /// </summary>
        /// <param name="_version">can be 14.0.0.0 or 15.0.0.0</param>
        public string GetAuthenticationInfo(string _version)
        {
            string version = "15.0.0.0";
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "GetAuthenticationInfo Called with param " + _version);

            if (version == _version)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "GetAuthenticationInfo Returning <autheticationinfo>" + _version);
                m_bIsOutlookrunning = true;
                System.Threading.Thread watcherThread = new System.Threading.Thread(checkOutlookProcess);
                watcherThread.Start();
                return "<authenticationinfo>";
            }
            else if (_version == "14.0.0.0")
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "GetAuthenticationInfo Returning <authenticationinfo><protocol>sip_kerberos</protocol></authenticationinfo>" + _version);
                return "<authenticationinfo><protocol>sip_kerberos</protocol></authenticationinfo>";
            }
            return "null value";
        }
        /// <summary>
        /// returns the supported interface
        /// </summary>
        /// <param name="_version">The version that caller requests.</param>
        /// <param name="_interface">The interface that caller requests.</param>
        public object GetInterface(string _version, OIInterface _interface)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "GetInterface Called with param " + _version);

            // ILyncClient and IAutomation are served; any other interface throws
            // NotImplementedException, which a COM caller receives as a failing HRESULT.
            switch (_interface)
            {
                case OIInterface.oiInterfaceILyncClient:
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "GetInterface RETURNING m_IMClient " + _version);
                    return BTBCIMClient.getIMCLient();
                case OIInterface.oiInterfaceIAutomation:
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "GetInterface oiInterfaceIAutomation: RETURNING AUTOMATION " + _version);
                    return m_AutomationObj;
                default:
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "GetInterface: " + _version);
                    throw new NotImplementedException();
            }
            
        }
        /// <summary>
        /// Gets the supported features.
        /// </summary>
        /// <param name="_version">The version that caller requests.</param>
        /// <returns>All the supported features.</returns>
        public OIFeature GetSupportedFeatures(string _version)
        {
            // The same fixed mask is returned whatever version is passed; the value is cast
            // straight to OIFeature.
            int retVal = 0xef5;
       
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "GetSupportedFeatures Called with param " + _version);
            return ((OIFeature)retVal);
        }
        /// <summary>
        /// When presence gateway shuts down.
        /// </summary>
        public void shuttingDownEvent()
        {
            // If the watched process has already exited, the process exits at once without raising
            // the event.
            if (m_bIsOutlookrunning == false)
            {
                this.OnShuttingDown = null;
                // The log cache is written out first, because Environment.Exit ends the process
                // immediately.
                AllaTro.Log.getLoggerInstance().WriteAllCacheToFile();
                System.Environment.Exit(0);
                return;
            }
            
            // Exceptions from handlers are logged, so the log flush and exit below still happen.
            if (OnShuttingDown != null)
            {
                try
                {
                    OnShuttingDown();
                }
                catch (Exception ex)
                {
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Exception : " + ex.ToString());
                }

            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "OnShuttingDown Called");
            AllaTro.Log.getLoggerInstance().WriteAllCacheToFile();            
            System.Environment.Exit(0);
        }
    }
}
