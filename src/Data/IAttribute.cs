using System;
using Dratavia.BRABEVIO.Commands;

namespace Dratavia.BRABEVIO.Data
{
	/// <summary>
	/// A named parameter holding both the local value and the last value reported by the device.
	/// </summary>
	public interface IAttribute
	{
		string Name { get; set; }
		IAttributeValue Value { get; set; }
		/// <summary>
		/// The value last reported by the device, kept apart from the local Value.
		/// </summary>
		IAttributeValue DeviceValue { get; set; }
		SerendipityCommand DeviceCommand { get; }

		// If the attribute control has been modified by the server but the user 
		// has not applied the changes then there can be a mismatch in the
		// control and attribute value.  If this flag is set the callback for
		// control updates is suppressed.
		bool DelayControlUpdate { get; set; }

		/// <summary>
		/// True while a sent change still awaits the device's acknowledgement.
		/// </summary>
		bool WaitingForAck { get; set; }
		bool WriteOnly { get; }
        bool ReadOnly { get; }
		/// <summary>
		/// WriteOnly, ReadOnly and Hidden reflect bits in these flags.
		/// </summary>
		AttributeFlag Flags { get; }
		string LinkedName { get; set; }
		bool HasMultiValue { get; set; }
        bool Hidden { get; }

        bool IsFlagSet(AttributeFlag flag);

        string GenerateDeviceCommandString();
		/// <summary>
		/// Builds the command that restores the previous device value.
		/// </summary>
		SerendipityCommand GenerateDeviceUndoCommand();
		string GenerateDeviceQueryString();
	}
}
