/*
 * Keeps the contacts a COM caller has added to a subscription and remembers the settings from the
 * latest Subscribe call. Contacts are held in a list, so adding the same contact twice keeps two
 * entries, and RemoveContact drops only the first. Subscribe overwrites the remembered information
 * types and refresh rate, which start as four presence types and high freshness. Unsubscribe only
 * logs, leaving the contact list and the settings as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using FenriTra;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    public class MELMEFENContactSubcription : ContactSubscription, IContactSubscription
    {
        /// <summary>
        /// Keeps insertion order and allows duplicates; Contacts hands out a copy.
        /// </summary>
        private List<Contact> m_subscribedContacts;
        /// <summary>
        /// The values reported before any Subscribe call. Subscribe replaces the whole array rather
        /// than merging into it.
        /// </summary>
        ContactInformationType[] m_lastContInfoTypes = { ContactInformationType.ucPresenceOffice, ContactInformationType.ucPresenceDisplayName,
            ContactInformationType.ucPresenceWorkPhoneNumber, ContactInformationType.ucPresenceCellPhoneNumber };
        ContactSubscriptionRefreshRate m_lastSubRefreshRate = ContactSubscriptionRefreshRate.ucSubscriptionFreshnessHigh;

        public MELMEFENContactSubcription()
        {
            m_subscribedContacts = new List<Contact>();
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name,
            System.Reflection.MethodInfo.GetCurrentMethod().Name, "Constructor called");

        }

        public Contact[] Contacts
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name,"");
                // ToArray copies the list, so the caller's array does not follow later adds or
                // removes.
                return m_subscribedContacts.ToArray();
            }
        }

        public ContactInformationType[] LastSubscribedContactInformation
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name,"");
                // Returns the stored array itself, not a copy, so a caller who edits it changes
                // what later reads see. After Subscribe, it is the array the caller passed in.
                return m_lastContInfoTypes;
            }
            internal set
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name,"");
                m_lastContInfoTypes = value;
            }
        }

        public ContactSubscriptionRefreshRate LastSubscribedRefreshRate
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name,"");
                return m_lastSubRefreshRate;
            }
            set
            {
                // Unlike the other accessors, this setter writes no log entry.
                m_lastSubRefreshRate = value;

            }
        }

        public void AddContact(Contact _contact)
        {
            try
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Contact added: " + _contact.Uri);

                m_subscribedContacts.Add(_contact);
            }
            catch (Exception excp)
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Exception " + _contact.Uri + "  " + excp.ToString());

            }
        }

        public void AddContactByUri(string _contactUri)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
        }

        public void AddContacts(Contact[] _contacts)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // AddRange appends in array order with no duplicate check, and a null array makes
            // List<T> throw ArgumentNullException.
            m_subscribedContacts.AddRange(_contacts);
        }

        public void RemoveContact(Contact _contact)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Uri: " + _contact.Uri);
            // List.Remove matches with Equals, removes only the first match, and does nothing if
            // the contact is absent.
            m_subscribedContacts.Remove(_contact);
        }

        // calls from Outloook when subscribing to contact IF
        public void Subscribe(ContactSubscriptionRefreshRate _subscriptionFreshness, ContactInformationType[] _contactInformationTypes)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name,
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            // Goes through the internal setter, so the change is logged. The caller's array
            // reference is stored without copying, and null is accepted.
            LastSubscribedContactInformation = _contactInformationTypes;
            LastSubscribedRefreshRate = _subscriptionFreshness;
        }

        public void Unsubscribe()
        {

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name,
                System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
        }

    }
}
