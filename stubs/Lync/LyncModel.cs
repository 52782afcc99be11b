// Stand-in for the Lync client SDK assembly Microsoft.Lync.Model.dll, which no registry serves.
// Used by TelriRia's MELMEFENLyncWrapper (TelriRia.dll and the gateway's Lync mode); it holds
// only the types and members that file uses. Group is a class in Microsoft.Lync.Model and
// GroupCollectionChangedEventArgs is nested in it, so that both "Group" (under
// "using Microsoft.Lync.Model;") and "Microsoft.Lync.Model.Group.GroupCollectionChangedEventArgs"
// name what the wrapper means.
//
// The client's data comes from a plain text file: the path in the environment variable
// LYNC_STANDIN_DATA, or by default Environment.SpecialFolder.ApplicationData +
// "/Syvaza/COMMaffaires/lync_data.txt" (~/.config/Syvaza/COMMaffaires/lync_data.txt under Mono).
// A missing file reads as an empty one (state SignedOut, no contacts). The file is read when the
// client is first got and then polled every 500 ms; when its text changes, the new data is taken
// in and the events that the difference implies are raised, in this order: Group.ContactRemoved,
// Group.ContactAdded, ContactManager.GroupAdded, Contact.ContactInformationChanged,
// LyncClient.StateChanged. A group that disappears from the file reports ContactRemoved for each
// of its members and leaves ContactManager.Groups. ContactInformationChanged carries only the
// changed types that an active ContactSubscription holding that contact subscribed to (the wrapper
// subscribes Availability and Capabilities); no subscription, no event. Subscribe itself raises
// ContactInformationChanged, with the subscribed types, for each contact of that subscription not
// reported since it was added, so current presence reaches the caller. A line that does not
// parse leaves the previous data in place and is reported on stderr.
//
// Line format: fields split by '|', blank lines and lines starting with '#' ignored.
//   state|SignedIn                 client state: Uninitialized, SignedOut, SignedIn or Invalid
//                                  (default SignedOut)
//   self|<uri>|<display name>|<e-mail>|<availability>|<capabilities>|<phones>
//   contact|<uri>|<display name>|<e-mail>|<availability>|<capabilities>|<phones>
//   group|<name>|<uri>,<uri>,...   a custom group and its members, in this order
// <uri> e.g. sip:bob@example.com (a uri named only in a group line makes a contact with just
// that uri); <availability> an int, e.g. 3500; <capabilities> "Text", "None" or an int;
// <phones> "work=+1 555 0100;mobile=+1 555 0101;home=+1 555 0102", may be empty. Trailing fields
// may be left out. LyncClient.Capabilities is always All (the file has no line for it).
// Automation.BeginStartConversation prints "Lync StartConversation <modality>: <participants>"
// to stdout and completes at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Lync.Model.Extensibility;

namespace Microsoft.Lync.Model
{
    public enum ClientState { Uninitialized, SignedOut, SignedIn, Invalid }

    [Flags]
    public enum LyncClientCapabilityTypes { All = 0x7FFFFFFF }

    public enum ContactInformationType { Availability, Capabilities, UriWithoutScheme, DisplayName, PrimaryEmailAddress, ContactEndpoints }

    [Flags]
    public enum ContactCapabilities { None = 0, Text = 1 }

    public enum ContactEndpointType { WorkPhone, MobilePhone, HomePhone }

    public enum ContactSubscriptionRefreshRate { Low }

    public class ClientStateChangedEventArgs : EventArgs
    {
        internal ClientStateChangedEventArgs(ClientState newState) { NewState = newState; }
        public ClientState NewState { get; }
    }

    public class PreferredCapabilitiesChangedEventArgs : EventArgs { }

    public class ContactInformationChangedEventArgs : EventArgs
    {
        internal ContactInformationChangedEventArgs(ContactInformationType[] changed) { ChangedContactInformation = changed; }
        public IEnumerable<ContactInformationType> ChangedContactInformation { get; }
    }

