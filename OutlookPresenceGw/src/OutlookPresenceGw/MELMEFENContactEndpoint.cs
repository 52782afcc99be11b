/*
 * Describes one contact endpoint for COM callers: display name, URI, endpoint type and a
 * capability bitmask, all fixed at construction and exposed read-only. CanStart answers whether a
 * modality may begin by handing the bitmask and the requested modality to a helper.
 */
using FenriTra;
using System;
using System.Runtime.InteropServices;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    public class MELMEFENContactEndpoint : ContactEndpoint, IContactEndpoint
    {
        private string m_dispName;
        private string m_URI;
        private ContactEndpointType m_ContEndPntType;
        /// <summary>
        /// Bitmask read only by CanStart; it cannot be changed after construction.
        /// </summary>
        private int m_caps;

        /// <summary>
        /// No argument is checked, so null strings are stored and later returned as-is.
        /// </summary>
        public MELMEFENContactEndpoint(string _dispName, string _uri, ContactEndpointType _endPointType, int _caps)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "Constructor called");
            m_dispName = _dispName;
            m_URI = _uri;
            m_ContEndPntType = _endPointType;
            m_caps = _caps;
        }

        public string DisplayName
        {
            get
            {
                return m_dispName;
            }
        }

        public ContactEndpointType Type
        {
            get
            {
                return m_ContEndPntType;
            }
        }

        public string Uri
        {
            get
            {
                return m_URI;
            }
        }

        /// <summary>
        /// Whether a modality can start depends only on the caps bitmask passed at construction.
        /// The check itself lives in MELMEFENHelper.checkContactCapability.
        /// </summary>
        public bool CanStart(ModalityTypes _modalityTypes)
        {
            // Logged at debug level, unlike the trace level the constructor uses.
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name,
                System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");

            return MELMEFENHelper.checkContactCapability(m_caps, _modalityTypes);
        }
    }
}
