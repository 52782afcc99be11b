/*
 * Presents a COM-visible LyncClient whose state and contacts come from a MelmefenAPIConnector.
 * getIMCLient builds the single instance. Its constructor wires a MELMEFENEventsWrapper observer
 * to the connector, and initImClient then starts the connector once. Connector callbacks land in
 * the nested observer, which updates the shared contact manager; when properties arrive for
 * contact ID 0, it registers the self contact and signs in. Sign-in and sign-out move
 * m_clientState, raise OnStateChanged, start or stop a monitor on the IM Providers registry key
 * and write the UpAndRunning value through MELMEFENHelper. Every event-raising method drops its
 * subscribers and returns early while the presence gateway reports Outlook as not running.
 */
namespace OutlookPresenceGw
{
    using System;
    using AllaTro;
    using FenriTra;
    using TelriRia;
    using System.Runtime.InteropServices;
    using System.Reflection;
    using System.IO;
    using RegistryUtils;
    using System.Collections.Generic;

    /// <summary>
    /// This class represents a Dorlavex Instant Message Lync client
    /// </summary>
    /// 

    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(FenriTra._ILyncClientEvents))]

    public class BTBCIMClient : FenriTra.LyncClient
    {
        #region Constants

        /// <summary>
        /// Raw capability mask last pushed by the observer's sessionCapabilities callback. SignIn
        /// only logs it, and the mask is also copied onto the self contact.
        /// </summary>
        int m_sessionCapabilities = 0;
        /// <summary>
        /// The one instance, created lazily under m_instanceLock by getIMCLient. The nested
        /// observer reaches the client only through this static field.
        /// </summary>
        private static BTBCIMClient m_melmefenImClient;
        private static readonly object m_instanceLock = new object();
        private ConversationManager m_conversationMgr;
        private BTBCIMSelf m_Self;
        private MELMEFENContactManager m_ContactMgr;
        private MELMEFENContact m_MELMEFENSelfContact;
        /// <summary>
        /// Starts Uninitialized. SignIn moves it to SignedIn and SignOut to SignedOut, each only
        /// when m_signedIn allows; Shutdown always moves it to ShuttingDown. Each move passes the
        /// old and new values to StateChanged.
        /// </summary>
        private ClientState m_clientState = ClientState.ucClientStateUninitialized;
        private ClientType m_clientType = ClientType.ucClientTypeUC;
        private ConferenceScheduler m_conferenceScheduler;
        private SignInConfiguration m_signInConfiguration;
        /// <summary>
        /// Default capability flags returned by Capabilities until a caller sets the property. The
        /// sessionCapabilities callback does not change this field.
        /// </summary>
        private LyncClientCapabilityTypes m_capabilities = (LyncClientCapabilityTypes.RemoteAppSharing | LyncClientCapabilityTypes.Messaging | LyncClientCapabilityTypes.AudioCalling | LyncClientCapabilityTypes.VideoCalling | LyncClientCapabilityTypes.P2PDataCollaboration | LyncClientCapabilityTypes.FileTransfer);
        private DeviceManager m_deviceManager;
        private DelegatorClient[] m_delegatorClients;
        private Utilities m_utilities;
        private bool m_inSuppressedMode = false;
        private static bool m_inited = false;
        /// <summary>
        /// Guards SignIn and SignOut so that the state change, the registry monitor start or stop
        /// and the state event happen once per sign-in cycle.
        /// </summary>
        private bool m_signedIn = false;
        /// <summary>
        /// Encoded bytes that the constructor decodes and cuts at the first zero byte to form the
        /// string handed to MelmefenAPIConnector.
        /// </summary>
        private readonly byte[] m_pluginGuidHash = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// Static so that getGetMELMEFENApi and the nested observer can reach it. It is created in
        /// the constructor and started by initImClient.
        /// </summary>
        private static TelriRia.MelmefenAPIConnector m_MELMEFENApi;
        /// <summary>
        /// Non-null only between StartRegistryMonitor and StopRegistryMonitor. The null check in
        /// StopRegistryMonitor makes a second stop do nothing.
        /// </summary>
        private RegistryUtils.RegistryMonitor m_RegistryMonitor = null;

        /// <summary>
        /// Values written to UpAndRunning: Off (1) at construction and after sign-out, On (2) on
        /// sign-in and whenever the registry handler restores it.
        /// </summary>
        private const int m_constImProviderOff = 1;
        private const int m_constImProviderOn = 2;
        #endregion

        /// <summary>
        /// Static accessor for the shared connector, used by the observer's applicationSettings. It
        /// returns null until the singleton has been constructed.
        /// </summary>
        public static TelriRia.MelmefenAPIConnector getGetMELMEFENApi()
        {
            return m_MELMEFENApi;
        }

        /// <summary>
        /// Declared with new, so these events hide the base LyncClient ones. Subscribers are
        /// invoked only through the matching handler methods below. They are cleared by
        /// refreshAllEventHandler or when Outlook is reported not running.
        /// </summary>
        public new event _ILyncClientEvents_OnCapabilitiesChangedEventHandler OnCapabilitiesChanged;
        public new event _ILyncClientEvents_OnCredentialRequestedEventHandler OnCredentialRequested;
        public new event _ILyncClientEvents_OnDelegatorClientAddedEventHandler OnDelegatorClientAdded;
        public new event _ILyncClientEvents_OnDelegatorClientRemovedEventHandler OnDelegatorClientRemoved;
        public new event _ILyncClientEvents_OnNotificationReceivedEventHandler OnNotificationReceived;
        public new event _ILyncClientEvents_OnSignInDelayedEventHandler OnSignInDelayed;
        public new event _ILyncClientEvents_OnStateChangedEventHandler OnStateChanged;

        /// <summary>
        /// Singleton accessor
        /// </summary>
        /// <returns>An instance of BTBCIMClient</returns>
        public static BTBCIMClient getIMCLient()
        {
            // Construction and the connector start both run inside the lock. Concurrent first
            // callers therefore wait, and each gets the same started instance.
            lock (m_instanceLock)
            {
                if (m_melmefenImClient == null)
                {
                    m_melmefenImClient = new BTBCIMClient();
                    // Init runs on m_MELMEFENApi, which the constructor has just created, so
                    // construction must come first. m_inited is static, so Init runs at most once
                    // per process.
                    m_melmefenImClient.initImClient();
                }
                return m_melmefenImClient;
            }
        }


        /// <summary>
        /// Watches HKCU\Software\IM Providers so that OnRegChanged runs on each change. Only SignIn
        /// starts it, so once an error has stopped it, watching resumes only at the next sign-in
        /// after a sign-out.
        /// </summary>
        private void StartRegistryMonitor()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Starting registry monitor");
            m_RegistryMonitor = new RegistryUtils.RegistryMonitor("HKEY_CURRENT_USER\\Software\\IM Providers");
            m_RegistryMonitor.RegChanged += new EventHandler(OnRegChanged);
            m_RegistryMonitor.Error += new ErrorEventHandler(M_RegistryMonitor_Error);
            m_RegistryMonitor.Start();
        }

        /// <summary>
        /// A monitor error stops and drops the monitor; nothing restarts it here.
        /// </summary>
        private void M_RegistryMonitor_Error(object sender, System.IO.ErrorEventArgs e)
        {
            StopRegistryMonitor();
        }

        private void StopRegistryMonitor()
        {
            if (null != m_RegistryMonitor)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Stopping registry monitor");
                m_RegistryMonitor.Stop();
                m_RegistryMonitor.RegChanged -= OnRegChanged;
                m_RegistryMonitor.Error -= M_RegistryMonitor_Error;
                m_RegistryMonitor = null;
            }
        }

        /// <summary>
        /// Keeps this product marked as running while the monitor is active. If DefaultIMApp names
        /// another application, MELMEFENHelper writes On. If it names this product, the product's
        /// own subkey is read and written only when its value differs. For example, a read of 1 is
        /// set to 2, while a read of 2 leaves the key untouched.
        /// </summary>
        private void OnRegChanged(object sender, EventArgs e)
        {
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                // CreateSubKey opens the key, or creates it if absent. A missing DefaultIMApp
                // value makes ToString throw, and the catch below logs it.
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\IM Providers\\");
                var DefaultIMValue = key.GetValue("DefaultIMApp");
                if (DefaultIMValue.ToString() != Globals.ApplicationGlobals.getProductName())
                {
                    MELMEFENHelper.setImProviderUpAndRunValue(m_constImProviderOn);
                }
                else
                {
                    string InUseKeyPath = "SOFTWARE\\IM Providers\\" + DefaultIMValue.ToString();
                    key.Close();
                    key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(InUseKeyPath);
                    // The cast needs a DWORD value. A missing or differently typed UpAndRunning
                    // throws, and the exception is logged by the catch.
                    int curVal = (int)key.GetValue("UpAndRunning");
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "UpAndRunning registry value: " + curVal);
                    // While this product is the default provider, UpAndRunning is forced back to
                    // On whenever something else changes it.
                    if (curVal != m_constImProviderOn)
                    {
                        AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Setting UpAndRunning registry value: " + m_constImProviderOn);
                        key.SetValue("UpAndRunning", m_constImProviderOn, Microsoft.Win32.RegistryValueKind.DWord);
                        key.Close();
                    }
                }
                key.Close();
            }
            catch (Exception ex)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Exception: Unable to modify registry values : " + ex.Message);
            }
            finally
            {
                if (key != null)
                    key.Close();
            }
        }

        /// <summary>
        /// Wrapper for init SDK
        /// </summary>
        public void initImClient()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            // Every call after the first returns here, after logging Enter.
            if (m_inited)
            {
                return;
            }
            // The nested observer reads m_melmefenImClient, which getIMCLient assigns before it
            // calls this method.
            m_MELMEFENApi.Init();
            m_inited = true;
        }

        /// <summary>
        /// Initialize registering self contact
        /// </summary>
        /// <param name="selfContact"></param>
        public void initSelfContact(MELMEFENContact selfContact)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            // Called by the observer when contact ID 0 reports properties. It stores the self
            // contact, gives it to the contact manager and wraps it in a new BTBCIMSelf, then
            // signs in with empty arguments, which SignIn does not read. A repeat call replaces
            // m_Self, but SignIn changes the state only the first time.
            m_MELMEFENSelfContact = selfContact;
            m_ContactMgr.setSelfContact(m_MELMEFENSelfContact);
            m_Self = new BTBCIMSelf(m_MELMEFENSelfContact);
            SignIn("", "", "", null, null);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private BTBCIMClient()
        {

            // Builds the managers and the observer that forwards connector callbacks into
            // m_ContactMgr, then creates the connector. The connector is started later by
            // initImClient, not here.
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "BTBCIMCLient constructor");
            m_ContactMgr = new MELMEFENContactManager();
            m_conversationMgr = new MELMEFENConversationMgr();
            MELMEFENEventsWrapper m_observer = new MELMEFENEventsWrapper(m_ContactMgr);
            // The stored bytes are decoded by the helper, and the result is read below as UTF-8 up
            // to its first zero byte.
            byte[] plainSPPluginGuidHash = new DataObfuscatorTea(new uint[4] { 0x00000000, 0x00000000, 0x00000000, 0x00000000 }, 0x9E3779B9, 0xC6EF3720).Deobfuscate(m_pluginGuidHash);
            // IndexOf returns -1 when there is no zero byte, and the whole buffer is then used.
            // For example, a 16-byte buffer whose first zero is at index 10 yields a string from
            // 10 bytes.
            int plainBytesLength = Array.IndexOf<byte>(plainSPPluginGuidHash, 0);
            // The connector receives the observer, so its callbacks flow into
            // MELMEFENEventsWrapper.
            m_MELMEFENApi = new MelmefenAPIConnector(System.Text.Encoding.UTF8.GetString(plainSPPluginGuidHash, 0, plainBytesLength < 0 ? plainSPPluginGuidHash.Length : plainBytesLength), true, m_observer, false);
            // UpAndRunning starts at Off here. SignIn and the registry handler are the paths that
            // set it to On.
            MELMEFENHelper.setImProviderUpAndRunValue(m_constImProviderOff);
        }

        #region SDK Wrapper Methods

        /// <summary>
        /// Drops every subscriber of the seven events, then asks the contact manager and the self
        /// object to drop theirs. m_Self is assigned only by initSelfContact.
        /// </summary>
        public void refreshAllEventHandler()
        {
            OnCapabilitiesChanged = null;
            OnCredentialRequested = null;
            OnDelegatorClientAdded = null;
            OnDelegatorClientRemoved = null;
            OnNotificationReceived = null;
            OnSignInDelayed = null;
            OnStateChanged = null;
            m_ContactMgr.refreshAllEventHandler();
            m_Self.refreshAllEventHandler();
        }

        /// <summary>
        /// ContactMananger Object
        /// </summary>
        public FenriTra.ContactManager ContactManager
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "");
                return m_ContactMgr;
            }

        }

        /// <summary>
        /// ConversationManager object
        /// </summary>
        public FenriTra.ConversationManager ConversationManager
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, m_conversationMgr.ToString());
                return m_conversationMgr;
            }

        }

        /// <summary>
        /// Self object
        /// </summary>
        public FenriTra.Self Self
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "");
                return m_Self;
            }
        }

        /// <summary>
        /// Returns URI of the Self contact
        /// </summary>
        public string Uri
        {
            get
            {
                // Reads the self contact stored by initSelfContact when contact ID 0 reported its
                // properties.
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Uri: " + m_MELMEFENSelfContact.Uri);
                return m_MELMEFENSelfContact.Uri;
            }
        }

        /// <summary>
        /// Returns the client type
        /// </summary>
        public ClientType Type
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, m_clientType.ToString());
                return m_clientType; //Client type is UC by default
            }
        }

        /// <summary>
        /// Returns state of the client
        /// </summary>
        public ClientState State
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, m_clientState.ToString());
                return m_clientState;
            }
        }

        /// <summary>
        /// Conference scheduler (not supported)
        /// </summary>
        public ConferenceScheduler ConferenceScheduler
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "");
                return m_conferenceScheduler;
            }
        }

        /// <summary>
        /// Configuration parameters used by the LyncClient at the time of signing in
        /// </summary>
        public SignInConfiguration SignInConfiguration
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "");
                return m_signInConfiguration;
            }
        }

        /// <summary>
        /// Gets available capabilities of the LyncClient
        /// </summary>
        public LyncClientCapabilityTypes Capabilities
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, m_capabilities.ToString());
                return m_capabilities;
            }
            // Replaces the whole flag set; it raises no OnCapabilitiesChanged event.
            set
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, value.ToString());
                m_capabilities = value;
            }
        }

        /// <summary>
        /// manage the audio and video devices
        /// </summary>
        public DeviceManager DeviceManager
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "");
                return m_deviceManager;
            }
        }

        /// <summary>
        /// Gets all the delegator clients associated with the LyncClient
        /// </summary>
        public DelegatorClient[] DelegatorClients
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "");
                return m_delegatorClients;
            }
        }

        /// <summary>
        /// Gets a Utilities object containing well-known locations and so forth
        /// </summary>
        public Utilities Utilities
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "");
                return m_utilities;
            }
        }

        /// <summary>
        /// Returns whether client is in suppressed mode session
        /// </summary>
        public bool InSuppressedMode
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "");
                return m_inSuppressedMode;
            }
        }

        /// <summary>
        /// Asynchronous operation to sign in the LyncClient
        /// </summary>
        /// <param name="_userUri"></param>
        /// <param name="_domainAndUser"></param>
        /// <param name="_password"></param>
        /// <param name="_IMClientCallback"></param>
        /// <param name="_state"></param>
        /// <returns></returns>
        public AsynchronousOperation SignIn(string _userUri, string _domainAndUser, string _password, object _IMClientCallback, object _state)
        {
            // The credential and callback parameters are not read. Only the first call after
            // construction or sign-out flips m_signedIn, starts the registry monitor and moves the
            // state. Every call, repeats included, writes On to UpAndRunning.
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "");
            MELMEFENAsynOpr asynOpr = new MELMEFENAsynOpr();
            // AsyncState holds the client itself, not the caller's _state argument.
            asynOpr.AsyncState = this;
            if (!m_signedIn)
            {
                m_signedIn = true;
                StartRegistryMonitor();

                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Sign-in With capabilities " + m_sessionCapabilities);
                ClientState previousState = m_clientState;
                m_clientState = ClientState.ucClientStateSignedIn;
                // The event and the zero status code are produced only when the state really
                // changes, for example from Uninitialized or SignedOut to SignedIn.
                if (previousState != m_clientState)
                {
                    MELMEFENClientStateChanged eventData = new MELMEFENClientStateChanged(previousState, m_clientState);
                    StateChanged(this, eventData);
                    asynOpr.StatusCode = 0;
                }
            }
            MELMEFENHelper.setImProviderUpAndRunValue(m_constImProviderOn);
            return asynOpr;
        }

        /// <summary>
        /// Asynchronous operation to sign out of the LyncClient
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public AsynchronousOperation SignOut(object d, object e)
        {
            // The second argument carries the isFromLync flag from the observer's signedOut
            // callback. Any non-bool value, including null, counts as false.
            MELMEFENAsynOpr asynOpr = new MELMEFENAsynOpr();
            asynOpr.AsyncState = this;
            bool isFromLync = false;

            if (e is bool)
            {
                isFromLync = (bool)e;
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "isfromlync : " + isFromLync.ToString());
            // A signed-in client resets its contacts, moves to SignedOut, raises StateChanged,
            // stops the registry monitor and writes Off, in that order.
            if (m_signedIn)
            {
                m_signedIn = false;
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Sign-out");

                m_ContactMgr.resetContactManager();
                ClientState previousState = m_clientState;
                m_clientState = ClientState.ucClientStateSignedOut;
                asynOpr.StatusCode = 0;
                StateChanged(this, new MELMEFENClientStateChanged(previousState, m_clientState));

                StopRegistryMonitor();
                MELMEFENHelper.setImProviderUpAndRunValue(m_constImProviderOff);
                // The gateway is told of shutdown only when the sign-out did not come from Lync.
                // For example, SignOut(null, null) notifies it, while SignOut(null, true) does
                // not.
                if (!isFromLync)
                {
                    MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().shuttingDownEvent();
                }
            }
            else if (m_clientState == ClientState.ucClientStateSignedOut)
            {
                // A second sign-out while already SignedOut repeats only the gateway notification.
                // A client still Uninitialized or ShuttingDown falls through both branches and
                // changes nothing.
                if (!isFromLync)
                {
                    MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().shuttingDownEvent();
                }
            }

            return asynOpr;
        }

        /// <summary>
        /// Creates a ApplicationRegistration object for the current user (not supported)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public ApplicationRegistration CreateApplicationRegistration(string a, string b)
        {
            // Always returns null after logging.
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            return null;
        }

        /// <summary>
        /// Initializes object in OutlookClient mode
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <param name="ff"></param>
        /// <param name="ee"></param>
        /// <param name="aa"></param>
        /// <returns></returns>
        public AsynchronousOperation Initialize(String a, String b, String c, String d, String e, SupportedFeatures ff, object ee, Object aa)
        {
            // Always returns null after logging; none of the arguments are read.
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            return null;
        }

        /// <summary>
        /// Asynchronous operation to shut down the LyncClient
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public AsynchronousOperation Shutdown(object a, object b)
        {
            // Moves to ShuttingDown and raises StateChanged even when already in that state. It
            // leaves m_signedIn, the registry monitor and UpAndRunning unchanged.
            ClientState previousState = m_clientState;
            m_clientState = ClientState.ucClientStateShuttingDown;
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Shut down");
            MELMEFENAsynOpr asynOpr = new MELMEFENAsynOpr();
            asynOpr.AsyncState = this;
            asynOpr.StatusCode = 0;
            StateChanged(this, new MELMEFENClientStateChanged(previousState, m_clientState));
            return asynOpr;
        }

        #region Event Handlers

        /// <summary>
        /// Event informing subscribers that the user's capabilities have changed
        /// </summary>
        /// <param name="_eventSource"></param>
        /// <param name="_eventData"></param>
        public void CapabilitiesChanged(LyncClient _eventSource, PreferredCapabilitiesChangedEventData _eventData)
        {
            // While the gateway reports Outlook not running, the subscribers are discarded. Later
            // events therefore reach nobody until code subscribes again, even after Outlook is
            // running.
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                OnCapabilitiesChanged = null;
                return;
            }

            // The whole raise is wrapped, so a subscriber exception is logged here rather than
            // passed back to the observer's sessionCapabilities callback.
            try
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
                if (OnCapabilitiesChanged != null)
                {
                    OnCapabilitiesChanged(_eventSource, _eventData);
                }
            }
            catch (Exception ex)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, " ERROR : " + ex.ToString());
            }
        }

        /// <summary>
        /// Event triggered when the SDK is asking for credentials
        /// </summary>
        /// <param name="_eventSource"></param>
        /// <param name="_eventData"></param>
        public void CredentialRequested(LyncClient _eventSource, CredentialRequestedEventData _eventData)
        {
            // Same Outlook check as CapabilitiesChanged. Here a subscriber exception is not caught
            // and reaches the caller.
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                OnCredentialRequested = null;
                return;
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            if (OnCredentialRequested != null)
            {
                OnCredentialRequested(_eventSource, _eventData);
            }
        }

        /// <summary>
        /// Event informing subscribers a delegator client has been added
        /// </summary>
        /// <param name="_eventSource"></param>
        /// <param name="_eventData"></param>
        public void DelegatorClientAdded(LyncClient _eventSource, DelegatorClientCollectionEventData _eventData)
        {
            // Same Outlook check and clearing as the other handlers. Exceptions from subscribers
            // propagate to the caller.
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                OnDelegatorClientAdded = null;
                return;
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            if (OnDelegatorClientAdded != null)
            {
                OnDelegatorClientAdded(_eventSource, _eventData);
            }
        }

        /// <summary>
        /// Event informing subscribers a delegator client has been removed
        /// </summary>
        /// <param name="_eventSource"></param>
        /// <param name="_eventData"></param>
        public void DelegatorClientRemoved(LyncClient _eventSource, DelegatorClientCollectionEventData _eventData)
        {
            // Same Outlook check and clearing. No method in this class calls this one, so only
            // outside callers raise it.
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                OnDelegatorClientRemoved = null;
                return;
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            if (OnDelegatorClientRemoved != null)
            {
                OnDelegatorClientRemoved(_eventSource, _eventData);
            }
        }

        /// <summary>
        /// Event triggered when notification is received
        /// </summary>
        /// <param name="_eventSource"></param>
        /// <param name="_eventData"></param>
        public void NotificationReceived(LyncClient _eventSource, LyncClientNotificationReceivedEventData _eventData)
        {
            // Same Outlook check and clearing. Subscriber exceptions are not caught here.
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                OnNotificationReceived = null;
                return;
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            if (OnNotificationReceived != null)
            {
                OnNotificationReceived(_eventSource, _eventData);
            }
        }

        /// <summary>
        /// Event triggered when initial sign-in fails and will be retried
        /// </summary>
        /// <param name="_eventSource"></param>
        /// <param name="_eventData"></param>
        public void SignInDelayed(LyncClient _eventSource, SignInDelayedEventData _eventData)
        {
            // Same Outlook check and clearing. Subscriber exceptions are not caught here.
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                OnSignInDelayed = null;
                return;
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            if (OnSignInDelayed != null)
            {
                OnSignInDelayed(_eventSource, _eventData);
            }
        }

        /// <summary>
        /// Event triggered when the state of the client has changed
        /// </summary>
        /// <param name="_eventSource"></param>
        /// <param name="_eventData"></param>
        public void StateChanged(Client _eventSource, ClientStateChangedEventData _eventData)
        {
            // Called by SignIn, SignOut and Shutdown after they have already changed
            // m_clientState. When Outlook is not running, the state still changes but no
            // subscriber is told.
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                OnStateChanged = null;
                return;
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            if (OnStateChanged != null)
            {
                // Subscriber exceptions are logged so that SignIn and SignOut still finish their
                // remaining steps, such as stopping the monitor and writing UpAndRunning.
                try
                {
                    OnStateChanged(_eventSource, _eventData);
                }
                catch (Exception ex)
                {
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Exception : " + ex.ToString());
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Class to forward dorlavex api events to LyncClient instance
        /// </summary>
        internal class MELMEFENEventsWrapper : MELMEFENApiObserverWrapper
        {
            /// <summary>
            /// The same manager the client exposes through ContactManager, passed in by the
            /// client's constructor.
            /// </summary>
            MELMEFENContactManager m_contactManager;

            public MELMEFENEventsWrapper(MELMEFENContactManager contactManager)
            {
                m_contactManager = contactManager;
            }

            public override void connectionStateChange(int connState)
            {
                // Connection state is only logged; it does not change m_clientState.
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Connection state changed to: " + connState);
            }

            public override void contactPresence(int contactID, int prasenState)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "ContactID: " + contactID + "  Presence state: " + prasenState);
                // MELMEFENHelper maps the connector's presence code to the Lync presence status
                // before it is stored on the contact.
                m_contactManager.modifyContactAttribute(contactID, MELMEFENContactAttributesType.PresenceState, MELMEFENHelper.MELMEFENStatusTo_MSFT_PresenceStatus(prasenState));
            }

            public override void contactProperties(int contactId, System.Collections.Generic.Dictionary<string, string> props, int communicationCapabilities)
            {
                string propsString = String.Empty;
                try
                {
                    foreach (var property in props)
                    {
                        // Each pair adds a newline followed by "key = value". Two entries thus
                        // give two lines in the log message.
                        propsString = propsString + "\n" + property.Key + " = " + property.Value;
                    }
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Contact with properties " + propsString + " \n communicationCapabilities " + communicationCapabilities);
                    // The dictionary is turned into contact attributes, then the ID and capability
                    // mask from the callback are set on them before the contact is added.
                    MELMEFENContactAttributes cntAttributes = MELMEFENHelper.getContactPropertiesFromDictionary(props);
                    cntAttributes._ContactID = contactId;
                    cntAttributes._CommunicationCapabilities = communicationCapabilities;
                    var currentContact = m_contactManager.AddContactFromCommunicator(cntAttributes);
                    // Contact ID 0 is treated as the user's own contact: its properties register
                    // the self contact and trigger sign-in. Any other ID only adds a contact, and
                    // a null result from the manager skips this step.
                    if ((null != currentContact) && (contactId == 0))
                    {
                        m_melmefenImClient.initSelfContact(currentContact);
                    }
                }
                catch (Exception ex)
                {
                    // Conversion or add failures are logged, and the callback returns normally to
                    // the connector.
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Exception while adding the contact " + ex.ToString());
                }
            }
            public override void applicationSettings(Dictionary<string, string> props)
            {
                foreach (var property in props)
                {
                    // Only the defaultCallAction key is acted on. Its value becomes the
                    // connector's default dial service type, and other settings are ignored.
                    if (property.Key == "defaultCallAction")
                    {
                        BTBCIMClient.getGetMELMEFENApi().setDefaultDialServiceType(property.Value);
                        break;
                    }
                }
            }

            public override void contactRemoved(int contactId)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Contact Removed, ID: " + contactId);
                // The contact is removed by connector ID; the client state is not touched.
                m_contactManager.RemoveContactFromCommunicatorByContactID(contactId);
            }

            public override void disconnectReason(int disConnReason)
            {
                // The reason code is only logged; sign-out arrives separately through signedOut.
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Disconnect reason: " + disConnReason);
            }

            public override void sessionCapabilities(Int32 caps)
            {
                // Stored even before the self contact exists, so that SignIn can log it.
                m_melmefenImClient.m_sessionCapabilities = caps;
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "Received session capabilities : " + caps);
                // Once the self contact is known, the raw mask goes onto the contact, and the
                // converted LyncClientCapabilityTypes go out through CapabilitiesChanged.
                // m_capabilities is not updated.
                if (m_melmefenImClient.m_MELMEFENSelfContact != null)
                {
                    BTBCCCapabilitiesInfo cInfo = new BTBCCCapabilitiesInfo(MELMEFENHelper.getLyncClientCapabilityTypesFromMELMEFENCaps(caps));
                    m_melmefenImClient.m_MELMEFENSelfContact.setContactAttribute(MELMEFENContactAttributesType.CommunicationCapabilities, caps);
                    m_melmefenImClient.CapabilitiesChanged(m_melmefenImClient, cInfo);
                }
            }

            public override void signedOut(bool isFromLync)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, "User Sign-out");
                // The flag is boxed into SignOut's second argument, which SignOut unboxes to
                // decide whether to notify the gateway.
                m_melmefenImClient.SignOut(null, isFromLync);
            }
        }
    }
}
