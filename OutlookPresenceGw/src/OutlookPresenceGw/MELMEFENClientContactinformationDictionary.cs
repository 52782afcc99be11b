using System;
using System.Collections.Generic;
using System.Linq;
using FenriTra;
using System.Runtime.InteropServices;
using System.Reflection;
using AllaTro;

namespace OutlookPresenceGw
{
    /// <summary>
    /// This class represents a helper class to add contact information for a given contact. It is used to pass as a parameter
    /// when registering for a client contact.
    /// NOTE: All other OutlookPresenceGw related code inside the dll will have OutlookPresenceGw as namespace.
    /// </summary>
    [ComVisible(true)]
    public class MELMEFENClientContactInformationDictionary : ContactInformationDictionary, IContactInformationDictionary
    {
        /// <summary>
        /// Keyed by ContactInformationType, so presence and other details are stored once per
        /// information type.
        /// </summary>
        Dictionary<ContactInformationType, Object> m_ContactInfoDetails = new Dictionary<ContactInformationType, object>();

        /// <summary>
        /// This is the constructor.
        /// </summary>
        public MELMEFENClientContactInformationDictionary()
        {
            Log.getLoggerInstance().logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodBase.GetCurrentMethod().Name, "Constructor called");
        }

        /// <summary>
        /// Returns the total number of elements in the dictionary.
        /// </summary>
        public int Count
        {
            get
            {
                Log.getLoggerInstance().logMsg(BTBCOLLogLevel.BTBCOL_TRACE, GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                return m_ContactInfoDetails.Count;
            }
        }

        /// <summary>
        /// Returns the list of keys added to the dictionary. 
        /// </summary>
        public ContactInformationType[] Keys
        {
            get
            {
                Log.getLoggerInstance().logMsg(BTBCOLLogLevel.BTBCOL_TRACE, GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // Copying into a new array means callers cannot change the stored keys through the
                // returned array.
                List<ContactInformationType> ContactInfoKeys = new List<ContactInformationType>(m_ContactInfoDetails.Keys);
                return ContactInfoKeys.ToArray();
            }
        }

        /// <summary>
        /// Returns the list of values fromt he dictionary. 
        /// </summary>
        public object[] Values
        {
            get
            {
                Log.getLoggerInstance().logMsg(BTBCOLLogLevel.BTBCOL_TRACE, GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                List<Object> ContactInfoValues = new List<object>(m_ContactInfoDetails.Values);
                return ContactInfoValues.ToArray();
            }
        }

        /// <summary>
        /// Returns the value associated for a given type.
        /// </summary>
        /// <param name="_key">A valid contact information type</param>
        /// <returns>An object of any given type</returns>
        public object this[ContactInformationType _key]
        {
            get
            {
                Log.getLoggerInstance().logMsg(BTBCOLLogLevel.BTBCOL_TRACE, GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // The indexer read throws KeyNotFoundException for a type that was never set;
                // TryGetValue or ContainsKey avoid that.
                return m_ContactInfoDetails[_key];
            }
            set
            {
                Log.getLoggerInstance().logMsg(BTBCOLLogLevel.BTBCOL_TRACE, GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // Setting an existing key replaces its value rather than adding a duplicate, so
                // each ContactInformationType holds at most one entry.
                m_ContactInfoDetails[_key] = value;
            }
        }

        /// <summary>
        /// Returns whether a particular contact information type has been added to the dictionary or not.
        /// </summary>
        /// <param name="_key">A valid ContactInformationType</param>
        /// <returns>True or False</returns>
        public bool ContainsKey(ContactInformationType _key)
        {
            Log.getLoggerInstance().logMsg(BTBCOLLogLevel.BTBCOL_TRACE, GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");

            return m_ContactInfoDetails.ContainsKey(_key);
        }

        /// <summary>
        /// Returns the value of the contact information type based on a given index
        /// </summary>
        /// <param name="_index">An integer type</param>
        /// <returns>ContactInformationType</returns>
        public ContactInformationType GetKeyAt(int _index)
        {
            Log.getLoggerInstance().logMsg(BTBCOLLogLevel.BTBCOL_TRACE, GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");

            // Keys builds a fresh array on every read, so the bounds test and the read below each
            // copy the keys; an index past the end or below zero returns
            // ucContactInformationTypeMax instead of throwing.
            if (_index >= 0 && Keys.Length > _index)
            {
                return (ContactInformationType)Keys.GetValue(_index);
            }

            return ContactInformationType.ucContactInformationTypeMax;
        }

        /// <summary>
        /// Returns the value of the value contained in the type based on a given index
        /// </summary>
        /// <param name="_index">An integer value</param>
        /// <returns>object</returns>
        public object GetValueAt(int _index)
        {
            Log.getLoggerInstance().logMsg(BTBCOLLogLevel.BTBCOL_TRACE, GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");

            // Positions follow the dictionary's enumeration order, which is the same for Keys and
            // Values, so GetKeyAt(i) and GetValueAt(i) pair up only while no entry is added or
            // removed between the calls.
            if (_index >= 0 && Values.Length > _index)
            {
                return Values.GetValue(_index);
            }

            // An out-of-range index returns the enum member ucContactInformationTypeMax boxed as
            // an object, not null, so callers checking for null will receive a value here.
            return ContactInformationType.ucContactInformationTypeMax;
        }

        /// <summary>
        /// Returns true and gives the value for a given key.
        /// </summary>
        /// <param name="_key">A valid ContactInformationType</param>
        /// <param name="_value">A value that is returned for the given contact information type</param>
        /// <returns>True or False</returns>
        public bool TryGetValue(ContactInformationType _key, out Object _value)
        {
            // This access logs at debug level while the other lookups log at trace level.
            Log.getLoggerInstance().logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
            // The out value is set to null first so a false return always leaves the caller with
            // null.
            _value = null;
            if(!m_ContactInfoDetails.ContainsKey(_key))
            {
                return false;
            }

            // This is a second lookup after ContainsKey; it cannot miss unless the dictionary is
            // changed in between.
            _value = m_ContactInfoDetails[_key];
            return true;
        }
    }
}
