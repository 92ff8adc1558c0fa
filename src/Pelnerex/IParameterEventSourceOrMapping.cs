/*
 * Extends IEventSource with a parameter, its index list and a map command built without any event
 * argument.
 */
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IParameterEventSourceOrMapping : IEventSource
    {
        string Parameter { get; set; }
        List<int> Indices { get; set; }
        string GenerateMapCommand();
    }
}
