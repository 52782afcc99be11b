/*
 * Chooses one of two MELMEFEN connector wrappers at construction and forwards every later call to
 * it. The choice comes from the "outlook_presence" source in an ini file and whether the host is
 * Outlook 2010. startCommunication cleans up the participant list before passing it on. For VoIP
 * calls it also swaps in the dial service stored by setDefaultDialServiceType, so that setter must
 * run first to have any effect.
 */
using TelriRia;
using System;
using System.IO;
using System.Linq;

namespace TelriRia
{
    using static Globals.ApplicationGlobals;
    using ReadWriteIniFile;
    public class MelmefenAPIConnector
    {        
        private MELMEFENConnectorWrapper m_MELMEFENApi;
        bool m_IsUsingLyncWrapper;
        /// <summary>
        /// Stays empty until setDefaultDialServiceType is called; an empty or unrecognised value
        /// leaves VoIP calls as CtVoIPCall.
        /// </summary>
        string m_defaultDialService = "";

        public MelmefenAPIConnector(string componentGuid, bool bIsFromGatewayProcess, MELMEFENApiObserverWrapper observer, bool isOutlookVersion2010)
        {
            // The settings folder is ApplicationData, then the company name, then the product
            // name.
            var applicationSupportFilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)
                                                        + "\\" + Globals.ApplicationGlobals.getCompanyName()
                                                        + "\\" + Globals.ApplicationGlobals.getProductName();
             var filePath = Path.Combine(applicationSupportFilePath, "application_setting.ini");
                       
            // The last argument is "s4b" when getLyncIntegration() is true, otherwise
            // "communicator".
            var source = IniFileHelper.ReadValue("outlook_presence", "source", filePath, (getLyncIntegration() ? "s4b" : "communicator"));

            // The Lync wrapper is used only for exactly "s4b" outside Outlook 2010; any other
            // value falls back to TelriRiaWrapper.
            if(source == "s4b" && isOutlookVersion2010 == false)
            {
                m_IsUsingLyncWrapper = true;
                m_MELMEFENApi = new MELMEFENLyncWrapper(componentGuid, observer, bIsFromGatewayProcess);
            }
            else
            {
                m_IsUsingLyncWrapper = false;
                m_MELMEFENApi = new TelriRiaWrapper(componentGuid, observer, bIsFromGatewayProcess, false);
            }                        
        }

        public bool usingLyncWrapper
        {
            get { return m_IsUsingLyncWrapper; }
        }

        public void Init()
        {
            m_MELMEFENApi.initializeConnection();            
        }

        public void startCommunication(CommunicationType type, string participants)
        {
            // Only CtVoIPCall is remapped; every other type passes through unchanged.
            if (type == CommunicationType.CtVoIPCall)
            {
                //dial service type, either Call, VideoCall or XsiCall
                type = getDefaultDialServiceType(type);
            }
            string[] splittedParticipants = participants.Split(',');
            participants = "";            
            foreach (string p in splittedParticipants)
            {                
                // Entries containing "@" are kept verbatim, spaces included; others keep only
                // digits and '+', so " +1 (555) 010" becomes "+1555010".
                participants += (p.Contains("@") ? p : new string(p.Where(c => char.IsDigit(c) || c == '+').ToArray())) + ",";         
            }            
            // Removes the comma added after the last entry, plus any commas left by empty trailing
            // entries. For example, "a@b, 12-3" gives "a@b,123".
            participants = participants.TrimEnd(',');
            m_MELMEFENApi.startCommunication(type, participants);
        }

        public bool clientRunningStatus()
        {            
            return m_MELMEFENApi.isClientRunning();            
        }

        public bool isConnected()
        {
            return m_MELMEFENApi.isConnected();
        }

        public void cleanUpConnection()
        {
            m_MELMEFENApi.clearConnection();
        }

        public void setDefaultDialServiceType(string defaultDialService)
        {           
            m_defaultDialService = defaultDialService;
        }
        
        /// <summary>
        /// Returns the incoming type when m_defaultDialService matches none of the three names.
        /// </summary>
        CommunicationType getDefaultDialServiceType(CommunicationType type)
        {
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

        public int getCommunicatorSessionCapabilities()
        {            
            return m_MELMEFENApi.getCommunicatorSessionCapabilities();
        }
    }
}
