namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// Kind of application package being handled.
    /// </summary>
    public enum AStoreApplType
    {
        Native_App,
        Native_Widget,
        Java_App,
        Agent_App,
        // The store's own native apps, and web widgets.
        Native_AQuavilorApps = Native_App,
        Web_Widget = Agent_App + 1
    }
}
