/*
 * Keeps a local connection to a desktop client process named Communicator and turns its JSON
 * notifications into observer calls or events. initializeConnection starts a background thread.
 * Every 2 seconds, while that process runs and no session exists, the thread POSTs a JSON
 * registration to /connect, takes a session id from the reply and opens a WebSocket channel with
 * it. onEventReceived parses each WebSocket message and dispatches on its event name. It can send
 * follow-up commands through apiRequest as HTTP GET calls that carry the session id. The socket,
 * session id and connection state are shared by the polling thread and the socket callbacks.
 * cleanUpConnection resets all three, and clearConnection ends the polling loop.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Net;
using System.Threading;
using System.Diagnostics;
using System.Web.Script.Serialization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;

namespace TelriRia
{
    public class TelriRiaWrapper : MELMEFENConnectorWrapper
    {
        #region Private members
        /// <summary>
        /// Channel socket. It is null whenever no session is open, which is one of the polling
        /// loop's conditions for reconnecting.
        /// </summary>
        private WebSocket m_webSocket;
        /// <summary>
        /// Session id taken from the /connect reply. Empty means no session, and apiRequest adds
        /// the value to every command.
        /// </summary>
        private String m_strSessionId = "";
        /// <summary>
        /// True selects https/wss on port 5506, false selects http/ws on port 5505. This class only
        /// reads it.
        /// </summary>
        private Boolean m_bUsingSsl = true;
        private const string gUserAgent = "melmefenWSApi/v1.0";
        
        /// <summary>
        /// Set to Connecting before the HTTP registration, to Connected when the socket opens, and
        /// back to Disconnected by cleanUpConnection.
        /// </summary>
        private TelriRiaHelper.connectionState m_currentState;
        /// <summary>
        /// Unsignaled while polling. clearConnection sets it to end the loop in startConnection,
        /// and initwebsocket resets it before starting a new thread.
        /// </summary>
        private ManualResetEvent mResetEvent = new ManualResetEvent(false);
        private Thread m_communicatorThread;
        /// <summary>
        /// Gets most notifications only when m_bIsFromLyncWrapper is false; session capabilities
        /// are sent to it in either mode. It may be null, so every use checks first.
        /// </summary>
        private MELMEFENApiObserverWrapper m_MelmefenApiObserverHandler;
        private Mutex m_mutexData = new Mutex();
        /// <summary>
        /// Accumulates settings across ApplicationSettings notifications, with later values
        /// overwriting earlier keys. The whole dictionary is passed on each time.
        /// </summary>
        private Dictionary<string, string> m_appSettings = new Dictionary<string, string>();
        /// <summary>
        /// Bit mask from TelriRiaHelper.communicationCapabilitiesFromString. It stays zero until
        /// the first SessionCapabilities notification.
        /// </summary>
        private int m_nSessionCapabilities = 0;
        /// <summary>
        /// Sent as uuid in the registration JSON. When it is null or empty, no connection is
        /// attempted.
        /// </summary>
        private string m_strComponentUuid = null;
        /// <summary>
        /// Filled by the ApplicationData notification and handed to AllowSetForegroundWindow before
        /// the client window is shown.
        /// </summary>
        private string m_communicatorProcessId;
        /// <summary>
        /// When true, the registration name gets a Gateway Process suffix, contacts trigger
        /// presence requests and Presence notifications are forwarded.
        /// </summary>
        private bool m_bIsFromGatewayProcess;
        /// <summary>
        /// When true, settings and sign-out go out through this class's own events instead of the
        /// observer, and contacts are not requested.
        /// </summary>
        private bool m_bIsFromLyncWrapper;
        #endregion

        #region Public members
        #endregion

        #region events
        /// <summary>
        /// Raised with all accumulated settings, and only when m_bIsFromLyncWrapper is true.
        /// </summary>
        public event EventHandler<Dictionary<String, String>> applicationSetting;
        /// <summary>
        /// Raised with false on a SignedOut notification, and only when m_bIsFromLyncWrapper is
        /// true.
        /// </summary>
        public event EventHandler<Boolean> signedOut;
        #endregion

        #region methods
        /// <summary>
        /// The setter lets callers overwrite the mask that the last SessionCapabilities
        /// notification stored.
        /// </summary>
        public int sessionCapabilities
        {
            get { return m_nSessionCapabilities; }
            set { m_nSessionCapabilities = value; }
        }
        /// <summary>
        /// Win32 call that allows the given process to bring its own window to the foreground. It
        /// is used just before ShowClientWindow is requested.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool AllowSetForegroundWindow(int dwProcessId);
        /// <summary>
        /// Constructor
        /// </summary>
        public TelriRiaWrapper(string strComponentUuid, Object melmefenApiObserverHandler, bool bIsFromGatewayProcess, bool bIsFromLyncWrapper)
        {
            m_strComponentUuid = strComponentUuid;
            m_bIsFromGatewayProcess = bIsFromGatewayProcess;
            // Registers the certificate check for HTTPS requests made through ServicePointManager
            // in this process.
            ServicePointManager.ServerCertificateValidationCallback += ServerCertificateValidation.ValidateServerCertificate;
            // The observer arrives as Object and is cast here. A null argument leaves the handler
            // null, which every later use tolerates.
            m_MelmefenApiObserverHandler = (MELMEFENApiObserverWrapper)melmefenApiObserverHandler;
            m_bIsFromLyncWrapper = bIsFromLyncWrapper;
        }
        ~TelriRiaWrapper()
        {
        }

        //Clean up the resource
        private void cleanUpConnection()
        {
            // State is set first so the polling loop sees Disconnected. Together with the null
            // socket and empty id, this lets the next tick reconnect.
            m_currentState = TelriRiaHelper.connectionState.Disconnected;
            if (isWebSocketConnected())
            {
                // Close is only called on a connected socket; a socket that is still opening is
                // simply dropped.
                m_webSocket.Close();
            }
            m_webSocket = null;
            m_strSessionId = "";
        }

        /// <summary>
        /// Starts the background thread that connects to Communicator
        /// </summary>
        private void initwebsocket()
        {
            // Reset first so that a clearConnection from an earlier run does not end the new loop
            // at once.
            mResetEvent.Reset();
            m_communicatorThread = new Thread(startConnection);
            m_communicatorThread.Start();
        }

        private bool isWebSocketConnected()
        {
            if (m_webSocket == null)
                return false;

            return m_webSocket.IsConnected;
        }

        private bool isCommunicatorRunning()
        {
            // Matches by process name without extension, so any running process with that name
            // counts.
            if (System.Diagnostics.Process.GetProcessesByName("Communicator").Length == 0) // If Communicator is not running
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Communicator is not running");
                return false;
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Communicator is running");
            return true;
        }

        /// <summary>
        /// Internal method to (re)initialize connection to Communicator.
        /// </summary>
        private void startConnection()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            // Polls every 2 seconds until clearConnection sets mResetEvent. A connect is tried
            // only when the socket is null, the session id is empty and the state is Disconnected.
            // cleanUpConnection restores all three, so after any failure or close the next tick
            // reconnects.
            while (!mResetEvent.WaitOne(2000))
            {
                if (isCommunicatorRunning())
                {
                    if (m_webSocket == null && m_strSessionId == "" && m_currentState == TelriRiaHelper.connectionState.Disconnected)
                    {
                        AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Connect to communicator");
                        connectToCommunicator();
                        continue;
                    }
                }
            }
        }

        private string getConnectionInfoJsonString()
        {
            // Without a uuid the result is empty, and connectToCommunicator returns before it
            // changes any state.
            if (Ext.IsNullOrEmpty(m_strComponentUuid))
                return "";

            connecionInfo connectionInfo = new connecionInfo();
            connectionInfo.uuid = m_strComponentUuid;
            // Major and minor version joined with a dot, for example 3 and 2 give "3.2".
            connectionInfo.version = Globals.ApplicationGlobals.getVersionMajor() + "." + Globals.ApplicationGlobals.getVersionMinor();
            connectionInfo.localized_strings = new localizationString();
            connectionInfo.localized_strings.en = new localizationStringEn();
            connectionInfo.localized_strings.en.name = Globals.ApplicationGlobals.getProductName() + " Outlook Add-in";
            connectionInfo.localized_strings.en.vendor = Globals.ApplicationGlobals.getCompanyName();
            connectionInfo.localized_strings.en.description = "Outlook Add-in for " + Globals.ApplicationGlobals.getProductName();

            // Gateway instances register under a distinct name and description by appending the
            // same suffix to both.
            if (m_bIsFromGatewayProcess)
            {
                connectionInfo.localized_strings.en.name += ", Gateway Process";
                connectionInfo.localized_strings.en.description += ", Gateway Process";
            }

            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            return jsonSerializer.Serialize(connectionInfo);
        }

        private string createDefaultUrlforRequest(bool isWebSocket = false)
        {
            // Only the scheme and port depend on SSL. With SSL on, true gives wss and false gives
            // https, both on port 5506.
            string weburl = "localhost.desktop-app.example:" + (m_bUsingSsl ? "5506" : "5505");

            if (isWebSocket)
            {
                return (m_bUsingSsl ? "wss" : "ws") + "://" + weburl;
            }

            return (m_bUsingSsl ? "https" : "http") + "://" + weburl;
        }

        private void connectToCommunicator()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Enter");
            string connectionInfoStr = getConnectionInfoJsonString();
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Connection info string: " + connectionInfoStr);
            if (Ext.IsNullOrEmpty(connectionInfoStr))
                return;

            // Stays Connecting until onWebSocketOpen or a reset. While it is not Disconnected, the
            // polling loop starts no new attempt.
            m_currentState = TelriRiaHelper.connectionState.Connecting;
            string reqUri = createDefaultUrlforRequest(false) + "/connect";
            try
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Creating webrequest for getting session id with url : " + reqUri);
                HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(reqUri);
                myReq.KeepAlive = false;
                myReq.Method = "POST";
                // A null Proxy sends the request straight to the local port instead of through any
                // configured system proxy.
                myReq.Proxy = null;
                myReq.UserAgent = gUserAgent;
                byte[] data = System.Text.UTF8Encoding.UTF8.GetBytes(connectionInfoStr);
                myReq.ContentType = "application/json; charset=UTF-8";
                // The length is the UTF-8 byte count rather than the character count, so non-ASCII
                // product names still match the body.
                myReq.ContentLength = data.Length;

                using (Stream requestStream = myReq.GetRequestStream())
                    requestStream.Write(data, 0, data.Length);

                // GetResponse throws WebException for failure statuses, which lands in the catch
                // below and resets the connection.
                using (StreamReader reader = new StreamReader(((HttpWebResponse)myReq.GetResponse()).GetResponseStream()))
                {
                    var responseText = reader.ReadToEnd();
                    // The session id is the first GUID-shaped token in the reply, with hyphens
                    // optional. If nothing matches, no channel is opened and everything is reset,
                    // so the polling loop tries again.
                    Regex regex = new Regex(@"[0-9a-f]{8}-?[0-9a-f]{4}-?4[0-9a-f]{3}-?[89ab][0-9a-f]{3}-?[0-9a-f]{12}", RegexOptions.IgnoreCase);
                    if (regex.IsMatch(responseText))
                    {
                        // Takes the first match only, with hyphens kept or omitted exactly as the
                        // reply sent them.
                        m_strSessionId = regex.Match(responseText).ToString();
                        AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Got session id: " + m_strSessionId);
                        // Runs on the polling thread. The state stays Connecting until the
                        // socket's OnOpen fires.
                        startChannel();
                    }
                    else
                    {
                        cleanUpConnection();
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a refused connection while the client is starting, resets
                // everything so the next tick retries.
                cleanUpConnection();
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Exception in getting session Id Http request: " + e.Message);
            }
        }

        private void startChannel()
        {
            // The session id goes into the query string as it was matched.
            string webSocketUrl = createDefaultUrlforRequest(true) + "/channel?session_id=" + m_strSessionId;
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  GetType().Name,  MethodInfo.GetCurrentMethod().Name, "Starting connection with WebSocket using url : " + webSocketUrl);

            // Handlers are attached before Connect so that open, error and close events raised
            // during connecting are all handled.
            m_webSocket = new WebSocket(webSocketUrl);
            m_webSocket.OnOpen += (sender, e) =>
            {
                onWebSocketOpen();
            };
            m_webSocket.OnMessage += (sender, e) =>
            {
                onEventReceived(e.Data);
            };
            m_webSocket.OnError += (sender, e) =>
            {
                onWebSocketError(e.Message);
            };
            m_webSocket.OnClose += (sender, e) =>
            {
                onWebSocketClose(e.Reason);
            };

            m_webSocket.Connect();
        }

        public void onWebSocketOpen()
        {
            // Only marks the state. The registration flow continues when a "registration"
            // notification arrives.
            m_currentState = TelriRiaHelper.connectionState.Connected;
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "WebSocket open");
        }

        public void onWebSocketError(string data)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "WebSocket error: " + data);
        }

        public void onWebSocketClose(string data)
        {
            // Resetting on close makes the polling loop reconnect on its next tick, as long as
            // Communicator is still running.
            cleanUpConnection();
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "WebSocket close: " + data);
        }

        public void onEventReceived(string data)
        {
            var jsonSerializer = new JavaScriptSerializer();
            // Messages are expected as {"notification":{"Event":...,"parameters":{...}}}, mapped
            // onto the classes at the end of this file.
            notificationReceivedParams receivedNotificationParams = jsonSerializer.Deserialize<notificationReceivedParams>(data);
            // Heartbeats are dropped before logging so they don't fill the log.
            if (receivedNotificationParams.notification.Event == "heartbeat")
            {
                return;
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Event received: " + receivedNotificationParams.notification.Event);
            switch (receivedNotificationParams.notification.Event)
            {
                case "registration":
                    // accepted arrives as a string. Convert.ToBoolean takes "true" or "false" in
                    // any case, and null gives false.
                    bool accepted = Convert.ToBoolean(receivedNotificationParams.notification.parameters.accepted);

                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, accepted ? "Registration accepted" : "Registration declined");
                    if (accepted)
                    {
                        // In Lync wrapper mode only settings are subscribed. Otherwise goOnOnline
                        // subscribes to the full event set and requests contacts.
                        if (m_bIsFromLyncWrapper)
                        {
                            subscribeForApplicationSettings();
                        }
                        else
                        {
                            goOnOnline();
                        }
                    }
                    else
                    {
                        // A declined registration drops the session, so the polling loop registers
                        // again on its next tick.
                        cleanUpConnection();
                    }

                    break;
                case "SignedOut":
                    {
                        AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "User signed out");
                        if (m_MelmefenApiObserverHandler != null)
                        {
                            if (!m_bIsFromLyncWrapper)
                            {
                                m_MelmefenApiObserverHandler.signedOut(false);
                            }
                        }
                        if (m_bIsFromLyncWrapper)
                        {
                            signedOut(this, false);
                        }
                    }
                    break;
                case "ContactProperties":
                    {
                        // Contacts without an id are ignored, since the id becomes the integer key
                        // passed to the observer.
                        if (Ext.IsNullOrEmpty(receivedNotificationParams.notification.parameters.id))
                        {
                            break;
                        }

                        Dictionary<String, String> contactProperties = new Dictionary<string, string>();

                        foreach (ContactProperties property in receivedNotificationParams.notification.parameters.properties)
                        {
                            // Duplicate property keys keep the last value.
                            contactProperties[property.property.key] = property.property.value;
                        }

                        // These two are set after the properties, so they override any properties
                        // with the same names.
                        contactProperties["ContactID"] = receivedNotificationParams.notification.parameters.id;
                        contactProperties["ContactCapabilities"] = receivedNotificationParams.notification.parameters.comms_caps;

                        // When Email is missing, Jid is copied into it. With neither present, the
                        // contact is dropped: no observer call and no presence request.
                        if (!contactProperties.ContainsKey("Email"))
                        {
                            if (contactProperties.ContainsKey("Jid"))
                                contactProperties["Email"] = contactProperties["Jid"];
                            else
                                break;
                        }

                        if (m_MelmefenApiObserverHandler != null)
                        {
                            if (!m_bIsFromLyncWrapper)
                            {
                                // The string id is converted to int, and comms_caps goes through
                                // the same bit-mask conversion as session capabilities.
                                m_MelmefenApiObserverHandler.contactProperties(Convert.ToInt32(receivedNotificationParams.notification.parameters.id), contactProperties, TelriRiaHelper.communicationCapabilitiesFromString(receivedNotificationParams.notification.parameters.comms_caps));
                            }
                        }
                        // Only the gateway process asks for each contact's presence. The answer
                        // comes back later as a Presence notification.
                        if (m_bIsFromGatewayProcess && !m_bIsFromLyncWrapper)
                        {
                            requestContactPresence(receivedNotificationParams.notification.parameters.id);
                        }
                    }
                    break;
                case "ApplicationSettings":
                    {
                        foreach (ApplicationSettings setting in receivedNotificationParams.notification.parameters.settings)
                        {
                            m_appSettings[setting.setting.key] = setting.setting.value;

                            // The two logging switches are also applied to the logger at once.
                            if (setting.setting.key == "EnableAdvancedLogging" || setting.setting.key == "EnableBasicLogging")
                                AllaTro.Log.getLoggerInstance().handleApplicationLoggingSetting(setting.setting.key, setting.setting.value);
                        }
                        if (m_MelmefenApiObserverHandler != null)
                        {
                            if (!m_bIsFromLyncWrapper)
                            {
                                m_MelmefenApiObserverHandler.applicationSettings(m_appSettings);
                            }
                        }
                        if (m_bIsFromLyncWrapper)
                        {
                            applicationSetting(this, m_appSettings);
                        }
                    }
                    break;
                case "ApplicationData":
                    if (!Ext.IsNullOrEmpty(receivedNotificationParams.notification.parameters.process_id))
                    {
                        // An ApplicationData without process_id keeps the previously stored id.
                        m_communicatorProcessId = receivedNotificationParams.notification.parameters.process_id;
                    }
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "ApplicationData process Id: " + m_communicatorProcessId);
                    break;
                case "SessionCapabilities":
                    {
                        AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Session capabilities: " + receivedNotificationParams.notification.parameters.capabilities);
                        // The previous mask is kept to detect the first change from zero to some
                        // capabilities.
                        int sessionCapabilitiesPrev = m_nSessionCapabilities;
                        m_nSessionCapabilities = TelriRiaHelper.communicationCapabilitiesFromString(receivedNotificationParams.notification.parameters.capabilities);
                        if (m_MelmefenApiObserverHandler != null)
                        {
                            m_MelmefenApiObserverHandler.sessionCapabilities(m_nSessionCapabilities);
                        }
                        // Request settings and contacts once capabilities become available
                        if (sessionCapabilitiesPrev == 0 && m_nSessionCapabilities > 0)
                        {
                            Dictionary<string, string> param = new Dictionary<string, string>();
                            apiRequest("RequestSettings", param);

                            // apiRequest added session_id and cmd to param, so it must be cleared
                            // before reuse or Add would throw on the duplicate keys.
                            param.Clear();
                            if (!m_bIsFromLyncWrapper)
                            {
                                apiRequest("RequestContacts", param);
                            }
                        }
                    }
                    break;
                case "Presence":
                    // Presence is forwarded only from the gateway process, which is also the only
                    // one that requests it.
                    if (m_bIsFromGatewayProcess && m_MelmefenApiObserverHandler != null)
                    {
                        if (!m_bIsFromLyncWrapper)
                        {
                            // Unknown presence words map to Offline in stringToPresenceState.
                            m_MelmefenApiObserverHandler.contactPresence(Convert.ToInt32(receivedNotificationParams.notification.parameters.id), (int)TelriRiaHelper.stringToPresenceState(receivedNotificationParams.notification.parameters.PresenceStatus));
                        }
                    }
                    break;
                case "ContactRemoved":
                    {
                        if (m_MelmefenApiObserverHandler != null)
                        {
                            if (!m_bIsFromLyncWrapper)
                            {
                                m_MelmefenApiObserverHandler.contactRemoved(Convert.ToInt32(receivedNotificationParams.notification.parameters.id));
                            }
                        }
                    }
                    break;
                case "ClearLogs":
                    AllaTro.Log.getLoggerInstance().ClearAllLogs();
                    break;
            }
        }

        private void apiRequest(String reqname, Dictionary<string, string> param)
        {
            // Commands are silently dropped while the socket is not connected.
            if (!isWebSocketConnected())
            {
                return;
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Request Name: " + reqname);
            // This changes the caller's dictionary, and Add throws if these keys already exist, so
            // callers pass a fresh or cleared dictionary.
            param.Add("session_id", m_strSessionId);
            param.Add("cmd", reqname);
            string reqUrl = createDefaultUrlforRequest(false) + "/api?";
            
            // Builds key=value pairs joined by "&" in the dictionary's enumeration order, escaping
            // values but not keys. For example, id=7 gives
            // /api?id=7&session_id=S&cmd=RequestContactPresence.
            int count = 0;
            foreach (KeyValuePair<string, string> p in param)
            {
                reqUrl += p.Key;
                reqUrl += "=" + Uri.EscapeDataString(p.Value);
                count++;
                if (count != param.Count)
                {
                    reqUrl += "&";
                }
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Request Uri: " + reqUrl);
            try
            {
                HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(reqUrl);
                myReq.Method = "GET";
                myReq.Proxy = null;
                myReq.UserAgent = gUserAgent;
                var callback = new AsyncCallback(postRequestFinished);
                // The request runs asynchronously. Completion is handled in postRequestFinished,
                // and nothing waits for the result.
                myReq.BeginGetResponse(callback, myReq);
            }
            catch (Exception e)
            {

                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Exception in HttpWebRequest post request: " + e.Message);
            }
        }

        private void postRequestFinished(IAsyncResult result)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, " Enter");
            try
            {
                if (result != null)
                {
                    HttpWebRequest myReq = (HttpWebRequest)result.AsyncState;
                    if (myReq != null)
                    {
                        AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, " Got request object");
                        // EndGetResponse throws WebException for error statuses, which the catch
                        // below handles.
                        HttpWebResponse myResponse = (HttpWebResponse)myReq.EndGetResponse(result);
                        if (myResponse != null)
                        {
                            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodInfo.GetCurrentMethod().Name, " CLosing response object");
                            // The response body is not read; the response is only closed so its
                            // connection is released.
                            myResponse.Close();
                        }
                    }  
                }
            }
            catch (Exception e)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, GetType().Name, MethodInfo.GetCurrentMethod().Name, "Exception in HttpWebRequest callback : " + e.Message);
                // An error status still comes with a response, which is closed here.
                WebException webException = e as WebException;
                if (webException != null && webException.Response != null)
                    webException.Response.Close();
            }
        }

        private void requestContactPresence(string contactID)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("id", contactID);
            // The result arrives as a Presence notification on the WebSocket, not in this HTTP
            // reply.
            apiRequest("RequestContactPresence", param);
        }

        private void goOnOnline()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("events", "ContactChanges,PresenceChanges,Calls,Settings");
            apiRequest("SubscribeEvents", param);
            // Cleared because the first apiRequest added session_id and cmd to the same
            // dictionary.
            param.Clear();
            apiRequest("RequestContacts", param);          
        }

        private void subscribeForApplicationSettings()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("events", "Settings");
            apiRequest("SubscribeEvents", param);
        }

        private void startClientCommunication(Dictionary<string, string> param)
        {
            apiRequest("StartCommunication", param);
            // If no ApplicationData has arrived, the id is null and Convert.ToInt32 yields 0.
            AllowSetForegroundWindow(Convert.ToInt32(m_communicatorProcessId));
            // Cleared so that ShowClientWindow carries only session_id and cmd.
            param.Clear();
            apiRequest("ShowClientWindow", param);
        }

        /// <summary>
        /// The addr variants pass addresses and the _ID variants pass ids. All of them ignore a
        /// null or empty list and differ only in the key and type they send.
        /// </summary>
        private void commVoIPCall(string strContactList)
        {
            if (Ext.IsNullOrEmpty(strContactList))
                return;

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("addr", strContactList);
            param.Add("type", "VoIPCall");
            startClientCommunication(param);
        }

        private void commVoIPCall_ID(string strContactList)
        {
            if (Ext.IsNullOrEmpty(strContactList))
                return;

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("id", strContactList);
            param.Add("type", "VoIPCall");
            startClientCommunication(param);
        }

        private void commVideoCall(string strContactList)
        {
            if (Ext.IsNullOrEmpty(strContactList))
                return;

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("addr", strContactList);
            param.Add("type", "VideoCall");
            startClientCommunication(param);
        }

        private void commVideoCall_ID(string strContactList)
        {
            if (Ext.IsNullOrEmpty(strContactList))
                return;

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("id", strContactList);
            param.Add("type", "VideoCall");
            startClientCommunication(param);
        }

        private void commXsiCall(string strContactList)
        {
            if (Ext.IsNullOrEmpty(strContactList))
                return;

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("addr", strContactList);
            param.Add("type", "XsiCall");
            startClientCommunication(param);
        }

        private void commXsiCall_ID(string strContactList)
        {
            if (Ext.IsNullOrEmpty(strContactList))
                return;

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("id", strContactList);
            param.Add("type", "XsiCall");
            startClientCommunication(param);
        }

        private void commIM(string strContactList)
        {
            if (Ext.IsNullOrEmpty(strContactList))
                return;

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("addr", strContactList);
            param.Add("type", "IM");
            startClientCommunication(param);
        }

        private void commIM_ID(string strContactList)
        {
            if (Ext.IsNullOrEmpty(strContactList))
                return;

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("id", strContactList);
            param.Add("type", "IM");
            startClientCommunication(param);
        }

        /// <summary>
        /// Starts the polling thread. The first connect attempt follows the first 2-second wait.
        /// </summary>
        public override void initializeConnection()
        {
            initwebsocket();
        }

        public override void clearConnection()
        {
            // The event is set first so the loop exits at its next wait, and then the session is
            // torn down. The thread is not joined.
            mResetEvent.Set();
            cleanUpConnection();
        }

        public override bool isClientRunning()
        {
            return isCommunicatorRunning();
        }

        public override bool isConnected()
        {
            return isWebSocketConnected();
        }

        /// <summary>
        /// Maps each CommunicationType to its command. Values not listed fall through and send
        /// nothing.
        /// </summary>
        public override void startCommunication(CommunicationType type, String participants)
        {
            switch (type)
            {
                case CommunicationType.CtIm: // IM
                    commIM(participants);
                    break;
                case CommunicationType.CtVoIPCall: // Call
                    commVoIPCall(participants);
                    break;
                case CommunicationType.CtXsiCall: // Call
                    commXsiCall(participants);
                    break;
                case CommunicationType.CtVideoCall: // Video Call
                    commVideoCall(participants);
                    break;
                case CommunicationType.CtIm_ID: // IM by Id
                    commIM_ID(participants);
                    break;
                case CommunicationType.CtVoIPCall_ID: // Call by Id
                    commVoIPCall_ID(participants);
                    break;
                case CommunicationType.CtXsiCall_ID: // Call by Id
                    commXsiCall_ID(participants);
                    break;
                case CommunicationType.CtVideoCall_ID: // Video Call by Id
                    commVideoCall_ID(participants);
                    break;
            }
        }

        /// <summary>
        /// Same value the sessionCapabilities property returns.
        /// </summary>
        public override int getCommunicatorSessionCapabilities()
        {
            return m_nSessionCapabilities;   
        }
       
        #endregion
    }

    /// <summary>
    /// JSON shape of one WebSocket message, filled by JavaScriptSerializer from matching property
    /// names.
    /// </summary>
    public class notificationReceivedParams
    {
        public ReceivedParams notification { get; set; }
    }

    public class ReceivedParams
    {
        /// <summary>
        /// Matched case-sensitively against the switch in onEventReceived.
        /// </summary>
        public string Event { get; set; }
        public Parameters parameters { get; set; }
    }
    /// <summary>
    /// Each event fills only some fields. For example, ContactProperties uses id, comms_caps and
    /// properties, while SessionCapabilities uses capabilities.
    /// </summary>
    public class Parameters
    {
        // For Contact Properties
        public string comms_caps { get; set; }
        public string id { get; set; }
        public string accepted { get; set; }
        public string process_id { get; set; }
        public string version { get; set; }
        public string events { get; set; }
        public string Location { get; set; }
        public string PresenceStatus { get; set; }
        public string StatusText { get; set; }
        public string capabilities { get; set; }
        public ContactProperties[] properties { get; set; }
        public ApplicationSettings[] settings { get; set; }
    }

    public class ContactProperties
    {
        public cProperty property { get; set; }
    }

    public class ApplicationSettings
    {
        public cProperty setting { get; set; }
    }

    public class cProperty
    {
        public string key { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// Registration body for /connect, serialized as
    /// {"uuid":...,"version":...,"localized_strings":{"en":{"name","description","vendor"}}}.
    /// </summary>
    public class connecionInfo
    {
        public string uuid { get; set; }
        public string version { get; set; }
        public localizationString localized_strings { get; set; }
    }

    public class localizationString
    {
        public localizationStringEn en { get; set; }
    }

    public class localizationStringEn
    {
        public string name { get; set; }
        public string description { get; set; }
        public string vendor { get; set; }
    }
}
