/*
 * Authentication modes; Open is 0 and therefore the default.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public enum AuthenticationType
    {
        Open,
        Authenticated
    }
}
