/*
 * Declares the FenriTra COM types by GUID. Where an object also raises events, its member
 * interface and its .NET event interface are joined into one type. When a COM object is cast to
 * one of these types, the runtime queries it for the declared GUID. Its members are then called
 * through the base interfaces named in the declaration. Two of the interfaces are paired with a
 * ComImport class through CoClass, so C# code can create them with new. The empty interfaces give
 * a distinct type and GUID to objects that the other signatures take or return.
 */
using System.Runtime.InteropServices;

namespace FenriTra
{
    /// <summary>
    /// Coclass interfaces: each joins an object's default interface with its event interface, the
    /// way Outlook sees the object. They add no members of their own, so a class that implements
    /// one also implements the default interface's members.
    /// </summary>
    [ComImport]
    [Guid("8BFB28EE-EB15-4F0D-8B1C-7A952D060C54")]
    public interface LyncClient : ILyncClient, Client, _ILyncClientEvents_Event
    {
    }

    /// <summary>
    /// The client as an event source of OnStateChanged; LyncClient is one.
    /// </summary>
    [ComImport]
    [Guid("E7D5E9A5-F45C-46CA-AC64-4DED0E5DCBAB")]
    public interface Client
    {
    }

    /// <summary>
    /// .NET interop does not copy base interface members into a derived COM interface's layout.
    /// Calls such as GetInterface are therefore dispatched through IUCOfficeIntegration itself, not
    /// through this GUID, and adding members here would start a new vtable of its own.
    /// </summary>
    [ComImport]
    [Guid("18851F10-189D-4BF8-820B-C3AECD0F3040")]
    public interface UCOfficeIntegration : IUCOfficeIntegration, _IUCOfficeIntegrationEvents_Event
    {
    }

    /// <summary>
    /// A Self obtained from ILyncClient.Self serves both ISelf calls and _ISelfEvents_Event
    /// subscriptions without an explicit cast in C#.
    /// </summary>
    [ComImport]
    [Guid("AB270360-983E-4488-9F35-A65EDA9DEEB7")]
    public interface Self : ISelf, _ISelfEvents_Event
    {
    }

    /// <summary>
    /// Joins only IPhone, with no event interface; ISelf.Phones, CreatePhone and GetPhone return
    /// this type.
    /// </summary>
    [ComImport]
    [Guid("96721B07-0E9D-4A4E-AE98-834A873F8639")]
    public interface Phone : IPhone
    {
    }

    /// <summary>
    /// IContact calls such as GetContactInformation and the contact's change events are both
    /// reached from one Contact reference. A handler can therefore reread information on the same
    /// object it received as the event source.
    /// </summary>
    [ComImport]
    [Guid("A48201E7-FB3E-4089-9E9B-29C41375C0BB")]
    public interface Contact : IContact, _IContactEvents_Event
    {
    }

    [ComImport]
    [Guid("52EB5DB7-C62C-4B11-A21A-A590F8EF2B46")]
    public interface ContactManager : IContactManager, _IContactManagerEvents_Event
    {
    }

    [ComImport]
    [Guid("40DD5F38-4620-4BE4-A2F7-DCD23B3C0275")]
    public interface ContactSettingDictionary : IContactSettingDictionary
    {
    }

    [ComImport]
    [Guid("ADCE0430-1BB1-48C4-B45D-0AC0CFDCAAE9")]
    public interface ContactSubscription : IContactSubscription
    {
    }

    [ComImport]
    [Guid("2ED92CEF-8E49-42FF-8CD5-07ECB1C01965")]
    public interface ContactEndpoint : IContactEndpoint
    {
    }

    [ComImport]
    [Guid("937BE795-360B-4513-8FF8-2D5266A32671")]
    public interface ContactInformationDictionary : IContactInformationDictionary
    {
    }

    [ComImport]
    [Guid("FF4C8E71-AD84-4BE5-A9CF-158B7F045EAC")]
    public interface ConversationManager : IConversationManager, _IConversationManagerEvents_Event
    {
    }

    /// <summary>
    /// Methods such as SignIn, PublishContactInformation, MoveToGroup and StartConversationEx
    /// return this type; its members come from IAsynchronousOperation.
    /// </summary>
    [ComImport]
    [Guid("C8AA1548-306E-463D-A477-2008C3BECE58")]
    public interface AsynchronousOperation : IAsynchronousOperation
    {
    }

    [ComImport]
    [Guid("EEB51224-DE21-4D6D-8EBE-A855AD32FF58")]
    public interface Group : IGroup
    {
    }

    [ComImport]
    [Guid("10ACE956-6E70-47B8-AF3C-700BAF06323D")]
    public interface GroupCollection : IGroupCollection
    {
    }

    [ComImport]
    [Guid("70D2667B-FBC4-4CC3-A0C3-434185563496")]
    public interface PresenceCapability : IPresenceCapability
    {
    }

    /// <summary>
    /// Arrives as the second argument of OnStateChanged; NewState, OldState and StatusCode are read
    /// through IClientStateChangedEventData.
    /// </summary>
    [ComImport]
    [Guid("677E3187-2FD4-4128-9F7B-30477B417FDD")]
    public interface ClientStateChangedEventData : IClientStateChangedEventData
    {
    }

    /// <summary>
    /// Second argument of OnCapabilitiesChanged, read through
    /// IPreferredCapabilitiesChangedEventData.
    /// </summary>
    [ComImport]
    [Guid("E463EE40-15EE-46FF-B037-99ECD1AFCF14")]
    public interface PreferredCapabilitiesChangedEventData : IPreferredCapabilitiesChangedEventData
    {
    }