    public class GroupMemberChangedEventArgs : EventArgs
    {
        internal GroupMemberChangedEventArgs(Contact contact) { Contact = contact; }
        public Contact Contact { get; }
    }

    /// <summary>A phone of a contact; DisplayName is the number as the data file gives it.</summary>
    public class ContactEndpoint
    {
        internal ContactEndpoint(ContactEndpointType type, string displayName) { Type = type; DisplayName = displayName; }
        public ContactEndpointType Type { get; }
        public string DisplayName { get; }
    }

    public class LyncClient
    {
        static readonly object s_lock = new object();
        static LyncClient s_client;
        static Automation s_automation;

        readonly string m_path;
        readonly object m_pollLock = new object();
        readonly Timer m_timer;
        string m_text;

        /// <summary>One client per process; the argument is not used.</summary>
        public static LyncClient GetClient(bool unused)
        {
            lock (s_lock)
                return s_client ?? (s_client = new LyncClient());
        }

        public static Automation GetAutomation()
        {
            lock (s_lock)
                return s_automation ?? (s_automation = new Automation());
        }

        LyncClient()
        {
            string path = Environment.GetEnvironmentVariable("LYNC_STANDIN_DATA");
            m_path = !String.IsNullOrEmpty(path) ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Syvaza", "COMMaffaires", "lync_data.txt");
            Self = new Self();
            ContactManager = new ContactManager();
            Poll(null);
            m_timer = new Timer(Poll, null, 500, 500);
        }

        public ClientState State { get; private set; } = ClientState.SignedOut;
        public Self Self { get; }
        public ContactManager ContactManager { get; }
        public LyncClientCapabilityTypes Capabilities { get { return LyncClientCapabilityTypes.All; } }
        public event EventHandler<ClientStateChangedEventArgs> StateChanged;
        public event EventHandler<PreferredCapabilitiesChangedEventArgs> CapabilitiesChanged;

        void Poll(object unused)
        {
            if (!Monitor.TryEnter(m_pollLock))
                return;
            try
            {
                string text;
                try { text = File.Exists(m_path) ? File.ReadAllText(m_path) : ""; }
                catch (IOException) { return; } // being written: read again on the next tick
                if (text == m_text)
                    return;
                m_text = text;
                Apply(text);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Lync stand-in: " + m_path + ": " + ex.Message);
            }
            finally { Monitor.Exit(m_pollLock); }
        }

        /// <summary>Calls each handler on its own, so one failing handler does not stop the rest.</summary>
        internal static void Raise<T>(EventHandler<T> handler, object sender, T args)
        {
            if (handler == null)
                return;
            foreach (EventHandler<T> h in handler.GetInvocationList())
            {
                try { h(sender, args); }
                catch (Exception ex) { Console.Error.WriteLine("Lync stand-in: event handler threw: " + ex); }
            }
        }

        void Apply(string text)
        {
            // Parse everything first, so a bad line changes nothing.
            ClientState state = ClientState.SignedOut;
            string selfUri = null;
            var contacts = new List<string[]>();
            var groups = new List<KeyValuePair<string, string[]>>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#')
                    continue;
                string[] f = line.Split('|').Select(s => s.Trim()).ToArray();
                string Field(int i) => i < f.Length ? f[i] : "";
                if (Field(1) == "")
                    throw new FormatException("missing field in: " + line);
                switch (f[0])
                {
                    case "state":
                        state = (ClientState)Enum.Parse(typeof(ClientState), f[1], true);
                        break;
                    case "self":
                    case "contact":
                        if (f[0] == "self")
                            selfUri = f[1];
                        Contact.Parse(f); // check only
                        contacts.Add(f);
                        break;
                    case "group":
                        if (groups.Any(g => g.Key == f[1]))
                            throw new FormatException("group listed twice: " + f[1]);
                        groups.Add(new KeyValuePair<string, string[]>(f[1],
                            Field(2).Split(',').Select(s => s.Trim()).Where(s => s != "").ToArray()));
                        break;
                    default:
                        throw new FormatException("unknown line: " + line);
                }
            }

