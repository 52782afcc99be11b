using System.Runtime.InteropServices;

namespace FenriTra
{
	/// <summary>
	/// Notification handler; both arguments are marshalled in as COM interfaces, never as structs.
	/// </summary>
	[TypeIdentifierAttribute("01D90E6B-150B-4458-8F5E-603DB3F2B342", "FenriTra._ILyncClientEvents_OnNotificationReceivedEventHandler")]
	public delegate void _ILyncClientEvents_OnNotificationReceivedEventHandler([In][MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In][MarshalAs(UnmanagedType.Interface)] LyncClientNotificationReceivedEventData _eventData);
}
