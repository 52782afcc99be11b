/*
 * Unlike the other handlers here, this one takes a Client source, plus
 * ClientStateChangedEventData, as COM interfaces.
 */
using System.Runtime.InteropServices;

namespace FenriTra
{
	public delegate void _ILyncClientEvents_OnStateChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] Client _eventSource, [In][MarshalAs(UnmanagedType.Interface)] ClientStateChangedEventData _eventData);
}