            var changed = new List<KeyValuePair<Contact, ContactInformationType[]>>();
            foreach (string[] f in contacts)
            {
                bool known = ContactManager.HasContact(f[1]);
                Contact c = ContactManager.GetContact(f[1]);
                ContactInformationType[] types = c.Update(f);
                // A contact new to this process has no earlier values to change from; a subscription
                // reports its values when it is added.
                if (known && types.Length > 0)
                    changed.Add(new KeyValuePair<Contact, ContactInformationType[]>(c, types));
            }
            Self.Contact = selfUri == null ? null : ContactManager.GetContact(selfUri);

            var removed = new List<KeyValuePair<Group, Contact>>();
            var added = new List<KeyValuePair<Group, Contact>>();
            var newGroups = new List<Group>();
            var kept = new List<Group>();
            foreach (var g in groups)
            {
                Group group = ContactManager.Groups.FirstOrDefault(x => x.Name == g.Key);
                if (group == null)
                {
                    group = new Group(g.Key);
                    newGroups.Add(group);
                }
                List<Contact> members = g.Value.Select(ContactManager.GetContact).Distinct().ToList();
                removed.AddRange(group.Members.Except(members).Select(c => new KeyValuePair<Group, Contact>(group, c)));
                if (!newGroups.Contains(group))
                    added.AddRange(members.Except(group.Members).Select(c => new KeyValuePair<Group, Contact>(group, c)));
                group.Members = members;
                kept.Add(group);
            }
            foreach (Group gone in ContactManager.Groups.Except(kept))
            {
                removed.AddRange(gone.Members.Select(c => new KeyValuePair<Group, Contact>(gone, c)));
                gone.Members = new List<Contact>();
            }
            ContactManager.SetGroups(kept);
            ClientState oldState = State;
            State = state;

