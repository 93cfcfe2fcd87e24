/*
 * Module lifecycle: Initialize, then DeInitialize, with an overload taking a connection-close
 * flag.
 */
namespace CalleVex.Common.Interfaces
{
    public interface IModule
    {
        void Initialize();

        void DeInitialize();

        void DeInitialize(bool bConnectionClose);
    }
}
