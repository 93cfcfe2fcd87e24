namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// Whether a user is signed in.
    /// </summary>
    public enum AStoreUserLoginState
    {
        Login,
        Logout,
        // No login result yet.
        NA = Logout + 1
    }
}
