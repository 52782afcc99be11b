using System;
using System.Runtime.InteropServices;

namespace FenriTra
{
	//
	// Summary:
	//     _ISelfEvents event interface.
	[Guid("086E834C-CD60-45A4-AD34-B67E442E273E")]
	[ComEventInterface(typeof(_ISelfEvents), typeof(_ISelfEvents))]
	[ComImport]
	public interface _ISelfEvents_Event
	{
		//
		// Summary:
		//     Occurs when the Microsoft.Lync.Model.Extensibility.ISelf.Phones property changes.
		event _ISelfEvents_OnPhonesChangedEventHandler OnPhonesChanged;
		//
		// Summary:
		//     Occurs when the Microsoft.Lync.Model.Extensibility.ISelf.Resiliency property
		//     changes.
		event _ISelfEvents_OnResiliencyModeChangedEventHandler OnResiliencyModeChanged;
	}
}
