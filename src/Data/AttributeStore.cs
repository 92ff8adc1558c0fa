/*
 * Holds attributes by unique name, with a dictionary for lookup and a list that keeps insertion
 * order for Count and enumeration. Values change along two paths. SetValue handles changes made in
 * the program: it marks the store dirty and raises AttributeChanged with isDeviceUpdate false.
 * SetDeviceValue takes values the device reports: it also updates the device value, ends the wait
 * for an acknowledgement and leaves IsDirty alone. Both raise the event only when the converted
 * value really differs, except for write-only attributes. Listeners learn of changes, update
 * brackets, queries, multi-value state and removals only through the events.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Data
{
    /// <summary>
    /// Attributes by name, in the order they were added; enumerating the store gives the names.
    /// A change of value (any set of a write-only one) raises AttributeChanged, a value reported
    /// by the device with isDeviceUpdate set.
    /// </summary>
    public class AttributeStore : IAttributeStore
    {
        /// <summary>
        /// Both collections hold the same names; each add and each remove touches both.
        /// </summary>
        private Dictionary<string, IAttribute> attributes = new Dictionary<string, IAttribute>();
        private List<string> names = new List<string>();
        /// <summary>
        /// Set by SetValue and the methods that call it, never by device updates; within the store
        /// nothing clears it, only the IsDirty setter does.
        /// </summary>
        private bool isDirty;

        public event AttributeChangedEvent AttributeChanged;
        public event AttributeBeginUpdateEvent AttributeBeginUpdate;
        public event AttributeEndUpdateEvent AttributeEndUpdate;
        public event AttributeQueriedEvent AttributeQueried;
        public event AttributeMultiValueChangedEvent AttributeMultiValueChanged;
        public event AttributeRemovedEvent AttributeRemoved;

        public IAttribute this[string name]
        {
            get
            {
                IAttribute att;
                // An unknown name gives null rather than an exception, and every method taking a
                // name relies on that to do nothing.
                attributes.TryGetValue(name, out att);
                return att;
            }
        }

        public Int32 Count
        {
            get { return names.Count; }
        }

        public Int32 SerializableCount
        {
            get
            {
                int count = 0;
                // Counts attributes without the DoNotSerialize flag, while Count includes them.
                foreach (IAttribute att in attributes.Values)
                {
                    if (!att.IsFlagSet(AttributeFlag.DoNotSerialize))
                        count++;
                }
                return count;
            }
        }

        public Boolean IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }

        public Boolean AddAttribute(IAttribute att)
        {
            // A duplicate name is refused and the attribute already stored stays.
            if (attributes.ContainsKey(att.Name))
                return false;
            attributes.Add(att.Name, att);
            names.Add(att.Name);
            return true;
        }

        public Boolean AddAttribute(string name, object defaultValue)
        {
            return AddAttribute(name, defaultValue, AttributeFlag.None);
        }

        public Boolean AddAttribute(string name, Object defaultValue, AttributeFlag flags)
        {
            // The default value's type becomes the attribute's type for good; a null default
            // leaves the type open until the first value is set.
            return AddAttribute(new Attribute(name, new AttributeValue(defaultValue), flags));
        }

        public void RemoveAttribute(string name)
        {
            IAttribute att = this[name];
            if (att == null)
                return;
            attributes.Remove(name);
            names.Remove(name);
            if (AttributeRemoved != null) AttributeRemoved(this, att);
        }

        public void RemoveAllAttributes()
        {
            // Works on a copy of the names, since each removal shrinks the list; AttributeRemoved
            // fires once for each attribute.
            foreach (string name in names.ToArray())
                RemoveAttribute(name);
        }

        public void BeginValueUpdate(string name) { BeginValueUpdate(this[name], null); }
        public void BeginValueUpdate(IAttribute att) { BeginValueUpdate(att, null); }
        public void BeginValueUpdate(string name, string linkedAtt) { BeginValueUpdate(this[name], linkedAtt); }

        public void BeginValueUpdate(IAttribute att, string linkedAtt)
        {
            // Only raises the event, and only for a known attribute; the value itself is
            // untouched.
            if (att != null && AttributeBeginUpdate != null) AttributeBeginUpdate(this, att);
        }

        public void EndValueUpdate(string name) { EndValueUpdate(this[name], null); }
        public void EndValueUpdate(IAttribute att) { EndValueUpdate(att, null); }
        public void EndValueUpdate(string name, string linkedAtt) { EndValueUpdate(this[name], linkedAtt); }

        public void EndValueUpdate(IAttribute att, string linkedAtt)
        {
            if (att != null && AttributeEndUpdate != null) AttributeEndUpdate(this, att);
        }

        /// <summary>
        /// Takes a value the device reported: it becomes both the device value and the value.
        /// </summary>
        public void SetDeviceValue(string name, object val)
        {
            IAttribute att = this[name];
            if (att == null)
                return;
            // The report counts as the acknowledgement, whether or not the value changed.
            att.WaitingForAck = false;
            // Updated even when Value already equals the report, so an undo command built
            // afterwards puts back this reported value.
            att.DeviceValue.SetValue(val);
            // Raises the event only on a real change, flagged as a device update so listeners can
            // tell it from a local edit; IsDirty keeps its state.
            if (Change(att, val))
            {
                if (AttributeChanged != null) AttributeChanged(this, att, true);
            }
        }

        public void SetValue(string name, object val) { SetValue(this[name], val, null); }
        public void SetValue(IAttribute att, object val) { SetValue(att, val, null); }
        public void SetValue(string name, Object val, string linkedAtt) { SetValue(this[name], val, linkedAtt); }

        public void SetValue(IAttribute att, object val, string linkedAtt)
        {
            if (att == null)
                return;
            // A null linked name keeps the one stored before.
            if (linkedAtt != null)
                att.LinkedName = linkedAtt;
            // A write-only attribute raises the event on every set, even with an unchanged value,
            // where Change alone would report no change.
            if (Change(att, val) || att.WriteOnly)
            {
                isDirty = true;
                if (AttributeChanged != null) AttributeChanged(this, att, false);
            }
        }

        private static bool Change(IAttribute att, object val)
        {
            // Compares before and after conversion, so a value that converts to the same primitive
            // is no change. Example: an int attribute at 3 set to "3.2" is rounded to 3, Equals(3,
            // 3) holds and no event is raised.
            object old = att.Value.PrimitiveValue;
            att.Value.SetValue(val);
            return !Equals(old, att.Value.PrimitiveValue);
        }

        public void ToggleValue(string name) { ToggleValue(this[name]); }

        public void ToggleValue(IAttribute att)
        {
            // Only a bool value is flipped; going through SetValue marks the store dirty and
            // raises the change.
            if (att != null && att.Value.PrimitiveValue is bool)
                SetValue(att, !(bool)att.Value.PrimitiveValue);
        }

        public object GetValue(string name) { return GetValue(this[name]); }

        public object GetValue(IAttribute att)
        {
            return att == null ? null : att.Value.PrimitiveValue;
        }

        public void QueryValue(string name) { QueryValue(this[name]); }

        public void QueryValue(IAttribute att)
        {
            if (att != null && AttributeQueried != null) AttributeQueried(this, att);
        }

        public void SetMultiValue(string name, bool hasMultiValue) { SetMultiValue(this[name], hasMultiValue); }

        public void SetMultiValue(IAttribute att, bool hasMultiValue)
        {
            if (att == null)
                return;
            att.HasMultiValue = hasMultiValue;
            if (AttributeMultiValueChanged != null) AttributeMultiValueChanged(this, att, hasMultiValue);
        }

        public void ResetAckWait()
        {
            foreach (IAttribute att in attributes.Values)
                att.WaitingForAck = false;
        }

        public void CopyFrom(IAttributeStore copySrc)
        {
            CopyFrom(copySrc, null);
        }

        /// <summary>
        /// Takes the values of the attributes both stores hold.
        /// </summary>
        public void CopyFrom(IAttributeStore copySrc, Predicate<string> ignoreCondition)
        {
            foreach (string name in copySrc)
            {
                // Names this store lacks are skipped, so nothing is added. Each copy goes through
                // SetValue, so it is converted to this store's types, counts as a local change and
                // raises AttributeChanged when the value differs.
                if (attributes.ContainsKey(name) && (ignoreCondition == null || !ignoreCondition(name)))
                    SetValue(name, copySrc.GetValue(name));
            }
        }

        public Boolean Exists(string name)
        {
            return attributes.ContainsKey(name);
        }

        public bool Hidden(string name)
        {
            IAttribute att = this[name];
            // An unknown name counts as not hidden, so Visible returns true for it.
            return att != null && att.Hidden;
        }

        public bool Visible(string name)
        {
            return !Hidden(name);
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates a snapshot of the names in insertion order, so attributes can be removed
            // while enumerating.
            return names.ToArray().GetEnumerator();
        }
    }
}
