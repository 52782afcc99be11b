/*
 * Tests gateway parts that run on their own: the register and unregister jobs as a child mono
 * process on a copy of the build output, the COM registration keys, and the dummy client's TCP
 * listener. It also tests the registry monitor, the round trip of availability names and the ini
 * reader. Each test that creates a directory or registry key removes it again in a finally block
 * or at its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using DUMMY_MELMEFEN_CLIENT;
using Microsoft.Win32;
using OutlookPresenceGw;
using ReadWriteIniFile;
using RegistryUtils;
using TestSupport;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    /// <summary>Gateway jobs that need neither the Communicator stand-in nor the gateway's singletons.</summary>
    public class GatewayTests
    {
        static string Temp()
        {
            // The GUID in the name keeps repeated or parallel runs from sharing a directory.
            string dir = Path.Combine(Path.GetTempPath(), "gwtests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static void RunGateway(string exe, string argument)
        {
            // The running mono executable, so the child uses the same runtime as the tests.
            string mono = Process.GetCurrentProcess().MainModule.FileName;
            // MONO_IOMAP=all makes Mono resolve paths without regard to case and backslashes; when
            // the child does not exit in 60 s, its output is the failure message.
            using (var gateway = new ChildProcess(mono, "\"" + exe + "\" " + argument, new Dictionary<string, string> { { "MONO_IOMAP", "all" } }))
                Assert.True(gateway.Process.WaitForExit(60000), string.Join("\n", gateway.Lines));
        }

        [Fact]
        public void RegisterExtractsFenriTraAndWritesTheLocalServerRegistration()
        {
            // The built FenriTra.dll is the reference: the embedded resource and every extracted
            // copy must match it byte for byte.
            byte[] built = File.ReadAllBytes(Path.Combine(ChildProcess.Root, "OutlookPresenceGw/bin/FenriTra/Debug/net48/FenriTra.dll"));
            using (var resource = typeof(MELMEFENPresenceGwInterface).Assembly.GetManifestResourceStream("OutlookPresenceGw.FenriTra.dll"))
            {
                var embedded = new MemoryStream();
                resource.CopyTo(embedded);
                Assert.Equal(built, embedded.ToArray());
            }

            string dir = Temp();
            try
            {
                // A private copy of the build output, so deleting and extracting FenriTra.dll
                // never touches the build itself.
                foreach (string file in Directory.GetFiles(Path.Combine(ChildProcess.Root, "OutlookPresenceGw/bin/Debug/net48")))
                    File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
                string exe = Path.Combine(dir, "OutlookPresenceGw.exe"), dll = Path.Combine(dir, "FenriTra.dll");
                // Deleted first, so a file present after -register can only have come from
                // extraction.
                File.Delete(dll);
                RunGateway(exe, "-register");
                Assert.Equal(built, File.ReadAllBytes(dll));

                // Unregistering extracts the file again and hands it to regsvr32 /u. regsvr32 does
                // not exist here: starting it throws, which is logged, and the file is deleted only
                // after regsvr32 has run, so it stays.
                File.Delete(dll);
                RunGateway(exe, "-unregister");
                Assert.Equal(built, File.ReadAllBytes(dll));
            }
            finally
            {
                Directory.Delete(dir, true);
            }

            Type type = typeof(MELMEFENPresenceGwInterface);
            string clsid = "CLSID\\" + type.GUID.ToString("B"), key = clsid + "\\LocalServer32";
            // Remembers whether the CLSID key already existed, so the test deletes it only when
            // the test itself created it.
            bool clsidExisted = Registry.ClassesRoot.OpenSubKey(clsid) != null;
            MELMEFENPresenceGwInterface.Register(type);
            // LocalServer32's default value must be the assembly's path, so COM can start this
            // executable as a local server.
            using (RegistryKey server = Registry.ClassesRoot.OpenSubKey(key))
                Assert.Equal(type.Assembly.Location, server.GetValue(""));
            MELMEFENPresenceGwInterface.Unregister(type);
            Assert.Null(Registry.ClassesRoot.OpenSubKey(key));
            MELMEFENPresenceGwInterface.Unregister(type); // nothing left to remove is no error
            if (!clsidExisted)
                Registry.ClassesRoot.DeleteSubKeyTree(clsid, false);
        }

        class Observer : TelriRia.MELMEFENApiObserverWrapper
        {
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Set on each presence call, so the test waits for delivery instead of sleeping.
            /// </summary>
            public readonly AutoResetEvent Called = new AutoResetEvent(false);

            public override void contactPresence(int contactID, int prasenState)
            {
                lock (Calls) Calls.Add("contactPresence " + contactID + " " + prasenState);
                Called.Set();
            }
        }

        /// <summary>
        /// One message per connection: the payload's length as 4 bytes in the machine's byte order,
        /// followed by the BinaryFormatter payload.
        /// </summary>
        static void Send(object payload)
        {
            var serialized = new MemoryStream();
            new BinaryFormatter().Serialize(serialized, payload);
            using (var client = new TcpClient("127.0.0.1", 7777))
            {
                byte[] frame = BitConverter.GetBytes((int)serialized.Length).Concat(serialized.ToArray()).ToArray();
                client.GetStream().Write(frame, 0, frame.Length);
            }
        }

        [Fact]
        public void DummyApiPassesNotificationsToItsObserverAndRefusesOtherTypes()
        {
            var observer = new Observer();
            // Created before the listener thread starts; the static StartMELMEFENClient then
            // delivers to this observer, as the assertion shows.
            new DummyMELMEFENApi(observer);
            var server = new Thread(DummyMELMEFENApi.StartMELMEFENClient) { IsBackground = true };
            server.Start();

            // A Hashtable rather than a Dictionary of strings, so the listener must ignore it and
            // only contact 5 is recorded.
            var refused = new Hashtable { { "TASK", "contactPresence" }, { "contactID", "7" }, { "PresenceState", "3500" } };
            // Retries about every 100 ms while the listener is not yet accepting; the 51st failure
            // is rethrown.
            for (int i = 0; ; i++)
            {
                try { Send(refused); break; }
                catch (SocketException) { if (i == 50) throw; Thread.Sleep(100); }
            }
            Send(new Dictionary<string, string> { { "TASK", "contactPresence" }, { "contactID", "5" }, { "PresenceState", "3000" } });

            Assert.True(observer.Called.WaitOne(10000));
            lock (observer.Calls)
                Assert.Equal(new[] { "contactPresence 5 3000" }, observer.Calls);
        }

        [Fact]
        public void RegistryMonitorReportsAValueChangedUnderASubkey()
        {
            const string root = "Software\\OutlookPresenceGwTests";
            using (RegistryKey sub = Registry.CurrentUser.CreateSubKey(root + "\\Sub"))
                sub.SetValue("State", 1);
            var monitor = new RegistryMonitor("HKEY_CURRENT_USER\\" + root);
            var changed = new ManualResetEvent(false);
            monitor.RegChanged += (sender, e) => changed.Set();
            try
            {
                monitor.Start();
                // No event in the first 700 ms, so the event awaited below comes from the write
                // and not from starting the monitor.
                Assert.False(changed.WaitOne(700));
                // The changed value is one level below the watched key, so the monitor must report
                // changes in subkeys.
                using (RegistryKey sub = Registry.CurrentUser.OpenSubKey(root + "\\Sub", true))
                    sub.SetValue("State", 2);
                Assert.True(changed.WaitOne(5000));
            }
            finally
            {
                // Stopped before the key tree is deleted, so the deletion is not reported to a
                // test that has ended.
                monitor.Stop();
                Registry.CurrentUser.DeleteSubKeyTree(root, false);
            }
        }

        [Fact]
        public void AvailabilityNamesReadBackAsTheSameAvailability()
        {
            // Each availability is turned into its name and back and must come out unchanged, so
            // the two conversions agree for every listed value.
            foreach (FenriTra.ContactAvailability availability in new[] {
                FenriTra.ContactAvailability.ucAvailabilityNone, FenriTra.ContactAvailability.ucAvailabilityFree,
                FenriTra.ContactAvailability.ucAvailabilityFreeIdle, FenriTra.ContactAvailability.ucAvailabilityBusy,
                FenriTra.ContactAvailability.ucAvailabilityBusyIdle, FenriTra.ContactAvailability.ucAvailabilityDoNotDisturb,
                FenriTra.ContactAvailability.ucAvailabilityTemporarilyAway, FenriTra.ContactAvailability.ucAvailabilityAway,
                FenriTra.ContactAvailability.ucAvailabilityOffline })
                Assert.Equal(availability, MELMEFENHelper.convertStringTo_ContactAvailability(MELMEFENHelper.convertContactAvailability_toString(availability)));
        }

        [Fact]
        public void IniReaderReadsABackslashPathAndFallsBackToTheDefault()
        {
            string dir = Temp();
            try
            {
                string file = Path.Combine(dir, "application_setting.ini");
                // The [other] section also has source, so the reader must look in the named
                // section; it must also trim the spaces around '='.
                File.WriteAllText(file, "[other]\nsource=no\n[outlook_presence]\nsource = s4b\n");
                // Backslashes as on Windows; the reader must still open the file on this platform.
                string windowsPath = file.Replace('/', '\\');
                Assert.Equal("s4b", IniFileHelper.ReadValue("outlook_presence", "source", windowsPath, "communicator"));
                // A key that is missing yields the default passed as the last argument.
                Assert.Equal("communicator", IniFileHelper.ReadValue("outlook_presence", "missing", windowsPath, "communicator"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
