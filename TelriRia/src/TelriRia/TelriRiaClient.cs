/*
 * Defines enums for presence status, connection stage and communication capabilities.
 */
namespace TelriRia
{
    public enum PresenceState
    {
        Offline,
        Online,
        Chatty,
        Away,
        ExtendedAway,
        Busy,
        BusyInCall,
        BusyInMeeting
    }
    enum connectionState { Disconnected, Connecting, Connected };
    /// <summary>
    /// Each capability is one distinct bit, so values combine with bitwise OR: IM plus VoiceCall
    /// gives 1 | 4 = 5.
    /// </summary>
    enum CommunicationCapabilities
    {
        IM = 1 << 0,
        FileTransfer = 1 << 1,
        VoiceCall = 1 << 2,
        VideoCall = 1 << 3,
        SMS = 1 << 4,
        WebCollab = 1 << 5,
        GroupChat = 1 << 6,
        Contacts = 1 << 7,
        XsiCall = 1 << 8
    }
}
