/*
 * Callback signature for credential requests, passing the source client and its request data.
 */
using System.Runtime.InteropServices;

namespace FenriTra
{
	/// <summary>
	/// Both arguments arrive inbound as COM interface pointers.
	/// </summary>
	public delegate void _ILyncClientEvents_OnCredentialRequestedEventHandler([In][MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In][MarshalAs(UnmanagedType.Interface)] CredentialRequestedEventData _eventData);
}
