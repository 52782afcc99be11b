/*
 * Handler receiving the LyncClient source and notification data, both marshaled in as COM
 * interfaces.
 */
using System.Runtime.InteropServices;

namespace FenriTra
{
	public delegate void _ILyncClientEvents_OnNotificationReceivedEventHandler([In][MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In][MarshalAs(UnmanagedType.Interface)] LyncClientNotificationReceivedEventData _eventData);
}
