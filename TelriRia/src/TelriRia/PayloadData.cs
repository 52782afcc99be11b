/*
 * Holds a frame's payload: a close status code, the reason text, and that text as UTF-8 bytes. It
 * sits beside a minimal frame type and two small string and byte helpers.
 */
using System;
using System.Text;

namespace TelriRia
{
    /// <summary>
    /// The payload of a frame. For a close frame it carries the status code and the reason.
    /// </summary>
    internal class PayloadData
    {
        /// <summary>
        /// The limit is the largest signed 64-bit count, stored unsigned.
        /// </summary>
        public static readonly ulong MaxLength = Int64.MaxValue;

        public static readonly PayloadData Empty = new PayloadData((ushort)CloseStatusCode.NoStatus, null);

        internal PayloadData(ushort code, string reason)
        {
            Code = code;
            Reason = reason;
            // A null reason is encoded as empty text, so ApplicationData is never null.
            ApplicationData = Encoding.UTF8.GetBytes(reason ?? String.Empty);
        }

        internal ushort Code { get; }

        internal string Reason { get; }

        internal byte[] ApplicationData { get; }
    }

    internal class WebSocketFrame
    {
        internal Opcode Opcode { get; }

        internal PayloadData PayloadData { get; }
    }

    internal static class Ext
    {
        internal static bool IsNullOrEmpty(string value)
        {
            return String.IsNullOrEmpty(value);
        }

        internal static string UTF8Decode(this byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
