/*
 * Opens communication sessions through a TelriRiaWrapper, which the constructor builds from a
 * fixed GUID constant and a caller-supplied observer. Callers construct the connector, call Init
 * to open the wrapper's websocket, then call startCommunication, which maps a CommunicationType to
 * one of the wrapper's comm methods. The default dial service string, set through
 * setDefaultDialServiceType, is the only mutable setting, and it decides what a VoIP call request
 * becomes.
 */
namespace OutlookPresenceGw
{
    public class MelmefenAPIConnector
    {

        private const string m_constPresenceGwGUID = "YOUR-PRESENCE-GATEWAY-GUID";
        
        public enum CommunicationType
        {
            CtSms,
            CtIm,
            CtVoIPCall,
            CtXsiCall,
            CtVideoCall,
            CtWebCollab,
            CtMyRoom,
            CtVoicemail,
            CtAll,
            CtUnknown
        }

        private TelriRia.TelriRiaWrapper m_MELMEFENApi;
        /// <summary>
        /// Empty until setDefaultDialServiceType is called, so VoIP requests pass through unchanged
        /// until then.
        /// </summary>
        private string m_defaultDialService = "";

        public MelmefenAPIConnector(TelriRia.MELMEFENApiObserverWrapper tmp)
        {
            m_MELMEFENApi = new TelriRia.TelriRiaWrapper(m_constPresenceGwGUID, true, tmp);
        }

        public void Init()
        {
            m_MELMEFENApi.initwebsocket();
        }

        public void startCommunication(CommunicationType type, string participants)
        {
            // Only VoIP requests are remapped by the default dial service; for example, with
            // "XsiCall" set, CtVoIPCall becomes CtXsiCall and commXsiCall runs instead of
            // commVoIPCall.
            if(type == CommunicationType.CtVoIPCall)
            {
                type = getDefaultDialServiceType(type);
            }
            // Types without a case here, such as CtSms or CtAll, return without calling the
            // wrapper.
            switch(type)
            {
                case CommunicationType.CtIm:
                    m_MELMEFENApi.commIM(participants);
                    break;
                case CommunicationType.CtVoIPCall:
                    m_MELMEFENApi.commVoIPCall(participants);
                    break;
                case CommunicationType.CtXsiCall:
                    m_MELMEFENApi.commXsiCall(participants);
                    break;
                case CommunicationType.CtVideoCall:
                    m_MELMEFENApi.commVideoCall(participants);
                    break;
            }
        }

        public bool communicatorRunningStatus()
        {
            return m_MELMEFENApi.isCommunicatorRunning();
        }

        public void setDefaultDialServiceType(string defaultDialService)
        {
            m_defaultDialService = defaultDialService;
        }

        private CommunicationType getDefaultDialServiceType(CommunicationType type)
        {
            // Matching is exact and case-sensitive; any other value, including the empty default,
            // returns the type passed in unchanged.
            switch (m_defaultDialService)
            {
                case "Call":
                    type = CommunicationType.CtVoIPCall;
                    break;
                case "VideoCall":
                    type = CommunicationType.CtVideoCall;
                    break;
                case "XsiCall":
                    type = CommunicationType.CtXsiCall;
                    break;
            }
            return type;
        }
    }
}