            foreach (var r in removed)
                r.Key.RaiseContactRemoved(r.Value);
            foreach (var a in added)
                a.Key.RaiseContactAdded(a.Value);
            foreach (Group g in newGroups)
                ContactManager.RaiseGroupAdded(g);
            foreach (var c in changed)
                ContactManager.RaiseInformationChanged(c.Key, c.Value);
            if (oldState != state)
                Raise(StateChanged, this, new ClientStateChangedEventArgs(state));
        }
    }

    public class Self
    {
        internal Self() { }
        public Contact Contact { get; internal set; }
    }

    public class ContactManager
    {
        readonly Dictionary<string, Contact> m_contacts = new Dictionary<string, Contact>(StringComparer.OrdinalIgnoreCase);
        readonly List<ContactSubscription> m_subscriptions = new List<ContactSubscription>();
        volatile Group[] m_groups = new Group[0];

        internal ContactManager() { }

        /// <summary>A snapshot, so a change of the file while it is walked does not disturb the walk.</summary>
        public IEnumerable<Group> Groups { get { return m_groups; } }
        public event EventHandler<Group.GroupCollectionChangedEventArgs> GroupAdded;

        public ContactSubscription CreateSubscription()
        {
            var s = new ContactSubscription();
            lock (m_subscriptions)
                m_subscriptions.Add(s);
            return s;
        }

        /// <summary>Contacts keep their object for as long as the process runs, keyed by uri.</summary>
        internal Contact GetContact(string uri)
        {
            lock (m_contacts)
            {
                Contact c;
                if (!m_contacts.TryGetValue(uri, out c))
                    m_contacts[uri] = c = new Contact(this, uri);
                return c;
            }
        }

        internal bool HasContact(string uri)
        {
            lock (m_contacts)
                return m_contacts.ContainsKey(uri);
        }

        internal void SetGroups(List<Group> groups) { m_groups = groups.ToArray(); }

        internal void RaiseGroupAdded(Group g)
        {
            LyncClient.Raise(GroupAdded, this, new Group.GroupCollectionChangedEventArgs(g));
        }

        internal void RaiseInformationChanged(Contact c, ContactInformationType[] types)
        {
            ContactSubscription[] subs;
            lock (m_subscriptions)
                subs = m_subscriptions.ToArray();
            ContactInformationType[] wanted = types.Where(t => subs.Any(s => s.Covers(c, t))).ToArray();
            if (wanted.Length > 0)
                c.RaiseInformationChanged(wanted);
        }
    }

    public class Contact
    {
        readonly ContactManager m_manager;
        string m_displayName = "", m_email = "";
        int m_availability;
        ContactCapabilities m_caps = ContactCapabilities.None;
        ContactEndpoint[] m_endpoints = new ContactEndpoint[0];

        internal Contact(ContactManager manager, string uri)
        {
            m_manager = manager;
            Uri = uri;
        }

        public string Uri { get; }
        public event EventHandler<ContactInformationChangedEventArgs> ContactInformationChanged;

        /// <summary>The groups that hold this contact now.</summary>
        public IList<Group> CustomGroups { get { return m_manager.Groups.Where(g => g.Members.Contains(this)).ToList(); } }

        public object GetContactInformation(ContactInformationType type)
        {
            switch (type)
            {
                case ContactInformationType.Availability: return m_availability;
                case ContactInformationType.Capabilities: return m_caps;
                case ContactInformationType.UriWithoutScheme: return Uri.Substring(Uri.IndexOf(':') + 1);
                case ContactInformationType.DisplayName: return m_displayName;
                case ContactInformationType.PrimaryEmailAddress: return m_email;
                case ContactInformationType.ContactEndpoints: return m_endpoints.ToList();
            }
            throw new ArgumentOutOfRangeException("type");
        }

        public IDictionary<ContactInformationType, object> GetContactInformation(IEnumerable<ContactInformationType> types)
        {
            return types.Distinct().ToDictionary(t => t, t => GetContactInformation(t));
        }

        /// <summary>Reads the fields of a self/contact line; throws on a bad number or name.</summary>
        internal static Tuple<string, string, int, ContactCapabilities, ContactEndpoint[]> Parse(string[] f)
        {
            string Field(int i) => i < f.Length ? f[i] : "";
            int availability = Field(4) == "" ? 0 : Int32.Parse(Field(4));
            var caps = Field(5) == "" ? ContactCapabilities.None : (ContactCapabilities)Enum.Parse(typeof(ContactCapabilities), Field(5), true);
            var endpoints = new List<ContactEndpoint>();
            foreach (string phone in Field(6).Split(';').Select(s => s.Trim()).Where(s => s != ""))
            {
                int eq = phone.IndexOf('=');
                string kind = eq < 0 ? "" : phone.Substring(0, eq).Trim().ToLowerInvariant();
                ContactEndpointType type = kind == "work" ? ContactEndpointType.WorkPhone
                    : kind == "mobile" ? ContactEndpointType.MobilePhone
                    : kind == "home" ? ContactEndpointType.HomePhone
                    : throw new FormatException("phone must be work=, mobile= or home=: " + phone);
                endpoints.Add(new ContactEndpoint(type, phone.Substring(eq + 1).Trim()));
            }
            return Tuple.Create(Field(2), Field(3), availability, caps, endpoints.ToArray());
        }

        /// <summary>Takes in a self/contact line and returns the types whose values changed.</summary>
        internal ContactInformationType[] Update(string[] f)
        {
            var d = Parse(f);
            var changed = new List<ContactInformationType>();
            if (d.Item1 != m_displayName) changed.Add(ContactInformationType.DisplayName);
            if (d.Item2 != m_email) changed.Add(ContactInformationType.PrimaryEmailAddress);
            if (d.Item3 != m_availability) changed.Add(ContactInformationType.Availability);
            if (d.Item4 != m_caps) changed.Add(ContactInformationType.Capabilities);
            if (String.Join(";", d.Item5.Select(e => e.Type + "=" + e.DisplayName)) != String.Join(";", m_endpoints.Select(e => e.Type + "=" + e.DisplayName)))
                changed.Add(ContactInformationType.ContactEndpoints);
            m_displayName = d.Item1;
            m_email = d.Item2;
            m_availability = d.Item3;
            m_caps = d.Item4;
            m_endpoints = d.Item5;
            return changed.ToArray();
        }

        internal void RaiseInformationChanged(ContactInformationType[] types)
        {
            LyncClient.Raise(ContactInformationChanged, this, new ContactInformationChangedEventArgs(types));
        }
    }

    public class Group : IEnumerable<Contact>
    {
        public class GroupCollectionChangedEventArgs : EventArgs
        {
            internal GroupCollectionChangedEventArgs(Group group) { Group = group; }
            public Group Group { get; }
        }

        internal Group(string name) { Name = name; }

        public string Name { get; }
        public event EventHandler<GroupMemberChangedEventArgs> ContactAdded;
        public event EventHandler<GroupMemberChangedEventArgs> ContactRemoved;

        /// <summary>Replaced as a whole on each change, so enumerating gives a snapshot.</summary>
        internal volatile List<Contact> Members = new List<Contact>();

        public IEnumerator<Contact> GetEnumerator() { return ((IEnumerable<Contact>)Members).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal void RaiseContactAdded(Contact c) { LyncClient.Raise(ContactAdded, this, new GroupMemberChangedEventArgs(c)); }
        internal void RaiseContactRemoved(Contact c) { LyncClient.Raise(ContactRemoved, this, new GroupMemberChangedEventArgs(c)); }
    }

    public class ContactSubscription
    {
        readonly List<Contact> m_contacts = new List<Contact>();
        readonly HashSet<Contact> m_reported = new HashSet<Contact>();
        volatile ContactInformationType[] m_types;

        internal ContactSubscription() { }

        /// <summary>A snapshot of the contacts added so far.</summary>
        public IList<Contact> Contacts { get { lock (m_contacts) return m_contacts.ToList(); } }

        public void AddContact(Contact contact)
        {
            lock (m_contacts)
                if (!m_contacts.Contains(contact))
                    m_contacts.Add(contact);
        }

        public void RemoveContact(Contact contact)
        {
            lock (m_contacts)
            {
                m_contacts.Remove(contact);
                m_reported.Remove(contact);
            }
        }

        /// <summary>
        /// Changes of these types to the contacts held now and later raise ContactInformationChanged;
        /// contacts not reported yet get one at once with the current values.
        /// </summary>
        public void Subscribe(ContactSubscriptionRefreshRate rate, IEnumerable<ContactInformationType> types)
        {
            ContactInformationType[] subscribed = types.ToArray();
            m_types = subscribed;
            List<Contact> fresh;
            lock (m_contacts)
            {
                fresh = m_contacts.Where(c => !m_reported.Contains(c)).ToList();
                m_reported.UnionWith(fresh);
            }
            if (subscribed.Length > 0)
                foreach (Contact c in fresh)
                    c.RaiseInformationChanged(subscribed);
        }

        public void Unsubscribe()
        {
            m_types = null;
            lock (m_contacts)
                m_reported.Clear();
        }

        internal bool Covers(Contact c, ContactInformationType type)
        {
            ContactInformationType[] types = m_types;
            if (types == null || !types.Contains(type))
                return false;
            lock (m_contacts)
                return m_contacts.Contains(c);
        }
    }
}

namespace Microsoft.Lync.Model.Extensibility
{
    public enum AutomationModalities { InstantMessage, Audio, Video }

    public class Automation
    {
        internal Automation() { }

        /// <summary>Prints the request on one line, then completes and calls back at once; settings is not used.</summary>
        public IAsyncResult BeginStartConversation(AutomationModalities modalities, IEnumerable<string> participants,
                                                   IDictionary<string, object> settings, AsyncCallback callback, object state)
        {
            Console.WriteLine("Lync StartConversation " + modalities + ": " + String.Join(", ", participants));
            var done = new TaskCompletionSource<object>(state);
            done.SetResult(null);
            callback?.Invoke(done.Task);
            return done.Task;
        }

        public void EndStartConversation(IAsyncResult result)
        {
            if (!(result is Task))
                throw new ArgumentException("not from BeginStartConversation", "result");
        }
    }
}
