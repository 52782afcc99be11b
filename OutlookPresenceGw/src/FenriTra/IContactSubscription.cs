/*
 * Declares a COM subscription object that holds a set of contacts and starts or stops watching
 * them with Subscribe and Unsubscribe. Contacts can be added singly as objects, by URI, or as an
 * array. The two LastSubscribed properties expose a refresh rate and an information-type array of
 * the same types that Subscribe takes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriTra
{
  /// <summary>
  /// Interop type for a set of contacts whose presence is watched together; member order
  /// fixes the vtable layout.
  /// </summary>
  [Guid("95B8D3E8-F3D5-4DC0-BCFE-AB80C835DEA0")]
  [ComImport]
  public interface IContactSubscription
  {
    /// <summary>
    /// The information types are sent as a SAFEARRAY of VT_I4, so each ContactInformationType value
    /// crosses as a 32-bit integer.
    /// </summary>
    [DispId(1610743808)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Subscribe([In] ContactSubscriptionRefreshRate _subscriptionFreshness, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] [In] ContactInformationType[] _contactInformationTypes);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743809)]
    void Unsubscribe();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743810)]
    void AddContact([In] [MarshalAs(UnmanagedType.Interface)] Contact _contact);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743811)]
    void RemoveContact([MarshalAs(UnmanagedType.Interface)] [In] Contact _contact);

    [DispId(1610743812)]
    ContactSubscriptionRefreshRate LastSubscribedRefreshRate
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743812)]
      get;
    }

    [DispId(1610743813)]
    ContactInformationType[] LastSubscribedContactInformation
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
      [DispId(1610743813)]
      get;
    }

    /// <summary>
    /// The contacts come back as a SAFEARRAY of VT_DISPATCH, which the runtime converts into a
    /// managed Contact array.
    /// </summary>
    [DispId(1610743814)]
    Contact[] Contacts
    {
      [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743814)]
      get;
    }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743815)]
    void AddContactByUri([MarshalAs(UnmanagedType.BStr)] [In] string _contactUri);

    /// <summary>
    /// AddContacts takes the same SAFEARRAY of VT_DISPATCH form, so a whole batch goes over in one
    /// call instead of one AddContact call per contact.
    /// </summary>
    [DispId(1610743816)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void AddContacts([In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)] Contact[] _contacts);
  }
}
