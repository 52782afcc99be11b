/*
 * Implements _IContactsAndGroupsCallback with handlers that each write one trace-level "Enter" log
 * entry, naming this type and the called method, and do nothing else. The manager, operation,
 * lookup result and search results passed in are never read, so completed group, lookup and search
 * operations reach this object without changing any state.
 */
using FenriTra;
using System.Reflection;


namespace OutlookPresenceGw
{
    public class MELMEFENContactAndGroupsCallback : _IContactsAndGroupsCallback
    {
        public void OnAddCustomGroup(FenriTra.ContactManager _source, FenriTra.AsynchronousOperation _asyncOperation)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
        }

        public void OnAddDistributionGroup(FenriTra.ContactManager _source, FenriTra.AsynchronousOperation _asyncOperation)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
        }

        /// <summary>
        /// The lookup result is neither stored nor forwarded, so it is dropped once this method
        /// returns.
        /// </summary>
        public void OnLookup(FenriTra.ContactManager _source, object _lookupResult, FenriTra.AsynchronousOperation _asyncOperation)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
        }

        public void OnRemoveContactFromAllGroups(FenriTra.ContactManager _source, FenriTra.AsynchronousOperation _asyncOperation)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
        }

        public void OnRemoveGroup(FenriTra.ContactManager _source, FenriTra.AsynchronousOperation _asyncOperation)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
        }

        /// <summary>
        /// The search results are neither read nor kept, so nothing from the search outlives this
        /// call.
        /// </summary>
        public void OnSearch(FenriTra.ContactManager _source, FenriTra.SearchResults _searchResults, FenriTra.AsynchronousOperation _asyncOperation)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
        }

        
    }
}
