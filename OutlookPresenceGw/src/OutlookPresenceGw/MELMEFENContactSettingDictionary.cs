/*
 * Stores contact settings keyed by setting type in a private Dictionary. It exposes count, key and
 * value arrays, an indexer, index-based lookups and TryGetValue. Construction seeds three entries.
 * Keys and Values build new arrays on every call, so each index-based lookup copies the
 * dictionary.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FenriTra;
using System.Reflection;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    public class MELMEFENContactSettingDictionary : FenriTra.ContactSettingDictionary, FenriTra.IContactSettingDictionary
    {
        private Dictionary<FenriTra.ContactSetting, object> m_ContactSettings = new Dictionary<FenriTra.ContactSetting, object>();

        public MELMEFENContactSettingDictionary(MELMEFENContact _mycontact)
        {
            // All three settings map to the contact object itself, so Count starts at 3 and each
            // value is that same MELMEFENContact.
            m_ContactSettings[FenriTra.ContactSetting.ucContactSource] = _mycontact;
            m_ContactSettings[FenriTra.ContactSetting.ucContactAccessLevel] = _mycontact;
            m_ContactSettings[FenriTra.ContactSetting.ucContactDefaultContactEndpoint] = _mycontact;
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Constructor called");
        }
        #region IContactSettingDictionary Members

        /** Returns the number of stored entities in the contact setting dictionary. */
        public int Count 
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // Stays at 3 until the indexer setter adds another key.
                return m_ContactSettings.Count; 
            }
        }

        /** Retrievs all the keys stored in the dictionary. */
        public ContactSetting[] Keys 
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // The copy is detached: changing the returned array does not change the
                // dictionary.
                List<ContactSetting> keys = new List<ContactSetting>(m_ContactSettings.Keys);
                return keys.ToArray(); 
            }
        }

        /** Retrieves all the values stored in the dictionary. */
        public object[] Values 
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                List<object> values = new List<object>(m_ContactSettings.Values);
                return values.ToArray(); 
            }
        }

        /** Gets or sets the value associated with the specified key. */
        public object this[ContactSetting _key]
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // A missing key throws KeyNotFoundException, while TryGetValue returns false for
                // it.
                return m_ContactSettings[_key];
            }
            set
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // Adds the key if it is absent and overwrites it otherwise, so Count grows only
                // for new keys.
                m_ContactSettings[_key] = value; 
            }
        }

        /** Determines if the dictionary contains the specified key. */
        public bool ContainsKey(ContactSetting _key)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
            return m_ContactSettings.ContainsKey(_key);
        }

        /** Retrieves a key at a specified index. */
        public ContactSetting GetKeyAt(int _index)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter with index: " + _index);
            // Each in-range call builds the key array twice, once for Length and once for
            // GetValue.
            if (_index >= 0 && _index < Keys.Length)
            {
                return (ContactSetting)Keys.GetValue(_index);
            }

            // A negative or too-large index does not throw but returns this setting; for example,
            // index 5 with 3 entries gives ucContactDefaultContactEndpoint.
            return ContactSetting.ucContactDefaultContactEndpoint;
        }

        /** Retrieves a value at a specified index. */
        public object GetValueAt(int _index)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter with index: " + _index);
            // As in GetKeyAt, the value array is built twice for an index that is in range.
            if (_index >= 0 && _index < Values.Length)
            {
                return Values.GetValue(_index);
            }

            return ContactSetting.ucContactDefaultContactEndpoint;
        }

        /** Gets the value associated with the specified key. */
        public bool TryGetValue(ContactSetting _key, out object _value)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
            // Cleared first so the out parameter is assigned on every path; on a miss it stays
            // null and the method returns false.
            _value = null;
            if (!m_ContactSettings.ContainsKey(_key))
            {
                return false;
            }

            _value = m_ContactSettings[_key];
            return true;
        }
        #endregion
    }
}
