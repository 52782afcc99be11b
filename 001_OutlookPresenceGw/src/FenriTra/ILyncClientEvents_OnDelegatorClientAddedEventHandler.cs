using System.Runtime.InteropServices;

namespace FenriTra
{
	/// <summary>
	/// Raised when a delegator client is added; the identity string must match the embedded type
	/// name.
	/// </summary>
	[TypeIdentifierAttribute("01D90E6B-150B-4458-8F5E-603DB3F2B342", "FenriTra._ILyncClientEvents_OnDelegatorClientAddedEventHandler")]
	public delegate void _ILyncClientEvents_OnDelegatorClientAddedEventHandler([In][MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In][MarshalAs(UnmanagedType.Interface)] DelegatorClientCollectionEventData _eventData);
}
