using System;
using System.Runtime.InteropServices;
using System.Threading;
using FenriTra;
using TestSupport;
using Xunit;

namespace OutlookPresenceGw.Tests
{
    /// <summary>
    /// The gateway as COM starts it, in the test process: its entry point (log, class object,
    /// message loop) on a thread of its own, with the Communicator stand-in running. Every test
    /// that uses the gateway is in the "Gateway" collection and shares this one instance.
    /// </summary>
    public class GatewayFixture : IDisposable
    {
        public readonly CommunicatorStandIn Communicator = new CommunicatorStandIn();

        [DllImport("ole32.dll")]
        static extern int CoCreateInstance(ref Guid rclsid, IntPtr pUnkOuter, uint dwClsContext, ref Guid riid, out IntPtr ppv);

        public GatewayFixture()
        {
            var main = new Thread(() => typeof(MELMEFENPresenceGwInterface).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
            main.IsBackground = true;
            main.Start();
        }

        /// <summary>
        /// What Outlook does: CoCreateInstance of the gateway's class, retried until the entry
        /// point has registered the class object.
        /// </summary>
        public int CreateInstance(Guid riid, out UCOfficeIntegration instance)
        {
            Guid clsid = typeof(MELMEFENPresenceGwInterface).GUID;
            int hr = 0;
            IntPtr unknown = IntPtr.Zero;
            for (int i = 0; i < 100; i++)
            {
                hr = CoCreateInstance(ref clsid, IntPtr.Zero, 4 /* CLSCTX_LOCAL_SERVER */, ref riid, out unknown);
                if (hr != unchecked((int)0x80040154)) // REGDB_E_CLASSNOTREG
                    break;
                Thread.Sleep(100);
            }
            instance = hr == 0 ? (UCOfficeIntegration)Marshal.GetObjectForIUnknown(unknown) : null;
            return hr;
        }

        public void Dispose()
        {
            Communicator.Dispose();
        }
    }

    [CollectionDefinition("Gateway")]
    public class GatewayCollection : ICollectionFixture<GatewayFixture> { }
}
