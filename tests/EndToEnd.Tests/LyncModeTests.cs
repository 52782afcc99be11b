using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TestSupport;
using Xunit;

namespace EndToEnd.Tests
{
    /// <summary>Records what the Lync wrapper hands on to its observer.</summary>
    class LyncObserver : TelriRia.MELMEFENApiObserverWrapper
    {
        /// <summary>
        /// Calls are kept as strings so tests can compare them by equality and count repeats; every
        /// access takes the lock, because the wrapper's polling threads add calls while tests read
        /// them.
        /// </summary>
        readonly List<string> m_calls = new List<string>();
        /// <summary>
        /// The latest properties for each contact id; a resend replaces the earlier copy.
        /// </summary>
        public readonly Dictionary<int, Dictionary<string, string>> Properties = new Dictionary<int, Dictionary<string, string>>();

        void Add(string call) { lock (m_calls) m_calls.Add(call); }
        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while new calls keep
        /// arriving.
        /// </summary>
        public List<string> Calls { get { lock (m_calls) return m_calls.ToList(); } }

        public override void contactProperties(int contactId, Dictionary<string, string> props, int caps)
        {
            // Copies props, so later changes to the caller's dictionary do not alter what the
            // tests read.
            lock (m_calls) Properties[contactId] = new Dictionary<string, string>(props);
            Add("contactProperties " + contactId + " " + caps);
        }
        public override void contactPresence(int contactID, int presence) { Add("contactPresence " + contactID + " " + presence); }
        public override void contactRemoved(int contactId) { Add("contactRemoved " + contactId); }
        public override void sessionCapabilities(int caps) { Add("sessionCapabilities " + caps); }
        public override void signedOut(bool isFromLync) { Add("signedOut " + isFromLync); }
        public override void applicationSettings(Dictionary<string, string> settings)
        {
            string action;
            // TryGetValue leaves action null when the key is missing, and the recorded line then
            // ends right after '='.
            settings.TryGetValue("defaultCallAction", out action);
            Add("applicationSettings defaultCallAction=" + action);
        }

        public int Count(string call) { return Calls.Count(c => c == call); }

        /// <summary>
        /// Polls every 100 ms for up to 15 s until call has been seen at least times times. Passing
        /// an earlier count plus one waits for the next occurrence of a call already seen, for
        /// example 2 when one signedOut True was recorded before the step.
        /// </summary>
        public void WaitFor(string call, int times = 1)
        {
            for (int i = 0; i < 150 && Count(call) < times; i++)
                Thread.Sleep(100);
            Assert.True(Count(call) >= times, times + " x '" + call + "' not in: " + string.Join("; ", Calls));
        }
    }

    /// <summary>
    /// Lync mode in this process: source=s4b in the ini file, the Lync stand-in (in-process) on a copy of
    /// the sample data, the lync process and the Communicator stand-in as children, and the connector.
    /// </summary>
    public class LyncSetup : IDisposable
    {
        static readonly string Ini = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Syvaza", "COMMaffaires", "application_setting.ini");
        /// <summary>
        /// Saved so that Dispose can put the variable back for later tests; it is null when the
        /// variable was unset.
        /// </summary>
        readonly string m_oldData = Environment.GetEnvironmentVariable("LYNC_STANDIN_DATA");
        /// <summary>
        /// GetTempFileName creates an empty file; the constructor overwrites it with the sample
        /// data.
        /// </summary>
        public readonly string Data = Path.GetTempFileName();
        public readonly ChildProcess Lync;
        public readonly CommunicatorStandIn Communicator;
        internal readonly LyncObserver Observer = new LyncObserver();
        public readonly TelriRia.MelmefenAPIConnector Connector;

        public LyncSetup()
        {
            Communicator = new CommunicatorStandIn();
            Lync = new ChildProcess("stubs/lync/bin/Debug/net48/lync", "stubs/lync/bin/Debug/net48/lync.exe");
            // Waits until the process has printed its start line, so the connector finds a running
            // lync process when it starts.
            Lync.WaitFor("lync stand-in running");
            File.Copy(Path.Combine(ChildProcess.Root, "stubs/Lync/lync_data.sample.txt"), Data, true);
            Environment.SetEnvironmentVariable("LYNC_STANDIN_DATA", Data);
            AllaTro.Log.getLoggerInstance().InitLogFile("EndToEndTests.log", "EndToEnd.Tests");
            Connector = LyncConnector(Observer);
            Connector.Init();
        }

