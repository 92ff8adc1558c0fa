/*
 * Declares an enumerable store of IAttribute objects, indexed by name, with events for changes,
 * update begin and end, queries, multi-value state and removal. Most operations come in pairs that
 * take either an attribute name or the IAttribute itself, and several also take a linkedAtt name.
 * Count and SerializableCount are separate counts, and callers can set IsDirty as well as read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Data
{
    public interface IAttributeStore : IEnumerable
    {
        event AttributeChangedEvent AttributeChanged;
		event AttributeBeginUpdateEvent AttributeBeginUpdate;
		event AttributeEndUpdateEvent AttributeEndUpdate;
        event AttributeQueriedEvent AttributeQueried;
        event AttributeMultiValueChangedEvent AttributeMultiValueChanged;
		event AttributeRemovedEvent AttributeRemoved;

        IAttribute this[string name] { get; }
        Int32 Count { get; }
        Int32 SerializableCount { get; }
        Boolean IsDirty { get; set; }

		Boolean AddAttribute(IAttribute att);
		Boolean AddAttribute(string name, object defaultValue);
        /// <summary>
        /// Only this AddAttribute overload takes AttributeFlag values; the others take an
        /// IAttribute or a name and a default value.
        /// </summary>
        Boolean AddAttribute(string name, Object defaultValue, AttributeFlag flags);
    	void RemoveAttribute(string name);
		void RemoveAllAttributes();
		/// <summary>
		/// The BeginValueUpdate overloads mirror the EndValueUpdate overloads one for one, so each
		/// begin form has a matching end form.
		/// </summary>
		void BeginValueUpdate(string name);
		void BeginValueUpdate(IAttribute att);
		void BeginValueUpdate(string name, string linkedAtt);
		void BeginValueUpdate(IAttribute att, string linkedAtt);
		void EndValueUpdate(string name);
		void EndValueUpdate(IAttribute att);
		void EndValueUpdate(string name, string linkedAtt);
		void EndValueUpdate(IAttribute att, string linkedAtt);
		/// <summary>
		/// SetDeviceValue is a method of its own, apart from the four SetValue overloads, which
		/// cover name or IAttribute, each with or without linkedAtt.
		/// </summary>
		void SetDeviceValue(string name, object val);
		void SetValue(string name, object val);
        void SetValue(IAttribute att, object val);
        void SetValue(string name, Object val, string linkedAtt);
        void SetValue(IAttribute att, object val, string linkedAtt);
		void ToggleValue(string name);
		void ToggleValue(IAttribute att);
		object GetValue(string name);
		object GetValue(IAttribute att);
		void QueryValue(string name);
		void QueryValue(IAttribute att);
		void SetMultiValue(string name, bool hasMultiValue);
		void SetMultiValue(IAttribute att, bool hasMultiValue);
        void ResetAckWait();
        void CopyFrom(IAttributeStore copySrc);
	    /// <summary>
	    /// This CopyFrom overload adds a string predicate named ignoreCondition; the other overload
	    /// takes only the source store.
	    /// </summary>
	    void CopyFrom(IAttributeStore copySrc, Predicate<string> ignoreCondition);
	    Boolean Exists(string name);
        bool Hidden(string name);
        bool Visible(string name);
    }
}
