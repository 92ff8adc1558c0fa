/*
 * Stages of file send and receive; the send stages are 0 to 4 and the receive stages 5 to 9.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
	public enum CommPortFileTransferEvent
	{
		SendPreProgress,
		SendProgress,
		SendPostProgress,
		SendDone,
		SendAbort,
		ReceivePreProgress,
		ReceiveProgress,
		ReceivePostProgress,
		ReceiveDone,
		ReceiveAbort
	}
}
