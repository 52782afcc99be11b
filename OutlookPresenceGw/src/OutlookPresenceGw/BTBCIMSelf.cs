/*
 * Represents the signed-in user to COM callers. It holds the self contact given to the
 * constructor, keeps each phone made by CreatePhone in a dictionary used as a set, and raises the
 * phone and resiliency events. PhonesChanged and ResiliencyModeChanged fire their events only
 * while the presence gateway's m_bIsOutlookrunning flag is set; when it is clear, they drop every
 * subscriber instead. Most other members write a trace entry and then return a fixed value, null,
 * or the single shared m_asynOpr object.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using AllaTro;
using FenriTra;
using System.Runtime.InteropServices;

namespace OutlookPresenceGw
{
    /// <summary>
    /// Marked ComVisible so COM clients can reach the ISelf members and hook the _ISelfEvents
    /// events declared below.
    /// </summary>
    [ComVisible(true)]
    public class BTBCIMSelf : Self, ISelf, _ISelfEvents_Event
    {
        /// <summary>
        /// The signed-in user's contact, set once in the constructor. Contact returns it, and
        /// CreatePhone reads its display name and capabilities, so it must not be null when
        /// CreatePhone runs.
        /// </summary>
        MELMEFENContact m_selfContact;
        /// <summary>
        /// One operation object is made per instance and is returned by every asynchronous method
        /// below, so all callers get the same object.
        /// </summary>
        MELMEFENAsynOpr m_asynOpr = new MELMEFENAsynOpr();
        /// <summary>
        /// Used as a set of created phones: only the keys matter, and the value stored is always
        /// this instance. Phones copies the keys out.
        /// </summary>
        Dictionary<Phone, object> m_phone = new Dictionary<Phone, object>();
        /// <summary>
        /// Also a key-only set, and Permissions returns its keys.
        /// </summary>
        Dictionary<AccessPermission, object> m_accessPermissions = new Dictionary<AccessPermission, object>();

        /// <summary>
        /// Raised by PhonesChanged with a null sender and null arguments. It is set to null by
        /// refreshAllEventHandler and when Outlook is not running, which detaches every subscriber
        /// at once.
        /// </summary>
        public event _ISelfEvents_OnPhonesChangedEventHandler OnPhonesChanged;
        public event _ISelfEvents_OnResiliencyModeChangedEventHandler OnResiliencyModeChanged;

        public BTBCIMSelf(MELMEFENContact selfContact)
            : base()
        {
            m_selfContact = selfContact;
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Constructor called");
        }
        /// <summary>
        /// Detaches all subscribers of both events, so nothing is raised until handlers are added
        /// again.
        /// </summary>
        public void refreshAllEventHandler()
        {
            OnPhonesChanged = null;
            OnResiliencyModeChanged = null;
        }
        public void PhonesChanged()
        {
            // The flag is checked before logging and raising. On the false path the handler list
            // is cleared, so a later call with the flag set still raises nothing until someone
            // subscribes again.
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)// if no instance of outlook is added then dont proceed further
            {  //else the client may crash
                OnPhonesChanged = null;
                return;

            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // The null test avoids a NullReferenceException when no handler is attached. Both
            // arguments are passed as null, so handlers must not read them.
            if (OnPhonesChanged != null)
            { OnPhonesChanged(null, null); }
        }
        public void ResiliencyModeChanged()
        {
            // Same order as PhonesChanged: check the flag, clear the subscribers if it is false,
            // and only then log and raise.
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)// if no instance of outlook is added then dont proceed further
            {  //else the client may crash
                OnResiliencyModeChanged = null;
                return;
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // Raised with null sender and arguments, and only when at least one handler is
            // attached.
            if (OnResiliencyModeChanged != null)
            { OnResiliencyModeChanged(null, null); }
        }
        public Contact Contact
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
                return m_selfContact;
            }
        }
        public Boolean IsInResiliencyMode
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
                // Always reports true, whatever the state of the contact or client.
                return true;
            }
        }

        public AccessPermission[] Permissions
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
                // Copies the keys into a new array on every read, so callers get a snapshot that
                // editing cannot push back into the dictionary.
                return new List<AccessPermission>(m_accessPermissions.Keys).ToArray();
            }
        }
        public Phone[] Phones
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
                // Same snapshot approach as Permissions. It includes every phone added by
                // CreatePhone, in the dictionary's key order.
                return new List<Phone>(m_phone.Keys).ToArray();
            }
        }

        public Boolean PhotoDisplayed
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
                return true;
            }
        }
        public ContactEndpoint TestCallEndpoint
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
                // Always null, so callers must handle a missing endpoint.
                return null;
            }
        }
        public Boolean CanSetPhone(ContactEndpointType _phoneType)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // Reports true for any endpoint type.
            return true;
        }
        public Phone CreatePhone(ContactEndpointType _phoneType, string _phoneUri, bool _toBePublished)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // The endpoint combines the self contact's display name and communication capabilities
            // with the URI and type passed in.
            MELMEFENContactEndpoint selfPhoneEndpoint = new MELMEFENContactEndpoint(m_selfContact._contactAttributes._DisplayName, _phoneUri, _phoneType,
                m_selfContact._contactAttributes._CommunicationCapabilities);
            BTBCphone tmpPhone = new BTBCphone(selfPhoneEndpoint, _toBePublished);
            // The indexer adds the new phone as a key, or overwrites the entry if an equal key is
            // already there, so Phones lists it from now on. No OnPhonesChanged event is raised
            // here.
            m_phone[tmpPhone] = this;
            return tmpPhone;
        }
        public Phone GetPhone(ContactEndpointType _phoneType)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // Returns null for every type, even one created through CreatePhone, because m_phone
            // is not searched.
            return null;
        }

        public CustomAvailabilityState[] GetPublishableCustomAvailabilityStates(int _localeId)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            return null;
        }
        public Object GetSettingInternal(SettingItemTypeInternal _settingItem)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            return null;
        }

        public AsynchronousOperation PublishContactInformation(PublishableContactInformationType[] _publishablePresenceItemTypes,
            Object[] _publishablePresenceItemValues, Object _selfCallback, Object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // Hands back the shared m_asynOpr for every publish request. The arguments are not
            // read.
            return m_asynOpr;
        }
        public AsynchronousOperation RemovePhone(ContactEndpointType _phoneType, Object _selfCallback, Object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // Returns the same shared operation object, and the phone set in m_phone is left as it
            // is.
            return m_asynOpr;
        }
        public AsynchronousOperation SetPhone(ContactEndpointType _phoneType, string _phoneUri, bool _toBePublished, Object _selfCallback, Object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // Returns the shared operation object without creating or storing a phone. Only
            // CreatePhone adds to m_phone.
            return m_asynOpr;
        }
        public AsynchronousOperation SetPhones(Phone[] _phones, Object _selfCallback, Object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // Returns the shared operation object, and the passed phones are not stored.
            return m_asynOpr;
        }
    }

}
