/*
 * Hosts the presence gateway as an out-of-process COM server. Run registers a class factory for
 * the gateway's CLSID in suspended mode, resumes it, and pumps Windows messages on the calling
 * thread. Each successful CreateInstance returns an interface on the one shared gateway object.
 * Lock and Unlock keep a process-wide count, and the Unlock that brings it to zero posts WM_QUIT
 * to the thread that called Run. That ends the loop and revokes the registration.
 * ReferenceCountedObject ties the count to object lifetime: construction locks and finalization
 * unlocks.
 */
using System;
using System.Runtime.InteropServices;

namespace OutlookPresenceGw
{
    /// <summary>
    /// This is the managed view of the standard COM IClassFactory interface. The Guid is its
    /// well-known IID, and the member order must match the native vtable.
    /// </summary>
    [ComImport]
    [ComVisible(true)]
    [Guid("00000001-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IClassFactory
    {
        /// <summary>
        /// PreserveSig makes the declared int the raw HRESULT instead of mapping it to exceptions.
        /// </summary>
        [PreserveSig]
        int CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject);

        [PreserveSig]
        int LockServer(bool fLock);
    }
    /////////////////////////////////////////////////////////////////////////

    class CSSimpleObjectClassFactory : IClassFactory
    {

        // Create the presence gateway object.
        public int CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject)
        {
            // ppvObject is cleared first, so it stays null unless an interface is handed out
            // below.
            ppvObject = IntPtr.Zero;

            // If pUnkOuter is not NULL, then the object is being created 
            // as part of an aggregate. We do not support this.
            if (pUnkOuter != IntPtr.Zero)
            {
                Marshal.ThrowExceptionForHR(unchecked((int)0x80040110)); // CLASS_E_NOAGGREGATION
            }

            // Only three IIDs are accepted: the coclass id, IDispatch and IUnknown. For each of
            // them the pointer returned is the IUCOfficeIntegration interface of the shared
            // singleton, so every client gets the same gateway object.
            if (riid == new Guid(MELMEFENPresenceGwInterface.ClassId) ||
                riid == new Guid("00020400-0000-0000-C000-000000000046") || // IDispatch
                riid == new Guid("00000000-0000-0000-C000-000000000046") // IUnknown
                )
            {
                // Create the instance of the .NET object
                ppvObject = Marshal.GetComInterfaceForObject(
                    MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj(),
                    typeof(FenriTra.IUCOfficeIntegration));
            }
            else
            {
                // The object that ppvObject points to does not support the 
                // interface identified by riid.
                Marshal.ThrowExceptionForHR(unchecked((int)0x80004002)); // E_NOINTERFACE
            }

            return 0; // S_OK
        }

        /// <summary>
        /// This factory does not touch the lock count, so fLock has no effect on when the message
        /// loop ends.
        /// </summary>
        public int LockServer(bool fLock)
        {
            return 0; // S_OK
        }
    }

    /////////////////////////////////////////////////////////////////////////
    [ComVisible(false)]
    public class ReferenceCountedObject
    {
        /// <summary>
        /// Each instance adds one server lock when constructed.
        /// </summary>
        public ReferenceCountedObject()
        {
            MELMEFENPresenceGwCOMServer.Instance.Lock();
        }

        /// <summary>
        /// This runs only when the garbage collector finalizes the object. The matching Unlock, and
        /// a possible WM_QUIT, therefore happen some unpredictable time after the last reference is
        /// dropped.
        /// </summary>
        ~ReferenceCountedObject()
        {
            MELMEFENPresenceGwCOMServer.Instance.Unlock();
        }
    }

