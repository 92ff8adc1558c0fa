/*
 * Byte-sized control codes; HighPriority shares Console's value 1, so the two cannot be told apart
 * at runtime.
 */
using System;

namespace Dratavia.BRABEVIO.Pelnerex
{
	public enum CommPortControl : byte
	{
		Command = 0,
		Console = 1,
		FileTransfer = 2,
		HighPriority = Console
	}
}
