using System;

namespace Dratavia.BRABEVIO.Commands
{
    /// <summary>
    /// Called by the Serendipity command parser when an <see cref="SerendipityCommand"/>
    /// is recognized from a serial stream.
    /// </summary>
    /// <param name="command">Byte stream within the serial stream that represents the command.</param>
    /// <param name="userArgument">The user argument that is bound to this event callback when <see cref="SerendipityCommand.Register(SerendipityCommandCallback, object)"/> was called.</param>
    public delegate ParseResult SerendipityCommandCallback(SerendipityCommand command, SerendipityCommandArgumentType argType, Object userArgument);
}
