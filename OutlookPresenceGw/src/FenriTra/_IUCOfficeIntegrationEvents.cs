using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriTra
{
	/// <summary>
	/// Dispatch interface whose single event is identified by DispId 50; changing that number stops
	/// the shutdown call from reaching this handler.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("8C9B6953-33CC-4A04-9DA4-F71AE79DA0C0")]
	public interface _IUCOfficeIntegrationEvents
	{
		//
		// Summary:
		//     Client application notifies Unified Communications Client API to quit from process.
		[DispId(50)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnShuttingDown();
	}
}
