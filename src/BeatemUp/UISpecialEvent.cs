/*
 * Adds no fields; only its type sets it apart from UIEvent.
 */
namespace BeatemUp
{
    public class UISpecialEvent : UIEvent
    {
    }
}
