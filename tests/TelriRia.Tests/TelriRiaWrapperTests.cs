/*
 * Feeds TelriRia wrappers JSON notifications built as strings and records what reaches the
 * observer, or the events of instances created as Lync ones. Notification builds the envelope, and
 * Contact adds a properties array and a fixed capability list. The tests cover which notifications
 * each kind of instance forwards, how contacts lacking an id or address are dropped, and how
 * settings are merged. The helper tests pin the capability bits and presence names.
 */
using System.Collections.Generic;
using Xunit;
using TelriRia;

namespace TelriRia.Tests
{
    /// <summary>
    /// Records what the wrapper hands on to its observer.
    /// </summary>
    class RecordingObserver : MELMEFENApiObserverWrapper
    {
        /// <summary>
        /// Each forwarded callback appends one line here, so tests compare the exact order and
        /// count of calls.
        /// </summary>
        public List<string> Calls = new List<string>();
        public Dictionary<string, string> LastProperties;
        public Dictionary<string, string> LastSettings;
        public int LastCapabilities = -1;

        public override void contactProperties(int contactId, Dictionary<string, string> props, int communicationCapabilities)
        {
            Calls.Add("contactProperties " + contactId);
            LastProperties = props;
            LastCapabilities = communicationCapabilities;
        }
        public override void contactPresence(int contactID, int presence) { Calls.Add("contactPresence " + contactID + " " + presence); }
        public override void contactRemoved(int contactId) { Calls.Add("contactRemoved " + contactId); }
        public override void sessionCapabilities(int caps) { Calls.Add("sessionCapabilities " + caps); }
        /// <summary>
        /// A copy is kept so the recorded settings hold what was passed at the time of the call.
        /// </summary>
        public override void applicationSettings(Dictionary<string, string> settings) { Calls.Add("applicationSettings"); LastSettings = new Dictionary<string, string>(settings); }
        public override void signedOut(bool isFromLync) { Calls.Add("signedOut " + isFromLync); }
    }

    public class TelriRiaWrapperTests
    {
        /// <summary>
        /// The log is initialised once for the class before any wrapper is built.
        /// </summary>
        static TelriRiaWrapperTests()
        {
            AllaTro.Log.getLoggerInstance().InitLogFile("TelriRiaTests.log", "TelriRia.Tests");
        }

        static string Notification(string name, string parameters)
        {
            // Parameters are inserted as raw JSON members, so an empty string gives an empty
            // parameters object.
            return "{\"notification\":{\"Event\":\"" + name + "\",\"parameters\":{" + parameters + "}}}";
        }

        /// <summary>
        /// Takes key/value pairs in turn, so an odd count reads past the array and throws; a null
        /// id leaves the id field out.
        /// </summary>
        static string Contact(string id, params string[] keyValues)
        {
            var props = new List<string>();
            for (int i = 0; i < keyValues.Length; i += 2)
                props.Add("{\"property\":{\"key\":\"" + keyValues[i] + "\",\"value\":\"" + keyValues[i + 1] + "\"}}");
            return Notification("ContactProperties", (id == null ? "" : "\"id\":\"" + id + "\",") + "\"comms_caps\":\"IM,VoipCall\",\"properties\":[" + string.Join(",", props) + "]");
        }

        [Fact]
        public void ContactPropertiesReachTheObserverWithIdCapabilitiesAndJidAsEmail()
        {
            var observer = new RecordingObserver();
            var wrapper = new TelriRiaWrapper("uuid", observer, true, false);

            // Only the first notification has both an id and an address, so the other two must be
            // dropped.
            wrapper.onEventReceived(Contact("3", "DisplayName", "Bob", "Jid", "bob@example.com"));
            wrapper.onEventReceived(Contact(null, "Email", "nobody@example.com"));
            wrapper.onEventReceived(Contact("4", "DisplayName", "No address"));

            Assert.Equal(new[] { "contactProperties 3" }, observer.Calls);
            // The Jid is handed on as Email, and the id and capability string are added as
            // properties.
            Assert.Equal("bob@example.com", observer.LastProperties["Email"]);
            Assert.Equal("3", observer.LastProperties["ContactID"]);
            Assert.Equal("IM,VoipCall", observer.LastProperties["ContactCapabilities"]);
            // "IM,VoipCall" gives 1 | 4 = 5.
            Assert.Equal(1 | 4, observer.LastCapabilities);
        }

