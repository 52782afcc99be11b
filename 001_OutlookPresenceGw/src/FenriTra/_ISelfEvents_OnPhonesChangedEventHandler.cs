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
	[TypeIdentifierAttribute("01D90E6B-150B-4458-8F5E-603DB3F2B342", "FenriTra._ISelfEvents_OnPhonesChangedEventHandler")]
	public delegate void _ISelfEvents_OnPhonesChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] Self _eventSource, [In][MarshalAs(UnmanagedType.Interface)] PhonesChangedEventData _eventData);
}
