/*
 * Exposes a dictionary-like COM collection that maps ContactSetting keys to VARIANT values and
 * declares no setters. Values can be reached by key through TryGetValue, ContainsKey or the
 * indexer, or by position through GetKeyAt, GetValueAt and Count.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriTra
{
  [Guid("FD9000B3-479F-4B16-9D63-70A49E078946")]
  [ComImport]
  public interface IContactSettingDictionary
  {
    /// <summary>
    /// Keys arrive as a SAFEARRAY of VT_I4, so each ContactSetting crosses the boundary as a 32-bit
    /// integer.
    /// </summary>
    [DispId(1610743808)]
    ContactSetting[] Keys
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
      [DispId(1610743808)]
      get;
    }

    [DispId(1610743809)]
    object[] Values
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
      [DispId(1610743809)]
      get;
    }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743810)]
    bool TryGetValue([In] ContactSetting _key, [Out] [MarshalAs(UnmanagedType.Struct)] out object _value);

    /// <summary>
    /// DispId 0 makes this the default member. Unlike TryGetValue, it returns no found flag to
    /// check.
    /// </summary>
    [DispId(0)]
    object this[[In] ContactSetting _key]
    {
      [DispId(0)]
      [return: MarshalAs(UnmanagedType.Struct)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    [DispId(1610743812)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    ContactSetting GetKeyAt([In] int _index);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743813)]
    [return: MarshalAs(UnmanagedType.Struct)]
    object GetValueAt([In] int _index);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743814)]
    bool ContainsKey([In] ContactSetting _key);

    [DispId(1610743815)]
    int Count
    {
      [DispId(1610743815)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }
  }
}
