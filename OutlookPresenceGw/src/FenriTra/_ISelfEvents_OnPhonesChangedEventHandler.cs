using System.Runtime.InteropServices;

namespace FenriTra
{
	//
	// Summary:
	//     Microsoft.Lync.Model.Extensibility._ISelfEvents.OnPhonesChangedEventHandler
	//     delegate.
	//
	// Parameters:
	//   _eventSource:
	//     Event source.
	//
	//   _eventData:
	//     Event data.
	public delegate void _ISelfEvents_OnPhonesChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] Self _eventSource, [In][MarshalAs(UnmanagedType.Interface)] PhonesChangedEventData _eventData);
}
