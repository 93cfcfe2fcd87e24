/*
 * Exposes the main UI's player control through one read-only property.
 */
using Kies.Interface.MainUI;

namespace Kies.Interface.Framework
{
    public interface IPlayerControlFramework
    {
        IPlayerControl Player { get; }
    }
}
