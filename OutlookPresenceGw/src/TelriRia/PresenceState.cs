/*
 * Presence states with fixed integer values from 0 through 7.
 */
namespace TelriRia
{
    public enum PresenceState
    {
        Offline=0,
        Online=1,
        Chatty=2,
        Away=3,
        ExtendedAway=4,
        Busy=5,
        BusyInCall=6,
        BusyInMeeting=7
    }
}
