/*
 * Gives managed code a typed view of a COM contact manager. No member has a managed body, so each
 * call is routed by the runtime into the COM object, and arguments and results are converted by
 * the MarshalAs rules shown. Direct lookups such as GetContactByUri, GetSelfContact and
 * GetContactByTel return interface pointers at once. Searches and group changes instead return an
 * AsynchronousOperation and accept an optional callback object plus a caller state value that
 * travels as a VARIANT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriTra
{
    /// <summary>
    /// COM interop type: the GUID must match the client's registered interface.
    /// </summary>
    [ComImport]
    [Guid("E6B3F5FA-4208-4C37-AE07-F6435B68D693")]
    public interface IContactManager
    {
        /// <summary>
        /// Read-only: the getter returns the COM group collection as an interface pointer, and it
        /// is the entry point for walking groups through GroupCollection.
        /// </summary>
        [DispId(1610743808)]
        GroupCollection Groups
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743809)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Contact GetContactByUri([In] [MarshalAs(UnmanagedType.BStr)] string _contactUri);

        /// <summary>
        /// The callback is marshaled as a bare IUnknown, so any COM object can be supplied. Both it
        /// and _state are optional, so a caller may pass only the lookup string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743810)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation Lookup([In] [MarshalAs(UnmanagedType.BStr)] string _lookupString, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _contactsAndGroupsCallback, [In] [MarshalAs(UnmanagedType.Struct)] [Optional] object _state);

        [DispId(1610743811)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ContactSubscription CreateSubscription();

        /// <summary>
        /// Every argument after _searchString has a default. Search("smith") is therefore sent as
        /// Search("smith", ucSearchProviderDefault, ucSearchAllFields, ucSearchDefault, 30u), with
        /// no callback or state and with _maxResults at 30.
        /// </summary>
        [DispId(1610743812)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation Search([In] [MarshalAs(UnmanagedType.BStr)] string _searchString, [DefaultParameterValue(SearchProviders.ucSearchProviderDefault)] [Optional] [In] SearchProviders _providers, [DefaultParameterValue(SearchFields.ucSearchAllFields)] [In] [Optional] SearchFields _searchFields, [DefaultParameterValue(SearchOptions.ucSearchDefault)] [In] [Optional] SearchOptions _searchOptions, [In] [Optional] [DefaultParameterValue(30u)] uint _maxResults, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _contactsAndGroupsCallback, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] object _state);

        /// <summary>
        /// The Contact is passed as an interface pointer rather than a URI, so the caller must
        /// already hold the contact object, for example from GetContactByUri.
        /// </summary>
        [DispId(1610743813)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation RemoveContactFromAllGroups([In] [MarshalAs(UnmanagedType.Interface)] Contact _contact, [Optional] [In] [MarshalAs(UnmanagedType.IUnknown)] object _contactsAndGroupsCallback, [MarshalAs(UnmanagedType.Struct)] [In] [Optional] object _state);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743814)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSearchProviderID([In] SearchProviders _provider);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743815)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation AddCustomGroup([MarshalAs(UnmanagedType.BStr)] [In] string _customGroupName, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _contactsAndGroupsCallback, [In] [MarshalAs(UnmanagedType.Struct)] [Optional] object _state);

        [DispId(1610743816)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation AddDistributionGroup([In] [MarshalAs(UnmanagedType.Interface)] DistributionGroup _distributionGroup, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _contactsAndGroupsCallback, [MarshalAs(UnmanagedType.Struct)] [Optional] [In] object _state);

        [DispId(1610743817)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation RemoveGroup([MarshalAs(UnmanagedType.Interface)] [In] Group _group, [MarshalAs(UnmanagedType.IUnknown)] [Optional] [In] object _contactsAndGroupsCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);

        /// <summary>
        /// SuspendSubscriptions and ResumeSubscriptions take no arguments and return nothing, so a
        /// failure on the COM side can only surface as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743818)]
        void SuspendSubscriptions();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743819)]
        void ResumeSubscriptions();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743820)]
        SearchFields GetSearchFields();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743821)]
        SearchProviderStatusType GetSearchProviderStatus([In] SearchProviders _provider);

        /// <summary>
        /// Both the input and the returned query travel as BSTRs, so the result arrives as a new
        /// managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetExpertSearchQueryString([MarshalAs(UnmanagedType.BStr)] [In] string _searchString);

        [DispId(1610743823)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Contact GetSelfContact();

        [DispId(1610743824)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Contact GetContactByTel([In] [MarshalAs(UnmanagedType.BStr)] string _telUri);
    }
}
