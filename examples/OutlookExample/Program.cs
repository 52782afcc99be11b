// Stand-in for Outlook, used to run the gateway's jobs by hand and in tests/EndToEnd.Tests: it does Outlook's part
// and no more. It starts the gateway as COM would start the local server (its entry point on a thread of this
// process: the ole32 stand-in in stubs/win32 keeps registered class objects per process), gets
// MELMEFENPresenceGwInterface with CoCreateInstance of its class id, calls GetAuthenticationInfo,
// GetSupportedFeatures and GetInterface (client, automation), and prints what they give and every event it
// subscribes to: OnStateChanged, OnCapabilitiesChanged, OnShuttingDown and OnContactInformationChanged of each
// contact looked up. Commands typed on stdin: see Help.
// Run (with the Communicator stand-in running, see stubs/Communicator/Program.cs), from the repository root:
//   LD_LIBRARY_PATH=$PWD/stubs/win32/out LD_PRELOAD=$PWD/stubs/win32/out/libkernel32.so MONO_IOMAP=all \
//     mono examples/OutlookExample/bin/Debug/net48/OutlookExample.exe
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using FenriTra;
using OutlookPresenceGw;

namespace OutlookExample
{
    class Program
    {
        const string Version = "15.0.0.0";
        const string Help = "commands: lookup <address> | im|call|video <address or number> | dial | quit";
        static readonly HashSet<string> Subscribed = new HashSet<string>();

        [DllImport("ole32.dll")]
        static extern int CoCreateInstance(ref Guid rclsid, IntPtr pUnkOuter, uint dwClsContext, ref Guid riid, out IntPtr ppv);

        static void Print(string line)
        {
            lock (Console.Out) Console.WriteLine(line);
        }

        static void Main(string[] args)
        {
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            Print(Help);
            // COM starts the local server's Main; here it runs on a thread of this process.
            var server = new Thread(() => typeof(MELMEFENPresenceGwInterface).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
            server.IsBackground = true;
            server.Start();

            UCOfficeIntegration office = Activate();
            office.OnShuttingDown += () => Print("OnShuttingDown");
            Print("GetAuthenticationInfo(" + Version + "): " + office.GetAuthenticationInfo(Version));
            Print("GetSupportedFeatures: 0x" + ((int)office.GetSupportedFeatures(Version)).ToString("x"));

            var client = (LyncClient)office.GetInterface(Version, OIInterface.oiInterfaceILyncClient);
            client.OnStateChanged += (source, e) => Print("OnStateChanged " + e.OldState + " -> " + e.NewState);
            client.OnCapabilitiesChanged += (source, e) => Print("OnCapabilitiesChanged " + e.PreferredCapabilities);
            Print("client: " + client.GetType().Name + ", state " + client.State + ", capabilities " + client.Capabilities);
            var automation = (IAutomation)office.GetInterface(Version, OIInterface.oiInterfaceIAutomation);
            Print("automation: " + automation.GetType().Name);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0)
                    continue;
                try
                {
                    if (w[0] == "quit")
                        break;
                    else if (w[0] == "lookup" && w.Length == 2)
                        Lookup(client, w[1].Trim());
                    else if ((w[0] == "im" || w[0] == "call" || w[0] == "video") && w.Length == 2)
                    {
                        var mode = w[0] == "im" ? AutomationModalities.uiaConversationModeInstantMessage
                            : w[0] == "call" ? AutomationModalities.uiaConversationModeAudio : AutomationModalities.uiaConversationModeVideo;
                        automation.StartConversation(mode, new[] { w[1].Trim() }, new AutomationModalitySettings[0], new object[0]);
                        Print("StartConversation " + mode + " " + w[1].Trim());
                    }
                    else if (w[0] == "dial")
                    {
                        // An empty remote endpoint asks the gateway for its dial popup.
                        automation.StartConversation(AutomationModalities.uiaConversationModeAudio, new string[0],
                            new[] { AutomationModalitySettings.uiaConversationContextRemoteEndpointUri }, new object[] { "" });
                        Print("StartConversation dial");
                    }
                    else
                        Print("? " + line + "\n" + Help);
                }
                catch (Exception ex)
                {
                    Print("error: " + ex.Message);
                }
            }
            // The gateway's connection thread is a foreground thread.
            Environment.Exit(0);
        }

        /// <summary>What Outlook does: CoCreateInstance of the gateway's class, retried until its class object is registered.</summary>
        static UCOfficeIntegration Activate()
        {
            Guid clsid = typeof(MELMEFENPresenceGwInterface).GUID;
            Guid iunknown = new Guid("00000000-0000-0000-C000-000000000046");
            IntPtr unknown;
            int hr;
            while ((hr = CoCreateInstance(ref clsid, IntPtr.Zero, 4 /* CLSCTX_LOCAL_SERVER */, ref iunknown, out unknown)) == unchecked((int)0x80040154)) // REGDB_E_CLASSNOTREG
                Thread.Sleep(100);
            Print("CoCreateInstance: 0x" + hr.ToString("x8"));
            if (hr != 0)
                Environment.Exit(1);
            return (UCOfficeIntegration)Marshal.GetObjectForIUnknown(unknown);
        }

        static void Lookup(LyncClient client, string address)
        {
            Contact contact = client.ContactManager.GetContactByUri(address);
            if (contact == null)
            {
                Print("lookup " + address + ": not found");
                return;
            }
            if (Subscribed.Add(contact.Uri))
                contact.OnContactInformationChanged += (source, e) => Print("OnContactInformationChanged " + source.Uri + ": "
                    + source.GetContactInformation(ContactInformationType.ucPresenceAvailability));
            var emails = (string[])contact.GetContactInformation(ContactInformationType.ucPresenceEmailAddresses);
            var endpoints = (ContactEndpoint[])contact.GetContactInformation(ContactInformationType.ucPresenceContactEndpoints);
            Print("lookup " + address + ": " + contact.Uri
                + "\n  availability: " + contact.GetContactInformation(ContactInformationType.ucPresenceAvailability)
                + "\n  name: " + contact.GetContactInformation(ContactInformationType.ucPresenceDisplayName)
                + "\n  email: " + string.Join(", ", emails.Where(e => !string.IsNullOrEmpty(e)).Distinct())
                + "\n  phones: " + string.Join(", ", endpoints.Where(p => p.Type != ContactEndpointType.ucContactEndpointTypeLync)
                    .Select(p => p.Type.ToString().Replace("ucContactEndpointType", "") + " " + p.DisplayName)));
        }
    }
}
