using System.Runtime.InteropServices;

namespace FenriTra
{
	/// <summary>
	/// Type-equivalence identity: the scope and full name must match the embedded interop type
	/// exactly.
	/// </summary>
	[TypeIdentifierAttribute("01D90E6B-150B-4458-8F5E-603DB3F2B342", "FenriTra._ILyncClientEvents_OnCredentialRequestedEventHandler")]
	public delegate void _ILyncClientEvents_OnCredentialRequestedEventHandler([In][MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In][MarshalAs(UnmanagedType.Interface)] CredentialRequestedEventData _eventData);
}
