/*
 * Defines the event side of the library: four IDispatch source interfaces whose methods are
 * identified by DispId, a .NET event interface tied to each, and handler delegates. A source
 * object calls a source method by DispId, and the handler attached to the matching event receives
 * the source object and the event data object. DispIds are grouped by source: 1000 for the client,
 * 1100 for contacts, 1200 for the contact manager and 1300 for the conversation manager. Within a
 * group each method is one higher than the last. The event data types are coclass interfaces, so a
 * handler reads the payload through their I-prefixed base interfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriTra
{
    /// <summary>
    /// Dispatch source interfaces: events reach the sink by DispId, so the numbers must stay as
    /// they are while names and order do not matter.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("569421F5-CE52-4A8A-99CA-082866C79C59")]
    public interface _ILyncClientEvents
    {
        /// <summary>
        /// This is the only event here whose source is typed as Client rather than LyncClient.
        /// Client declares no members, so a handler reaches the new state through the event data's
        /// NewState or by casting the source to ILyncClient.
        /// </summary>
        [DispId(1000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStateChanged([In] [MarshalAs(UnmanagedType.Interface)] Client _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] ClientStateChangedEventData _eventData);

        /// <summary>
        /// SignInDelayedEventData declares no members, so this event signals only the delay and its
        /// source LyncClient.
        /// </summary>
        [DispId(1001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSignInDelayed([In] [MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] SignInDelayedEventData _eventData);

        [DispId(1002)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCredentialRequested([In] [MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] CredentialRequestedEventData _eventData);

        [DispId(1003)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnNotificationReceived([In] [MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] LyncClientNotificationReceivedEventData _eventData);

        /// <summary>
        /// Added and removed share DelegatorClientCollectionEventData and differ only in DispId,
        /// 1004 against 1005, so a sink tells them apart by the number alone.
        /// </summary>
        [DispId(1004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDelegatorClientAdded([In] [MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] DelegatorClientCollectionEventData _eventData);

        [DispId(1005)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDelegatorClientRemoved([In] [MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] DelegatorClientCollectionEventData _eventData);

        /// <summary>
        /// The data's PreferredCapabilities holds LyncClientCapabilityTypes flags. For example,
        /// Messaging with AudioCalling arrives as 0x0003, and a handler tests each bit with a
        /// bitwise AND.
        /// </summary>
        [DispId(1006)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCapabilitiesChanged([In] [MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] PreferredCapabilitiesChangedEventData _eventData);
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("90F3B57E-1DE0-431A-922A-AAEF5F5EF814")]
    public interface _IContactEvents
    {
        /// <summary>
        /// The event data lists the changed ContactInformationType values as a VT_I4 SAFEARRAY. A
        /// handler can reread just those through GetContactInformation or
        /// BatchGetContactInformation on the source contact.
        /// </summary>
        [DispId(1100)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnContactInformationChanged([In] [MarshalAs(UnmanagedType.Interface)] Contact _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] ContactInformationChangedEventData _eventData);

        /// <summary>
        /// The data type is the CoClass-backed ContactSettingChangedEventData, which declares no
        /// members. From the shown declarations, the handler learns only that a setting of the
        /// source contact changed.
        /// </summary>
        [DispId(1101)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSettingChanged([In] [MarshalAs(UnmanagedType.Interface)] Contact _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] ContactSettingChangedEventData _eventData);

        /// <summary>
        /// Same shape as OnSettingChanged, with the CoClass-backed UriChangedEventData as its data.
        /// </summary>
        [DispId(1102)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnUriChanged([In] [MarshalAs(UnmanagedType.Interface)] Contact _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] UriChangedEventData _eventData);
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("8F9EA48C-E26C-49F9-BED5-CADEEF1CFDD1")]
    public interface _IContactManagerEvents
    {
        /// <summary>
        /// OnGroupAdded and OnGroupRemoved share GroupCollectionChangedEventData, so only the
        /// DispId separates them.
        /// </summary>
        [DispId(1200)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGroupAdded([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] GroupCollectionChangedEventData _eventData);

        [DispId(1201)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGroupRemoved([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] GroupCollectionChangedEventData _eventData);

        /// <summary>
        /// SearchProviderStateChangedEventData declares no members, so the event carries nothing
        /// usable beyond its source ContactManager.
        /// </summary>
        [DispId(1202)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSearchProviderStateChanged([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] SearchProviderStateChangedEventData _eventData);
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("0D8637BA-36D7-478E-A33C-DF081CCFCE59")]
    public interface _IConversationManagerEvents
    {
        /// <summary>
        /// Added and removed share ConversationManagerEventData and are told apart only by DispId
        /// 1300 against 1301.
        /// </summary>
        [DispId(1300)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnConversationAdded([In] [MarshalAs(UnmanagedType.Interface)] ConversationManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] ConversationManagerEventData _eventData);

        [DispId(1301)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnConversationRemoved([In] [MarshalAs(UnmanagedType.Interface)] ConversationManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] ConversationManagerEventData _eventData);

        [DispId(1302)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSummarizerStatesChanged([In] [MarshalAs(UnmanagedType.Interface)] ConversationManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] SummarizerStatesChangedEventData _eventData);
    }

    /// <summary>
    /// Event interfaces: the .NET view of each source interface, one event per source method.
    /// </summary>
    [ComImport]
    [Guid("5FC7E944-44BC-432A-BE20-2CB82823A9B4")]
    [ComEventInterface(typeof(_ILyncClientEvents), typeof(_ILyncClientEvents))]
    public interface _ILyncClientEvents_Event
    {
        /// <summary>
        /// Adding a handler to this event on a COM source wires it to the source method of the same
        /// name, DispId 1000 of _ILyncClientEvents.
        /// </summary>
        event _ILyncClientEvents_OnStateChangedEventHandler OnStateChanged;
        event _ILyncClientEvents_OnSignInDelayedEventHandler OnSignInDelayed;
        event _ILyncClientEvents_OnCredentialRequestedEventHandler OnCredentialRequested;
        event _ILyncClientEvents_OnNotificationReceivedEventHandler OnNotificationReceived;
        event _ILyncClientEvents_OnDelegatorClientAddedEventHandler OnDelegatorClientAdded;
        event _ILyncClientEvents_OnDelegatorClientRemovedEventHandler OnDelegatorClientRemoved;
        /// <summary>
        /// Its delegate is declared below with the other handlers; that delegate types the source
        /// argument as LyncClient.
        /// </summary>
        event _ILyncClientEvents_OnCapabilitiesChangedEventHandler OnCapabilitiesChanged;
    }

    [ComImport]
    [Guid("F9FE8E10-352F-4F8A-8BF8-1D1F4D86511D")]
    [ComEventInterface(typeof(_IContactEvents), typeof(_IContactEvents))]
    public interface _IContactEvents_Event
    {
        /// <summary>
        /// Subscribing on one Contact connects to that object's events. When one handler serves
        /// several contacts, its first argument identifies which contact fired.
        /// </summary>
        event _IContactEvents_OnContactInformationChangedEventHandler OnContactInformationChanged;
        event _IContactEvents_OnSettingChangedEventHandler OnSettingChanged;
        event _IContactEvents_OnUriChangedEventHandler OnUriChanged;
    }

    [ComImport]
    [Guid("DD80566B-457F-44DD-A92F-6FBDCD1012C1")]
    [ComEventInterface(typeof(_IContactManagerEvents), typeof(_IContactManagerEvents))]
    public interface _IContactManagerEvents_Event
    {
        event _IContactManagerEvents_OnGroupAddedEventHandler OnGroupAdded;
        event _IContactManagerEvents_OnGroupRemovedEventHandler OnGroupRemoved;
        event _IContactManagerEvents_OnSearchProviderStateChangedEventHandler OnSearchProviderStateChanged;
    }

    [ComImport]
    [Guid("ABE27E3D-4D18-49FA-87E4-C773E7ECD68A")]
    [ComEventInterface(typeof(_IConversationManagerEvents), typeof(_IConversationManagerEvents))]
    public interface _IConversationManagerEvents_Event
    {
        event _IConversationManagerEvents_OnConversationAddedEventHandler OnConversationAdded;
        event _IConversationManagerEvents_OnConversationRemovedEventHandler OnConversationRemoved;
        event _IConversationManagerEvents_OnSummarizerStatesChangedEventHandler OnSummarizerStatesChanged;
    }

    /// <summary>
    /// Handler delegates: source first, event data second, both passed in as COM interfaces.
    /// </summary>
    public delegate void _ILyncClientEvents_OnCapabilitiesChangedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] PreferredCapabilitiesChangedEventData _eventData);

    /// <summary>
    /// Both arguments marshal as interface pointers. A handler can cast them to IContact and
    /// IContactInformationChangedEventData to read members.
    /// </summary>
    public delegate void _IContactEvents_OnContactInformationChangedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Contact _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] ContactInformationChangedEventData _eventData);

    public delegate void _IContactEvents_OnSettingChangedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Contact _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] ContactSettingChangedEventData _eventData);

    public delegate void _IContactEvents_OnUriChangedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] Contact _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] UriChangedEventData _eventData);

    public delegate void _IContactManagerEvents_OnGroupAddedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] GroupCollectionChangedEventData _eventData);

    /// <summary>
    /// Same signature as the group-added handler, so one method can serve both events.
    /// </summary>
    public delegate void _IContactManagerEvents_OnGroupRemovedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] GroupCollectionChangedEventData _eventData);

    public delegate void _IContactManagerEvents_OnSearchProviderStateChangedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] ContactManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] SearchProviderStateChangedEventData _eventData);

    public delegate void _IConversationManagerEvents_OnConversationAddedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] ConversationManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] ConversationManagerEventData _eventData);

    public delegate void _IConversationManagerEvents_OnConversationRemovedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] ConversationManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] ConversationManagerEventData _eventData);

    /// <summary>
    /// SummarizerStatesChangedEventData declares no members, so this handler gets only the source
    /// ConversationManager as usable information.
    /// </summary>
    public delegate void _IConversationManagerEvents_OnSummarizerStatesChangedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] ConversationManager _eventSource, [In] [MarshalAs(UnmanagedType.Interface)] SummarizerStatesChangedEventData _eventData);
}
