/*
 * Kinds of comm port command, from SendOnline at 0 to Status at 5.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
	public enum CommPortCommandType
	{
		SendOnline,
		SendOffline,
		ReceiveOnline,
		ReceiveOffline,
		Error,
		Status
	}
}
