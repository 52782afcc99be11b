/*
 * Shows the new-number dialog on a thread of its own. The constructor starts that thread and
 * returns at once. The thread creates and shows the window, then runs a dispatcher loop so the
 * window keeps handling input.
 */
using System.Reflection;

namespace OutlookPresenceGw
{
    using System.Windows.Threading;
    using System.Windows;
    public class DialNewNumberShowThread
    {
        public DialNewNumberShowThread()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            System.Threading.Thread dialogThread = new System.Threading.Thread(CreateDialog);
            // The thread is marked single-threaded apartment before Start, because WPF windows can
            // only be created on an STA thread.
            dialogThread.SetApartmentState(System.Threading.ApartmentState.STA);
            dialogThread.Start();
        }
        private void CreateDialog()
        {
            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_TRACE, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Enter");
            MELMEFENNewNumberDialFrom dialog = new MELMEFENNewNumberDialFrom();
            dialog.Show();
            // Dispatcher.Run blocks until this thread's dispatcher shuts down, which keeps the
            // thread alive while the dialog is open.
            System.Windows.Threading.Dispatcher.Run();
        }
    }
}
