using Microsoft.Win32;
using TestSupport;
using Xunit;

namespace EndToEnd.Tests
{
    /// <summary>The examples as child processes (they inherit LD_PRELOAD etc.), with the Communicator stand-in.</summary>
    public class ExampleTests
    {
        const string Provider = @"Software\IM Providers\COMMaffaires";

        /// <summary>
        /// The path is relative and points at the example's built executable in its net48 Debug
        /// output.
        /// </summary>
        static ChildProcess Example(string name)
        {
            return new ChildProcess("/usr/bin/mono", "examples/" + name + "/bin/Debug/net48/" + name + ".exe");
        }

        [Fact]
        public void SignOutAtTheCommunicatorShutsTheGatewayDownAndMarksTheProviderOff()
        {
            // Set to On here, so that only the gateway's sign-out can make it Off.
            using (var key = Registry.CurrentUser.CreateSubKey(Provider))
            {
                key.SetValue("UpAndRunning", 2, RegistryValueKind.DWord);
                // Flushed before the child starts, so the child reads this value rather than an
                // earlier one.
                key.Flush();
            }
            using (var communicator = new CommunicatorStandIn())
            using (var outlook = Example("OutlookExample"))
            {
                // Waits for sign-in first, so the signout command reaches a client that is signed
                // in.
                outlook.WaitFor("OnStateChanged", "-> ucClientStateSignedIn");
                communicator.Type("signout");
                outlook.WaitFor("OnStateChanged", "-> ucClientStateSignedOut");
                outlook.WaitFor("OnShuttingDown");
                // Asserted here, inside the using block, so a gateway that hangs fails the test
                // instead of only being disposed.
                Assert.True(outlook.Process.WaitForExit(10000), "the gateway did not exit");
                Assert.Equal(0, outlook.Process.ExitCode);
            }
            // Mono's file registry: the child's value is read once the child has exited.
            using (var key = Registry.CurrentUser.OpenSubKey(Provider))
                Assert.Equal(1, key.GetValue("UpAndRunning"));
        }

        [Fact]
        public void TheLibraryExamplePrintsContactsAndPresenceAndStartsAnIm()
        {
            using (var communicator = new CommunicatorStandIn())
            using (var example = Example("TelriRiaExample"))
            {
                example.WaitFor("contact 1: ", "Displayname=Bob Brown", "MobilePhone=555.987.6543");
                example.WaitFor("presence 2: Away");
                communicator.WaitFor("StartCommunication type=IM addr=bob@example.com");
                communicator.WaitFor("ShowClientWindow");
                Assert.True(example.Process.WaitForExit(10000));
                Assert.Equal(0, example.Process.ExitCode);
            }
        }
    }
}
