/*
 * Declares a parameterless delegate type and a text-receiving observer interface.
 */
using System;

namespace CalleVex.Common.Util
{
    public delegate void RegistryEventHandler();

    public interface IObserver
    {
        void Notify(string text);
    }
}
