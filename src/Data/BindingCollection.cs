/*
 * Connects one owner's data bindings to an attribute store. The constructor subscribes to the
 * store's change and multi-value events. Each event pushes the attribute's value to every binding
 * that resolves to that attribute. The push runs on the owner control's thread: it is posted with
 * BeginInvoke when the event arrives from another thread, and runs inline otherwise. The bindings
 * themselves carry changes back from the control to the store.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Data
{
    /// <summary>
    /// The bindings of one owner (a view or a control) to the attributes of one store. A change of
    /// a bound attribute is shown on its observer, on the owner's thread.
    /// </summary>
    public class BindingCollection
    {
        private IAttributeStore attributeStore;
        private object owner;
        private List<IDataBinding> bindings = new List<IDataBinding>();

        public BindingCollection(IAttributeStore attributeStore, object owner)
        {
            this.attributeStore = attributeStore;
            this.owner = owner;
            attributeStore.AttributeChanged += new AttributeChangedEvent(attributeStore_AttributeChanged);
            attributeStore.AttributeMultiValueChanged += new AttributeMultiValueChangedEvent(attributeStore_AttributeMultiValueChanged);
        }

        public IAttributeStore AttributeStore
        {
            get { return attributeStore; }
        }

        public object Owner
        {
            get { return owner; }
        }

        public IDataBinding AddBinding(object observer, string propertyName, string propertyUpdateEventName, string attributeName)
        {
            return AddBinding(new DataBinding(observer, propertyName, propertyUpdateEventName, string.Empty, this, attributeName));
        }

        /// <summary>
        /// Adds the binding and shows the attribute's current value on its observer.
        /// </summary>
        public IDataBinding AddBinding(IDataBinding binding)
        {
            bindings.Add(binding);
            // Forced, so the observer shows the current value at once even while the attribute
            // delays control updates; a binding whose attribute does not exist yet shows nothing.
            if (binding.Attribute != null)
                binding.SetObserverValue(binding.Attribute.Value, true);
            return binding;
        }

        public void RemoveBinding(IDataBinding binding)
        {
            binding.Destroy();
            bindings.Remove(binding);
        }

        public void RemoveAllBindings()
        {
            // Destroy detaches each binding from its control events before the list is emptied.
            foreach (IDataBinding binding in bindings)
                binding.Destroy();
            bindings.Clear();
        }

        private void attributeStore_AttributeChanged(IAttributeStore store, IAttribute att, bool isDeviceUpdate)
        {
            OnOwnerThread(delegate
            {
                // Loops over a copy, so a binding added or removed while observers update does not
                // break the loop. Attribute is looked up by name each time, so the comparison
                // follows whichever attribute holds that name now.
                foreach (IDataBinding binding in bindings.ToArray())
                {
                    if (binding.Attribute == att)
                        binding.SetObserverValue(att.Value, false);
                }
            });
        }

        private void attributeStore_AttributeMultiValueChanged(IAttributeStore store, IAttribute att, bool hasMultiValue)
        {
            OnOwnerThread(delegate
            {
                foreach (IDataBinding binding in bindings.ToArray())
                {
                    if (binding.Attribute == att)
                        binding.SetObserverValue(att.Value, true);
                }
            });
        }

        private void OnOwnerThread(MethodInvoker work)
        {
            Control control = owner as Control;
            // Without a handle there is no window to post to, so the work runs on the calling
            // thread; an owner that is not a control runs it inline too.
            if (control != null && control.IsHandleCreated && control.InvokeRequired)
            {
                try
                {
                    // Posted rather than sent, so the store's caller does not wait for the control
                    // to update.
                    control.BeginInvoke(work);
                }
                catch (InvalidOperationException)
                {
                    // The window was destroyed meanwhile: there is nothing left to show the change on.
                }
            }
            else
                work();
        }
    }
}
