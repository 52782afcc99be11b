using System.Runtime.InteropServices;

namespace FenriTra
{
	//
	// Summary:
	//     _IUCOfficeIntegrationEvents.OnShuttingDownEventHandler delegate.
	public delegate void _IUCOfficeIntegrationEvents_OnShuttingDownEventHandler();
}
