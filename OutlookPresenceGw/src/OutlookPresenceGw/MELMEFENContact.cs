/*
 * Represents one contact as a COM-visible object: it keeps the contact's attribute record, answers
 * contact-information queries from it, and raises change events to subscribed clients. Instances
 * come from the nested factory, which passes in the contact manager and the initial attributes.
 * setContactAttribute updates one field and SetContactAttributes replaces them all. The presence
 * cases and the bulk update then call ContactInformationChanged, which notifies subscribers only
 * while the running flag on the MELMEFENPresenceGwInterface singleton is set. Queries go through
 * GetContactInformation, directly or once per type from BatchGetContactInformation. The
 * constructor and both setters make the URI contain "sip:", and several query answers strip it
 * again.
 */
using FenriTra;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;

namespace OutlookPresenceGw
{
    /// <summary>
    /// AutoDispatch gives COM clients a late-bound dispatch interface for this class, and
    /// ComSourceInterfaces exposes the three events below to COM clients as events of
    /// _IContactEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(_IContactEvents))]
    public class MELMEFENContact : Contact, _IContactEvents_Event, IContact
    {

        /// <summary>
        /// The constructor is private, so code outside this class creates contacts through
        /// createMELMEFENContact, which passes both arguments straight through.
        /// </summary>
        public class MELMEFENContactFactory
        {
            public static MELMEFENContact createMELMEFENContact(ContactManager contactMgr, MELMEFENContactAttributes attributes)
            {
                return new MELMEFENContact(contactMgr, attributes);
            }
        }

        /// <summary>
        /// Manager given at construction; the ContactManager property returns it, and nothing in
        /// this class replaces it.
        /// </summary>
        private ContactManager m_pContactMgr;
        /// <summary>
        /// Built in the constructor with this contact passed in; the Settings setter is the only
        /// place that replaces it.
        /// </summary>
        private MELMEFENContactSettingDictionary m_cSetting;
        /// <summary>
        /// The contact's whole record: every getter and query below reads it, and only the
        /// constructor and the two setters write it.
        /// </summary>
        private MELMEFENContactAttributes m_ContactAttr;
        /// <summary>
        /// Subscriber lists for the three contact events; refreshAllEventHandler and the raise
        /// methods below set them to null, which drops every subscriber at once.
        /// </summary>
        public event _IContactEvents_OnContactInformationChangedEventHandler OnContactInformationChanged;
        public event _IContactEvents_OnSettingChangedEventHandler OnSettingChanged;
        public event _IContactEvents_OnUriChangedEventHandler OnUriChanged;