    /////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// The COM local server: registers the class factory, pumps messages until the last lock is
    /// released, then revokes the registration.
    /// </summary>
    sealed class MELMEFENPresenceGwCOMServer
    {
        /// <summary>
        /// The single instance is created eagerly; the private constructor keeps it the only one.
        /// </summary>
        private static readonly MELMEFENPresenceGwCOMServer m_instance = new MELMEFENPresenceGwCOMServer();
        public static MELMEFENPresenceGwCOMServer Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Posting this message makes GetMessage return false, which ends the loop in Run.
        /// </summary>
        private const uint WM_QUIT = 0x0012;
        /// <summary>
        /// Run sets this so that Unlock knows which thread's queue receives WM_QUIT.
        /// </summary>
        private uint m_nMainThreadID = 0;
        /// <summary>
        /// The count is changed only through Interlocked, so Lock and Unlock may run on any thread,
        /// including the finalizer thread.
        /// </summary>
        private int m_nLockCnt = 0;

        /// <summary>
        /// These are the Win32 entry points for registering the class object and pumping the
        /// calling thread's message queue.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CoRegisterClassObject(ref Guid rclsid,
            [MarshalAs(UnmanagedType.Interface)] IClassFactory pUnk,
            CLSCTX dwClsContext, REGCLS flags, out uint lpdwRegister);

        [DllImport("ole32.dll")]
        private static extern int CoResumeClassObjects();

        [DllImport("ole32.dll")]
        private static extern int CoRevokeClassObject(uint dwRegister);

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool GetMessage(out MSG lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

        [DllImport("user32.dll")]
        private static extern bool TranslateMessage([In] ref MSG lpMsg);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr DispatchMessage([In] ref MSG lpMsg);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool PostThreadMessage(uint idThread, uint Msg, UIntPtr wParam, IntPtr lParam);

        private MELMEFENPresenceGwCOMServer()
        {
        }

        /// <summary>
        /// Registers the class object and runs the message loop until WM_QUIT.
        /// </summary>
        public void Run()
        {
            // Zero means nothing was registered; the finally block revokes only when a cookie was
            // produced.
            uint cookie = 0;
            m_nMainThreadID = GetCurrentThreadId();
            try
            {
                Guid clsid = new Guid(MELMEFENPresenceGwInterface.ClassId);
                // SUSPENDED holds off activation requests until CoResumeClassObjects below.
                // MULTIPLEUSE lets this one registered factory serve many clients.
                int hResult = CoRegisterClassObject(ref clsid, new CSSimpleObjectClassFactory(),
                    CLSCTX.LOCAL_SERVER, REGCLS.MULTIPLEUSE | REGCLS.SUSPENDED, out cookie);
                // Any nonzero HRESULT is treated as failure, not only negative ones.
                if (hResult != 0)
                {
                    throw new ApplicationException("CoRegisterClassObject failed w/err 0x" + hResult.ToString("X"));
                }
                hResult = CoResumeClassObjects();
                if (hResult != 0)
                {
                    throw new ApplicationException("CoResumeClassObjects failed w/err 0x" + hResult.ToString("X"));
                }
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Class object registered, message loop running");

                MSG msg;
                while (GetMessage(out msg, IntPtr.Zero, 0, 0))
                {
                    TranslateMessage(ref msg);
                    DispatchMessage(ref msg);
                }
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Message loop ended");
            }
            finally
            {
                // The revoke also runs when an exception is thrown after registration, for example
                // when CoResumeClassObjects fails while the cookie is already set.
                if (cookie != 0)
                {
                    CoRevokeClassObject(cookie);
                }
            }
        }

        public int Lock()
        {
            // Returns the new count.
            return System.Threading.Interlocked.Increment(ref m_nLockCnt);
        }

        /// <summary>
        /// Releases a lock; the last one ends the message loop.
        /// </summary>
        public int Unlock()
        {
            // Example: with two live objects the count is 2. Finalizing one leaves 1 and posts
            // nothing. Finalizing the second leaves 0 and posts WM_QUIT to the Run thread.
            int remainingLocks = System.Threading.Interlocked.Decrement(ref m_nLockCnt);
            if (remainingLocks == 0)
            {
                PostThreadMessage(m_nMainThreadID, WM_QUIT, UIntPtr.Zero, IntPtr.Zero);
            }
            return remainingLocks;
        }
    }
}
