/*
 * Signature for handlers that receive a source object and QueuerEventArgs.
 */
namespace CalriVio.Server.Utils {
	public delegate void QueuerEventHandler(object source, QueuerEventArgs args);

}
