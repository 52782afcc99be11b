// Stand-in for the desktop Communicator, used to run and test TelriRia.TelriRiaWrapper (and the gateway) here.
// It serves the wrapper's protocol on https/wss://localhost.desktop-app.example:5506 (websocket-sharp's HttpServer):
//   POST /connect {uuid, version, localized_strings}  -> {"session_id":"<guid v4>"}
//   wss /channel?session_id=..  -> on open: registration, ApplicationData, SessionCapabilities
//   GET /api?session_id=..&cmd=..  SubscribeEvents, RequestContacts, RequestContactPresence, RequestSettings,
//                                  StartCommunication, ShowClientWindow (answered 200, replies go over the channel)
// Every request is printed, one line each. Commands typed on stdin (see Help) push notifications to open channels;
// at the end of stdin it keeps serving until killed.
//
// Run:  sh stubs/Communicator/setup.sh   (once: certificate, Mono trust, /etc/hosts)
//       dotnet build stubs/Communicator/Communicator.csproj
//       B=stubs/Communicator/bin/Debug/net48; MONO_IOMAP=all $B/Communicator $B/Communicator.exe <data file> [pfx]
//       ($B/Communicator is a copy of mono made by the build: Mono lists a process under its executable's file name,
//       so only then does Process.GetProcessesByName("Communicator") find it; "mono Communicator.exe" is "mono-sgen".)
//       The pfx defaults to ../../../cert/communicator.pfx from the exe's folder, i.e. stubs/Communicator/cert/.
//
// Data file (e.g. contacts.sample.txt); '#' starts a comment line, blank lines are skipped:
//   caps <list>                         session capabilities, e.g. IM,VoipCall,VideoCall,XsiCall
//   setting <key>=<value>               an application setting, e.g. defaultCallAction=Call
//   contact <id> <presence> <comms_caps>   a contact (id 0 is the signed-in user); presence is one of
//                                       online chatty away extaway busy busyincall busyinmeeting offline
//       <key>=<value>                   indented lines: properties of the contact above (Email, Jid, Displayname,
//                                       FirstName, LastName, WorkPhone, MobilePhone, ...)
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using WebSocketSharp.Server;

namespace Communicator
{
    class Contact
    {
        public string Id, Presence, Caps;
        public List<KeyValuePair<string, string>> Props = new List<KeyValuePair<string, string>>();
    }

    class Session
    {
        public string Uuid;
        public HashSet<string> Events = new HashSet<string>();
        public Channel Channel;
    }

    /// <summary>The /channel WebSocket of one session.</summary>
    class Channel : WebSocketBehavior
    {
        string m_sid;

        protected override void OnOpen()
        {
            m_sid = Context.QueryString["session_id"] ?? "";
            Session s;
            lock (Program.Lock)
            {
                Program.Sessions.TryGetValue(m_sid, out s);
                if (s != null) s.Channel = this;
            }
            Program.Print("channel open session_id=" + m_sid + (s == null ? " (unknown session)" : ""));
            Push("registration", new Dictionary<string, object> { { "accepted", s != null && !string.IsNullOrEmpty(s.Uuid) ? "true" : "false" } });
            Push("ApplicationData", new Dictionary<string, object> { { "process_id", Process.GetCurrentProcess().Id.ToString() } });
            lock (Program.Lock) Push("SessionCapabilities", new Dictionary<string, object> { { "capabilities", Program.Caps } });
        }

        protected override void OnClose(WebSocketSharp.CloseEventArgs e)
        {
            lock (Program.Lock)
            {
                Session s;
                if (Program.Sessions.TryGetValue(m_sid, out s) && s.Channel == this) s.Channel = null;
            }
            Program.Print("channel closed session_id=" + m_sid);
        }

        public void Push(string ev, Dictionary<string, object> parameters)
        {
            Send(Program.Json.Serialize(new Dictionary<string, object> {
                { "notification", new Dictionary<string, object> { { "Event", ev }, { "parameters", parameters } } } }));
        }
    }

    class Program
    {
        public static readonly object Lock = new object();
        public static readonly JavaScriptSerializer Json = new JavaScriptSerializer();
        public static readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        public static string Caps = "";
        static readonly List<Contact> Contacts = new List<Contact>();
        static readonly List<KeyValuePair<string, string>> Settings = new List<KeyValuePair<string, string>>();
        const string Help = "commands: presence <id> <status> | remove <id> | setting <key> <value> | caps <list> | signout | clearlogs";