        /// <summary>
        /// Adds a "sip:" prefix to the stored URI when it has none. The attributes are a struct, so
        /// only this contact's copy gets the prefix. A null URI throws here.
        /// </summary>
        private MELMEFENContact(ContactManager contactMgr, MELMEFENContactAttributes attributes)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "for uri: " + attributes._ContactUri);
            m_ContactAttr = attributes;
            // Contains searches anywhere in the string, so a value such as "sip:user@host" is kept
            // as it is, while "user@host" becomes "sip:user@host".
            if (!m_ContactAttr._ContactUri.Contains("sip:"))
            {
                m_ContactAttr._ContactUri = "sip:" + m_ContactAttr._ContactUri;
            }
            m_pContactMgr = contactMgr;
            // Created after the URI and manager are set, so the object it receives already holds
            // its final URI and manager.
            m_cSetting = new MELMEFENContactSettingDictionary(this);

        }

        /// <summary>
        /// Drops every subscriber of all three events; raising any of them afterwards does nothing
        /// until a client subscribes again.
        /// </summary>
        public void refreshAllEventHandler()
        {
            OnContactInformationChanged = null;
            OnSettingChanged = null;
            OnUriChanged = null;
        }
        /// <summary>
        /// For updating any single contact setting at once.
        /// </summary>
        public void setContactAttribute(MELMEFENContactAttributesType _type, Object _value)
        {
            // Each case casts to a fixed type, and a mismatched boxed value throws
            // InvalidCastException.
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "to contact uri: " + _contactAttributes._ContactUri + " for type: " + _type.ToString() +
                                           "to value: " + _value);
            // Only the two presence cases raise ContactInformationChanged; every other field
            // changes without notifying subscribers, and a type with no case falls to the default
            // branch and is ignored.
            switch (_type)
            {
                case MELMEFENContactAttributesType.DisplayName:

                    m_ContactAttr._DisplayName = (string)_value;
                    break;
                case MELMEFENContactAttributesType.CompanyName:

                    m_ContactAttr._CompanyName = (string)_value;
                    break;
                case MELMEFENContactAttributesType.ContactID:

                    // Unboxing needs the exact type: a boxed 42L works, but a boxed int 42 throws
                    // InvalidCastException, and null throws NullReferenceException.
                    m_ContactAttr._ContactID = (long)_value;
                    break;
                case MELMEFENContactAttributesType.PresenceState:

                    //Convert Enum type to string
                    m_ContactAttr._PresenceState = (ContactAvailability)_value;
                    // The enum and the status string are updated together so both presence fields
                    // agree, since queries read the string for activity and the enum for
                    // availability.
                    m_ContactAttr._strPresenceStatus = MELMEFENHelper.convertContactAvailability_toString(m_ContactAttr._PresenceState);

                    // Raised after both fields change, so handlers that query this contact see the
                    // new state; it fires even when the new value equals the old one.
                    ContactInformationChanged();
                    break;
                case MELMEFENContactAttributesType.strPresenceState:

                    m_ContactAttr._strPresenceStatus = (string)_value;
                    //Convert string to Enum type
                    m_ContactAttr._PresenceState = MELMEFENHelper.convertStringTo_ContactAvailability(m_ContactAttr._strPresenceStatus);

                    ContactInformationChanged();
                    break;
                case MELMEFENContactAttributesType.Department:

                    m_ContactAttr._Department = (string)_value;
                    break;
                case MELMEFENContactAttributesType.Title:

                    m_ContactAttr._Title = (string)_value;
                    break;
                case MELMEFENContactAttributesType.FirstName:

                    m_ContactAttr._FirstName = (string)_value;
                    break;
                case MELMEFENContactAttributesType.LastName:

                    m_ContactAttr._LastName = (string)_value;
                    break;
                case MELMEFENContactAttributesType.WorkExt:

                    m_ContactAttr._WorkExt = (string)_value;
                    break;
                case MELMEFENContactAttributesType.WorkPhone:

                    m_ContactAttr._WorkPhone = (string)_value;
                    break;
                case MELMEFENContactAttributesType.MobilePhone:

                    m_ContactAttr._MobilePhone = (string)_value;
                    break;
                case MELMEFENContactAttributesType.PersonalPhone:

                    m_ContactAttr._PersonalPhone = (string)_value;
                    break;
                case MELMEFENContactAttributesType.Email:

                    m_ContactAttr._Email = (string)_value;
                    break;
                case MELMEFENContactAttributesType.Address:

                    m_ContactAttr._Address = (string)_value;
                    break;
                case MELMEFENContactAttributesType.City:

                    m_ContactAttr._City = (string)_value;
                    break;
                case MELMEFENContactAttributesType.PostalCode:

                    m_ContactAttr._PostalCode = (string)_value;
                    break;
                case MELMEFENContactAttributesType.Country:

                    m_ContactAttr._Country = (string)_value;
                    break;
                case MELMEFENContactAttributesType.WebAddress:

                    m_ContactAttr._WebAddress = (string)_value;
                    break;
                case MELMEFENContactAttributesType.Jid:

                    m_ContactAttr._Jid = (string)_value;
                    break;
                case MELMEFENContactAttributesType.IMAddress:

                    m_ContactAttr._IMAddress = (string)_value;
                    break;
                case MELMEFENContactAttributesType.CommunicationCapabilities:

                    // Stored as the raw integer that CanStart, endpoint creation and the
                    // capability queries pass to MELMEFENHelper.
                    m_ContactAttr._CommunicationCapabilities = (int)_value;
                    break;
                case MELMEFENContactAttributesType.Location:

                    m_ContactAttr._Location = (string)_value;
                    break;
                case MELMEFENContactAttributesType.ConfID:

                    m_ContactAttr._ConfID = (string)_value;
                    break;
                case MELMEFENContactAttributesType.ContactUri:

                    // A null value throws NullReferenceException here; otherwise the same "sip:"
                    // rule as the constructor applies, and no UriChanged event is raised.
                    if (!((string)_value).Contains("sip:"))
                    {
                        m_ContactAttr._ContactUri = "sip:" + (string)_value;
                    }
                    else
                    {
                        m_ContactAttr._ContactUri = (string)_value;
                    }
                    break;
                default:
                    break;

            }
        }
        /// <summary>
        /// For updating all the contact setting at once.
        /// This function can be safely used in frequenlty called places.
        /// Do not trigger 'ContactInformationChanged()' explicity afeter invoking this function as this functin 
        /// raises the event from within. Invoking it explicitly will result in calling events twice.
        /// </summary>
        public void SetContactAttributes(MELMEFENContactAttributes _contactAttr)
        {
            // Copies field by field into this contact's own attributes.
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "for contact uri: "+_contactAttr._ContactUri);

            m_ContactAttr._Address = _contactAttr._Address;
            m_ContactAttr._City = _contactAttr._City;
            m_ContactAttr._CompanyName = _contactAttr._CompanyName;
            m_ContactAttr._Department = _contactAttr._Department;
            m_ContactAttr._Title = _contactAttr._Title;
            m_ContactAttr._Location = _contactAttr._Location;
            m_ContactAttr._ConfID = _contactAttr._ConfID;
            m_ContactAttr._Country = _contactAttr._Country;
            m_ContactAttr._DisplayName = _contactAttr._DisplayName;
            m_ContactAttr._Email = _contactAttr._Email;
            m_ContactAttr._FirstName = _contactAttr._FirstName;
            m_ContactAttr._IMAddress = _contactAttr._IMAddress;
            m_ContactAttr._Jid = _contactAttr._Jid;
            m_ContactAttr._LastName = _contactAttr._LastName;
            m_ContactAttr._MobilePhone = _contactAttr._MobilePhone;
            m_ContactAttr._PersonalPhone = _contactAttr._PersonalPhone;
            m_ContactAttr._PostalCode = _contactAttr._PostalCode;
            m_ContactAttr._WebAddress = _contactAttr._WebAddress;
            m_ContactAttr._WorkExt = _contactAttr._WorkExt;
            m_ContactAttr._WorkPhone = _contactAttr._WorkPhone;
            // The status string and the enum are copied as given, unlike setContactAttribute,
            // which derives one from the other; the pair passed in is stored exactly as it
            // arrives.
            m_ContactAttr._strPresenceStatus = _contactAttr._strPresenceStatus;
            m_ContactAttr._PresenceState = _contactAttr._PresenceState;
            m_ContactAttr._CommunicationCapabilities = _contactAttr._CommunicationCapabilities;
            m_ContactAttr._ContactID = _contactAttr._ContactID;

            // If the incoming URI is null, Contains throws after all fields above are already
            // copied, so the contact keeps those new values and no event is raised.
            if (!_contactAttr._ContactUri.Contains("sip:"))
            {
                m_ContactAttr._ContactUri = "sip:" + _contactAttr._ContactUri;
            }
            else
            {
                m_ContactAttr._ContactUri = _contactAttr._ContactUri;
            }

            // One event for the whole update, raised after the URI is set so handlers see every
            // new value.
            ContactInformationChanged();
        }
        /// <summary>
        /// Returns the Contact's attributes
        /// </summary>
        public MELMEFENContactAttributes _contactAttributes
        {
            get 
            { 
                // Returns the stored record; setContactAttribute's log line reads the URI through
                // this property.
                return m_ContactAttr;
            }
        }

        public FenriTra.ContactManager ContactManager
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
			    // Returns the manager passed in at construction, logging the contact URI on each
			    // read.
			    return m_pContactMgr;
            }
        }

        public FenriTra.GroupCollection CustomGroups
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
			    // No custom groups are tracked, so the getter returns null.
			    return null;
            }
        }
        /// <summary>
        /// The setter casts to MELMEFENContactSettingDictionary, so any other ContactSettingDictionary
        /// implementation throws InvalidCastException. A null value throws in the log line before
        /// the cast.
        /// </summary>
        public FenriTra.ContactSettingDictionary Settings
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
			    // Returns the dictionary made in the constructor unless the setter has replaced
			    // it.
			    return m_cSetting;
            }
            set
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri+" with "+ value.ToString());
                m_cSetting = (MELMEFENContactSettingDictionary)value;
            }
        }

        public FenriTra.UnifiedCommunicationType UnifiedCommunicationType
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
                // Reported as ucUnifiedCommunicationEnabled for every contact, whatever its
                // attributes or capabilities.
                return UnifiedCommunicationType.ucUnifiedCommunicationEnabled;
            }
        }

        public string Uri
        {
            get 
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " returns :" + m_ContactAttr._ContactUri);
			    // Returns the URI as the constructor and setters normalized it;
			    // GetContactInformation reads it through this getter, so each address query also
			    // writes a debug log line.
			    return m_ContactAttr._ContactUri;
            }
        }

        /// <summary>
        /// Notifies subscribers that contact information changed; the presence cases of
        /// setContactAttribute and SetContactAttributes call it.
        /// </summary>
        public void ContactInformationChanged()
        {
            // While the gateway singleton's running flag is false, the subscriber list is cleared
            // instead of invoked, so those subscribers are not notified later when the flag turns
            // true unless they subscribe again.
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                OnContactInformationChanged = null;
                return;
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + Uri);
            if (OnContactInformationChanged != null)
            {
                try
                {
                        // A fresh event-data object per raise with no values set here, so the
                        // changed data is available to handlers only through the sender.
                        MELMEFENContactInformationChangedEventData eventData = new MELMEFENContactInformationChangedEventData();
                        OnContactInformationChanged(this, eventData);
                }
                catch (Exception e)
                {
                    // An exception from one handler stops the remaining handlers in the multicast
                    // list; it is logged at error level and not rethrown.
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Exception : " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Same flag check, clearing and guarded invocation as ContactInformationChanged, but for
        /// the settings event and with handler exceptions logged at debug level.
        /// </summary>
        public void SettingChanged()
        {
            
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                OnSettingChanged = null;
                return;
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
            if (OnSettingChanged != null)
            {
                try
                {
                        ContactSettingChangedEventData eventData = new ContactSettingChangedEventData();
                        OnSettingChanged(this, eventData);
                }
                catch (Exception e)
                {
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " Exception : " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Same flag check and clearing as the other raise methods, but without try/catch: an
        /// exception from a handler propagates to the caller of UriChanged.
        /// </summary>
        public void UriChanged()
        {
            if (!MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning)
            {
                OnUriChanged = null;
                return;
            }
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "for " + m_ContactAttr._ContactUri);
            if (OnUriChanged != null)
            {
                UriChangedEventData eventData = new UriChangedEventData();
                OnUriChanged(this, eventData);
            }
        }


        /// <summary>
        /// Answers several information types at once by calling GetContactInformation for each, in
        /// array order, and storing each answer under its type; an empty array gives a dictionary
        /// with no entries set.
        /// </summary>
        public FenriTra.ContactInformationDictionary BatchGetContactInformation(FenriTra.ContactInformationType[] _contactInformationTypes)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "for " + m_ContactAttr._ContactUri);
            // A null array throws NullReferenceException here, in the ToString call of the log
            // line, before any lookup.
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "_contactInformationTypes = " +_contactInformationTypes.ToString());
            
            MELMEFENClientContactInformationDictionary contInfoDictionary = new MELMEFENClientContactInformationDictionary();

            foreach (FenriTra.ContactInformationType InfoType in _contactInformationTypes)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "_contactInformationTypes = " + InfoType.ToString());
                // Null answers, such as those for unmapped types or ucPresencePhoto, are stored as
                // they are.
                contInfoDictionary[InfoType] = this.GetContactInformation(InfoType);
            }
            return contInfoDictionary;
        }

        public bool CanChangeSetting(FenriTra.ContactSetting _contactSetting)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
            // Returns true for any setting, without inspecting the argument.
            return true;
        }

        public bool CanMoveToGroup(FenriTra.Group _targetGroup, FenriTra.Group _sourceGroup)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
            // Returns true for any pair of groups; MoveToGroup below returns null and moves
            // nothing.
            return true;
        }


        public bool CanStart(FenriTra.ModalityTypes _modalityTypes)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
            // Decided only by the stored capability integer and the requested modality types
            // through MELMEFENHelper.checkContactCapability; presence state is not consulted.
            return MELMEFENHelper.checkContactCapability(m_ContactAttr._CommunicationCapabilities, _modalityTypes);
        }

        /// <summary>
        /// Returns null without storing the value or invoking the callback, so neither the settings
        /// dictionary nor the attributes change.
        /// </summary>
        public FenriTra.AsynchronousOperation ChangeSetting(FenriTra.ContactSetting _contactSettingType, object _contactSettingValue, object _contactCallback, object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
            return null;
        }

        public FenriTra.ContactEndpoint CreateContactEndpoint(string _telephoneUri)
        {
            // The endpoint gets the display name, the given telephone URI unchanged (not checked
            // or prefixed), type ucContactEndpointTypeOtherPhone and the stored capabilities.
            MELMEFENContactEndpoint endPoint = new MELMEFENContactEndpoint(m_ContactAttr._DisplayName,
                                                                   _telephoneUri, ContactEndpointType.ucContactEndpointTypeOtherPhone, m_ContactAttr._CommunicationCapabilities);
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
            return endPoint;
        }

        /// <summary>
        /// Maps each requested type to a stored field, a MELMEFENHelper conversion or a fixed
        /// value; types without a case are logged and answered with null.
        /// </summary>
        public object GetContactInformation(FenriTra.ContactInformationType _contactInformationType)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri
                                                                + "  _contactInformationType " + _contactInformationType.ToString());
            switch (_contactInformationType)
            {
                case FenriTra.ContactInformationType.ucPresenceActivity:
                    // ucPresenceActivity and ucPresenceActivityId both return the status string,
                    // while ucPresenceAvailability returns the enum.
                    return m_ContactAttr._strPresenceStatus;
                case FenriTra.ContactInformationType.ucPresenceCapabilities:
                    return MELMEFENHelper.getMSFTPresenceCapsFromMELMEFENCaps(m_ContactAttr._CommunicationCapabilities);
                case FenriTra.ContactInformationType.ucPresenceAvailability:
                    return m_ContactAttr._PresenceState;
                case FenriTra.ContactInformationType.ucPresenceCapabilityDetails:
                    // Passes the presence enum as its integer value together with the capability
                    // integer.
                    return MELMEFENHelper.getPresenceCaps((int)m_ContactAttr._PresenceState, m_ContactAttr._CommunicationCapabilities);
                case FenriTra.ContactInformationType.ucPresencePrimaryEmailAddress:
                    // Lowercases, then removes every "sip:" occurrence: "sip:User@Host" becomes
                    // "user@host".
                    return Uri.ToLower().Replace("sip:", string.Empty);
                case FenriTra.ContactInformationType.ucPresenceDisplayName:
                    // Falls back to "First Last" when the display name is null or empty.
                    if (String.IsNullOrEmpty(m_ContactAttr._DisplayName))
                    {
                        // String concatenation treats null as empty, so with both names null the
                        // result is a single space, " ".
                        return m_ContactAttr._FirstName + " " + m_ContactAttr._LastName;
                    }
                    else
                    {
                        return m_ContactAttr._DisplayName;
                    }
                case FenriTra.ContactInformationType.ucPresenceContactType:
                    return FenriTra.ContactType.ucContactPresentityPerson;
                case FenriTra.ContactInformationType.ucPresencePhoto:
                    return null;
                case FenriTra.ContactInformationType.ucPresenceDefaultNoteType:
                    return FenriTra.DefaultNoteType.ucNoteTypePersonal;
                case FenriTra.ContactInformationType.ucPresenceActivityId:
                    return m_ContactAttr._strPresenceStatus;
                case FenriTra.ContactInformationType.ucPresenceDefaultNotePublishedTime:
                    return null;
                case FenriTra.ContactInformationType.ucPresenceCapabilityString:
                    return "";
                case FenriTra.ContactInformationType.ucPresenceFirstName:
                    return m_ContactAttr._FirstName;
                case FenriTra.ContactInformationType.ucPresenceLastName:
                    return m_ContactAttr._LastName;
                case FenriTra.ContactInformationType.ucPresenceCompany:
                    return m_ContactAttr._CompanyName;
                case FenriTra.ContactInformationType.ucPresenceDepartment:
                    return m_ContactAttr._Department;
                case FenriTra.ContactInformationType.ucPresenceDescription:
                    return "";
                case FenriTra.ContactInformationType.ucPresenceTitle:
                    return m_ContactAttr._Title;
                case FenriTra.ContactInformationType.ucPresenceLocationName:
                    // Answered from _City, not from the _Location field.
                    return m_ContactAttr._City;
                case FenriTra.ContactInformationType.ucPresenceOffice:
                    return "";
                case FenriTra.ContactInformationType.ucPresenceHomePageUrl:
                    return m_ContactAttr._WebAddress;
                case FenriTra.ContactInformationType.ucPresenceEmailAddresses:
                    // Two entries: the lowercased URI without "sip:", then _Email, which stays
                    // null if it was never set.
                    return new string[2] { Uri.ToLower().Replace("sip:", string.Empty), m_ContactAttr._Email };
                case FenriTra.ContactInformationType.ucPresenceInstantMessageAddresses:
                    // Not lowercased here: "sip:User@Host" becomes "User@Host".
                    return new string[1] { Uri.Replace("sip:", string.Empty) };
                case FenriTra.ContactInformationType.ucPresenceSourceNetwork:
                    return FenriTra.SourceNetworkType.ucSourceNetworkFederatedEnterprise;
                case FenriTra.ContactInformationType.ucPresenceCustomActivity:
                    // A one-element array holding the status string.
                    return new string[1] { m_ContactAttr._strPresenceStatus};
                case FenriTra.ContactInformationType.ucPresenceCurrentCalendarState:
                    return FenriTra.ContactCalendarState.ucCalendarStateAvailable;
                case FenriTra.ContactInformationType.ucPresenceNextCalendarState:
                    return FenriTra.ContactCalendarState.ucCalendarStateAvailable;
                case FenriTra.ContactInformationType.ucPresenceNextCalendarStateStartTime:
                    return null;
                case FenriTra.ContactInformationType.ucPresenceContactEndpoints:
                    // Builds zero to four endpoints in a fixed order: the messaging endpoint when
                    // the capabilities allow instant messages, then mobile, home and work phones
                    // when their numbers are non-empty. With messaging capability and only a work
                    // phone set, the array has two entries, the messaging one first.
                    List<FenriTra.ContactEndpoint> epoints = new List<FenriTra.ContactEndpoint>();
                    if (MELMEFENHelper.checkContactCapability(m_ContactAttr._CommunicationCapabilities, ModalityTypes.ucModalityInstantMessage))
                    {
                        epoints.Add(new MELMEFENContactEndpoint(m_ContactAttr._DisplayName, m_ContactAttr._ContactUri, ContactEndpointType.ucContactEndpointTypeLync, m_ContactAttr._CommunicationCapabilities));
                    }
                    if (m_ContactAttr._MobilePhone != null && m_ContactAttr._MobilePhone != String.Empty)
                    {
                        // The phone endpoints pass the number as the first argument, where the
                        // messaging endpoint passes the display name; all of them get the prefixed
                        // contact URI.
                        epoints.Add(new MELMEFENContactEndpoint(m_ContactAttr._MobilePhone, m_ContactAttr._ContactUri, ContactEndpointType.ucContactEndpointTypeMobilePhone, m_ContactAttr._CommunicationCapabilities));
                    }
                    if (m_ContactAttr._PersonalPhone != null && m_ContactAttr._PersonalPhone != String.Empty)
                    {
                        epoints.Add(new MELMEFENContactEndpoint(m_ContactAttr._PersonalPhone, m_ContactAttr._ContactUri, ContactEndpointType.ucContactEndpointTypeHomePhone, m_ContactAttr._CommunicationCapabilities));
                    }
                    if (m_ContactAttr._WorkPhone != null && m_ContactAttr._WorkPhone != String.Empty)
                    {
                        epoints.Add(new MELMEFENContactEndpoint(m_ContactAttr._WorkPhone, m_ContactAttr._ContactUri, ContactEndpointType.ucContactEndpointTypeWorkPhone, m_ContactAttr._CommunicationCapabilities));
                    }
                    // An empty array, not null, is returned when no endpoint qualifies.
                    return epoints.ToArray();
                case FenriTra.ContactInformationType.ucPresenceDefaultNote:
                    return "";
                case FenriTra.ContactInformationType.ucPresencePersonalNote:
                    return "";
                case FenriTra.ContactInformationType.ucPresenceOutOfficeNote:
                    return "";
                case FenriTra.ContactInformationType.ucPresenceIconUrl:
                    return "";
                case FenriTra.ContactInformationType.ucPresenceIconStream:
                    return null;
                case FenriTra.ContactInformationType.ucPresenceAttributionString:
                    return "";
                case FenriTra.ContactInformationType.ucPresenceIsOutOfOffice:
                    return false;
                case FenriTra.ContactInformationType.ucPresenceTimeZone:
                    return "";
                case FenriTra.ContactInformationType.ucPresencePersonId:
                    return "";
                case FenriTra.ContactInformationType.ucPresenceTimeZoneBias:
                    // A boxed int 0, like the two legacy calendar states below.
                    return 0;
                case FenriTra.ContactInformationType.ucPresenceMeetingSubject:
                    return "";
                case FenriTra.ContactInformationType.ucPresenceCurrentLegacyCalendarState:
                    return 0;
                case FenriTra.ContactInformationType.ucPresenceNextLegacyCalendarState:
                    return 0;
                case FenriTra.ContactInformationType.ucPresenceMeetingLocation:
                    return "";
                case FenriTra.ContactInformationType.ucPresenceWorkPhoneNumber:
                    return m_ContactAttr._WorkPhone;
                case FenriTra.ContactInformationType.ucPresenceCellPhoneNumber:
                    return m_ContactAttr._MobilePhone;
                case FenriTra.ContactInformationType.ucPresenceIdleStartTime:
                    return null;
                case FenriTra.ContactInformationType.ucPresenceLegacyInstantMessageAddresses:
                    // Unlike ucPresenceInstantMessageAddresses, this answer is one lowercased
                    // string rather than an array.
                    return Uri.ToLower().Replace("sip:", string.Empty);
                default:
                    // Unmapped types are logged and answered with null, which
                    // BatchGetContactInformation stores as it is.
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri + "  Not IMPLEMENTED For _contactInformationType " + _contactInformationType.ToString());
                    return null;
            }
        }
        public FenriTra.ContactInformationDictionary GetMultipleContactInformation(FenriTra.ContactInformationType[] _contactInformationTypes)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
            // Returns null without looking anything up; BatchGetContactInformation is the method
            // here that fills a dictionary.
            return null;
        }
        public FenriTra.AsynchronousOperation GetOrganizationInformation(FenriTra.OrganizationStructureTypes _orgInfoTypes, object _contactCallback, object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
            // Returns null; the callback is never invoked and no organization data is fetched.
            return null;
        }
        public FenriTra.AsynchronousOperation MoveToGroup(FenriTra.Group _targetGroup, FenriTra.Group _sourceGroup, object _contactCallback, object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, " for " + m_ContactAttr._ContactUri);
            // Returns null and leaves groups unchanged; the callback is never invoked.
            return null;
        }
    }
}
