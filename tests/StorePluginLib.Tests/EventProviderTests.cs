/*
 * Checks that the event interface taken from a connection-point source passes each firing to every
 * added handler in the order they were added. It also checks that removing one handler unadvises
 * only its sink, while the other handler keeps receiving.
 */
using System.Collections.Generic;
using InteropEvents.Tests;
using StorePluginLib;
using Xunit;

namespace StorePluginLib.Tests
{
    public class EventProviderTests
    {
        [Fact]
        public void ContentInfoReachesEachHandlerUntilItIsRemoved()
        {
            // The source checks that the provider asks for the IID of the interface its sinks implement.
            ConnectionPointSource<_IContainerPluginEvents> source = new ConnectionPointSource<_IContainerPluginEvents>();
            _IContainerPluginEvents_Event events = source.Provider<_IContainerPluginEvents_Event>();
            List<string> got = new List<string>();
            // Kept in a variable because removal needs this same delegate instance.
            _IContainerPluginEvents_GetContentInfoCompletedEventHandler first = result => got.Add("first " + result);
            events.GetContentInfoCompleted += first;
            events.GetContentInfoCompleted += result => got.Add("second " + result);

            source.Fire(sink => sink.GetContentInfoCompleted("<info/>"));
            Assert.Equal(new[] { "first <info/>", "second <info/>" }, got);

            events.GetContentInfoCompleted -= first;
            // After removal, only the second handler's sink is still advised.
            Assert.Single(source.Sinks);
            got.Clear();
            source.Fire(sink => sink.GetContentInfoCompleted("<info/>"));
            Assert.Equal(new[] { "second <info/>" }, got);
        }
    }
}
