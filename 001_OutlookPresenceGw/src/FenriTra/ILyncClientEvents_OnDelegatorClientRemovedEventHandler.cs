using System.Runtime.InteropServices;

namespace FenriTra
{
	/// <summary>
	/// Raised when a delegator client is removed; the scope and name pair must stay unchanged.
	/// </summary>
	[TypeIdentifierAttribute("01D90E6B-150B-4458-8F5E-603DB3F2B342", "FenriTra._ILyncClientEvents_OnDelegatorClientRemovedEventHandler")]
	public delegate void _ILyncClientEvents_OnDelegatorClientRemovedEventHandler([In][MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In][MarshalAs(UnmanagedType.Interface)] DelegatorClientCollectionEventData _eventData);
}
