/*
 * Runs the gateway inside the test process against a Communicator child process shared through the
 * "Gateway" collection fixture, so every test sees the same signed-in client and must undo what it
 * changes. Each test drives that process with typed commands, waits for it to echo what it sent,
 * and then polls the gateway objects until they reflect it. Because delivery is asynchronous,
 * checks go through WaitUntil rather than a single assertion. Contacts and settings added or
 * changed by one test are removed or reset before it returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using FenriTra;
using Microsoft.Win32;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    /// <summary>
    /// Sign-in, contacts and presence, capabilities, conversations, the Outlook watcher and logging of
    /// the gateway in the test process, with Outlook counted as running
    /// (GetAuthenticationInfo 15.0.0.0) and the Communicator stand-in of the fixture.
    /// </summary>
    [Collection("Gateway")]
    public class JobsTests
    {
        readonly GatewayFixture m_gateway;
        readonly MELMEFENPresenceGwInterface m_office;
        readonly BTBCIMClient m_client;

        /// <summary>
        /// Called before GetInterface with the same version string, as the tests also do whenever
        /// they need the gateway to re-check its environment.
        /// </summary>
        public JobsTests(GatewayFixture gateway)
        {
            m_gateway = gateway;
            UCOfficeIntegration office;
            Assert.Equal(0, gateway.CreateInstance(new Guid("00000000-0000-0000-C000-000000000046"), out office));
            m_office = (MELMEFENPresenceGwInterface)office;
            m_office.GetAuthenticationInfo("15.0.0.0");
            m_client = (BTBCIMClient)m_office.GetInterface("15.0.0.0", OIInterface.oiInterfaceILyncClient);
        }

        /// <summary>
        /// Polls up to 150 times at 100 ms, about 15 seconds, then evaluates the condition once
        /// more inside Assert.True so that a timeout fails the test; conditions with side effects
        /// therefore run one extra time.
        /// </summary>
        static void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 150 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition());
        }

        void SignedIn()
        {
            WaitUntil(() => m_client.State == ClientState.ucClientStateSignedIn);
        }

        /// <summary>Types a command at the stand-in and waits until it has sent it.</summary>
        void Type(string command, string sent)
        {
            // Counting lines first means only output produced after this command can satisfy the
            // wait, not an earlier echo of the same event.
            int from = m_gateway.Communicator.Lines.Count;
            m_gateway.Communicator.Type(command);
            // The process prints "<name> sent to ..." once it has forwarded a notification, so
            // returning here means the gateway has been sent it, not that it has handled it.
            m_gateway.Communicator.WaitFor(from, sent + " sent to ");
        }

        [Fact]
        public void SignInSetsUpAndRunningAndTheMonitorKeepsIt()
        {
            ClientState? raised = null;
            m_client.OnStateChanged += (source, e) => raised = e.NewState;
            SignedIn();
            // The fixture is shared, so sign-in may have finished before this handler was
            // attached; only a state other than signed in fails.
            Assert.True(raised == null || raised == ClientState.ucClientStateSignedIn);
            Func<int> upAndRunning = () => (int)Registry.CurrentUser.OpenSubKey(@"Software\IM Providers\COMMaffaires").GetValue("UpAndRunning");
            Assert.Equal(2, upAndRunning());
            Assert.Equal("COMMaffaires", Registry.CurrentUser.OpenSubKey(@"Software\IM Providers").GetValue("DefaultIMApp"));
            // Setting the flag to 1 simulates a lost registration; the wait below passes only if
            // the gateway's monitor writes 2 back.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\IM Providers\COMMaffaires"))
                key.SetValue("UpAndRunning", 1, RegistryValueKind.DWord);
            WaitUntil(() => upAndRunning() == 2);
        }

        [Fact]
        public void ContactsPresenceRemovalAndLookupFollowTheCommunicator()
        {
            SignedIn();
            ContactManager contacts = m_client.ContactManager;
            // Dave is looked up with a sip: prefix and later without, so both address forms must
            // resolve to the same contact.
            WaitUntil(() => contacts.GetContactByUri("bob@example.com") != null && contacts.GetContactByUri("sip:dave@example.com") != null);
            Contact bob = contacts.GetContactByUri("bob@example.com");
            Assert.Equal("Bob Brown", bob.GetContactInformation(ContactInformationType.ucPresenceDisplayName));
            // The endpoint order is part of the expectation: Lync, then mobile, then work phone.
            Assert.True(((ContactEndpoint[])bob.GetContactInformation(ContactInformationType.ucPresenceContactEndpoints)).Select(e => e.Type).SequenceEqual(
                new[] { ContactEndpointType.ucContactEndpointTypeLync, ContactEndpointType.ucContactEndpointTypeMobilePhone, ContactEndpointType.ucContactEndpointTypeWorkPhone }));

            int changes = 0;
            bob.OnContactInformationChanged += (source, e) => changes++;
            // Contact id 1 in the command is the one the gateway knows as bob; the change event
            // and the new availability must both arrive.
            Type("presence 1 busy", "Presence");
            WaitUntil(() => changes > 0 && (ContactAvailability)bob.GetContactInformation(ContactInformationType.ucPresenceAvailability) == ContactAvailability.ucAvailabilityBusy);
            Type("presence 1 online", "Presence");
            WaitUntil(() => (ContactAvailability)bob.GetContactInformation(ContactInformationType.ucPresenceAvailability) == ContactAvailability.ucAvailabilityFree);

            Contact dave = contacts.GetContactByUri("dave@example.com");
            Assert.Contains(dave, contacts.CreateSubscription().Contacts);
            // Removal of contact id 3 must drop dave from lookups and from new subscriptions,
            // checked below.
            Type("remove 3", "ContactRemoved");
            WaitUntil(() => contacts.GetContactByUri("dave@example.com") == null);
            Assert.DoesNotContain(dave, contacts.CreateSubscription().Contacts);
            GroupCollection groups = contacts.Groups;
            Assert.Equal(0, groups.IndexOf(groups[0]));

            var found = new LookupCallback();
            // A known address returns status 0 and a missing one 1, yet both callbacks still fire,
            // with bob and with null respectively.
            Assert.Equal(0, contacts.Lookup("bob@example.com", found, null).StatusCode);
            var missing = new LookupCallback();
            Assert.Equal(1, contacts.Lookup("dave@example.com", missing, "state").StatusCode);
            Assert.True(found.Done.WaitOne(5000) && missing.Done.WaitOne(5000));
            Assert.Same(bob, found.Result);
            Assert.Null(missing.Result);
        }

        [Fact]
        public void ANewerContactKeepsItsJidAndARefreshTakesEveryAttribute()
        {
            SignedIn();
            var manager = (MELMEFENContactManager)m_client.ContactManager;
            // Builds attributes for the same Jid with a chosen contact id and company and hands
            // them to the manager as if the Communicator had sent them.
            Func<long, string, MELMEFENContact> add = (id, company) =>
            {
                MELMEFENContactAttributes attributes = MELMEFENHelper.getContactPropertiesFromDictionary(
                    new Dictionary<string, string> { { "Jid", "erin@example.com" }, { "DisplayName", "Erin" }, { "CompanyName", company } });
                attributes._ContactID = id;
                return manager.AddContactFromCommunicator(attributes);
            };
            add(100, "Contoso");
            MELMEFENContact newer = add(101, "Contoso");
            // With ids 100 and 101 sharing a Jid, removing 100 must leave the uri mapped to the
            // object for 101.
            manager.RemoveContactFromCommunicatorByContactID(100);
            Assert.Same(newer, manager.GetContactByUri("erin@example.com"));
            // Re-adding id 101 with a new company updates the existing object in place rather than
            // creating a new one.
            add(101, "Fabrikam");
            Assert.Equal("Fabrikam", newer.GetContactInformation(ContactInformationType.ucPresenceCompany));
            // Removes the contact so the shared gateway holds no test data afterwards.
            manager.RemoveContactFromCommunicatorByContactID(101);
        }

        [Fact]
        public void SessionCapabilitiesRaiseCapabilitiesChanged()
        {
            SignedIn();
            LyncClientCapabilityTypes? caps = null;
            m_client.OnCapabilitiesChanged += (source, e) => caps = e.PreferredCapabilities;
            Type("caps IM,VoipCall", "SessionCapabilities");
            WaitUntil(() => caps != null);
            // "IM,VoipCall" must map to exactly instant messaging and audio plus the property
            // capability.
            Assert.Equal(LyncClientCapabilityTypes.CapImAv | LyncClientCapabilityTypes.CapAVAudio | LyncClientCapabilityTypes.CapProperty, caps);
            caps = null;
            // The second list only has to raise the event again; its value is not checked.
            Type("caps IM,VoipCall,VideoCall,XsiCall", "SessionCapabilities");
            WaitUntil(() => caps != null);
        }

        [Fact]
        public void StartConversationReachesTheCommunicator()
        {
            SignedIn();
            var automation = (MELMEFENAutomation)m_office.GetInterface("15.0.0.0", OIInterface.oiInterfaceIAutomation);
            // Each call waits for the window to be shown and then returns the StartCommunication
            // line that follows it, searching only output after the call.
            Func<AutomationModalities, string, string> start = (mode, address) =>
            {
                int from = m_gateway.Communicator.Lines.Count;
                automation.StartConversation(mode, new[] { address }, new AutomationModalitySettings[0], new object[0]);
                m_gateway.Communicator.WaitFor(from, "ShowClientWindow");
                return m_gateway.Communicator.WaitFor(from, "StartCommunication");
            };
            Assert.Equal("StartCommunication type=IM addr=bob@example.com", start(AutomationModalities.uiaConversationModeInstantMessage, "bob@example.com"));
            // No participants, the address in the context instead.
            int before = m_gateway.Communicator.Lines.Count;
            automation.StartConversation(AutomationModalities.uiaConversationModeInstantMessage, new string[0],
                new[] { AutomationModalitySettings.uiaConversationContextRemoteEndpointUri }, new object[] { "carol@example.com" });
            m_gateway.Communicator.WaitFor(before, "StartCommunication type=IM addr=carol@example.com");
            // The setting travels to the gateway asynchronously, so the retry below keeps placing
            // calls until one uses the new action; the phone number is expected stripped to
            // "+15551234567".
            m_gateway.Communicator.Type("setting defaultCallAction VideoCall");
            try
            {
                // The setting reaches the gateway over the channel; calls placed before it still dial.
                WaitUntil(() => start(AutomationModalities.uiaConversationModeAudio, "+1 (555) 123-4567") == "StartCommunication type=VideoCall addr=+15551234567");
            }
            finally
            {
                // Resets the default call action even on failure, so later tests and the check
                // below see plain VoIP calls again.
                m_gateway.Communicator.Type("setting defaultCallAction Call");
            }
            WaitUntil(() => start(AutomationModalities.uiaConversationModeAudio, "+1 (555) 123-4567") == "StartCommunication type=VoIPCall addr=+15551234567");
        }

        [Fact]
        public void OutlookEndingDropsTheHandlers()
        {
            SignedIn();
            string dir = Path.Combine(Path.GetTempPath(), "outlook-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // A copy of sleep named OUTLOOK, started with 1.5, is a process the watcher sees as
            // Outlook for about 1.5 seconds.
            File.Copy("/bin/sleep", Path.Combine(dir, "OUTLOOK"));
            int before = 0, after = 0;
            m_client.OnCapabilitiesChanged += (source, e) => before++;
            using (Process outlook = Process.Start(Path.Combine(dir, "OUTLOOK"), "1.5"))
            {
                WaitUntil(() => Process.GetProcessesByName("OUTLOOK").Length > 0);
                m_office.GetAuthenticationInfo("15.0.0.0");
                // After the process ends, the watcher must clear the running flag; "before" then
                // proves the handlers attached earlier were dropped.
                WaitUntil(() => !m_office.m_bIsOutlookrunning);
                outlook.WaitForExit();
            }
            Directory.Delete(dir, true);
            // The gateway is re-initialised only once no OUTLOOK process remains, so the new
            // handler is attached to a gateway that is not shutting down.
            WaitUntil(() => Process.GetProcessesByName("OUTLOOK").Length == 0);
            m_office.GetAuthenticationInfo("15.0.0.0");
            m_client.OnCapabilitiesChanged += (source, e) => after++;
            Type("caps IM,VoipCall,VideoCall,XsiCall", "SessionCapabilities");
            WaitUntil(() => after > 0);
            Assert.Equal(0, before);
        }

        [Fact]
        public void LoggingFollowsTheIniFileTheCommunicatorAndClearLogs()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Syvaza/COMMaffaires");
            string ini = Path.Combine(folder, "application_setting.ini"), log = Path.Combine(folder, "logs/OutlookPresenceGw.log");
            // The existing ini contents are kept so the finally block can restore them, or delete
            // the file if there was none.
            string saved = File.Exists(ini) ? File.ReadAllText(ini) : null;
            AllaTro.Log logger = AllaTro.Log.getLoggerInstance();
            // Logs an INFO line naming the marker, reads Type to provoke a TRACE line, and reports
            // whether any TRACE line for Type is in the log.
            Func<string, bool> traced = marker => { m_office.GetAuthenticationInfo(marker); var unused = m_client.Type; return File.ReadAllText(log).Contains("TRACE: BTBCIMClient::get_Type"); };
            try
            {
                File.WriteAllText(ini, "[settings]\nloggingenabled=true\nadvloggingenabled=true\n");
                logger.InitLogFile("OutlookPresenceGw.log", "OutlookPresenceGw");
                Assert.True(traced("1.0"));
                Type("clearlogs", "ClearLogs");
                // ClearLogs empties the file, so the trace written under "1.0" must disappear.
                WaitUntil(() => !File.ReadAllText(log).Contains("get_Type"));

                File.WriteAllText(ini, "[settings]\nloggingenabled=false\nadvloggingenabled=false\n");
                logger.InitLogFile("OutlookPresenceGw.log", "OutlookPresenceGw");
                Assert.False(traced("2.0"));
                // With both flags off in the ini, even the INFO line for this marker must be
                // absent.
                Assert.DoesNotContain("param 2.0", File.ReadAllText(log));

                Type("setting EnableAdvancedLogging true", "ApplicationSettings");
                // The advanced setting sent at run time turns tracing on without re-reading the
                // ini.
                WaitUntil(() => traced("3.0"));
                Type("setting EnableAdvancedLogging false", "ApplicationSettings");
                Type("setting EnableBasicLogging true", "ApplicationSettings");
                WaitUntil(() => logger.m_BasicLoggingOn && !logger.m_AdvancedLoggingOn);
                Type("clearlogs", "ClearLogs");
                // With only basic logging on after a clear, INFO lines appear but TRACE lines do
                // not; each poll writes a fresh 4.0 line before checking.
                WaitUntil(() => !traced("4.0") && File.ReadAllText(log).Contains("INFO: MELMEFENPresenceGwInterface::GetAuthenticationInfo: GetAuthenticationInfo Called with param 4.0"));
            }
            finally
            {
                if (saved == null)
                    File.Delete(ini);
                else
                    File.WriteAllText(ini, saved);
                // Re-reads the restored ini so the logger returns to its earlier settings.
                logger.InitLogFile("OutlookPresenceGw.log", "OutlookPresenceGw");
            }
        }

        /// <summary>
        /// Stores the lookup result and signals Done; the other callbacks are not exercised by
        /// these tests.
        /// </summary>
        class LookupCallback : _IContactsAndGroupsCallback
        {
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public object Result;

            public void OnLookup(ContactManager source, object result, AsynchronousOperation operation)
            {
                Result = result;
                Done.Set();
            }

            public void OnSearch(ContactManager source, SearchResults results, AsynchronousOperation operation) { }
            public void OnRemoveContactFromAllGroups(ContactManager source, AsynchronousOperation operation) { }
            public void OnAddCustomGroup(ContactManager source, AsynchronousOperation operation) { }
            public void OnAddDistributionGroup(ContactManager source, AsynchronousOperation operation) { }
            public void OnRemoveGroup(ContactManager source, AsynchronousOperation operation) { }
        }
    }
}
