/*
 * Three channel names, ODC, OSP and Seller, valued 0 to 2.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreOtherChannel
    {
        ODC,
        OSP,
        Seller
    }
}
