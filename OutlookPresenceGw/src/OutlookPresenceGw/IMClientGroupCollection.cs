using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FenriTra;
using System.Reflection;

namespace OutlookPresenceGw
{
    /// <summary>
    /// Holds exactly one IMClientGroup, created in the constructor. Count, the indexer and the
    /// lookups all refer to that one group.
    /// </summary>
    [ComVisible(true)]
    public class IMClientGroupCollection : FenriTra.GroupCollection, FenriTra.IGroupCollection, System.Collections.IEnumerable
    {
        /// <summary>
        /// Enumeration reads this dictionary, while the indexer reads _group. Assigning through the
        /// indexer replaces the group in both.
        /// </summary>
        public Dictionary<IMClientGroup, FenriTra.GroupType> _groups = new Dictionary<IMClientGroup, FenriTra.GroupType>();
        public IMClientGroup _group;
        public int _count;

        public IMClientGroupCollection(MELMEFENContactManager _cManager)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Constructor called");
            _group = new IMClientGroup(_cManager);
            _groups.Add(_group, FenriTra.GroupType.ucCustomGroup);
        }
        #region IGroupCollection Members

        public new int Count
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // Fixed at 1, matching the one group added in the constructor.
                return 1; 
            }
        }

        public new FenriTra.Group this[int _index]
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // The index is ignored, so every index returns the same group.
                return _group; 
            }
            set
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // Assigning anything other than an IMClientGroup throws InvalidCastException.
                IMClientGroup group = (OutlookPresenceGw.IMClientGroup)value;
                _groups.Remove(_group);
                _group = group;
                _groups[_group] = FenriTra.GroupType.ucCustomGroup;
            }
        }

        #endregion

        #region IEnumerable Members

        /** Returns a enumerator object that can be used to enumerate the stored group objects. */
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
            return GetEnumerator();
        }

        /** Public version more for C++ implementations. */
        public new System.Collections.IEnumerator GetEnumerator()
        {
            // Copies the keys, so later changes to _groups do not affect an enumerator already
            // handed out.
            List<IMClientGroup> keys = new List<IMClientGroup>(_groups.Keys);
            return new ImClientEnum(keys.ToArray());
        }
        #endregion

        #region IGroupCollection Members

        /** Retrieves a group collection object that only contains the type of provided group. */
        public new FenriTra.GroupCollection GetGroupsByType(FenriTra.GroupType _groupType)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
            // The type filter is ignored and this same collection is returned.
            return this;
        }

        /** Retrieves the index of a group. */
        public new int IndexOf(FenriTra.Group _group)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
            // Here _group is the parameter, which hides the field of the same name. The one group
            // held is at position 0; any other group is not in the collection.
            return _group == (FenriTra.Group)this._group ? 0 : -1;
        }

        #endregion

        #region IGroupCollection Members

        /** Gets the value associated with the specified key. */
        public new bool TryGetGroup(string _groupName, out FenriTra.Group _value)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
            // Always succeeds with a null group, so callers must check _value for null.
            _value = null;
            return true; 
        }
        #endregion
    }
}
