using System.Runtime.InteropServices;

namespace OutlookPresenceGw
{
    /// <summary>
    /// <para>Class for Implementing IAsynOpr.</para>
    /// </summary>

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class MELMEFENAsynOpr : FenriTra.AsynchronousOperation, FenriTra.IAsynchronousOperation
    {
        /// <summary>
        /// Set only through the internal StatusCode setter, and 0 until it is set.
        /// </summary>
        private int m_statusCode;
        private object m_asyncState;
        /// <summary>
        /// <para>Class constructor for MELMEFENAsynOpr.</para>
        /// </summary>
        public MELMEFENAsynOpr()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Constructor called");
        }

        #region IAsynchronousOperation Members
        /// <summary>
        /// <para>Property that returns the current AsyncState.</para>
        /// </summary>
        public object AsyncState
        {
            get
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
                return m_asyncState;
            }
            set
            {
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "setting " + (value == null ? "null" : value.ToString()));
                m_asyncState = value; 
            }
        }

        /// <summary>
        /// <para>Property to return the diagnostic code.</para>
        /// </summary>
        public int DiagnosticCode
        {
            // Always 1, whatever the state of the operation.
            get { AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter"); return 1; }
        }

        /// <summary>
        /// <para>Property that returns true if the asy op is cancellable.</para>
        /// </summary>
        public bool IsCancelable
        {
            // Reports that the operation can be cancelled, but CancelOperation only logs and
            // changes nothing.
            get { AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter"); return true; }
        }


        /// <summary>
        /// <para>Property that returns true if the asy op is complete.</para>
        /// </summary>
        public bool IsCompleted
        {
            // Always reports completed and succeeded, so callers never wait for an outcome.
            get { AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter"); return true; }
        }

        /// <summary>
        /// <para>Property that returns true if the asy op succeeded.</para>
        /// </summary>
        public bool IsSucceeded
        {
            get { AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter"); return true; }
        }

        /// <summary>
        /// <para>Property that returns the current status code.</para>
        /// </summary>
        public int StatusCode
        {
            get { AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter"); return m_statusCode; }
            internal set { this.m_statusCode = value; }
        }

        /// <summary>
        /// <para>Operation that Cancels an operation.</para>
        /// </summary>
        public void CancelOperation()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
        }
        #endregion
    }
}
