/*
 * Restores a T and returns a memento, with once and private flags.
 */
namespace Kies.Plugin.StoreLib.Navigation
{
    public interface IMemento<T>
    {
        IMemento<T> Restore(T target);
        bool IsOnce { get; set; }
        bool IsPrivate { get; set; }

        void Close();
        void Pause();
        void Resume();
    }
}
