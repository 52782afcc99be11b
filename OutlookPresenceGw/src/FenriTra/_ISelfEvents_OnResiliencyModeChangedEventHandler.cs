using System.Runtime.InteropServices;

namespace FenriTra
{
	//
	// Summary:
	//     Microsoft.Lync.Model.Extensibility._ISelfEvents.OnResiliencyModeChangedEventHandler
	//     delegate.
	//
	// Parameters:
	//   _eventSource:
	//     Event source.
	//
	//   _eventData:
	//     Event data.
	public delegate void _ISelfEvents_OnResiliencyModeChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] Self _eventSource, [In][MarshalAs(UnmanagedType.Interface)] ResiliencyModeChangedEventData _eventData);
}
