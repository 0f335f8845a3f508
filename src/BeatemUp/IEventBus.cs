using System;

namespace BeatemUp
{
    /// <summary>
    /// The buses' common face: listeners by event type, fired with an EventData envelope.
    /// </summary>
    public interface IEventBus
    {
        void Register<T>(Action<EventData> action) where T : BaseEvent;
        void Unsubscribe<T>(Action<EventData> callback);
        void Fire<T>(EventData gameEvent) where T : BaseEvent;
    }
}
