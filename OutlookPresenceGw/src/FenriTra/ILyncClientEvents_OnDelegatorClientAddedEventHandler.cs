using System.Runtime.InteropServices;

namespace FenriTra
{
	/// <summary>
	/// Raised when a delegator client is added.
	/// </summary>
	public delegate void _ILyncClientEvents_OnDelegatorClientAddedEventHandler([In][MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In][MarshalAs(UnmanagedType.Interface)] DelegatorClientCollectionEventData _eventData);
}
