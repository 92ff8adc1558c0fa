namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// A heading in the channel display list ("Inputs", "Outputs", ...) for the channels that
    /// follow it; it has no parameters.
    /// </summary>
    public class NullChannelGroup : ChannelBase
    {
        public NullChannelGroup(string name)
            : base(name)
        {
        }
    }
}
