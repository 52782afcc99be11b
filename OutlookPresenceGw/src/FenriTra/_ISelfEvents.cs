using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriTra
{
	/// <summary>
	/// Dispatch interface: calls go by DispId, so the numbers 1700 and 1701 must match the
	/// server's, while names and member order do not matter.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("06437ABB-C419-4B11-A474-1A2B02FBD646")]
	public interface _ISelfEvents
	{
		//
		// Summary:
		//     Microsoft.Lync.Model.Extensibility.ISelf.OnPhonesChanged() event handler.
		//
		// Parameters:
		//   _eventSource:
		//     Event source.
		//
		//   _eventData:
		//     Event data.
		[DispId(1700)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnPhonesChanged([In][MarshalAs(UnmanagedType.Interface)] Self _eventSource, [In][MarshalAs(UnmanagedType.Interface)] PhonesChangedEventData _eventData);

		//
		// Summary:
		//     Microsoft.Lync.Model.Extensibility.ISelf.OnResiliencyModeChanged() event handler.
		//
		// Parameters:
		//   _eventSource:
		//     Event source.
		//
		//   _eventData:
		//     Event data.
		[DispId(1701)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnResiliencyModeChanged([In][MarshalAs(UnmanagedType.Interface)] Self _eventSource, [In][MarshalAs(UnmanagedType.Interface)] ResiliencyModeChangedEventData _eventData);
	}
}
