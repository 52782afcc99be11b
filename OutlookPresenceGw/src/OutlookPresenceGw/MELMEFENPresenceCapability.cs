/*
 * Mutable COM-visible holder for one presence capability: its type, an integer availability and
 * capture and render flags, all settable after construction.
 */
using FenriTra;
using System;
using System.Runtime.InteropServices;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    public class MELMEFENPresenceCapability : PresenceCapability, IPresenceCapability
    {
        /// <summary>
        /// Stored without any range check.
        /// </summary>
        private int m_AvailabilityInInt;
        /// <summary>
        /// These initializers are always overwritten, since the only constructor assigns every
        /// field.
        /// </summary>
        private bool m_canCapture = true;
        private bool m_canRender = true;
        private PresenceCapabilityType m_presenceCapType = PresenceCapabilityType.ucPresenceCapabilityAudio;

        /// <summary>
        /// Parameters come in capture-then-render order, although the body assigns render first;
        /// callers must pass them in parameter order.
        /// </summary>
        public MELMEFENPresenceCapability(PresenceCapabilityType _type, int _availability, Boolean _canCap, Boolean _canRen)
        {
            m_presenceCapType = _type;
            m_AvailabilityInInt = _availability;
            m_canRender = _canRen;
            m_canCapture = _canCap;
        }

        /// <summary>
        /// Plain pass-through with no logging or validation, like the other properties here.
        /// </summary>
        public int Availability
        {
            get
            {
                return m_AvailabilityInInt;
            }

            set
            {
                m_AvailabilityInInt = value;
            }
        }

        public bool CanCapture
        {
            get
            {
                return m_canCapture;
            }

            set
            {
                m_canCapture = value;
            }
        }
        public bool CanRender
        {
            get
            {
                return m_canRender;
            }

            set
            {
                m_canRender = value;
            }
        }

        public PresenceCapabilityType Type
        {
            get
            {
                return m_presenceCapType;
            }

            set
            {
                m_presenceCapType = value;
            }
        }
    }
}