    /// <summary>
    /// Second argument of OnContactInformationChanged; its ChangedContactInformation lists which
    /// information types to reread.
    /// </summary>
    [ComImport]
    [Guid("D8AB8F80-CAAB-48EF-9B75-36397A37D456")]
    public interface ContactInformationChangedEventData : IContactInformationChangedEventData
    {
    }

    /// <summary>
    /// Created with new: the CoClass attribute makes that create the COM class
    /// ContactSettingChangedEventDataClass, which must be registered to be created.
    /// </summary>
    [ComImport]
    [Guid("C95D138C-D121-4699-B262-AC1067FD07EC")]
    [CoClass(typeof(ContactSettingChangedEventDataClass))]
    public interface ContactSettingChangedEventData
    {
    }

    /// <summary>
    /// Its GUID is the CLSID used when new ContactSettingChangedEventData() runs. It declares no
    /// members, so the created object is reached only through an interface cast.
    /// </summary>
    [ComImport]
    [Guid("BE3A7164-59EA-4483-AD65-B9B2C09061CC")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ContactSettingChangedEventDataClass
    {
    }

    /// <summary>
    /// Same pairing as ContactSettingChangedEventData: new UriChangedEventData() creates
    /// UriChangedEventDataClass by that class's GUID. The interface declares no members of its own.
    /// </summary>
    [ComImport]
    [Guid("90E5D24D-4E6E-46EC-A0B2-DCCDF03FB508")]
    [CoClass(typeof(UriChangedEventDataClass))]
    public interface UriChangedEventData
    {
    }

    [ComImport]
    [Guid("D12DBF0B-6947-427B-B2DF-AB08FDB62163")]
    [ClassInterface(ClassInterfaceType.None)]
    public class UriChangedEventDataClass
    {
    }

    /// <summary>
    /// Objects the gateway only passes along or returns as null; none of their members is used.
    /// </summary>
    [ComImport]
    [Guid("0BB4C436-1666-47B8-B9E9-8CAE435D5F60")]
    public interface PhonesChangedEventData
    {
    }

    [ComImport]
    [Guid("566CDF7B-56E0-43D9-9C43-F85A6CBE2AA8")]
    public interface ResiliencyModeChangedEventData
    {
    }

    [ComImport]
    [Guid("6B69AD84-7B65-435C-93A1-26EF3A29067A")]
    public interface CredentialRequestedEventData
    {
    }

    [ComImport]
    [Guid("AF4F0A67-7A59-4F75-AC2D-14214E4245BD")]
    public interface DelegatorClientCollectionEventData
    {
    }

    [ComImport]
    [Guid("9722F9E1-F137-4C12-B81B-D99E7475C019")]
    public interface LyncClientNotificationReceivedEventData
    {
    }

    [ComImport]
    [Guid("B06012E8-D223-48E2-AF9F-8CB5123A1FAF")]
    public interface SignInDelayedEventData
    {
    }

    [ComImport]
    [Guid("199CD103-1534-4904-9897-573E6211C290")]
    public interface GroupCollectionChangedEventData
    {
    }

    [ComImport]
    [Guid("2B0574EB-6A8F-4DB6-A513-B4CAD1D1D7C8")]
    public interface SearchProviderStateChangedEventData
    {
    }

    [ComImport]
    [Guid("23F836CC-717E-4E2F-97D5-FF06F75CB86C")]
    public interface ConversationManagerEventData
    {
    }

    [ComImport]
    [Guid("E2AE7509-3C57-4AFF-9BD7-0A93078F827E")]
    public interface SummarizerStatesChangedEventData
    {
    }

    [ComImport]
    [Guid("1D865798-A920-49E9-A117-ED64127C1DEC")]
    public interface DistributionGroup
    {
    }

    [ComImport]
    [Guid("78A87676-385D-46D8-A116-A3436331B37B")]
    public interface SearchResults
    {
    }

    [ComImport]
    [Guid("DA0DD1FC-19E3-4F2B-B3EE-6C6C0BED142B")]
    public interface Conversation
    {
    }

    [ComImport]
    [Guid("06CC80F3-A85E-4B2F-86FC-8C248B1A1EF8")]
    public interface ConversationCollection
    {
    }

    [ComImport]
    [Guid("271BBB1D-CAE5-4933-B314-84AB095C5561")]
    public interface ConversationWindow
    {
    }

    [ComImport]
    [Guid("63F6B533-DFC8-4F2B-94B1-0DA7443B61C4")]
    public interface VoiceMailsManager
    {
    }

    [ComImport]
    [Guid("3935BCC9-4A8D-4C00-9135-CE7221173525")]
    public interface PreviousConversationsManagerDictionary
    {
    }

    [ComImport]
    [Guid("A5143143-568E-4C16-8D60-A78E9CD1CE5D")]
    public interface ConferenceScheduler
    {
    }

    [ComImport]
    [Guid("91EB5BB0-144E-49E4-BB97-457D6250A460")]
    public interface SignInConfiguration
    {
    }

    [ComImport]
    [Guid("FB8C8864-8B1B-4EC2-B542-4D60A894E4A5")]
    public interface DeviceManager
    {
    }

    [ComImport]
    [Guid("20F384E2-CA13-4DDF-B48D-60CE671CC930")]
    public interface DelegatorClient
    {
    }

    [ComImport]
    [Guid("8716B5E5-3164-4693-BE21-22D1580FCDC6")]
    public interface Utilities
    {
    }

    [ComImport]
    [Guid("EB9F0645-BA69-4464-8EB7-A4E7522420E0")]
    public interface ApplicationRegistration
    {
    }

    [ComImport]
    [Guid("0988D2A3-7D4A-4149-9C4F-A47A84919487")]
    public interface AccessPermission
    {
    }

    [ComImport]
    [Guid("05E6938D-9E0E-450F-B85E-B2D9F53A7235")]
    public interface CustomAvailabilityState
    {
    }
}
