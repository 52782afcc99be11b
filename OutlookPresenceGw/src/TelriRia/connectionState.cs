/*
 * Connection states numbered 0 to 2, from disconnected to connected.
 */
namespace TelriRia
{
    internal enum connectionState
    {
        Disconnected=0,
        Connecting=1,
        Connected=2
    }
}
