using System.Runtime.InteropServices;

namespace FenriTra
{
	/// <summary>
	/// Unlike the other client handlers, the event source here is typed as Client, not LyncClient.
	/// </summary>
	[TypeIdentifierAttribute("01D90E6B-150B-4458-8F5E-603DB3F2B342", "FenriTra._ILyncClientEvents_OnStateChangedEventHandler")]
	public delegate void _ILyncClientEvents_OnStateChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] Client _eventSource, [In][MarshalAs(UnmanagedType.Interface)] ClientStateChangedEventData _eventData);
}