        public static void Print(string line)
        {
            lock (Console.Out) Console.WriteLine(line);
        }

        static int Main(string[] args)
        {
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Communicator.exe <data file> [pfx]");
                return 2;
            }
            Load(args[0]);
            string pfx = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../cert/communicator.pfx");

            var server = new HttpServer(System.Net.IPAddress.Loopback, 5506, true);
            server.SslConfiguration.ServerCertificate = new X509Certificate2(pfx, "");
            // websocket-sharp's default is TLS 1.0 alone, which OpenSSL 3 clients refuse.
            server.SslConfiguration.EnabledSslProtocols = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;
            server.Log.Output = (data, file) => Print("websocket-sharp " + data.Level + ": " + data.Message.Split('\n')[0].Trim());
            server.OnPost += (sender, e) => OnConnect(e);
            server.OnGet += (sender, e) => OnApi(e);
            server.AddWebSocketService<Channel>("/channel");
            server.Start();
            Print("Communicator stand-in listening on https://localhost.desktop-app.example:5506, pid " + Process.GetCurrentProcess().Id
                + ", " + Contacts.Count + " contacts");
            Print(Help);
            // Other processes see the executable's name (in-process, Mono shows the assembly name instead).
            string exe = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
            if (exe != "Communicator")
                Print("note: other processes list this one as " + exe + ", not Communicator: start it through the Communicator copy of mono beside the exe");

