/*
 * Defines the CameraEvent base for camera events and a camera event bus that creates one shared
 * instance the first time it is accessed. The bus maps each event type to a combined delegate of
 * handlers. Register adds a handler under a BaseEvent subclass. Fire looks up that exact type and
 * passes the same EventData to each handler. Unsubscribe removes a handler and drops the key once
 * no handlers remain.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace BeatemUp
{
    public class CameraEvent : BaseEvent
    {
    }

    public class EventBusCamera : IEventBus
    {
        /// <summary>
        /// Keys are the exact generic type argument, so firing a subclass never reaches handlers
        /// registered for its base type.
        /// </summary>
        private Dictionary<Type, Action<EventData>> listeners = new Dictionary<Type, Action<EventData>>();

        private static IEventBus instance;
        public static IEventBus Instance
        {
            get
            {
                if (instance == null)
                {
                    Debug.Log("Wywołano fire" + Time.time);
                    instance = new EventBusCamera();
                }
                return instance;
            }
        }

        /// <summary>
        /// Registering the same delegate twice adds it twice, and Fire then calls it twice.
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
                listeners[type] -= callback;
                if (listeners[type] == null)
                {
                    listeners.Remove(type);
                }
            }
        }

        public void Fire<T>(EventData gameEvent) where T : BaseEvent
        {
            Debug.Log("CameraEventBus wysłano");

            if (listeners.ContainsKey(typeof(T)))
            {
                listeners[typeof(T)]?.Invoke(gameEvent);
            }
            else
            {
                Debug.Log($"-->CameraEventBus nie ma słuchaczy dla {typeof(T)}");
            }
        }
    }
}
