/*
 * Options for finalizing a configuration; InitializeChannelParameters is 0 and the default.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public enum FinalizeConfigurationOption
    {
        InitializeChannelParameters,
        KeepChannelParameters
    }
}