            string line;
            while ((line = Console.ReadLine()) != null)
                Command(line.Trim());
            // End of stdin: keep serving until killed.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static void Load(string file)
        {
            Contact c = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line == "" || line.StartsWith("#")) continue;
                string[] w = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (char.IsWhiteSpace(raw[0]) && c != null && line.Contains("="))
                    c.Props.Add(KeyValue(line));
                else if (w[0] == "caps")
                    Caps = w.Length > 1 ? w[1].Trim() : "";
                else if (w[0] == "setting" && w.Length > 1)
                    Settings.Add(KeyValue(w[1]));
                else if (w[0] == "contact")
                {
                    string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    c = new Contact { Id = f[1], Presence = f.Length > 2 ? f[2] : "offline", Caps = f.Length > 3 ? f[3] : "" };
                    Contacts.Add(c);
                }
                else
                    throw new FormatException(file + ": cannot read line: " + raw);
            }
        }

        static KeyValuePair<string, string> KeyValue(string s)
        {
            int i = s.IndexOf('=');
            return new KeyValuePair<string, string>(s.Substring(0, i).Trim(), s.Substring(i + 1).Trim());
        }

        static void OnConnect(HttpRequestEventArgs e)
        {
            string body = new StreamReader(e.Request.InputStream, Encoding.UTF8).ReadToEnd();
            Print("POST " + e.Request.RawUrl + " " + body);
            if (e.Request.Url.AbsolutePath != "/connect")
            {
                Reply(e, 404, "");
                return;
            }
            var info = Json.Deserialize<Dictionary<string, object>>(body);
            string sid = Guid.NewGuid().ToString();
            lock (Lock) Sessions[sid] = new Session { Uuid = info != null && info.ContainsKey("uuid") ? info["uuid"] as string : null };
            Print("session_id=" + sid);
            e.Response.ContentType = "application/json";
            Reply(e, 200, Json.Serialize(new Dictionary<string, string> { { "session_id", sid } }));
        }

        static void Reply(HttpRequestEventArgs e, int status, string body)
        {
            // Written by hand: this websocket-sharp's Response.Close(byte[], bool) sends nothing over TLS.
            byte[] data = Encoding.UTF8.GetBytes(body);
            e.Response.StatusCode = status;
            e.Response.ContentLength64 = data.Length;
            e.Response.OutputStream.Write(data, 0, data.Length);
            e.Response.Close();
        }

        static void OnApi(HttpRequestEventArgs e)
        {
            var q = e.Request.QueryString;
            string cmd = q["cmd"] ?? "", sid = q["session_id"] ?? "";
            // "<cmd> type=.. <other parameters>", without session_id.
            var keys = q.AllKeys.Where(k => k != null && k != "cmd" && k != "session_id").OrderBy(k => k == "type" ? 0 : 1);
            if (e.Request.Url.AbsolutePath != "/api")
            {
                Print("GET " + e.Request.RawUrl);
                Reply(e, 404, "");
                return;
            }
            Session s;
            lock (Lock) Sessions.TryGetValue(sid, out s);
            Print(cmd + string.Concat(keys.Select(k => " " + k + "=" + q[k])) + (s == null ? " (unknown session " + sid + ")" : ""));
            if (s != null)
            {
                lock (Lock)
                {
                    Channel ch = s.Channel;
                    switch (cmd)
                    {
                        case "SubscribeEvents":
                            foreach (string ev in (q["events"] ?? "").Split(',')) s.Events.Add(ev.Trim());
                            break;
                        case "RequestContacts":
                            foreach (Contact c in Contacts)
                                ch?.Push("ContactProperties", ContactParameters(c));
                            break;
                        case "RequestContactPresence":
                            Contact pc = Contacts.FirstOrDefault(c => c.Id == q["id"]);
                            if (pc != null)
                                ch?.Push("Presence", new Dictionary<string, object> { { "id", pc.Id }, { "PresenceStatus", pc.Presence } });
                            break;
                        case "RequestSettings":
                            ch?.Push("ApplicationSettings", new Dictionary<string, object> { { "settings", SettingList(Settings) } });
                            break;
                    }
                }
            }
            Reply(e, 200, "");
        }

        static Dictionary<string, object> ContactParameters(Contact c)
        {
            return new Dictionary<string, object> {
                { "id", c.Id }, { "comms_caps", c.Caps },
                { "properties", c.Props.Select(p => new Dictionary<string, object> { { "property", new Dictionary<string, string> { { "key", p.Key }, { "value", p.Value } } } }).ToList() } };
        }

        static List<object> SettingList(IEnumerable<KeyValuePair<string, string>> settings)
        {
            return settings.Select(p => (object)new Dictionary<string, object> { { "setting", new Dictionary<string, string> { { "key", p.Key }, { "value", p.Value } } } }).ToList();
        }

        /// <summary>Sends a notification to every open channel, or only to those subscribed to the event group.</summary>
        static void Notify(string ev, Dictionary<string, object> parameters, string group)
        {
            int n = 0;
            foreach (Session s in Sessions.Values)
            {
                if (s.Channel == null || (group != null && !s.Events.Contains(group))) continue;
                try
                {
                    s.Channel.Push(ev, parameters);
                    n++;
                }
                catch (Exception ex)
                {
                    Print("send failed: " + ex.Message);
                }
            }
            Print(ev + " sent to " + n + " channel(s)");
        }

        static void Command(string line)
        {
            string[] w = line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            lock (Lock)
            {
                Contact c = w.Length > 1 ? Contacts.FirstOrDefault(x => x.Id == w[1]) : null;
                if (w[0] == "presence" && w.Length == 3 && c != null)
                {
                    c.Presence = w[2].Trim();
                    Notify("Presence", new Dictionary<string, object> { { "id", c.Id }, { "PresenceStatus", c.Presence } }, "PresenceChanges");
                }
                else if (w[0] == "remove" && c != null)
                {
                    Contacts.Remove(c);
                    Notify("ContactRemoved", new Dictionary<string, object> { { "id", c.Id } }, "ContactChanges");
                }
                else if (w[0] == "setting" && w.Length == 3)
                {
                    var kv = new KeyValuePair<string, string>(w[1], w[2].Trim());
                    int i = Settings.FindIndex(p => p.Key == kv.Key);
                    if (i >= 0) Settings[i] = kv; else Settings.Add(kv);
                    Notify("ApplicationSettings", new Dictionary<string, object> { { "settings", SettingList(new[] { kv }) } }, "Settings");
                }
                else if (w[0] == "caps")
                {
                    Caps = line.Substring(4).Trim();
                    Notify("SessionCapabilities", new Dictionary<string, object> { { "capabilities", Caps } }, null);
                }
                else if (w[0] == "signout")
                    Notify("SignedOut", new Dictionary<string, object>(), null);
                else if (w[0] == "clearlogs")
                    Notify("ClearLogs", new Dictionary<string, object>(), null);
                else
                    Print("? " + line + (c == null && w.Length > 1 && (w[0] == "presence" || w[0] == "remove") ? " (no contact " + w[1] + ")" : "") + "\n" + Help);
            }
        }
    }
}
