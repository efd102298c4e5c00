/*
 * Tests subscribe handlers through the event provider that the runtime would build for a TSWapper
 * object, wired to a TSWapperEventSource. They fire events by calling every sink the source holds,
 * then check what the handlers recorded and which sinks stay advised. xUnit makes a new instance
 * for each test, so each test starts with a fresh source and provider.
 */
namespace LorriFen.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Xunit;

    public class EventProviderTests
    {
        private readonly TSWapperEventSource m_Server = new TSWapperEventSource();
        private readonly _ITSWapperEvents_Event m_Events;

        public EventProviderTests()
        {
            // As the runtime does for a TSWapper object: the provider that the event interface names.
            Type provider = typeof(_ITSWapperEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
            // The provider gets the source as its connection point container and looks up the
            // event interface there when handlers are added.
            m_Events = (_ITSWapperEvents_Event)Activator.CreateInstance(provider, m_Server);
        }

        private void Raise(Action<_ITSWapperEvents> raise)
        {
            // Sinks is read live from the dictionary, so a raise callback must not add or remove
            // handlers while this loop runs.
            foreach (_ITSWapperEvents sink in m_Server.Sinks)
            {
                raise(sink);
            }
        }

        [Fact]
        public void EachHandlerGetsOnlyItsOwnEventOnce()
        {
            var got = new List<string>();
            m_Events.OnTextMessageEvent += (server, mode, to, from, name, message) => got.Add($"text {server} {mode} {to} {from} {name} {message}");
            m_Events.OnClientPokeEvent += (server, from, name, message) => got.Add($"poke {server} {from} {name} {message}");
            m_Events.OnServerDisconnected += server => got.Add($"disconnected {server}");

            Raise(sink =>
            {
                sink.OnTextMessageEvent(1, 2, 3, 4, "ann", "hi");
                sink.OnClientPokeEvent(5, 6, "bob", "hey");
                sink.OnServerDisconnected(7);
            });

            // Sorting makes the check independent of the order the sinks come back in.
            got.Sort();
            Assert.Equal(new[] { "disconnected 7", "poke 5 6 bob hey", "text 1 2 3 4 ann hi" }, got);
        }

        [Fact]
        public void RemovedHandlerIsUnadvisedWhileTheOtherStillGetsEvents()
        {
            int first = 0, second = 0;
            _ITSWapperEvents_OnTSConnectionLostEventHandler a = () => first++, b = () => second++;
            // Removing a handler that was never added must not throw or change the source.
            m_Events.OnTSConnectionLost -= a; // nothing subscribed yet: nothing to remove

            m_Events.OnTSConnectionLost += a;
            m_Events.OnTSConnectionLost += b;
            Raise(sink => sink.OnTSConnectionLost());
            m_Events.OnTSConnectionLost -= a;
            Raise(sink => sink.OnTSConnectionLost());

            // Adding two handlers gave two sinks, and removing a leaves only b's sink. So a counts
            // the first raise only (1), while b counts both (2).
            Assert.Single(m_Server.Sinks);
            Assert.Equal((1, 2), (first, second));
        }

        [Fact]
        public void DisposeUnadvisesEverySink()
        {
            m_Events.OnConnectedToClient += (success, error, message) => { };
            m_Events.OnClientMoveEvent += (server, client, oldChannel, newChannel, name, message) => { };

            ((IDisposable)m_Events).Dispose();

            // Dispose on the provider should unadvise both remaining sinks.
            Assert.Empty(m_Server.Sinks);
        }
    }
}
