/*
 * Declares the member interfaces of the library, from the Outlook entry point down to contacts,
 * presence data, automation and the contact-and-group callback. With no InterfaceType attribute
 * these interfaces are dual, so COM callers bind either by DispId or by vtable slot. Both the
 * DispIds and the declaration order are therefore part of the contract. Outlook starts at
 * IUCOfficeIntegration.GetInterface and reaches ILyncClient; from there it reaches ISelf and
 * contacts, whose presence is read through GetContactInformation. Each method returning
 * AsynchronousOperation takes an optional callback and state object after its own arguments.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriTra
{
    /// <summary>
    /// Entry point Outlook creates through the class factory; it hands out the client and the
    /// automation object by OIInterface.
    /// </summary>
    [ComImport]
    [Guid("B297953D-DBCF-4A53-82E2-1806966D5B7B")]
    public interface IUCOfficeIntegration
    {
        /// <summary>
        /// The version string and the result both cross as BSTRs; a null .NET string marshals as a
        /// null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743808)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAuthenticationInfo([In] [MarshalAs(UnmanagedType.BStr)] string _version);

        /// <summary>
        /// Returns the requested object as an IDispatch-compatible VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743809)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetInterface([In] [MarshalAs(UnmanagedType.BStr)] string _version, [In] OIInterface _interface);

        /// <summary>
        /// OIFeature names no members, so code reading this result tests raw bits of the integer
        /// value rather than named flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743810)]
        OIFeature GetSupportedFeatures([In] [MarshalAs(UnmanagedType.BStr)] string _version);
    }

    /// <summary>
    /// The signed-in client. Capabilities and the other properties are read-only through COM.
    /// </summary>
    [ComImport]
    [Guid("95B5AFE9-61AF-48D0-8765-F3AD593F6FBD")]
    public interface ILyncClient
    {
        /// <summary>
        /// The DispId on the property and on its getter match. Each getter is one vtable slot in
        /// declaration order, so inserting a member above shifts every slot after it.
        /// </summary>
        [DispId(1610743808)]
        ContactManager ContactManager
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610743809)]
        ConversationManager ConversationManager
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610743810)]
        Self Self
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610743811)]
        string Uri
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1610743812)]
        ClientType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743812)]
            get;
        }

        /// <summary>
        /// The OnStateChanged data carries OldState and NewState of this same ClientState type, so
        /// they compare directly with this value.
        /// </summary>
        [DispId(1610743813)]
        ClientState State
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743813)]
            get;
        }

        [DispId(1610743814)]
        ConferenceScheduler ConferenceScheduler
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743814)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610743815)]
        SignInConfiguration SignInConfiguration
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743815)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// LyncClientCapabilityTypes is a flag set. A value of 0x0041 means Messaging (0x0001) plus
        /// CapImAv (0x0040), so test with (Capabilities &amp; LyncClientCapabilityTypes.Messaging)
        /// != 0, not with equality.
        /// </summary>
        [DispId(1610743816)]
        LyncClientCapabilityTypes Capabilities
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743816)]
            get;
        }

        [DispId(1610743817)]
        DeviceManager DeviceManager
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743817)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Returned as a SAFEARRAY of VT_DISPATCH, which the marshaler turns into a managed array
        /// of DelegatorClient wrappers; DelegatorClient declares no members.
        /// </summary>
        [DispId(1610743818)]
        DelegatorClient[] DelegatorClients
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743818)]
            [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
            get;
        }

        [DispId(1610743819)]
        Utilities Utilities
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610743820)]
        bool InSuppressedMode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743820)]
            get;
        }

        /// <summary>
        /// Sign-in and sign-out complete through the returned operation and the state event, not
        /// through the return of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743821)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation SignIn([In] [MarshalAs(UnmanagedType.BStr)] string _userUri, [In] [MarshalAs(UnmanagedType.BStr)] string _domainAndUser, [In] [MarshalAs(UnmanagedType.BStr)] string _password, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _IMClientCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);

        /// <summary>
        /// Callback and state are [Optional], so C# callers of this COM interface may omit them.
        /// The callback crosses as a bare IUnknown, so any object can be passed in its place.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation SignOut([In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _IMClientCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);

        /// <summary>
        /// The application GUID is taken as a string, not a System.Guid, so it is passed on in
        /// whatever format the caller writes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743823)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ApplicationRegistration CreateApplicationRegistration([In] [MarshalAs(UnmanagedType.BStr)] string _applicationGuid, [In] [MarshalAs(UnmanagedType.BStr)] string _applicationName);

        /// <summary>
        /// Server address, port and transport are all strings, the port included. SupportedFeatures
        /// has no named members, so feature bits are passed as a cast integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743824)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation Initialize([In] [MarshalAs(UnmanagedType.BStr)] string _applicationName, [In] [MarshalAs(UnmanagedType.BStr)] string _serverAddress, [In] [MarshalAs(UnmanagedType.BStr)] string _serverPort, [In] [MarshalAs(UnmanagedType.BStr)] string _transport, [In] [MarshalAs(UnmanagedType.BStr)] string _clientVersion, [In] SupportedFeatures _supportedFeatures, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _IMClientCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743825)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation Shutdown([In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _IMClientCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);
    }

    /// <summary>
    /// The signed-in user: the self contact, its phones and publishing.
    /// </summary>
    [ComImport]
    [Guid("CCB48A42-CFD2-4F31-8676-077C7AA544A7")]
    public interface ISelf
    {
        /// <summary>
        /// The signed-in user's own Contact, so the same GetContactInformation calls and contact
        /// events used for others apply to the user.
        /// </summary>
        [DispId(1610743808)]
        Contact Contact
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610743809)]
        bool IsInResiliencyMode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }

        [DispId(1610743810)]
        AccessPermission[] Permissions
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
            get;
        }

        /// <summary>
        /// Same SAFEARRAY of VT_DISPATCH marshaling as DelegatorClients; each element is a Phone
        /// read through IPhone.
        /// </summary>
        [DispId(1610743811)]
        Phone[] Phones
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
            get;
        }

        [DispId(1610743812)]
        bool PhotoDisplayed
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743812)]
            get;
        }

        [DispId(1610743813)]
        ContactEndpoint TestCallEndpoint
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743813)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// CanSetPhone, CreatePhone, GetPhone, SetPhone and RemovePhone all pick the phone by
        /// ContactEndpointType.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743814)]
        bool CanSetPhone([In] ContactEndpointType _phoneType);

        /// <summary>
        /// Returns a Phone directly, with no AsynchronousOperation. SetPhone takes the same type,
        /// URI and publish flag plus callback and state.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743815)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Phone CreatePhone([In] ContactEndpointType _phoneType, [In] [MarshalAs(UnmanagedType.BStr)] string _phoneUri, [In] bool _toBePublished);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743816)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Phone GetPhone([In] ContactEndpointType _phoneType);

        /// <summary>
        /// _localeId is a plain int. Each returned element is a CustomAvailabilityState wrapper, a
        /// type with no declared members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743817)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
        CustomAvailabilityState[] GetPublishableCustomAvailabilityStates([In] int _localeId);

        /// <summary>
        /// Returns a VARIANT whose type depends on the setting. SettingItemTypeInternal has no
        /// named members, so callers pass a cast integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743818)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetSettingInternal([In] SettingItemTypeInternal _settingItem);

        /// <summary>
        /// Types and values are parallel arrays: entry i of one belongs to entry i of the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743819)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation PublishContactInformation([In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] PublishableContactInformationType[] _publishablePresenceItemTypes, [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] object[] _publishablePresenceItemValues, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _selfCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743820)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation RemovePhone([In] ContactEndpointType _phoneType, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _selfCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743821)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation SetPhone([In] ContactEndpointType _phoneType, [In] [MarshalAs(UnmanagedType.BStr)] string _phoneUri, [In] bool _toBePublished, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _selfCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);

        /// <summary>
        /// Takes the whole phone array at once as a SAFEARRAY of VT_DISPATCH, so the elements are
        /// Phone objects such as those from CreatePhone or Phones.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation SetPhones([In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)] Phone[] _phones, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _selfCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);
    }

    /// <summary>
    /// Read-only view of one of the user's phones, as returned by ISelf.Phones and GetPhone.
    /// </summary>
    [ComImport]
    [Guid("FB03DB48-0826-4305-8DD3-ADF907DB65F4")]
    public interface IPhone
    {
        [DispId(1610743808)]
        ContactEndpoint Endpoint
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610743809)]
        bool Published
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }
    }

    /// <summary>
    /// A contact: its presence and details come from GetContactInformation by
    /// ContactInformationType.
    /// </summary>
    [ComImport]
    [Guid("EB7492F6-3928-41A2-BD2A-8E66773CB490")]
    public interface IContact
    {
        [DispId(1610743808)]
        ContactManager ContactManager
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610743809)]
        GroupCollection CustomGroups
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610743810)]
        ContactSettingDictionary Settings
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Only ucUnifiedCommunicationEnabled (1) is named in the enum, so other values read back
        /// as unnamed integers.
        /// </summary>
        [DispId(1610743811)]
        UnifiedCommunicationType UnifiedCommunicationType
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            get;
        }

        [DispId(1610743812)]
        string Uri
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743812)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Types cross as a SAFEARRAY of VT_I4; the result holds one entry per requested type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743813)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ContactInformationDictionary BatchGetContactInformation([In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] ContactInformationType[] _contactInformationTypes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743814)]
        bool CanChangeSetting([In] ContactSetting _contactSetting);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743815)]
        bool CanMoveToGroup([In] [MarshalAs(UnmanagedType.Interface)] Group _targetGroup, [In] [MarshalAs(UnmanagedType.Interface)] Group _sourceGroup);

        /// <summary>
        /// Takes ModalityTypes, ucModalityInstantMessage (1) or ucModalityAudioVideo (2).
        /// IContactEndpoint.CanStart takes the same type for a single endpoint.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743816)]
        bool CanStart([In] ModalityTypes _modalityTypes);

        /// <summary>
        /// The value crosses as a VARIANT, so its .NET type has to be one the marshaler can place
        /// in a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743817)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation ChangeSetting([In] ContactSetting _contactSettingType, [In] [MarshalAs(UnmanagedType.Struct)] object _contactSettingValue, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _contactCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);

        /// <summary>
        /// Builds an endpoint from a telephone URI string directly, without an
        /// AsynchronousOperation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743818)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ContactEndpoint CreateContactEndpoint([In] [MarshalAs(UnmanagedType.BStr)] string _telephoneUri);

        /// <summary>
        /// The value is a VARIANT whose type depends on the information type asked for.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743819)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetContactInformation([In] ContactInformationType _contactInformationType);

        /// <summary>
        /// Same parameter and return types as BatchGetContactInformation, under its own DispId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743820)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ContactInformationDictionary GetMultipleContactInformation([In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] ContactInformationType[] _contactInformationTypes);

        /// <summary>
        /// OrganizationStructureTypes names no members, so the requested kinds are passed as a cast
        /// integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743821)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation GetOrganizationInformation([In] OrganizationStructureTypes _orgInfoTypes, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _contactCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);

        /// <summary>
        /// CanMoveToGroup takes the same target and source groups, so the move can be checked with
        /// these exact arguments first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation MoveToGroup([In] [MarshalAs(UnmanagedType.Interface)] Group _targetGroup, [In] [MarshalAs(UnmanagedType.Interface)] Group _sourceGroup, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _contactCallback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);
    }

    /// <summary>
    /// Base of IGroup: the contacts of a group, enumerable and looked up by URI.
    /// </summary>
    [ComImport]
    [Guid("3B79D2B2-7B04-4E8B-897A-75383C151395")]
    public interface IContactCollection : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM, and the custom marshaler wraps the returned
        /// IEnumVARIANT as a .NET IEnumerator, so foreach works on a group. The method is
        /// redeclared here because inherited IEnumerable members are not part of a COM interface's
        /// layout.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();

        [DispId(1610743809)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }

        /// <summary>
        /// Check the bool result before using _value, which arrives as an interface pointer wrapped
        /// as Contact.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743810)]
        bool TryGetContact([In] [MarshalAs(UnmanagedType.BStr)] string _uri, [Out] [MarshalAs(UnmanagedType.Interface)] out Contact _value);
    }

    [ComImport]
    [Guid("765CEA2D-EC69-4BFF-8D9E-3DC6DDCC8A48")]
    public interface IContactEndpoint
    {
        [DispId(1610743808)]
        string DisplayName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// ContactEndpointType is the same type ISelf uses to pick a phone, so an endpoint's Type
        /// can be passed to GetPhone.
        /// </summary>
        [DispId(1610743809)]
        ContactEndpointType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }

        [DispId(1610743810)]
        string Uri
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743811)]
        bool CanStart([In] ModalityTypes _modalityTypes);
    }

    /// <summary>
    /// Read-only view of contact information keyed by ContactInformationType; same shape as
    /// IContactSettingDictionary.
    /// </summary>
    [ComImport]
    [Guid("6FB7F44F-046E-4449-9EE6-7FAC081A5B81")]
    public interface IContactInformationDictionary
    {
        /// <summary>
        /// Keys crosses as a SAFEARRAY of VT_I4 turned into ContactInformationType values; Values
        /// crosses as a SAFEARRAY of VARIANT turned into objects.
        /// </summary>
        [DispId(1610743808)]
        ContactInformationType[] Keys
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
            get;
        }

        [DispId(1610743809)]
        object[] Values
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
            get;
        }

        /// <summary>
        /// Check the bool before using _value, which comes back as a VARIANT converted to an object
        /// whose type depends on the key.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743810)]
        bool TryGetValue([In] ContactInformationType _key, [Out] [MarshalAs(UnmanagedType.Struct)] out object _value);

        /// <summary>
        /// DispId 0 makes the indexer the default member for late-bound callers. In declaration
        /// order it sits between TryGetValue (1610743810) and GetKeyAt (1610743812), and that order
        /// still fixes its vtable slot.
        /// </summary>
        [DispId(0)]
        object this[[In] ContactInformationType _key]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }

        /// <summary>
        /// GetKeyAt and GetValueAt read by integer position, so together with Count they allow a
        /// loop without fetching the Keys and Values arrays.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        ContactInformationType GetKeyAt([In] int _index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743813)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetValueAt([In] int _index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743814)]
        bool ContainsKey([In] ContactInformationType _key);

        [DispId(1610743815)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743815)]
            get;
        }
    }

    [ComImport]
    [Guid("21346F0E-DF78-4740-BF83-89314CF3C548")]
    public interface IPresenceCapability
    {
        /// <summary>
        /// Identifies the capability: instant messaging (1), audio (2) or video (3) in
        /// PresenceCapabilityType.
        /// </summary>
        [DispId(1610743808)]
        PresenceCapabilityType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            get;
        }

        /// <summary>
        /// A ContactAvailability value carried as its integer.
        /// </summary>
        [DispId(1610743809)]
        int Availability
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }

        [DispId(1610743810)]
        bool CanCapture
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            get;
        }

        [DispId(1610743811)]
        bool CanRender
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            get;
        }
    }

    /// <summary>
    /// Data of OnStateChanged, reached through the ClientStateChangedEventData coclass interface.
    /// </summary>
    [ComImport]
    [Guid("D87D1857-9689-4216-9689-913A982A52A6")]
    public interface IClientStateChangedEventData
    {
        /// <summary>
        /// OldState and NewState are both ClientState values, so a handler detects a specific
        /// transition by comparing the pair.
        /// </summary>
        [DispId(1610743808)]
        ClientState NewState
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            get;
        }

        [DispId(1610743809)]
        ClientState OldState
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }

        [DispId(1610743810)]
        int StatusCode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            get;
        }
    }

    /// <summary>
    /// Data of OnCapabilitiesChanged; its one property carries the same flag type as
    /// ILyncClient.Capabilities.
    /// </summary>
    [ComImport]
    [Guid("ECEA70A2-0C04-429C-BB9B-249250C7865A")]
    public interface IPreferredCapabilitiesChangedEventData
    {
        [DispId(1610743808)]
        LyncClientCapabilityTypes PreferredCapabilities
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            get;
        }
    }

    [ComImport]
    [Guid("1E31C777-D46F-4C43-A42A-DDD2A106C4D0")]
    public interface IContactInformationChangedEventData
    {
        /// <summary>
        /// A VT_I4 SAFEARRAY turned into ContactInformationType values, the same element type
        /// BatchGetContactInformation accepts. The array can be passed straight back to reread the
        /// changed items.
        /// </summary>
        [DispId(1610743808)]
        ContactInformationType[] ChangedContactInformation
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
            get;
        }
    }

    /// <summary>
    /// Starts conversations for Outlook. Modes, context types and context data arrive as parallel
    /// SAFEARRAYs.
    /// </summary>
    [ComImport]
    [Guid("67C37F47-AA27-4C7C-AC82-F8540A1C47B9")]
    public interface IAutomation
    {
        /// <summary>
        /// Returns the ConversationWindow at once. StartConversationEx returns an
        /// AsynchronousOperation instead and adds a callback and state.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743808)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ConversationWindow StartConversation([In] AutomationModalities _conversationModes, [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] _participantUris, [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AutomationModalitySettings[] _contextTypes, [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] object[] _contextDatas);

        /// <summary>
        /// Returns the window directly; JoinConferenceEx is the variant that takes a parent window,
        /// callback and state and returns an AsynchronousOperation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743809)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ConversationWindow JoinConference([In] [MarshalAs(UnmanagedType.BStr)] string _conferenceUrl);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743810)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ConversationWindow GetConversationWindow([In] [MarshalAs(UnmanagedType.Interface)] Conversation _conversation);

        /// <summary>
        /// _contactEmail is [Optional], so C# callers may call the wizard without an address.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743811)]
        void LaunchAddContactWizard([In] [Optional] [MarshalAs(UnmanagedType.BStr)] string _contactEmail);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation StartConversationEx([In] AutomationModalities _conversationModes, [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] _participantUris, [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AutomationModalitySettings[] _contextTypes, [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] object[] _contextDatas, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _callback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);

        /// <summary>
        /// _parentHWND is a C# long, 64 bits in every process, so a window handle is widened to
        /// long before the call rather than passed as IntPtr.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743813)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsynchronousOperation JoinConferenceEx([In] [MarshalAs(UnmanagedType.BStr)] string _conferenceUrl, [In] long _parentHWND, [In] [Optional] [MarshalAs(UnmanagedType.IUnknown)] object _callback, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object _state);
    }

    /// <summary>
    /// Callback that the caller passes to IContactManager.Lookup and the other contact and group
    /// operations; each method reports one finished operation.
    /// </summary>
    [ComImport]
    [Guid("E164AE84-CF44-4709-9C41-A6815965D2F9")]
    public interface _IContactsAndGroupsCallback
    {
        /// <summary>
        /// Callers may bind to this dual interface by vtable or by DispId, so an implementing class
        /// must keep these six methods in this order. _lookupResult is typed only as IUnknown, so
        /// the receiver casts it to the interface it expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743808)]
        void OnLookup([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _source, [In] [MarshalAs(UnmanagedType.IUnknown)] object _lookupResult, [In] [MarshalAs(UnmanagedType.Interface)] AsynchronousOperation _asyncOperation);

        /// <summary>
        /// SearchResults declares no members here, so the results object can only be passed along
        /// as received.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743809)]
        void OnSearch([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _source, [In] [MarshalAs(UnmanagedType.Interface)] SearchResults _searchResults, [In] [MarshalAs(UnmanagedType.Interface)] AsynchronousOperation _asyncOperation);

        /// <summary>
        /// This and the remaining methods carry only the source ContactManager and the operation,
        /// with no result object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743810)]
        void OnRemoveContactFromAllGroups([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _source, [In] [MarshalAs(UnmanagedType.Interface)] AsynchronousOperation _asyncOperation);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743811)]
        void OnAddCustomGroup([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _source, [In] [MarshalAs(UnmanagedType.Interface)] AsynchronousOperation _asyncOperation);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        void OnAddDistributionGroup([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _source, [In] [MarshalAs(UnmanagedType.Interface)] AsynchronousOperation _asyncOperation);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743813)]
        void OnRemoveGroup([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _source, [In] [MarshalAs(UnmanagedType.Interface)] AsynchronousOperation _asyncOperation);
    }
}
