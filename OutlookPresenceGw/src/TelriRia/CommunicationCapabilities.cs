/*
 * Each capability occupies its own bit, so several combine into one mask; for example, IM |
 * VoiceCall = 5.
 */
namespace TelriRia
{
    internal enum CommunicationCapabilities
    {
        IM =            (1 << 0),
        FileTransfer =  (1 << 1),
        VoiceCall =     (1 << 2),
        VideoCall =     (1 << 3),
        SMS =           (1 << 4),
        WebCollab =     (1 << 5),
        GroupChat =     (1 << 6),
        Contacts =      (1 << 7),
        XsiCall =       (1 << 8)
    }
}
