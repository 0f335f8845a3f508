/*
 * A separate UI event bus with its own lazily created instance and listener table. Handlers
 * registered here never receive events fired on the game or camera bus, and the reverse also
 * holds. Fire logs each send before invoking the handlers.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace BeatemUp
{
    public class EventBusUI : IEventBus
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
                    instance = new EventBusUI();
                }
                return instance;
            }
        }

        /// <summary>
        /// Calls should be balanced with Unsubscribe, as PlayerDialog2Handler does in OnEnable and
        /// OnDisable; otherwise the bus keeps references to handlers of disabled objects.
        /// </summary>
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

        public void Unsubscribe<T>(Action<EventData> callback)
        {
            var type = typeof(T);
            if (listeners.TryGetValue(type, out Action<EventData> item))
            {
                // Removing the last handler makes the delegate null, which deletes the entry, so
                // later Fire calls log that there are no listeners.
                listeners[type] -= callback;
                if (listeners[type] == null)
                {
                    listeners.Remove(type);
                }
            }
        }

        public void Fire<T>(EventData gameEvent) where T : BaseEvent
        {
            Debug.Log("UIEventBus wysłano");
            if (listeners.ContainsKey(typeof(T)))
            {
                listeners[typeof(T)]?.Invoke(gameEvent);
            }
            else
            {
                Debug.Log($"-->UIEventBus nie ma słuchaczy dla {typeof(T)}");
            }
        }
    }
}
