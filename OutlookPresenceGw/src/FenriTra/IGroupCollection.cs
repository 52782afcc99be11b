/*
 * Declares a COM collection of groups that supports enumeration and a count. Groups can be reached
 * by position or by name, filtered by GroupType into a new collection, or located by index.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriTra
{
  /// <summary>
  /// Interop collection of groups; extending IEnumerable lets callers iterate with
  /// foreach.
  /// </summary>
  [Guid("0C81EC90-9469-4ED4-ACAD-ADB86E11039C")]
  [ComImport]
  public interface IGroupCollection : IEnumerable
  {
    /// <summary>
    /// DispId -4 together with this custom marshaler turns the COM enumerator into the IEnumerator
    /// that IEnumerable requires.
    /// </summary>
    [DispId(-4)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    IEnumerator GetEnumerator();

    [DispId(1610743809)]
    int Count
    {
      [DispId(1610743809)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    /// <summary>
    /// DispId 0 makes this indexer the default member.
    /// </summary>
    [DispId(0)]
    Group this[[In] int _index]
    {
      [DispId(0)]
      [return: MarshalAs(UnmanagedType.Interface)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    /// <summary>
    /// Lookup is by group name; check the returned flag before using _value.
    /// </summary>
    [DispId(1610743811)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    bool TryGetGroup([MarshalAs(UnmanagedType.BStr)] [In] string _groupName, [Out] [MarshalAs(UnmanagedType.Interface)] out Group _value);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743812)]
    [return: MarshalAs(UnmanagedType.Interface)]
    GroupCollection GetGroupsByType([In] GroupType _groupType);

    [DispId(1610743813)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    int IndexOf([In] [MarshalAs(UnmanagedType.Interface)] Group _group);
  }
}
