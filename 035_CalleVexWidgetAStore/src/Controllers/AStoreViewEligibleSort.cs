/*
 * Five sort orders; Bestselling is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreViewEligibleSort
    {
        Bestselling, 
        Alphabetical, 
        Price, 
        MostRecent, 
        Rating
    }
}
