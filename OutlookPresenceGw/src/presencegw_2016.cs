/*
 * Declares COM plumbing for .NET — the standard class-factory interface, the Win32 message record,
 * and the COM registration and activation flag sets — plus a 32-bit string hash and plain
 * enumerations for log levels, WebSocket framing and HTTP header kinds. These types do not call
 * one another, and each mirrors a fixed native or protocol layout whose numbers must not change.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class StringHash
{
    /// <summary>
    /// Starts from a fixed basis and, for each character in order, XORs it in and then multiplies,
    /// so reordered strings hash differently.
    /// </summary>
    internal static uint ComputeStringHash(string s)
    {
        uint hash = 0;

        if (s != null)
        {
            hash = 2166136261;

            for (int i = 0; i < s.Length; i++)
            {
                // The char widens to uint, and the product wraps modulo 2^32 in the default
                // unchecked context. A null string yields 0, but an empty string yields
                // 2166136261.
                hash = (s[i] ^ hash) * 16777619;
            }
        }

        return hash;
    }
}

/// <summary>
/// The standard COM class-factory interface. PreserveSig makes both methods return the HRESULT as
/// an int instead of throwing, and the method order must follow the native vtable after IUnknown.
/// </summary>
[ComImport]
[ComVisible(false)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("00000001-0000-0000-C000-000000000046")]
internal interface IClassFactory
{
    [PreserveSig]
    int CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject);

    [PreserveSig]
    int LockServer(bool fLock);
}

/// <summary>
/// Field order and types copy the Win32 MSG layout, and the default sequential layout keeps that
/// order for native calls.
/// </summary>
internal struct MSG
{
    public IntPtr hWnd;
    public uint message;
    public IntPtr wParam;
    public IntPtr lParam;
    public uint time;
    public POINT pt;
}

[Flags]
internal enum REGCLS : uint
{
    /// <summary>
    /// SINGLEUSE is 0, so Enum.HasFlag reports it present on every value. Compare it with equality
    /// instead.
    /// </summary>
    SINGLEUSE = 0,			// class is only used once
    MULTIPLEUSE = 1,      // class can instantiate multiple objects
    MULTI_SEPARATE = 2,
    SUSPENDED = 4,        // register class as inactive
    SURROGATE = 8         // surrogates can register classes
};

/// <summary>
/// Members are combined with OR, e.g. LOCAL_SERVER | ACTIVATE_64_BIT_SERVER = 0x80004.
/// </summary>
[Flags]
internal enum CLSCTX : uint
{
    // Class loads into same process as caller
    INPROC_SERVER = 0x1,

    INPROC_HANDLER = 0x2,

    // Server is local EXE
    LOCAL_SERVER = 0x4,

    // Class loads as 16 bit DLL (on 32 bit systems)
    INPROC_SERVER16 = 0x8,

    // Server is remote EXE
    REMOTE_SERVER = 0x10,

    INPROC_HANDLER16 = 0x20,

    RESERVED1 = 0x40,
    RESERVED2 = 0x80,
    RESERVED3 = 0x100,
    RESERVED4 = 0x200,

    // Controls whether it is possible to download code during activation
    NO_CODE_DOWNLOAD = 0x400,

    RESERVED5 = 0x800,

    NO_CUSTOM_MARSHAL = 0x1000,

    ENABLE_CODE_DOWNLOAD = 0x2000,

    NO_FAILURE_LOG = 0x4000,

    DISABLE_AAA = 0x8000,

    ENABLE_AAA = 0x10000,

    FROM_DEFAULT_CONTEXT = 0x20000,

    // Launch a 32bit server on 64-bit operating system
    ACTIVATE_32_BIT_SERVER = 0x40000,

    // Launch a 64bit server
    ACTIVATE_64_BIT_SERVER = 0x80000
}

namespace AllaTro
{
    /// <summary>
    /// Values run 0 to 5, so default(BTBCOLLogLevel) is BTBCOL_NOLOG.
    /// </summary>
    public enum BTBCOLLogLevel
    {
        BTBCOL_NOLOG = 0,
        BTBCOL_ERROR = 1,
        BTBCOL_WARNING = 2,
        BTBCOL_INFO = 3,
        BTBCOL_DEBUG = 4,
        BTBCOL_TRACE = 5,
    }
}

namespace TelriRia
{
    public enum ByteOrder
    {
        Little = 0,
        Big = 1,
    }

    /// <summary>
    /// The ushort base matches the two-byte close status field. Per the WebSocket standard, 1005,
    /// 1006 and 1015 are reserved for local reporting and are not sent in a Close frame.
    /// </summary>
    public enum CloseStatusCode : ushort
    {
        Normal = 1000,
        Away = 1001,
        ProtocolError = 1002,
        UnsupportedData = 1003,
        Undefined = 1004,
        NoStatus = 1005,
        Abnormal = 1006,
        InvalidData = 1007,
        PolicyViolation = 1008,
        TooBig = 1009,
        MandatoryExtension = 1010,
        ServerError = 1011,
        TlsHandshakeFailure = 1015,
    }

    public enum CommunicationType
    {
        CtSms = 0,
        CtIm = 1,
        CtIm_ID = 2,
        CtVoIPCall = 3,
        CtVoIPCall_ID = 4,
        CtXsiCall = 5,
        CtXsiCall_ID = 6,
        CtVideoCall = 7,
        CtVideoCall_ID = 8,
        CtWebCollab = 9,
        CtMyRoom = 10,
        CtVoicemail = 11,
        CtAll = 12,
        CtUnknown = 13,
    }

    public enum CompressionMethod : byte
    {
        None = 0,
        Deflate = 1,
    }

    internal enum Fin : byte
    {
        More = 0,
        Final = 1,
    }

    internal enum Mask : byte
    {
        Off = 0,
        On = 1,
    }

    /// <summary>
    /// Values fit the 4-bit frame opcode field. Those of 8 and above are control frames.
    /// </summary>
    internal enum Opcode : byte
    {
        Cont = 0,
        Text = 1,
        Binary = 2,
        Close = 8,
        Ping = 9,
        Pong = 10,
    }

    internal enum Rsv : byte
    {
        Off = 0,
        On = 1,
    }

    public enum WebSocketState : ushort
    {
        Connecting = 0,
        Open = 1,
        Closing = 2,
        Closed = 3,
    }
}

namespace TelriRia.Net
{
    /// <summary>
    /// Members combine, e.g. Request | Response | MultiValue = 11, and Unspecified (0) carries no
    /// bits.
    /// </summary>
    [Flags]
    internal enum HttpHeaderType
    {
        Unspecified = 0,
        Request = 1,
        Response = 2,
        Restricted = 4,
        MultiValue = 8,
        MultiValueInRequest = 16,
        MultiValueInResponse = 32,
    }
}
