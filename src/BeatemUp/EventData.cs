/*
 * Envelope passed to every bus handler; handlers cast data back to the payload class they expect.
 */
namespace BeatemUp
{
    public class EventData 
    {
        public string eventName;
        public object data;
        public int counter;
        public int indeks;
        public bool enemy = false;
        public EventData(object data)
        {
            this.data = data;

        }

    }
}
