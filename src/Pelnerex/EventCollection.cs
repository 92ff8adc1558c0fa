using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The events of a device chain in the order they were added.
    /// </summary>
    public class EventCollection : List<SerendipityEvent>
    {
        public void RemoveEvent(string name)
        {
            RemoveAll(delegate(SerendipityEvent evt) { return evt.Name == name; });
        }
    }
}
