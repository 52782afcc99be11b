using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FenriTra;
using System.Reflection;


namespace OutlookPresenceGw
{
    /// <summary>
    /// A single group exposed to COM. Count, Id, Name and Type are constants and are not read from
    /// the contact manager.
    /// </summary>
    [ComVisible(true)]
    public class IMClientGroup : FenriTra.Group, FenriTra.IGroup, FenriTra.IContactCollection, System.Collections.IEnumerable
    {
        public MELMEFENContactManager _ContactManager;

        public IMClientGroup(MELMEFENContactManager _cManager)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Constructor called");
            _ContactManager = _cManager;
        }

        /// <summary>
        /// The return type is the library's ContactManager, so MELMEFENContactManager must convert
        /// to it implicitly for this to compile.
        /// </summary>
        public FenriTra.ContactManager ContactManager
        {
            get 
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                return _ContactManager; 
            }
        }

        /** Returns the number of stored contact objects. */
        public int Count 
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // Fixed at 1, whatever the contact manager holds.
                return 1; 
            }
        }

        /** Retrieves a string that identifies the group. This string should be unique. No two groups shares the same id. */
        public string Id
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // Every instance returns the same constant id.
                return "contactgroup"; 
            }
        }

        /** Retrieves a name of the group. This is intended to be a user readable descriptive name of the group. The name is not guaranteed to be unique. */
        public string Name
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // Always the empty string.
                return ""; 
            }
        }

        /** Retrieves a enum of type GroupType indicating the type of the group object. */
        public FenriTra.GroupType Type
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "");
                // Fixed here. The group type stored beside this group in
                // IMClientGroupCollection._groups is kept separately and is not read.
                return FenriTra.GroupType.ucFavoriteContacts;
            }
        }

        /**
            @brief Adds a contact object to the group object.
            @return An AsynchronousOperation object that can be used to obtain information about the asynchronous invocation.
            @throw Inherits all exceptions thrown by AsynchronousOperation::BeginAddContact method in addition to operation specific exceptions.
        */
        public FenriTra.AsynchronousOperation AddContact(FenriTra.Contact _contact, object _groupCallback, object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
            throw new System.NotImplementedException();
        }

        /** Checkes if an specific action is executable. */
        public Boolean CanInvoke(FenriTra.GroupAction _action, FenriTra.Contact _contact)
        {
            throw new System.NotImplementedException();
        }

        /** Returns a enumerator object that can be used to enumerate the stored contact objects. */
        public System.Collections.IEnumerator GetEnumerator()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
            throw new System.NotImplementedException();
        }
        /**
            @brief Removes a contact from the group. Note! This will only unsubscribe the contact from the group. The contact object will remain and can be subscribed to other groups.
            @return An AsynchronousOperation object that can be used to obtain information about the asynchronous invocation.
            @throw Inherits all exceptions thrown by AsynchronousOperation::BeginActivate method in addition to operation specific exceptions.
        */
        public FenriTra.AsynchronousOperation RemoveContact(FenriTra.Contact pContact, object _groupCallback, object _state)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
            throw new System.NotImplementedException();
        }

        /** Gets the value associated with the specified key. */
        public bool TryGetContact(string _uri, out FenriTra.Contact _value)
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Enter");
            throw new System.NotImplementedException();
        }
    }
}
