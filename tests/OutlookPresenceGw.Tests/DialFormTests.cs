using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenriTra;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    [Collection("Gateway")]
    public class DialFormTests
    {
        readonly GatewayFixture m_gateway;

        public DialFormTests(GatewayFixture gateway)
        {
            m_gateway = gateway;
        }

        /// <summary>
        /// Runs 'action' on an STA thread, as DialNewNumberShowThread opens the form. The thread gets no
        /// WinForms synchronization context: Mono's HttpWebRequest would post the requests' completions
        /// to it, where nothing pumps them (the product pumps with WPF's Dispatcher.Run, Windows only),
        /// and the stuck connections would hold up the gateway's later requests; .NET posts none there.
        /// </summary>
        static void OnSta(Action action)
        {
            Exception error = null;
            // The exception is captured so that a failed assertion on the form's thread fails the
            // test instead of going unhandled on that thread.
            var thread = new Thread(() => { try { action(); } catch (Exception ex) { error = ex; } });
            thread.SetApartmentState(ApartmentState.STA);
            // AutoInstall is static, so it is turned off before the thread starts and restored in
            // the finally block, even when the join times out.
            bool autoInstall = WindowsFormsSynchronizationContext.AutoInstall;
            WindowsFormsSynchronizationContext.AutoInstall = false;
            thread.Start();
            try { Assert.True(thread.Join(60000), "the form's thread did not end"); }
            finally { WindowsFormsSynchronizationContext.AutoInstall = autoInstall; }
            if (error != null)
                throw new Exception("on the form's thread", error);
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; a name with no match throws on the [0] index.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>Raises a key event of the number box as a key press would.</summary>
        static void Key(Control box, string method, EventArgs args)
        {
            // OnKeyDown and OnKeyPress are protected, so they are reached by reflection; they
            // raise the box's KeyDown or KeyPress handlers with 'args'.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { args });
        }

        /// <summary>A new popup with 'number' typed, shown, then 'act' on it.</summary>
        static MELMEFENNewNumberDialFrom Dial(string number, Action<MELMEFENNewNumberDialFrom> act)
        {
            var form = new MELMEFENNewNumberDialFrom();
            form.Show();
            form.txtPhoneNum.Text = number;
            act(form);
            return form;
        }

        [Fact]
        public void DialPopupStartsCallsAtTheCommunicator()
        {
            UCOfficeIntegration gateway;
            // The IID is IUnknown's; 0 is S_OK.
            Assert.Equal(0, m_gateway.CreateInstance(new Guid("00000000-0000-0000-C000-000000000046"), out gateway));
            gateway.GetInterface("15.0.0.0", OIInterface.oiInterfaceILyncClient);
            // Polls up to 100 times 100 ms, that is 10 s, for the API to report a connection.
            for (int i = 0; i < 100 && !BTBCIMClient.getGetMELMEFENApi().isConnected(); i++)
                Thread.Sleep(100);
            Assert.True(BTBCIMClient.getGetMELMEFENApi().isConnected());
            var communicator = m_gateway.Communicator;
            int from = communicator.Lines.Count;

            OnSta(() =>
            {
                using (var form = new MELMEFENNewNumberDialFrom())
                {
                    Assert.Equal(new[] { "Call", "Call from phone", "Video Call" },
                        new[] { "btnCall", "btnCallFromPhone", "btnVideo" }.Select(b => Find<Button>(form, b).Text));
                    Assert.All(new[] { "btnCall", "btnCallFromPhone", "btnVideo" }, b => Assert.NotNull(Find<Button>(form, b).Image));
                }
                Dial("   ", f => Find<Button>(f, "btnCall").PerformClick()).Dispose();
                Dial("+1 (555) 123-4567", f => Find<Button>(f, "btnCall").PerformClick()).Dispose();
                Dial("+1 (555) 123-4567", f => Find<Button>(f, "btnCallFromPhone").PerformClick()).Dispose();
                Dial("+1 (555) 123-4567", f => Find<Button>(f, "btnVideo").PerformClick()).Dispose();
                Dial("+1 (555) 123-4567", f => Key(f.txtPhoneNum, "OnKeyDown", new KeyEventArgs(Keys.Return))).Dispose();
                // Escape is expected to close and dispose the form itself, so the test does not
                // dispose it.
                var escaped = Dial("+1 555 000", f => Key(f.txtPhoneNum, "OnKeyDown", new KeyEventArgs(Keys.Escape)));
                Assert.True(escaped.IsDisposed);
            });

            // one call per button and one for Enter (the Call setting keeps VoIPCall); the blank number and Escape start nothing
            Func<string[]> calls = () => communicator.Lines.Skip(from).Where(l => l.StartsWith("StartCommunication")).OrderBy(l => l, StringComparer.Ordinal).ToArray();
            // Waits up to 10 s for the four expected calls.
            for (int i = 0; i < 100 && calls().Length < 4; i++)
                Thread.Sleep(100);
            // The extra 500 ms lets a fifth, unexpected call arrive and fail the comparison.
            Thread.Sleep(500);
            // Sorting makes arrival order irrelevant, and "+1 (555) 123-4567" is expected to reach
            // the client as +15551234567, with spaces, parentheses and the dash removed.
            Assert.Equal(new[] { "VideoCall", "VoIPCall", "VoIPCall", "XsiCall" }.Select(t => "StartCommunication type=" + t + " addr=+15551234567"), calls());
        }

        [Fact]
        public void KeyFilterDropsLettersAndLongLabelsAreShortened()
        {
            OnSta(() =>
            {
                using (var form = new MELMEFENNewNumberDialFrom())
                {
                    foreach (char c in "0123456789+-().,/ \bxA#*")
                    {
                        var press = new KeyPressEventArgs(c);
                        Key(form.txtPhoneNum, "OnKeyPress", press);
                        // Only x, A, #, * and the comma are marked handled, meaning dropped;
                        // digits, + - ( ) . /, space and backspace pass through.
                        Assert.True(press.Handled == ("xA#*,".IndexOf(c) >= 0), "key '" + c + "'");
                    }
                    Assert.Equal("Call from desk phone!", form.makeShortIFRequired("Call from desk phone!"));
                    // The 21-character label is kept whole, while the 24-character one becomes its
                    // first 19 characters followed by "...".
                    Assert.Equal("Call from the desk ...", form.makeShortIFRequired("Call from the desk phone"));
                }
            });
        }
    }
}
