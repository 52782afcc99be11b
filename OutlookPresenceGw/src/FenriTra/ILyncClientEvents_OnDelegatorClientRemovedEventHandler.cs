/*
 * Handler receiving the LyncClient source and DelegatorClientCollectionEventData, both marshaled
 * in as COM interfaces.
 */
using System.Runtime.InteropServices;

namespace FenriTra
{
	public delegate void _ILyncClientEvents_OnDelegatorClientRemovedEventHandler([In][MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In][MarshalAs(UnmanagedType.Interface)] DelegatorClientCollectionEventData _eventData);
}
