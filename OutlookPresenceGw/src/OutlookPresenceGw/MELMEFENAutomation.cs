using System;
using System.Linq;
using System.Windows;
using System.Runtime.InteropServices;

namespace OutlookPresenceGw
{
    /// <summary>
    /// Handles the Outlook automation calls. Only StartConversation and StartConversationEx do any
    /// work; the rest log and return null.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
      public class MELMEFENAutomation : FenriTra.IAutomation
    {
          public MELMEFENAutomation()
        {
            
        }
        /// <summary>
        /// Gets the conversation window.
        /// </summary>
        /// <param name="_conversation">The active conversation</param>
        /// <returns></returns>
        public FenriTra.ConversationWindow GetConversationWindow(FenriTra.Conversation _conversation)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            return null;
        }
        /// <summary>
        /// Joins the conference.
        /// </summary>
        /// <param name="_conferenceUrl">The _conference URL.</param>
        /// <returns></returns>
        public FenriTra.ConversationWindow JoinConference(string _conferenceUrl)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            return null;
        }
        /// <summary>
        /// Joins the conference ex.
        /// </summary>
        /// <param name="_conferenceUrl">The _conference URL.</param>
        /// <param name="_parentHWND">The _parent HWND that the new conversation window will be parented under</param>
        /// <param name="_callback">An object that will implement IAsynchronousOperation</param>
        /// <param name="_state">ac application defined object containing state that will be within the IAsynchronousOperation</param>
        /// <returns></returns>
        public FenriTra.AsynchronousOperation JoinConferenceEx(string _conferenceUrl, long _parentHWND, object _callback, object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");

            return null;
        }
        /// <summary>
        /// Launches the add contact wizard.
        /// </summary>
        /// <param name="_contactEmail">The _contact email.</param>
        public void LaunchAddContactWizard(string _contactEmail = "0")
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");

        }
        /// <summary>
        /// Starts the conversation.
        /// </summary>
        /// <param name="_conversationModes">The _conversation modes.</param>
        /// <param name="_participantUris">The _participant URIS.</param>
        /// <param name="_contextTypes">The _context types.</param>
        /// <param name="_contextDatas">The _context datas.</param>
        /// <returns></returns>
        public FenriTra.ConversationWindow StartConversation(FenriTra.AutomationModalities _conversationModes, string[] _participantUris, FenriTra.AutomationModalitySettings[] _contextTypes, object[] _contextDatas)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // Returns without doing anything when no API object exists or the client is not
            // running.
            if (BTBCIMClient.getGetMELMEFENApi() == null )
                return null;
            if(BTBCIMClient.getGetMELMEFENApi().clientRunningStatus() == false)
                return null;                
            String participantUri = String.Empty;
            // The first RemoteEndpointUri context entry takes priority over _participantUris. If
            // that entry is empty, the dial-new-number window opens and no call is placed.
            // _contextTypes and _contextDatas must be the same length and both non-null.
            for (int iCount = 0; iCount < _contextTypes.Length; iCount++)
            {
                if (_contextTypes[iCount] == FenriTra.AutomationModalitySettings.uiaConversationContextRemoteEndpointUri)
                {
                    participantUri = _contextDatas[iCount].ToString();
                    if (participantUri == String.Empty)
                    {
                        new DialNewNumberShowThread();
                        return null;
                    }
                    break;
                }
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, " - participants : " + participantUri + " _participantUris :" + String.Join(",", _participantUris) + "  _conversationModes : " + _conversationModes);
            if (participantUri == String.Empty)
            {
                // With no endpoint in the context, all participants are joined into one
                // comma-separated string, for example "a,b".
                participantUri = String.Join(",", _participantUris);
            }
                switch (_conversationModes)
                {
                    case FenriTra.AutomationModalities.uiaConversationModeInstantMessage:
                        BTBCIMClient.getGetMELMEFENApi().startCommunication(TelriRia.CommunicationType.CtIm, participantUri);
                        break;
                    case FenriTra.AutomationModalities.uiaConversationModeAudio:
                        BTBCIMClient.getGetMELMEFENApi().startCommunication(TelriRia.CommunicationType.CtVoIPCall, participantUri);
                        break;
                    case FenriTra.AutomationModalities.uiaConversationModeVideo:
                        BTBCIMClient.getGetMELMEFENApi().startCommunication(TelriRia.CommunicationType.CtVideoCall, participantUri);
                        break;
                    // Modes other than IM, audio and video are ignored. The method always returns
                    // null, whether or not a communication was started.
                    default:
                        return null;
                }
            return null;
        }
        /// <summary>
        /// Start conversation ex.
        /// </summary>
        /// <param name="_conversationModes">The _conversation modes.</param>
        /// <param name="_participantUris">The _participant URIS.</param>
        /// <param name="_contextTypes">The _context types.</param>
        /// <param name="_contextDatas">The _context datas.</param>
        /// <param name="_callback">object _callback</param>
        /// <param name="_state">The state of the application</param>
        /// <returns></returns>
        public FenriTra.AsynchronousOperation StartConversationEx(FenriTra.AutomationModalities _conversationModes, string[] _participantUris, FenriTra.AutomationModalitySettings[] _contextTypes, object[] _contextDatas, object _callback = null, object _state = null)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // Creates the operation object from its COM CLSID, not with new. The parameters are
            // ignored and no conversation is started.
            var asyncOpType = System.Type.GetTypeFromCLSID(new Guid("BDEA94C0-5A60-404A-A35A-46364935449A"));
            return (FenriTra.AsynchronousOperation)Activator.CreateInstance(asyncOpType);
        }
    }
}