        /// <summary>A connector in Lync mode; it reads the ini file only when it is constructed.</summary>
        public static TelriRia.MelmefenAPIConnector LyncConnector(TelriRia.MELMEFENApiObserverWrapper observer)
        {
            // Keeps the current ini text, or null when there is no ini file, so it can be restored
            // afterwards.
            string oldIni = File.Exists(Ini) ? File.ReadAllText(Ini) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(Ini));
            File.WriteAllText(Ini, "[outlook_presence]\nsource=s4b\n");
            // The finally block restores or deletes the ini even when the constructor throws, so
            // later connectors do not pick up source=s4b by accident.
            try { return new TelriRia.MelmefenAPIConnector("lync-mode-test", true, observer, false); }
            finally
            {
                if (oldIni != null)
                    File.WriteAllText(Ini, oldIni);
                else
                    File.Delete(Ini);
            }
        }

        /// <summary>Changes one line of the Lync data file; the stand-in polls it every 500 ms.</summary>
        public void Edit(string from, string to)
        {
            // Replace changes every occurrence. When from is absent the file is rewritten
            // unchanged, which the tests' state helper relies on when it tries both old states.
            File.WriteAllText(Data, File.ReadAllText(Data).Replace(from, to));
        }

        public static object Field(object o, string name)
        {
            // Reads a private instance field declared on the object's runtime type; GetField
            // returns null for any other name, and the GetValue call then throws.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public void Dispose()
        {
            // Ends the wrappers' polling loops, so they do not join a later test's Communicator stand-in.
            Connector.cleanUpConnection();
            Communicator.Dispose();
            Lync.Dispose();
            Environment.SetEnvironmentVariable("LYNC_STANDIN_DATA", m_oldData);
            File.Delete(Data);
        }
    }

    public class LyncModeTests : IClassFixture<LyncSetup>
    {
        readonly LyncSetup m_lync;

        public LyncModeTests(LyncSetup lync)
        {
            m_lync = lync;
            // Every test starts only after the initial contact load has reached the sample's last
            // contact, so Properties holds all contacts.
            lync.Observer.WaitFor("contactProperties 3 268"); // the last contact of the sample data
        }

        /// <summary>Prints the lines that the Lync stand-in writes to stdout while 'action' runs.</summary>
        static string LyncOutput(Action action)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        [Fact]
        public void ContactsPresenceSettingsAndConversationsComeFromLyncAndTheCommunicator()
        {
            LyncObserver observer = m_lync.Observer;
            Assert.True(m_lync.Connector.usingLyncWrapper);
            // Self first as id 0, then the groups' members; capabilities VoipCall,VideoCall,XsiCall (+IM for Text).
            Assert.Equal("alice@example.com", observer.Properties[0]["Jid"]);
            Assert.Equal("+1 555 0101", observer.Properties[0]["MobilePhone"]);
            Assert.Equal("Bob Durand", observer.Properties[1]["Displayname"]);
            Assert.Equal("+1 555 0121", observer.Properties[2]["PersonalPhone"]);
            Assert.Equal("VoipCall,VideoCall,XsiCall", observer.Properties[3]["ContactCapabilities"]);
            // The awaited presence values are those of the sample data, delivered by the polling
            // thread after the contacts.
            observer.WaitFor("contactPresence 0 3500");
            observer.WaitFor("contactPresence 2 6500");
            observer.WaitFor("sessionCapabilities 269");

            m_lync.Edit("Bob Durand|bob@example.com|3500", "Bob Durand|bob@example.com|15500");
            observer.WaitFor("contactPresence 1 15500");

            observer.WaitFor("applicationSettings defaultCallAction=Call");
            m_lync.Communicator.Type("setting defaultCallAction VideoCall");
            observer.WaitFor("applicationSettings defaultCallAction=VideoCall");

            Assert.Contains("Lync StartConversation InstantMessage: bob@example.com",
                LyncOutput(() => m_lync.Connector.startCommunication(TelriRia.CommunicationType.CtIm, "bob@example.com")));
            // Remembers how many lines the Communicator has printed, so WaitFor looks only at
            // lines written after the call.
            int from = m_lync.Communicator.Lines.Count;
            // The expected line shows that the number reaches the Communicator as '+' followed
            // only by its digits: +15551234567.
            m_lync.Connector.startCommunication(TelriRia.CommunicationType.CtVoIPCall, "+1 (555) 123-4567");
            m_lync.Communicator.WaitFor(from, "StartCommunication type=VoIPCall addr=+15551234567");
        }

