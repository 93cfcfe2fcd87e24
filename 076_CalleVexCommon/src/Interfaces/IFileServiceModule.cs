/*
 * A module that registers a WPF Visual as its event window.
 */
using System.Windows.Media;

namespace CalleVex.Common.Interfaces
{
    public interface IFileServiceModule
    {
        void RegisterEventWindow(Visual visual);
    }
}
