/*
 * Defines BaseEvent, the base type for every event key, and the game-wide bus that creates one
 * shared instance on first access. Handlers are stored per exact event type as a combined
 * delegate. Fire passes the same EventData to each handler in registration order and logs when the
 * type has no listeners.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace BeatemUp
{
    public class BaseEvent
    {
    }

    public class EventBus : IEventBus
    {
        private Dictionary<Type, Action<EventData>> listeners = new Dictionary<Type, Action<EventData>>();

        private static IEventBus instance;
        public static IEventBus Instance
        {
            get
            {
                if (instance == null)
                {
                    Debug.Log("Wywołano fire" + Time.time);
                    instance = new EventBus();
                }
                return instance;
            }
        }

        public void Register<T>(Action<EventData> action) where T : BaseEvent
        {
            if (listeners.ContainsKey(typeof(T)))
            {
                listeners[typeof(T)] += action;
            }
            else
            {
                listeners.Add(typeof(T), action);
            }
        }

        /// <summary>
        /// The type is unconstrained here, but Register only accepts BaseEvent types, so any other
        /// type finds nothing. Removing a handler that was never added leaves the others unchanged.
        /// </summary>
        public void Unsubscribe<T>(Action<EventData> callback)
        {
            var type = typeof(T);
            if (listeners.TryGetValue(type, out Action<EventData> item))
            {
                listeners[type] -= callback;
                if (listeners[type] == null)
                {
                    listeners.Remove(type);
                }
            }
        }

        public void Fire<T>(EventData gameEvent) where T : BaseEvent
        {
            if (listeners.ContainsKey(typeof(T)))
            {
                // With a multicast delegate, a handler that throws stops the remaining handlers
                // for that event.
                listeners[typeof(T)]?.Invoke(gameEvent);
            }
            else
            {
                Debug.Log($"-->EventBus nie ma słuchaczy dla {typeof(T)}");
            }
        }
    }
}