        [Fact]
        public void ClearingTheConnectionEndsBothPollingLoopsAndInitStartsThemAgain()
        {
            TelriRia.MelmefenAPIConnector connector = LyncSetup.LyncConnector(new LyncObserver());
            // Cleared before any sign-in, so the following Init starts from a connection that was
            // never used.
            connector.cleanUpConnection(); // never signed in
            connector.Init();
            object lyncWrapper = LyncSetup.Field(connector, "m_MELMEFENApi");
            var lyncLoop = (Thread)LyncSetup.Field(lyncWrapper, "m_lyncThread");
            var communicatorLoop = (Thread)LyncSetup.Field(LyncSetup.Field(lyncWrapper, "m_WsWrapper"), "m_communicatorThread");
            // Cleared again before their first poll (after 2 s), so they never connect.
            Assert.False(lyncLoop.Join(500) || communicatorLoop.Join(0));
            connector.cleanUpConnection();
            // After the second clear, both threads must end within 5 s each.
            Assert.True(lyncLoop.Join(5000) && communicatorLoop.Join(5000));
        }

        [Fact]
        public void AfterASignOutAndReconnectsEachChangeIsHandedOnOnce()
        {
            LyncObserver observer = m_lync.Observer;
            // Carol, in the group that stays, is sent last on each connect.
            Action<Action> reconnects = step =>
            {
                int sent = observer.Count("contactProperties 2 269");
                step();
                observer.WaitFor("contactProperties 2 269", sent + 1);
            };
            // Edits both possible current states because the file may hold either SignedIn or
            // Invalid; the edit whose text is absent changes nothing.
            Action<string> state = s =>
            {
                m_lync.Edit("state|SignedIn", "state|" + s);
                m_lync.Edit("state|Invalid", "state|" + s);
            };

            observer.WaitFor("applicationSettings defaultCallAction=Call"); // the Communicator's channel is open
            // A sign-out at the Communicator must end in a reconnect that sends the contacts
            // again.
            reconnects(() => m_lync.Communicator.Type("signout"));
            m_lync.Edit("|Text|work=+1 555 0110", "|None|work=+1 555 0110"); // Bob's capabilities
            observer.WaitFor("contactProperties 1 268");
            Thread.Sleep(500);
            // After the reconnect, Bob's changed capabilities must be sent exactly once; the 500
            // ms gives a duplicate time to appear.
            Assert.Equal(1, observer.Count("contactProperties 1 268"));
            m_lync.Edit("|None|work=+1 555 0110", "|Text|work=+1 555 0110");

            int signedOut = observer.Count("signedOut True");
            state("Invalid");
            observer.WaitFor("signedOut True", signedOut + 1);
            // Leaves several poll rounds in which the client is not signed in, and those polls
            // must not report signedOut again.
            Thread.Sleep(5000); // polls meet a client that is not signed in
            reconnects(() => state("SignedIn"));
            state("Invalid");
            observer.WaitFor("signedOut True", signedOut + 2);
            Thread.Sleep(500);
            // The second sign-out is counted once, not once per poll.
            Assert.Equal(signedOut + 2, observer.Count("signedOut True"));
            reconnects(() => state("SignedIn"));
        }

        [Fact]
        public void SeveralParticipantsAndXsiToAnAddressStartNothingAndALastGroupRemovalRemoves()
        {
            int from = m_lync.Communicator.Lines.Count;
            string lync = LyncOutput(() =>
            {
                m_lync.Connector.startCommunication(TelriRia.CommunicationType.CtIm, "bob@example.com,carol@example.com");
                m_lync.Connector.startCommunication(TelriRia.CommunicationType.CtVideoCall, "bob@example.com,+15551234567");
                m_lync.Connector.startCommunication(TelriRia.CommunicationType.CtXsiCall, "bob@example.com");
            });
            // None of the three requests reaches the Lync client: IM and video to several
            // participants, and an XSI call to an address.
            Assert.Equal("", lync);

            // Carol leaves Team but stays in Partners; Dave leaves Partners, his only group.
            m_lync.Edit("group|Team|sip:bob@example.com,sip:carol@example.com", "group|Team|sip:bob@example.com");
            m_lync.Edit("group|Partners|sip:carol@example.com,sip:dave@example.com", "group|Partners|sip:carol@example.com");
            // Dave, who had no group left, is removed, and Carol, who is still in Partners, is
            // not.
            m_lync.Observer.WaitFor("contactRemoved 3");
            Assert.DoesNotContain("contactRemoved 2", m_lync.Observer.Calls);
            // The Communicator printed no StartCommunication for any of the three requests either.
            Assert.DoesNotContain(m_lync.Communicator.Lines.Skip(from), l => l.StartsWith("StartCommunication"));
        }
    }
}