        [Fact]
        public void ApplicationSettingsAreMergedAcrossNotifications()
        {
            var observer = new RecordingObserver();
            var wrapper = new TelriRiaWrapper("uuid", observer, true, false);

            wrapper.onEventReceived(Notification("ApplicationSettings", "\"settings\":[{\"setting\":{\"key\":\"defaultCallAction\",\"value\":\"Call\"}}]"));
            // The second notification adds "other" and overrides defaultCallAction, and the
            // observer receives the merged set.
            wrapper.onEventReceived(Notification("ApplicationSettings", "\"settings\":[{\"setting\":{\"key\":\"other\",\"value\":\"1\"}},{\"setting\":{\"key\":\"defaultCallAction\",\"value\":\"VideoCall\"}}]"));

            Assert.Equal(2, observer.Calls.Count);
            Assert.Equal("VideoCall", observer.LastSettings["defaultCallAction"]);
            Assert.Equal("1", observer.LastSettings["other"]);
        }

        [Fact]
        public void GatewayInstanceHandsOnPresenceRemovalSignOutAndCapabilities()
        {
            var observer = new RecordingObserver();
            var wrapper = new TelriRiaWrapper("uuid", observer, true, false);

            wrapper.onEventReceived(Notification("Presence", "\"id\":\"3\",\"PresenceStatus\":\"busyinmeeting\""));
            wrapper.onEventReceived(Notification("ContactRemoved", "\"id\":\"3\""));
            wrapper.onEventReceived(Notification("SessionCapabilities", "\"capabilities\":\"IM,VideoCall,XsiCall\""));
            // The heartbeat produces no observer call.
            wrapper.onEventReceived(Notification("heartbeat", ""));
            wrapper.onEventReceived(Notification("SignedOut", ""));

            // "IM,VideoCall,XsiCall" is 1 + 8 + 256 = 265, and the wrapper also retains it for
            // later queries.
            Assert.Equal(new[] { "contactPresence 3 7", "contactRemoved 3", "sessionCapabilities 265", "signedOut False" }, observer.Calls);
            Assert.Equal(265, wrapper.getCommunicatorSessionCapabilities());
        }

        [Fact]
        public void PresenceGoesOnlyToTheGatewayAndLyncInstancesRaiseTheirOwnEvents()
        {
            var addinObserver = new RecordingObserver();
            // False in the third argument makes an instance that passes on removals but not
            // presence.
            var addin = new TelriRiaWrapper("uuid", addinObserver, false, false);
            addin.onEventReceived(Notification("Presence", "\"id\":\"3\",\"PresenceStatus\":\"online\""));
            addin.onEventReceived(Notification("ContactRemoved", "\"id\":\"3\""));
            Assert.Equal(new[] { "contactRemoved 3" }, addinObserver.Calls);

            var lyncObserver = new RecordingObserver();
            // An instance created as a Lync one calls no observer method and raises its own events
            // instead.
            var lync = new TelriRiaWrapper("uuid", lyncObserver, true, true);
            bool? signedOut = null;
            Dictionary<string, string> settings = null;
            lync.signedOut += (sender, fromLync) => signedOut = fromLync;
            lync.applicationSetting += (sender, s) => settings = s;
            lync.onEventReceived(Notification("Presence", "\"id\":\"3\",\"PresenceStatus\":\"online\""));
            lync.onEventReceived(Contact("3", "Email", "bob@example.com"));
            lync.onEventReceived(Notification("ContactRemoved", "\"id\":\"3\""));
            lync.onEventReceived(Notification("SignedOut", ""));
            lync.onEventReceived(Notification("ApplicationSettings", "\"settings\":[{\"setting\":{\"key\":\"defaultCallAction\",\"value\":\"Call\"}}]"));

            Assert.Empty(lyncObserver.Calls);
            Assert.Equal(false, signedOut);
            Assert.Equal("Call", settings["defaultCallAction"]);
        }
    }

    public class TelriRiaHelperTests
    {
        [Fact]
        public void CapabilityListsAreExactAndCaseSensitive()
        {
            Assert.Equal(1 | 2 | 4 | 8 | 32 | 64 | 128 | 256, TelriRiaHelper.communicationCapabilitiesFromString("IM,FileTransfer,VoipCall,VideoCall,WebCollab,GroupChat,Contacts,XsiCall"));
            // The leading space, the lower-case "call" and the unknown name leave no token
            // matched, giving 0.
            Assert.Equal(0, TelriRiaHelper.communicationCapabilitiesFromString(" IM,Voipcall,SMS"));
        }

        [Fact]
        public void PresenceStringsMapToStatesAndUnknownIsOffline()
        {
            Assert.Equal(TelriRiaHelper.PresenceState.ExtendedAway, TelriRiaHelper.stringToPresenceState("extaway"));
            Assert.Equal(TelriRiaHelper.PresenceState.BusyInCall, TelriRiaHelper.stringToPresenceState("busyincall"));
            Assert.Equal(TelriRiaHelper.PresenceState.Offline, TelriRiaHelper.stringToPresenceState("Online"));
            // Names are matched case-sensitively, and an unknown or null name becomes Offline.
            Assert.Equal(TelriRiaHelper.PresenceState.Offline, TelriRiaHelper.stringToPresenceState(null));
        }
    }
}
