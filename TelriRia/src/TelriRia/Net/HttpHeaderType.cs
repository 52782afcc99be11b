/*
 * Six single-bit flags plus Unspecified as zero; for example Request | MultiValue is 9.
 */
using System;

namespace TelriRia.Net
{
    [Flags]
    internal enum HttpHeaderType
    {
        Unspecified = 0,
        Request = 1,
        Response = 2,
        Restricted = 4,
        MultiValue = 8,
        MultiValueInRequest = 16,
        MultiValueInResponse = 32
    }
}
