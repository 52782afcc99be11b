/*
 * Holds a capabilities value given at construction and exposes it read-only through
 * PreferredCapabilities, so it can serve as preferred-capabilities-changed event data, also to COM
 * callers through automatic dispatch.
 */
using System.Runtime.InteropServices;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class BTBCCCapabilitiesInfo : FenriTra.PreferredCapabilitiesChangedEventData, FenriTra.IPreferredCapabilitiesChangedEventData
    {
        private FenriTra.LyncClientCapabilityTypes m_ClientCapabilities;

        public BTBCCCapabilitiesInfo(FenriTra.LyncClientCapabilityTypes clientCapabilities)
        {
            m_ClientCapabilities = clientCapabilities;
        }

        public FenriTra.LyncClientCapabilityTypes PreferredCapabilities
        {
            get
            {
                return m_ClientCapabilities;
            }
        }
    }
}
