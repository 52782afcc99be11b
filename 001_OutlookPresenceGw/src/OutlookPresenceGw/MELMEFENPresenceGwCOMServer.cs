using System;
using System.Runtime.InteropServices;

namespace OutlookPresenceGw
{
    /// <summary>
    /// The standard COM IClassFactory interface, identified by its well-known IID. PreserveSig lets
    /// the methods return HRESULTs directly instead of throwing.
    /// </summary>
    [ComImport]
    [ComVisible(true)]
    [Guid("00000001-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IClassFactory
    {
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
            ppvObject = IntPtr.Zero;

            // If pUnkOuter is not NULL, then the object is being created 
            // as part of an aggregate. We do not support this.
            if (pUnkOuter != IntPtr.Zero)
            {
                // ThrowExceptionForHR throws here, so the rest of the method does not run.
                Marshal.ThrowExceptionForHR(unchecked((int)0x80040110)); // CLASS_E_NOAGGREGATION
            }

            // Whether the request is for the class GUID, IDispatch or IUnknown, the caller always
            // receives the IUCOfficeIntegration interface pointer of the singleton.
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
        /// Lock requests are accepted but do not change the server's lifetime.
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
        /// Every live instance holds a lock on the server, and the finalizer releases it. Because
        /// the release waits for garbage collection, the server may stay up until a collection
        /// runs.
        /// </summary>
        public ReferenceCountedObject()
        {
            MELMEFENPresenceGwCOMServer.Instance.Lock();
        }

        ~ReferenceCountedObject()
        {
            MELMEFENPresenceGwCOMServer.Instance.Unlock();
        }
    }
}
