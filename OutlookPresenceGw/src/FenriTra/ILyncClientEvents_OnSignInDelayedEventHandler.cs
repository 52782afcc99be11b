/*
 * Handler receiving the LyncClient source and SignInDelayedEventData, each marshaled in as a COM
 * interface.
 */
using System.Runtime.InteropServices;

namespace FenriTra
{
	public delegate void _ILyncClientEvents_OnSignInDelayedEventHandler([In][MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In][MarshalAs(UnmanagedType.Interface)] SignInDelayedEventData _eventData);
}
