/*
 * Keeps the in-memory contact list behind the FenriTra contact-manager COM interface and answers
 * that interface's calls from it. Contacts are stored by numeric ID in m_ContactCollection. Two
 * case-insensitive indexes map a jid or an e-mail back to that ID. AddContactFromCommunicator and
 * the two remove methods keep the three maps and the shared subscription in step, and the URI, jid
 * and ID lookups read an index first, then the collection. resetContactManager, which the
 * constructor runs, empties everything and builds a new group collection and subscription, so it
 * must run before any contact is added.
 */
using System;

namespace OutlookPresenceGw
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients reach this
    /// object only through the interfaces it implements. ComSourceInterfaces makes
    /// _IContactManagerEvents its outgoing interface, so the three public events below are offered
    /// to COM clients as that interface's events.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(FenriTra._IContactManagerEvents))]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class MELMEFENContactManager : FenriTra.ContactManager, FenriTra.IContactManager, FenriTra._IContactManagerEvents_Event
    {
        /// <summary>
        /// Primary store, keyed by contact ID. The two index maps hold IDs that the lookups read
        /// back through this map's indexer, so an index entry whose ID is missing here makes those
        /// lookups throw KeyNotFoundException.
        /// </summary>
        private System.Collections.Generic.Dictionary<long, MELMEFENContact> m_ContactCollection = new System.Collections.Generic.Dictionary<long, MELMEFENContact>();
        /// <summary>
        /// Maps a jid to a contact ID with an ordinal, case-insensitive comparer, so "ABC" and
        /// "abc" are the same key.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, long> m_jidToID = new System.Collections.Generic.Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps an e-mail to a contact ID with the same case-insensitive comparer;
        /// AddContactFromCommunicator makes no entry for an empty e-mail when it first adds a
        /// contact.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, long> m_EmailIdToContactID = new System.Collections.Generic.Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);

        private IMClientGroupCollection m_groupCollections;
        /// <summary>
        /// Returned by GetSelfContact; it is null until setSelfContact runs and becomes null again
        /// after each reset.
        /// </summary>
        private MELMEFENContact m_selfContact;
        /// <summary>
        /// Replaced on each reset. Every contact added through AddContactFromCommunicator is
        /// registered with the current instance, and each removal unregisters it.
        /// </summary>
        private MELMEFENContactSubcription m_contactSubscription;

        /// <summary>
        /// These three events are raised with null arguments by GroupAdded, GroupRemoved and
        /// SearchProviderStateChanged, and all three are cleared by refreshAllEventHandler.
        /// </summary>
        public event FenriTra._IContactManagerEvents_OnGroupAddedEventHandler OnGroupAdded;
        public event FenriTra._IContactManagerEvents_OnGroupRemovedEventHandler OnGroupRemoved;
        public event FenriTra._IContactManagerEvents_OnSearchProviderStateChangedEventHandler OnSearchProviderStateChanged;

        private MELMEFENAsynOpr m_asynOpr = new MELMEFENAsynOpr();

        public MELMEFENContactManager()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Constructor called");
            // Here the maps are still empty, so the presence pass inside does nothing. The call is
            // made for the group collection and subscription it creates, which Groups,
            // CreateSubscription and AddContactFromCommunicator need.
            resetContactManager();
        }

        private MELMEFENContact createMELMEFENContact(MELMEFENContactAttributes _contactAttr)
        {
            // The factory is handed this manager together with the attributes.
            return MELMEFENContact.MELMEFENContactFactory.createMELMEFENContact(this, _contactAttr);
        }

        /// <summary>
        /// Returns the ID mapped to the URI, trying the jid index first and the e-mail index
        /// second, and -1 when neither holds it. Every "sip:" occurrence is removed,
        /// case-sensitively, before matching, so "sip:X" and "X" find the same entry, while "SIP:X"
        /// is matched with its prefix still on.
        /// </summary>
        public long getContacIDFromURI(string strUri)
        {
            string strTmpUri = strUri.Replace("sip:", string.Empty);

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Trying to get contact id from jid: " + strUri);
            if (m_jidToID.ContainsKey(strTmpUri))
            {
                return m_jidToID[strTmpUri];
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Trying to get contact id from email: " + strUri);
            if (m_EmailIdToContactID.ContainsKey(strTmpUri))
            {
                return m_EmailIdToContactID[strTmpUri];
            }

            return -1;
        }

        /// <summary>
        /// Uses the same prefix stripping and jid-then-e-mail order as getContacIDFromURI, but
        /// returns the contact object, or null when neither index has the key. The ID found in an
        /// index is read from m_ContactCollection through the indexer.
        /// </summary>
        public MELMEFENContact getMELMEFENContactByURI(string strUri)
        {
            string strTmpUri = strUri.Replace("sip:", string.Empty);

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Trying to get contact from jid " + strUri );

            MELMEFENContact contactToreturn = null;
            if (m_jidToID.ContainsKey(strTmpUri))
            {
                contactToreturn = m_ContactCollection[m_jidToID[strTmpUri]];
            }
            else
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Contact not found using Jid, Trying to get contact from email id: " + strUri);
                if (m_EmailIdToContactID.ContainsKey(strTmpUri))
                {
                    contactToreturn = m_ContactCollection[m_EmailIdToContactID[strTmpUri]];
                }
                else
                {
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Contact not found using email id: " + strUri);
                }
            }
            
            
            return contactToreturn;
        }

        /// <summary>
        /// Same jid-then-e-mail order as getMELMEFENContactByURI, but the key is not stripped of
        /// "sip:".
        /// </summary>
        private MELMEFENContact getMELMEFENContactByJID(string jidVal)
        {
            MELMEFENContact contactToreturn = null;

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Trying to get contact from jid: " + jidVal);
            if (m_jidToID.ContainsKey(jidVal))
            {
                contactToreturn = m_ContactCollection[m_jidToID[jidVal]];
            }
            else
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Contact not found with Jid, Trying to get contact from email id: " + jidVal);
                if (m_EmailIdToContactID.ContainsKey(jidVal))
                {
                    contactToreturn = m_ContactCollection[m_EmailIdToContactID[jidVal]];
                }
                else
                {
                    AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Contact not found with email id: " + jidVal);
                }
            }

            return contactToreturn;
        }

        /// <summary>
        /// Returns null for an unknown ID; AddContactFromCommunicator relies on that null to choose
        /// between adding and refreshing.
        /// </summary>
        public MELMEFENContact getContactByContactID(long _contactID)
        {
            if (m_ContactCollection.ContainsKey(_contactID))
            {
                return m_ContactCollection[_contactID];
            }
            else
            {
                return null;
            }
        }

        private MELMEFENContact getMELMEFENContactByTEL()
        {
            return null; 
        }

        public MELMEFENContact AddContactFromCommunicator(MELMEFENContactAttributes _contactAttr)
        {
            // The ID in the incoming attributes decides the branch: an unknown ID is added as a
            // new contact, and a known one is refreshed in place.
            MELMEFENContact existContact = getContactByContactID(_contactAttr._ContactID);
            if(existContact == null)
            {
                //There is no such contact. So just add it.
                if(_contactAttr._Jid == string.Empty)
                {
                    // An unknown contact whose jid is empty is not stored; existContact is still
                    // null here, so null is returned.
                    return existContact;
                }

                existContact = createMELMEFENContact(_contactAttr);
                // The ID was just found absent, so Add cannot hit a duplicate key here.
                m_ContactCollection.Add(_contactAttr._ContactID, existContact);
                m_contactSubscription.AddContact(existContact);

                // If the jid is already mapped to another ID, this contact takes it over. Removing
                // the old entry first keeps Add from throwing ArgumentException on the duplicate
                // key.
                if(m_jidToID.ContainsKey(_contactAttr._Jid))
                {
                    m_jidToID.Remove(_contactAttr._Jid);
                }
                m_jidToID.Add(_contactAttr._Jid, _contactAttr._ContactID);

                // An e-mail mapping is made only for a non-empty e-mail, with the same take-over
                // rule as the jid.
                if(existContact._contactAttributes._Email != string.Empty)
                {
                    if(m_EmailIdToContactID.ContainsKey(existContact._contactAttributes._Email))
                    {
                        m_EmailIdToContactID.Remove(existContact._contactAttributes._Email);
                    }
                    m_EmailIdToContactID.Add(existContact._contactAttributes._Email, _contactAttr._ContactID);
                }
                // Tells the new contact's listeners that its information is available once all
                // three maps and the subscription hold it.
                existContact.ContactInformationChanged();
            }
            else //if there is already such contact, refresh its data.
            {
                // When the jid has changed, the old key is dropped and the new one is set through
                // the indexer. The indexer overwrites any mapping the new jid had to another
                // contact.
                if(existContact._contactAttributes._Jid != _contactAttr._Jid)
                {
                    m_jidToID.Remove(existContact._contactAttributes._Jid);
                    m_jidToID[_contactAttr._Jid] = _contactAttr._ContactID;
                }

                // The e-mail index is updated the same way. Here the old and new e-mail values are
                // used as given, with no emptiness check.
                if(existContact._contactAttributes._Email != _contactAttr._Email)
                {
                    m_EmailIdToContactID.Remove(existContact._contactAttributes._Email);
                    m_EmailIdToContactID[_contactAttr._Email] = _contactAttr._ContactID;
                }

                // Presence is copied from the stored contact into the incoming attributes, so
                // refreshing the contact data keeps the availability already shown.
                _contactAttr._strPresenceStatus = existContact._contactAttributes._strPresenceStatus;
                _contactAttr._PresenceState = existContact._contactAttributes._PresenceState;

                // The contact is given the merged attributes: the new data together with the
                // presence it already had.
                existContact.SetContactAttributes(_contactAttr);
            }

            return existContact;
        }

        /// <summary>
        /// Removes the e-mail entry only while it still maps to this ID, so a contact that later
        /// took over the same e-mail keeps its mapping. For example, if IDs 1 and 2 share an
        /// e-mail, adding 2 points the key at 2, and removing 1 then leaves that key in place.
        /// </summary>
        private void removeEmailMapping(MELMEFENContact contact, long _contactID)
        {
            string strTmpEmail = contact._contactAttributes._Email;
            if (!string.IsNullOrEmpty(strTmpEmail) && m_EmailIdToContactID.ContainsKey(strTmpEmail) && m_EmailIdToContactID[strTmpEmail] == _contactID)
            {
                m_EmailIdToContactID.Remove(strTmpEmail);
            }
        }

        /// <summary>
        /// An unknown ID is ignored. The subscription and index steps read the contact from the
        /// collection, so the collection entry is removed last.
        /// </summary>
        public void RemoveContactFromCommunicatorByContactID(long _contactID)
        {
            if (m_ContactCollection.ContainsKey(_contactID))
            {
                m_contactSubscription.RemoveContact(m_ContactCollection[_contactID]);

                // The jid entry is removed only while it still points at this ID, as with the
                // e-mail: a newer contact may have taken the jid over.
                string strTmpJid = m_ContactCollection[_contactID]._contactAttributes._Jid;
                if (m_jidToID.ContainsKey(strTmpJid) && m_jidToID[strTmpJid] == _contactID)
                    m_jidToID.Remove(strTmpJid);
                removeEmailMapping(m_ContactCollection[_contactID], _contactID);

                m_ContactCollection.Remove(_contactID);
            }
        }

        /// <summary>
        /// The jid is matched as given, with no "sip:" stripping, and an unknown jid is ignored.
        /// The jid entry is dropped unconditionally because it is the one that led here. The
        /// contact is then unsubscribed, its e-mail entry is cleared if it still points at this ID,
        /// and it is removed from the collection.
        /// </summary>
        public void RemoveContactFromCommunicatorByJID(string _jid)
        {
            if (m_jidToID.ContainsKey(_jid))
            {
                long id = m_jidToID[_jid];
                m_jidToID.Remove(_jid);
                m_contactSubscription.RemoveContact(m_ContactCollection[id]);
                removeEmailMapping(m_ContactCollection[id], id);
                m_ContactCollection.Remove(id);
            }
        }

        /// <summary>
        /// Forwards the change to the stored contact's setContactAttribute; for an unknown ID the
        /// call is only logged.
        /// </summary>
        public void modifyContactAttribute(long _contactID, MELMEFENContactAttributesType _type, object _value)
        {
            if(m_ContactCollection.ContainsKey(_contactID))
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Contact ID found: " + _contactID);
                m_ContactCollection[_contactID].setContactAttribute(_type, _value);
            }
            else
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Contact ID not found " + _contactID);
            }
        }

        /// <summary>
        /// The self contact is not put into the collection or the indexes, so the URI, jid and ID
        /// lookups never return it. selfContact must be non-null, because its attributes are read
        /// for the log line.
        /// </summary>
        public void setSelfContact(MELMEFENContact selfContact)
        {
            m_selfContact = selfContact;
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "For " + selfContact._contactAttributes._ContactUri);
        }

        /// <summary>
        /// Sets each stored contact to ucAvailabilityNone and raises its information-changed
        /// notification, so listeners see every contact lose availability. Only the contacts change
        /// here; the dictionary itself is not modified during the loop.
        /// </summary>
        public void changePresenceForAllContact()
        {
            foreach(System.Collections.Generic.KeyValuePair<long, MELMEFENContact> contactEntry in m_ContactCollection)
            {
                contactEntry.Value.setContactAttribute(MELMEFENContactAttributesType.PresenceState, FenriTra.ContactAvailability.ucAvailabilityNone);
                contactEntry.Value.ContactInformationChanged();
            }
        }

        /// <summary>
        /// Drops every subscriber to this manager's three events and asks each stored contact to do
        /// the same for its own handlers. The contacts stay in the maps.
        /// </summary>
        public void refreshAllEventHandler()
        {
            OnGroupAdded = null;
            OnGroupRemoved = null;
            OnSearchProviderStateChanged = null;

            foreach (System.Collections.Generic.KeyValuePair<long, MELMEFENContact> contactEntry in m_ContactCollection)
            {
                contactEntry.Value.refreshAllEventHandler();
            }
        }

        /// <summary>
        /// The presence pass runs before the maps are cleared, because afterwards no contacts would
        /// be left to notify. The group collection and subscription are then rebuilt, so objects
        /// handed out earlier by Groups or CreateSubscription are no longer the ones this manager
        /// updates. The new subscription asks for the listed contact information types at the high
        /// refresh rate.
        /// </summary>
        public void resetContactManager()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            changePresenceForAllContact();

            m_ContactCollection.Clear();
            m_jidToID.Clear();
            m_EmailIdToContactID.Clear();
            m_selfContact = null;

            m_groupCollections = new IMClientGroupCollection(this);
            m_contactSubscription = new MELMEFENContactSubcription();
            m_contactSubscription.Subscribe(FenriTra.ContactSubscriptionRefreshRate.ucSubscriptionFreshnessHigh,
                new FenriTra.ContactInformationType[] {
                                    FenriTra.ContactInformationType.ucPresenceAvailability,
                                    FenriTra.ContactInformationType.ucPresenceActivityId,
                                    FenriTra.ContactInformationType.ucPresenceLocationName,
                                    FenriTra.ContactInformationType.ucPresenceActivity,
                                    FenriTra.ContactInformationType.ucPresenceDisplayName,
                                    FenriTra.ContactInformationType.ucPresenceEmailAddresses,
                                    FenriTra.ContactInformationType.ucPresenceCapabilities,
                                    FenriTra.ContactInformationType.ucPresenceFirstName,
                                    FenriTra.ContactInformationType.ucPresenceLastName,
                                    FenriTra.ContactInformationType.ucPresenceWorkPhoneNumber,
                                    FenriTra.ContactInformationType.ucPresenceCellPhoneNumber,
                                    FenriTra.ContactInformationType.ucPresenceInstantMessageAddresses,
                                    FenriTra.ContactInformationType.ucPresenceCapabilityDetails,
                                    FenriTra.ContactInformationType.ucPresencePrimaryEmailAddress,
                                    FenriTra.ContactInformationType.ucPresenceWorkPhoneNumber,
                                    FenriTra.ContactInformationType.ucPresenceCellPhoneNumber,
                                    FenriTra.ContactInformationType.ucPresenceFirstName,
                                    FenriTra.ContactInformationType.ucPresenceLastName,
                                    FenriTra.ContactInformationType.ucPresenceHomePageUrl,
                                    FenriTra.ContactInformationType.ucPresenceContactEndpoints,
                                    FenriTra.ContactInformationType.ucPresenceTitle,
                                    FenriTra.ContactInformationType.ucPresenceCompany,
                                    FenriTra.ContactInformationType.ucPresenceDepartment,
                                    FenriTra.ContactInformationType.ucPresenceDescription});
        }

        #region Members of IContactManager
        /// <summary>
        /// Returns the group collection built by the most recent reset.
        /// </summary>
        public FenriTra.GroupCollection Groups
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                return m_groupCollections;
            }
        }

        public FenriTra.AsynchronousOperation AddCustomGroup(string _customGroupName, object _contactsAndGroupsCallback, object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            return null;
        }
        public FenriTra.AsynchronousOperation AddDistributionGroup(FenriTra.DistributionGroup _distributionGroup, object _contactsAndGroupsCallback, object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            return null;
        }
        /// <summary>
        /// Returns the one shared subscription rather than a new one per call. After a reset,
        /// callers get the new instance, not the one they held before.
        /// </summary>
        public FenriTra.ContactSubscription CreateSubscription()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            return m_contactSubscription;
        }

        public FenriTra.Contact GetContactByTel(string _telUri)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Telephone Uri " + _telUri + " returning null");
            
            return null;
        }

        /// <summary>
        /// Delegates to getMELMEFENContactByURI, so "sip:" prefixes are stripped before matching,
        /// and null is returned when no index holds the URI.
        /// </summary>
        public FenriTra.Contact GetContactByUri(string _contactUri)
        {
            MELMEFENContact tmpContact = getMELMEFENContactByURI(_contactUri);
            if (tmpContact != null)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Contact Uri: " + _contactUri + "Contact found");
            }
            else
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_INFO, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Contact Uri: " + _contactUri + "Contact Not found");
            }
            return tmpContact;
        }

        public string GetExpertSearchQueryString(string _searchString)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Search string: " + _searchString);
            return null;
        }

        /// <summary>
        /// Always reports ucSearchAlias, whatever the manager's state.
        /// </summary>
        public FenriTra.SearchFields GetSearchFields()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            return FenriTra.SearchFields.ucSearchAlias;
        }

        public string GetSearchProviderID(FenriTra.SearchProviders _provider)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            return null;
        }

        /// <summary>
        /// Always reports ucProviderStatusCredentialsNotEntered for every provider passed in.
        /// </summary>
        public FenriTra.SearchProviderStatusType GetSearchProviderStatus(FenriTra.SearchProviders _provider)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            return FenriTra.SearchProviderStatusType.ucProviderStatusCredentialsNotEntered;
        }

        /// <summary>
        /// Returns null until setSelfContact has run and again after each reset.
        /// </summary>
        public FenriTra.Contact GetSelfContact()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            return m_selfContact;
        }

        /// <summary>
        /// Finds the contact synchronously with getMELMEFENContactByJID, which does no "sip:"
        /// stripping, and returns the operation object at once. StatusCode is 1 when no contact was
        /// found and 0 otherwise. The callback's OnLookup runs later on a thread-pool thread. When
        /// the callback is null or is not an _IContactsAndGroupsCallback, nothing is queued and the
        /// returned status stays 0.
        /// </summary>
        public FenriTra.AsynchronousOperation Lookup(string _lookupString, object _contactsAndGroupsCallback, object _state)
        {
            MELMEFENAsynOpr localAsyOpr = new MELMEFENAsynOpr();
            localAsyOpr.StatusCode = 0;

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Lookup string: " + _lookupString + " State" + _state);
            if (_contactsAndGroupsCallback != null)
            {
                if (_contactsAndGroupsCallback is FenriTra._IContactsAndGroupsCallback)
                {
                    FenriTra._IContactsAndGroupsCallback callback = (FenriTra._IContactsAndGroupsCallback)_contactsAndGroupsCallback;
                    MELMEFENContact contactToreturn = getMELMEFENContactByJID(_lookupString);
                    if(contactToreturn == null)
                    {
                        AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Lookup string: " + _lookupString + " contact not found ");
                        localAsyOpr.StatusCode = 1;
                    }
                    else
                    {
                        AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Lookup string: " + _lookupString + " contact found ");
                    }

                    // The queued delegate captures contactToreturn and localAsyOpr, so OnLookup
                    // receives exactly the contact and status settled above. Exceptions from the
                    // callback are caught and logged inside the delegate, because an unhandled
                    // exception on a thread-pool thread would end the process.
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(delegate (Object Context)
                    {
                        try
                        {
                            callback.OnLookup(this, contactToreturn, localAsyOpr);
                        }
                        catch(Exception e)
                        {
                            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "AsynchronousOperation Lookup: " + e.ToString());
                        }
                        return;
                    }));
                }
            }
            return localAsyOpr;
        }

        public FenriTra.AsynchronousOperation RemoveContactFromAllGroups(FenriTra.Contact _contact, object _contactsAndGroupsCallback, object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            return null;
        }

        public FenriTra.AsynchronousOperation RemoveGroup(FenriTra.Group _group, object _contactsAndGroupsCallback, object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            return null;
        }

        public void ResumeSubscriptions()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
        }

        public FenriTra.AsynchronousOperation Search(string _searchString, FenriTra.SearchProviders _providers, FenriTra.SearchFields _searchFields, FenriTra.SearchOptions _searchOptions, uint _maxResults, object _contactsAndGroupsCallback, object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            return null;
        }

        public void SuspendSubscriptions()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
        }
        #endregion

        #region Members of _IContactManagerEvents

        /// <summary>
        /// When the gateway's m_bIsOutlookrunning flag is false, all subscribers are removed and
        /// nothing is raised. Otherwise the event fires with null arguments, but only if anyone is
        /// subscribed.
        /// </summary>
        public void GroupAdded()
        {
            if (MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning == false)
            {
                OnGroupAdded = null;
                return;
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            if (OnGroupAdded != null)
            {
                OnGroupAdded(null, null);
            }
        }

        /// <summary>
        /// Follows the same m_bIsOutlookrunning rule as GroupAdded, clearing or raising
        /// OnGroupRemoved.
        /// </summary>
        public void GroupRemoved()
        {
            if (MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning == false)
            {
                OnGroupRemoved = null;
                return;
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            if (OnGroupRemoved != null)
            {
                OnGroupRemoved(null, null);
            }
        }

        /// <summary>
        /// Follows the same m_bIsOutlookrunning rule as GroupAdded, clearing or raising
        /// OnSearchProviderStateChanged.
        /// </summary>
        public void SearchProviderStateChanged()
        {
            if (MELMEFENPresenceGwInterface.getMELMEFENPresenceGwInterfaceObj().m_bIsOutlookrunning == false)
            {
                OnSearchProviderStateChanged = null;
                return;
            }

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "Enter");
            if (OnSearchProviderStateChanged != null)
            {
                OnSearchProviderStateChanged(null, null);
            }
        }
        #endregion
    }
}
