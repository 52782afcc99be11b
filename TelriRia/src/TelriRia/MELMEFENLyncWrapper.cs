/*
 * Connects the desktop Lync client to the observer and to a web-socket wrapper. A background
 * thread checks every 2000 ms for a running "lync" process and, once the client is signed in,
 * sends the user's own contact and every group contact to the observer. Lync events then keep
 * contacts, presence and capabilities current. The two contact dictionaries, m_nextContactId and
 * m_currentState are shared by the polling thread and the Lync event callbacks, and
 * cleanUpConnection resets all of them. initializeConnection must run first to start polling;
 * clearConnection ends it. Calls to a bare phone number go through the web-socket wrapper, while
 * other addresses go through Lync automation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Extensibility;
namespace TelriRia
{
    /// <summary>
    /// Implements MELMEFENConnectorWrapper over the Lync client, with the web-socket wrapper
    /// handling settings, sign-out and number-only calls.
    /// </summary>
    class MELMEFENLyncWrapper : MELMEFENConnectorWrapper
    {
        /// <summary>
        /// Maps a contact address (UriWithoutScheme) to the ID it was given. It is also the
        /// membership test that presence and removal updates check before reaching the observer.
        /// </summary>
        Dictionary<string, int> m_ContactIMToID = new Dictionary<string, int>();
        /// <summary>
        /// Holds the last property dictionary sent for each ID. Entries are replaced on each resend
        /// and removed with the contact.
        /// </summary>
        Dictionary<int, Dictionary<string, string>> m_ContactIDToContact = new Dictionary<int, Dictionary<string, string>>();
        /// <summary>
        /// Stays unset while polling runs; clearConnection sets it, which ends the startConnection
        /// loop.
        /// </summary>
        ManualResetEvent mResetEvent = new ManualResetEvent(false);
        private TelriRiaWrapper m_WsWrapper;
        private MELMEFENApiObserverWrapper m_MelmefenApiObserverHandler;
        private bool m_bIsFromGatewayProcess;
        /// <summary>
        /// Next free contact ID. It returns to 0 on cleanup, and since fetchContactFromLync sends
        /// the user's own contact first, that contact always gets ID 0.
        /// </summary>
        private int m_nextContactId = 0;
        /// <summary>
        /// Address of the contact with ID 0. OnCapabilitiesChanged compares against it to recognise
        /// the user's own contact.
        /// </summary>
        private String m_SelfContactIMAddress;
        private LyncClientCapabilityTypes m_lyncCaps = LyncClientCapabilityTypes.All;
        /// <summary>
        /// Call types every contact and the session always advertise; ",IM" is appended when Text
        /// capability is present.
        /// </summary>
        private const string m_capabilityString = "VoipCall,VideoCall,XsiCall";
        /// <summary>
        /// Set from the own contact's Text capability in OnCapabilitiesChanged and read by
        /// prepareCapabilities.
        /// </summary>
        private bool m_bIsIMEnabledForSelf = false;

        /// <summary>
        /// Information types passed to each Subscribe call, so the client keeps these two up to
        /// date for subscribed contacts.
        /// </summary>
        private ContactInformationType[] m_ContactInformationTypes = new ContactInformationType[]{ContactInformationType.Availability, 
                                                                       ContactInformationType.Capabilities,
                                                                       };

        // lync objects

        Thread m_lyncThread;
        /// <summary>
        /// The only values this class assigns are Uninitialized and SignedIn. The polling loop
        /// connects only while it is Uninitialized.
        /// </summary>
        ClientState m_currentState = ClientState.Uninitialized;
        LyncClient m_LyncClient = null;
        /// <summary>
        /// Replaced on each sign-in and unsubscribed on cleanup.
        /// </summary>
        ContactSubscription m_ContactSubscription = null;

        /// <summary>
        /// The observer is cast to MELMEFENApiObserverWrapper after the web-socket wrapper is built,
        /// so a different type throws InvalidCastException from this constructor.
        /// </summary>
        public MELMEFENLyncWrapper(string strComponentUuid, 
                               object melmefenApiObserverHandler, 
                               bool bIsFromGatewayProcess)
        {
            m_WsWrapper = new TelriRiaWrapper(strComponentUuid, melmefenApiObserverHandler, bIsFromGatewayProcess, true);
            // Both handlers are hooked before initializeConnection can run, so settings and
            // sign-out from the web socket reach the observer from the start.
            m_WsWrapper.applicationSetting += M_WsWrapper_applicationSetting;
            m_WsWrapper.signedOut += M_WsWrapper_signedOut;
            m_bIsFromGatewayProcess = bIsFromGatewayProcess;
            m_MelmefenApiObserverHandler = (MELMEFENApiObserverWrapper)melmefenApiObserverHandler;
        }

        /// <summary>
        /// The bool argument is not used. This path always reports signedOut(false), while a client
        /// that turns Invalid reports true.
        /// </summary>
        private void M_WsWrapper_signedOut(object sender, bool e)
        {
             AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                       System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                       "Signed Out from communicator");
             // Cleans up only if a connection to the client had been made; otherwise the state is
             // already clear.
             if(m_currentState != ClientState.Uninitialized && m_LyncClient != null)
                 cleanUpConnection();
            m_MelmefenApiObserverHandler.signedOut(false);
        }

        private void M_WsWrapper_applicationSetting(object sender, Dictionary<string, string> e)
        {
            // Settings from the web socket are passed to the observer unchanged.
            m_MelmefenApiObserverHandler.applicationSettings(e);
        }

        private void initwebsocket()
        {
            // Reset first, so a Set left by an earlier clearConnection does not end the new
            // thread's loop at its first wait.
            mResetEvent.Reset();
            m_WsWrapper.initializeConnection();
            // A new polling thread is started on each call.
            m_lyncThread = new Thread(startConnection);
            m_lyncThread.Start();
        }

        /// <summary>
        /// Returns everything to the state before the first sign-in. IDs restart at 0, so contacts
        /// are renumbered when they are sent again after a reconnect.
        /// </summary>
        private void cleanUpConnection()
        {
            m_ContactIMToID.Clear();
            m_ContactIDToContact.Clear();
            m_SelfContactIMAddress = "";
            m_bIsIMEnabledForSelf = false;
            m_currentState = ClientState.Uninitialized;
            m_LyncClient = null;
            m_nextContactId = 0;
            // No subscription exists until the first sign-in.
            if (m_ContactSubscription != null)
                m_ContactSubscription.Unsubscribe();
        }

        /// <summary>
        /// Polling thread body. It keeps looping after sign-in but does nothing until the state
        /// goes back to Uninitialized, for example after the client turns Invalid.
        /// </summary>
        private void startConnection()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      "Enter");

            while (true)
            {
                // WaitOne returns true only when mResetEvent is set by clearConnection, which is the
                // only way out of this loop; otherwise it times out after 2000 ms and polls again.
                if (mResetEvent.WaitOne(2000))
                    break; // exit thread
                // Both checks are needed: the process must exist for GetClient to find a client,
                // and the state check stops a connected session from being fetched again.
                if (isLyncRunning() && m_currentState == ClientState.Uninitialized)
                {
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                              "Connect to communicator");
                    connectToLync();
                }
            }
        }

        /// <summary>
        /// Synchronized locks on this instance, so the polling thread and a StateChanged callback
        /// cannot run the connection steps at the same time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void connectToLync()
        {
            // The polling thread and the client's sign-in event may both get here; the second one
            // finds the session signed in already.
            if (m_currentState == ClientState.SignedIn)
                return;
            try
            {
                // A failure here, such as no client being available, is caught below and leads to
                // cleanup and a retry on a later poll.
                m_LyncClient = LyncClient.GetClient(false);
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                          System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                          "Enter");
                // Hooked before the state check, so a client that is running but not yet signed in
                // still triggers connectToLync through M_LyncClient_StateChanged once it signs in.
                // Each handler is unhooked before it is hooked, so that a client got again on a
                // later poll or reconnect has it once.
                m_LyncClient.StateChanged -= M_LyncClient_StateChanged;
                m_LyncClient.StateChanged += M_LyncClient_StateChanged;

                // Contacts are read only from a signed-in client. Any other state waits for the
                // next poll or for the StateChanged handler hooked above.
                if (m_LyncClient != null && m_LyncClient.State == ClientState.SignedIn)
                {
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                              "Got Lync client");
                    // The state is set before fetching, so a nested StateChanged call during the
                    // fetch returns at the top guard.
                    m_currentState = ClientState.SignedIn;
                    // A new subscription is created for each sign-in, because cleanUpConnection
                    // unsubscribes the previous one.
                    m_ContactSubscription = m_LyncClient.ContactManager.CreateSubscription();
                    m_lyncCaps = m_LyncClient.Capabilities;

                    m_LyncClient.CapabilitiesChanged -= M_LyncClient_CapabilitiesChanged;
                    m_LyncClient.CapabilitiesChanged += M_LyncClient_CapabilitiesChanged;

                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                              "Contact fetching  start");
                    // Sends the own contact and all group contacts, and hooks their change events.
                    fetchContactFromLync();
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                              "Contact fetching  end");
                }
                else
                {
                    // Dropping the field keeps the state at Uninitialized, so the polling loop
                    // tries again.
                    m_LyncClient = null;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the polling thread keeps running.
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR,  this.GetType().Name,
                                                          System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                          "Exception in Lync connection: " + ex.Message);
                // Back to Uninitialized, so the polling loop connects again.
                cleanUpConnection();
            }
        }

        private void M_LyncClient_CapabilitiesChanged(object sender, PreferredCapabilitiesChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on the client's event thread. Invalid means the client went away, so the cached
        /// contacts are cleared and the observer is told through signedOut(true).
        /// </summary>
        private void M_LyncClient_StateChanged(object sender, ClientStateChangedEventArgs e)
        {
            if (e.NewState == ClientState.Invalid)
            {
                cleanUpConnection();
                m_MelmefenApiObserverHandler.signedOut(true);
            }
            else if (e.NewState == ClientState.SignedIn && m_currentState != ClientState.SignedIn)
            {
                // Reached when the client signs in after an earlier poll found it running but not
                // signed in.
                connectToLync();
            }
        }

        /// <summary>
        /// Order matters: the own contact is sent before any group contact, so it takes ID 0 and
        /// sets m_SelfContactIMAddress before OnCapabilitiesChanged compares against it.
        /// </summary>
        private void fetchContactFromLync()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      "Enter");
            // Guards against the client having left SignedIn between the connect check and this
            // call.
            if (m_LyncClient.State != ClientState.SignedIn)
                return;

            // After cleanup m_nextContactId is 0, so the own contact gets ID 0 and the counter
            // becomes 1; the first group contact then gets 1.
            formatContactAndsend(m_LyncClient.Self.Contact, m_nextContactId);
            // Presence and capabilities are sent now rather than waiting for a change event.
            // OnCapabilitiesChanged sets m_bIsIMEnabledForSelf and reports session capabilities.
            OnAvailabilityChanged(m_LyncClient.Self.Contact);
            OnCapabilitiesChanged(m_LyncClient.Self.Contact);
            m_LyncClient.Self.Contact.ContactInformationChanged -= Contact_ContactInformationChanged;
            m_LyncClient.Self.Contact.ContactInformationChanged += Contact_ContactInformationChanged;
            m_ContactSubscription.AddContact(m_LyncClient.Self.Contact);
            // Subscribe is called again after each AddContact batch so the added contacts are
            // included.
            m_ContactSubscription.Subscribe(ContactSubscriptionRefreshRate.Low, m_ContactInformationTypes);
            // Groups created later are picked up through GroupAdded.
            m_LyncClient.ContactManager.GroupAdded -= ContactManager_GroupAdded;
            m_LyncClient.ContactManager.GroupAdded += ContactManager_GroupAdded;

            // A contact in several groups is sent once per group but keeps the ID it got first.
            foreach (Group group in m_LyncClient.ContactManager.Groups)
            {
                group.ContactAdded -= _Group_ContactAdded;
                group.ContactAdded += _Group_ContactAdded;
                group.ContactRemoved -= _Group_ContactRemoved;
                group.ContactRemoved += _Group_ContactRemoved;
                GetGroupContacts(group);
            }
        }

        /// <summary>
        /// Sends one contact's properties to the observer, under the keys the gateway reads. A known
        /// address keeps its ID, so a resend after a change reuses it; a new address takes contactId
        /// and m_nextContactId moves past it. ID 0 is the user's own contact, whose address becomes
        /// m_SelfContactIMAddress.
        /// </summary>
        private void formatContactAndsend(Contact contact, int contactId)
        {
            // Reads all needed values in one call; the indexers below expect each type to be
            // present in the result.
            IDictionary<ContactInformationType, object> contactInfoDictionary = contact.GetContactInformation(new ContactInformationType[] { 
                                                                                ContactInformationType.UriWithoutScheme, ContactInformationType.DisplayName,
                                                                                ContactInformationType.PrimaryEmailAddress, ContactInformationType.ContactEndpoints,
                                                                                ContactInformationType.Capabilities});
            // The address is the key for IDs, so two contacts with the same address share one ID.
            String strContacIMAddress = contactInfoDictionary[ContactInformationType.UriWithoutScheme].ToString();
            int id;
            // Example: the map holds the own contact as 0 and one other contact as 1, and the
            // counter is 2. A resend of that contact keeps ID 1 and leaves the counter at 2. A new
            // contact takes 2 and moves the counter to 3.
            if (m_ContactIMToID.ContainsKey(strContacIMAddress))
            {
                id = m_ContactIMToID[strContacIMAddress];
            }
            else
            {
                id = contactId;
                m_ContactIMToID[strContacIMAddress] = id;
                m_nextContactId = id + 1;
            }
            // Only the first contact sent after cleanup can receive ID 0, since IDs are taken from
            // the counter.
            if (id == 0)
                m_SelfContactIMAddress = strContacIMAddress;

            // Same rule as prepareCapabilities: the call types always, IM when the contact reports Text.
            String strCapability = m_capabilityString;
            if (((ContactCapabilities)contactInfoDictionary[ContactInformationType.Capabilities]).HasFlag(ContactCapabilities.Text))
                strCapability += ",IM";

            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties["Jid"] = strContacIMAddress;
            // Convert.ToString turns a missing display name into an empty string rather than null.
            properties["Displayname"] = Convert.ToString(contactInfoDictionary[ContactInformationType.DisplayName]);
            String strEmail = Convert.ToString(contactInfoDictionary[ContactInformationType.PrimaryEmailAddress]);
            // The address stands in for a missing e-mail, as Jid does in TelriRiaWrapper.
            properties["Email"] = String.IsNullOrEmpty(strEmail) ? strContacIMAddress : strEmail;
            // Only work, mobile and home phone endpoints are kept. If a type appears more than
            // once, the last one listed wins.
            foreach (ContactEndpoint endpoint in (IEnumerable<ContactEndpoint>)contactInfoDictionary[ContactInformationType.ContactEndpoints])
            {
                if (endpoint.Type == ContactEndpointType.WorkPhone)
                    properties["WorkPhone"] = endpoint.DisplayName;
                else if (endpoint.Type == ContactEndpointType.MobilePhone)
                    properties["MobilePhone"] = endpoint.DisplayName;
                else if (endpoint.Type == ContactEndpointType.HomePhone)
                    properties["PersonalPhone"] = endpoint.DisplayName;
            }
            properties["ContactID"] = id.ToString();
            properties["ContactCapabilities"] = strCapability;
            // Replaces the cached dictionary for this ID with the fresh one.
            m_ContactIDToContact[id] = properties;

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      "Contact " + id + ": " + strContacIMAddress);
            // The observer gets the ID, the string properties and the capability string converted
            // to a number.
            m_MelmefenApiObserverHandler.contactProperties(id, properties, TelriRiaHelper.communicationCapabilitiesFromString(strCapability));
        }

        /// <summary>
        /// An address that was never sent is ignored. The observer is told first, while the ID can
        /// still be looked up.
        /// </summary>
        private void removeContactFromCache(Contact contact)
        {
            String strContacIMAddress = contact.GetContactInformation(ContactInformationType.UriWithoutScheme).ToString();
            if(m_ContactIMToID.ContainsKey(strContacIMAddress))
            {
               AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                         System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                         "Removing contact from cache: " + strContacIMAddress);
                m_MelmefenApiObserverHandler.contactRemoved(m_ContactIMToID[strContacIMAddress]);
                m_ContactIDToContact.Remove(m_ContactIMToID[strContacIMAddress]);
                m_ContactIMToID.Remove(strContacIMAddress);
            }
        }

        /// <summary>
        /// Acts only when the contact has left its last custom group. Moving it between groups
        /// leaves its ID and subscription in place.
        /// </summary>
        private void _Group_ContactRemoved(object sender, GroupMemberChangedEventArgs data)
        {
            if (data.Contact.CustomGroups.Count == 0)
            {
                removeContactFromCache(data.Contact);
                data.Contact.ContactInformationChanged -= Contact_ContactInformationChanged;
                // Subscribe runs again after removal so the subscription covers only the remaining
                // contacts.
                m_ContactSubscription.RemoveContact(data.Contact);
                m_ContactSubscription.Subscribe(ContactSubscriptionRefreshRate.Low, m_ContactInformationTypes);
            }
        }

        /// <summary>
        /// A new group gets the same add and remove handlers as the groups found at connect time,
        /// and its present members are sent.
        /// </summary>
        private void ContactManager_GroupAdded(object sender, Microsoft.Lync.Model.Group.GroupCollectionChangedEventArgs data)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      "Group added: " + data.Group.Name);
            data.Group.ContactAdded += _Group_ContactAdded;
            data.Group.ContactRemoved += _Group_ContactRemoved;

            GetGroupContacts(data.Group);
        }

        /// <summary>
        /// Skips contacts already subscribed, such as a contact already in another group, so only
        /// new contacts get an ID and a change handler.
        /// </summary>
        private void _Group_ContactAdded(object sender, GroupMemberChangedEventArgs data)
        {
            if (!(m_ContactSubscription.Contacts.Contains(data.Contact)))
            {
                formatContactAndsend(data.Contact, m_nextContactId);
                data.Contact.ContactInformationChanged += Contact_ContactInformationChanged;
                m_ContactSubscription.AddContact(data.Contact);
                m_ContactSubscription.Subscribe(ContactSubscriptionRefreshRate.Low, m_ContactInformationTypes);
            }
        }

        /// <summary>
        /// Every change resends the full property set; the ID passed is used only if the address is
        /// not yet known. Presence and capability updates are sent only for the types reported as
        /// changed.
        /// </summary>
        private void Contact_ContactInformationChanged(object sender, ContactInformationChangedEventArgs e)
        {
            formatContactAndsend((Contact)sender, m_nextContactId);

            if (e.ChangedContactInformation.Any(x => x.Equals(ContactInformationType.Availability)))
            {
                OnAvailabilityChanged((Contact)sender);
            }
            if (e.ChangedContactInformation.Any(x => x.Equals(ContactInformationType.Capabilities)))
            {
                OnCapabilitiesChanged((Contact)sender);
            }
        }

        /// <summary>
        /// Capability changes reach the observer here only for the own contact. Other contacts'
        /// capabilities travel only in the ContactCapabilities property sent by
        /// formatContactAndsend.
        /// </summary>
        private void OnCapabilitiesChanged(Contact contact)
        {
            // A change may still arrive after cleanUpConnection has dropped the client.
            if (m_LyncClient == null || m_LyncClient.State != ClientState.SignedIn)
                return;

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      " capabilities changed : ");
            ContactCapabilities selfCaps;
            IDictionary<ContactInformationType, object> contactInfoDictionary = contact.GetContactInformation(new ContactInformationType[] { 
                                                                                ContactInformationType.Capabilities, ContactInformationType.UriWithoutScheme});
            String strContacIMAddress = contactInfoDictionary[ContactInformationType.UriWithoutScheme].ToString();
            if (m_SelfContactIMAddress == strContacIMAddress)
            {
                // Both the address and ID 0 must match, so a stale m_SelfContactIMAddress cannot
                // affect session capabilities.
                if(m_ContactIMToID.ContainsKey(strContacIMAddress) && m_ContactIMToID[strContacIMAddress] == 0)
                { 
                    selfCaps = (ContactCapabilities)contactInfoDictionary[ContactInformationType.Capabilities];
                    // Text capability decides whether prepareCapabilities adds IM to the session
                    // capabilities sent next.
                    m_bIsIMEnabledForSelf = selfCaps.HasFlag(ContactCapabilities.Text); 
                    m_MelmefenApiObserverHandler.sessionCapabilities(prepareCapabilities());         
                }
            }
        }

        /// <summary>
        /// Sends presence only for contacts that already have an ID, so formatContactAndsend must
        /// run before this for a new contact.
        /// </summary>
        private void OnAvailabilityChanged(Contact contact)
        {
            if (m_LyncClient == null || m_LyncClient.State != ClientState.SignedIn)
                return;

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      " Presence changes for : " + contact.Uri);
            int avail;
            IDictionary<ContactInformationType, object> contactInfoDictionary = contact.GetContactInformation(new ContactInformationType[] { 
                                                                                ContactInformationType.Availability, ContactInformationType.UriWithoutScheme});
            String strContacIMAddress = contactInfoDictionary[ContactInformationType.UriWithoutScheme].ToString();
            // The Availability value is passed to the observer as a plain int.
            avail = (int)contactInfoDictionary[ContactInformationType.Availability];
            if(m_ContactIMToID.ContainsKey(strContacIMAddress))
                m_MelmefenApiObserverHandler.contactPresence(m_ContactIMToID[strContacIMAddress], avail); 
        }

        /// <summary>
        /// Iterate thru each group from LYNC and fetch each contact to send it to TelriRia client
        /// </summary>
        /// <param name="group"></param>
        private void GetGroupContacts(Group group)
        {
            // Sends each member, hooks its change event once, and adds it to the subscription.
            // Subscribe runs once per group, after all members are added.
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      "Enter : " + group.Name);
            foreach (Contact contact in group)
            {
                formatContactAndsend(contact, m_nextContactId);
                // A contact in several groups, or got again after a reconnect, keeps one handler.
                contact.ContactInformationChanged -= Contact_ContactInformationChanged;
                contact.ContactInformationChanged += Contact_ContactInformationChanged;
                m_ContactSubscription.AddContact(contact);
            }
            m_ContactSubscription.Subscribe(ContactSubscriptionRefreshRate.Low, m_ContactInformationTypes);
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      "End : " + group.Name);
        }

        // prepare the capability and return it as int
        private int prepareCapabilities()
        {
            // based on current settings, we have to update the capability
            String strCapability = m_capabilityString;
 
            // Example: when the own contact reports Text, the string becomes
            // "VoipCall,VideoCall,XsiCall,IM" before conversion.
            if (m_bIsIMEnabledForSelf)
                strCapability += ",IM";

            return TelriRiaHelper.communicationCapabilitiesFromString(strCapability);
        }

        /// <summary>
        /// Looks up processes by name without the extension. Only the count is used, so each handle
        /// is disposed right away.
        /// </summary>
        private bool isLyncRunning()
        {
            bool bIsLyncRunning = false;
            Process[] ps = Process.GetProcessesByName("lync");
            foreach (Process p in ps)
                p.Dispose();
            if (0 == ps.Length)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                          System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                          "Lync is not running");
            }
            else
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                          System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                          "Lync is running");
                bIsLyncRunning = true;
            }

            return bIsLyncRunning;
        }

        /// <summary>
        /// Start a communication
        /// </summary>
         private void StartConversation(String straddress, AutomationModalities type)
        {
            // Empty addresses are dropped without logging.
            if (Ext.IsNullOrEmpty(straddress))
                return;

            try
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  
                                                          this.GetType().Name,
                                                          System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                          "Starting conversation for: " + straddress + " of type: " + type.ToString()); 
                // take into account that some of the melmeFen applications can send multiple participants. For now, we are not
                // supporting multiple participants yet in this application.
                var list = straddress.Split(',');
                // A list with commas is ignored without logging, since only one participant is
                // supported.
                if (list.Length == 1)
                {
                    List<string> contacts = new List<string> { straddress };
                    // The conversation starts asynchronously and the callback completes it. Errors
                    // thrown while starting are caught and logged below.
                    Automation ac = LyncClient.GetAutomation();
                    if (ac != null)
                        ac.BeginStartConversation(type, contacts, null, ar => ac.EndStartConversation(ar), null);
                }
            }
            catch (Exception ex)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR,  this.GetType().Name,
                                                          System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                          " Exception in starting conversation from lync : " + ex.Message);
            }
        }

        /// <summary>
        /// Start an IM conversation
        /// </summary>
        private void StartIMConversation(string straddress)
        {
            // Checked here and again in StartConversation; the IM path adds only its own log line.
            if (Ext.IsNullOrEmpty(straddress))
                return;

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      " address : " + straddress);
            // take into account that some of the melmeFen applications can send multiple participants. For now, we are not
            // supporting multiple participants yet in this application.
            var list = straddress.Split(',');
            if (list.Length == 1)
            {
                StartConversation(straddress, AutomationModalities.InstantMessage);
            }
        }
        /// <summary>
        /// Initiate an audio call
        /// </summary>
        /// <param name="strContactList">Can be a phone number, a sip URI, or an email address</param>
        public void commVoIPCall(string strContactList)
        {
            // A bare phone number is handed to the web socket as a click-to-call. Anything else,
            // such as a SIP URI, goes to Lync as an audio conversation.
            if (Ext.IsNullOrEmpty(strContactList))
                return;
            var list = strContactList.Split(',');
            if (list.Length == 1)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                          System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                          " address : " + strContactList);
                // If phone number, then for a click to call
                if (IsDigitsOrSeparatorsOnly(list[0]))
                {
                    m_WsWrapper.startCommunication(CommunicationType.CtVoIPCall, list[0]);
                }
                else
                {
                    // With a single entry, strContactList equals list[0], so passing either value
                    // is the same.
                    StartConversation(strContactList, AutomationModalities.Audio);
                }
            }
        }
        /// <summary>
        /// Initiate a video Call
        /// </summary>
        /// <param name="strContactList">Can be a phone number, a sip URI, or an email address</param>
        public void commVideoCall(string strContactList)
        {
            if (Ext.IsNullOrEmpty(strContactList))
                return;
            var list = strContactList.Split(',');
            if (list.Length == 1)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                          System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                          " address : " + strContactList);
                if (IsDigitsOrSeparatorsOnly(list[0]))
                {
                    m_WsWrapper.startCommunication(CommunicationType.CtVideoCall, list[0]);
                }
                else
                {
                    StartConversation(strContactList, AutomationModalities.Video);
                }
            }
        }
        /// <summary>
        /// Start Xsi call
        /// </summary>
        /// <param name="strContactList"></param>
        public void commXsiCall(string strContactList)
        {
            // Xsi calls accept only phone numbers; any other address is ignored.
            if (Ext.IsNullOrEmpty(strContactList))
                return;
            var list = strContactList.Split(',');
            if (list.Length == 1)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                          System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                          " address : " + strContactList);
                if (IsDigitsOrSeparatorsOnly(list[0]))
                {
                    m_WsWrapper.startCommunication(CommunicationType.CtXsiCall, list[0]);
                }
            }
        }

        /// <summary>
        /// Returns true for strings made only of digits and the listed separators; for example,
        /// "555.0100" passes and "ext5" fails. An empty string returns true, but the callers never
        /// pass one.
        /// </summary>
        bool IsDigitsOrSeparatorsOnly(string str)
        {
            char[] phoneSeparators = { '+', '-', ' ', '(', ')', '.', '/' };
            foreach (char c in str)
            {
                if (!char.IsDigit(c) && !phoneSeparators.Contains(c))
                    return false;
            }
            return true;
        }

        #region MELMEFENConnectorWrapper implementation

        public override void initializeConnection()
        {
            // Resets the stop event, starts the web-socket connection and starts the polling
            // thread.
            initwebsocket();
        }
        public override void clearConnection()
        {
            // Ends the polling loops of both this wrapper and its communicator connection.
            mResetEvent.Set();
            // Stops polling, clears local contact state, then closes the web-socket side.
            cleanUpConnection();
            m_WsWrapper.clearConnection();
        }
        public override bool isClientRunning()
        {
            return isLyncRunning();
        }
        public override bool isConnected()
        {
            // True only after connectToLync found the client signed in, and until cleanup resets
            // the state.
            return (m_currentState == ClientState.SignedIn);
        }

        public override void startCommunication(CommunicationType type, string participants)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG,  this.GetType().Name,
                                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      " of type: " + type.ToString() + " with participants: " + participants);
            // The _ID call types go straight to Lync without the phone-number check. Plain call
            // types are routed through commVoIPCall, commVideoCall or commXsiCall.
            switch (type)
            {
                // For now, we are not separating contact ID, contact phone number or contact name.
                // First two are very much similar as the contact addresses are always uniquely identified, but name might match multiple contacts
                case CommunicationType.CtIm:
                case CommunicationType.CtIm_ID:
                        StartIMConversation(participants);
                        break;
                case CommunicationType.CtVoIPCall:
                        commVoIPCall(participants);
                        break;
                case CommunicationType.CtXsiCall:
                        commXsiCall(participants);
                        break;
                case CommunicationType.CtVideoCall:
                        commVideoCall(participants);
                        break;
                case CommunicationType.CtVoIPCall_ID:
                        StartConversation(participants, AutomationModalities.Audio);
                        break;
                case CommunicationType.CtVideoCall_ID:
                        StartConversation(participants, AutomationModalities.Video);
                        break;
                case CommunicationType.CtXsiCall_ID:
                    // Not supported yet
                        break;
            }
        }

        public override int getCommunicatorSessionCapabilities()
        {
            // Returns the capabilities held by the web-socket wrapper, not the value built by
            // prepareCapabilities.
            return m_WsWrapper.sessionCapabilities;
        }

        #endregion // MELMEFENConnectorWrapper implementation
    }
}
