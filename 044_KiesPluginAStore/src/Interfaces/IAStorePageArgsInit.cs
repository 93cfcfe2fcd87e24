/*
 * Internal contract with a single parameterless ArgsInit method that returns nothing.
 */
namespace Kies.Plugin.AStore.Interfaces {
    internal interface IAStorePageArgsInit {
        void ArgsInit();
    }
}
