/*
 * Lists three file access kinds, numbered 0 to 2 in declaration order.
 */
namespace Kies.Interface.Util
{
	public enum eFileAccess
	{
		Read,
		Write,
		PathDiscovery
	}
}
