/*
 * Declares, for .NET code, the contract of a COM automation library's asynchronous-operation
 * object, along with the numeric enumerations that library exchanges: conversation modalities and
 * their settings, client, contact, calendar, conversation and group states and kinds. None of this
 * code runs by itself. An operation object obtained from the library is read through
 * IAsynchronousOperation's properties and can be cancelled through its single method. The enums
 * only put names on integers, so every value must stay identical to the library's, since only the
 * number crosses the interop boundary.
 */
namespace FenriTra
{
    /// <summary>
    /// COM interop type: the GUID and DispIds must match the automation library's own
    /// definitions exactly, or calls bind to the wrong member or fail at run time.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("F7EE956B-A713-48D3-AFEF-0A28F37740B3")]
    public interface IAsynchronousOperation
    {
        /// <summary>
        /// The DispId sits on both the property and its getter, and both must carry the same number
        /// to reach the same member.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743808)]
        object AsyncState
        {
            // InternalCall leaves the body to the runtime, which forwards the call to the COM
            // object. The Struct marshaling turns the returned VARIANT into whatever managed type
            // matches its contents, so callers must cast or type-test the result.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610743808)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
        }

        /// <summary>
        /// Read as a plain 32-bit integer with no marshaling attribute and no named values
        /// attached.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743809)]
        int StatusCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610743809)]
            get;
        }

        [System.Runtime.InteropServices.DispId(1610743810)]
        bool IsCompleted
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610743810)]
            get;
        }

        [System.Runtime.InteropServices.DispId(1610743811)]
        bool IsSucceeded
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610743811)]
            get;
        }

        [System.Runtime.InteropServices.DispId(1610743812)]
        bool IsCancelable
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610743812)]
            get;
        }

        [System.Runtime.InteropServices.DispId(1610743813)]
        int DiagnosticCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610743813)]
            get;
        }

        /// <summary>
        /// PreserveSig is not set here or on the getters, so a failing HRESULT from the COM call
        /// surfaces as a managed exception rather than a return value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610743814)]
        void CancelOperation();
    }

    /// <summary>
    /// The values are single bits, so they can be combined with bitwise OR, for example Audio |
    /// Video = 6. The enum lacks [Flags], so ToString on 6 prints "6" rather than the member names.
    /// </summary>
    public enum AutomationModalities
    {
        uiaConversationModeInstantMessage = 1,
        uiaConversationModeAudio = 2,
        uiaConversationModeVideo = 4,
        uiaConversationModeFileTransfer = 8,
        uiaConversationModeApplicationSharing = 16,
        /// <summary>
        /// Declared last but valued 0, so default(AutomationModalities) is this member and it
        /// contains no bit.
        /// </summary>
        uiaConversationModeNone = 0,
    }

    /// <summary>
    /// The values run 1 to 20 with no 0 member, so default(AutomationModalitySettings) is an
    /// unnamed value.
    /// </summary>
    public enum AutomationModalitySettings
    {
        uiaConversationContextSubject = 1,
        uiaConversationContextPreviousConversation = 2,
        uiaConversationContextOutlookEntryId = 3,
        uiaConversationContextFilePathToTransfer = 4,
        uiaConversationContextFileIsShared = 5,
        uiaConversationContextFirstInstantMessage = 6,
        uiaConversationContextSendFirstInstantMessageImmediately = 7,
        uiaConversationContextFileHistoryLink = 8,
        uiaConversationContextStartConferenceByCallingMeAt = 9,
        uiaConversationContextSharedProcess = 10,
        uiaConversationContextSharedWindow = 11,
        uiaConversationContextSharedDesktop = 12,
        uiaConversationContextSharedMonitor = 13,
        uiaConversationContextDataObjectForFileTransfer = 14,
        uiaConversationContextApplicationId = 15,
        uiaConversationContextApplicationData = 16,
        uiaConversationContextHyperLink = 17,
        uiaConversationContextParentWindow = 18,
        uiaConversationContextMeetNow = 19,
        uiaConversationContextRemoteEndpointUri = 20,
        /// <summary>
        /// Max equals the highest real setting plus one, so it bounds the range rather than naming
        /// a setting.
        /// </summary>
        uiaConversationContextMax = 21,
    }

    /// <summary>
    /// Numeric order does not follow declaration meaning: Initializing is 6, after ShuttingDown, so
    /// comparisons with &lt; or &gt; do not track any sequence of states.
    /// </summary>
    public enum ClientState
    {
        ucClientStateUninitialized = 0,
        ucClientStateSignedOut = 1,
        ucClientStateSigningIn = 2,
        ucClientStateSignedIn = 3,
        ucClientStateSigningOut = 4,
        ucClientStateShuttingDown = 5,
        ucClientStateInitializing = 6,
    }

    public enum ClientType
    {
        ucClientTypeUC = 1,
        ucClientTypeDelegator = 2,
        ucClientTypeResponseGroup = 3,
        ucClientTypeAnonymous = 4,
    }

    /// <summary>
    /// The values are widely spaced and ascending. Casting an unlisted integer such as 4000 gives
    /// an unnamed value for which Enum.IsDefined returns false, so raw numbers need a range check
    /// or an explicit match.
    /// </summary>
    public enum ContactAvailability
    {
        ucAvailabilityNone = 0,
        ucAvailabilityFree = 3500,
        ucAvailabilityFreeIdle = 5000,
        ucAvailabilityBusy = 6500,
        ucAvailabilityBusyIdle = 7500,
        ucAvailabilityDoNotDisturb = 9500,
        ucAvailabilityTemporarilyAway = 12500,
        ucAvailabilityAway = 15500,
        ucAvailabilityOffline = 18500,
    }

    public enum ContactCalendarState
    {
        ucCalendarStateAvailable = 0,
        ucCalendarStateTentative = 1,
        ucCalendarStateOutsideWorkPeriod = 2,
        ucCalendarStateBusy = 3,
        ucCalendarStateOutOfOffice = 4,
        ucCalendarStateNotAvailable = 5,
        ucCalendarStateUnknown = 6,
        ucCalendarStateWorkingElsewhere = 7,
    }

    /// <summary>
    /// These are single bits and are combined with bitwise OR. For example, CanShowPresence |
    /// CanRenderAudio = 17, and all nine together = 511.
    /// </summary>
    public enum ContactCapabilities
    {
        ucContactCanShowPresence = 1,
        ucContactCanCaptureInstantMessage = 2,
        ucContactCanRenderInstantMessage = 4,
        ucContactCanCaptureAudio = 8,
        ucContactCanRenderAudio = 16,
        ucContactCanCaptureVideo = 32,
        ucContactCanRenderVideo = 64,
        ucContactCanCaptureAppShare = 128,
        ucContactCanRenderAppShare = 256,
    }

    public enum ContactEndpointType
    {
        ucContactEndpointTypeWorkPhone = 0,
        ucContactEndpointTypeMobilePhone = 1,
        ucContactEndpointTypeHomePhone = 2,
        ucContactEndpointTypeOtherPhone = 3,
        ucContactEndpointTypeLync = 4,
        ucContactEndpointTypeVoiceMail = 5,
        /// <summary>
        /// Max is one past the last endpoint type (0–5), not an endpoint type itself.
        /// </summary>
        ucContactEndpointTypeMax = 6,
    }

    public enum ContactInformationType
    {
        ucPresenceAvailability = 0,
        ucPresenceActivityId = 1,
        ucPresenceLocationName = 2,
        ucPresenceTimeZone = 3,
        ucPresenceTimeZoneBias = 4,
        ucPresenceMeetingSubject = 5,
        ucPresenceMeetingLocation = 6,
        ucPresenceActivity = 7,
        ucPresenceCustomActivity = 8,
        ucPresenceIdleStartTime = 9,
        ucPresenceDisplayName = 10,
        ucPresenceLegacyInstantMessageAddresses = 11,
        ucPresencePrimaryEmailAddress = 12,
        ucPresenceEmailAddresses = 13,
        ucPresenceTitle = 14,
        ucPresenceCompany = 15,
        ucPresenceDepartment = 16,
        ucPresenceOffice = 17,
        ucPresenceHomePageUrl = 18,
        ucPresencePhoto = 19,
        ucPresenceDefaultNote = 20,
        ucPresenceDefaultNoteType = 21,
        ucPresencePersonalNote = 22,
        ucPresenceOutOfficeNote = 23,
        ucPresenceSourceNetwork = 24,
        ucPresenceIconUrl = 25,
        ucPresenceIconStream = 26,
        ucPresenceContactEndpoints = 27,
        ucPresenceCurrentLegacyCalendarState = 28,
        ucPresenceNextLegacyCalendarState = 29,
        ucPresenceNextCalendarStateStartTime = 30,
        ucPresenceWorkingHours = 31,
        ucPresenceCapabilityString = 32,
        ucPresenceCapabilities = 33,
        ucPresenceContactType = 34,
        ucPresenceDescription = 35,
        ucPresenceWorkAddress = 36,
        ucPresenceFirstName = 37,
        ucPresenceLastName = 38,
        ucPresenceVoiceMemo = 39,
        ucPresenceWorkPhoneNumber = 40,
        ucPresenceHomePhoneNumber = 41,
        ucPresenceCellPhoneNumber = 42,
        ucPresenceOtherPhoneNumber = 43,
        /// <summary>
        /// This bound sits in the middle of the enum: members 45–56 come after it, so it is not the
        /// upper limit of the type.
        /// </summary>
        ucContactInformationTypeMax_W14 = 44,
        ucPresenceCapabilityDetails = 45,
        ucPresenceDefaultNotePublishedTime = 46,
        ucPresenceCurrentCalendarState = 47,
        ucPresenceNextCalendarState = 48,
        ucPresenceAttributionString = 49,
        ucPresenceInstantMessageAddresses = 50,
        ucPresenceIsOutOfOffice = 51,
        ucPresencePersonId = 52,
        ucPresenceDisableAggregation = 53,
        ucPresencePhotoFromPresence = 54,
        ucPresencePhotoFromActiveDirectory = 55,
        ucPresenceHiResolutionPhoto = 56,
        /// <summary>
        /// Exceeds every member above by one, so it is the overall bound, unlike Max_W14 at 44.
        /// </summary>
        ucContactInformationTypeMax = 57,
    }

    /// <summary>
    /// The low bits count 0 to 4 while the top hex digit differs between members (1, 3, 0, 3, 4),
    /// so the values are neither contiguous nor sorted by magnitude.
    /// </summary>
    public enum ContactSetting
    {
        ucContactTagged = 0x10000000,
        ucContactAccessLevel = 0x30000001,
        ucContactExchangeServiceEntryId = 0x00000002,
        ucContactSource = 0x30000003,
        ucContactDefaultContactEndpoint = 0x40000004,
    }

    /// <summary>
    /// Runs 0 to 2, and default(ContactSubscriptionRefreshRate) is the None member.
    /// </summary>
    public enum ContactSubscriptionRefreshRate
    {
        ucSubscriptionFreshnessNone = 0,
        ucSubscriptionFreshnessLow = 1,
        ucSubscriptionFreshnessHigh = 2,
    }

    public enum ContactType
    {
        ucContactPresentityUnknown = 0,
        ucContactPresentityPerson = 1,
        ucContactPresentityHuntgroup = 2,
        ucContactPresentityAutoAttendant = 3,
        ucContactPresentityAutomatedBot = 4,
    }

    /// <summary>
    /// Each basic member is a distinct power of two, so a combined state can be tested with a mask,
    /// e.g. (state &amp; InConversationSip) != 0.
    /// </summary>
    public enum ConversationSummarizerStates
    {
        ucConversationSummarizerNoSummarizedState = 0,
        ucConversationSummarizerLocalOutgoing = 1,
        ucConversationSummarizerLocalRinging = 2,
        ucConversationSummarizerRemoteRinging = 4,
        ucConversationSummarizerLocalJoining = 8,
        ucConversationSummarizerLocalTransferring = 16,
        ucConversationSummarizerRemoteTransferring = 32,
        ucConversationSummarizerInConversationSip = 64,
        ucConversationSummarizerInConversationTel = 128,
        ucConversationSummarizerInConferenceCall = 256,
        ucConversationSummarizerLocalP2PSipOnHold = 512,
        ucConversationSummarizerLocalP2PTelOnHold = 1024,
        ucConversationSummarizerLocalConfOnHold = 2048,
        ucConversationSummarizerAllRemoteOnHold = 4096,
        ucConversationSummarizerRemoteJoining = 8192,
        ucConversationSummarizerRemoteForwarding = 16384,
        ucConversationSummarizerEarlyMediaSip = 32768,
        ucConversationSummarizerEarlyMediaTel = 65536,
        ucConversationSummarizerPairedCall = 131072,
        ucConversationSummarizerConnectingToCaller = 262144,
        ucConversationSummarizerInConversationUSB = 524288,
        ucConversationSummarizerRemoteP2POnHoldWithoutMusic = 1048576,
        ucConversationSummarizerLocalScreenSharing = 2097152,

        /// <summary>
        /// Adding distinct single bits equals OR-ing them: 512 + 1024 = 1536. Adding a bit already
        /// present would carry into a different bit.
        /// </summary>
        ucConversationSummarizerLocalP2POnHold =
            ucConversationSummarizerLocalP2PSipOnHold + ucConversationSummarizerLocalP2PTelOnHold,

        /// <summary>
        /// 512 + 1024 + 2048 = 3584. It is LocalP2POnHold plus the conference-hold bit.
        /// </summary>
        ucConversationSummarizerLocalOnHold =
            ucConversationSummarizerLocalP2PSipOnHold + ucConversationSummarizerLocalP2PTelOnHold +
            ucConversationSummarizerLocalConfOnHold,

        /// <summary>
        /// 64 + 128 + 256 + 32768 + 65536 = 98752. Early-media bits count here, so masking with
        /// this value reports true during early media too.
        /// </summary>
        ucConversationSummarizerInConversation =
            ucConversationSummarizerInConversationSip + ucConversationSummarizerInConversationTel +
            ucConversationSummarizerInConferenceCall + ucConversationSummarizerEarlyMediaSip +
            ucConversationSummarizerEarlyMediaTel,

        /// <summary>
        /// -1 has every bit set in the 32-bit underlying int, so masking with it keeps any state.
        /// </summary>
        ucConversationSummarizerAllStates = -1
    }

    public enum DefaultNoteType
    {
        ucNoteTypeUnknown = 0,
        ucNoteTypePersonal = 1,
        ucNoteTypeOutOfOffice = 2,
    }

    public enum GroupAction
    {
        ucGroupAddContact = 1,
        ucGroupRemoveContact = 2,
        ucGroupDeleteGroup = 3,
        ucGroupRenameGroup = 4,
    }

    /// <summary>
    /// Starts at 1, so default(GroupType) is an unnamed 0. The same holds for GroupAction and
    /// ClientType.
    /// </summary>
    public enum GroupType
    {
        ucCustomGroup = 1,
        ucRecentContacts = 2,
        ucDistributionGroup = 3,
        ucFrequentContacts = 4,
        ucFavoriteContacts = 5,
        ucDelegateGroup = 6,
        ucResponseServiceGroup = 7,
    }
}
