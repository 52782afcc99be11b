/*
 * Carries one client state transition as a COM-visible event-data object. The old and new states
 * are fixed in the constructor and exposed through read-only properties, while StatusCode always
 * reports 0.
 */
namespace OutlookPresenceGw
{
    using FenriTra;
    using System.Runtime.InteropServices;

    /// <summary>
    /// AutoDispatch has COM interop generate a late-bound dispatch interface for the class, so
    /// callers can reach the properties by name.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class MELMEFENClientStateChanged : ClientStateChangedEventData, IClientStateChangedEventData
    {
        ClientState m_newState;
        ClientState m_oldState;

        /// <summary>
        /// The old state comes first, then the new one; swapping them at a call site silently
        /// reverses the reported transition.
        /// </summary>
        public MELMEFENClientStateChanged(ClientState oldState, ClientState newState)
            : base()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                                System.Reflection.MethodInfo.GetCurrentMethod().Name, " MELMEFENClientStateChanged ");
            this.m_oldState = oldState;
            this.m_newState = newState;
        }
        public ClientState NewState
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
                return m_newState;
            }
        }
        public ClientState OldState
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
                return m_oldState;
            }
        }
        public int StatusCode
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
                // Constant 0, whatever the two states are.
                return 0;
            }
        }

    }
}
