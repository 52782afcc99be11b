/*
 * Declares a COM contact group that can be enumerated, counted and searched by contact URI, and
 * that carries a type, a name and an id. Contacts are added or removed through calls that return
 * an AsynchronousOperation and take an optional callback and state. CanInvoke reports whether a
 * GroupAction is allowed, optionally for one contact.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriTra
{
  [Guid("F97973D7-9436-4A3E-A802-F6EA172A0425")]
  [ComImport]
  public interface IGroup : IContactCollection
  {
    /// <summary>
    /// DispId -4 is the standard enumerator id. The custom marshaler wraps the COM IEnumVARIANT in
    /// a managed IEnumerator, so foreach works on a group.
    /// </summary>
    [DispId(-4)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [MethodImpl(MethodImplOptions.InternalCall)]
    IEnumerator GetEnumerator();

    [DispId(1610743809)]
    int Count
    {
      [DispId(1610743809)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    [DispId(1610743810)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    bool TryGetContact([MarshalAs(UnmanagedType.BStr)] [In] string _uri, [Out] [MarshalAs(UnmanagedType.Interface)] out Contact _value);

    /// <summary>
    /// The DispIds jump to a new range here, marking where the group's own members begin after the
    /// collection members above. ComImport vtables are built only from this declaration, so those
    /// earlier members must stay first and in their order.
    /// </summary>
    [DispId(1610809344)]
    GroupType Type
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610809344)]
      get;
    }

    [DispId(1610809345)]
    string Name
    {
      [return: MarshalAs(UnmanagedType.BStr)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610809345)]
      get;
    }

    [DispId(1610809346)]
    string Id
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610809346)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610809347)]
    [return: MarshalAs(UnmanagedType.Interface)]
    AsynchronousOperation AddContact([In] [MarshalAs(UnmanagedType.Interface)] Contact _contact, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _groupCallback, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object _state);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610809348)]
    [return: MarshalAs(UnmanagedType.Interface)]
    AsynchronousOperation RemoveContact([In] [MarshalAs(UnmanagedType.Interface)] Contact pContact, [In] [MarshalAs(UnmanagedType.IUnknown)] [Optional] object _groupCallback, [In] [MarshalAs(UnmanagedType.Struct)] [Optional] object _state);

    [DispId(1610809349)]
    ContactManager ContactManager
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610809349)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }

    /// <summary>
    /// _contact is optional, so the action can be checked for the group alone or for one specific
    /// contact.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610809350)]
    bool CanInvoke([In] GroupAction _action, [MarshalAs(UnmanagedType.Interface)] [In] [Optional] Contact _contact);
  }
}
