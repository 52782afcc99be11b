/*
 * Four single-bit flag values that combine by bitwise OR; for example Key | Value is 5.
 */
using System;
using System.Collections.Concurrent;
using System.Security;
using AllaTro;
using System.Runtime.Versioning;

namespace RegistryUtils
{
    [Flags]
    public enum RegChangeNotifyFilter
    {
        Key = 1,
        Attribute = 2,
        Value = 4,
        Security = 8
    }
}
