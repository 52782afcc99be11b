namespace FenriTra
{
    /// <summary>
    /// Enums of the library that the gateway reads or returns. Only the members the gateway names
    /// are declared; an enum with no members here is passed through as a plain value.
    /// </summary>
    public enum LyncClientCapabilityTypes
    {
        /// <summary>
        /// Bit flags, each on its own bit, so the gateway combines them with OR.
        /// </summary>
        Messaging = 0x0001,
        AudioCalling = 0x0002,
        VideoCalling = 0x0004,
        FileTransfer = 0x0008,
        RemoteAppSharing = 0x0010,
        P2PDataCollaboration = 0x0020,
        CapImAv = 0x0040,
        CapAVAudio = 0x0080,
        CapAVVideo = 0x0100,
        CapProperty = 0x0200,
    }

    public enum ModalityTypes
    {
        ucModalityInstantMessage = 1,
        ucModalityAudioVideo = 2,
    }

    public enum PresenceCapabilityType
    {
        ucPresenceCapabilityInstantMessaging = 1,
        ucPresenceCapabilityAudio = 2,
        ucPresenceCapabilityVideo = 3,
    }

    public enum SourceNetworkType
    {
        ucSourceNetworkFederatedEnterprise = 2,
    }

    public enum UnifiedCommunicationType
    {
        ucUnifiedCommunicationEnabled = 1,
    }

    public enum SearchProviders
    {
        ucSearchProviderDefault = 0,
    }

    public enum SearchFields
    {
        /// <summary>
        /// Bit flags; AllFields sets every bit.
        /// </summary>
        ucSearchAlias = 0x0001,
        ucSearchAllFields = -1,
    }

    public enum SearchOptions
    {
        ucSearchDefault = 0,
    }

    public enum SearchProviderStatusType
    {
        ucProviderStatusCredentialsNotEntered = 3,
    }

    public enum OIInterface
    {
        /// <summary>
        /// The interface Outlook asks for through IUCOfficeIntegration.GetInterface.
        /// </summary>
        oiInterfaceILyncClient = 1,
        oiInterfaceIAutomation = 2,
    }

    /// <summary>
    /// Bit flags returned by GetSupportedFeatures; the gateway returns a raw combination.
    /// </summary>
    public enum OIFeature
    {
    }

    public enum SupportedFeatures
    {
    }

    public enum OrganizationStructureTypes
    {
    }

    public enum PublishableContactInformationType
    {
    }

    public enum SettingItemTypeInternal
    {
    }
}
