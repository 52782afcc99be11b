// Example of part 2, the TelriRia library, on its own: connects TelriRia.TelriRiaWrapper to the desktop Communicator
// (here the stand-in stubs/Communicator), prints the contacts and presence it reports, then starts an IM with the
// first contact other than the signed-in user (id 0) and exits.
// Run (with the stand-in running): LD_LIBRARY_PATH=$PWD/stubs/win32/out MONO_IOMAP=all mono examples/TelriRiaExample/bin/Debug/net48/TelriRiaExample.exe
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TelriRiaExample
{
    class Observer : TelriRia.MELMEFENApiObserverWrapper
    {
        public string FirstEmail;
        public readonly ManualResetEvent GotContact = new ManualResetEvent(false);

        public override void contactProperties(int contactId, Dictionary<string, string> props, int communicationCapabilities)
        {
            Console.WriteLine("contact " + contactId + ": " + string.Join(", ", props.Select(p => p.Key + "=" + p.Value)));
            if (contactId != 0 && FirstEmail == null)
            {
                FirstEmail = props["Email"];
                GotContact.Set();
            }
        }

        public override void contactPresence(int contactID, int prasenState)
        {
            Console.WriteLine("presence " + contactID + ": " + (TelriRia.PresenceState)prasenState);
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            AllaTro.Log.getLoggerInstance().InitLogFile("TelriRiaExample.log", "TelriRiaExample");
            Observer observer = new Observer();
            TelriRia.TelriRiaWrapper wrapper = new TelriRia.TelriRiaWrapper(Guid.NewGuid().ToString(), observer, true, false);
            wrapper.initializeConnection();

            if (!observer.GotContact.WaitOne(30000))
            {
                Console.WriteLine("no contacts from the Communicator (is it running?)");
                Environment.Exit(1);
            }
            Thread.Sleep(1000); // let the presence replies arrive
            Console.WriteLine("starting an IM with " + observer.FirstEmail);
            wrapper.startCommunication(TelriRia.CommunicationType.CtIm, observer.FirstEmail);
            Thread.Sleep(1000); // the requests are sent asynchronously
            // The wrapper's connection thread is a foreground thread, so end the process explicitly.
            Environment.Exit(0);
        }
    }
}
