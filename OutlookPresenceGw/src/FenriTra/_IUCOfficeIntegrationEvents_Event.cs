using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace FenriTra
{
	//
	// Summary:
	//     _IUCOfficeIntegrationEvents event interface.
	[Guid("01D90E6B-150B-4458-8F5E-603DB3F2B342")]
	[ComEventInterface(typeof(_IUCOfficeIntegrationEvents), typeof(_IUCOfficeIntegrationEvents))]
	[ComImport]
	public interface _IUCOfficeIntegrationEvents_Event
	{
		//
		// Summary:
		//     Client application notifies Unified Communications Client API to quit from process.
		event _IUCOfficeIntegrationEvents_OnShuttingDownEventHandler OnShuttingDown;
	}
}
