namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Marks a provider that syncs groups beside its items (contact groups, calendar and task
    /// groups); the *WithGroup providers carry them.
    /// </summary>
    public interface IGroupProvider
    {
    }

    public interface IContactGroupProvider
    {
    }

    public interface IScheduleGroupProvider
    {
    }
}
