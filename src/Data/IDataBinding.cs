/*
 * Links an observer object to an IAttribute within a BindingCollection, with methods to update the
 * subject, set the observer value and destroy the link.
 */
using System;

namespace Dratavia.BRABEVIO.Data
{
	public interface IDataBinding
	{
		void UpdateSubject();
		void Destroy();

		object Observer { get; }
		BindingCollection BindingCollection { get; }
		IAttribute Attribute { get; }
		string AttributeName { get; }

		void SetObserverValue(IAttributeValue val, bool forceUpdate);
	}
}
