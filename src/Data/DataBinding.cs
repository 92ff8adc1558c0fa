/*
 * Links one property of an observer to one attribute by reflection, in both directions.
 * SetObserverValue writes the attribute's value into the property, converted to the property's
 * type. UpdateSubject reads the property back into the store when the hooked update event fires.
 * The updatingObserver flag stops the event raised by the property setter from writing the same
 * value straight back. Up to three events are hooked, for the update, begin and end of an edit,
 * and Destroy removes whichever were found. The attribute is looked up by name on every use, so a
 * binding can outlive its attribute or pick up a new one with the same name.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Dratavia.BRABEVIO.Data
{
    /// <summary>
    /// Binds a property of an observer (a control) to one attribute: the property shows the
    /// attribute's value, and the named event of the observer (or of another event source)
    /// writes the property back into the attribute.
    /// </summary>
    public class DataBinding : IDataBinding
    {
        private object observer;
        private string propertyName;
        private string showMultiValuesPropertyName;
        private BindingCollection bindingCollection;
        private string attributeName;
        private object eventSource;
        /// <summary>
        /// Indexed by slot: 0 update, 1 begin, 2 end. A null entry means that event was not asked
        /// for or not found.
        /// </summary>
        private EventInfo[] events = new EventInfo[3];
        private Delegate[] handlers = new Delegate[3];
        /// <summary>
        /// True only while SetObserverValue is setting properties.
        /// </summary>
        private bool updatingObserver;

        /// <summary>
        /// The observer is its own event source, and no begin or end events are hooked.
        /// </summary>
        public DataBinding(object observer, string propertyName, string propertyUpdateEventName,
            string showMultiValuesPropertyName, BindingCollection bindingCollection, string attributeName)
            : this(observer, propertyName, observer, propertyUpdateEventName, null, null, showMultiValuesPropertyName, bindingCollection, attributeName)
        {
        }

        /// <summary>
        /// Listens to another object's event, for a property whose change is reported elsewhere.
        /// </summary>
        public DataBinding(object observer, string propertyName, object eventSource, string propertyUpdateEventName,
            string showMultiValuesPropertyName, BindingCollection bindingCollection, string attributeName)
            : this(observer, propertyName, eventSource, propertyUpdateEventName, null, null, showMultiValuesPropertyName, bindingCollection, attributeName)
        {
        }

        public DataBinding(object observer, string propertyName, string propertyUpdateEventName,
            string propertyBeginUpdateEventName, string propertyEndUpdateEventName,
            string showMultiValuesPropertyName, BindingCollection bindingCollection, string attributeName)
            : this(observer, propertyName, observer, propertyUpdateEventName, propertyBeginUpdateEventName, propertyEndUpdateEventName, showMultiValuesPropertyName, bindingCollection, attributeName)
        {
        }

        private DataBinding(object observer, string propertyName, object eventSource, string updateEventName,
            string beginUpdateEventName, string endUpdateEventName,
            string showMultiValuesPropertyName, BindingCollection bindingCollection, string attributeName)
        {
            this.observer = observer;
            this.propertyName = propertyName;
            this.eventSource = eventSource;
            this.showMultiValuesPropertyName = showMultiValuesPropertyName;
            this.bindingCollection = bindingCollection;
            this.attributeName = attributeName;
            Hook(0, updateEventName, "UpdateSubject");
            Hook(1, beginUpdateEventName, "BeginUpdate");
            Hook(2, endUpdateEventName, "EndUpdate");
        }

        /// <summary>
        /// Attaches a handler of whatever delegate type the event has, calling the named method.
        /// </summary>
        private void Hook(int slot, string eventName, string methodName)
        {
            // A missing event name, or a name the source type lacks, leaves the slot empty without
            // an error.
            if (string.IsNullOrEmpty(eventName) || eventSource == null)
                return;
            EventInfo info = eventSource.GetType().GetEvent(eventName);
            if (info == null)
                return;
            // Builds a lambda of the event's exact delegate type whose parameters are ignored,
            // because handler types differ from event to event and AddEventHandler needs a
            // matching delegate.
            ParameterInfo[] invokeParams = info.EventHandlerType.GetMethod("Invoke").GetParameters();
            ParameterExpression[] args = new ParameterExpression[invokeParams.Length];
            for (int i = 0; i < args.Length; i++)
                args[i] = Expression.Parameter(invokeParams[i].ParameterType);
            // GetMethod by name finds public methods only, which is why the three target methods
            // are public.
            Expression call = Expression.Call(Expression.Constant(this), typeof(DataBinding).GetMethod(methodName));
            handlers[slot] = Expression.Lambda(info.EventHandlerType, call, args).Compile();
            events[slot] = info;
            // The event and its handler are stored in the same slot, so Destroy can remove exactly
            // this delegate.
            info.AddEventHandler(eventSource, handlers[slot]);
        }

        public object Observer
        {
            get { return observer; }
        }

        public BindingCollection BindingCollection
        {
            get { return bindingCollection; }
        }

        public virtual IAttribute Attribute
        {
            get { return bindingCollection.AttributeStore[attributeName]; }
        }

        public string AttributeName
        {
            get { return attributeName; }
        }

        /// <summary>
        /// Writes the observer's property into the attribute.
        /// </summary>
        public void UpdateSubject()
        {
            IAttribute att = Attribute;
            // Skipped while the observer is being set from the attribute, and for an attribute no
            // longer in the store.
            if (updatingObserver || att == null)
                return;
            PropertyInfo property = observer.GetType().GetProperty(propertyName);
            // The store converts the property value to the attribute's type and raises the change
            // only if the value differs.
            bindingCollection.AttributeStore.SetValue(att, property.GetValue(observer, null));
        }

        public void BeginUpdate()
        {
            bindingCollection.AttributeStore.BeginValueUpdate(Attribute);
        }

        public void EndUpdate()
        {
            bindingCollection.AttributeStore.EndValueUpdate(Attribute);
        }

        public void Destroy()
        {
            for (int i = 0; i < events.Length; i++)
            {
                if (events[i] != null)
                    events[i].RemoveEventHandler(eventSource, handlers[i]);
                // Cleared, so a second Destroy removes nothing.
                events[i] = null;
            }
        }

        /// <summary>
        /// Shows the value on the observer's property, converted to the property's type.
        /// </summary>
        public void SetObserverValue(IAttributeValue val, bool forceUpdate)
        {
            IAttribute att = Attribute;
            // A non-forced update is dropped while the attribute asks to delay control updates; a
            // missing attribute does not block it.
            if (val == null || (!forceUpdate && att != null && att.DelayControlUpdate))
                return;
            // Set before the setter runs, since the setter may raise the very event that calls
            // UpdateSubject.
            updatingObserver = true;
            try
            {
                PropertyInfo property = observer.GetType().GetProperty(propertyName);
                property.SetValue(observer, ToType(val.PrimitiveValue, property.PropertyType), null);
                if (!string.IsNullOrEmpty(showMultiValuesPropertyName) && att != null)
                    observer.GetType().GetProperty(showMultiValuesPropertyName).SetValue(observer, att.HasMultiValue, null);
            }
            finally
            {
                // Reset even if a setter throws, or the binding would stop writing back for good.
                updatingObserver = false;
            }
        }

        private static object ToType(object value, Type type)
        {
            // Null and values already of the property type pass unchanged.
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return AttributeValue.ToInvariantString(value);
            // Bool goes through the attribute rules, so text such as "1" becomes true, which
            // ChangeType would reject.
            if (type == typeof(bool))
                return AttributeValue.Convert(value, AttributeValueType.Boolean);
            // Other types use ChangeType: for example, an int 5 for a decimal property becomes 5m.
            // A pair of types with no conversion throws.
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
