using System.Runtime.InteropServices;

namespace FenriTra
{
	//
	// Summary:
	//     _IUCOfficeIntegrationEvents.OnShuttingDownEventHandler delegate.
	[TypeIdentifierAttribute("01D90E6B-150B-4458-8F5E-603DB3F2B342", "FenriTra._IUCOfficeIntegrationEvents_OnShuttingDownEventHandler")]
	public delegate void _IUCOfficeIntegrationEvents_OnShuttingDownEventHandler();
}
