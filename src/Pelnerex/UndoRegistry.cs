/*
 * Listens to the AttributeChanged event of each registered attribute store and re-raises every
 * change through its own RegistreeAttributeChanged event, so one subscriber can follow many
 * stores.
 */
using System.Collections.Generic;

using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public class UndoRegistry
    {
        private Dictionary<IAttributeStore, AttributeChangedEvent> registry = new Dictionary<IAttributeStore,AttributeChangedEvent>();

        public UndoRegistry()
        {
        }

        public void RegisterForUndo(IAttributeStore attStore)
        {
            if (!this.registry.ContainsKey(attStore))
            {
                // The delegate is kept in the registry so that UnregisterForUndo detaches exactly
                // the handler added here; registering the same store twice does nothing.
                AttributeChangedEvent e = new AttributeChangedEvent(this.registree_AttributeChanged);
                attStore.AttributeChanged += e;

                this.registry.Add(attStore, e);
            }
        }
        public void UnregisterForUndo(IAttributeStore attStore)
        {
            if (this.registry.ContainsKey(attStore))
            {
                attStore.AttributeChanged -= this.registry[attStore];
                this.registry.Remove(attStore);
            }
        }

        public event AttributeChangedEvent RegistreeAttributeChanged;
        private void registree_AttributeChanged(IAttributeStore attributeStore, IAttribute att, bool isDeviceUpdate)
        {
            // With no subscribers, the change is dropped.
            if(RegistreeAttributeChanged != null) RegistreeAttributeChanged(attributeStore, att, isDeviceUpdate);
        }
    }
}
