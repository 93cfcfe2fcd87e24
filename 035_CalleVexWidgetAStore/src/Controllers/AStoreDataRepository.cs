namespace CalleVex.Widget.AStore.Controllers
{
    // WebSever vs LocalDB 
    public enum AStoreDataRepository
    {
        /// <summary>
        /// Source the store data is read from.
        /// </summary>
        WebServer,
        LocalDB
    }
}
