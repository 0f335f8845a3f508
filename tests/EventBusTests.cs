/*
 * Tests the game's event buses directly in the test process. One test registers a single delegate
 * twice, so firing calls it twice. Each Unsubscribe then removes one registration, and firing
 * after the second one reaches no listener. The other test checks that listeners registered on
 * EventBusUI run in registration order and that EventBusCamera and EventBus never call them.
 */
using System.Collections.Generic;
using System.IO;
using BeatemUp;
using UnityEngine;
using Xunit;

// The game keeps its singletons (GameController.Instance, the buses) in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeatemUp.Tests
{
    public class EventBusTests
    {
        /// <summary>
        /// An event type of this test class only, so listeners that other tests or the game
        /// register can't react to these fires.
        /// </summary>
        class PingEvent : BaseEvent { }

        [Fact]
        public void ListenerRegisteredTwiceRunsTwiceAndTheLastUnsubscribeRemovesTheType()
        {
            var calls = new List<object>();
            System.Action<EventData> listener = e => calls.Add(e.data);
            EventBus.Instance.Register<PingEvent>(listener);
            EventBus.Instance.Register<PingEvent>(listener);

            EventBus.Instance.Fire<PingEvent>(new EventData("ping"));
            Assert.Equal(new object[] { "ping", "ping" }, calls);

            // The output is swapped for a StringWriter around the unsubscribes and the last fire,
            // so the bus's printed message can be read, and then restored at once.
            var output = new StringWriter();
            var screen = EngineHost.Out;
            EngineHost.Out = output;
            EventBus.Instance.Unsubscribe<PingEvent>(listener);
            EventBus.Instance.Unsubscribe<PingEvent>(listener);
            EventBus.Instance.Fire<PingEvent>(new EventData("again"));
            EngineHost.Out = screen;

            Assert.Equal(2, calls.Count);
            // With both registrations gone, the bus prints a line containing this text when the
            // event is fired again.
            Assert.Contains("nie ma słuchaczy", output.ToString());
        }

        [Fact]
        public void BusesAreKeptApartAndCallListenersInRegistrationOrder()
        {
            var calls = new List<string>();
            EventBusUI.Instance.Register<PingEvent>(e => calls.Add("ui first"));
            EventBusUI.Instance.Register<PingEvent>(e => calls.Add("ui second"));
            EventBusCamera.Instance.Register<PingEvent>(e => calls.Add("camera"));

            EventBusUI.Instance.Fire<PingEvent>(new EventData(null));
            // Firing the same type on the main bus must not reach the UI listeners, and the camera
            // listener is never fired at all, so calls keeps just the two UI entries.
            EventBus.Instance.Fire<PingEvent>(new EventData(null));

            Assert.Equal(new[] { "ui first", "ui second" }, calls);
        }
    }
}
