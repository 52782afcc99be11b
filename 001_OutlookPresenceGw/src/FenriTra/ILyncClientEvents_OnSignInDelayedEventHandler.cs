using System.Runtime.InteropServices;

namespace FenriTra
{
	/// <summary>
	/// Sign-in delayed handler; the source is LyncClient and the data is SignInDelayedEventData.
	/// </summary>
	[TypeIdentifierAttribute("01D90E6B-150B-4458-8F5E-603DB3F2B342", "FenriTra._ILyncClientEvents_OnSignInDelayedEventHandler")]
	public delegate void _ILyncClientEvents_OnSignInDelayedEventHandler([In][MarshalAs(UnmanagedType.Interface)] LyncClient _eventSource, [In][MarshalAs(UnmanagedType.Interface)] SignInDelayedEventData _eventData);
}
