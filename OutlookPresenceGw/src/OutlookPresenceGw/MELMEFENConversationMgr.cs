/*
 * Implements the ConversationManager interfaces as a COM-visible object whose members mostly write
 * a trace log entry and return empty or fixed values. ConversationAdded, ConversationRemoved and
 * SummarizerStatesChanged first check the gateway singleton's Outlook-running flag. If the flag is
 * false, the method clears its own event's subscribers and returns. Otherwise it logs and raises
 * that event with null sender and arguments. Apart from the three event fields, the members share
 * no state, and the flag is read again on every call.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using AllaTro;
using FenriTra;

namespace OutlookPresenceGw
{
    /// <summary>
    /// ComVisible with AutoDispatch lets COM clients call the public members late-bound through
    /// IDispatch.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class MELMEFENConversationMgr : FenriTra.ConversationManager, FenriTra.IConversationManager, FenriTra._IConversationManagerEvents_Event
    {
        /// <summary>
        /// COM clients subscribe through the events interface; ConversationAdded raises this event,
        /// and clears it while Outlook is not running.
        /// </summary>
        public event FenriTra._IConversationManagerEvents_OnConversationAddedEventHandler OnConversationAdded;
        public event FenriTra._IConversationManagerEvents_OnConversationRemovedEventHandler OnConversationRemoved;
        public event FenriTra._IConversationManagerEvents_OnSummarizerStatesChangedEventHandler OnSummarizerStatesChanged;


        public void ConversationAdded()
        {
            // Setting the field to null drops every handler added so far, not just for this call.
            // If Outlook is running again later, nothing is raised until clients subscribe again.
            if (false == MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                // reset the event handlers to NULL
                OnConversationAdded = null;

                // return right away
                return;
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE,
                                                      GetType().Name,
                                                      MethodBase.GetCurrentMethod().Name,
                                                      "Enter");

            // Without this check, raising the event with no subscribers would throw a
            // NullReferenceException. The field is read once, so a listener removed on another
            // thread cannot cause that between the check and the call.
            var conversationAdded = OnConversationAdded;
            if (conversationAdded != null)
            {
                // Both arguments are null, so handlers cannot learn from this call which
                // conversation was added.
                conversationAdded(null, null);
            }

            return;
        }

        public void ConversationRemoved()
        {
            // This clears only OnConversationRemoved; subscribers of the other two events keep
            // their handlers until their own method sees the flag false.
            if (false == MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                // reset the event handlers to NULL
                OnConversationRemoved = null;

                // return right away
                return;
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE,
                                                      GetType().Name,
                                                      MethodBase.GetCurrentMethod().Name,
                                                      "Enter");

            
            // This uses the same single read of the event field as ConversationAdded.
            var conversationRemoved = OnConversationRemoved;
            if (conversationRemoved != null)
            {
                conversationRemoved(null, null);
            }

            return;
        }

        public void SummarizerStatesChanged()
        {
            // This applies the same Outlook-running check to OnSummarizerStatesChanged alone.
            if (false == MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                // reset the event handlers to NULL
                OnSummarizerStatesChanged = null;

                // return right away
                return;
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE,
                                                      GetType().Name,
                                                      MethodBase.GetCurrentMethod().Name,
                                                      "Enter");

            if (OnSummarizerStatesChanged != null)
            {
                // As with the other events, handlers get null sender and arguments.
                OnSummarizerStatesChanged(null, null);
            }

            return;
        }

                
        /// <summary>
        /// The constructor only logs; the Outlook flag is not read here but on each notify call.
        /// </summary>
        public MELMEFENConversationMgr()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE,
                                                      GetType().Name,
                                                      MethodBase.GetCurrentMethod().Name,
                                                      "Constructor called");
        }

        public FenriTra.ConversationCollection Conversations
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE,
                                                          GetType().Name,
                                                          MethodBase.GetCurrentMethod().Name, "");

                // COM callers receive a null collection here, so they must check the result before
                // enumerating.
                return null;
            }
        }

        public FenriTra.PreviousConversationsManagerDictionary PreviousConversationsManagers
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE,
                                                          GetType().Name,
                                                          MethodBase.GetCurrentMethod().Name, "");

                // Like Conversations, this property returns null, so callers must handle an absent
                // dictionary.
                return null;
            }
        }

        public FenriTra.ConversationSummarizerStates SummarizerStates
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE,
                                                          GetType().Name,
                                                          MethodBase.GetCurrentMethod().Name, "");

                // This property returns the same value no matter how often SummarizerStatesChanged
                // runs, so raising that event does not change what it reports.
                return FenriTra.ConversationSummarizerStates.ucConversationSummarizerNoSummarizedState;
            }
        }

        public FenriTra.VoiceMailsManager VoiceMailsManager
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE,
                                                          GetType().Name,
                                                          MethodBase.GetCurrentMethod().Name, "");

                // No voicemail manager object is created; callers get null.
                return null;
            }
        }

        public FenriTra.Conversation AddConversation()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE,
                                                      GetType().Name,
                                                      MethodBase.GetCurrentMethod().Name, "");

            // No conversation is created and no OnConversationAdded event is raised; the caller
            // gets null.
            return null;
        }

        /// <summary>
        /// The conference URL is neither used nor written to the log, whose message is empty, and
        /// the result is null.
        /// </summary>
        public FenriTra.Conversation JoinConference(string _conferenceUrl)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE,
                                                      GetType().Name,
                                                      MethodBase.GetCurrentMethod().Name, "");

            return null;
        }
    }
}
