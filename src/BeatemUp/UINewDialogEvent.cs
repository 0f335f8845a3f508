/*
 * Adds a wait value plus its own DialogId, hiding UIEvent's field.
 */
namespace BeatemUp
{
    public class UINewDialogEvent : UIEvent
    {
        public int DialogId;
        public float WaitBeforeFireDialog;
    }
}
