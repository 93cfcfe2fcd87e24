/*
 * Drag mode flags, where Default ORs Move and Copy into 3.
 */
namespace CalleVex.Common.Util
{
    public enum DragMode
    {
        NotAvailable = 0,
        Move = 1,
        Copy = 2,
        Default = Move | Copy
    } ;
}
