/*
 * Shared enumerations; several declare a byte or ushort underlying type, which sets their storage
 * size and the range of values a cast can hold.
 */
namespace TelriRia
{
    public enum ByteOrder
    {
        Little = 0,
        Big = 1
    }

    /// <summary>
    /// Named values run from 1000 to 1011, then jump to 1015; casting to ushort gives these numbers
    /// unchanged.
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
        TlsHandshakeFailure = 1015
    }

    /// <summary>
    /// Im, VoIPCall, XsiCall and VideoCall each have an _ID member at the next value; CtAll and
    /// CtUnknown come after all the others.
    /// </summary>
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
        CtUnknown = 13
    }

    public enum CompressionMethod : byte
    {
        None = 0,
        Deflate = 1
    }

    /// <summary>
    /// Each of these single-bit enums holds 0 or 1 stored in a byte.
    /// </summary>
    internal enum Fin : byte
    {
        More = 0,
        Final = 1
    }

    internal enum Mask : byte
    {
        Off = 0,
        On = 1
    }

    /// <summary>
    /// Values jump from 2 to 8; a cast can still produce 3 to 7, which have no name.
    /// </summary>
    internal enum Opcode : byte
    {
        Cont = 0,
        Text = 1,
        Binary = 2,
        Close = 8,
        Ping = 9,
        Pong = 10
    }

    internal enum Rsv : byte
    {
        Off = 0,
        On = 1
    }

    public enum WebSocketState : ushort
    {
        Connecting = 0,
        Open = 1,
        Closing = 2,
        Closed = 3
    }
}
