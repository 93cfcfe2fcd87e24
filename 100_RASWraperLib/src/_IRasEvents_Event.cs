// The event interface of the RAS wrapper's COM server: it ties the _IRasEvents source interface to
// _IRasEvents_EventProvider, whose add_/remove_ methods it declares.
namespace RASWraperLib;

using System.Runtime.InteropServices;

/// <summary>
/// Interface _IRasEvents_Event
/// </summary>
[ComEventInterface(typeof(_IRasEvents), typeof(_IRasEvents_EventProvider))]
[ComVisible(false)]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public interface _IRasEvents_Event
{
	void add_RasError(_IRasEvents_RasErrorEventHandler handler);

	void remove_RasError(_IRasEvents_RasErrorEventHandler handler);

	void add_RasState(_IRasEvents_RasStateEventHandler handler);

	void remove_RasState(_IRasEvents_RasStateEventHandler handler);
}
