/*
 * Event that carries one on/off flag named active.
 */
namespace BeatemUp
{
    public class UIKeysEvent : BaseEvent
    {
        public bool active;
    }
}
