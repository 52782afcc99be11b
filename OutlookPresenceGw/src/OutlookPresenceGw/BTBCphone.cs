/*
 * Holds a contact endpoint and a published flag as a COM-visible phone object that derives from
 * Phone and implements IPhone. Both values come from the constructor and can later be replaced
 * through the properties. The constructor and every property accessor write a trace log entry, and
 * no other logic runs.
 */
using FenriTra;
using System.Runtime.InteropServices;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    public class BTBCphone : Phone, IPhone
    {
        private ContactEndpoint m_endpoint;
        /// <summary>
        /// Only stored and returned here; nothing in this class acts on the flag.
        /// </summary>
        private bool m_published;
        /// <summary>
        /// The constructor takes the concrete MELMEFENContactEndpoint, but the Endpoint setter
        /// accepts any ContactEndpoint, so the field may later hold another implementation.
        /// </summary>
        public BTBCphone(MELMEFENContactEndpoint _endPoint, bool _toBePublished)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "Constructor called");
            m_endpoint = _endPoint;
            m_published = _toBePublished;
        }

        public ContactEndpoint Endpoint
        {
            get
            {
                // In a property accessor, GetCurrentMethod().Name yields names like get_Endpoint
                // or set_Endpoint, so the log tells reads apart from writes.
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return m_endpoint;
            }
            set
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                m_endpoint = value;
            }
        }
        public bool Published
        {
            get
            {
                // Same trace pattern as Endpoint, so every read of Published adds a log line.
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return m_published;
            }
            set
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                m_published = value;
            }
        }
    }
}
