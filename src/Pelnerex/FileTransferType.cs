/*
 * Kinds of file transfer; None is 0 and the default.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
	public enum FileTransferType
	{
		None,
		Config,
		StoredConfig,
		Presets,
		Logfile,
		Firmware
	}
}
